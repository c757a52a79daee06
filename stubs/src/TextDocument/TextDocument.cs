// Stand-in of the ElreVia host IDE: text document with line/offset helpers. Plain in-memory behaviour, not the host itself.
using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.TextDocument
{
	public interface ITextDocument
	{
		string Text { get; set; }
		int Length { get; }
		void SetUniqueIdGenerator(IUniqueIdGenerator generator);
		string GetLineText(int line);
		int GetLineLength(int line);
		int GetLineStartOffset(int line);
		int FindLineByOffset(int offset);
		string GetText(int offset, int length);
		void Remove(int offset, int length);
		void Insert(int offset, string text);
	}

	/// <summary>Lines are separated by '\n' (a '\r' before it is not part of the line); line numbers start at 0.</summary>
	public class PlainTextDocument : ITextDocument
	{
		string _text = string.Empty;

		public string Text { get => _text; set => _text = value ?? string.Empty; }
		public int Length => _text.Length;

		public void SetUniqueIdGenerator(IUniqueIdGenerator generator) { }

		public int GetLineStartOffset(int line)
		{
			int offset = 0;
			for (int i = 0; i < line; i++)
			{
				int nl = _text.IndexOf('\n', offset);
				if (nl < 0)
					return _text.Length;
				offset = nl + 1;
			}
			return offset;
		}

		public string GetLineText(int line)
		{
			int start = GetLineStartOffset(line);
			int nl = _text.IndexOf('\n', start);
			string s = _text.Substring(start, (nl < 0 ? _text.Length : nl) - start);
			return s.EndsWith("\r") ? s.Substring(0, s.Length - 1) : s;
		}

		public int GetLineLength(int line) => GetLineText(line).Length;

		public int FindLineByOffset(int offset)
		{
			int line = 0;
			for (int i = 0; i < Math.Min(offset, _text.Length); i++)
				if (_text[i] == '\n')
					line++;
			return line;
		}

		/// <summary>A negative length reads the characters before offset.</summary>
		public string GetText(int offset, int length) => length < 0 ? _text.Substring(offset + length, -length) : _text.Substring(offset, length);

		public void Remove(int offset, int length) => _text = _text.Remove(offset, length);

		public void Insert(int offset, string text) => _text = _text.Insert(offset, text);
	}
}
