// Stand-in of the ElreVia host IDE: the host-side start and project editing the host example and the tests use. Plain in-memory behaviour, not the host itself.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core.Compiler;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Error;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.Core.UndoManager;
using PELTELOR.ElreVia.Core.Workspace;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.ProjectInfoObject;
using CM = PELTELOR.ElreVia.Core.ComponentModel.ComponentModel;

namespace PELTELOR.ElreVia.Core.Engine
{
	/// <summary>Starts the host stand-in and edits its projects. Paths are object names joined by '/'.</summary>
	public static class HostStandIn
	{
		static int s_nextHandle;

		public static Engine Engine { get; private set; }
		public static ObjectManager ObjectManager { get; private set; }
		public static LanguageModelManager LanguageModelManager { get; private set; }
		public static MessageStorage MessageStorage { get; private set; }

		/// <summary>
		/// Creates and registers the host services (first call only), registers the plug-in assemblies,
		/// creates their system instances and tells them all are available.
		/// </summary>
		public static void Start(params Assembly[] plugInAssemblies)
		{
			CM cm = CM.Singleton;
			if (Engine == null)
			{
				Engine = new Engine();
				ObjectManager = new ObjectManager();
				LanguageModelManager = new LanguageModelManager(Engine, ObjectManager);
				MessageStorage = new MessageStorage();
				cm.RegisterService(typeof(IEngine), Engine);
				cm.RegisterService(typeof(IObjectManager8), ObjectManager);
				cm.RegisterService(typeof(ILanguageModelManager30), LanguageModelManager);
				cm.RegisterService(typeof(IMessageStorage), MessageStorage);
				cm.RegisterService(typeof(IMessageServiceWithKeys), new MessageService());
				cm.RegisterService(typeof(IObjectManagerUtilities3), new PlainObjectManagerUtilities(ObjectManager));
				cm.RegisterService(typeof(IDeviceManager10), new DeviceManager(ObjectManager));
				cm.RegisterService(typeof(IDeviceRepository), new DeviceRepository());
				cm.RegisterService(typeof(ICompilerMessageCategory), new CompilerMessageCategory());
				cm.RegisterService(typeof(IOnlineUIServices), new OnlineUIServices());
				cm.RegisterService(typeof(IOptionStorage), new OptionStorage());
			}
			foreach (Assembly a in plugInAssemblies)
				cm.RegisterPlugIn(a);
			cm.CreateSystemInstances();
		}

		/// <summary>A new project, made primary (earlier ones stay loaded). A ".library" path makes a library project.</summary>
		public static Project CreateProject(string path)
		{
			Project p = new Project(++s_nextHandle, Path.GetFullPath(path));
			ObjectManager.AddProject(p.Handle, new UndoStack());
			Engine.AddProject(p);
			if (p.HasAttribute(ProjectAttributes.Library))
			{
				var info = new PlainProjectInfoObject();
				info.Values["Project"] = Path.GetFileNameWithoutExtension(path);
				info.Values["Version"] = new Version(1, 0, 0, 0);
				ObjectManager.AddObject(p.Handle, Guid.Empty, PlainProjectInfoObject.ObjectGuid, info, "Project Information");
			}
			return p;
		}

		static int Primary => Engine.Projects.PrimaryProject.Handle;

		/// <summary>A device below the object at parentPath, at the root of the primary project if it is empty.</summary>
		public static IMetaObject AddDevice(string name, int type, string id, string version, string parentPath = "") =>
			AddObject(parentPath, new PlainDeviceObject(new DeviceIdentification(type, id, version)), name);

		/// <summary>An application under the object at parentPath.</summary>
		public static IMetaObject AddApplication(string parentPath, string name) => AddObject(parentPath, new PlainApplicationObject(), name);

		/// <summary>Adds an object under parentPath ("" = project root) of the primary project; raises ObjectAdded.</summary>
		public static IMetaObject AddObject(string parentPath, IObject obj, string name)
		{
			Guid parent = parentPath.Length == 0 ? Guid.Empty : Find(parentPath).ObjectGuid;
			return ObjectManager.AddObject(Primary, parent, Guid.NewGuid(), obj, name);
		}

		/// <summary>The object at path in the primary project, or null.</summary>
		public static IMetaObject Find(string path)
		{
			IMetaObject found = null;
			foreach (string name in path.Split('/'))
			{
				Guid[] candidates = found == null
					? ObjectManager.GetProjectStructure(Primary).GetNodes().Select(n => n.ObjectGuid).ToArray()
					: ((MetaObject)found).Children.ToArray();
				found = candidates.Select(g => ObjectManager.GetObjectToRead(Primary, g)).FirstOrDefault(m => m.Name == name);
				if (found == null)
					return null;
			}
			return found;
		}

		/// <summary>Sets the primary project's selection in the project view.</summary>
		public static void Select(params string[] paths) =>
			((Project)Engine.Projects.PrimaryProject).SelectedSVNodes = paths.Select(p => (ISVNode)new SVNode(ObjectManager, Primary, Find(p).ObjectGuid)).ToArray();
	}
}
