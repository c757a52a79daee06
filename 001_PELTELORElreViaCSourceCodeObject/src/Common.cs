using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	/// <summary>
	/// The class contains common methods used by the C-component objects.
	/// </summary>
	internal static class Common
	{
		/// <summary>
		/// Namespace guid of a C-file object.
		/// </summary>
		public static readonly Guid GUID_POUNAMESPACE = new Guid("{E5B60C93-5445-4e40-ADA9-CD9C005549B4}");

		/// <summary>
		/// Namespace guid the C-file factory gives; the same namespace as <see cref="GUID_POUNAMESPACE"/>.
		/// </summary>
		public static readonly Guid GUID_CSOURCENAMESPACE = GUID_POUNAMESPACE;

		/// <summary>
		/// TypeGuid of the host's ST implementation object factory.
		/// </summary>
		public static readonly Guid STImplementationObjectFactory = new Guid("{8A1E6C53-2F0B-4D7A-B1C4-6E9F0A2B3C71}");

		/// <summary>
		/// The host's standard edit command guids.
		/// </summary>
		public static readonly Guid GUID_EDITUNDO = new Guid("{A1E0C001-0000-4000-8000-0000000000E1}");
		public static readonly Guid GUID_EDITREDO = new Guid("{A1E0C001-0000-4000-8000-0000000000E2}");
		public static readonly Guid GUID_EDITCUT = new Guid("{A1E0C001-0000-4000-8000-0000000000E3}");
		public static readonly Guid GUID_EDITCOPY = new Guid("{A1E0C001-0000-4000-8000-0000000000E4}");
		public static readonly Guid GUID_EDITPASTE = new Guid("{A1E0C001-0000-4000-8000-0000000000E5}");
		public static readonly Guid GUID_EDITDELETE = new Guid("{A1E0C001-0000-4000-8000-0000000000E6}");
		public static readonly Guid GUID_EDITSELECTALL = new Guid("{A1E0C001-0000-4000-8000-0000000000E7}");

		/// <summary>
		/// Files written for the C compiler and the external IDE carry no byte order mark.
		/// </summary>
		public static readonly Encoding UTF8WithoutBom = new UTF8Encoding(false);

		/// <summary>
		/// Returns the guid of the nearest application above the object, or Guid.Empty.
		/// </summary>
		internal static Guid GetApplicationForObject(IMetaObject mo)
		{
			Guid guid = mo.ParentObjectGuid;
			while (guid != Guid.Empty)
			{
				IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(mo.ProjectHandle, guid);
				if (typeof(ApplicationObject.IApplicationObject).IsAssignableFrom(stub.ObjectType))
					return guid;
				guid = stub.ParentObjectGuid;
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Returns a new builder for the device above the object, or null when no builder factory
		/// accepts that device.
		/// </summary>
		internal static CSourceComponentBuilder.ICSourceComponentBuilder GetComponentBuilderInstance(int nProjectHandle, Guid objectGuid)
		{
			IDeviceIdentification devid = new ComponentBuilding.ApplicationContext(nProjectHandle, objectGuid).DeviceIdentification;
			if (devid == null)
				return null;
			foreach (CSourceComponentBuilder.ICSourceComponentBuilderFactory factory in APEnvironment.ComponentBuilderFactories)
			{
				if (factory.AcceptsDevice(devid))
					return factory.Create(devid);
			}
			return null;
		}

		/// <summary>
		/// Returns one DeviceSpecificSourceComponent per C source component below the application.
		/// </summary>
		internal static IEnumerable<ICComponentObject> GetAllCComponents(int nProjectHandle, Guid gdApplication)
		{
			LList<ICComponentObject> components = new LList<ICComponentObject>();
			foreach (IObject obj in APEnvironment.ObjectMgrUtilities.GetAllObjects(nProjectHandle, typeof(CSourceComponentObject)))
			{
				if (GetApplicationForObject(obj.MetaObject) == gdApplication)
					components.Add(new DeviceSpecificSourceComponent((CSourceComponentObject)obj, gdApplication));
			}
			return components;
		}

		internal static void BeginCompoundAction(string description)
		{
			APEnvironment.ObjectMgr.GetUndoManager(APEnvironment.Engine.Projects.PrimaryProject.Handle).BeginCompoundAction(description);
		}

		internal static void EndCompoundAction()
		{
			APEnvironment.ObjectMgr.GetUndoManager(APEnvironment.Engine.Projects.PrimaryProject.Handle).EndCompoundAction();
		}

		internal static bool IsApplicationOnline(Guid gdApplication)
		{
			return APEnvironment.OnlineUIMgr.IsApplicationOnline(gdApplication);
		}

		/// <summary>
		/// Brings the language model up to date with the latest object changes before a compile.
		/// </summary>
		internal static void CompleteLanguageModel()
		{
			APEnvironment.LanguageModelMgr.CompleteLanguageModel();
		}

		/// <summary>
		/// Returns all C-components which are located in the referenced libraries.
		/// </summary>
		internal static IEnumerable<ICComponentObject> GetAllComponentsInLibs(IDeviceIdentification devid, Guid gdApplication)
		{
			// An empty list is returned when the application has no precompile context or library
			// table.
			LList<ICComponentObject> components = new LList<ICComponentObject>();
			//Find all C-components in referenced libraries
			IProject[] loadedProjects = APEnvironment.Engine.Projects.Projects;
			IPreCompileContext11 ctx = APEnvironment.LanguageModelMgr.GetPrecompileContext(gdApplication) as IPreCompileContext11;
			if (ctx == null)
				return components;

			ILibraryTable2 libTable = ctx.LibraryTable as ILibraryTable2;
			if (libTable == null)
				return components;

			//iterate over all libraries, to see if they are referenced in the project
			//to get the C-components the precompile context is needed, but we do not want the other Library Repositories
			//may not be loaded, so we use the list of loaded projects.
			foreach (IProject project in loadedProjects)
			{
				if (!project.HasAttribute(ProjectAttributes.Library))
					continue;

				// Only library projects that are both loaded and referenced by the application are
				// searched.
				if (!libTable.AllReferencedLibraries().Contains(project.Id))
					continue;

				//get all C-components
				LStack<IPSNode> nodes = new LStack<IPSNode>(APEnvironment.ObjectMgr.GetProjectStructure(project.Handle).GetNodes());
				// Depth-first walk with an explicit stack, descending only into folders; other
				// node types are skipped.
				while (nodes.Count > 0)
				{
					IPSNode node = nodes.Pop();
					if (typeof(ICLibraryComponentObject).IsAssignableFrom(node.ObjectType))
					{
						DeviceSpecificLibraryComponent compObj = new DeviceSpecificLibraryComponent(node.GetObject(false) as CLibraryComponentObject, devid);
						// Components with no object matching the device are left out.
						if (compObj.SupportsDevice())
							components.Add(compObj);
					}
					else if (typeof(IFolderObject).IsAssignableFrom(node.ObjectType))
					{
						foreach (IPSNode childNode in node.GetNodes())
						{
							nodes.Push(childNode);
						}
					}
				}
			}
			return components;
		}
	}
}
