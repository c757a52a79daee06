using System;
using System.Collections.Generic;
using System.IO;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	/// <summary>
	/// Stores one precompiled object per device identification and resolves lookups to the best
	/// version match; the mapping is not duplicated on copy and defaults to null when absent from
	/// storage.
	/// </summary>
	[TypeGuid("{59F78326-FA1C-4D1B-B4A9-1A430BB8DF4E}"), StorageVersion("3.5.7.0")]
	public class CLibraryComponentObject : GenericObject2, ICLibraryComponentObject
	{
		#region Serialized and Copied Sub-IObjects

		/// <summary>
		/// Keeps an object for a specific device identification.
		/// </summary>
		[DefaultDuplication(DuplicationMethod.None),
		DefaultSerialization("ObjectToDeviceMapping"), StorageDefaultValue(null), StorageVersion("3.5.7.0")]
		LDictionary<IDeviceIdentification, StoredDynamicObject> _objectMapping;

		#endregion

		#region IGenericObject Members
		///<summary>
		///Get: Contains a reference to the meta object that contains this generic object.
		///</summary>
		public IMetaObject MetaObject { get; set; }
		#endregion

		#region IObject Members
		/// <summary>
		/// ctor.
		/// </summary>
		public CLibraryComponentObject()
		{ }

		/// <summary>
		/// The guid namespace of the objects guid. This guid will be used to create child objects.
		/// </summary>
		public Guid Namespace
		{
			get { return Common.GUID_POUNAMESPACE; }
		}

		/// <summary>
		/// Checks the name of the object.
		/// </summary>
		/// <param name="stName"></param>
		/// <returns></returns>
		public bool CheckName(string stName)
		{
			return true;
		}

		/// <summary>
		/// Indicates if a container is able to rename the object.
		/// </summary>
		public bool CanRename
		{
			get { return true; }
		}

		/// <summary>
		/// Notification that the object has been renamed.
		/// </summary>
		public void HandleRenamed()
		{ }
		#endregion

		#region IArchivable Members
		/// <summary>
		/// Get the text that is visible with the specified position.
		/// </summary>
		/// <param name="nPosition">Position</param>
		/// <returns>The visible text</returns>
		public string GetPositionText(long nPosition)
		{
			return MetaObject.Name;
		}

		/// <summary>
		/// Gets a string representation for a part(chunk) of the text.
		/// </summary>
		/// <param name="nPosition">Index to the first character.</param>
		/// <param name="nLength">Length to the last character.</param>
		/// <param name="bWord">wordwise specification.</param>
		/// <returns>String representation.</returns>
		public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
		{
			return string.Empty;
		}

		/// <summary>
		/// List of embedded objects.
		/// </summary>
		public IEmbeddedObject[] EmbeddedObjects
		{
			get { return null; }
		}
		#endregion

		#region IGenericObject Members
		public IUniqueIdGenerator UniqueIdGenerator
		{
			get { return null; }
		}

		/// <summary>
		/// Indicates if an IObject can be placed (pasted) into the  hierarchy as child of a specific parent (= container) IObject
		/// </summary>
		/// <param name="parentObject">The parent IObject that should contain the new IObject instance (= nParent).</param>
		/// <returns>True, if the IObject will be accepted as a child of the specified container, False if not.</returns>
		public bool AcceptsParentObject(IObject parentObject)
		{
			// Only accepted at the top level; any parent rejects the object.
			return parentObject == null;
		}
		/// <summary>
		/// Indicates if an IObject (that is already a member of the project) is able to accept an object of a specific type as child object
		/// </summary>
		/// <param name="childObjectType">Type of the IObect that is to be added.</param>
		/// <returns>True, if the IObject will be accepted as a child of the specified container, False if not.</returns>
		public bool AcceptsChildObject(Type childObjectType)
		{
			return false;
		}
		/// <summary>
		/// Check if the IObject accepts / ignores the specified child object, and if the child objects accepts / ignores the IObject as parent object - must be called after a copy / paste action.
		/// </summary>
		/// <param name="parentObject">The parent object, e.g. the parent in the object hierarchy (= container object).</param>
		/// <param name="childObjects">The links to the child objects in the object hierarchy.</param>
		/// <returns>-1 = the IObject does not remove the reference to the invalid child object, -2 = the child object does not remove the reference to the IObject, 0 = ok.</returns>
		public int CheckRelationships(IObject parentObject, IObject[] childObjects)
		{
			// Any parent or any child makes the relationship invalid, matching AcceptsParentObject
			// and AcceptsChildObject.
			if (parentObject != null)
				return -1;
			if (childObjects != null && childObjects.Length != 0)
				return -1;
			return 0;
		}
		#endregion

		#region Accessing dynamic objects
		/// <summary>
		/// Created lazily because the stored default is null, so callers never see a null mapping.
		/// </summary>
		internal LDictionary<IDeviceIdentification, StoredDynamicObject> ObjectMapping
		{
			get
			{
				if (this._objectMapping == null)
					this._objectMapping = new LDictionary<IDeviceIdentification, StoredDynamicObject>();
				return this._objectMapping;
			}
			set
			{ _objectMapping = value; }
		}

		internal bool SupportsDevice(IDeviceIdentification devid)
		{
			StoredDynamicObject obj = null;
			return this.TryGetObject(devid, out obj);
		}

		/// <summary>
		/// Returns the object out of the list that matches the Device Identification best.
		/// </summary>
		/// <param name="devid">Device Identification the object should be found for</param>
		public byte[] GetDynamicObject(IDeviceIdentification devid)
		{
			StoredDynamicObject obj = null;
			byte[] objContent = null;

			// Returns an empty array rather than null when no entry matches, so callers can read
			// Length safely.
			if (TryGetObject(devid, out obj))
				objContent = obj.Content;
			else
				objContent = new byte[0];

			return objContent;
		}

		public string GetObjectFilename(IDeviceIdentification devid)
		{
			StoredDynamicObject obj = null;
			string objName = string.Empty;

			if (TryGetObject(devid, out obj))
				objName = obj.Filename;

			return objName;
		}

		/// <summary>
		/// Returns the component name that matches the Device Identification best.
		/// If no specific name is defined, the name of the object file is returned.
		/// </summary>
		/// <param name="devid">Device Identification the object should be found for</param>
		public string GetComponentName(IDeviceIdentification devid)
		{
			StoredDynamicObject obj = null;
			string name = string.Empty;

			if (TryGetObject(devid, out obj))
			{
				name = obj.ComponentName;
				// Falls back to the object file name without extension, e.g. "motor.o" gives
				// "motor".
				if(string.IsNullOrWhiteSpace(name))
					name = Path.GetFileNameWithoutExtension(obj.Filename);
			}

			return name;
		}

		public string GetObjectFileExtension(IDeviceIdentification devid)
		{
			StoredDynamicObject obj = null;
			string objExtension = string.Empty;

			if (TryGetObject(devid, out obj))
				objExtension = obj.FileExtension;

			return objExtension;
		}

		private bool TryGetObject(IDeviceIdentification devid, out StoredDynamicObject storedObj)
		{
		    storedObj = null;

			// Version parsing throws on a malformed or null version string, both here and for
			// stored keys.
			Version reqVersion = new Version(devid.Version);
			Version matchingObjectVersion = new Version(0, 0, 0, 0);

			foreach (KeyValuePair<IDeviceIdentification, StoredDynamicObject> elem in this.ObjectMapping)
			{
				IDeviceIdentification curDevId = elem.Key;
				if (curDevId.Type != devid.Type || curDevId.Id != devid.Id)
					continue;

				Version sourceVersion = new Version(curDevId.Version);
				if (reqVersion.CompareTo(sourceVersion) >= 0 && sourceVersion.CompareTo(matchingObjectVersion) >= 0)
				{
					storedObj = elem.Value;
					matchingObjectVersion = sourceVersion;
				}
			}
			return storedObj != null;
		}


		#endregion

		#region ICLibraryComponentObject Members

		public bool Compiled
		{
			get
			{
				return true;
			}
		}
		
		public Guid SourceFolder
		{
			get { return Guid.Empty; }
		}

		public Guid ExtensionsFolder
		{
			get { return Guid.Empty; }
		}

		public bool EnableAutoUpdate
		{
			get { return false; }
		}

		public IProjectSourceHandler GetProjectSourceHandler()
		{
			return new LibraryModuleSourceHandler();
		}

		#endregion
	}
}
