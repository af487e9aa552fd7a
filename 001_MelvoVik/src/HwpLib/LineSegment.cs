/*
 * Holds one line segment of a paragraph: its character range, position, size, several heights,
 * line spacing and a flag word. Properties derive end-of-paragraph, line-start and line-end states
 * from the range end and from flag bits.
 */
using System;

namespace HwpLib
{
	public struct LineSegment
	{
		public Range Range;
		public uint X;
		public uint Y;
		public uint Width;
		public uint Height1;
		public uint Height;
		public uint Height85;
		public uint LineSpace;
		public uint Flag;

		/// <summary>
		/// A range end equal to uint.MaxValue is the marker for the segment that ends the
		/// paragraph.
		/// </summary>
		public bool IsEndOfParagraph { get { return this.Range.End == uint.MaxValue; } }
		/// <summary>
		/// Line start is flag bit 17 and line end is bit 18; each is tested on its own.
		/// </summary>
		public bool IsLineStart { get { return (this.Flag & 0x00020000) == 0x00020000; } }
		public bool IsLineEnd { get { return (this.Flag & 0x00040000) == 0x00040000; } }

		public LineSegment(Range _range, uint _x, uint _y, uint _width, uint _height1, uint _height2, uint _height85, uint _space, uint _flag)
		{
			this.Range = _range;
			this.X = _x;
			this.Y = _y;
			this.Width = _width;
			this.Height1 = _height1;
			this.Height = _height2;
			this.Height85 = _height85;
			this.LineSpace = _space;
			this.Flag = _flag;
		}

		public override string ToString()
		{
			// Height85 and LineSpace are left out of this text, and the flag is printed in
			// hexadecimal.
			return string.Format(
				"RANGE: {0}" +
				" X: {1}" +
				" Y: {2}" +
				" WIDTH: {3}" +
				" HEIGHT1: {4}" +
				" HEIGHT2: {5}" +
				" FLAG: {6}",
				this.Range.ToString(), this.X, this.Y, this.Width, this.Height1, this.Height, this.Flag.ToString("X")
				);
		}
	}
}
