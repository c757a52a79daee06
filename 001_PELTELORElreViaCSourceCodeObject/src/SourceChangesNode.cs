/*
 * Node types for the project update tree. A ProjectUpdateNode is a root row for one component
 * object that holds the chosen action and the remove-IEC-interface choice. Its children are
 * ProjectFileUpdateNode leaves, one per file added, deleted or updated in the ProjectUpdateInfo.
 * Root rows accept edits only in the Action and RemoveIECInterface columns, and each SetValue
 * raises a change on the owning model. File rows are read-only and show the file name and a
 * localized action text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	class ProjectUpdateNode : ITreeTableNode2
	{
		ProjectUpdateModel _model;

		/// <summary>
		/// Holds the enum's zero value until SetValue or UpdateAllProjects assigns an action.
		/// </summary>
		ProjectUpdateAction _action;
		ICComponentObjectCommon _cmpObj;
		IList<ITreeTableNode> _fileChanges = new LList<ITreeTableNode>();
		bool _bRemoveIECInterface = false;
		/// <summary>
		/// Taken from HeadersChanged. When it is false, the interface flag is forced to false both
		/// on read and on write.
		/// </summary>
		bool _bRemoveIECInterfaceEnabled;

		internal ProjectUpdateNode(ProjectUpdateModel model, ICComponentObjectCommon cmpObj, ProjectUpdateInfo projectUpInfo)
		{
			_model = model;
			_cmpObj = cmpObj;
			_bRemoveIECInterfaceEnabled = projectUpInfo.HeadersChanged;

			// Children are built in the order added, then deleted, then updated, and GetChild
			// indexes follow that order.
			projectUpInfo.FilesAdded.Each(f => AddNode(f, SourceFileAction.Add));
			projectUpInfo.FilesDeleted.Each(f => AddNode(f, SourceFileAction.Delete));
			projectUpInfo.FilesUpdated.Each(f => AddNode(f, SourceFileAction.Update));
		}

		private void AddNode(string file, SourceFileAction action)
		{
			_fileChanges.Add(new ProjectFileUpdateNode(file, action));
		}

		internal IMetaObject MetaObject
		{
			get { return (_cmpObj as IObject).MetaObject; }
		}

		internal bool RemoveIECInterface
		{
			// True only when headers changed and the user also ticked the option.
			get { return _bRemoveIECInterfaceEnabled && _bRemoveIECInterface; }
		}

		#region ITreeTableNode2 Members

		public string GetToolTipText(int nColumnIndex)
		{
			return string.Empty;
		}

		#endregion

		#region ITreeTableNode Members

		public int ChildCount
		{
			get { return _fileChanges.Count; }
		}

		/// <summary>
		/// Any index at or past the child count returns null rather than throwing.
		/// </summary>
		public ITreeTableNode GetChild(int nIndex)
		{
			if (nIndex < _fileChanges.Count)
				return _fileChanges[nIndex];

			return null;
		}

		public int GetIndex(ITreeTableNode node)
		{
			return _fileChanges.IndexOf(node);
		}

		public object GetValue(int nColumnIndex)
		{
			switch ((ProjectUpdateColumn)nColumnIndex)
			{
				case ProjectUpdateColumn.Name:
					{
						// The display name is resolved from the component's project handle and
						// object guid through the object manager.
						return APEnvironment.ObjectMgr.GetDottedFullName((_cmpObj as IObject).MetaObject.ProjectHandle, (_cmpObj as IObject).MetaObject.ObjectGuid);
					}
				case ProjectUpdateColumn.Action:
					{
						// Returned as int; SetValue casts the incoming value back to
						// ProjectUpdateAction.
						return (int)_action;
					}
				case ProjectUpdateColumn.RemoveIECInterface:
					{
						if (_bRemoveIECInterfaceEnabled)
							return _bRemoveIECInterface;
						else
							return false;
					}
				default:
					return null;
			}
		}

		public bool HasChildren
		{
			// Reports true even when the project has no file changes.
			get { return true; }
		}

		public bool IsEditable(int nColumnIndex)
		{
			if (nColumnIndex == (int)ProjectUpdateColumn.Action || nColumnIndex == (int)ProjectUpdateColumn.RemoveIECInterface)
				return true;
			else
				return false;
		}

		public ITreeTableNode Parent
		{
			get { return null; }
		}

		public void SetValue(int nColumnIndex, object value)
		{
			switch ((ProjectUpdateColumn)nColumnIndex)
			{
				case ProjectUpdateColumn.Action:
					_action = (ProjectUpdateAction)value; break;
				case ProjectUpdateColumn.RemoveIECInterface:
					{
						// When the option is disabled, the incoming value is ignored and the flag
						// stays false.
						if (_bRemoveIECInterfaceEnabled)
							_bRemoveIECInterface = (bool)value;
						else
							_bRemoveIECInterface = false;
					}break;
			}
			// Raised after every call, including calls for columns this switch does not handle.
			_model.RaiseChanged(new TreeTableModelEventArgs(null, -1, this));
		}

		public void SwapChildren(int nIndex1, int nIndex2)
		{
		}

		#endregion
	}

	/// <summary>
	/// Leaf row for a single source file, holding no children and accepting no edits.
	/// </summary>
	class ProjectFileUpdateNode : ITreeTableNode2
	{
		SourceFileAction _action;
		string _file = string.Empty;

		internal ProjectFileUpdateNode(string file, SourceFileAction action)
		{
			_file = file;
			_action = action;
		}

		#region ITreeTableNode2 Members

		public string GetToolTipText(int nColumnIndex)
		{
			return string.Empty;
		}

		#endregion

		#region ITreeTableNode Members

		public int ChildCount
		{
			get { return 0; }
		}

		public ITreeTableNode GetChild(int nIndex)
		{
			return null;
		}

		public int GetIndex(ITreeTableNode node)
		{
			return -1;
		}

		public object GetValue(int nColumnIndex)
		{
			switch ((ProjectUpdateColumn)nColumnIndex)
			{
				case ProjectUpdateColumn.Name:
					{
						return _file;
					}
				case ProjectUpdateColumn.Action:
					{
						// The resource key is "SourceFileAction_" plus the enum name; for example,
						// Delete looks up "SourceFileAction_Delete".
						return APEnvironment.Engine.ResourceManager.GetString(typeof (Resources.Strings), string.Format("SourceFileAction_{0}", _action.ToString()));
					}
				case ProjectUpdateColumn.RemoveIECInterface:
					// File rows show an empty string rather than a bool in the interface column.
					return string.Empty;
				default:
					return null;
			}
		}

		public bool HasChildren
		{
			get { return false; }
		}

		public bool IsEditable(int nColumnIndex)
		{
			return false;
		}

		public ITreeTableNode Parent
		{
			get { return null; }
		}

		public void SetValue(int nColumnIndex, object value)
		{
		}

		public void SwapChildren(int nIndex1, int nIndex2)
		{
		}

		#endregion
	}
}
