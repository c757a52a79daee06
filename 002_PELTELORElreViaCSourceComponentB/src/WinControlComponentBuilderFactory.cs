/*
 * Decides which devices get the Windows C-module builder and creates it. A device is accepted only
 * when its type equals WINDOWS_DEVICE_TYPE and its id is one of the two listed ids. Create wraps a
 * BuildConfiguration read from that device in a WinControlComponentBuilder.
 */
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Device;

namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
  /// <summary>
  /// Offers the Windows builder for the Windows runtime devices (32- and 64-bit).
  /// </summary>
  [TypeGuid("{C3A5600C-B84C-40EE-ADE9-9E20CC471284}")]
  internal class WinControlComponentBuilderFactory : ICSourceComponentBuilderFactory
  {
    private const int WINDOWS_DEVICE_TYPE = 4096;
    private static readonly string[] s_WindowsDeviceIds = { "0000 0001", "0000 0002" };

    internal static bool _AcceptsDevice(IDeviceIdentification deviceId)
    {
      // The id is compared by exact string equality, so spacing and case must match a listed id
      // exactly.
      return deviceId.Type == WINDOWS_DEVICE_TYPE && System.Array.IndexOf(s_WindowsDeviceIds, deviceId.Id) >= 0;
    }

    public bool AcceptsDevice(IDeviceIdentification deviceId)
    {
      return _AcceptsDevice(deviceId);
    }

    public ICSourceComponentBuilder Create(IDeviceIdentification deviceId)
    {
      return new WinControlComponentBuilder(new BuildConfiguration(deviceId));
    }
  }
}
