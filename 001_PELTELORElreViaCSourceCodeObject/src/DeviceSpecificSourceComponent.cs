/*
 * Wraps a CSourceComponentObject as a dynamic module. The object bytes, file name and component
 * name are all read from the wrapped object.
 */
using System;
using System.IO;
using PELTELOR.ElreVia.Core.Online;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	internal class DeviceSpecificSourceComponent : ICComponentObject3, IDynamicModule
	{
		private CSourceComponentObject _cObj;
		internal DeviceSpecificSourceComponent(CSourceComponentObject cObj, Guid gdApplication)
		{
			_cObj = cObj;
		}

		public byte[] GetDynamicObject()
		{
			return _cObj.GetDynamicObject();
		}

		public string DynamicObjectFileExtension
		{
			get
			{
				// Path.GetExtension keeps the leading dot, so "mod.o" gives ".o". A name without
				// an extension gives an empty string.
				return Path.GetExtension(_cObj.DynamicObjectFilename);
			}
		}

		internal CSourceComponentObject ComponentObject
		{
			get
			{
				return _cObj;
			}
		}
		#region ICComponentObject3 Members

		public string Filename
		{
			get { return _cObj.DynamicObjectFilename; }
		}

		public string ComponentName
		{
			get 
			{
				// A null or whitespace component name falls back to the file name without its
				// extension, so "mod.o" gives "mod".
				if (!string.IsNullOrWhiteSpace(_cObj.DynamicObjectComponentName))
				{
					return _cObj.DynamicObjectComponentName;
				}
				return Path.GetFileNameWithoutExtension(_cObj.DynamicObjectFilename);
			}
		}

		public bool IsLibraryObject
		{
			get { return false; }
		}

		public string LibraryIdentifier
		{
			get { return string.Empty; }
		}
		#endregion
	}
}
