/*
 * User control that shows source changes in a read-only tree table, with two option checkboxes
 * below it. Init binds the model and unchecks both boxes. It then enables the remove-interface box
 * only when headers changed, and the export box only when that option is allowed. Callers read the
 * choices back through RemoveIECInterface and ExportIntoProjectFolder.
 */
using System.ComponentModel;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    public class UpdateSourcesControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private PELTELOR.ElreVia.Controls.Controls.TreeTableView _ttvFiles;
        private System.Windows.Forms.CheckBox _removeIECItf;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox _chkExportIntoProjectFolder;

        public UpdateSourcesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call resets both checkboxes to unchecked before setting whether they are enabled,
        /// so earlier choices are not carried over.
        /// </summary>
        internal void Init(SourceUpdateModel model, bool bHeadersChanged, bool bAllowExportOption)
        {
            _ttvFiles.Model = model;
            _removeIECItf.Checked = false;
            _chkExportIntoProjectFolder.Checked = false;

            if (bHeadersChanged)
                _removeIECItf.Enabled = true;
            else
                _removeIECItf.Enabled = false;
            
            if(bAllowExportOption)
                _chkExportIntoProjectFolder.Enabled = true;
            else
                _chkExportIntoProjectFolder.Enabled = false;
        }

        internal bool RemoveIECInterface
        {
            get
            {
                return _removeIECItf.Checked;
            }
        }

        internal bool ExportIntoProjectFolder
        {
            get { return _chkExportIntoProjectFolder.Checked; }
        }

        protected override void Dispose(bool disposing)
        {
            // Child components are disposed only on an explicit dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, sizes and positions come from the control's resource file through ApplyResources.
        /// Both checkboxes sit inside groupBox1, and layout is suspended while the controls are
        /// added so it runs only once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateSourcesControl));
            this._ttvFiles = new PELTELOR.ElreVia.Controls.Controls.TreeTableView();
            this._removeIECItf = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._chkExportIntoProjectFolder = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();

            this._ttvFiles.AllowColumnReorder = false;
            resources.ApplyResources(this._ttvFiles, "_ttvFiles");
            this._ttvFiles.AutoRestoreSelection = false;
            this._ttvFiles.BackColor = System.Drawing.SystemColors.Window;
            this._ttvFiles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._ttvFiles.DoNotShrinkColumnsAutomatically = false;
            this._ttvFiles.ForceFocusOnClick = false;
            this._ttvFiles.GridLines = false;
            this._ttvFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this._ttvFiles.ImmediateEdit = false;
            this._ttvFiles.Indent = 20;
            this._ttvFiles.KeepColumnWidthsAdjusted = true;
            this._ttvFiles.Model = null;
            this._ttvFiles.MultiSelect = true;
            this._ttvFiles.Name = "_ttvFiles";
            this._ttvFiles.NoSearchStrings = false;
            this._ttvFiles.OpenEditOnDblClk = false;
            this._ttvFiles.ReadOnly = true;
            this._ttvFiles.Scrollable = true;
            this._ttvFiles.ShowLines = true;
            this._ttvFiles.ShowPlusMinus = true;
            this._ttvFiles.ShowRootLines = true;
            this._ttvFiles.ToggleOnDblClk = false;

            resources.ApplyResources(this._removeIECItf, "_removeIECItf");
            this._removeIECItf.Name = "_removeIECItf";
            this._removeIECItf.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this._chkExportIntoProjectFolder);
            this.groupBox1.Controls.Add(this._removeIECItf);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;

            resources.ApplyResources(this._chkExportIntoProjectFolder, "_chkExportIntoProjectFolder");
            this._chkExportIntoProjectFolder.Name = "_chkExportIntoProjectFolder";
            this._chkExportIntoProjectFolder.UseVisualStyleBackColor = true;

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._ttvFiles);
            this.Name = "UpdateSourcesControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
