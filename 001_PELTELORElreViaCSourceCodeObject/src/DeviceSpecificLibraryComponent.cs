/*
 * Presents one library component object as a component for a single device, with every component
 * member forwarding to the library object for the device identification fixed at construction. The
 * constructor also builds a library identifier text from a project information object. When that
 * object is not present in the project, the identifier stays empty.
 */
using System;
using PELTELOR.ElreVia.Compiler;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    #region CDeviceSpecificLibraryComponent

    class DeviceSpecificLibraryComponent : ICComponentObject3, ICComponentObject2, ICComponentObject, IDynamicModule
	{
		private CLibraryComponentObject _cObj = null;
		private IDeviceIdentification _devid = null;
		private string _identifier = string.Empty;

		internal DeviceSpecificLibraryComponent(CLibraryComponentObject cObj, IDeviceIdentification devid)
		{
			_cObj = cObj;
			_devid = devid;

			CreateLibIdentifier();
		}

		/// <summary>
		/// Example: Project "Lib", Version 2 and Company "C" give "Lib 2 (C)". Project and Company
		/// must be strings and Version only non-null, and any part that fails its check is left
		/// out, so the text can begin with a space.
		/// </summary>
		void CreateLibIdentifier()
		{
			Guid projectInfoGuid = new Guid("{11C0FC3A-9BCF-4dd8-AC38-EFB93363E521}");
			if (APEnvironment.ObjectMgr.ExistsObject(_cObj.MetaObject.ProjectHandle, projectInfoGuid))
			{										
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				object objValue;

				ProjectInfoObject.IProjectInfoObject pio = (ProjectInfoObject.IProjectInfoObject)APEnvironment.ObjectMgr.GetObjectToRead(_cObj.MetaObject.ProjectHandle, projectInfoGuid).Object;

				if (pio.ContainsValue("Project"))
				{
					if ((objValue = pio.GetValue("Project")) as string != null)
					{
						sb.Append((string)objValue);
					}
				}
				if (pio.ContainsValue("Version"))
				{
					// Unlike the other two values, any non-null version is accepted and formatted
					// through ToString.
					if ((objValue = pio.GetValue("Version")) != null)
					{
						sb.AppendFormat(" {0}", objValue.ToString());
					}
				}
				if (pio.ContainsValue("Company"))
				{
					if ((objValue = pio.GetValue("Company")) as string != null)
					{
						sb.AppendFormat(" ({0})", (string)objValue);
					}
				}
				_identifier = sb.ToString();				
			}
		}

		internal bool SupportsDevice()
		{
			return _cObj.SupportsDevice(_devid);
		}

		public byte[] GetDynamicObject()
		{
			return _cObj.GetDynamicObject(_devid);
		}

		public string DynamicObjectFileExtension
		{
			get { return _cObj.GetObjectFileExtension(_devid); }
		}

		public string Filename
		{
			get { return _cObj.GetObjectFilename(_devid); }
		}

		public string ComponentName
		{
			get { return _cObj.GetComponentName(_devid); }
		}

		public bool IsLibraryObject
		{
			get
			{
				// Reported unconditionally, since every instance wraps a library component object.
				return true;
			}
		}

		public string LibraryIdentifier
		{
			get { return _identifier; }
		}	
	}

	#endregion CDeviceSpecificLibraryComponent
}
