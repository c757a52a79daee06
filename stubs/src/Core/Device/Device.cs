// Stand-in of the ElreVia host IDE: device identification and description. Plain in-memory behaviour, not the host itself.
using System.Collections.Generic;
using System.Drawing;

namespace PELTELOR.ElreVia.Core.Device
{
	public interface IDeviceIdentification
	{
		int Type { get; }
		string Id { get; }
		string Version { get; }
	}

	public class DeviceIdentification : IDeviceIdentification
	{
		public DeviceIdentification(int type, string id, string version) { Type = type; Id = id; Version = version; }
		public DeviceIdentification(IDeviceIdentification other) : this(other.Type, other.Id, other.Version) { }
		public int Type { get; }
		public string Id { get; }
		public string Version { get; }
	}

	public interface IDeviceInfo
	{
		string Name { get; }
		Icon Icon { get; }
	}

	public interface IDeviceDescription
	{
		IDeviceInfo DeviceInfo { get; }
		IDeviceIdentification DeviceIdentification { get; }
		/// <summary>Target settings: "rts-sdk", "vendor-id", "bitness" (null if not set).</summary>
		string GetTargetSetting(string name);
	}

	/// <summary>One device description of the host's device data file.</summary>
	public class DeviceDescription : IDeviceDescription, IDeviceInfo
	{
		public DeviceDescription(IDeviceIdentification id, string name, IDictionary<string, string> settings)
		{
			DeviceIdentification = id;
			Name = name;
			_settings = settings;
		}
		readonly IDictionary<string, string> _settings;
		public IDeviceInfo DeviceInfo => this;
		public IDeviceIdentification DeviceIdentification { get; }
		public string Name { get; }
		public Icon Icon => SystemIcons.Application;
		public string GetTargetSetting(string name)
		{
			string v;
			return _settings.TryGetValue(name, out v) ? v : null;
		}
	}
}
