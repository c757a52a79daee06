using System;
using System.Collections.Generic;
using System.Linq;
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

				IObjectManager objMgr = APEnvironment.ObjectMgr;

				//get all C-components
				LStack<IPSNode> nodes = new LStack<IPSNode>(objMgr.GetProjectStructure(project.Handle).GetNodes());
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
