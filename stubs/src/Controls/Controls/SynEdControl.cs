// Stand-in of the ElreVia host IDE: text editor control (a multiline TextBox with its own undo history). Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
	/// <summary>A selected range: character offsets Start..End and the line of Start (0-based).</summary>
	public class Selection
	{
		internal Selection(int nStartLine, int nStart, int nEnd)
		{
			StartLine = nStartLine; Start = nStart; End = nEnd;
		}
		public int StartLine { get; }
		public int Start { get; }
		public int End { get; }
	}

	public class RangeSelection
	{
		internal readonly int Start, End;

		public RangeSelection(int nStart, int nEnd)
		{
			Start = nStart; End = nEnd;
		}
	}

	/// <summary>The text behind a SynEdControl.</summary>
	public class SynEdBuffer
	{
		readonly SynEdControl _editor;

		internal SynEdBuffer(SynEdControl editor) { _editor = editor; }

		public int GetLineStartOffset(int nLine)
		{
			string text = _editor.Text;
			int offset = 0;
			for (int i = 0; i < nLine; i++)
			{
				offset = text.IndexOf('\n', offset) + 1;
				if (offset == 0)
					throw new ArgumentOutOfRangeException("nLine");
			}
			return offset;
		}

		internal int FindLineByOffset(int nOffset)
		{
			string text = _editor.Text;
			int line = 0;
			for (int i = 0; i < nOffset && i < text.Length; i++)
			{
				if (text[i] == '\n')
					line++;
			}
			return line;
		}

		public bool Dirty { get { return _editor.Modified; } set { _editor.Modified = value; } }

		public void ClearUndoHistory() { _editor.ClearUndoHistory(); }
	}

	public class SynEdControl : TextBox
	{
		/// <summary>One change: at Start, Removed was replaced by Inserted.</summary>
		class Edit
		{
			internal int Start;
			internal string Removed, Inserted;
		}

		readonly Stack<Edit> _undo = new Stack<Edit>();
		readonly Stack<Edit> _redo = new Stack<Edit>();
		string _lastText = string.Empty;
		bool _applying;
		/// <summary>The stand-in's own selection: Mono's multiline TextBox miscounts selections that cross a '\n'.</summary>
		int _selStart, _selLength;

		public SynEdControl()
		{
			Multiline = true;
			WordWrap = false;
			ScrollBars = ScrollBars.Both;
			AcceptsReturn = true;
			AcceptsTab = true;
			Font = new Font(FontFamily.GenericMonospace, 10f);
			Buffer = new SynEdBuffer(this);
		}

		public event EventHandler ContentInserted;
		public event EventHandler ContentRemoved;

		public SynEdBuffer Buffer { get; }

		public Selection[] Selection
		{
			get
			{
				return new[] { new Selection(Buffer.FindLineByOffset(_selStart), _selStart, _selStart + _selLength) };
			}
			set
			{
				if (value != null && value.Length > 0)
					SetSel(value[0].Start, value[0].End - value[0].Start);
			}
		}

		public void SetSelection(RangeSelection range)
		{
			SetSel(range.Start, range.End - range.Start);
		}

		void SetSel(int nStart, int nLength)
		{
			_selStart = nStart;
			_selLength = nLength;
			Select(nStart, nLength);
		}

		/// <summary>Takes the selection the user made with keys or mouse (its start and text are right in Mono).</summary>
		void TakeSelection()
		{
			_selStart = base.SelectionStart;
			_selLength = base.SelectedText.Length;
		}

		public new void SelectAll()
		{
			SetSel(0, TextLength);
		}

		/// <summary>Moves the caret; a selection that holds the new position is kept.</summary>
		public void MoveCaretPosition(int nOffset)
		{
			if (nOffset < _selStart || nOffset > _selStart + _selLength)
				SetSel(nOffset, 0);
			ScrollToCaret();
		}

		public void SelectWord()
		{
			string text = Text;
			int start = Math.Min(_selStart, text.Length);
			int end = start;
			while (start > 0 && IsWordChar(text[start - 1]))
				start--;
			while (end < text.Length && IsWordChar(text[end]))
				end++;
			SetSel(start, end - start);
		}

		static bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_';
		}

		public new bool CanUndo { get { return !ReadOnly && _undo.Count > 0; } }
		public bool CanCut { get { return !ReadOnly && _selLength > 0; } }
		public bool CanCopy { get { return _selLength > 0; } }
		public bool CanPaste { get { return !ReadOnly && Clipboard.ContainsText(); } }
		public bool CanDelete { get { return !ReadOnly && (_selLength > 0 || _selStart < TextLength); } }

		public new void Cut()
		{
			if (!CanCut)
				return;
			Copy();
			SelectedText = string.Empty;
		}

		public new void Copy()
		{
			if (CanCopy)
				Clipboard.SetText(SelectedText);
		}

		public new void Paste()
		{
			if (CanPaste)
				SelectedText = Clipboard.GetText();
		}

		public new void Undo()
		{
			if (CanUndo)
				Apply(_undo.Pop(), true);
		}

		public void Redo()
		{
			if (!ReadOnly && _redo.Count > 0)
				Apply(_redo.Pop(), false);
		}

		public void Delete()
		{
			if (!CanDelete)
				return;
			if (_selLength == 0)
				_selLength = 1;
			SelectedText = string.Empty;
		}

		internal void ClearUndoHistory()
		{
			_undo.Clear();
			_redo.Clear();
			_lastText = Text;
		}

		void Apply(Edit edit, bool bUndo)
		{
			string remove = bUndo ? edit.Inserted : edit.Removed;
			string insert = bUndo ? edit.Removed : edit.Inserted;
			_applying = true;
			try
			{
				Text = Text.Remove(edit.Start, remove.Length).Insert(edit.Start, insert);
			}
			finally
			{
				_applying = false;
			}
			(bUndo ? _redo : _undo).Push(edit);
			SetSel(edit.Start + insert.Length, 0);
			Modified = true;
		}

		/// <summary>Finds what changed since the last text, records it and raises the content events.</summary>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			string text = Text;
			string last = _lastText;
			_lastText = text;
			_selStart = Math.Min(_selStart, text.Length);
			_selLength = Math.Min(_selLength, text.Length - _selStart);
			int prefix = 0;
			while (prefix < last.Length && prefix < text.Length && last[prefix] == text[prefix])
				prefix++;
			int suffix = 0;
			while (suffix < last.Length - prefix && suffix < text.Length - prefix && last[last.Length - 1 - suffix] == text[text.Length - 1 - suffix])
				suffix++;
			Edit edit = new Edit { Start = prefix, Removed = last.Substring(prefix, last.Length - prefix - suffix), Inserted = text.Substring(prefix, text.Length - prefix - suffix) };
			if (edit.Removed.Length == 0 && edit.Inserted.Length == 0)
				return;
			if (!_applying)
			{
				_undo.Push(edit);
				_redo.Clear();
			}
			if (edit.Removed.Length > 0)
				ContentRemoved?.Invoke(this, EventArgs.Empty);
			if (edit.Inserted.Length > 0)
				ContentInserted?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Keeps caret and selection: a TextBox selects all at its first focus.</summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			SetSel(_selStart, _selLength);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			TakeSelection();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			TakeSelection();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == (Keys.Control | Keys.Z))
			{
				Undo();
				return true;
			}
			if (keyData == (Keys.Control | Keys.Y))
			{
				Redo();
				return true;
			}
			if (keyData == (Keys.Control | Keys.A))
			{
				SelectAll();
				return true;
			}
			if (keyData == Keys.Delete)
			{
				Delete();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#region designer properties
		public bool AcceptsEnter { get { return AcceptsReturn; } set { AcceptsReturn = value; } }
		public bool SingleLine { get { return !Multiline; } set { Multiline = !value; } }
		public int CaretPosition { get { return _selStart; } set { MoveCaretPosition(value); } }
		public new string SelectedText
		{
			get { return Text.Substring(_selStart, _selLength); }
			set
			{
				int start = _selStart, length = _selLength;
				_selLength = 0;
				Text = Text.Remove(start, length).Insert(start, value ?? string.Empty);
				SetSel(start + (value ?? string.Empty).Length, 0);
			}
		}
		public bool AcceptsEscape { get; set; }
		public bool ControlReturnForNewline { get; set; }
		public int FirstLine { get; set; }
		public int HorizontalOffset { get; set; }
		public bool MultiSelect { get; set; }
		public bool Overwrite { get; set; }
		public bool PaintReadOnlyState { get; set; }
		public bool ShowZoomButtons { get; set; }
		public bool SingleLineCueEvenIfFocused { get; set; }
		public string SingleLineCueText { get; set; }
		public float ZoomFactor { get; set; } = 1f;
		#endregion
	}
}
