using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding {
	/// <summary>
	/// Collecting and sorting all sources of a c component
	/// Provide access to a lists of name and/or path of headers and modules
	/// </summary>
	class SourceFileCollector {
		#region fields + properties

		/// <summary>
		/// calling CComponent to lookup it source folder
		/// </summary>
		ICComponentObjectCommon CComponent { get; set; }

		/// <summary>
		/// Directs the behaviour of collecting all files in all folders
		/// </summary>
		internal Boolean IncludeExtensionFiles { get; set; }

		/// <summary>
		/// contains all fond csourcecodeobjects
		/// </summary>
		private LList<IPSNode2> _sourceFiles = new LList<IPSNode2>();

		#endregion


		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="SourceFileCollector"/> class.
		/// </summary>
		/// <param name="cCmp">The c CMP.</param>
		internal SourceFileCollector(ICComponentObjectCommon cCmp) {
			// The component supplies the source and extensions folder guids used while collecting.
			CComponent = cCmp;
			// By default the extensions folder is walked like any other folder.
			IncludeExtensionFiles = true;
		}

		#endregion


		#region internal methods

		/// <summary>
		/// Collect all csourcecodeobjects of the c component, starting with its source or with complete subfolders from source
		/// </summary>
		internal void CollectList() {
			// Only the primary project is searched; without a project structure the list stays
			// empty.
			int primeProject = APEnvironment.Engine.Projects.PrimaryProject.Handle;
			IProjectStructure structure = APEnvironment.ObjectMgr.GetProjectStructure(primeProject);
			if (structure == null)
				return;

			// The node is looked up by the component's own guid, so collecting starts at the
			// component and not at its source folder.
			IPSNode2 componentNode = structure.FindNode(CComponent.MetaObject.ObjectGuid, true) as IPSNode2;
			CollectAllSourceFiles(componentNode);
		}

		/// <summary>
		/// Recursively collecting all csourcecodeobjects located under the given rootnode
		/// </summary>
		/// <param name="rootNode"></param>
		private void CollectAllSourceFiles(IPSNode2 rootNode) {
			// Entries are added in tree order and never cleared, so calling CollectList twice
			// lists every file twice.
			foreach (IPSNode node in rootNode.GetNodes()) {
				if (node.IsFolder) {
					// The extensions folder is skipped only when IncludeExtensionFiles is false;
					// other folders are always descended into.
					if (IncludeExtensionFiles || node.ObjectGuid != CComponent.ExtensionsFolder)
						CollectAllSourceFiles(node as IPSNode2);
				}
				else {
					if (typeof(CSourceCodeObject).IsAssignableFrom(node.ObjectType)) {
						// Files marked IgnoreForExport are left out of every list.
						if (!(node.GetObject(false) as CSourceCodeObject).IgnoreForExport)
							_sourceFiles.Add(node as IPSNode2);
					}
				}
			}
		}

		/// <summary>
		/// List of c implementation sources, with prefix folder name as path
		/// </summary>
		/// <returns></returns>
		internal IList<String> GetListOfSourceFiles() {
			// Only .c and .cpp names are listed here, in upper or lower case.
			return _sourceFiles.
				Where(node => IsImplementationFile(node.GetName(false))).
				Select(node => GetFilePath(node)).ToLList();
		}

		/// <summary>
		/// List of c header sources, with prefix folder name as path
		/// </summary>
		/// <returns></returns>
		internal IList<String> GetListOfHeaderFiles() {
			return _sourceFiles.
				Where(node => IsHeaderFile(node.GetName(false))).
				Select(node => GetFilePath(node)).ToLList();
		}


		/// <summary>
		/// List of c sources, with prefix folder name as path
		/// </summary>
		/// <returns></returns>
		internal IList<String> GetListOfFilesWithPath() {
			return _sourceFiles.
				Select(node => GetFilePath(node)).ToLList();
		}

		/// <summary>
		/// List of c header sources, with prefix folder name as path
		/// </summary>
		/// <returns></returns>
		internal IList<String> GetListOfHeaderFilesWithPath() {
			// Same filter as GetListOfHeaderFiles, so the iec stubs header is left out here as
			// well.
			return _sourceFiles.
				Where(node => IsHeaderFile(node.GetName(false))).
				Select(node => GetFilePath(node)).ToLList();
		}

		#endregion


		#region static methods for operation related to path string and files

		internal static Boolean IsImplementationFile(String name) {
			string extension = new FileInfo(name).Extension.ToLowerInvariant();
			if (extension == ".c" || extension == ".cpp") return true;
			return false;
		}

		/// <summary>
		/// A header counts only with .h or .hpp; the generated iec stubs header is excluded unless
		/// bIncludeIecExternalHeader is set.
		/// </summary>
		internal static Boolean IsHeaderFile(String name, Boolean bIncludeIecExternalHeader) {
			FileInfo info = new FileInfo(name);
			string extension = info.Extension.ToLowerInvariant();
			if (extension == ".h" || extension == ".hpp")
				if (bIncludeIecExternalHeader || info.Name != IECDeclarationsToCStubs.s_IecStubsHeaderObjName)
					return true;
			return false;
		}

		internal static Boolean IsHeaderFile(String name) {
			return IsHeaderFile(name, false);
		}

		/// <summary>
		/// Returns teh "path" of the csourcecodeobject-node at the c component project tree
		/// Path goups through all subfolders and encloses /dir/, to show tree hierarchy
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		internal String GetFilePath(IPSNode2 node) {
			return GetFilePath(CComponent, node, Path.DirectorySeparatorChar);
		}

		internal static String GetFilePath(ICComponentObjectCommon CComponent, IPSNode2 node, Char separator) {
			// the file name
			String path = node.GetName(false);
			// Parent folders are prepended until the source folder is reached, so a file "a.c" in
			// folder "sub" gives "sub\a.c", and a file directly in the source folder gives just
			// "a.c".
			while (node.ParentNode != null && node.ParentNode.IsFolder && CComponent.SourceFolder != node.ParentNode.ObjectGuid) {
				// walk through the subfolders
				node = node.ParentNode as IPSNode2;
				path = node.GetName(false) + separator + path;
			}
			return path;
		}
		#endregion

		/// <summary>
		/// Exposes the collected nodes in the order they were found.
		/// </summary>
		internal IEnumerable<IPSNode2> List {
			get { return _sourceFiles.AsEnumerable(); }
		}
	}
}
