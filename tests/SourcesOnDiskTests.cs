/*
 * Check how a module's sources relate to its folder on disk: exporting them, finding files
 * changed, added or deleted since import, and applying those changes through the
 * update-environment control. Also check that an update is refused while monitoring is off, and
 * that the module opens in an IDE through the build settings TestHost.UseBuildStandIns sets. Each
 * test creates a fresh application and module from SourceFolder, and the commands act on the
 * module made current with HostStandIn.Select. ChangeOnDisk makes one change of each kind, so the
 * expected lists name main.c, sub/added.c and util.h.
 */
using System;
using System.IO;
using System.Linq;
using PELTELOR.ElreVia.Core.Engine;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject;
using PELTELOR.ElreVia.CSourceCodeObject.Commands;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.CSourceComponentBuilder;
using Xunit;

namespace PELTELOR.ElreVia.Tests
{
	public class SourcesOnDiskTests
	{
		static CSourceComponentObject Module() => (CSourceComponentObject)HostStandIn.Find("Dev/App/Module").Object;

		static string Text(string path) => ((ICSourceCodeObject)HostStandIn.Find(path).Object).Text;

		static void SetMonitored(bool monitored)
		{
			// EnableAutoUpdate is the monitoring switch; it is set on a modify copy and committed
			// with SetObject.
			IMetaObject mo = HostStandIn.ObjectManager.GetObjectToModify(HostStandIn.Find("Dev/App/Module"));
			((CSourceComponentObject)mo.Object).EnableAutoUpdate = monitored;
			HostStandIn.ObjectManager.SetObject(mo, true, null);
		}

		/// <summary>Changes main.c, adds sub/added.c and deletes util.h in the module's folder.</summary>
		static void ChangeOnDisk(string dir)
		{
			File.WriteAllText(Path.Combine(dir, "main.c"), "int main_entry(void) { return 3; }\n");
			File.WriteAllText(Path.Combine(dir, "sub", "added.c"), "int added(void) { return 1; }\n");
			File.Delete(Path.Combine(dir, "util.h"));
		}

		[Fact]
		public void ExportWritesEverySourceWithItsSubfolderButNoIgnoredFile()
		{
			TestHost.NewApplication();
			string dir = ModuleCreationTests.SourceFolder();
			ModuleCreationTests.CreateModule(dir);
			// A source flagged IgnoreForExport must not be written, so the export holds only the
			// three imported files.
			var ignored = new CSourceCodeObject.CSourceCodeObject { IgnoreForExport = true };
			ignored.ImportText("int ignored;\n");
			HostStandIn.AddObject("Dev/App/Module/Sources", ignored, "ignored.h");
			HostStandIn.Select("Dev/App/Module");
			string target = TestHost.TempDir("export");

			// The batch arguments name the target folder, and the module's files go into a
			// subfolder named after the module.
			new ExportProjectCommand().ExecuteBatch(new[] { "--path", target });

			string exported = Path.Combine(target, "Module");
			foreach (string file in new[] { "main.c", "util.h", Path.Combine("sub", "extra.c") })
				Assert.Equal(File.ReadAllText(Path.Combine(dir, file)), File.ReadAllText(Path.Combine(exported, file)));
			// There are three files in all, so ignored.h was not written.
			Assert.Equal(3, Directory.GetFiles(exported, "*", SearchOption.AllDirectories).Length);

			// An export that cannot write says so.
			string notAFolder = Path.Combine(target, "file");
			File.WriteAllText(notAFolder, "");
			// An existing file cannot serve as the export folder; the command prints an error, and
			// no exception reaches the test.
			string output = TestHost.ConsoleOutput(() => new ExportProjectCommand().ExecuteBatch(new[] { "--path", notAFolder }));
			Assert.StartsWith("Error: ", output);
		}

		[Fact]
		public void ChangedAddedAndDeletedFilesAreFoundAndTheEnvironmentAppliesThem()
		{
			TestHost.NewApplication();
			string dir = ModuleCreationTests.SourceFolder();
			ModuleCreationTests.CreateModule(dir);
			SetMonitored(true);
			// Right after creation, nothing differs from disk.
			Assert.False(Module().GetProjectSourceHandler().CheckProjectSourcesOnDisk().ProjectChanged);
			ChangeOnDisk(dir);

			ProjectUpdateInfo info = Module().GetProjectSourceHandler().CheckProjectSourcesOnDisk();

			Assert.True(info.ProjectChanged);
			// Deleting util.h counts as a header change.
			Assert.True(info.HeadersChanged);
			Assert.Equal(new[] { Path.Combine("sub", "added.c") }, info.FilesAdded.ToArray());
			Assert.Equal(new[] { "util.h" }, info.FilesDeleted.ToArray());
			// Contains rather than Equal, so the updated list may hold more than main.c.
			Assert.Contains("main.c", info.FilesUpdated);

			UpdateEnvironmentControl environment = new UpdateEnvironmentControl();
			Assert.True(environment.NewVersionAvailable(false));
			environment.Initialize();
			// The module is keyed by its dotted path; setting every item to the newest version and
			// then Save applies the disk state to the project.
			Assert.Equal(new[] { "Dev.App.Module" }, environment.SetAllItemsToNewestVersion().Keys.ToArray());
			environment.Save();

			Assert.Equal("int main_entry(void) { return 3; }\n", Text("Dev/App/Module/Sources/main.c"));
			Assert.Equal("int added(void) { return 1; }\n", Text("Dev/App/Module/Sources/sub/added.c"));
			Assert.Null(HostStandIn.Find("Dev/App/Module/Sources/util.h"));
			// After applying, the project matches the disk again, so a second check finds no
			// change.
			Assert.False(Module().GetProjectSourceHandler().CheckProjectSourcesOnDisk().ProjectChanged);
		}

		[Fact]
		public void AnUnmonitoredModuleOnlyGetsTheInformation()
		{
			TestHost.NewApplication();
			string dir = ModuleCreationTests.SourceFolder();
			ModuleCreationTests.CreateModule(dir);
			SetMonitored(false);
			ChangeOnDisk(dir);
			HostStandIn.Select("Dev/App/Module");
			UpdateSourcesCommand command = new UpdateSourcesCommand();
			// The command is still offered while monitoring is off, but running it only prints the
			// information message and leaves the sources as they were.
			Assert.True(command.IsVisible(true));
			string output = TestHost.ConsoleOutput(() => command.ExecuteBatch(new string[0]));

			Assert.Equal("Information: " + Strings.Info_ProjectNotMonitored, output.Trim());
			Assert.Equal("int util(void);\n", Text("Dev/App/Module/Sources/util.h"));
			Assert.Null(HostStandIn.Find("Dev/App/Module/Sources/sub/added.c"));
		}

		[Fact]
		public void OpenInIDEWritesTheSolutionAndKeepsTheModuleLockedUntilTheIDECloses()
		{
			TestHost.NewApplication();
			// The build folder returned here is where the IDE folder appears.
			string build = TestHost.UseBuildStandIns();
			string dir = ModuleCreationTests.SourceFolder();
			ModuleCreationTests.CreateModule(dir);
			// An application already up to date opens as well.
			HostStandIn.LanguageModelManager.Compile(HostStandIn.Find("Dev/App").ObjectGuid);
			HostStandIn.Select("Dev/App/Module");
			OpenInIDECommand command = new OpenInIDECommand();
			string ideFolder = Path.Combine(build, "Module_IDE");

			command.ExecuteBatch(new string[0]);

			// The IDE folder gets a solution file and copies of the sources, subfolders included.
			Assert.True(File.Exists(Path.Combine(ideFolder, "CmpCCodeModule.sln")));
			Assert.Equal(File.ReadAllText(Path.Combine(dir, "sub", "extra.c")), File.ReadAllText(Path.Combine(ideFolder, "sub", "extra.c")));
			// While the IDE is open the command is hidden, which is how the module's lock shows.
			Assert.False(command.IsVisible(true));
			// Writing .close-ide closes the IDE the command started; the loop polls up to 100
			// times at 100 ms, about ten seconds, until the command is offered again.
			File.WriteAllText(Path.Combine(ideFolder, ".close-ide"), "");
			for (int i = 0; i < 100 && !command.IsVisible(true); i++)
				System.Threading.Thread.Sleep(100);
			Assert.True(command.IsVisible(true));
			// Once the IDE has closed, its folder is removed.
			Assert.False(Directory.Exists(ideFolder));
		}
	}
}
