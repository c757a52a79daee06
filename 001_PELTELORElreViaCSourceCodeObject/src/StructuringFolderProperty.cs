/*
 * A persisted object whose three flags mark a folder's structural role: source, interface or
 * extension. Each flag reads false when absent from stored data and is copied shallowly when the
 * object is duplicated.
 */
using System;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	[TypeGuid("{AAD878E1-A2ED-4224-9ECA-AC5DFB68E4B3}")]
	[StorageVersion("3.5.7.0")]
	public class StructuringFolderProperty : GenericObject2
	{
		public StructuringFolderProperty()
		{
		}

		[StorageVersion("3.5.7.0")]
		[StorageDefaultValue(false)]
		[DefaultDuplication(DuplicationMethod.Shallow)]
		[DefaultSerialization("IsSourceFolder")]
		public bool IsSourceFolder
		{
			get;
			set;
		}

		[StorageVersion("3.5.7.0")]
		[StorageDefaultValue(false)]
		[DefaultDuplication(DuplicationMethod.Shallow)]
		[DefaultSerialization("IsInterfaceFolder")]
		public bool IsInterfaceFolder
		{
			get;
			set;
		}

		[StorageVersion("3.5.7.0")]
		[StorageDefaultValue(false)]
		[DefaultDuplication(DuplicationMethod.Shallow)]
		[DefaultSerialization("IsExtensionFolder")]
		public bool IsExtensionFolder
		{
			get;
			set;
		}

		/// <summary>
		/// Same value as the TypeGuid attribute on this class.
		/// </summary>
		internal static Guid s_Guid = new Guid("{AAD878E1-A2ED-4224-9ECA-AC5DFB68E4B3}");

	}
}
