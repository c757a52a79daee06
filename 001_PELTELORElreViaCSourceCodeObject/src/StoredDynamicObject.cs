/*
 * Persists one object file for a device: its raw bytes, the name of the file it was read from, and
 * a component name. The three private fields are what the storage attributes serialize and
 * deep-duplicate under the given names, while the internal properties only expose them for
 * reading.
 */
using System;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	[TypeGuid("{1133D28E-FB72-4C5D-930C-6EADD225BC46}")]
	[StorageVersion("3.5.7.0")]
	public class StoredDynamicObject : GenericObject2
	{
		#region Fields

		[DefaultSerialization("ObjectContent")]
		[StorageVersion("3.5.7.0")]
		[DefaultDuplication(DuplicationMethod.Deep)]
		[StorageDefaultValue(null)]
		private byte[] _bytes = null;

		[DefaultSerialization("FileName")]
		[StorageVersion("3.5.7.0")]
		[DefaultDuplication(DuplicationMethod.Deep)]
        [StorageDefaultValue("")]
        private string _filename = string.Empty;
				
	    /// <summary>
	    /// Tagged with its own storage version, separate from the other two fields, and with an
	    /// empty string as its stored default.
	    /// </summary>
	    [DefaultSerialization("ComponentName")]
        [StorageVersion("3.5.9.20")]
	    [DefaultDuplication(DuplicationMethod.Deep)]
        [StorageDefaultValue("")]
	    private string _componentName = string.Empty;

		#endregion

		#region Constructor

		/// <summary>
		/// Leaves content null and both names empty, the same values as the storage defaults.
		/// </summary>
		public StoredDynamicObject() { }

		internal StoredDynamicObject(byte[] content, string filename, string componentName)
		{
			_bytes = content;
			_filename = filename;
            _componentName = componentName;
		}

		#endregion Constructor

		#region Object properties

		internal byte[] Content
		{
			get
			{
				return _bytes;
			}
		}

		internal string Filename
		{
			get
			{
				return _filename;
			}
		}

		/// <summary>
		/// Derived from the file name on each call, for example "motor.o" gives ".o"; an empty file
		/// name gives an empty string.
		/// </summary>
		internal string FileExtension
		{
			get
			{
				return System.IO.Path.GetExtension(this.Filename);
			}
		}

		internal string ComponentName
		{
			get
			{
				return _componentName;
			}
		}

		#endregion Object properties
	}
}
