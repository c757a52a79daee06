// Stand-in of the ElreVia host IDE: printing contracts and a plain text painter. Plain in-memory behaviour, not the host itself.
using System.Drawing;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.Core.Printing
{
	public interface IPrintContext
	{
		Rectangle ThisPageRect { get; }
		Graphics Graphics { get; }
	}

	public interface IPrintPainterEx
	{
		/// <summary>Paints one page; true when more pages follow.</summary>
		bool PrintPage(IPrintContext ctx, out int consumedHeight);
	}

	public interface IPrintableEx
	{
		IPrintPainterEx CreatePrintPainter(long position, int length);
	}

	/// <summary>Prints the document's lines, page by page.</summary>
	public class TextPrintPainter : IPrintPainterEx
	{
		readonly string[] _lines;
		int _line;

		public TextPrintPainter(ITextDocument document, long position, int length)
		{
			_lines = (document?.Text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
		}

		public bool PrintPage(IPrintContext ctx, out int consumedHeight)
		{
			consumedHeight = 0;
			Rectangle rect = ctx.ThisPageRect;
			using (Font font = new Font(FontFamily.GenericMonospace, 9f))
			{
				int h = font.Height;
				for (; _line < _lines.Length; _line++)
				{
					if (consumedHeight + h > rect.Height)
						return true;
					ctx.Graphics.DrawString(_lines[_line], font, Brushes.Black, rect.X, rect.Y + consumedHeight);
					consumedHeight += h;
				}
			}
			return false;
		}
	}
}
