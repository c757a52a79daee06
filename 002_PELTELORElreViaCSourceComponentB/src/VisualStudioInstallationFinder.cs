using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.ExceptionHandling;
using PELTELOR.ElreVia.CSourceComponentBuilder.Resources;

namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
  /// <summary>
  /// Collects candidate installation roots: first from the registry and, only if that finds none,
  /// by walking Program Files. The set keeps duplicate roots out.
  /// </summary>
  internal class VisualStudioInstallationFinder
  {
    private Set<string> _vsInstallations = new Set<string>();
    private IProgressCallback _progressCallback;

    /// <summary>
    /// Search for possible VS installation paths
    /// </summary>
    internal string[] FindInstallPaths()
    {
      // The progress callback must exist before searching, because SearchFile reports to it and
      // checks its Aborting flag.
      _progressCallback = APEnvironment.Engine.StartLengthyOperation();
      try
      {
        // Fisrt step: search registry
        this.SearchInRegistry();

        // Second step: search for path in programs dir if nothing was found 
        if (_vsInstallations.Count < 1)
          this.SearchInProgramsDir();
      }
      catch
      {
        // do nothing
      }
      finally
      {
        // Finish runs even when a search step throws.
        _progressCallback.Finish();
      }
      // Returns whatever was collected, also after an exception or an abort, and an empty array
      // when nothing was found.
      return _vsInstallations.ToArray();
    }


    internal void SearchInRegistry()
    {
      string vsPath = @"SOFTWARE\Microsoft\VisualStudio";
      string vsExpressPath = @"SOFTWARE\Microsoft\VCExpress";
      // On 64-bit Windows the keys are read under Wow6432Node.
      if (Environment.Is64BitOperatingSystem)
      {
        vsPath = @"SOFTWARE\Wow6432Node\Microsoft\VisualStudio";
        vsExpressPath = @"SOFTWARE\Wow6432Node\Microsoft\VCExpress";
      }
      
      // Access registry and get VS installation paths
      foreach (bool express in new bool[2] { false, true })
      {
        // The first pass reads the full Visual Studio keys, the second the Express keys.
        using RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        using RegistryKey parentKey = baseKey.OpenSubKey(string.Format("{0}", express ? vsExpressPath : vsPath));

        if (parentKey != null)
        {
          // Only subkeys whose name contains a dotted number such as 14.0 are read. The pattern is
          // not anchored, so any name containing one matches.
          foreach (string versionKeyName in parentKey.GetSubKeyNames())
          {
            // Check if versionKeyName has a pattern (8.0, 9.0, 10.0 and so on)
            if (Regex.IsMatch(versionKeyName, @"[0-9]+\.[0-9]+", RegexOptions.IgnoreCase))
            {
              // Open registry subkey
              using RegistryKey versionKey = baseKey.OpenSubKey(string.Format(@"{0}\{1}", express ? vsExpressPath : vsPath, versionKeyName));
              if (versionKey != null)
              {
                // Read InstallDir variable
                string pathToIde = versionKey.GetValue("InstallDir", string.Empty).ToString();
                // Versions without an InstallDir value are skipped.
                if (!string.IsNullOrEmpty(pathToIde)) 
                {
                  // Remove Common7\IDE\ or Common7\IDE\CommonExtensions\Microsoft\VC\ part from string
                  int pos = pathToIde.IndexOf("Common7");
                  // InstallDir points into Common7. Cutting there keeps the trailing backslash, so
                  // C:\VS\Common7\IDE\ becomes C:\VS\.
                  if (pos >= 0)
                  {
                    string vsInstallDir = pathToIde.Substring(0, pos);
                    _vsInstallations.Add(vsInstallDir);
                  }
                }
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// Search in programs directory
    /// </summary>
    internal LList<string> SearchInProgramsDir()
    {
      // Locale Suchvariablen
      LList<string> installationList = new LList<string>();

      // Results go into the installation set. Errors are shown to the user instead of being thrown
      // to the caller.
      try
      {
        // Nur C:\PROGRAM_FILES wird relevant
        string programFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

        // Ab dem höchsten Verzeichnis beginnend Suche einleiten
        this.SearchFile(programFilesFolder, "cl.exe", true);
      }
      catch (Exception ex) 
      {
        // Any error during the walk, such as an unreadable folder, is reported to the user and
        // ends the whole walk.
        APEnvironment.MessageService.Error(ex.Message, string.Empty, null);
      }
      return installationList;
    }


    /// <summary>
    /// Depth-first recursive walk. At the top level only folders whose path contains "Microsoft
    /// Visual Studio" are entered; below that, every folder is searched.
    /// </summary>
    private void SearchFile(string stPath, string stFilename, bool bTopLevel)
    {
      DirectoryInfo di = new DirectoryInfo(stPath);
      FileSystemInfo[] file_arr = di.GetFileSystemInfos();

      if (file_arr == null || file_arr.Length == 0)
        return;

      // Checked before every entry, so an abort also stops the enclosing recursion levels.
      for (int i = 0; i < file_arr.Length && !_progressCallback.Aborting; i++)
      {
        // Handelt es sich um ein Verzeichnes ?
        if ((file_arr[i].Attributes & FileAttributes.Directory) != 0)
        {
          // Oberste Ebene: nur Visual-Studio-Verzeichnisse durchsuchen
          if (bTopLevel && !file_arr[i].FullName.Contains("Microsoft Visual Studio"))
            continue;

          // Processing ...
          _progressCallback.NextTask(Strings.SearchingDirectory_Text + file_arr[i].FullName, 0, null);

          // Rekursiver Aufruf für das gefundene Verzeichnis
          this.SearchFile(file_arr[i].FullName, stFilename, false);
        }
        else
        {
          // Den Prozessfortschritt anzeigen
          _progressCallback.TaskProgress(file_arr[i].Name);

          // Geforderte Ziel-Datei gefunden
          if (stFilename.Equals(file_arr[i].Name))
          {
            // Den Bestandteil VC aus dem Such-Pfad wegschneiden
            int pos = stPath.IndexOf("VC");
            // The path is cut at the first "VC", so C:\VS\VC\bin gives C:\VS\. The candidate is
            // kept only if IsValidVisualStudioPath accepts it.
            if (pos >= 0)
            {
              String vsInstallDir = stPath.Substring(0, pos);
              if (BuildProperties.Instance().IsValidVisualStudioPath(vsInstallDir))
              {
                _vsInstallations.Add(vsInstallDir);
                // The rest of this folder is skipped, and the outer levels go on with their next
                // entries.
                return;
              }
            }
          }
        }
      }
    }
  }
}
