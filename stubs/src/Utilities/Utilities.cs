// Stand-in of the ElreVia host IDE: file access, position and word helpers. Plain in-memory behaviour, not the host itself.
using System;
using System.IO;
using System.Text;

namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>File access; the host checks file authorisation, the stand-in just uses the file system.</summary>
	public static class AuthFile
	{
		public static bool Exists(string path) => File.Exists(path);
		public static string ReadAllText(string path, Encoding encoding) => File.ReadAllText(path, encoding);
		public static byte[] ReadAllBytes(string path) => File.ReadAllBytes(path);
		public static void WriteAllText(string path, string text) => File.WriteAllText(path, text);
		public static void WriteAllText(string path, string text, Encoding encoding) => File.WriteAllText(path, text, encoding);
		public static void Delete(string path) => File.Delete(path);
		public static void Copy(string source, string destination, bool overwrite) => File.Copy(source, destination, overwrite);
	}

	public class AuthFileStream : FileStream
	{
		public AuthFileStream(string path, FileMode mode, FileAccess access, FileShare share) : base(path, mode, access, share) { }
	}

	/// <summary>A text position: line in the low 32 bits, column in the 16 bits above, so a bare line number is the position of its first column.</summary>
	public static class PositionHelper
	{
		public static long CombinePosition(long line, short column) => (line & 0xFFFFFFFFL) | ((long)(ushort)column << 32);

		public static void SplitPosition(long position, out long line, out short column)
		{
			line = position & 0xFFFFFFFFL;
			column = (short)(position >> 32);
		}
	}

	public static class TextUtilities
	{
		/// <summary>Start of the word around offset; word characters are letters, digits and '_' unless isWordChar says otherwise.</summary>
		public static int FindWordStart(string text, int offset, Predicate<char> isWordChar)
		{
			int i = Math.Min(offset, text.Length);
			while (i > 0 && IsWord(text[i - 1], isWordChar))
				i--;
			return i;
		}

		/// <summary>End (exclusive) of the word that goes on at offset.</summary>
		public static int FindWordEnd(string text, int offset, Predicate<char> isWordChar)
		{
			int i = Math.Max(offset, 0);
			while (i < text.Length && IsWord(text[i], isWordChar))
				i++;
			return i;
		}

		static bool IsWord(char c, Predicate<char> isWordChar) => isWordChar?.Invoke(c) ?? (char.IsLetterOrDigit(c) || c == '_');
	}
}
