namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
  partial class SettingsDialog
  {
    /// <summary> 
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Vom Komponenten-Designer generierter Code

    /// <summary> 
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDialog));
          this.label1 = new System.Windows.Forms.Label();
          this._btnBrowse = new System.Windows.Forms.Button();
          this.btnSearchVS = new System.Windows.Forms.Button();
          this._txtVSPath = new System.Windows.Forms.ComboBox();
          this.label3 = new System.Windows.Forms.Label();
          this._txtBuildFolder = new System.Windows.Forms.TextBox();
          this.SuspendLayout();
          // 
          // label1
          // 
          resources.ApplyResources(this.label1, "label1");
          this.label1.Name = "label1";
          // 
          // _btnBrowse
          // 
          resources.ApplyResources(this._btnBrowse, "_btnBrowse");
          this._btnBrowse.Name = "_btnBrowse";
          this._btnBrowse.UseVisualStyleBackColor = true;
          this._btnBrowse.Click += new System.EventHandler(this._btnBrowse_Click);
          // 
          // btnSearchVS
          // 
          resources.ApplyResources(this.btnSearchVS, "btnSearchVS");
          this.btnSearchVS.Name = "btnSearchVS";
          this.btnSearchVS.UseVisualStyleBackColor = true;
          this.btnSearchVS.Click += new System.EventHandler(this.btnSearchVS_Click);
          // 
          // _txtVSPath
          // 
          resources.ApplyResources(this._txtVSPath, "_txtVSPath");
          this._txtVSPath.FormattingEnabled = true;
          this._txtVSPath.Name = "_txtVSPath";
          // 
          // label3
          // 
          resources.ApplyResources(this.label3, "label3");
          this.label3.Name = "label3";
          // 
          // _txtBuildFolder
          // 
          resources.ApplyResources(this._txtBuildFolder, "_txtBuildFolder");
          this._txtBuildFolder.Name = "_txtBuildFolder";
          // 
          // SettingsDialog
          // 
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this._txtBuildFolder);
          this.Controls.Add(this.label3);
          this.Controls.Add(this._txtVSPath);
          this.Controls.Add(this.btnSearchVS);
          this.Controls.Add(this._btnBrowse);
          this.Controls.Add(this.label1);
          this.Name = "SettingsDialog";
          this.ResumeLayout(false);
          this.PerformLayout();

    }
    
    #endregion
    
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button _btnBrowse;
    private System.Windows.Forms.Button btnSearchVS;
    private System.Windows.Forms.ComboBox _txtVSPath;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox _txtBuildFolder;
  }
}
