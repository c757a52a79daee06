/*
 * Lets the user pick a catalogue device, an object file and an optional component name. Initialize
 * must run before the form is shown: it fills both combo boxes and may preselect a device, and OK
 * stays disabled until a device is selected. The OK handler checks the path and the name, and only
 * when both pass does it close the dialog. Callers then read SelectedDevice, DynamicObjectPath and
 * ComponentName.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	/// <summary>
	/// Asks for a device of the device catalogue, an existing object file built for it and the
	/// name of the runtime component inside that file (empty: the file name is used).
	/// </summary>
	public class AddDeviceForm : Form
	{
		private System.ComponentModel.IContainer components = null;
		private Label label1;
		private ComboBox _cbDevice;
		private Label label2;
		private TextBox _txtObjectFile;
		private Button _btnBrowse;
		private Label label3;
		private ComboBox _cbComponentName;
		private Button _btnOK;
		private Button _btnCancel;

		public AddDeviceForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// componentNames are offered in the name box; preselectedDevice, if given, is selected.
		/// </summary>
		public void Initialize(string[] componentNames, IDeviceIdentification preselectedDevice)
		{
			_cbComponentName.Items.AddRange(componentNames);
			foreach (IDeviceDescription dev in APEnvironment.CreateFirstDeviceCatalogue().GetAllDevices())
			{
				int index = _cbDevice.Items.Add(new DeviceItem(dev));
				IDeviceIdentification id = dev.DeviceIdentification;
				// A device is preselected only when its type, id and version all match. If several
				// catalogue entries match, the last one wins, because each match overwrites
				// SelectedIndex.
				if (preselectedDevice != null && id.Type == preselectedDevice.Type && id.Id == preselectedDevice.Id && id.Version == preselectedDevice.Version)
					_cbDevice.SelectedIndex = index;
			}
			// Runs even when nothing was preselected, so OK starts disabled in that case.
			UpdateOKButton();
		}

		public IDeviceDescription SelectedDevice => (_cbDevice.SelectedItem as DeviceItem)?.Device;

		public string DynamicObjectPath => _txtObjectFile.Text;

		/// <summary>
		/// Trimmed, so a name of only spaces counts as empty and passes validation.
		/// </summary>
		public string ComponentName => _cbComponentName.Text.Trim();

		private void UpdateOKButton()
		{
			_btnOK.Enabled = _cbDevice.SelectedItem != null;
		}

		private void _cbDevice_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateOKButton();
		}

		private void _btnBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = Strings.Filter_ObjectFile;
			// Passes the current text as the initial file name, so the dialog opens at the path
			// already entered.
			dlg.FileName = _txtObjectFile.Text;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				_txtObjectFile.Text = dlg.FileName;
			}
		}

		/// <summary>
		/// The dialog stays open while the file is missing or the name is no C identifier.
		/// </summary>
		private void _btnOK_Click(object sender, EventArgs e)
		{
			if (!AuthFile.Exists(DynamicObjectPath))
			{
				APEnvironment.MessageService.Error(string.Format(Strings.Err_FileDoesNotExist, DynamicObjectPath), "Err_FileDoesNotExist");
				return;
			}
			// An empty name skips the check, since the file name is used then. Otherwise the name
			// must be a C identifier: "my_comp1" passes, while "1comp" and "my-comp" fail.
			if (ComponentName.Length > 0 && !Regex.IsMatch(ComponentName, @"^[A-Za-z_][A-Za-z0-9_]*$"))
			{
				MessageBox.Show(this, Strings.Wrn_CheckComponentName, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The OK button has no DialogResult of its own, so only this line closes the dialog;
			// the early returns above leave it open.
			this.DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Combo box entry showing a device as "Name (Id, Version)".
		/// </summary>
		private class DeviceItem
		{
			internal IDeviceDescription Device { get; }

			internal DeviceItem(IDeviceDescription device)
			{
				Device = device;
			}

			public override string ToString()
			{
				IDeviceIdentification id = Device.DeviceIdentification;
				string name = Device.DeviceInfo != null ? Device.DeviceInfo.Name : Strings.UnknownDev;
				// The name falls back to UnknownDev when the description has no DeviceInfo, but
				// the id and version are always read from DeviceIdentification.
				return string.Format("{0} ({1}, {2})", name, id.Id, id.Version);
			}
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddDeviceForm));
			this.label1 = new System.Windows.Forms.Label();
			this._cbDevice = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this._txtObjectFile = new System.Windows.Forms.TextBox();
			this._btnBrowse = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this._cbComponentName = new System.Windows.Forms.ComboBox();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// _cbDevice
			// 
			resources.ApplyResources(this._cbDevice, "_cbDevice");
			this._cbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbDevice.FormattingEnabled = true;
			this._cbDevice.Name = "_cbDevice";
			this._cbDevice.SelectedIndexChanged += new System.EventHandler(this._cbDevice_SelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// _txtObjectFile
			// 
			resources.ApplyResources(this._txtObjectFile, "_txtObjectFile");
			this._txtObjectFile.Name = "_txtObjectFile";
			// 
			// _btnBrowse
			// 
			resources.ApplyResources(this._btnBrowse, "_btnBrowse");
			this._btnBrowse.Name = "_btnBrowse";
			this._btnBrowse.UseVisualStyleBackColor = true;
			this._btnBrowse.Click += new System.EventHandler(this._btnBrowse_Click);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// _cbComponentName
			// 
			resources.ApplyResources(this._cbComponentName, "_cbComponentName");
			this._cbComponentName.FormattingEnabled = true;
			this._cbComponentName.Name = "_cbComponentName";
			// 
			// _btnOK
			// 
			resources.ApplyResources(this._btnOK, "_btnOK");
			this._btnOK.Name = "_btnOK";
			this._btnOK.UseVisualStyleBackColor = true;
			this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this._btnCancel, "_btnCancel");
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.UseVisualStyleBackColor = true;
			// 
			// AddDeviceForm
			// 
			this.AcceptButton = this._btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._btnCancel;
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this._cbComponentName);
			this.Controls.Add(this.label3);
			this.Controls.Add(this._btnBrowse);
			this.Controls.Add(this._txtObjectFile);
			this.Controls.Add(this.label2);
			this.Controls.Add(this._cbDevice);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddDeviceForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
