// Stand-in of the ElreVia host IDE: object manager, meta objects and project structure. Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.Core.Objects
{
	public class ObjectEventArgs : EventArgs
	{
		public ObjectEventArgs(int projectHandle, Guid objectGuid) { ProjectHandle = projectHandle; ObjectGuid = objectGuid; }
		public int ProjectHandle { get; }
		public Guid ObjectGuid { get; }
	}

	public class ObjectRenamedEventArgs : ObjectEventArgs
	{
		public ObjectRenamedEventArgs(int projectHandle, Guid objectGuid, string oldName) : base(projectHandle, objectGuid) { OldName = oldName; }
		public string OldName { get; }
	}

	public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
	public delegate void ObjectRenamedEventHandler(object sender, ObjectRenamedEventArgs e);

	public interface IObjectManager
	{
		IProjectStructure GetProjectStructure(int projectHandle);
	}

	public interface IObjectManager8 : IObjectManager
	{
		IMetaObject GetObjectToRead(int projectHandle, Guid objectGuid);
		IMetaObject GetObjectToModify(int projectHandle, Guid objectGuid);
		IMetaObject GetObjectToModify(IMetaObject metaObject);
		void SetObject(IMetaObject metaObject, bool commit);
		void SetObject(IMetaObject metaObject, bool commit, object editor);
		IMetaObjectStub GetMetaObjectStub(int projectHandle, Guid objectGuid);
		string GetFullName(int projectHandle, Guid objectGuid);
		string GetDottedFullName(int projectHandle, Guid objectGuid);
		bool ExistsObject(int projectHandle, Guid objectGuid);
		void RemoveObject(int projectHandle, Guid objectGuid);
		IUndoManager GetUndoManager(int projectHandle);
		event ObjectEventHandler ObjectAdded;
		event ObjectRenamedEventHandler ObjectRenamed;
	}

	public interface IProjectStructure
	{
		IPSNode FindNode(Guid objectGuid, bool recursive);
		IPSNode[] GetNodes();
	}

	public interface IProjectStructure6 : IProjectStructure
	{
		IPSNode AddNode(Guid objectGuid, IObject obj, string name);
	}

	public interface IPSNode
	{
		Guid ObjectGuid { get; }
		Type ObjectType { get; }
		bool IsFolder { get; }
		IPSNode ParentNode { get; }
		IPSNode[] GetNodes();
		IObject GetObject(bool toModify);
		string GetName(bool full);
		IPSNode AddNode(Guid objectGuid, IObject obj, string name, int index);
		void Remove();
	}

	public interface IPSNode2 : IPSNode { }

	/// <summary>The host's record of one object: name, place in the tree, the object and its properties.</summary>
	public class MetaObject : IMetaObject5, IMetaObjectStub
	{
		internal List<Guid> Children = new List<Guid>();
		internal List<IObjectProperty> Props = new List<IObjectProperty>();
		public string Name { get; internal set; }
		public Guid ObjectGuid { get; internal set; }
		public Guid ParentObjectGuid { get; internal set; }
		/// <summary>The parent in the project structure; unlike ParentObjectGuid it may be a folder (folders only structure the tree).</summary>
		internal Guid NodeParentGuid;
		public int ProjectHandle { get; internal set; }
		internal ObjectManager Om;
		/// <summary>Objects inside a folder count as sub-objects of the folder's parent too (a folder only structures the tree).</summary>
		public Guid[] SubObjectGuids => Children.SelectMany(g => Om.Get(ProjectHandle, g).Object is IFolderObject ? new[] { g }.Concat(Om.Get(ProjectHandle, g).SubObjectGuids) : new[] { g }).ToArray();
		public IObject Object { get; internal set; }
		public bool IsToModify { get; internal set; }
		public Type ObjectType => Object.GetType();
		public IObjectProperty[] Properties => Props.ToArray();

		public IObjectProperty GetProperty(Guid typeGuid) => Props.FirstOrDefault(p => TypeGuidOf(p) == typeGuid);

		public void AddProperty(IObjectProperty property)
		{
			Props.RemoveAll(p => TypeGuidOf(p) == TypeGuidOf(property));
			Props.Add(property);
		}

		static Guid? TypeGuidOf(object o) => o.GetType().GetCustomAttribute<Core.Components.TypeGuidAttribute>(false)?.Guid;

		internal MetaObject Copy(bool toModify)
		{
			MetaObject mo = (MetaObject)MemberwiseClone();
			mo.IsToModify = toModify;
			return mo;
		}
	}

	public class ObjectManager : IObjectManager8
	{
		readonly Dictionary<int, Dictionary<Guid, MetaObject>> _projects = new Dictionary<int, Dictionary<Guid, MetaObject>>();
		readonly Dictionary<int, IUndoManager> _undo = new Dictionary<int, IUndoManager>();

		public event ObjectEventHandler ObjectAdded;
		public event ObjectRenamedEventHandler ObjectRenamed;
		/// <summary>Any object of the project was added, changed, renamed or removed (the language model is then no longer up to date).</summary>
		internal event Action<int> Changed;

		/// <summary>Host side: a new project's (empty) object store.</summary>
		public void AddProject(int projectHandle, IUndoManager undoManager)
		{
			_projects[projectHandle] = new Dictionary<Guid, MetaObject>();
			_undo[projectHandle] = undoManager;
		}

		internal MetaObject Get(int projectHandle, Guid objectGuid)
		{
			Dictionary<Guid, MetaObject> objs;
			MetaObject mo;
			return _projects.TryGetValue(projectHandle, out objs) && objs.TryGetValue(objectGuid, out mo) ? mo : null;
		}

		internal IEnumerable<MetaObject> All(int projectHandle) => _projects[projectHandle].Values;

		/// <summary>Host side: adds an object under a parent (Guid.Empty: project root) at index (-1: last) and raises ObjectAdded.</summary>
		public IMetaObject AddObject(int projectHandle, Guid parentGuid, Guid objectGuid, IObject obj, string name, int index = -1)
		{
			MetaObject parent = Get(projectHandle, parentGuid);
			Guid parentObjectGuid = parent != null && parent.Object is IFolderObject ? parent.ParentObjectGuid : parentGuid;
			MetaObject mo = new MetaObject { Name = name, ObjectGuid = objectGuid, ParentObjectGuid = parentObjectGuid, NodeParentGuid = parentGuid, ProjectHandle = projectHandle, Object = obj, Om = this };
			obj.MetaObject = mo;
			_projects[projectHandle][objectGuid] = mo;
			if (parent != null)
				parent.Children.Insert(index < 0 ? parent.Children.Count : index, objectGuid);
			Changed?.Invoke(projectHandle);
			ObjectAdded?.Invoke(this, new ObjectEventArgs(projectHandle, objectGuid));
			return mo;
		}

		/// <summary>Host side: renames an object and raises ObjectRenamed.</summary>
		public void RenameObject(int projectHandle, Guid objectGuid, string name)
		{
			MetaObject mo = Get(projectHandle, objectGuid);
			string old = mo.Name;
			mo.Name = name;
			mo.Object.HandleRenamed();
			Changed?.Invoke(projectHandle);
			ObjectRenamed?.Invoke(this, new ObjectRenamedEventArgs(projectHandle, objectGuid, old));
		}

		public IProjectStructure GetProjectStructure(int projectHandle) => _projects.ContainsKey(projectHandle) ? new ProjectStructure(this, projectHandle) : null;

		public IMetaObject GetObjectToRead(int projectHandle, Guid objectGuid) => Get(projectHandle, objectGuid);

		public IMetaObject GetObjectToModify(int projectHandle, Guid objectGuid) => Get(projectHandle, objectGuid)?.Copy(true);

		public IMetaObject GetObjectToModify(IMetaObject metaObject) => GetObjectToModify(metaObject.ProjectHandle, metaObject.ObjectGuid);

		public void SetObject(IMetaObject metaObject, bool commit) => SetObject(metaObject, commit, null);

		public void SetObject(IMetaObject metaObject, bool commit, object editor)
		{
			MetaObject mo = (MetaObject)metaObject;
			MetaObject stored = Get(mo.ProjectHandle, mo.ObjectGuid);
			if (commit && stored != null && stored != mo)
			{
				stored.Object = mo.Object;
				stored.Props = mo.Props;
				mo.Object.MetaObject = stored;
			}
			if (commit)
				Changed?.Invoke(mo.ProjectHandle);
			mo.IsToModify = false;
		}

		public IMetaObjectStub GetMetaObjectStub(int projectHandle, Guid objectGuid) => Get(projectHandle, objectGuid);

		public string GetFullName(int projectHandle, Guid objectGuid) => string.Join("/", Path(projectHandle, objectGuid));

		public string GetDottedFullName(int projectHandle, Guid objectGuid) => string.Join(".", Path(projectHandle, objectGuid));

		IEnumerable<string> Path(int projectHandle, Guid objectGuid)
		{
			var names = new List<string>();
			for (MetaObject mo = Get(projectHandle, objectGuid); mo != null; mo = Get(projectHandle, mo.NodeParentGuid))
				names.Insert(0, mo.Name);
			return names;
		}

		public bool ExistsObject(int projectHandle, Guid objectGuid) => Get(projectHandle, objectGuid) != null;

		public void RemoveObject(int projectHandle, Guid objectGuid)
		{
			MetaObject mo = Get(projectHandle, objectGuid);
			if (mo == null)
				return;
			foreach (Guid child in mo.Children.ToArray())
				RemoveObject(projectHandle, child);
			Get(projectHandle, mo.NodeParentGuid)?.Children.Remove(objectGuid);
			_projects[projectHandle].Remove(objectGuid);
			Changed?.Invoke(projectHandle);
		}

		public IUndoManager GetUndoManager(int projectHandle)
		{
			IUndoManager u;
			return _undo.TryGetValue(projectHandle, out u) ? u : null;
		}
	}

	/// <summary>A selected node of the project view.</summary>
	public class SVNode : ISVNode
	{
		readonly ObjectManager _om;
		readonly int _handle;
		public SVNode(ObjectManager om, int projectHandle, Guid objectGuid) { _om = om; _handle = projectHandle; ObjectGuid = objectGuid; }
		public Guid ObjectGuid { get; }
		public Type ObjectType => _om.Get(_handle, ObjectGuid).ObjectType;
		public ISVNode Parent
		{
			get
			{
				Guid p = _om.Get(_handle, ObjectGuid).NodeParentGuid;
				return p == Guid.Empty ? null : new SVNode(_om, _handle, p);
			}
		}
		public IMetaObjectStub GetMetaObjectStub() => _om.GetMetaObjectStub(_handle, ObjectGuid);
		public IMetaObject GetObjectToRead() => _om.GetObjectToRead(_handle, ObjectGuid);
		public IMetaObject GetObjectToModify() => _om.GetObjectToModify(_handle, ObjectGuid);
	}

	class ProjectStructure : IProjectStructure6
	{
		readonly ObjectManager _om;
		readonly int _handle;
		public ProjectStructure(ObjectManager om, int handle) { _om = om; _handle = handle; }

		public IPSNode FindNode(Guid objectGuid, bool recursive)
		{
			MetaObject mo = _om.Get(_handle, objectGuid);
			return mo == null ? null : new PSNode(_om, mo);
		}

		public IPSNode[] GetNodes() => _om.All(_handle).Where(m => m.NodeParentGuid == Guid.Empty).Select(m => (IPSNode)new PSNode(_om, m)).ToArray();

		public IPSNode AddNode(Guid objectGuid, IObject obj, string name) => new PSNode(_om, (MetaObject)_om.AddObject(_handle, Guid.Empty, objectGuid, obj, name));
	}

	class PSNode : IPSNode2
	{
		readonly ObjectManager _om;
		readonly MetaObject _mo;
		public PSNode(ObjectManager om, MetaObject mo) { _om = om; _mo = mo; }
		public Guid ObjectGuid => _mo.ObjectGuid;
		public Type ObjectType => _mo.ObjectType;
		public bool IsFolder => _mo.Object is IFolderObject;
		public IPSNode ParentNode
		{
			get
			{
				MetaObject p = _om.Get(_mo.ProjectHandle, _mo.NodeParentGuid);
				return p == null ? null : new PSNode(_om, p);
			}
		}
		public IPSNode[] GetNodes() => _mo.Children.Select(g => (IPSNode)new PSNode(_om, _om.Get(_mo.ProjectHandle, g))).ToArray();
		public IObject GetObject(bool toModify) => _mo.Object;
		public string GetName(bool full) => full ? _om.GetFullName(_mo.ProjectHandle, _mo.ObjectGuid) : _mo.Name;
		public IPSNode AddNode(Guid objectGuid, IObject obj, string name, int index) =>
			new PSNode(_om, (MetaObject)_om.AddObject(_mo.ProjectHandle, _mo.ObjectGuid, objectGuid, obj, name, index));
		public void Remove() => _om.RemoveObject(_mo.ProjectHandle, _mo.ObjectGuid);
	}
}
