/*
 * Gathers the compiler and linker settings for one C component build: include and library paths,
 * preprocessor defines, library names, runtime-system component headers and the output file name.
 * SetValuesFromComponentObject fills these from the component object and resolves relative paths
 * against the build folder's location, so that location has to be set before the call. Source and
 * header lists are read from the SourceFileCollector on every access and extended with the
 * generated files named after the build configuration's component build name. The target builder
 * reads everything through the IBuildConfigurator2 members, while the dependency-file code uses
 * the internal include-path and define views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.UndoManager;
using PELTELOR.ElreVia.Core.VersionCompatibilityManagement;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.CSourceComponentBuilder;
using PELTELOR.ElreVia.HelpManager;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Utilities;
using System.IO;

namespace PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding
{
	internal class BuildConfigurator : IBuildConfigurator2
	{
		private SourceFileCollector		_sourceCollector;
		private TemporaryWorkFolder		_buildFolder;
		private IBuildConfiguration		_targetBuildConfig;
		private LList<string>			_includePaths = new LList<string>();
		private LList<string>			_libraryPaths = new LList<string>();
		private LDictionary<string, string>	_defines = new LDictionary<string,string>();
		/// <summary>
		/// After SetValuesFromComponentObject this holds a deferred LINQ query, so the blank-name
		/// filter runs again each time Libraries is enumerated.
		/// </summary>
		private IEnumerable<string>	_libraries = new LList<string>();
		private LList<string>			_rtsComponentsHeaders = new LList<string>();
		private string					_filename = string.Empty;

		internal BuildConfigurator(SourceFileCollector sourceCollector, TemporaryWorkFolder buildFolder,
			IBuildConfiguration targetBuildConfig)
		{
			_sourceCollector = sourceCollector;
			_buildFolder = buildFolder;
			_targetBuildConfig = targetBuildConfig;
		}

		/// ----------------------------------------------------------------
		/// <summary>
		/// Takes the settings from the component object.
		/// </summary>
		/// ----------------------------------------------------------------
		internal void SetValuesFromComponentObject(CSourceComponentObject cmpObj)
		{
			// BuildFolderLocation stays null until SetBaseLocation has been called on the folder;
			// GetFullPath then resolves relative paths against the process's current directory.
			var buildFolder = BuildFolderLocation;

			this.CodeModuleObject =
				APEnvironment.ObjectMgr.GetMetaObjectStub(cmpObj.MetaObject.ProjectHandle, cmpObj.MetaObject.ObjectGuid);

			Guid applGuid = Common.GetApplicationForObject(cmpObj.MetaObject);
			IMetaObjectStub app = APEnvironment.ObjectMgr.GetMetaObjectStub(cmpObj.MetaObject.ProjectHandle, applGuid);

			// For an application "App" and an object "Cmp" the file name becomes "App_CIM_Cmp".
			Filename = string.Format("{0}_CIM_{1}", app.Name, cmpObj.MetaObject.Name);

			// The "." entry always comes first, ahead of the component's own include paths.
			_includePaths.Add(@".");
			foreach (var includePath in cmpObj.IncludePaths.Where(includePath => !string.IsNullOrWhiteSpace(includePath)))
			{
				_includePaths.Add(GetFullPath(includePath, buildFolder));
			}

			foreach (var libraryPath in cmpObj.LibraryPaths.Where(libraryPath => !string.IsNullOrWhiteSpace(libraryPath)))
			{
				_libraryPaths.Add(GetFullPath(libraryPath, buildFolder));
			}

			_libraries = cmpObj.LibraryNames.Where(lib => !string.IsNullOrWhiteSpace(lib));

			foreach (var def in cmpObj.Defines)
			{
				// Defines with a blank name are skipped; an empty value is kept.
				if( !string.IsNullOrWhiteSpace(def.Key))
					_defines.Add(def.Key, def.Value);
			}

			foreach (var cmp in cmpObj.RTSComponents)
			{
				// With RuntimeSystemSDK "C:\SDK" and component "CmpFoo" this adds
				// "C:\SDK\Components\CmpFooItf.h".
				_rtsComponentsHeaders.Add(Path.Combine(RuntimeSystemSDK, "Components", cmp + "Itf.h"));
			}
		}

		/// <summary>
		/// Handles three cases. A path without a root is combined with the base and normalized, so
		/// "inc" with base "C:\b_x" gives "C:\b_x\inc". A path rooted at "\" is placed on the
		/// base's drive, so "\lib" with base "D:\b" gives "D:\lib". Any other rooted path, such as
		/// one with a drive or a UNC share, is returned unchanged. An exception, for example from
		/// invalid characters, is swallowed and the input is returned as given.
		/// </summary>
		private static string GetFullPath(string maybeRelativePath, string baseDirectory)
		{
			if (baseDirectory == null)
			{
				baseDirectory = System.Environment.CurrentDirectory;
			}

			try
			{
				string sPathRoot = Path.GetPathRoot(maybeRelativePath);
				if (string.IsNullOrEmpty(sPathRoot))
				{
					return Path.GetFullPath(Path.Combine(baseDirectory, maybeRelativePath));
				}
				else if (sPathRoot == "\\")
				{
					string sPathRootBase = Path.GetPathRoot(baseDirectory);

					return Path.GetFullPath(Path.Combine(sPathRootBase, maybeRelativePath.Remove(0, 1)));
				}

			}
			catch
			{
				// Do nothing because the try job is only to accept relative path
				// but should not break in the case of an absolute path
			}
			return maybeRelativePath;
		}

		#region IBuildConfigurator2 Members

		public IEnumerable<string> IncludePaths
		{
			get { return _includePaths; }
		}

		/// <summary>
		/// Mutable view that DepFileCreator passes to the clang parser as its include paths.
		/// </summary>
		internal IList<string> _IncludePaths
		{
			get { return _includePaths; }
		}

		public void AddIncludePath(string path)
		{
			_includePaths.Add(path);
		}

		public IEnumerable<string> LibraryPaths
		{
			get { return _libraryPaths; }
		}

		public IEnumerable<KeyValuePair<string, string>> Defines
		{
			get { return _defines; }
		}

		/// <summary>
		/// Mutable view that DepFileCreator passes to the clang parser as its defines.
		/// </summary>
		internal IDictionary<string, string> _Defines
		{
			get { return _defines; }
		}

		public void AddDefine(string name, string value)
		{
			_defines.Add(name, value);
		}

		public IEnumerable<string> Libraries
		{
			get { return _libraries; }
		}

		public IEnumerable<string> SourceFiles
		{
			get
			{
				var fileList = _sourceCollector.GetListOfSourceFiles();
				// The generated main file "{build name}.c" is added to the collector's source
				// list.
				fileList.Add(this.InternalObjectName + ".c");
				return fileList;
			}
		}

		public IEnumerable<string> HeaderFiles
		{
			get
			{
				var fileList = _sourceCollector.GetListOfHeaderFiles();
				// The two generated headers, "{build name}Dep.h" and "{build name}Itf.h", are
				// added to the collector's header list.
				fileList.Add(this.InternalObjectName + "Dep.h");
				fileList.Add(this.InternalObjectName + "Itf.h");
				return fileList;
			}
		}

		public IEnumerable<string> RTSComponentHeaders
		{
			get
			{
				return _rtsComponentsHeaders;
			}
		}

		public string BuildFolderLocation
		{
			get { return _buildFolder.Location; }
		}

		internal string RuntimeSystemSDK
		{
			get { return _targetBuildConfig.RuntimeSystemSDK; }
		}

		public string Filename
		{
			get
			{
				return _filename;
			}
			private set
			{
				_filename = value;
			}
		}

		/// <summary>
		/// Stub of the component object itself, set by SetValuesFromComponentObject.
		/// </summary>
		public IMetaObjectStub CodeModuleObject
		{
			get;
			private set;
		}

		internal string InternalObjectName
		{
			get { return _targetBuildConfig.ComponentBuildName; }
		}
		#endregion
	}
}
