/*
 * Wizard page for picking one C source file; browsing stores the full path in FileName and shows
 * the file name as the object name.
 */
using System;
using System.Windows.Forms;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	public partial class CSourceCodeWizardDialog : UserControl
	{
		public CSourceCodeWizardDialog()
		{
			InitializeComponent();
		}

		public Control NameTextBox
		{
			get { return _nameTextBox; }
		}

		/// <summary>
		/// Gets or sets the absolute path of the selected C source file.
		/// </summary>
		internal string FileName { get; set; }

		private void _btnBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.DefaultExt = ".c";
			dlg.Filter = Strings.Filter_CFile;

			// Cancelling leaves FileName and the name unchanged.
			if (dlg.ShowDialog(APEnvironment.FrameForm) == DialogResult.OK)
			{
				this.FileName = dlg.FileName;
				// For example, C:\src\main.c gives main.c, with the extension kept.
				this.NameTextBox.Text = System.IO.Path.GetFileName(this.FileName);
			}
		}
	}
}
