/*
 * Prints a library component's device-to-object mapping as text: a header line, then one line per
 * mapping entry with device name, id, type, version, file name and content length. The constructor
 * builds every line up front. PrintPage draws the lines top-down and keeps its position across
 * calls, so each successive call continues on the next page.
 */
using System.Collections.Generic;
using System.Drawing;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject.Printing
{
	internal class LibraryComponentConfigPrintPainter : IPrintPainterEx
	{
		private CLibraryComponentObject _cmpObj;
		private LList<string> _alLines = new LList<string>();
		/// <summary>
		/// Index of the next line to draw. It is never reset, so one painter prints the list only
		/// once.
		/// </summary>
		private int _iCurrentLine;
		/// <summary>
		/// Font used for printing
		/// </summary>
		Font _font;

		public LibraryComponentConfigPrintPainter(CLibraryComponentObject cmpObj, System.Drawing.Font font)
		{
			_cmpObj = cmpObj;
			_font = font;
			Dump();
		}

		private void Dump()
		{
			_alLines.Add(string.Format("{0}:\r\n", Strings.DeviceMapping));

			foreach (KeyValuePair<IDeviceIdentification, StoredDynamicObject> mapping in this._cmpObj.ObjectMapping)
			{
				IDeviceDescription dev = APEnvironment.DeviceRepository.GetDevice(mapping.Key);
				// A device the repository does not know, or one without device info, is printed
				// with the placeholder name.
				string name = Strings.UnknownDev;
				if (dev != null && dev.DeviceInfo != null) name = dev.DeviceInfo.Name;
				_alLines.Add(string.Format(Strings.Dev_output, new object[] { name, mapping.Key.Id, mapping.Key.Type, mapping.Key.Version, mapping.Value.Filename, mapping.Value.Content.Length }));
			}
		}

		#region IPrintPainterEx
		/// <summary>
		/// Print a page using the Graphics object in the PrintContext
		/// </summary>
		/// <param name="ctx">PrintContext</param>
		/// <param name="nConsumedHeight"></param>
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
				string line = _alLines[_iCurrentLine];
				Rectangle lineRect = new Rectangle(rect.X, y, rect.Width, rect.Height - nConsumedHeight);
				// Measure string height for current width
				int stringHeight = graphics.MeasureString(line, _font, rect.Width).ToSize().Height;
				// A line that does not fit ends the page and returns true without advancing the
				// index, so the next call starts with that line.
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
