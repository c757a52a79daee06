using System;
using System.IO;
using PELTELOR.ElreVia.Core.Engine;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject;
using PELTELOR.ElreVia.CSourceComponentBuilder;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PELTELOR.ElreVia.Tests
{
	/// <summary>
	/// Starts the host stand-in once per test run with both plug-in assemblies, as the host example does,
	/// with a home folder of its own so that no user option leaks in.
	/// </summary>
	static class TestHost
	{
		static bool s_started;

		public static string TempDir(string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), "elrevia-tests", name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Points the builder at the stand-ins of cmd.exe and Visual Studio and at a new build folder, which it returns.</summary>
		public static string UseBuildStandIns()
		{
			string outDir = Path.GetDirectoryName(new Uri(typeof(HostStandIn).Assembly.CodeBase).LocalPath);
			string path = Environment.GetEnvironmentVariable("PATH");
			if (!path.StartsWith(Path.Combine(outDir, "Cmd")))
				Environment.SetEnvironmentVariable("PATH", Path.Combine(outDir, "Cmd") + ":" + path);
			BuildProperties.Instance().VisualStudioPath = Path.Combine(outDir, "VisualStudio");
			string build = TempDir("build");
			BuildProperties.Instance().TemporaryBuildFolder = build;
			return build;
		}

		/// <summary>Runs the call and gives what it printed.</summary>
		public static string ConsoleOutput(Action run)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				run();
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		/// <summary>A new primary project with a Windows-target device and an application below it.</summary>
		public static IMetaObject NewApplication(string projectName = "Test.project")
		{
			if (!s_started)
			{
				Environment.SetEnvironmentVariable("HOME", TempDir("home"));
				HostStandIn.Start(typeof(CSourceComponentObject).Assembly, typeof(WinControlComponentBuilderFactory).Assembly);
				s_started = true;
			}
			HostStandIn.CreateProject(Path.Combine(TempDir("project"), projectName));
			HostStandIn.AddDevice("Dev", 4096, "0000 0001", "3.5.17.0");
			return HostStandIn.AddApplication("Dev", "App");
		}
	}
}
