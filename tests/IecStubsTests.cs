/*
 * Tests the command that exports IEC POUs as C stubs. NewModule creates a module with main.c and
 * adds POUs from pairs of name and declaration. Export selects POUs and runs
 * ExportIecFunctionsCommand in batch mode, capturing its console output. Text reads back either a
 * POU's declaration or a C source's text. The command adds an external_name attribute to each
 * selected POU and writes iec_external.h, with a parameter struct and prototype per POU, and
 * iec_external.c, with an empty body per stub, into the module's Extensions folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PELTELOR.ElreVia.Core.Engine;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject;
using PELTELOR.ElreVia.CSourceCodeObject.Commands;
using PELTELOR.ElreVia.CSourceComponentBuilder;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.VarDeclObject;
using Xunit;

namespace PELTELOR.ElreVia.Tests
{
	public class IecStubsTests
	{
		const string Add2 = "FUNCTION Add2 : DINT\nVAR_INPUT\n\ta : DINT;\n\tb : DINT;\nEND_VAR\nVAR\nEND_VAR\n";
		/// <summary>
		/// Scale adds a leading comment, a STRING(20), a TIME and a VAR_IN_OUT; the header maps
		/// these to an array one longer than the declared length, RTS_IEC_TIME and a pointer.
		/// </summary>
		const string Scale = "(* scales *)\nFUNCTION Scale : LREAL\nVAR_INPUT\n\tx : LREAL;\n\tname : STRING(20);\n\ttStep : TIME;\nEND_VAR\nVAR_IN_OUT\n\tcount : UDINT;\nEND_VAR\n";

		/// <summary>A module with main.c under Dev/App, the builder set to the stand-ins, and the given POUs below it.</summary>
		static IMetaObject NewModule(params string[] pous)
		{
			IMetaObject app = TestHost.NewApplication();
			TestHost.UseBuildStandIns();
			ModuleCreationTests.CreateModule(ModuleCreationTests.SourceFolder());
			// pous is read in pairs, name then declaration; with an odd count, pous[i + 1] runs
			// past the end and throws IndexOutOfRangeException.
			for (int i = 0; i < pous.Length; i += 2)
				Pou(pous[i], pous[i + 1]);
			return app;
		}

		static void Pou(string name, string declaration) =>
			HostStandIn.AddObject("Dev/App/Module", new POUObjectFactory().Create(new[] { Guid.Empty.ToString(), null, null, declaration }), name);

		/// <summary>Runs the command on the selected POUs and gives what it printed.</summary>
		static string Export(params string[] pous)
		{
			HostStandIn.Select(pous.Select(p => "Dev/App/Module/" + p).ToArray());
			// ExecuteBatch gets no arguments and works on the current selection; whatever it
			// prints to the console is returned as a string.
			return TestHost.ConsoleOutput(() => new ExportIecFunctionsCommand().ExecuteBatch(new string[0]));
		}

		static string Text(string path)
		{
			IObject obj = HostStandIn.Find("Dev/App/Module/" + path)?.Object;
			// Find gives null for a missing path, and the ?. chain then makes Text return null
			// instead of throwing.
			return obj is IPOUObject pou ? ((ITextVarDeclObject)pou.Interface).TextDocument.Text : ((ICSourceCodeObject)obj)?.Text;
		}

		[Fact]
		public void TwoPousGetTheExternalNameAndTwoStubsTakingTheirParameterStructs()
		{
			IMetaObject app = NewModule("Add2", Add2, "Scale", Scale);

			Export("Add2", "Scale");

			// The external name is the POU name in lower case plus _CExt, as Add2 gives add2_CExt.
			// It is put as a first line ahead of the unchanged declaration.
			Assert.Equal("{attribute 'external_name' := 'add2_CExt'}\n" + Add2, Text("Add2"));
			Assert.StartsWith("{attribute 'external_name' := 'scale_CExt'}\n(* scales *)", Text("Scale"));
			string header = Text("Extensions/iec_external.h");
			// Each struct lists the inputs first, then the function result as a VAR_OUTPUT member
			// named after the POU.
			Assert.Contains("\tRTS_IEC_DINT b;\t/* VAR_INPUT */\n\tRTS_IEC_DINT Add2;\t/* VAR_OUTPUT */\n} add2_CExt_struct;", header);
			Assert.Contains("\tRTS_IEC_STRING name[21];\t/* VAR_INPUT */\n\tRTS_IEC_TIME tStep;\t/* VAR_INPUT */\n\tRTS_IEC_UDINT *count;\t/* VAR_IN_OUT */", header);
			Assert.Contains("void CDECL CDECL_EXT scale_CExt(scale_CExt_struct *p);", header);
			string code = Text("Extensions/iec_external.c");
			Assert.StartsWith("/** INCLUDE SECTION BEGIN **/\n#include \"CmpStd.h\"\n", code);
			// The stubs follow in selection order, each with an empty body.
			Assert.EndsWith("\nvoid CDECL CDECL_EXT add2_CExt(add2_CExt_struct *p)\n{\n\n}\nvoid CDECL CDECL_EXT scale_CExt(scale_CExt_struct *p)\n{\n\n}", code);
			// The generated files must compile along with the rest of the application.
			Assert.True(HostStandIn.LanguageModelManager.Compile(app.ObjectGuid));
		}

		[Fact]
		public void ASecondRunKeepsTheCodeOfAStubAndAddsOnlyTheNewPousStub()
		{
			NewModule("Add2", Add2, "Scale", Scale);
			Export("Add2", "Scale");
			IMetaObject stubs = HostStandIn.ObjectManager.GetObjectToModify(HostStandIn.Find("Dev/App/Module/Extensions/iec_external.c"));
			// An empty include section, a line of the user's right under it, and a stub that the build's WIN32 define lets in.
			((CSourceCodeObject.CSourceCodeObject)stubs.Object).TextDocument.Text = "/** INCLUDE SECTION BEGIN **/\n/** INCLUDE SECTION END **/\n/* mine */\n"
				+ "void CDECL CDECL_EXT add2_CExt(add2_CExt_struct *p)\n{\n\tp->Add2 = p->a + p->b;\n}\n#ifdef WIN32\nvoid CDECL CDECL_EXT scale_CExt(scale_CExt_struct *p)\n{\n}\n#endif";
			// The edit is committed with SetObject before the second export reads the file.
			HostStandIn.ObjectManager.SetObject(stubs, true);
			// Count is a function block with an ARRAY[1..4] local, which its struct turns into
			// n[4], one slot per element.
			Pou("Count", "FUNCTION_BLOCK Count\nVAR_INPUT\n\ton : BOOL;\nEND_VAR\nVAR\n\tn : ARRAY[1..4] OF INT;\nEND_VAR\n");

			Export("Add2", "Scale", "Count");

			string code = Text("Extensions/iec_external.c");
			Assert.StartsWith("/** INCLUDE SECTION BEGIN **/\n#include \"CmpStd.h\"\n", code);
			// The includes are written back into the empty section, ending with iec_external.h,
			// while the user's line and add2 body below it are kept.
			Assert.Contains("#include \"iec_external.h\"\n/** INCLUDE SECTION END **/\n/* mine */\nvoid CDECL CDECL_EXT add2_CExt(add2_CExt_struct *p)\n{\n\tp->Add2 = p->a + p->b;\n}", code);
			// scale_CExt( occurs once: the stub inside #ifdef WIN32 counts as present, so none is
			// added.
			Assert.Single(Regex.Matches(code, "scale_CExt\\("));
			Assert.EndsWith("\nvoid CDECL CDECL_EXT count_CExt(count_CExt_struct *p)\n{\n\n}", code);
			Assert.Contains("\tRTS_IEC_INT n[4];\t/* VAR */\n} count_CExt_struct;", Text("Extensions/iec_external.h"));
			// The Extensions folder still holds a single iec_external.c, so the file is updated in
			// place and not added a second time.
			Assert.Single(HostStandIn.Find("Dev/App/Module/Extensions").SubObjectGuids, g => HostStandIn.ObjectManager.GetMetaObjectStub(HostStandIn.Engine.Projects.PrimaryProject.Handle, g).Name == "iec_external.c");
		}

		[Fact]
		public void AnUpToDateApplicationStillGetsItsStubsAndAnAttributeIsNotAddedTwice()
		{
			// The POU already names its external function sum, so the stubs use sum and
			// sum_struct, and no second attribute is added.
			string declaration = "{attribute 'external_name' := 'sum'}\n" + Add2;
			IMetaObject app = NewModule("Add2", declaration);
			// A first compile may build the module and so commit it; the second finds it built and leaves the application up to date.
			HostStandIn.LanguageModelManager.Compile(app.ObjectGuid);
			HostStandIn.LanguageModelManager.Compile(app.ObjectGuid);
			Assert.True(HostStandIn.LanguageModelManager.IsUpToDate(app.ObjectGuid));

			Export("Add2");

			// The declaration stays exactly as given, with only the one attribute.
			Assert.Equal(declaration, Text("Add2"));
			Assert.EndsWith("\nvoid CDECL CDECL_EXT sum(sum_struct *p)\n{\n\n}", Text("Extensions/iec_external.c"));
		}

		[Fact]
		public void AnApplicationWithAnIecErrorGivesTheErrorAndNoFiles()
		{
			// Bad lacks the colon in "a INT;" on its third line. Although only Add2 is selected,
			// that error in the application stops the export.
			NewModule("Add2", Add2, "Bad", "FUNCTION Bad : INT\nVAR_INPUT\n\ta INT;\nEND_VAR\n");

			string output = Export("Add2");

			// The command reports the POU's error and the resource error text on the console and
			// writes neither file.
			Assert.Contains("Bad: declaration error in line 3", output);
			Assert.Contains("Error: " + CSourceCodeObject.Resources.Strings.Err_AppNotCompiling, output);
			Assert.Null(HostStandIn.Find("Dev/App/Module/Extensions/iec_external.c"));
			Assert.Null(HostStandIn.Find("Dev/App/Module/Extensions/iec_external.h"));
		}

		[Fact]
		public void TheCommandIsOnlyOfferedWhenPousAreSelected()
		{
			NewModule("Add2", Add2);
			var command = new ExportIecFunctionsCommand();

			// The command is visible only while the selection holds POUs alone; a C source in it,
			// or an empty selection, hides it.
			HostStandIn.Select("Dev/App/Module/Add2");
			Assert.True(command.IsVisible(true));
			HostStandIn.Select("Dev/App/Module/Add2", "Dev/App/Module/Sources/main.c");
			Assert.False(command.IsVisible(true));
			HostStandIn.Select();
			Assert.False(command.IsVisible(true));
		}
	}
}
