/*
 * A user control holding one label and one name text box, both laid out from resources by
 * InitializeComponent in the constructor. The box is exposed read-only as a plain Control, and
 * ObjectFile is an internal string slot with no logic of its own.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.CSourceCodeObject {
	public class CLibraryComponentWizardDialog : UserControl {
        private System.ComponentModel.IContainer components = null;
        private TextBox _nameTextBox;
        private Label label1;

        public CLibraryComponentWizardDialog() {
			InitializeComponent();
		}

        
        /// <summary>
        /// Typed as Control, so callers reach only general members such as Text.
        /// </summary>
        public Control NameTextBox => this._nameTextBox;

        internal string ObjectFile { get; set; }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CLibraryComponentWizardDialog));
            this.label1 = new System.Windows.Forms.Label();
            this._nameTextBox = new System.Windows.Forms.TextBox();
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
            // CLibraryComponentWizardDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this._nameTextBox);
            this.Name = "CLibraryComponentWizardDialog";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
