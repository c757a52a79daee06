/*
 * Provides the editor view for a C source component object, where the user edits include paths,
 * defines, library paths, library names and the set of runtime system components the object uses.
 * Each list is a tree-table view backed by its own model; the constructor attaches the models to
 * the views and subscribes to their Changed events. SetObject must run first to store the project
 * handle and object GUID. Reload then reads the object and fills the models while
 * _programmaticChange holds back the change handlers, and it builds a ComponentBuilder that
 * supplies the available components and their function lists. Afterwards each user edit is written
 * into the object through GetObjectToModify, and Save hands the modified object to the object
 * manager and drops the cached reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Collections;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.CSourceCodeObject.Models;
using PELTELOR.ElreVia.CSourceCodeObject.Printing;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// Editor control tagged with a fixed type identifier and an online help topic; it shows one
    /// object, identified by project handle and GUID, and supports printing it.
    /// </summary>
    [TypeGuid("{0E165518-594A-42CC-95A0-2F4BFC605A59}")]
    [AssociatedOnlineHelpTopic("elrevia.chm::/_cds_obj_c_code_module.htm")]
    public class CComponentConfigDialog : UserControl, IEditorView, IPrintableEx
    {
        /// <summary>
        /// Model behind the include path list; its Changed handler copies the whole list into the
        /// object's IncludePaths.
        /// </summary>
        private FolderPathsModel _includePathsModel = null;
        /// <summary>
        /// Model behind the library path list; its Changed handler copies it into LibraryPaths.
        /// </summary>
        private FolderPathsModel _libraryPathsModel = null;
        /// <summary>
        /// Model behind the library name list; its Changed handler copies it into LibraryNames.
        /// </summary>
        private LibraryModel _libraryModel = null;
        /// <summary>
        /// Model behind the defines list; its Changed handler copies it into Defines.
        /// </summary>
        private DefinesModel _definesModel = null;
        /// <summary>
        /// Components that can still be added: the builder's available runtime components minus
        /// those already configured. It has no Changed handler, so moving items into or out of it
        /// does not write to the object by itself.
        /// </summary>
        private RTSComponentModel _rtsCmpModel = null;
        /// <summary>
        /// Components the object uses; its Changed handler writes them to RTSComponents.
        /// </summary>
        private RTSComponentModel _rtsConfiguredCmpModel = null;
        /// <summary>
        /// Functions of the single selected component, refilled on every selection change in either
        /// component list.
        /// </summary>
        private RTSCmpFunctionModel _functionsInCmpModel = null;

        /// <summary>
        /// Cached object from the object manager. Null means the next read or modify call fetches
        /// it anew, and SetObject and Save reset it to null.
        /// </summary>
        private IMetaObject _metaObject = null;
        /// <summary>
        /// Created by Reload from the loaded object and used to list the available components and
        /// read function lists; it stays null until Reload runs.
        /// </summary>
        private ComponentBuilder _cmpBuilder = null;
        /// <summary>
        /// True while Reload fills the models, so the Changed handlers do not write the values
        /// being loaded back into the object or request it for modification.
        /// </summary>
        private bool _programmaticChange = false;

        public CComponentConfigDialog(): base()
        {
            // The controls must exist before the models are attached to them below.
            this.InitializeComponent();

            // Each model is attached to its view, and the model's Changed event and the view's
            // Delete key handler are wired; the same pattern repeats for library paths, libraries
            // and defines.
            this._includePathsModel = new FolderPathsModel();
            this._ttvIncludePaths.Model = this._includePathsModel;
            this._includePathsModel.Changed += new TreeTableModelEventHandler(OnIncludePathsChanged);
            this._ttvIncludePaths.KeyUp += new KeyEventHandler(OnIncludeModelKeyUp);

            this._libraryPathsModel = new FolderPathsModel();
            this._ttvLibPaths.Model = this._libraryPathsModel;
            this._libraryPathsModel.Changed += new TreeTableModelEventHandler(OnLibraryPathsChanged);
            this._ttvLibPaths.KeyUp += new KeyEventHandler(OnLibPathModelKeyUp);

            this._libraryModel = new LibraryModel();
            this._ttvLibraries.Model = this._libraryModel;
            this._libraryModel.Changed += new TreeTableModelEventHandler(OnLibrariesChanged);
            this._ttvLibraries.KeyUp += new KeyEventHandler(OnLibrariesKeyUp);

            this._definesModel = new DefinesModel();
            this._ttvDefines.Model = this._definesModel;
            this._definesModel.Changed += new TreeTableModelEventHandler(OnDefinesChanged);
            this._ttvDefines.KeyUp += new KeyEventHandler(OnDefinesKeyUp);

            // The available-components list gets only a selection handler, since its content is
            // not stored in the object.
            this._rtsCmpModel = new RTSComponentModel();
            this._ttvCmpList.Model = this._rtsCmpModel;
            this._ttvCmpList.SelectionChanged += OnRTSComponentSelectionChanged;

            this._rtsConfiguredCmpModel = new RTSComponentModel();
            this._ttvConfiguredCmps.Model = this._rtsConfiguredCmpModel;
            this._rtsConfiguredCmpModel.Changed += new TreeTableModelEventHandler(OnRTSCmpChanged);
            // Both component views share one selection handler, so selecting in either list shows
            // that component's functions.
            this._ttvConfiguredCmps.SelectionChanged += OnRTSComponentSelectionChanged;

            this._functionsInCmpModel = new RTSCmpFunctionModel();
            this._tvFuncsInCmp.Model = this._functionsInCmpModel;

            // Called once the models exist, so the buttons reflect their initial counts.
            this.UpdateComponentButtonStates();
        }

        /// <summary>
        /// Enables Add only when at least one available component remains and Remove only when at
        /// least one is configured; it checks the list counts, not the selection.
        /// </summary>
        private void UpdateComponentButtonStates()
        {
            if (_rtsCmpModel.Sentinel.ChildCount > 0)
                _addRtsCmp.Enabled = true;
            else
                _addRtsCmp.Enabled = false;

            if (_rtsConfiguredCmpModel.Sentinel.ChildCount > 0)
                _removeRtsCmp.Enabled = true;
            else
                _removeRtsCmp.Enabled = false;
        }

        /// <summary>
        /// Shows the functions of the one selected component in whichever list raised the event.
        /// The function list is cleared first, so it stays empty when there is no selection, a
        /// multiple selection or a node that is not a component.
        /// </summary>
        private void OnRTSComponentSelectionChanged(object sender, System.EventArgs e)
        {
            _functionsInCmpModel.Clear();

            TreeTableView view = sender as TreeTableView;
            if (view?.SelectedNodes == null || view.SelectedNodes.Count != 1)
                return;
            if (!(view.GetModelNode(view.SelectedNodes[0]) is RTSCmpNode node))
                return;
            // Column 0 of the node holds the component name used for the interface lookup.
            string componentName = (string)node.GetValue(0);
            try
            {
                _tvFuncsInCmp.BeginUpdate();
                // Function names come from the component's interface through the builder's
                // configuration; a failure while listing is reported through the message service
                // instead of propagating.
                _functionsInCmpModel.AddFunctions(DepFileCreator.GetListOfFunctionsFromItf(_cmpBuilder.BuildConfigurator, componentName));
            }
            catch (Exception ex)
            {
                APEnvironment.MessageService.Error(ex.Message, "Err_FailedListingCmpFunctions");
            }
            finally
            {
                // EndUpdate sits in finally so the view leaves update mode even when listing
                // fails.
                _tvFuncsInCmp.EndUpdate();
            }
        }

        #region IEditorView implementation
        public IEditor Editor => this;
        public int ProjectHandle { get; private set; }
        public Guid ObjectGuid { get; private set; }
        /// <summary>
        /// Only stores the identity and clears the cache, so the next read fetches the object for
        /// the new GUID; Reload must follow to fill the views.
        /// </summary>
        public void SetObject(int nProjectHandle, Guid objectGuid)
        {
            this.ProjectHandle = nProjectHandle;
            this.ObjectGuid = objectGuid;
            this._metaObject = null;
        }

        /// <summary>
        /// Fills every list from the object, using the cached object when one is already held.
        /// </summary>
        public void Reload()
        {
            this.GetObjectToRead();
            CSourceComponentObject cobj = this._metaObject.Object as CSourceComponentObject;

            // A new builder is created on each reload, so the available components and function
            // lookups follow the object's current state.
            _cmpBuilder = new ComponentBuilder(this._metaObject.Object as CSourceComponentObject);

            // Set before filling the models so their Changed events do not write the loaded values
            // back into the object.
            this._programmaticChange = true;

            this._ttvIncludePaths.BeginUpdate();
            this._includePathsModel.AddPaths(cobj.IncludePaths);
            this._ttvIncludePaths.EndUpdate();

            this._ttvLibPaths.BeginUpdate();
            this._libraryPathsModel.AddPaths(cobj.LibraryPaths);
            this._ttvLibPaths.EndUpdate();

            this._ttvLibraries.BeginUpdate();
            this._libraryModel.AddLibs(cobj.LibraryNames);
            this._ttvLibraries.EndUpdate();

            this._ttvDefines.BeginUpdate();
            this._definesModel.AddDefines(cobj.Defines);
            this._ttvDefines.EndUpdate();

            this._ttvConfiguredCmps.BeginUpdate();
            this._rtsConfiguredCmpModel.AddComponents(cobj.RTSComponents);
            this._ttvConfiguredCmps.EndUpdate();

            // Runs while the flag is still set, like the other fills.
            LoadListOfAvailableRTSComponents();

            this._programmaticChange = false;

            // Called after the lists are filled so the buttons match the loaded counts.
            UpdateComponentButtonStates();
        }

        /// <summary>
        /// Fills the available list only when both the builder and its target builder exist;
        /// otherwise the list is left as it is. Example: available A, B and C with B configured
        /// gives A and C.
        /// </summary>
        private void LoadListOfAvailableRTSComponents()
        {
            if (this._cmpBuilder != null)
            {
                if (this._cmpBuilder.TargetBuilder != null)
                {
                    // remove components that are already configured
                    IEnumerable<string> components = this._cmpBuilder.TargetBuilder.BuildConfig.AvailableRuntimeComponents.Except(this._cmpBuilder.CComponent.RTSComponents);

                    this._ttvCmpList.BeginUpdate();
                    this._rtsCmpModel.AddComponents(components);
                    this._ttvCmpList.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Writes back only when the cached object was obtained for modification, then clears the
        /// cache so the next access fetches it again; with nothing modified it does nothing.
        /// </summary>
        public void Save(bool bCommit)
        {
            if (this._metaObject != null && this._metaObject.IsToModify)
            {
                APEnvironment.ObjectMgr.SetObject(this._metaObject, bCommit, this.Editor);
                this._metaObject = null;
            }
        }

        /// <summary>
        /// Returns the cached object, which may be the modifiable one, and fetches the object for
        /// reading only when nothing is cached.
        /// </summary>
        public IMetaObject GetObjectToRead()
        {
            if (this._metaObject == null)
            {
                this._metaObject = APEnvironment.ObjectMgr.GetObjectToRead(this.ProjectHandle, this.ObjectGuid);
                return this._metaObject;
            }
            return this._metaObject;
        }

        /// <summary>
        /// Replaces the cache with a modifiable object when it is missing or read-only. Any
        /// exception from the object manager yields null, which the Changed handlers answer by
        /// reloading.
        /// </summary>
        public IMetaObject GetObjectToModify()
        {
            try
            {
                if (this._metaObject == null)
                {
                    this._metaObject = APEnvironment.ObjectMgr.GetObjectToModify(this.ProjectHandle, this.ObjectGuid);
                    return this._metaObject;
                }
                else if (!this._metaObject.IsToModify)
                {
                    this._metaObject = APEnvironment.ObjectMgr.GetObjectToModify(this.ProjectHandle, this.ObjectGuid);
                    return this._metaObject;
                }
                return this._metaObject;
            }
            catch
            {
                return null;
            }
        }

        public Control Control => this;

        /// <summary>
        /// Appends the folder chosen in a dialog owned by the main frame; cancelling adds nothing.
        /// The model's Changed event then writes the list to the object.
        /// </summary>
        private void _btnAdd_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.Description = Resources.Strings.IncludePathBrowseDialogDescription;
            if (fbd.ShowDialog(APEnvironment.FrameForm) == DialogResult.OK)
            {
                this._includePathsModel.AddPath(fbd.SelectedPath);
            }
        }

        /// <summary>
        /// Same as the include path button but for library paths, and it uses the same dialog
        /// description text.
        /// </summary>
        private void _addLibPath_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.Description = Resources.Strings.IncludePathBrowseDialogDescription;
            if (fbd.ShowDialog(APEnvironment.FrameForm) == DialogResult.OK)
            {
                this._libraryPathsModel.AddPath(fbd.SelectedPath);
            }
        }

        private void _btnRemove_Click(object sender, EventArgs e)
        {
            RemovePath(this._ttvIncludePaths, this._includePathsModel);
        }

        private void _removeLibPath_Click(object sender, EventArgs e)
        {
            RemovePath(this._ttvLibPaths, this._libraryPathsModel);
        }

        private void OnIncludeModelKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                RemovePath(this._ttvIncludePaths, this._includePathsModel);
            }
        }

        private void OnLibPathModelKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                RemovePath(this._ttvLibPaths, this._libraryPathsModel);
            }
        }

        /// <summary>
        /// Collects the selected rows that are path nodes and removes them in one call; an empty
        /// selection passes an empty list.
        /// </summary>
        private void RemovePath(TreeTableView view, FolderPathsModel model)
        {
            LList<PathNode> nodesToRemove = new LList<PathNode>();
            foreach (TreeTableViewNode treeNode in view.SelectedNodes)
            {
                PathNode pathNode = view.GetModelNode(treeNode) as PathNode;
                if (pathNode != null)
                {
                    nodesToRemove.Add(pathNode);
                }
            }
            model.RemoveNodes(nodesToRemove);
        }

        /// <summary>
        /// The Delete key removes the selected library name nodes and ignores rows of any other
        /// node type.
        /// </summary>
        private void OnLibrariesKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                LList<LibNameNode> nodesToRemove = new LList<LibNameNode>();
                foreach (TreeTableViewNode treeNode in this._ttvLibraries.SelectedNodes)
                {
                    LibNameNode libNode = this._ttvLibraries.GetModelNode(treeNode) as LibNameNode;
                    if (libNode != null)
                    {
                        nodesToRemove.Add(libNode);
                    }
                }
                this._libraryModel.RemoveNodes(nodesToRemove);
            }
        }

        /// <summary>
        /// Unlike the other lists, every selected model node is removed here, whatever its type.
        /// </summary>
        private void OnDefinesKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                LList<ITreeTableNode> nodesToRemove = new LList<ITreeTableNode>();
                foreach (TreeTableViewNode treeNode in this._ttvDefines.SelectedNodes)
                {
                    ITreeTableNode modelNode = this._ttvDefines.GetModelNode(treeNode);
                    if (modelNode != null)
                    {
                        nodesToRemove.Add(modelNode);
                    }
                }
                this._definesModel.RemoveNodes(nodesToRemove);
            }
        }

        /// <summary>
        /// Each Changed handler follows the same steps: skip during Reload, get a modifiable
        /// object, reload the view if that fails, and otherwise replace the whole list on the
        /// object with the model's list.
        /// </summary>
        private void OnIncludePathsChanged(object sender, TreeTableModelEventArgs e)
        {
            if (this._programmaticChange)
            {
                return;
            }
            // A null result means the object could not be opened for modification, so the view is
            // refilled through Reload instead of keeping the edit.
            if (this.GetObjectToModify() == null)
            {
                Reload();
                return;
            }
            if (this._metaObject.Object is CSourceComponentObject cobj)
            {
                cobj.IncludePaths = this._includePathsModel.GetPathList();
            }
        }

        private void OnLibraryPathsChanged(object sender, TreeTableModelEventArgs e)
        {
            if (this._programmaticChange)
            {
                return;
            }
            if (this.GetObjectToModify() == null)
            {
                Reload();
                return;
            }
            if (this._metaObject.Object is CSourceComponentObject cobj)
            {
                cobj.LibraryPaths = this._libraryPathsModel.GetPathList();
            }
        }

        private void OnLibrariesChanged(object sender, TreeTableModelEventArgs e)
        {
            if (this._programmaticChange)
            {
                return;
            }
            if (this.GetObjectToModify() == null)
            {
                Reload();
                return;
            }
            if (this._metaObject.Object is CSourceComponentObject cobj)
            {
                cobj.LibraryNames = this._libraryModel.GetLibList();
            }
        }

        private void OnDefinesChanged(object sender, TreeTableModelEventArgs e)
        {
            if (this._programmaticChange)
            {
                return;
            }
            if (this.GetObjectToModify() == null)
            {
                Reload();
                return;
            }
            if (this._metaObject.Object is CSourceComponentObject cobj)
            {
                cobj.Defines = this._definesModel.GetDefinesList();
            }
        }

        /// <summary>
        /// Fires when nodes are moved into or out of the configured model; the full configured list
        /// replaces RTSComponents.
        /// </summary>
        private void OnRTSCmpChanged(object sender, TreeTableModelEventArgs e)
        {
            if (this._programmaticChange)
            {
                return;
            }
            if (this.GetObjectToModify() == null)
            {
                Reload();
                return;
            }
            if (this._metaObject.Object is CSourceComponentObject cobj)
            {
                cobj.RTSComponents = this._rtsConfiguredCmpModel.GetComponents();
            }
        }

        /// <summary>
        /// Marking, selection and positions have no meaning for this list editor, so these members
        /// do nothing and report position and length as zero.
        /// </summary>
        public void Mark(long nPosition, int nLength, object tag)
        {
        }

        public void UnmarkAll(object tag)
        {
        }

        public void Select(long nPosition, int nLength)
        {
        }

        public void GetSelection(out long nPosition, out int nLength)
        {
            nPosition = 0;
            nLength = 0;
        }

        public int ComparePositions(long nPosition1, long nPosition2)
        {
            return 0;
        }

        /// <summary>
        /// There are no extra panes; the caption and description are read from the object manager
        /// on each access.
        /// </summary>
        public Control[] Panes => null;
        public string Caption => APEnvironment.ObjectMgr.GetMetaObjectStub(this.ProjectHandle, this.ObjectGuid).Name;
        public string Description => APEnvironment.ObjectMgr.GetFullName(this.ProjectHandle, this.ObjectGuid);
        public Icon SmallIcon => Resources.Resources.CComponent;
        public Icon LargeIcon => this.SmallIcon;
        /// <summary>
        /// Reports no standard command as executable, and ExecuteStandardCommand does nothing.
        /// </summary>
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return false;
        }

        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }

        public DockingPosition DefaultDockingPosition => DockingPosition.Document;
        public DockingPosition PossibleDockingPositions => DockingPosition.Document;
        #endregion

        #region object impl
        /// <summary>
        /// Two editors are equal when they show the same object in the same project; the hash below
        /// combines the same two values.
        /// </summary>
        public override bool Equals(object obj)
        {
            CComponentConfigDialog dlg = obj as CComponentConfigDialog;
            return dlg != null && this.ProjectHandle == dlg.ProjectHandle && this.ObjectGuid == dlg.ObjectGuid;
        }

        public override int GetHashCode()
        {
            return this.ProjectHandle.GetHashCode() ^ this.ObjectGuid.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Moves each selected available component into the configured list. Writing to the object
        /// happens in OnRTSCmpChanged when the configured model reports a change, and the button
        /// states are refreshed after all moves.
        /// </summary>
        private void _add_Click(object sender, EventArgs e)
        {
            SelectedTreeTableViewNodeCollection nodes = this._ttvCmpList.SelectedNodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                TreeTableViewNode treeNode = nodes[i];
                RTSCmpNode node = this._ttvCmpList.GetModelNode(treeNode) as RTSCmpNode;
                if (node != null)
                {
                    this._rtsConfiguredCmpModel.Add(node);
                    this._rtsCmpModel.Remove(node);
                }
            }
            UpdateComponentButtonStates();
        }

        /// <summary>
        /// The reverse move: each node returns to the available list, and the configured list is
        /// written to the object again through its Changed handler.
        /// </summary>
        private void _remove_Click(object sender, EventArgs e)
        {
            SelectedTreeTableViewNodeCollection nodes = this._ttvConfiguredCmps.SelectedNodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                TreeTableViewNode treeNode = nodes[i];
                RTSCmpNode node = this._ttvConfiguredCmps.GetModelNode(treeNode) as RTSCmpNode;
                if (node != null)
                {
                    this._rtsConfiguredCmpModel.Remove(node);
                    this._rtsCmpModel.Add(node);
                }
            }
            UpdateComponentButtonStates();
        }

        /// <summary>
        /// Prints from the object fetched for reading, using the control's font; the position and
        /// length arguments are not used.
        /// </summary>
        public IPrintPainterEx CreatePrintPainter(long nPosition, int nLength)
        {
            return new SourceComponentConfigPrintPainter((CSourceComponentObject)this.GetObjectToRead().Object, this.Control.Font);
        }

        #region Component Designer Code

        /// <summary>
        /// Designer-created controls; the tree-table views receive their models in the constructor,
        /// not in InitializeComponent.
        /// </summary>
        private TreeTableView _ttvIncludePaths;
        private Button _btnAdd;
        private Button _btnRemove;
        private GroupBox groupBox1;
        private GroupBox groupBox3;
        private TreeTableView _ttvLibraries;
        private TabControl tabControl1;
        private TabPage includes;
        private TabPage libs;
        private GroupBox groupBox2;
        private Button _removeLibPath;
        private Button _addLibPath;
        private TreeTableView _ttvLibPaths;
        private GroupBox groupBox4;
        private TreeTableView _ttvDefines;
        private TabPage cmps;
        private TreeTableView _ttvCmpList;
        private Button _removeRtsCmp;
        private Button _addRtsCmp;
        private TreeTableView _ttvConfiguredCmps;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel4;
        private TreeTableView _tvFuncsInCmp;
        private SplitContainer splitContainer1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal; the base call then
            // disposes the control and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CComponentConfigDialog));
            this._ttvIncludePaths = new PELTELOR.ElreVia.Controls.Controls.TreeTableView();
            this._btnAdd = new System.Windows.Forms.Button();
            this._btnRemove = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this._ttvLibraries = new PELTELOR.ElreVia.Controls.Controls.TreeTableView();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.includes = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this._ttvDefines = new PELTELOR.ElreVia.Controls.Controls.TreeTableView();
            this.libs = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._removeLibPath = new System.Windows.Forms.Button();
            this._addLibPath = new System.Windows.Forms.Button();
            this._ttvLibPaths = new PELTELOR.ElreVia.Controls.Controls.TreeTableView();
            this.cmps = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._ttvCmpList = new PELTELOR.ElreVia.Controls.Controls.TreeTableView();
            this._ttvConfiguredCmps = new PELTELOR.ElreVia.Controls.Controls.TreeTableView();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this._removeRtsCmp = new System.Windows.Forms.Button();
            this._addRtsCmp = new System.Windows.Forms.Button();
            this._tvFuncsInCmp = new PELTELOR.ElreVia.Controls.Controls.TreeTableView();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.includes.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.libs.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.cmps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _ttvIncludePaths
            // 
            this._ttvIncludePaths.AllowColumnReorder = false;
            resources.ApplyResources(this._ttvIncludePaths, "_ttvIncludePaths");
            this._ttvIncludePaths.AutoRestoreSelection = false;
            this._ttvIncludePaths.BackColor = System.Drawing.SystemColors.Window;
            this._ttvIncludePaths.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._ttvIncludePaths.DoNotShrinkColumnsAutomatically = false;
            this._ttvIncludePaths.ForceFocusOnClick = false;
            this._ttvIncludePaths.GridLines = true;
            this._ttvIncludePaths.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this._ttvIncludePaths.ImmediateEdit = true;
            this._ttvIncludePaths.Indent = 20;
            this._ttvIncludePaths.KeepColumnWidthsAdjusted = true;
            this._ttvIncludePaths.Model = null;
            this._ttvIncludePaths.MultiSelect = true;
            this._ttvIncludePaths.Name = "_ttvIncludePaths";
            this._ttvIncludePaths.NoSearchStrings = false;
            this._ttvIncludePaths.OnlyWhenFocused = false;
            this._ttvIncludePaths.OpenEditOnDblClk = true;
            this._ttvIncludePaths.ReadOnly = false;
            this._ttvIncludePaths.Scrollable = true;
            this._ttvIncludePaths.ShowLines = true;
            this._ttvIncludePaths.ShowPlusMinus = true;
            this._ttvIncludePaths.ShowRootLines = false;
            this._ttvIncludePaths.ToggleOnDblClk = false;
            // 
            // _btnAdd
            // 
            resources.ApplyResources(this._btnAdd, "_btnAdd");
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.UseVisualStyleBackColor = true;
            this._btnAdd.Click += new System.EventHandler(this._btnAdd_Click);
            // 
            // _btnRemove
            // 
            resources.ApplyResources(this._btnRemove, "_btnRemove");
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.UseVisualStyleBackColor = true;
            this._btnRemove.Click += new System.EventHandler(this._btnRemove_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this._ttvIncludePaths);
            this.groupBox1.Controls.Add(this._btnRemove);
            this.groupBox1.Controls.Add(this._btnAdd);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this._ttvLibraries);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // _ttvLibraries
            // 
            this._ttvLibraries.AllowColumnReorder = false;
            resources.ApplyResources(this._ttvLibraries, "_ttvLibraries");
            this._ttvLibraries.AutoRestoreSelection = false;
            this._ttvLibraries.BackColor = System.Drawing.SystemColors.Window;
            this._ttvLibraries.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._ttvLibraries.DoNotShrinkColumnsAutomatically = false;
            this._ttvLibraries.ForceFocusOnClick = false;
            this._ttvLibraries.GridLines = true;
            this._ttvLibraries.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this._ttvLibraries.ImmediateEdit = false;
            this._ttvLibraries.Indent = 20;
            this._ttvLibraries.KeepColumnWidthsAdjusted = true;
            this._ttvLibraries.Model = null;
            this._ttvLibraries.MultiSelect = true;
            this._ttvLibraries.Name = "_ttvLibraries";
            this._ttvLibraries.NoSearchStrings = false;
            this._ttvLibraries.OnlyWhenFocused = false;
            this._ttvLibraries.OpenEditOnDblClk = true;
            this._ttvLibraries.ReadOnly = false;
            this._ttvLibraries.Scrollable = true;
            this._ttvLibraries.ShowLines = true;
            this._ttvLibraries.ShowPlusMinus = true;
            this._ttvLibraries.ShowRootLines = false;
            this._ttvLibraries.ToggleOnDblClk = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.includes);
            this.tabControl1.Controls.Add(this.libs);
            this.tabControl1.Controls.Add(this.cmps);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // includes
            // 
            this.includes.Controls.Add(this.tableLayoutPanel3);
            resources.ApplyResources(this.includes, "includes");
            this.includes.Name = "includes";
            this.includes.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.groupBox4, 0, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this._ttvDefines);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // _ttvDefines
            // 
            this._ttvDefines.AllowColumnReorder = false;
            resources.ApplyResources(this._ttvDefines, "_ttvDefines");
            this._ttvDefines.AutoRestoreSelection = false;
            this._ttvDefines.BackColor = System.Drawing.SystemColors.Window;
            this._ttvDefines.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._ttvDefines.DoNotShrinkColumnsAutomatically = false;
            this._ttvDefines.ForceFocusOnClick = false;
            this._ttvDefines.GridLines = true;
            this._ttvDefines.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this._ttvDefines.ImmediateEdit = false;
            this._ttvDefines.Indent = 20;
            this._ttvDefines.KeepColumnWidthsAdjusted = true;
            this._ttvDefines.Model = null;
            this._ttvDefines.MultiSelect = true;
            this._ttvDefines.Name = "_ttvDefines";
            this._ttvDefines.NoSearchStrings = false;
            this._ttvDefines.OnlyWhenFocused = false;
            this._ttvDefines.OpenEditOnDblClk = true;
            this._ttvDefines.ReadOnly = false;
            this._ttvDefines.Scrollable = true;
            this._ttvDefines.ShowLines = true;
            this._ttvDefines.ShowPlusMinus = true;
            this._ttvDefines.ShowRootLines = false;
            this._ttvDefines.ToggleOnDblClk = false;
            // 
            // libs
            // 
            this.libs.Controls.Add(this.tableLayoutPanel4);
            resources.ApplyResources(this.libs, "libs");
            this.libs.Name = "libs";
            this.libs.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.groupBox3, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.groupBox2, 0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this._removeLibPath);
            this.groupBox2.Controls.Add(this._addLibPath);
            this.groupBox2.Controls.Add(this._ttvLibPaths);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // _removeLibPath
            // 
            resources.ApplyResources(this._removeLibPath, "_removeLibPath");
            this._removeLibPath.Name = "_removeLibPath";
            this._removeLibPath.UseVisualStyleBackColor = true;
            this._removeLibPath.Click += new System.EventHandler(this._removeLibPath_Click);
            // 
            // _addLibPath
            // 
            resources.ApplyResources(this._addLibPath, "_addLibPath");
            this._addLibPath.Name = "_addLibPath";
            this._addLibPath.UseVisualStyleBackColor = true;
            this._addLibPath.Click += new System.EventHandler(this._addLibPath_Click);
            // 
            // _ttvLibPaths
            // 
            this._ttvLibPaths.AllowColumnReorder = false;
            resources.ApplyResources(this._ttvLibPaths, "_ttvLibPaths");
            this._ttvLibPaths.AutoRestoreSelection = false;
            this._ttvLibPaths.BackColor = System.Drawing.SystemColors.Window;
            this._ttvLibPaths.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._ttvLibPaths.DoNotShrinkColumnsAutomatically = false;
            this._ttvLibPaths.ForceFocusOnClick = false;
            this._ttvLibPaths.GridLines = true;
            this._ttvLibPaths.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this._ttvLibPaths.ImmediateEdit = false;
            this._ttvLibPaths.Indent = 20;
            this._ttvLibPaths.KeepColumnWidthsAdjusted = true;
            this._ttvLibPaths.Model = null;
            this._ttvLibPaths.MultiSelect = true;
            this._ttvLibPaths.Name = "_ttvLibPaths";
            this._ttvLibPaths.NoSearchStrings = false;
            this._ttvLibPaths.OnlyWhenFocused = false;
            this._ttvLibPaths.OpenEditOnDblClk = true;
            this._ttvLibPaths.ReadOnly = false;
            this._ttvLibPaths.Scrollable = true;
            this._ttvLibPaths.ShowLines = true;
            this._ttvLibPaths.ShowPlusMinus = true;
            this._ttvLibPaths.ShowRootLines = false;
            this._ttvLibPaths.ToggleOnDblClk = false;
            // 
            // cmps
            // 
            this.cmps.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.cmps, "cmps");
            this.cmps.Name = "cmps";
            this.cmps.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._tvFuncsInCmp);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this._ttvCmpList, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._ttvConfiguredCmps, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // _ttvCmpList
            // 
            this._ttvCmpList.AllowColumnReorder = false;
            resources.ApplyResources(this._ttvCmpList, "_ttvCmpList");
            this._ttvCmpList.AutoRestoreSelection = false;
            this._ttvCmpList.BackColor = System.Drawing.SystemColors.Window;
            this._ttvCmpList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._ttvCmpList.DoNotShrinkColumnsAutomatically = true;
            this._ttvCmpList.ForceFocusOnClick = false;
            this._ttvCmpList.GridLines = false;
            this._ttvCmpList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this._ttvCmpList.ImmediateEdit = false;
            this._ttvCmpList.Indent = 20;
            this._ttvCmpList.KeepColumnWidthsAdjusted = true;
            this._ttvCmpList.Model = null;
            this._ttvCmpList.MultiSelect = true;
            this._ttvCmpList.Name = "_ttvCmpList";
            this._ttvCmpList.NoSearchStrings = false;
            this._ttvCmpList.OnlyWhenFocused = false;
            this._ttvCmpList.OpenEditOnDblClk = false;
            this._ttvCmpList.ReadOnly = false;
            this._ttvCmpList.Scrollable = true;
            this._ttvCmpList.ShowLines = true;
            this._ttvCmpList.ShowPlusMinus = true;
            this._ttvCmpList.ShowRootLines = true;
            this._ttvCmpList.ToggleOnDblClk = false;
            // 
            // _ttvConfiguredCmps
            // 
            this._ttvConfiguredCmps.AllowColumnReorder = false;
            resources.ApplyResources(this._ttvConfiguredCmps, "_ttvConfiguredCmps");
            this._ttvConfiguredCmps.AutoRestoreSelection = false;
            this._ttvConfiguredCmps.BackColor = System.Drawing.SystemColors.Window;
            this._ttvConfiguredCmps.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._ttvConfiguredCmps.DoNotShrinkColumnsAutomatically = true;
            this._ttvConfiguredCmps.ForceFocusOnClick = false;
            this._ttvConfiguredCmps.GridLines = false;
            this._ttvConfiguredCmps.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this._ttvConfiguredCmps.ImmediateEdit = false;
            this._ttvConfiguredCmps.Indent = 20;
            this._ttvConfiguredCmps.KeepColumnWidthsAdjusted = true;
            this._ttvConfiguredCmps.Model = null;
            this._ttvConfiguredCmps.MultiSelect = true;
            this._ttvConfiguredCmps.Name = "_ttvConfiguredCmps";
            this._ttvConfiguredCmps.NoSearchStrings = false;
            this._ttvConfiguredCmps.OnlyWhenFocused = false;
            this._ttvConfiguredCmps.OpenEditOnDblClk = false;
            this._ttvConfiguredCmps.ReadOnly = false;
            this._ttvConfiguredCmps.Scrollable = true;
            this._ttvConfiguredCmps.ShowLines = true;
            this._ttvConfiguredCmps.ShowPlusMinus = true;
            this._ttvConfiguredCmps.ShowRootLines = true;
            this._ttvConfiguredCmps.ToggleOnDblClk = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this._removeRtsCmp);
            this.panel1.Controls.Add(this._addRtsCmp);
            this.panel1.Name = "panel1";
            // 
            // _removeRtsCmp
            // 
            resources.ApplyResources(this._removeRtsCmp, "_removeRtsCmp");
            this._removeRtsCmp.Name = "_removeRtsCmp";
            this._removeRtsCmp.UseVisualStyleBackColor = true;
            this._removeRtsCmp.Click += new System.EventHandler(this._remove_Click);
            // 
            // _addRtsCmp
            // 
            resources.ApplyResources(this._addRtsCmp, "_addRtsCmp");
            this._addRtsCmp.Name = "_addRtsCmp";
            this._addRtsCmp.UseVisualStyleBackColor = true;
            this._addRtsCmp.Click += new System.EventHandler(this._add_Click);
            // 
            // _tvFuncsInCmp
            // 
            this._tvFuncsInCmp.AllowColumnReorder = false;
            resources.ApplyResources(this._tvFuncsInCmp, "_tvFuncsInCmp");
            this._tvFuncsInCmp.AutoRestoreSelection = false;
            this._tvFuncsInCmp.BackColor = System.Drawing.SystemColors.Window;
            this._tvFuncsInCmp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._tvFuncsInCmp.DoNotShrinkColumnsAutomatically = true;
            this._tvFuncsInCmp.ForceFocusOnClick = false;
            this._tvFuncsInCmp.GridLines = false;
            this._tvFuncsInCmp.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this._tvFuncsInCmp.ImmediateEdit = false;
            this._tvFuncsInCmp.Indent = 20;
            this._tvFuncsInCmp.KeepColumnWidthsAdjusted = true;
            this._tvFuncsInCmp.Model = null;
            this._tvFuncsInCmp.MultiSelect = true;
            this._tvFuncsInCmp.Name = "_tvFuncsInCmp";
            this._tvFuncsInCmp.NoSearchStrings = false;
            this._tvFuncsInCmp.OnlyWhenFocused = false;
            this._tvFuncsInCmp.OpenEditOnDblClk = false;
            this._tvFuncsInCmp.ReadOnly = false;
            this._tvFuncsInCmp.Scrollable = true;
            this._tvFuncsInCmp.ShowLines = true;
            this._tvFuncsInCmp.ShowPlusMinus = true;
            this._tvFuncsInCmp.ShowRootLines = true;
            this._tvFuncsInCmp.ToggleOnDblClk = false;
            // 
            // CComponentConfigDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "CComponentConfigDialog";
            this.groupBox1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.includes.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.libs.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.cmps.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
