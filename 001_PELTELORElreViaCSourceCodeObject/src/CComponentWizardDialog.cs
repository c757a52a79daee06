/*
 * Wizard page for a new C component: the user picks a project root folder, and the factory reads
 * its path and the auto-update flag in ObjectCreated when the object is first stored.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	public partial class CComponentWizardDialog : UserControl
	{
		public CComponentWizardDialog()
		{
			InitializeComponent();
		}

		public Control NameTextBox
		{
			get { return _nameTextBox; }
		}

		/// <summary>
		/// Root directory of the C project to be imported.
		/// </summary>
		public string SelectedProjectPath
		{
			get { return _txtProjectPath.Text; }
			set { _txtProjectPath.Text = value; }
		}

		/// <summary>
		/// Indicates whether source files are automatically synched with the project.
		/// </summary>
		internal bool EnableAutoUpdate
		{
			get { return _chkEnableAutoUpdate.Checked; }
			private set { _chkEnableAutoUpdate.Checked = value; }
		}

		private void _btnBrowse_Click(object sender, EventArgs e)
		{
			using FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.Description = Strings.ProjectBrowseDialogDescription;

			if (dlg.ShowDialog(APEnvironment.FrameForm) == DialogResult.OK)
			{
				// Setting the path raises TextChanged, which may derive the object name from the
				// folder.
				this.SelectedProjectPath = dlg.SelectedPath;
				EnableAutoUpdate = true;
			}
		}

		private void _txtProjectPath_TextChanged(object sender, EventArgs e)
		{
			// Overwrites the name only while it is empty or still begins with the default
			// component name, so a typed name survives; invalid paths throw and are ignored.
			if (string.IsNullOrEmpty(this.NameTextBox.Text)
				|| this.NameTextBox.Text.StartsWith(Strings.ComponentObjectName))
			{
				try
				{
					DirectoryInfo dirInfo = new DirectoryInfo(this.SelectedProjectPath);
					if (dirInfo.Exists)
						this.NameTextBox.Text = dirInfo.Name;
				}
				catch { }
			}
		}
	}
}
