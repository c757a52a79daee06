/*
 * Shows a FunctionImportModel in a tree table so the user can tick functions. Initialize must be
 * called with the model before the form is shown, and OK and Cancel only close the form.
 */
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.CSourceCodeObject.Models;

namespace PELTELOR.ElreVia.CSourceCodeObject.Dialogs
{
	/// <summary>
	/// Lets the user check the C functions that get IEC wrappers. The choice stays in the model.
	/// </summary>
	internal class FunctionImportChoice : Form
	{
		private System.ComponentModel.IContainer components = null;
		private Label _lblInfo;
		private TreeTableView _ttvFunctions;
		private Button _btnOK;
		private Button _btnCancel;

		public FunctionImportChoice()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The view edits this model directly, so Cancel does not undo checks already changed; the
		/// caller reads the result from the model.
		/// </summary>
		internal void Initialize(FunctionImportModel model)
		{
			_ttvFunctions.Model = model;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionImportChoice));
			this._lblInfo = new System.Windows.Forms.Label();
			this._ttvFunctions = new PELTELOR.ElreVia.Controls.Controls.TreeTableView();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _lblInfo
			// 
			resources.ApplyResources(this._lblInfo, "_lblInfo");
			this._lblInfo.Name = "_lblInfo";
			// 
			// _ttvFunctions
			// 
			resources.ApplyResources(this._ttvFunctions, "_ttvFunctions");
			this._ttvFunctions.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._ttvFunctions.GridLines = true;
			this._ttvFunctions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
			this._ttvFunctions.ImmediateEdit = true;
			this._ttvFunctions.KeepColumnWidthsAdjusted = true;
			this._ttvFunctions.Model = null;
			this._ttvFunctions.MultiSelect = false;
			this._ttvFunctions.Name = "_ttvFunctions";
			this._ttvFunctions.ShowLines = true;
			this._ttvFunctions.ShowPlusMinus = true;
			this._ttvFunctions.ShowRootLines = true;
			// 
			// _btnOK
			// 
			this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this._btnOK, "_btnOK");
			this._btnOK.Name = "_btnOK";
			this._btnOK.UseVisualStyleBackColor = true;
			// 
			// _btnCancel
			// 
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this._btnCancel, "_btnCancel");
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.UseVisualStyleBackColor = true;
			// 
			// FunctionImportChoice
			// 
			this.AcceptButton = this._btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._btnCancel;
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this._ttvFunctions);
			this.Controls.Add(this._lblInfo);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FunctionImportChoice";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
