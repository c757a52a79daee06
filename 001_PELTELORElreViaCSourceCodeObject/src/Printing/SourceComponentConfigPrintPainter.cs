using System.Collections.Generic;
using System.Drawing;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject.Printing
{
	/// <summary>
	/// Prints the build settings of a C code module (include paths, library paths, libraries,
	/// defines, runtime components) one line at a time, continuing across pages.
	/// </summary>
	internal class SourceComponentConfigPrintPainter : IPrintPainterEx
	{
		private CSourceComponentObject _cmpObj;
		private LList<string> _alLines = new LList<string>();
		/// <summary>
		/// Persists between PrintPage calls so the next page resumes at the first unprinted line.
		/// </summary>
		private int _iCurrentLine;
		Font _font;

		public SourceComponentConfigPrintPainter(CSourceComponentObject cmpObj, System.Drawing.Font font)
		{
			_cmpObj = cmpObj;
			_font = font;
			Dump();
		}

		private void Dump()
		{
			DumpList(Strings.Print_IncludePaths, _cmpObj.IncludePaths);
			DumpList(Strings.Print_LibraryPaths, _cmpObj.LibraryPaths);
			DumpList(Strings.Print_Libraries, _cmpObj.LibraryNames);

			_alLines.Add(string.Format("{0}:", Strings.Print_Defines));
			foreach (KeyValuePair<string, string> def in _cmpObj.Defines)
			{
				_alLines.Add(string.IsNullOrEmpty(def.Value) ? "    " + def.Key : string.Format("    {0}={1}", def.Key, def.Value));
			}
			_alLines.Add(string.Empty);

			DumpList(Strings.Print_RTSComponents, _cmpObj.RTSComponents);
		}

		private void DumpList(string title, IList<string> items)
		{
			_alLines.Add(string.Format("{0}:", title));
			foreach (string item in items)
			{
				_alLines.Add("    " + item);
			}
			_alLines.Add(string.Empty);
		}

		#region IPrintPainterEx
		/// <summary>
		/// Print a page using the Graphics object in the PrintContext
		/// </summary>
		/// <returns>More pages follow</returns>
		public bool PrintPage(IPrintContext ctx, out int nConsumedHeight)
		{
			nConsumedHeight = 0;
			Rectangle rect = ctx.ThisPageRect;
			Graphics graphics = ctx.Graphics;
			using Brush brush = new SolidBrush(Color.Black);
			int y = rect.Top;

			while (_iCurrentLine < _alLines.Count)
			{
				// An empty line is measured as one space so it still takes a line's height.
				string line = _alLines[_iCurrentLine].Length > 0 ? _alLines[_iCurrentLine] : " ";
				Rectangle lineRect = new Rectangle(rect.X, y, rect.Width, rect.Height - nConsumedHeight);
				int stringHeight = graphics.MeasureString(line, _font, rect.Width).ToSize().Height;
				if (y + stringHeight > rect.Bottom)
				{
					return true;
				}
				graphics.DrawString(line, _font, brush, lineRect);

				_iCurrentLine++;
				y += stringHeight;
				nConsumedHeight += stringHeight;
			}

			return false;
		}
		#endregion
	}
}
