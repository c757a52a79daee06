/*
 * Provides an editor view that shows, as a table, which stored object file belongs to which device
 * for a library component object, and writes user edits back to that object. The view fetches the
 * object through the object manager, fills an ObjectToDeviceMappingModel from its mapping
 * dictionary, and copies the whole table back into the object whenever the model raises Changed
 * from a user action. One cached meta object is shared by reads, edits, printing and Save.
 * SetObject must come before Reload, GetObjectToModify upgrades a read copy to an editable one,
 * and Save hands the editable copy back and drops the cache. A factory at the end creates this
 * view for object types that implement ICLibraryComponentObject.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Compiler;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	[TypeGuid("{590EFBF5-42F3-49FF-9FCA-B8C13B9060A5}")]
	[AssociatedOnlineHelpTopic("elrevia.chm::/_cds_obj_c_implemented_library.htm")]
	public class CLibraryComponentConfigDialog : System.Windows.Forms.UserControl, IEditorView, IView, IEditor, IPrintableEx
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.GroupBox groupBox2;
		private TreeTableView _ttvObjectFiles;
		private System.Windows.Forms.Button _btnRemoveObject;
		private System.Windows.Forms.Button _btnAddObject;
		/// <summary>
		/// Model behind the table, created once in the constructor and refilled by Reload; its rows
		/// are what gets written back to the object.
		/// </summary>
		private ObjectToDeviceMappingModel _model;
		/// <summary>
		/// Cached meta object: null means nothing is loaded, otherwise it is a read copy or an
		/// editable copy, told apart by IsToModify.
		/// </summary>
		private IMetaObject _metaObject = null;
		/// <summary>
		/// True only while Reload fills the model, so OnMappingChanged ignores the Changed events
		/// that filling raises and does not request an editable copy.
		/// </summary>
		private bool _programmaticChange = false;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public CLibraryComponentConfigDialog()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			_model = new ObjectToDeviceMappingModel();
			_ttvObjectFiles.Model = _model;
			// From here on every row added or removed by the model triggers a write-back to the
			// object.
			_model.Changed += new TreeTableModelEventHandler(OnMappingChanged);			
		}

		public IEditor Editor
		{
			get
			{
				return this;
			}
		}

		public int ProjectHandle { get; private set; }

		public Guid ObjectGuid { get; private set; }

		public void SetObject(int nProjectHandle, Guid objectGuid)
		{
			ProjectHandle = nProjectHandle;
			ObjectGuid = objectGuid;
            // Clearing the cache makes the next GetObjectToRead or GetObjectToModify fetch the
            // newly chosen object instead of reusing the previous one.
            _metaObject = null;
		}

		/// <summary>
		/// Refills the table from the cached object, or from a freshly read one if nothing is
		/// cached; the flag around the fill keeps the per-row Changed events from being written
		/// back.
		/// </summary>
		public void Reload()
		{
		    GetObjectToRead();
            var obj = _metaObject.Object as CLibraryComponentObject;
            _programmaticChange = true;
            _ttvObjectFiles.BeginUpdate();
			_model.AddMappings(obj.ObjectMapping);						
			_ttvObjectFiles.EndUpdate();
            _programmaticChange = false;
		}

	    public void Save(bool bCommit)
	    {
	        // Only an editable copy is handed back, so a read copy or an empty cache makes this a
	        // no-op.
	        if (_metaObject != null && _metaObject.IsToModify)
	        {
	            APEnvironment.ObjectMgr.SetObject(_metaObject, bCommit, Editor);
	            // Dropping the cache after saving makes the next access fetch the object again.
	            _metaObject = null;
	        }
	    }

	    /// <summary>
	    /// Returns whatever is cached, so once an edit has started this yields the editable copy
	    /// rather than a new read copy.
	    /// </summary>
	    public IMetaObject GetObjectToRead()
	    {
	        if (_metaObject == null)
	        {
	            _metaObject = APEnvironment.ObjectMgr.GetObjectToRead(ProjectHandle, ObjectGuid);
	            return _metaObject;
	        }
	        else
	        {
	            return _metaObject;
	        }
	    }

	    /// <summary>
	    /// The cache is reused only when it is already editable; a missing or read-only copy is
	    /// replaced by an editable one. Any exception from the object manager turns into null,
	    /// which OnMappingChanged treats as a failed edit.
	    /// </summary>
	    public IMetaObject GetObjectToModify()
		{				    
            try
	        {
	            if (_metaObject == null)
	            {
                    _metaObject = APEnvironment.ObjectMgr.GetObjectToModify(ProjectHandle, ObjectGuid);
                    return _metaObject;
	            }
	            else if (_metaObject.IsToModify == false)
	            {
	                _metaObject = APEnvironment.ObjectMgr.GetObjectToModify(ProjectHandle, ObjectGuid);
	                return _metaObject;
	            }
	            else
	            {
	                return _metaObject;
	            }			
	        }
	        catch
	        {
	            return null;
	        }
	    }

		public Control Control
		{
			get
			{
				return this;
			}
		}

		#region CCompiledLibConfigDialog methods

		private void _btnAddObject_Click(object sender, System.EventArgs e)
		{
			using var form = new AddDeviceForm();
			// The picker starts with an empty string array and null; the device, file path and
			// component name chosen in it become one new row.
			form.Initialize(new string[0], null);
			if (form.ShowDialog(this) == DialogResult.OK)
			{
				bool bSuccess = false;
				// A missing file returns false and any exception also counts as failure, so both
				// cases end in the same error message.
				try
				{
					bSuccess = _model.AddObjectForDevice(form.SelectedDevice, form.DynamicObjectPath, form.ComponentName);
				}
				catch
				{
					bSuccess = false;
				}
				if (bSuccess == false)
				{
					APEnvironment.MessageService.Error(PELTELOR.ElreVia.CSourceCodeObject.Resources.Strings.Err_AddingLibObjectFile, "Err_AddingLibObjectFile");
				}
			}
		}

		private void _btnRemoveObject_Click(object sender, System.EventArgs e)
		{
			RemoveObject(_ttvObjectFiles, _model);
		}

		/// <summary>
		/// Gathers the model nodes behind all selected view rows first, skipping rows whose model
		/// node is not a DeviceNode, then removes them in one model call.
		/// </summary>
		private void RemoveObject(TreeTableView view, ObjectToDeviceMappingModel model)
		{			
			LList<DeviceNode> nodes = new LList<DeviceNode>();
			foreach (TreeTableViewNode viewnode in view.SelectedNodes)
			{
				DeviceNode modelnode = view.GetModelNode(viewnode) as DeviceNode;
				if (modelnode != null)
				{
					nodes.Add(modelnode);
				}
			}
			model.RemoveNodes(nodes);
		}

		/// <summary>
		/// Every user-driven row change replaces the object's whole ObjectMapping with a dictionary
		/// rebuilt from the current rows, after switching to an editable copy.
		/// </summary>
		private void OnMappingChanged(object sender, TreeTableModelEventArgs e)
		{
			//If the change was triggered by a programmatic change don't update the library component object
			if (_programmaticChange == true)
			{
				return;
			}
			//updating the library component object
			if (GetObjectToModify() == null)
			{
				Reload();
				return;
			}
			var cLibraryConfigObject = _metaObject.Object as CLibraryComponentObject;
			if (cLibraryConfigObject != null)
			{
				cLibraryConfigObject.ObjectMapping = _model.GetMappings();
			}
		}

		#endregion

		#region IPrintable

		/// <summary>
		/// Marking, selection and position comparison have no meaning for this table, so these
		/// members do nothing and report an empty selection at position 0.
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

		public Control[] Panes
		{
			get
			{
				return null;
			}
		}

		public string Caption
		{
			get
			{
				// Looked up from the object manager on every access instead of being stored in the
				// view.
				return APEnvironment.ObjectMgr.GetMetaObjectStub(ProjectHandle, ObjectGuid).Name;
			}
		}

		public string Description
		{
			get
			{
				return APEnvironment.ObjectMgr.GetFullName(ProjectHandle, ObjectGuid);
			}
		}

		public Icon SmallIcon
		{
			get
			{
				return PELTELOR.ElreVia.CSourceCodeObject.Resources.Resources.CComponent;
			}
		}

		public Icon LargeIcon
		{
			get
			{
				return this.SmallIcon;
			}
		}

		public bool CanExecuteStandardCommand(Guid commandGuid)
		{
			return false;
		}

		public void ExecuteStandardCommand(Guid commandGuid)
		{
		}

		public DockingPosition DefaultDockingPosition
		{
			get
			{
				return DockingPosition.Tabbed;
			}
		}

		public DockingPosition PossibleDockingPositions
		{
			get
			{
				return DockingPosition.Tabbed;
			}
		}

		/// <summary>
		/// Two views are equal when they show the same object in the same project, whatever they
		/// have loaded; GetHashCode combines the same two values, so hashing agrees with Equals.
		/// </summary>
		public override bool Equals(object obj)
		{
			var com = obj as CLibraryComponentConfigDialog;
			if (com == null)
			{
				return false;
			}
			return ProjectHandle == com.ProjectHandle
				&& ObjectGuid == com.ObjectGuid;
		}

		public override int GetHashCode()
		{
			return ProjectHandle.GetHashCode() ^ ObjectGuid.GetHashCode();
		}

		public IPrintPainterEx CreatePrintPainter(long nPosition, int nLength)
		{			
			// Builds the printout from the cached object, which is the editable copy if one is
			// held, using the view's font.
			return new PELTELOR.ElreVia.CSourceCodeObject.Printing.LibraryComponentConfigPrintPainter((CLibraryComponentObject)GetObjectToRead().Object, this.Control.Font);
		}
		
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CLibraryComponentConfigDialog));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this._ttvObjectFiles = new PELTELOR.ElreVia.Controls.Controls.TreeTableView();
			this._btnRemoveObject = new System.Windows.Forms.Button();
			this._btnAddObject = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage2);
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.groupBox2);
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this._ttvObjectFiles);
			this.groupBox2.Controls.Add(this._btnRemoveObject);
			this.groupBox2.Controls.Add(this._btnAddObject);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// _ttvObjectFiles
			// 
			this._ttvObjectFiles.AllowColumnReorder = false;
			resources.ApplyResources(this._ttvObjectFiles, "_ttvObjectFiles");
			this._ttvObjectFiles.AutoRestoreSelection = false;
			this._ttvObjectFiles.BackColor = System.Drawing.SystemColors.Window;
			this._ttvObjectFiles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._ttvObjectFiles.DoNotShrinkColumnsAutomatically = false;
			this._ttvObjectFiles.ForceFocusOnClick = false;
			this._ttvObjectFiles.GridLines = false;
			this._ttvObjectFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
			this._ttvObjectFiles.ImmediateEdit = true;
			this._ttvObjectFiles.Indent = 20;
			this._ttvObjectFiles.KeepColumnWidthsAdjusted = true;
			this._ttvObjectFiles.Model = null;
			this._ttvObjectFiles.MultiSelect = true;
			this._ttvObjectFiles.Name = "_ttvObjectFiles";
			this._ttvObjectFiles.NoSearchStrings = false;
			this._ttvObjectFiles.OnlyWhenFocused = false;
			this._ttvObjectFiles.OpenEditOnDblClk = true;
			this._ttvObjectFiles.ReadOnly = false;
			this._ttvObjectFiles.Scrollable = true;
			this._ttvObjectFiles.ShowLines = false;
			this._ttvObjectFiles.ShowPlusMinus = true;
			this._ttvObjectFiles.ShowRootLines = false;
			this._ttvObjectFiles.SmallImageList = null;
			this._ttvObjectFiles.ToggleOnDblClk = false;
			// 
			// _btnRemoveObject
			// 
			resources.ApplyResources(this._btnRemoveObject, "_btnRemoveObject");
			this._btnRemoveObject.Name = "_btnRemoveObject";
			this._btnRemoveObject.UseVisualStyleBackColor = true;
			this._btnRemoveObject.Click += new System.EventHandler(this._btnRemoveObject_Click);
			// 
			// _btnAddObject
			// 
			resources.ApplyResources(this._btnAddObject, "_btnAddObject");
			this._btnAddObject.Name = "_btnAddObject";
			this._btnAddObject.UseVisualStyleBackColor = true;
			this._btnAddObject.Click += new System.EventHandler(this._btnAddObject_Click);
			// 
			// CLibraryComponentConfigDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Name = "CLibraryComponentConfigDialog";
			this.tabControl1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// Creates a new dialog on each request; AcceptsObjectType rejects null and admits any type
	/// assignable to ICLibraryComponentObject.
	/// </summary>
	[TypeGuid("{87D4C48A-2C82-4178-997B-4927F8D73191}")]
	class CLibraryComponentConfigViewFactory : IModelessEditorViewFactory, IEditorViewFactory
	{
		#region IEditorViewFactory Members
		public IEditorView Create()
		{
			return new CLibraryComponentConfigDialog();
		}

		public string Name
		{
			get 
			{
				return PELTELOR.ElreVia.CSourceCodeObject.Resources.Strings.CCompiledCmpConfigControlFactory_Name;
			}
		}

		public string Description
		{
			get 
			{
				return PELTELOR.ElreVia.CSourceCodeObject.Resources.Strings.CCompiledCmpConfigControlFactory_Descr;
			}
		}

		public Icon SmallIcon
		{
			get 
			{			
				return PELTELOR.ElreVia.CSourceCodeObject.Resources.Resources.CComponent;
			}
		}

		public Icon LargeIcon
		{
			get 
			{				
				return this.SmallIcon;
			}
		}

		public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
		{
			if (objectType == null)
			{
				return false;
			}
			if (typeof(ICLibraryComponentObject).IsAssignableFrom(objectType))
			{
				return true;
			}
			return false;
        }
        #endregion
	}
}
