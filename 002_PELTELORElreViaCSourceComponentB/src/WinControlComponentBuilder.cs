using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.CSourceComponentBuilder.Resources;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
  /// <summary>
  /// Builds a C code module into a Windows DLL: the M4 files are processed with the runtime SDK's
  /// tools, a Visual Studio solution is written and built with the configured IDE.
  /// </summary>
  internal class WinControlComponentBuilder : ICSourceComponentBuilder2
  {
    private const string BUILD_CONFIGURATION = "Release";
    private const string BUILD_LOG = "build.log";

    private readonly BuildConfiguration _buildConfig;
    private IBuildConfigurator _configurator;

    public event EventHandler IDEClosed;
    public event EventHandler<SourceBuildMessageEventArgs> ShowBuildMessage;

    internal WinControlComponentBuilder(BuildConfiguration buildConfig)
    {
      _buildConfig = buildConfig;
    }

    public IBuildConfiguration BuildConfig => _buildConfig;

    public string ComponentName => _buildConfig.ComponentBuildName;

    public string DynamicObjectFilename => _configurator.Filename + ".dll";

    public bool IDESupported => BuildProperties.Instance().AreSettingsValid();

    /// <summary>
    /// Adds the runtime SDK's and the Windows SDK's include folders and the defines of a Windows
    /// DLL project; a define the module already has is kept.
    /// </summary>
    public void Configure(IBuildConfigurator configurator)
    {
      _configurator = configurator;
      IBuildConfigurator2 configurator2 = configurator as IBuildConfigurator2;
      if (configurator2 == null)
        return;

      if (!string.IsNullOrEmpty(_buildConfig.RuntimeSystemSDK))
        configurator2.AddIncludePath(Path.Combine(_buildConfig.RuntimeSystemSDK, "Components"));

      string winSdk = new WinSDKInstallationFinder().FindCurrentVersion();
      if (!string.IsNullOrEmpty(winSdk))
        configurator2.AddIncludePath(Path.Combine(winSdk, "Include"));

      foreach (string define in new[] { "WIN32", "_WINDOWS", "_USRDLL" })
      {
        if (!configurator2.Defines.Any(d => d.Key == define))
          configurator2.AddDefine(define, string.Empty);
      }
    }

    public void ProcessM4Files()
    {
      new M4Processor(_buildConfig.RuntimeSystemSDK, _configurator.BuildFolderLocation, _buildConfig.ComponentBuildName).CreateAll();
    }

    /// <summary>
    /// Builds the Release configuration; each line of the IDE's build log is reported. Throws when
    /// the IDE is not set or the build fails, else returns the DLL's content.
    /// </summary>
    public byte[] CreateDynamicObject()
    {
      if (!BuildProperties.Instance().AreSettingsValid())
        throw new ApplicationException(Strings.Err_IDENotConfigured);

      MSBuildProjectCreator creator = new MSBuildProjectCreator(_configurator, _buildConfig);
      string solution = creator.Create();
      string log = Path.Combine(_configurator.BuildFolderLocation, BUILD_LOG);
      if (AuthFile.Exists(log))
        AuthFile.Delete(log);

      Process ide = StartIDE(string.Format("\"{0}\" /build \"{1}|{2}\" /out \"{3}\"", solution, BUILD_CONFIGURATION, creator.PlatformName, log));
      ide.WaitForExit();
      int exitCode = ide.ExitCode;
      ide.Close();

      if (AuthFile.Exists(log))
      {
        foreach (string line in File.ReadAllLines(log))
        {
          if (!string.IsNullOrWhiteSpace(line))
            RaiseBuildMessage(line);
        }
      }

      if (exitCode != 0)
        throw new ApplicationException(string.Format(Strings.Err_BuildFailed, solution, exitCode));

      // Visual Studio's default output folder: <solution dir>\Release (Win32) or <solution dir>\x64\Release.
      string outDir = _buildConfig.Is64BitPlc
        ? Path.Combine(_configurator.BuildFolderLocation, creator.PlatformName, BUILD_CONFIGURATION)
        : Path.Combine(_configurator.BuildFolderLocation, BUILD_CONFIGURATION);
      return AuthFile.ReadAllBytes(Path.Combine(outDir, DynamicObjectFilename));
    }

    /// <summary>
    /// Opens the generated solution in the IDE and returns; IDEClosed is raised, on another
    /// thread, when the IDE exits.
    /// </summary>
    public void OpenProjectInIDE()
    {
      string solution = new MSBuildProjectCreator(_configurator, _buildConfig).Create();
      Process ide = new Process();
      ide.StartInfo = CreateStartInfo(string.Format("\"{0}\"", solution));
      ide.EnableRaisingEvents = true;
      ide.Exited += delegate (object sender, EventArgs e)
      {
        IDEClosed?.Invoke(this, EventArgs.Empty);
      };
      ide.Start();
    }

    private Process StartIDE(string arguments)
    {
      return Process.Start(CreateStartInfo(arguments));
    }

    private ProcessStartInfo CreateStartInfo(string arguments)
    {
      BuildProperties props = BuildProperties.Instance();
      ProcessStartInfo info = new ProcessStartInfo(Path.Combine(props.VisualStudioPath, "Common7", "IDE", props.IDEExecutableName), arguments);
      info.WorkingDirectory = _configurator.BuildFolderLocation;
      info.UseShellExecute = false;
      return info;
    }

    private void RaiseBuildMessage(string line)
    {
      Severity severity = Severity.Information;
      if (line.IndexOf(": error", StringComparison.OrdinalIgnoreCase) >= 0)
        severity = Severity.Error;
      else if (line.IndexOf(": warning", StringComparison.OrdinalIgnoreCase) >= 0)
        severity = Severity.Warning;
      ShowBuildMessage?.Invoke(this, new SourceBuildMessageEventArgs(new CComponentMessage(line, severity)));
    }
  }
}
