using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.DeviceObject;
using System;
using System.Linq;

namespace PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding
{
	internal class ApplicationContext
	{
		private Guid _applicationGuid;
		private readonly int _nProjectHandle;
		private bool _deviceOptionsRead;
		private IDeviceIdentification _devid;
		private bool _bSimulationMode;

		public ApplicationContext(int handle, Guid applicationGuid)
		{
			_nProjectHandle = handle;
			_applicationGuid = applicationGuid;
		}

		internal IDeviceIdentification DeviceIdentification
		{
			get
			{
				if (!_deviceOptionsRead) ReadDeviceOptions();
				return _devid;
			}
		}

		internal bool SimulationMode
		{
			get
			{
				if (!_deviceOptionsRead) ReadDeviceOptions();
				return _bSimulationMode;
			}
		}

		public int ProjectHandle => _nProjectHandle;

		public Guid ApplicationGuid => _applicationGuid;

		/// <summary>
		/// True when a C source component lies below the application.
		/// </summary>
		internal bool IsApplicationWithCComponent()
		{
			return Common.GetAllCComponents(_nProjectHandle, _applicationGuid).Any();
		}

		/// <summary>
		/// True when some builder factory accepts the device above the application.
		/// </summary>
		internal bool IsComponentBuilderAvailable()
		{
			IDeviceIdentification devid = DeviceIdentification;
			return devid != null && APEnvironment.ComponentBuilderFactories.Any(factory => factory.AcceptsDevice(devid));
		}

		private void ReadDeviceOptions()
		{
			IMetaObjectStub parent = APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, _applicationGuid);
			// The walk stops at the first device, so the device nearest the application wins. The
			// application object itself is never checked.
			while (parent.ParentObjectGuid != Guid.Empty)
			{
				parent = APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, parent.ParentObjectGuid);
				if (typeof(IDeviceObject).IsAssignableFrom(parent.ObjectType))
				{
					IDeviceObject deviceObject = (IDeviceObject)APEnvironment.ObjectMgr.GetObjectToRead(parent.ProjectHandle, parent.ObjectGuid).Object;
					if (deviceObject is IDeviceObject4)
					{
						// Devices that are not IDeviceObject4 leave the simulation flag false.
						_bSimulationMode = ((IDeviceObject4)deviceObject).SimulationMode;
					}
					if (deviceObject is IDeviceObject5 ido)
					{
						_devid = ido.DeviceIdentificationNoSimulation;
					}
					else
					{
						_devid = deviceObject.DeviceIdentification;
					}
					break;
				}
			}
			// Set only after the walk, so a throwing lookup is retried on the next access. With
			// no device ancestor, the identification stays null.
			_deviceOptionsRead = true;
		}
	}
}
