namespace PELTELOR.ElreVia.CSourceCodeObject
{
	partial class CComponentWizardDialog
	{
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CComponentWizardDialog));
			this.label1 = new System.Windows.Forms.Label();
			this._nameTextBox = new System.Windows.Forms.TextBox();
			this._txtProjectPath = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this._btnBrowse = new System.Windows.Forms.Button();
			this._chkEnableAutoUpdate = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// _nameTextBox
			// 
			resources.ApplyResources(this._nameTextBox, "_nameTextBox");
			this._nameTextBox.Name = "_nameTextBox";
			// 
			// _txtProjectPath
			// 
			resources.ApplyResources(this._txtProjectPath, "_txtProjectPath");
			this._txtProjectPath.Name = "_txtProjectPath";
			this._txtProjectPath.TextChanged += new System.EventHandler(this._txtProjectPath_TextChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// _btnBrowse
			// 
			resources.ApplyResources(this._btnBrowse, "_btnBrowse");
			this._btnBrowse.Name = "_btnBrowse";
			this._btnBrowse.UseVisualStyleBackColor = true;
			this._btnBrowse.Click += new System.EventHandler(this._btnBrowse_Click);
			// 
			// _chkEnableAutoUpdate
			// 
			resources.ApplyResources(this._chkEnableAutoUpdate, "_chkEnableAutoUpdate");
			this._chkEnableAutoUpdate.Name = "_chkEnableAutoUpdate";
			this._chkEnableAutoUpdate.UseVisualStyleBackColor = true;
			// 
			// CComponentWizardDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._chkEnableAutoUpdate);
			this.Controls.Add(this._btnBrowse);
			this.Controls.Add(this.label2);
			this.Controls.Add(this._txtProjectPath);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._nameTextBox);
			this.Name = "CComponentWizardDialog";
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

		private System.Windows.Forms.TextBox _nameTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox _txtProjectPath;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button _btnBrowse;
		private System.Windows.Forms.CheckBox _chkEnableAutoUpdate;
	}
}
