using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	/// <summary>
	/// C source component: holds the C sources (in its source, interface and extensions folders),
	/// the IEC POUs and DUTs the C code uses, the build settings and the last built dynamic object.
	/// </summary>
	[TypeGuid("{F1D9DE29-7A39-4AC9-AC3D-4270739C1D85}")]
	[StorageVersion("3.5.7.0")]
	public class CSourceComponentObject : GenericObject2, ICSourceComponentObject
	{
		#region Stored properties

		[DefaultSerialization("SourceFolder")]
		[DefaultDuplication(DuplicationMethod.Shallow)]
		[StorageVersion("3.5.7.0")]
		public Guid SourceFolder { get; set; }

		[DefaultSerialization("InterfaceFolder")]
		[DefaultDuplication(DuplicationMethod.Shallow)]
		[StorageVersion("3.5.7.0")]
		public Guid InterfaceFolder { get; set; }

		[DefaultSerialization("ExtensionsFolder")]
		[DefaultDuplication(DuplicationMethod.Shallow)]
		[StorageVersion("3.5.7.0")]
		public Guid ExtensionsFolder { get; set; }

		/// <summary>
		/// Whether the working folder on disk is monitored for source changes.
		/// </summary>
		[DefaultSerialization("EnableAutoUpdate")]
		[DefaultDuplication(DuplicationMethod.Shallow)]
		[StorageDefaultValue(false)]
		[StorageVersion("3.5.7.0")]
		public bool EnableAutoUpdate { get; set; }

		/// <summary>
		/// Working folder on disk the sources were imported from.
		/// </summary>
		[DefaultSerialization("ProjectSourceFolder")]
		[DefaultDuplication(DuplicationMethod.Shallow)]
		[StorageDefaultValue("")]
		[StorageVersion("3.5.7.0")]
		public string ProjectSourceFolder { get; set; } = string.Empty;

		/// <summary>
		/// CRC of all sources in the working folder at the last import or export.
		/// </summary>
		[DefaultSerialization("ChecksumSourceFiles")]
		[DefaultDuplication(DuplicationMethod.Shallow)]
		[StorageDefaultValue(0u)]
		[StorageVersion("3.5.7.0")]
		public uint ChecksumSourceFiles { get; set; }

		/// <summary>
		/// CRC of the headers in the working folder at the last import or export.
		/// </summary>
		[DefaultSerialization("ChecksumHeaders")]
		[DefaultDuplication(DuplicationMethod.Shallow)]
		[StorageDefaultValue(0u)]
		[StorageVersion("3.5.7.0")]
		public uint ChecksumHeaders { get; set; }

		[DefaultSerialization("IncludePaths")]
		[DefaultDuplication(DuplicationMethod.Deep)]
		[StorageDefaultValue(null)]
		[StorageVersion("3.5.7.0")]
		private LList<string> _includePaths;

		[DefaultSerialization("LibraryPaths")]
		[DefaultDuplication(DuplicationMethod.Deep)]
		[StorageDefaultValue(null)]
		[StorageVersion("3.5.7.0")]
		private LList<string> _libraryPaths;

		[DefaultSerialization("LibraryNames")]
		[DefaultDuplication(DuplicationMethod.Deep)]
		[StorageDefaultValue(null)]
		[StorageVersion("3.5.7.0")]
		private LList<string> _libraryNames;

		[DefaultSerialization("RTSComponents")]
		[DefaultDuplication(DuplicationMethod.Deep)]
		[StorageDefaultValue(null)]
		[StorageVersion("3.5.7.0")]
		private LList<string> _rtsComponents;

		[DefaultSerialization("Defines")]
		[DefaultDuplication(DuplicationMethod.Deep)]
		[StorageDefaultValue(null)]
		[StorageVersion("3.5.7.0")]
		private LDictionary<string, string> _defines;

		/// <summary>
		/// A copy starts uncompiled, so it is built for its own application.
		/// </summary>
		[DefaultSerialization("Compiled")]
		[DefaultDuplication(DuplicationMethod.None)]
		[StorageDefaultValue(false)]
		[StorageVersion("3.5.7.0")]
		public bool Compiled { get; set; }

		[DefaultSerialization("DynamicObject")]
		[DefaultDuplication(DuplicationMethod.None)]
		[StorageDefaultValue(null)]
		[StorageVersion("3.5.7.0")]
		private StoredDynamicObject _dynamicObject;

		/// <summary>
		/// CRC of the sources and build settings the dynamic object was built from.
		/// </summary>
		[DefaultSerialization("BuildChecksum")]
		[DefaultDuplication(DuplicationMethod.None)]
		[StorageDefaultValue(0u)]
		[StorageVersion("3.5.7.0")]
		private uint _buildChecksum;

		#endregion

		#region Build settings

		/// <summary>
		/// The lists are created on first access, because their stored default is null.
		/// </summary>
		public IList<string> IncludePaths
		{
			get { return _includePaths ?? (_includePaths = new LList<string>()); }
			set { _includePaths = new LList<string>(value); }
		}

		public IList<string> LibraryPaths
		{
			get { return _libraryPaths ?? (_libraryPaths = new LList<string>()); }
			set { _libraryPaths = new LList<string>(value); }
		}

		public IList<string> LibraryNames
		{
			get { return _libraryNames ?? (_libraryNames = new LList<string>()); }
			set { _libraryNames = new LList<string>(value); }
		}

		/// <summary>
		/// Runtime system components the C code calls, by name (their headers are "&lt;name&gt;Itf.h").
		/// </summary>
		public IList<string> RTSComponents
		{
			get { return _rtsComponents ?? (_rtsComponents = new LList<string>()); }
			set { _rtsComponents = new LList<string>(value); }
		}

		public IDictionary<string, string> Defines
		{
			get { return _defines ?? (_defines = new LDictionary<string, string>()); }
			set
			{
				_defines = new LDictionary<string, string>();
				foreach (KeyValuePair<string, string> define in value)
					_defines.Add(define.Key, define.Value);
			}
		}

		#endregion

		#region Compiled state

		/// <summary>
		/// Stores the built dynamic object together with the checksum of what it was built from.
		/// </summary>
		internal void SetCompiled(byte[] dynamicObject, string filename, string componentName)
		{
			_dynamicObject = new StoredDynamicObject(dynamicObject, filename, componentName);
			_buildChecksum = CalculateBuildChecksum();
			Compiled = true;
		}

		internal void ResetCompiled()
		{
			Compiled = false;
			_dynamicObject = null;
			_buildChecksum = 0;
		}

		/// <summary>
		/// True when the component is compiled but its sources or build settings changed since the
		/// last build (an uncompiled one is built anyway, without being reset first).
		/// </summary>
		internal bool NeedsRebuild()
		{
			return Compiled && CalculateBuildChecksum() != _buildChecksum;
		}

		/// <summary>
		/// An empty array while nothing is built.
		/// </summary>
		internal byte[] GetDynamicObject()
		{
			return _dynamicObject?.Content ?? new byte[0];
		}

		internal string DynamicObjectFilename
		{
			get { return _dynamicObject?.Filename ?? string.Empty; }
		}

		internal string DynamicObjectComponentName
		{
			get { return _dynamicObject?.ComponentName ?? string.Empty; }
		}

		private uint CalculateBuildChecksum()
		{
			uint headers, sources;
			ProjectSourceHandlerCommon.CalculateCRCOfComponent(this, out headers, out sources);
			string settings = string.Join("|", sources.ToString(),
				string.Join(";", IncludePaths), string.Join(";", LibraryPaths), string.Join(";", LibraryNames),
				string.Join(";", RTSComponents), string.Join(";", Defines.Select(define => define.Key + "=" + define.Value)));
			byte[] bytes = Encoding.UTF8.GetBytes(settings);
			return new CRCSum().CRC32Finish(bytes, bytes.Length);
		}

		#endregion

		#region ICComponentObjectCommon Members

		public IProjectSourceHandler GetProjectSourceHandler()
		{
			return new ProjectSourceHandler(this);
		}

		#endregion

		#region IObject Members

		/// <summary>
		/// Gets or sets the meta object of the object.
		/// </summary>
		public IMetaObject MetaObject { get; set; }

		public IEmbeddedObject[] EmbeddedObjects
		{
			get { return null; }
		}

		/// <summary>
		/// Accepts C sources, folders and the IEC POUs and DUTs the C code uses.
		/// </summary>
		public bool AcceptsChildObject(Type childObjectType)
		{
			return typeof(ICSourceCodeObject).IsAssignableFrom(childObjectType)
				|| typeof(IFolderObject).IsAssignableFrom(childObjectType)
				|| typeof(POUObject.IPOUObject).IsAssignableFrom(childObjectType)
				|| typeof(DUTObject.IDUTObject).IsAssignableFrom(childObjectType);
		}

		/// <summary>
		/// A C component lives directly below an application.
		/// </summary>
		public bool AcceptsParentObject(IObject parentObject)
		{
			return parentObject is IApplicationObject;
		}

		/// <summary>
		/// Returns -1 when the parent is not accepted, 1 when a child is not accepted, else 0. A null
		/// parent is not yet determined and accepted.
		/// </summary>
		public int CheckRelationships(IObject parentObject, IObject[] childObjects)
		{
			if (parentObject != null && !AcceptsParentObject(parentObject))
				return -1;

			if (childObjects != null && childObjects.Any(child => !AcceptsChildObject(child.GetType())))
				return 1;

			return 0;
		}

		public bool CanRename
		{
			get { return true; }
		}

		public bool CheckName(string stName)
		{
			return true;
		}

		public void HandleRenamed()
		{
			// The module file is named after the module, so it is built again under the new name.
			ResetCompiled();
		}

		public Guid Namespace
		{
			get { return Common.GUID_POUNAMESPACE; }
		}

		public IUniqueIdGenerator UniqueIdGenerator
		{
			get { return null; }
		}

		public string GetPositionText(long nPosition)
		{
			return MetaObject.Name;
		}

		public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
		{
			return string.Empty;
		}

		#endregion
	}
}
