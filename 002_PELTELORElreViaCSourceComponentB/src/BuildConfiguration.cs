using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.SharpedClang;

namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
  /// <summary>
  /// Build settings for one Windows device: runtime SDK folder, vendor id and bitness come from the
  /// device description's target settings, the build folder from the user options.
  /// </summary>
  internal class BuildConfiguration : IBuildConfiguration
  {
    private const string COMPONENT_BUILD_NAME = "CmpCCodeModule";

    /// <summary>
    /// Windows is LLP64: long stays 32 bits on Win32 and x64, so one mapping serves both.
    /// </summary>
    private static readonly IDictionary<TypeClassC, TypeClass> s_DatatypeMapping = new Dictionary<TypeClassC, TypeClass>
    {
      { TypeClassC.Bool, TypeClass.Bool },
      { TypeClassC.Char_S, TypeClass.SInt },
      { TypeClassC.Char_U, TypeClass.USInt },
      { TypeClassC.Short, TypeClass.Int },
      { TypeClassC.UShort, TypeClass.UInt },
      { TypeClassC.Int, TypeClass.DInt },
      { TypeClassC.UInt, TypeClass.UDInt },
      { TypeClassC.Long, TypeClass.DInt },
      { TypeClassC.ULong, TypeClass.UDInt },
      { TypeClassC.LongLong, TypeClass.LInt },
      { TypeClassC.ULongLong, TypeClass.ULInt },
      { TypeClassC.Float, TypeClass.Real },
      { TypeClassC.Double, TypeClass.LReal },
      { TypeClassC.LongDouble, TypeClass.LReal },
      // Only reached as a pointee: void * becomes POINTER TO BYTE.
      { TypeClassC.Void, TypeClass.Byte },
    };

    internal BuildConfiguration(IDeviceIdentification deviceId)
    {
      IDeviceDescription device = APEnvironment.DeviceRepository.GetDevice(deviceId);
      RuntimeSystemSDK = device.GetTargetSetting("rts-sdk");
      VendorId = device.GetTargetSetting("vendor-id");
      Is64BitPlc = device.GetTargetSetting("bitness") == "64";
    }

    internal bool Is64BitPlc { get; }

    public string BuildFolderBaseLocation => BuildProperties.Instance().TemporaryBuildFolder;

    public string RuntimeSystemSDK { get; }

    public string ComponentBuildName => COMPONENT_BUILD_NAME;

    public string VendorId { get; }

    /// <summary>
    /// Names of the SDK's components, e.g. "CmpLog" for Components/CmpLogItf.h, sorted.
    /// </summary>
    public IEnumerable<string> AvailableRuntimeComponents
    {
      get
      {
        if (string.IsNullOrEmpty(RuntimeSystemSDK))
          return Enumerable.Empty<string>();
        string componentsDir = Path.Combine(RuntimeSystemSDK, "Components");
        if (!Directory.Exists(componentsDir))
          return Enumerable.Empty<string>();
        return Directory.GetFiles(componentsDir, "*Itf.h")
          .Select(f => Path.GetFileName(f))
          .Select(f => f.Substring(0, f.Length - "Itf.h".Length))
          .Where(n => n != "Cmp") // CmpItf.h is the SDK's common part of all interfaces
          .OrderBy(n => n, StringComparer.Ordinal)
          .ToList();
      }
    }

    public IDictionary<TypeClassC, TypeClass> DatatypeMapping => s_DatatypeMapping;
  }
}
