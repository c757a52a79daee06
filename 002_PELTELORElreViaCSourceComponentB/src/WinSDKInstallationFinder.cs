/*
 * Reads the Windows SDK current install folder from the 32-bit view of the local machine registry.
 */
using Microsoft.Win32;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.ExceptionHandling;

namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
  internal class WinSDKInstallationFinder
  {
    internal string FindCurrentVersion()
    {
      //Search registry
      string sdkCurrentInstallFolder = string.Empty;
      string sdkKey = @"SOFTWARE\Microsoft\Microsoft SDKs\Windows";

      using RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
      using RegistryKey sdkRegistryKey = baseKey.OpenSubKey(sdkKey);

      // Nehme die letzte (aktuelle) 
      if (sdkRegistryKey != null)
      {
        // Returns an empty string when the key or its CurrentInstallFolder value is missing.
        sdkCurrentInstallFolder = sdkRegistryKey.GetValue("CurrentInstallFolder", string.Empty).ToString();
      }
      return sdkCurrentInstallFolder;
    }
  }
}
