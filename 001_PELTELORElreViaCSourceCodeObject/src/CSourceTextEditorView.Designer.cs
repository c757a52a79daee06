namespace PELTELOR.ElreVia.CSourceCodeObject
{
    partial class CSourceTextEditorView
    {
        private System.ComponentModel.IContainer components;

        private PELTELOR.ElreVia.Controls.Controls.SynEdControl _textEditor;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSourceTextEditorView));
            this._textEditor = new PELTELOR.ElreVia.Controls.Controls.SynEdControl();
            this.SuspendLayout();
            // 
            // _textEditor
            // 
            this._textEditor.AcceptsEnter = true;
            this._textEditor.AcceptsEscape = true;
            this._textEditor.AcceptsTab = true;
            this._textEditor.CaretPosition = 0;
            this._textEditor.ControlReturnForNewline = false;
            resources.ApplyResources(this._textEditor, "_textEditor");
            this._textEditor.FirstLine = 0;
            this._textEditor.HorizontalOffset = 0;
            this._textEditor.MultiSelect = false;
            this._textEditor.Name = "_textEditor";
            this._textEditor.Overwrite = false;
            this._textEditor.PaintReadOnlyState = true;
            this._textEditor.SelectedText = null;
            this._textEditor.Selection = new PELTELOR.ElreVia.Controls.Controls.Selection[0];
            this._textEditor.ShowZoomButtons = true;
            this._textEditor.SingleLine = false;
            this._textEditor.SingleLineCueEvenIfFocused = true;
            this._textEditor.SingleLineCueText = "";
            this._textEditor.ZoomFactor = 1F;
            // 
            // CSourceTextEditorView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._textEditor);
            this.Name = "CSourceTextEditorView";
            this.ResumeLayout(false);
        }
    }
}
