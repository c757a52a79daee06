/*
 * Reads and writes the three C build options as strings under a fixed sub key of the user option
 * root; a missing or non-string value reads as an empty string.
 */
using PELTELOR.ElreVia.Core.Options;

namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
  internal static class OptionsHelper
  {
    private static IOptionKey OptionKey
    {
      get
      {
        // Resolved anew on every access, so each get or set goes through CreateSubKey on the
        // current option storage.
        return APEnvironment.OptionStorage.GetRootKey(OptionRoot.User).CreateSubKey(SUB_KEY);
      }
    }


    public static string VisualStudioPath
    {
      get
      {
        if (OptionKey.HasValue(VISUAL_STUDIO_PATH, typeof(string)))
        {
          return (string)OptionKey[VISUAL_STUDIO_PATH];
        }
        else
        {
          return string.Empty;
        }
      }
      set
      {
        // The value is written as given, including null or empty; no check is made here.
        OptionKey[VISUAL_STUDIO_PATH] = value;
      }
    }


    public static string IDEExecutableName
    {
      get
      {
        if (OptionKey.HasValue(IDE_EXECUTABLE_NAME, typeof(string)))
        {
          return (string)OptionKey[IDE_EXECUTABLE_NAME];
        }
        else
        {
          return string.Empty;
        }
      }
      set
      {
        OptionKey[IDE_EXECUTABLE_NAME] = value;
      }
    }

    public static string TemporaryBuildFolder
    {
      get
      {
        if (OptionKey.HasValue(TMP_BUILD_FOLDER, typeof(string)))
        {
          return (string)OptionKey[TMP_BUILD_FOLDER];
        }
        else
        {
          return string.Empty;
        }
      }
      set
      {
        OptionKey[TMP_BUILD_FOLDER] = value;
      }
    }


    private static readonly string VISUAL_STUDIO_PATH = "VisualStudioPath";
    private static readonly string IDE_EXECUTABLE_NAME = "IDEExecutableName";
    /// <summary>
    /// The stored key name differs from the property name; changing it would make previously saved
    /// folders read as empty.
    /// </summary>
    private static readonly string TMP_BUILD_FOLDER = "TemporaryBuildPath";
    private static readonly string SUB_KEY = "{14A82C31-4E54-421D-9433-02DAC2AC19F9}";
  }
}
