/*
 * Tests for library modules: how a library component object picks its stored object by device
 * version, how an application finds library objects mapped to its device, and how compiling
 * reports libraries that share a file name. The helpers build each library in a project of its own
 * and map every object to the embedded device (type 4097). A second project is then created with
 * that device and an application, and the application's dynamic modules are gathered from the
 * libraries loaded before it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Engine;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.ProjectInfoObject;
using Xunit;

namespace PELTELOR.ElreVia.Tests
{
	public class LibraryComponentTests
	{
		/// <summary>
		/// Identifies the device TestHost.NewApplication adds (type 4096, id "0000 0001"); only the
		/// version varies between the mapping keys and the lookups below.
		/// </summary>
		static DeviceIdentification Dev(string version, string id = "0000 0001") => new DeviceIdentification(4096, id, version);

		// Library objects are mapped to the embedded device only, so libraries left loaded by these tests
		// are no modules of the other tests' Windows applications.
		static DeviceIdentification Embedded(string version) => new DeviceIdentification(4097, "1000 0001", version);

		/// <summary>A library project holding one library module (below folder, if given) with the given objects.</summary>
		static void NewLibrary(string name, string folder, params (string version, string file, string component)[] objects)
		{
			HostStandIn.CreateProject(Path.Combine(TestHost.TempDir("lib"), name + ".library"));
			var lib = new CLibraryComponentObject();
			foreach (var o in objects)
				lib.ObjectMapping[Embedded(o.version)] = new StoredDynamicObject(new byte[] { 1 }, o.file, o.component);
			// With a folder, the module goes below a top-level folder of that name, found later as
			// "Drivers/LibMod"; without one, it sits at the project root.
			if (folder != null)
				HostStandIn.AddObject("", new FolderObject(), folder);
			HostStandIn.AddObject(folder ?? "", lib, "LibMod");
		}

		static IMetaObject NewEmbeddedApplication()
		{
			TestHost.NewApplication();
			HostStandIn.CreateProject(Path.Combine(TestHost.TempDir("project"), "Plant.project"));
			HostStandIn.AddDevice("Dev", 4097, "1000 0001", "1.0.0.0");
			return HostStandIn.AddApplication("Dev", "App");
		}

		[Fact]
		public void TheObjectOfTheHighestVersionNotAboveTheRequestedOneIsChosen()
		{
			// Entries are added out of version order, so the lookup cannot depend on insertion
			// order.
			var lib = new CLibraryComponentObject();
			lib.ObjectMapping[Dev("3.5.16.0")] = new StoredDynamicObject(new byte[] { 16 }, "a16.dll", "CmpA");
			lib.ObjectMapping[Dev("3.5.18.0")] = new StoredDynamicObject(new byte[] { 18 }, "a18.dll", "");
			lib.ObjectMapping[Dev("3.5.17.0")] = new StoredDynamicObject(new byte[] { 17 }, "a17.dll", "CmpA");

			Assert.Equal(new byte[] { 17 }, lib.GetDynamicObject(Dev("3.5.17.9")));
			Assert.Equal("a18", lib.GetComponentName(Dev("4.0.0.0")));
			Assert.Empty(lib.GetDynamicObject(Dev("3.5.15.0")));
			// A device id that appears in no key is unsupported, even though its version matches a
			// key exactly.
			Assert.False(lib.SupportsDevice(Dev("3.5.17.0", "0000 0002")));
		}

		[Fact]
		public void TheApplicationGetsTheLibraryObjectForItsDeviceWithTheLibraryIdentifier()
		{
			TestHost.NewApplication();
			NewLibrary("Motors", "Drivers", ("0.9.0.0", "m09.o", "CmpMotor"), ("1.0.0.0", "m10.o", "CmpMotor"), ("1.1.0.0", "m11.o", "CmpMotor"));
			// The module's view shows the stored mapping anew on each reload.
			IMetaObject libMod = HostStandIn.Find("Drivers/LibMod");
			var view = (CLibraryComponentConfigDialog)new CLibraryComponentConfigViewFactory().Create();
			view.SetObject(libMod.ProjectHandle, libMod.ObjectGuid);
			view.Reload();
			view.Reload();
			// The view prints after a save as well.
			view.GetObjectToModify();
			view.Save(true);
			Assert.NotNull(view.CreatePrintPainter(0, 0));
			// The private object-file table is read by reflection; it still has one row per
			// mapping entry after two reloads and a save, so the reloads did not add rows twice.
			Assert.Equal(3, ((TreeTableView)view.GetType().GetField("_ttvObjectFiles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).Model.Sentinel.ChildCount);
			((PlainProjectInfoObject)HostStandIn.Find("Project Information").Object).Values["Company"] = "Acme";
			IMetaObject app = NewEmbeddedApplication();

			// Single fails if no module, or more than one, has an identifier starting with
			// "Motors".
			ICComponentObject3 module = new CSourceComponentManager().GetDynamicModules(app.ObjectGuid).Cast<ICComponentObject3>()
				.Single(m => m.LibraryIdentifier.StartsWith("Motors"));

			Assert.Equal("Motors 1.0.0.0 (Acme)", module.LibraryIdentifier);
			Assert.Equal("m10.o", module.Filename);
			Assert.True(module.IsLibraryObject);
		}

		[Fact]
		public void TheNameConflictCheckReportsEachLaterLibraryWhenTheApplicationCompiles()
		{
			// LibA, LibB and LibC each hold same.dll, and LibD's other.dll clashes with none of
			// them.
			TestHost.NewApplication();
			NewLibrary("LibA", null, ("1.0.0.0", "same.dll", ""));
			NewLibrary("LibB", null, ("1.0.0.0", "same.dll", ""));
			NewLibrary("LibC", null, ("0.5.0.0", "same.dll", ""));
			NewLibrary("LibD", null, ("1.0.0.0", "other.dll", ""));
			IMetaObject app = NewEmbeddedApplication();
			// Messages from setting up the projects are cleared, so only those of this compile are
			// counted.
			HostStandIn.MessageStorage.Messages.Clear();

			HostStandIn.LanguageModelManager.Compile(app.ObjectGuid);

			string[] errors = HostStandIn.MessageStorage.Messages.Where(m => m.Value is LibConflictMessage).Select(m => m.Value.Text).ToArray();
			Assert.Equal(new[] {
				string.Format(Strings.Err_LibsContainSameFilename, "LibA 1.0.0.0", "LibB 1.0.0.0"),
				string.Format(Strings.Err_LibsContainSameFilename, "LibA 1.0.0.0", "LibC 1.0.0.0") }, errors);
		}
	}
}
