/*
 * Options page for the C build settings. Reload copies the Visual Studio path and the temporary
 * build folder from BuildProperties into the combo box and the text box, and Save writes them back
 * only on commit. The browse and search buttons fill the path box without storing anything, so a
 * value reaches the options only through Save. Initialize must run before the members that forward
 * to the editor.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.CSourceComponentBuilder.Resources;
using PELTELOR.ElreVia.LowLevelAccess;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core;

namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
    [TypeGuid("{F9AA6ECB-D9F8-4C3D-8E56-CC49FF566772}")]
    [AssociatedOnlineHelpTopic("elrevia.chm::/_cds_dlg_properties_c_build.htm")]
    public partial class SettingsDialog : UserControl, IPropertiesEditorView
    {
        private IEditor _editor;

        public SettingsDialog()
        {
            InitializeComponent();
        }

        #region UI Settings

        private string VisualStudioPath 
        {
            get
            {
                return BuildProperties.Instance().VisualStudioPath;
            }
            set
            {
                // Setting the path through BuildProperties also looks for the IDE executable in
                // its Common7\IDE folder and stores that name, or an empty one if none is found.
                BuildProperties.Instance().VisualStudioPath = value;
            }
        }

        private string TemporaryBuildFolder
        {
            get
            {
                // When no folder is stored, this read stores the default folder and returns it, so
                // even Reload can write the option.
                return BuildProperties.Instance().TemporaryBuildFolder;
            }
            set
            {
                BuildProperties.Instance().TemporaryBuildFolder = value;
            }
        }

        private void _btnBrowse_Click(object sender, EventArgs e)
        {
            // Besonderheit:
            // Die Options-Dialog-Struktur von ElreVia öffnet beim Anklicken eines
            // dieser "Path-Felder" einen modalen Einwahl-Dialog, der den aktuellen Pfad
            // enthält. Somit fehlt der Zugriff auf den Browse-Button in Abhängigkeit zum 
            // Editier-Text-Feld. Hier führt der Pfad als Option-Text zur Initialisierung
            // zu einer Ausnahme. 

            using FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = Strings.VSBrowseDialogDescription;
            // The frame form owns the modal folder dialog; on cancel, the box keeps its text.
            if(dialog.ShowDialog(APEnvironment.FrameForm) == DialogResult.OK)
            {
                this._txtVSPath.Text = dialog.SelectedPath;
            }
        }
        #endregion

        #region IPropertiesEditorView Members

        public void Initialize(IEditor editor)
        {
            if(editor == null)
            {
                throw new ArgumentNullException("editor");
            }
            this._editor = editor;
        }

        #endregion

        #region IMetaObjectStubEditor Members

        public Control Control
        {
            get { return this; }
        }

        public int ProjectHandle
        {
            // Throws NullReferenceException if Initialize has not run, since _editor is still
            // null.
            get { return this._editor.ProjectHandle; }
        }

        public Guid ObjectGuid
        {
            get { return this._editor.ObjectGuid; }
        }

        public void SetObject(int nProjectHandle, Guid objectGuid)
        {
            // no implementation needed - read-only from editor
        }

        public void Reload()
        {
            this._txtVSPath.Text = this.VisualStudioPath;
            this._txtBuildFolder.Text = this.TemporaryBuildFolder;
        }

        public void Save(bool bCommit)
        {
            if(bCommit)
            {
                // Each setter writes its option at once; the path is written first, which also
                // updates the stored IDE executable name.
                this.VisualStudioPath = this._txtVSPath.Text;
                this.TemporaryBuildFolder = this._txtBuildFolder.Text;
            }
        }

        public IMetaObject GetObjectToRead()
        {
            return this._editor.GetObjectToRead();
        }

        public IMetaObject GetObjectToModify()
        {
            return this._editor.GetObjectToModify();
        }
        #endregion

        private void btnSearchVS_Click(object sender, EventArgs e)
        {
            _txtVSPath.Items.Clear();
            VisualStudioInstallationFinder finder = new VisualStudioInstallationFinder();
            _txtVSPath.Items.AddRange(finder.FindInstallPaths());

            // select first item
            if (string.IsNullOrEmpty(_txtVSPath.SelectedText) && _txtVSPath.Items.Count > 0)
                _txtVSPath.SelectedItem = _txtVSPath.Items[0];
        }
    }
}
