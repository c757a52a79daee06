/*
 * Fixed-size dialog that hosts an UpdateSourcesControl with Update and Cancel buttons. The control
 * field is internal so callers can call Init on it and read its options after the dialog closes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.Engine;

using PELTELOR.ElreVia.Core.OnlineHelp;


namespace PELTELOR.ElreVia.CSourceCodeObject
{
	[AssociatedOnlineHelpTopicAttribute("elrevia.chm::/_cds_cmd_c_integration_update_sources.htm")]
	public class UpdateSourcesDialog : Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button _btnUpdate;
		internal UpdateSourcesControl updateSourcesControl;
		private System.Windows.Forms.Button _btnCancel;

		public UpdateSourcesDialog()
		{
			InitializeComponent();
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
		/// Update carries DialogResult.OK and is the AcceptButton, so Enter also confirms. Cancel
		/// carries DialogResult.Cancel and is the CancelButton, so Escape also dismisses.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateSourcesDialog));
			this._btnUpdate = new System.Windows.Forms.Button();
			this.updateSourcesControl = new UpdateSourcesControl();
			this._btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();

			this._btnUpdate.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this._btnUpdate, "_btnUpdate");
			this._btnUpdate.Name = "_btnUpdate";
			this._btnUpdate.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.updateSourcesControl, "updateSourcesControl");
			this.updateSourcesControl.Name = "updateSourcesControl";

			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this._btnCancel, "_btnCancel");
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.UseVisualStyleBackColor = true;

			this.AcceptButton = this._btnUpdate;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._btnCancel;
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this.updateSourcesControl);
			this.Controls.Add(this._btnUpdate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateSourcesDialog";
			this.ShowIcon = false;
			this.ResumeLayout(false);
		}
	}
}
