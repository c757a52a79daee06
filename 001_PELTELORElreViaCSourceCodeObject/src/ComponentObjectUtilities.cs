/*
 * Works on the project tree held by the object manager. GetFolder finds a node in the primary
 * project, and AddObjectToFolder attaches an object under a node with a fresh Guid.
 * CheckAndRestoreFolderStructure makes sure a C source component still has its interface, source
 * and extension folders. It recreates each one whose stored Guid no longer resolves, then writes
 * the component back if it opened the component for editing itself.
 */
using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	internal class ComponentObjectUtilities
	{

		/// <summary>
		/// Returns null when the primary project has no structure or the Guid names no node that is
		/// an IPSNode2.
		/// </summary>
		internal static IPSNode2 GetFolder(Guid folderGuid)
		{
			int proj = APEnvironment.Engine.Projects.PrimaryProject.Handle;
			IProjectStructure structure = APEnvironment.ObjectMgr.GetProjectStructure(proj);
			if (structure != null)
			{
				IPSNode2 folder = structure.FindNode(folderGuid, true) as IPSNode2;
				if (folder != null)
				{
					return folder;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the freshly made Guid under which obj was added to the folder.
		/// </summary>
		internal static Guid AddObjectToFolder(IObject obj, string name, IPSNode2 folder)
		{
			Guid subGuid = Guid.NewGuid();
			folder.AddNode(subGuid, obj, name, -1);
			return subGuid;
		}

		internal static bool CheckAndRestoreFolderStructure(IMetaObject cmpMo)
		{

			bool result = false;
			IProjectStructure structure = APEnvironment.ObjectMgr.GetProjectStructure(cmpMo.ProjectHandle);
			// True when the object came in read-only. This method then fetches a modifiable copy
			// and must hand it back through SetObject at the end; an object already open for
			// modification is left to its caller.
			bool takenForModification = !cmpMo.IsToModify;
			IMetaObject nodeObjectMo = cmpMo;
			if (!cmpMo.IsToModify)
			{
				nodeObjectMo = APEnvironment.ObjectMgr.GetObjectToModify(cmpMo.ProjectHandle, cmpMo.ObjectGuid);
			}
			// Throws InvalidCastException if the meta object does not hold a
			// CSourceComponentObject.
			CSourceComponentObject cmp = (CSourceComponentObject)nodeObjectMo.Object;
			IPSNode cmpNode = structure.FindNode(nodeObjectMo.ObjectGuid, true);


			//--check root folders

			//check interface folder
			if (structure.FindNode(cmp.InterfaceFolder, true) == null)
			{
				// A stored Guid that no longer resolves is replaced, so the component points at
				// the newly created folder.
				cmp.InterfaceFolder = Guid.NewGuid();
				IFolderObject ifaceFolder = APEnvironment.CreateFolderObject();
				cmpNode.AddNode(cmp.InterfaceFolder, ifaceFolder, Strings.FolderNameInterface, -1);
				result = true;
			}
			//check source folder
			if (structure.FindNode(cmp.SourceFolder, true) == null)
			{
				cmp.SourceFolder = Guid.NewGuid();
				IFolderObject sourceFolder = APEnvironment.CreateFolderObject();
				cmpNode.AddNode(cmp.SourceFolder, sourceFolder, Strings.FolderNameSources, -1);
				result = true;
			}
			//check extension folder
			if (structure.FindNode(cmp.ExtensionsFolder, true) == null)
			{
				cmp.ExtensionsFolder = Guid.NewGuid();
				IFolderObject extFolder = APEnvironment.CreateFolderObject();
				cmpNode.AddNode(cmp.ExtensionsFolder, extFolder, Strings.FolderNameExtensions, -1);
				result = true;
			}

			if (takenForModification)
			{
				// result is passed along and is true only if at least one folder was recreated.
				APEnvironment.ObjectMgr.SetObject(nodeObjectMo, result, null);
			}
			return result;
		}
	}
}
