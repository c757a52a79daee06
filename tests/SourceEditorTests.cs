/*
 * Exercise the C source object together with its text editor view. Edits and standard commands in
 * the view reach the stored object on Save, and positions found in the object's searchable blocks
 * can be shown, selected, read and replaced. NewSource replaces main.c of a fresh module with a
 * fixed five-line text, and Open builds the editor as the host does. Find turns a text match into
 * the host's position form: a line id plus a column.
 */
using System;
using System.Linq;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.Engine;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.CSourceCodeObject;
using PELTELOR.ElreVia.Utilities;
using Xunit;

namespace PELTELOR.ElreVia.Tests
{
	public class SourceEditorTests
	{
		const string Source = "#include \"util.h\"\nint add(int a, int b)\n{\n\treturn a + b;\n}\n";

		static IMetaObject NewSource()
		{
			TestHost.NewApplication();
			ModuleCreationTests.CreateModule(ModuleCreationTests.SourceFolder());
			IMetaObject mo = HostStandIn.Find("Dev/App/Module/Sources/main.c");
			// Changes go to a modify copy, which SetObject then commits.
			IMetaObject edit = HostStandIn.ObjectManager.GetObjectToModify(mo.ProjectHandle, mo.ObjectGuid);
			((CSourceCodeObject.CSourceCodeObject)edit.Object).ImportText(Source);
			HostStandIn.ObjectManager.SetObject(edit, true);
			return mo;
		}

		static string Text(IMetaObject mo) => ((ICSourceCodeObject)HostStandIn.ObjectManager.GetObjectToRead(mo.ProjectHandle, mo.ObjectGuid).Object).Text;

		/// <summary>What the host does to open an object: the view factory that takes its type, Create, SetObject, Reload.</summary>
		static IEditorView Open(IMetaObject mo)
		{
			var factory = new CSourceTextEditorViewFactory();
			Assert.True(factory.AcceptsObjectType(mo.Object.GetType(), Type.EmptyTypes));
			IEditorView view = factory.Create();
			view.SetObject(mo.ProjectHandle, mo.ObjectGuid);
			view.Reload();
			return view;
		}

		/// <summary>The host's find: the first match in the object's searchable blocks, as a position (line id of the match's line + column); -1 if none.</summary>
		static long Find(IFindReplace2 obj, long position, int length, string what)
		{
			// A length of zero asks for all blocks, any other length only those in the range;
			// Single expects exactly one block for this source.
			SearchableTextBlock block = (length == 0 ? obj.GetSearchableTextBlocks() : obj.GetSearchableTextBlocks(position, length)).Single();
			int k = block.Text.IndexOf(what, StringComparison.Ordinal);
			if (k < 0)
				return -1;
			int i = Array.FindLastIndex(block.PositionOffsets, o => o <= k);
			PositionHelper.SplitPosition(block.PositionIds[i], out long line, out short column);
			return PositionHelper.CombinePosition(line, (short)(column + k - block.PositionOffsets[i]));
		}

		[Fact]
		public void EditsInTheViewReachTheObjectAndUndoRestoresThem()
		{
			IMetaObject mo = NewSource();
			IEditorView view = Open(mo);
			// The view's first child control is the editor itself.
			var editor = (SynEdControl)view.Control.Controls[0];
			Assert.Equal(Source, editor.Text);

			// The caret moves to the end, and the text set as the selection is appended there as a
			// new line.
			editor.MoveCaretPosition(editor.TextLength);
			editor.SelectedText = "int x;\n";
			view.Save(true);
			Assert.Equal(Source + "int x;\n", Text(mo));

			Assert.True(view.CanExecuteStandardCommand(Common.GUID_EDITSELECTALL));
			view.ExecuteStandardCommand(Common.GUID_EDITSELECTALL);
			// Select all followed by delete empties the text; a single undo brings back the whole
			// text, including the appended line.
			view.ExecuteStandardCommand(Common.GUID_EDITDELETE);
			view.Save(true);
			Assert.Equal("", Text(mo));

			Assert.True(view.CanExecuteStandardCommand(Common.GUID_EDITUNDO));
			view.ExecuteStandardCommand(Common.GUID_EDITUNDO);
			view.Save(true);
			Assert.Equal(Source + "int x;\n", Text(mo));
		}

		[Fact]
		public void AFoundMatchIsSelectedReadAndReplacedExactly()
		{
			IMetaObject mo = NewSource();
			IMetaObject edit = HostStandIn.ObjectManager.GetObjectToModify(mo.ProjectHandle, mo.ObjectGuid);
			var obj = (CSourceCodeObject.CSourceCodeObject)edit.Object;

			long position = Find(obj, 0, 0, "a + b");
			// The position's text names the line the match is in, the fourth.
			Assert.Equal("Line 4", obj.GetPositionText(position));
			int length = 5;
			Assert.Equal("a + b", obj.GetContentString(ref position, ref length, false));

			IEditorView view = Open(mo);
			view.Select(position, 5);
			view.GetSelection(out long selected, out int selectedLength);
			Assert.Equal((position, 5), (selected, selectedLength));
			Assert.Equal("a + b", ((SynEdControl)view.Control.Controls[0]).SelectedText);

			// Replacing on the modify copy changes only those five characters.
			obj.Replace(position, 5, "b + a");
			Assert.Equal(Source.Replace("a + b", "b + a"), obj.Text);
		}

		[Fact]
		public void ASearchFromInsideALineKeepsColumnsOfThatLine()
		{
			IMetaObject mo = NewSource();
			var obj = (CSourceCodeObject.CSourceCodeObject)mo.Object;
			long from = PositionHelper.CombinePosition(2, 8);

			long found = Find(obj, from, 13, "int b");
			Assert.Equal(PositionHelper.CombinePosition(2, 15), found);
			// "add" lies before the start column, so the range search misses it.
			Assert.Equal(-1, Find(obj, from, 13, "add"));

			long back = Find(obj, PositionHelper.CombinePosition(4, 1), -12, "int b");
			Assert.Equal(found, back);
		}
	}
}
