/*
 * Create C code modules and sources through their object factories, as the host's add-object
 * dialog does, and check what lands in the project. SourceFolder and CreateModule are shared with
 * the other test classes. SourceFolder writes a small C project with one subfolder to a new temp
 * folder, and CreateModule points the module wizard at that folder and adds the module under
 * Dev/App. The checks cover the imported texts and folders, the stored checksums, which parents
 * each factory accepts, and loading a single file chosen in the source wizard.
 */
using System.IO;
using PELTELOR.ElreVia.Core.Engine;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject;
using Xunit;

namespace PELTELOR.ElreVia.Tests
{
	public class ModuleCreationTests
	{
		/// <summary>Does what the host's add-object dialog does with a factory whose wizard page is filled in.</summary>
		internal static IMetaObject AddThroughFactory(IObjectFactory factory, string parentPath, string name)
		{
			// Nothing is added if the factory refuses the parent. ObjectCreated runs only after
			// AddObject, because it is given the new object's handle and guid.
			Assert.True(factory.AcceptsParentObject(HostStandIn.Find(parentPath).Object));
			IMetaObject mo = HostStandIn.AddObject(parentPath, factory.Create(), name);
			factory.ObjectCreated(mo.ProjectHandle, mo.ObjectGuid);
			return mo;
		}

		internal static IMetaObject CreateModule(string folder, string application = "Dev/App")
		{
			var factory = new CComponentObjectFactory();
			((CComponentWizardDialog)factory.WizardPage).SelectedProjectPath = folder;
			return AddThroughFactory(factory, application, "Module");
		}

		internal static string SourceFolder()
		{
			string dir = TestHost.TempDir("src");
			// main.c includes util.h, and util is defined only in sub/extra.c, so the subfolder
			// has to be imported too.
			File.WriteAllText(Path.Combine(dir, "main.c"), "#include \"util.h\"\nint main_entry(void) { return util(); }\n");
			File.WriteAllText(Path.Combine(dir, "util.h"), "int util(void);\n");
			Directory.CreateDirectory(Path.Combine(dir, "sub"));
			File.WriteAllText(Path.Combine(dir, "sub", "extra.c"), "int util(void) { return 7; }\n");
			return dir;
		}

		static string Text(string path) => ((ICSourceCodeObject)HostStandIn.Find(path).Object).Text;

		[Fact]
		public void CreatingAModuleImportsTheFolderWithItsSubfolderIntoSources()
		{
			TestHost.NewApplication();
			string dir = SourceFolder();
			var module = (CSourceComponentObject)CreateModule(dir).Object;

			// Each file's text is kept exactly, and its subfolder becomes a folder under Sources.
			Assert.Equal(File.ReadAllText(Path.Combine(dir, "main.c")), Text("Dev/App/Module/Sources/main.c"));
			Assert.Equal("int util(void);\n", Text("Dev/App/Module/Sources/util.h"));
			Assert.Equal("int util(void) { return 7; }\n", Text("Dev/App/Module/Sources/sub/extra.c"));
			Assert.NotNull(HostStandIn.Find("Dev/App/Module/Interface"));
			Assert.NotNull(HostStandIn.Find("Dev/App/Module/Extensions"));
			Assert.Equal(dir, module.ProjectSourceFolder);

			// The checksums stored from disk are those the module's own sources give, so nothing counts as changed.
			ProjectSourceHandlerCommon.CalculateCRCOfComponent(module, out uint headers, out uint project);
			Assert.Equal(module.ChecksumHeaders, headers);
			Assert.Equal(module.ChecksumSourceFiles, project);
			// Headers and sources get separate checksums, and for this folder the two differ.
			Assert.NotEqual(headers, project);
		}

		[Fact]
		public void AModuleIsRefusedOutsideAnApplicationAndASourceOutsideAModule()
		{
			TestHost.NewApplication();
			// A module needs an application as its parent, so a device is refused; a source needs
			// a module, so an application is refused.
			Assert.False(new CComponentObjectFactory().AcceptsParentObject(HostStandIn.Find("Dev").Object));
			Assert.False(new CSourceCodeObjectFactory().AcceptsParentObject(HostStandIn.Find("Dev/App").Object));
		}

		[Fact]
		public void TheWizardsCFileLoadsIntoANewSource()
		{
			TestHost.NewApplication();
			CreateModule(SourceFolder());
			string file = Path.Combine(TestHost.TempDir("file"), "added.c");
			File.WriteAllText(file, "int added(void) { return 1; }\n");
			var factory = new CSourceCodeObjectFactory();
			((CSourceCodeWizardDialog)factory.WizardPage).FileName = file;

			// The new source is added directly below the module, not inside its Sources folder.
			AddThroughFactory(factory, "Dev/App/Module", "added.c");

			Assert.Equal("int added(void) { return 1; }\n", Text("Dev/App/Module/added.c"));
		}
	}
}
