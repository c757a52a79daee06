/*
 * Tests the compile path of a C module. Each test sets up a fresh application with a module built
 * from a source folder, then either runs the host's language model compile or marks the module
 * compiled directly. It then checks the module's compiled state, its dynamic object and the shared
 * message storage. NewModule clears that storage after creating the module, so later checks see
 * only what the compile under test reported. Module looks the module up by the fixed path
 * Dev/App/Module, so it returns whatever object sits there at the time of the call.
 */
using System;
using System.IO;
using System.Linq;
using PELTELOR.ElreVia.Core.Engine;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.CSourceCodeObject;
using PELTELOR.ElreVia.CSourceCodeObject.LicensedSoftwareMetrics;
using PELTELOR.ElreVia.CSourceComponentBuilder;
using Xunit;

namespace PELTELOR.ElreVia.Tests
{
	public class BuildOnCompileTests
	{
		static CSourceComponentObject Module() => (CSourceComponentObject)HostStandIn.Find("Dev/App/Module").Object;

		/// <summary>A new application with a module of main.c, util.h and sub/extra.c (and file, if given); the builder set to the stand-ins.</summary>
		static IMetaObject NewModule(string text = null, string file = "main.c")
		{
			IMetaObject app = TestHost.NewApplication();
			TestHost.UseBuildStandIns();
			string dir = ModuleCreationTests.SourceFolder();
			// The extra file is written into the source folder before CreateModule, so it is among
			// the files the module is created from.
			if (text != null)
				File.WriteAllText(Path.Combine(dir, file), text);
			ModuleCreationTests.CreateModule(dir);
			// Clearing here keeps any messages from creating the module out of the error and
			// information checks that follow.
			HostStandIn.MessageStorage.Messages.Clear();
			return app;
		}

		static string[] Messages(Severity severity) =>
			HostStandIn.MessageStorage.Messages.Where(m => m.Value.Severity == severity).Select(m => m.Value.Text).ToArray();

		[Fact]
		public void CompileBuildsTheModuleIntoADynamicObjectThatIsHandedToDownloadAndThenUpToDate()
		{
			Guid app = NewModule().ObjectGuid;

			// Compile returns true on success, after which the module must count as compiled with
			// no error message.
			Assert.True(HostStandIn.LanguageModelManager.Compile(app));

			Assert.True(Module().Compiled);
			Assert.Empty(Messages(Severity.Error));
			// Exactly one dynamic module is expected for the application; it is cast to
			// ICComponentObject3 to read its file and component names.
			IDynamicModule module = Assert.Single(new CSourceComponentManager().GetDynamicModules(app));
			var component = (ICComponentObject3)module;
			// The file name is built from the application and module names around "_CIM_", as App
			// and Module give App_CIM_Module.dll.
			Assert.Equal("App_CIM_Module.dll", component.Filename);
			Assert.Equal("CmpCCodeModule", component.ComponentName);
			byte[] dll = component.GetDynamicObject();
			// The built object is checked only by its first four bytes, the ELF magic number 0x7F
			// 'E' 'L' 'F'.
			Assert.Equal(new byte[] { 0x7F, (byte)'E', (byte)'L', (byte)'F' }, dll.Take(4).ToArray());
			// Reporting a code change stores the application's metric in the shared storage under
			// its guid, and the expected size of 1 matches the single module.
			new CCodeIntegrationLicensedSoftwareMetricProvider().CodeChanged(app, false);
			Assert.Equal(1UL, CCodeIntegrationLicensedSoftwareMetricStorage.Instance.AllMetricsByAppGuid[app].Size);

			HostStandIn.MessageStorage.Messages.Clear();
			// A second compile with nothing changed must not rebuild: the module keeps the very
			// same byte array, compared by reference with Assert.Same, and an information message
			// says it is up to date.
			HostStandIn.LanguageModelManager.Compile(app);

			Assert.Same(dll, Module().GetDynamicObject());
			Assert.Contains(string.Format(CSourceCodeObject.Resources.Strings.ComponentIsUpToDate, "Module"), Messages(Severity.Information));
		}

		[Fact]
		public void AnApplicationOfADeviceBelowAnotherIsBuiltForTheNearestDeviceAndCountedForItAlone()
		{
			IMetaObject app = NewModule();
			// A second device, Dev64, is added below Dev and gets its own application App64 with a
			// module made from the same source folder.
			HostStandIn.AddDevice("Dev64", 4096, "0000 0002", "3.5.17.0", "Dev");
			IMetaObject app64 = HostStandIn.AddApplication("Dev/Dev64", "App64");
			ModuleCreationTests.CreateModule(ModuleCreationTests.SourceFolder(), "Dev/Dev64/App64");

			Assert.True(HostStandIn.LanguageModelManager.Compile(app.ObjectGuid));
			Assert.True(HostStandIn.LanguageModelManager.Compile(app64.ObjectGuid));

			// One build's header line names the x64 configuration, so App64 is built for Dev64 and
			// not for the parent Dev.
			Assert.Contains(HostStandIn.MessageStorage.Messages, m => m.Value.Text.EndsWith("Configuration: Release x64 ------"));
			var provider = new CCodeIntegrationLicensedSoftwareMetricProvider();
			// Both devices report a size of 1, so each counts only the module of its own
			// application, and Dev does not also count the one below Dev64.
			provider.Initialize(app.ProjectHandle, HostStandIn.Find("Dev/Dev64").ObjectGuid);
			Assert.Equal(1UL, provider.Size);
			provider.Initialize(app.ProjectHandle, HostStandIn.Find("Dev").ObjectGuid);
			Assert.Equal(1UL, provider.Size);
		}

		[Fact]
		public void ASyntaxErrorFailsTheBuildWithTheCompilersMessageAndLeavesTheModuleUncompiled()
		{
			// An upper-case extension is a C source as well.
			Guid app = NewModule("int broken(void) { return 1 }\n", "Broken.C").ObjectGuid;

			// A failed build makes Compile return false and passes on the compiler's diagnostic
			// with file and line (Broken.C:1:), followed by the module-level error text. No
			// dynamic module is offered afterwards.
			Assert.False(HostStandIn.LanguageModelManager.Compile(app));

			Assert.False(Module().Compiled);
			Assert.Contains(Messages(Severity.Error), m => m.Contains("Broken.C:1:") && m.Contains("error:"));
			Assert.Contains(string.Format(CSourceCodeObject.Resources.Strings.CComponentDidNotCompileSuccessfully, "Module"), Messages(Severity.Error));
			Assert.Empty(new CSourceComponentManager().GetDynamicModules(app));
		}

		[Fact]
		public void AChangedSourceMakesTheModuleStaleAndRenamingTheApplicationCleansIt()
		{
			IMetaObject app = TestHost.NewApplication();
			ModuleCreationTests.CreateModule(ModuleCreationTests.SourceFolder());
			Module().SetCompiled(new byte[] { 1, 2 }, "App_CIM_Module.dll", "CmpCCodeModule");
			Assert.False(Module().NeedsRebuild());

			((CSourceCodeObject.CSourceCodeObject)HostStandIn.Find("Dev/App/Module/Sources/main.c").Object).ImportText("int main_entry(void) { return 2; }\n");
			// New text in main.c alone is enough to make the stored build stale.
			Assert.True(Module().NeedsRebuild());

			// Renaming the application resets its module: it is no longer compiled, and its
			// dynamic object is an empty array, not null, since Assert.Empty needs a collection.
			HostStandIn.ObjectManager.RenameObject(app.ProjectHandle, app.ObjectGuid, "App2");
			var renamed = (CSourceComponentObject)HostStandIn.Find("Dev/App2/Module").Object;
			Assert.False(renamed.Compiled);
			Assert.Empty(renamed.GetDynamicObject());

			// The module file is named after the module, so a renamed module is built again.
			renamed.SetCompiled(new byte[] { 1, 2 }, "App2_CIM_Module.dll", "CmpCCodeModule");
			HostStandIn.ObjectManager.RenameObject(app.ProjectHandle, HostStandIn.Find("Dev/App2/Module").ObjectGuid, "Drive");
			Assert.False(((CSourceComponentObject)HostStandIn.Find("Dev/App2/Drive").Object).Compiled);
		}

		[Fact]
		public void EachCSourceGivesTheCompilerItsStubFunctionWithTheChecksumOfItsTextAndIsAlwaysLinked()
		{
			TestHost.NewApplication();
			ModuleCreationTests.CreateModule(ModuleCreationTests.SourceFolder());
			IMetaObject main = HostStandIn.Find("Dev/App/Module/Sources/main.c");
			var source = (CSourceCodeObject.CSourceCodeObject)main.Object;
			// The lambda builds the structured language model anew on each call, so it reads the
			// checksum of the current text. It also checks that the source yields exactly one POU,
			// whose name starts with __Module_main_c_ and whose interface declares it as a
			// FUNCTION.
			Func<string> checksum = () =>
			{
				var model = (StructuredLanguageModel)source.GetStructuredLanguageModel(new LanguageModelBuilder());
				var pou = (LMPou)Assert.Single(model.Pous);
				Assert.StartsWith("__Module_main_c_", pou.Name);
				var statements = ((SequenceStatement)pou.Interface).Statements;
				Assert.Contains(statements, s => (s as InterfaceSnippetStatement)?.Text.Contains("FUNCTION " + pou.Name) == true);
				// Single fails if the uptodate_check_checksum attribute is missing or present
				// twice.
				return statements.OfType<PragmaAttributeStatement>().Single(a => a.Name == "uptodate_check_checksum").Value;
			};

			string before = checksum();
			source.ImportText("int main_entry(void) { return 2; }\n");

			Assert.NotEqual(before, checksum());
			// The build property is looked up by its type guid on the source object itself and
			// must have LinkAlways set.
			Assert.True(((BuildProperty)main.GetProperty(new Guid("{4F3A1C2E-8B7D-4E11-9C55-0B1D2E3F4A51}"))).LinkAlways);
		}
	}
}
