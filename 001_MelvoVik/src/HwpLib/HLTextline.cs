/*
 * Holds one laid-out text line: its paragraph, its character range, position, size, heights, line
 * spacing and flag. All of these are set once in the constructor, and the setters are private.
 */
using System;

using HwpLib.HWP;

namespace HwpLib
{
	public class HLTextline
	{
		public HLParagraph Paragraph { get; private set; }
		public Range Charset { get; private set; }
		public int X { get; private set; }
		public int Y { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		public int Height85 { get; private set; }
		public int LineSpacing { get; private set; }
		public LineFlag Flag { get; private set; }

		public HLTextline(HLParagraph _para, Range _range, int _x, int _y, int _width, int _height, int _height85, int _linespacing, LineFlag _flag)
		{
			this.Paragraph = _para;
			this.Charset = _range;
			this.X = _x;
			this.Y = _y;
			this.Width = _width;
			this.Height = _height;
			this.Height85 = _height85;
			this.LineSpacing = _linespacing;
			this.Flag = _flag;
		}
	}
}
