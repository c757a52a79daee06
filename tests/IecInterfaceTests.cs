/*
 * Tests importing C header declarations as IEC objects. ModuleWith builds a module whose util.h
 * holds the given header, and Import drives DeclarationsToIECConverter through its non-public
 * members by reflection. Import follows the converter's own order: set the target builder, run the
 * clang parser, take the parsed model, give the converter a progress handle, and create objects
 * for every selected function. Text reads back the declaration of an object in the module's
 * Interface folder, so the tests can compare the generated wrappers and types, a repeated import
 * and header diagnostics.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PELTELOR.ElreVia.Core.Engine;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject;
using PELTELOR.ElreVia.CSourceCodeObject.Models;
using PELTELOR.ElreVia.CSourceComponentBuilder;
using PELTELOR.ElreVia.DUTObject;
using PELTELOR.ElreVia.ImplementationObject;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.VarDeclObject;
using Xunit;

namespace PELTELOR.ElreVia.Tests
{
	public class IecInterfaceTests
	{
		/// <summary>
		/// The header holds a struct typedef, an enum typedef with a negative value, a function
		/// taking both, a name with a double underscore, and a void pointer as return and as
		/// parameter.
		/// </summary>
		const string Header = "typedef struct point { int x; unsigned char y; } point_t;\n"
			+ "typedef enum { OFF = -1, RED = 1 } color_t;\n"
			+ "int move(point_t *p, color_t c);\nint get__value(void);\nvoid *buf_alloc(unsigned int size);\nvoid buf_free(void *p);\n";

		static IMetaObject ModuleWith(string header)
		{
			TestHost.NewApplication();
			TestHost.UseBuildStandIns();
			string dir = TestHost.TempDir("itf");
			// The header is written as util.h into a folder of its own, so the module's Sources
			// folder holds it under that name for Import to select.
			File.WriteAllText(Path.Combine(dir, "util.h"), header);
			return ModuleCreationTests.CreateModule(dir);
		}

		/// <summary>ParseAndExportFunctions without its modal choice: parse the selected headers, then import every function found.</summary>
		static void Import(IMetaObject module, params string[] headers)
		{
			// The converter parses the headers selected in the host, so they are given as paths
			// under the module's Sources folder.
			HostStandIn.Select(headers.Select(h => "Dev/App/Module/Sources/" + h).ToArray());
			var converter = new DeclarationsToIECConverter(module.ObjectGuid);
			// Field and Call find only non-public instance members; if a member is renamed or made
			// public, GetField or GetMethod returns null and the test throws
			// NullReferenceException.
			Call(converter, "set_TargetBuilder", Common.GetComponentBuilderInstance(module.ProjectHandle, module.ObjectGuid));
			Call(converter, "RunClangParser");
			var model = (FunctionImportModel)Field(converter, "_model").GetValue(converter);
			// The progress handle is filled in by hand before objects are created, because the
			// modal choice that would precede this step is skipped.
			Field(converter, "_progressCb").SetValue(converter, CSourceCodeObject.APEnvironment.Engine.StartLengthyOperation());
			Call(converter, "CreateExternalDeclObjects", model.GetSelectedFunctions());
		}

		static FieldInfo Field(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

		static object Call(object o, string name, params object[] args) =>
			o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

		static string Text(string path)
		{
			IObject obj = HostStandIn.Find("Dev/App/Module/Interface/" + path).Object;
			// POUs give their text through the text variable declaration; every other object is
			// cast to PlainDUTObject, so an object of a third kind fails with an
			// InvalidCastException.
			return obj is IPOUObject pou ? ((ITextVarDeclObject)pou.Interface).TextDocument.Text : ((PlainDUTObject)obj).Interface.TextDocument.Text;
		}

		[Fact]
		public void AFunctionWithAStructPointerAndAnEnumGetsAWrapperAndTwoTypesInTheInterfaceFolder()
		{
			Import(ModuleWith(Header), "util.h");

			// The wrapper carries c_source_export with the C name and external_name with the C
			// name plus _CExt. The int result becomes DINT, and the enum parameter keeps its
			// typedef name.
			Assert.Equal("{attribute 'c_source_export' := 'move'}\n{attribute 'external_name' := 'move_CExt'}\nFUNCTION move : DINT\n"
				+ "VAR_INPUT\n\tp : POINTER TO point_t;\n\tc : color_t;\nEND_VAR\nVAR\nEND_VAR\n", Text("move"));
			// The struct fields keep their order, with int mapped to DINT and unsigned char to
			// USINT; the enum keeps its explicit values, including -1, on a DINT base.
			Assert.Equal("{attribute 'c_source_export' := 'point_t'}\nTYPE point_t :\nSTRUCT\n\tx : DINT;\n\ty : USINT;\nEND_STRUCT\nEND_TYPE\n", Text("point_t"));
			Assert.Equal("{attribute 'c_source_export' := 'color_t'}\nTYPE color_t :\n(\tOFF := -1,\n\tRED := 1\n) DINT;\nEND_TYPE\n", Text("color_t"));
			// Void pointers, whether returned or passed, become POINTER TO BYTE.
			Assert.Contains("FUNCTION buf_alloc : POINTER TO BYTE\n", Text("buf_alloc"));
			Assert.Contains("\tp : POINTER TO BYTE;\n", Text("buf_free"));
			IMetaObject wrapper = HostStandIn.Find("Dev/App/Module/Interface/move");
			var build = (BuildProperty)wrapper.GetProperty(CSourceCodeObject.APEnvironment.BuildPropertyTypeGuid);
			// The wrapper is external and always linked, and its ExternalCObjectProperty holds the
			// plain C name move, without the _CExt suffix.
			Assert.True(build.External && build.LinkAlways);
			Assert.Equal("move", ((ExternalCObjectProperty)wrapper.GetProperty(ExternalCObjectProperty.PropertyGuid)).ExternalName);
		}

		[Fact]
		public void ASecondImportReplacesTheWrappersAndKeepsTheUsersNameAndImplementation()
		{
			IMetaObject module = ModuleWith(Header);
			Import(module, "util.h");
			var pou = (IPOUObject)HostStandIn.Find("Dev/App/Module/Interface/move").Object;
			((STImplementationObject)pou.Implementation).TextDocument.Text = "move := 42;";
			HostStandIn.ObjectManager.RenameObject(module.ProjectHandle, pou.MetaObject.ObjectGuid, "my_move");

			Import(module, "util.h");

			// Matched by C name: the renamed wrapper keeps its name, "get__value" (IEC name "get_value") is not doubled.
			IPSNode folder = HostStandIn.ObjectManager.GetProjectStructure(module.ProjectHandle).FindNode(HostStandIn.Find("Dev/App/Module/Interface").ObjectGuid, false);
			// OrderBy sorts the node names, so the list is compared independently of folder order;
			// six entries mean that no function or type was created twice.
			Assert.Equal(new[] { "buf_alloc", "buf_free", "color_t", "get_value", "my_move", "point_t" }, folder.GetNodes().Select(n => n.GetName(false)).OrderBy(n => n));
			pou = (IPOUObject)HostStandIn.Find("Dev/App/Module/Interface/my_move").Object;
			// The implementation written before the second import survives it.
			Assert.Equal("move := 42;", ((STImplementationObject)pou.Implementation).TextDocument.Text);
		}

		[Fact]
		public void AHeaderWithACErrorPutsTheDiagnosticOnTheHeaderIntoTheMessages()
		{
			IMetaObject module = ModuleWith("int broken(unknown_t x);\n");
			var other = new CSourceCodeObject.CSourceCodeObject();
			other.ImportText("int other(missing_t y);\n");
			// A second header is added as its own source object, so each diagnostic can be tied to
			// its file.
			HostStandIn.AddObject("Dev/App/Module/Sources", other, "other.h");
			Import(module, "util.h", "other.h");

			// Only messages of the C component category are taken, and they are expected in
			// selection order, util.h before other.h.
			IMessage[] messages = HostStandIn.MessageStorage.Messages.Where(m => m.Key == CComponentMessageCategory.Singleton).Select(m => m.Value).ToArray();
			Assert.Equal(new[] { "unknown type name 'unknown_t'", "unknown type name 'missing_t'" }, messages.Select(m => m.Text));
			IMessage message = messages[0];
			Assert.Equal(Severity.Error, message.Severity);
			// The first diagnostic is attached to util.h's object rather than to the module, with
			// position 1, the line of the one-line header.
			Assert.Equal(HostStandIn.Find("Dev/App/Module/Sources/util.h").ObjectGuid, message.ObjectGuid);
			Assert.Equal(1, message.Position);
		}
	}
}
