// Stand-in of the ElreVia host IDE: device objects, device manager, repository and catalogue (read from devices.txt). Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.DeviceObject
{
	public interface IDeviceObject
	{
		IDeviceIdentification DeviceIdentification { get; }
	}

	public interface IDeviceObject4 : IDeviceObject
	{
		bool SimulationMode { get; }
	}

	public interface IDeviceObject5 : IDeviceObject4
	{
		IDeviceIdentification DeviceIdentificationNoSimulation { get; }
	}

	public interface IDeviceProperty
	{
		IDeviceIdentification DeviceIdentification { get; }
	}

	public interface IDeviceManager10
	{
		IMetaObjectStub GetPlcDevice(int projectHandle, Guid objectGuid);
	}

	public interface IDeviceCatalogue2
	{
		IDeviceDescription[] GetAllDevices();
	}

	public interface IDeviceRepository
	{
		IDeviceDescription GetDevice(IDeviceIdentification deviceId);
	}

	public class PlainDeviceObject : PlainObject, IDeviceObject5
	{
		public PlainDeviceObject(IDeviceIdentification deviceId) { DeviceIdentification = deviceId; }
		public IDeviceIdentification DeviceIdentification { get; }
		public bool SimulationMode { get; set; }
		/// <summary>In simulation the device is the host's simulation device; the stand-in has none, so it stays the same.</summary>
		public IDeviceIdentification DeviceIdentificationNoSimulation => DeviceIdentification;
	}

	public class DeviceManager : IDeviceManager10
	{
		readonly IObjectManager8 _om;
		public DeviceManager(IObjectManager8 om) { _om = om; }

		/// <summary>The nearest device above the object, or null.</summary>
		public IMetaObjectStub GetPlcDevice(int projectHandle, Guid objectGuid)
		{
			for (IMetaObjectStub mo = _om.GetMetaObjectStub(projectHandle, objectGuid); mo != null; mo = _om.GetMetaObjectStub(projectHandle, mo.ParentObjectGuid))
				if (typeof(IDeviceObject).IsAssignableFrom(mo.ObjectType))
					return mo;
			return null;
		}
	}

	/// <summary>
	/// Device descriptions from devices.txt beside the stand-in assembly. One per line:
	/// TYPE | ID | VERSION | NAME | key=value; key=value. "rts-sdk" may be relative to that folder.
	/// </summary>
	public class DeviceRepository : IDeviceRepository, IDeviceCatalogue2
	{
		static IDeviceDescription[] s_devices;

		public static IDeviceDescription[] Devices => s_devices ?? (s_devices = Load());

		static IDeviceDescription[] Load()
		{
			string dir = Path.GetDirectoryName(new Uri(typeof(DeviceRepository).Assembly.CodeBase).LocalPath);
			string file = Path.Combine(dir, "devices.txt");
			var list = new List<IDeviceDescription>();
			if (!File.Exists(file))
				return list.ToArray();
			foreach (string line in File.ReadAllLines(file))
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
					continue;
				string[] f = line.Split('|').Select(s => s.Trim()).ToArray();
				var settings = new Dictionary<string, string>();
				foreach (string kv in f.Length > 4 ? f[4].Split(';') : new string[0])
				{
					int i = kv.IndexOf('=');
					if (i > 0)
						settings[kv.Substring(0, i).Trim()] = kv.Substring(i + 1).Trim();
				}
				string sdk;
				if (settings.TryGetValue("rts-sdk", out sdk))
					settings["rts-sdk"] = Path.GetFullPath(Path.Combine(dir, sdk));
				list.Add(new DeviceDescription(new DeviceIdentification(int.Parse(f[0]), f[1], f[2]), f[3], settings));
			}
			return list.ToArray();
		}

		public IDeviceDescription GetDevice(IDeviceIdentification id) =>
			Devices.FirstOrDefault(d => d.DeviceIdentification.Type == id.Type && d.DeviceIdentification.Id == id.Id && d.DeviceIdentification.Version == id.Version);

		public IDeviceDescription[] GetAllDevices() => Devices;
	}
}
