/*
 * Drive the C code module's configuration view and the builder's settings page through their
 * WinForms controls, as a user would, and check what reaches the stored module and the build
 * properties. Private controls are reached by reflection, and table rows are edited through their
 * model nodes. A view writes back to the module only on Save. The Visual Studio checks run against
 * folder layouts with empty executables, and each test that changes the global build options
 * resets them in a finally block.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.Engine;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject;
using PELTELOR.ElreVia.CSourceComponentBuilder;
using Xunit;

namespace PELTELOR.ElreVia.Tests
{
	/// <summary>The C code module's configuration view (J4) and the builder's settings page (J5).</summary>
	public class ModuleConfigViewTests
	{
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// If no such field exists, GetField returns null and GetValue throws
		/// NullReferenceException, so a renamed control fails the test right here.
		/// </summary>
		static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Private).GetValue(o);

		/// <summary>The view as the host opens it: from its factory, set to the module, loaded, shown in a window.</summary>
		static CComponentConfigDialog Open(IMetaObject module, Form form)
		{
			var view = (CComponentConfigDialog)new CComponentConfigViewFactory().Create();
			view.SetObject(module.ProjectHandle, module.ObjectGuid);
			view.Reload();
			view.Dock = DockStyle.Fill;
			form.Controls.Add(view);
			// The view is shown in a real window, as the host shows it; the form belongs to each
			// test's using block and is disposed there.
			form.Show();
			return view;
		}

		static TreeTableView Table(CComponentConfigDialog view, string name) => Field<TreeTableView>(view, name);

		/// <summary>What the table's cell editor does when text typed into the trailing blank row is accepted.</summary>
		static void TypeIntoBlankRow(TreeTableView table, params string[] cells)
		{
			// The sentinel's last child is the trailing blank row, and its cells are set in column
			// order, e.g. name then value in the defines table.
			ITreeTableNode blank = table.Model.Sentinel.GetChild(table.Model.Sentinel.ChildCount - 1);
			for (int c = 0; c < cells.Length; c++)
				blank.SetValue(c, cells[c]);
		}

		/// <summary>
		/// Selection happens on the inner ListView, the table's first child control, on the first
		/// item whose text matches exactly; First throws if none does.
		/// </summary>
		static void SelectRow(TreeTableView table, string text) => ((ListView)table.Controls[0]).Items.Cast<ListViewItem>().First(i => i.Text == text).Selected = true;

		/// <summary>
		/// Control.OnKeyUp is protected, so it is invoked by reflection to simulate releasing
		/// Delete over the table.
		/// </summary>
		static void PressDelete(TreeTableView table) => typeof(Control).GetMethod("OnKeyUp", Private).Invoke(table, new object[] { new KeyEventArgs(Keys.Delete) });

		/// <summary>
		/// This reads column 0 of every sentinel child, the trailing blank row included, which
		/// yields an empty string, as the include-path check below expects.
		/// </summary>
		static string[] Rows(TreeTableView table) => Enumerable.Range(0, table.Model.Sentinel.ChildCount).Select(i => (string)table.Model.Sentinel.GetChild(i).GetValue(0)).ToArray();

		/// <summary>
		/// The module is read back through the object manager, so the checks see what Save
		/// committed.
		/// </summary>
		static CSourceComponentObject Module(IMetaObject mo) => (CSourceComponentObject)HostStandIn.ObjectManager.GetObjectToRead(mo.ProjectHandle, mo.ObjectGuid).Object;

		[Fact]
		public void AddingAndRemovingInEachTableChangesTheModulesLists()
		{
			TestHost.NewApplication();
			IMetaObject mo = ModuleCreationTests.CreateModule(ModuleCreationTests.SourceFolder());
			using (Form form = new Form())
			{
				CComponentConfigDialog view = Open(mo, form);
				TypeIntoBlankRow(Table(view, "_ttvIncludePaths"), "/cleared");
				TypeIntoBlankRow(Table(view, "_ttvIncludePaths"), "/inc");
				// The first typed path is emptied again. The saved list keeps an empty entry in
				// its place, but the reopened view no longer shows it as a row of its own.
				Table(view, "_ttvIncludePaths").Model.Sentinel.GetChild(0).SetValue(0, "");
				TypeIntoBlankRow(Table(view, "_ttvLibPaths"), "/lib");
				TypeIntoBlankRow(Table(view, "_ttvLibraries"), "m.lib");
				TypeIntoBlankRow(Table(view, "_ttvDefines"), "N", "1");
				// Tab 2 holds the runtime component lists; CmpLog is selected among the offered
				// ones and moved to the configured ones with the add button.
				Field<TabControl>(view, "tabControl1").SelectedIndex = 2;
				SelectRow(Table(view, "_ttvCmpList"), "CmpLog");
				Field<Button>(view, "_addRtsCmp").PerformClick();
				view.Save(true);
				// The view prints after a save as well.
				Assert.NotNull(view.CreatePrintPainter(0, 0));
			}
			CSourceComponentObject m = Module(mo);
			// The saved order keeps the cleared entry as an empty string before /inc.
			Assert.Equal(new[] { "", "/inc" }, m.IncludePaths);
			Assert.Equal(new[] { "/lib" }, m.LibraryPaths);
			Assert.Equal(new[] { "m.lib" }, m.LibraryNames);
			// Defines map each name to its value, here N to 1.
			Assert.Equal("1", m.Defines["N"]);
			Assert.Equal(new[] { "CmpLog" }, m.RTSComponents);

			using (Form form = new Form())
			{
				CComponentConfigDialog view = Open(mo, form);
				// A configured component is no longer offered.
				Assert.DoesNotContain("CmpLog", Rows(Table(view, "_ttvCmpList")));
				// A cleared path is no row of its own.
				Assert.Equal(new[] { "/inc", "" }, Rows(Table(view, "_ttvIncludePaths")));
				// Each table is emptied through its own route: buttons for include paths, library
				// paths and runtime components, and the Delete key for libraries and defines.
				SelectRow(Table(view, "_ttvIncludePaths"), "/inc");
				Field<Button>(view, "_btnRemove").PerformClick();
				// Tab 1 holds the library path and library tables.
				Field<TabControl>(view, "tabControl1").SelectedIndex = 1;
				SelectRow(Table(view, "_ttvLibPaths"), "/lib");
				Field<Button>(view, "_removeLibPath").PerformClick();
				SelectRow(Table(view, "_ttvLibraries"), "m.lib");
				PressDelete(Table(view, "_ttvLibraries"));
				SelectRow(Table(view, "_ttvDefines"), "N");
				PressDelete(Table(view, "_ttvDefines"));
				Field<TabControl>(view, "tabControl1").SelectedIndex = 2;
				SelectRow(Table(view, "_ttvConfiguredCmps"), "CmpLog");
				Field<Button>(view, "_removeRtsCmp").PerformClick();
				view.Save(true);
			}
			m = Module(mo);
			// The stored empty path was never shown as a row, so once /inc is removed and saved,
			// the include list is empty.
			Assert.Empty(m.IncludePaths);
			Assert.Empty(m.LibraryPaths);
			Assert.Empty(m.LibraryNames);
			Assert.Empty(m.Defines);
			Assert.Empty(m.RTSComponents);
		}

		[Fact]
		public void SelectingARuntimeComponentListsTheFunctionsItsInterfaceExports()
		{
			TestHost.NewApplication();
			IMetaObject mo = ModuleCreationTests.CreateModule(ModuleCreationTests.SourceFolder());
			using (Form form = new Form())
			{
				CComponentConfigDialog view = Open(mo, form);
				Assert.Contains("CmpLog", Rows(Table(view, "_ttvCmpList")));
				Field<TabControl>(view, "tabControl1").SelectedIndex = 2;
				SelectRow(Table(view, "_ttvCmpList"), "CmpLog");
				// The function table fills from the component selected on tab 2, and its rows are
				// expected in this order.
				Assert.Equal(new[] { "LogAdd", "LogClear" }, Rows(Table(view, "_tvFuncsInCmp")));
			}
		}

		/// <summary>
		/// Lays out a Visual Studio folder: an empty IDE executable under Common7/IDE and, when
		/// asked, an empty cl.exe under VC/bin.
		/// </summary>
		static string VisualStudioFolder(string ideExecutable, bool withCompiler)
		{
			string dir = TestHost.TempDir("vs");
			Directory.CreateDirectory(Path.Combine(dir, "Common7", "IDE"));
			File.WriteAllText(Path.Combine(dir, "Common7", "IDE", ideExecutable), "");
			if (withCompiler)
			{
				Directory.CreateDirectory(Path.Combine(dir, "VC", "bin"));
				File.WriteAllText(Path.Combine(dir, "VC", "bin", "cl.exe"), "");
			}
			return dir;
		}

		[Fact]
		public void TheSettingsPageStoresTheFoldersAndAnEmptyBuildFolderFallsBackToTheDefault()
		{
			TestHost.NewApplication();
			IMetaObject mo = ModuleCreationTests.CreateModule(ModuleCreationTests.SourceFolder());
			string vs = VisualStudioFolder("devenv.exe", true), build = TestHost.TempDir("build");
			try
			{
				var page = (SettingsDialog)new SettingsViewFactory().Create(HostStandIn.ObjectManager.GetMetaObjectStub(mo.ProjectHandle, mo.ObjectGuid));
				using (Form form = new Form())
				{
					// The page is given the module's view as its editor; it reads only handle and guid from it.
					page.Initialize(Open(mo, form));
					page.Reload();
					// Only the folder is typed in; the IDE name saved with it is the devenv.exe
					// found inside that folder.
					Field<ComboBox>(page, "_txtVSPath").Text = vs;
					Field<TextBox>(page, "_txtBuildFolder").Text = build;
					page.Save(true);
					Assert.Equal(vs, BuildProperties.Instance().VisualStudioPath);
					Assert.Equal("devenv.exe", BuildProperties.Instance().IDEExecutableName);
					Assert.Equal(build, BuildProperties.Instance().TemporaryBuildFolder);

					// An empty build folder does not stay empty: the save falls back to the fixed
					// default path checked below.
					Field<TextBox>(page, "_txtBuildFolder").Text = "";
					page.Save(true);
					Assert.Equal(@"C:\Temp\ELREVIA-C-Export", BuildProperties.Instance().TemporaryBuildFolder);
				}
			}
			finally
			{
				// These options hold for the whole run, so they are cleared even when an assertion
				// fails, keeping later tests free of these folders.
				OptionsHelper.VisualStudioPath = OptionsHelper.IDEExecutableName = OptionsHelper.TemporaryBuildFolder = "";
			}
		}

		[Fact]
		public void AVisualStudioFolderNeedsAnIdeAndTheCompilerAndSetsTheIdeItHas()
		{
			TestHost.NewApplication();
			BuildProperties properties = BuildProperties.Instance();
			try
			{
				// Both are rejected: an IDE without cl.exe, then cl.exe with an IDE name that is
				// not accepted.
				Assert.False(properties.IsValidVisualStudioPath(VisualStudioFolder("devenv.exe", false)));
				Assert.False(properties.IsValidVisualStudioPath(VisualStudioFolder("other.exe", true)));

				string express = VisualStudioFolder("WDExpress.exe", true);
				Assert.True(properties.IsValidVisualStudioPath(express));
				// Setting the path also sets the IDE name from the executable found there, here
				// WDExpress.exe.
				properties.VisualStudioPath = express;
				Assert.Equal("WDExpress.exe", properties.IDEExecutableName);
				Assert.True(properties.AreSettingsValid());
				// A folder whose IDE is not recognised makes the settings invalid as a whole, even
				// though cl.exe is present.
				properties.VisualStudioPath = VisualStudioFolder("other.exe", true);
				Assert.False(properties.AreSettingsValid());
			}
			finally
			{
				OptionsHelper.VisualStudioPath = OptionsHelper.IDEExecutableName = "";
			}
		}
	}
}
