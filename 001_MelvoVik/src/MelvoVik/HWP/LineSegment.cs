using System;

namespace MelvoVik.HWP
{
	public struct LineSegment
	{
		// TextPos에서 시작.
		public Range Range;

		// 원점으로부터의 상대적인 거리
		public uint X;
		public uint Y;
		// 문단에서 행의 너비
		public uint Width;
		// 글자 세로 크기
		public uint Height1;
		// 줄 높이
		public uint Height;
		// 글자 세로 크기 (변함)
		public uint Height85;
		// 줄간격
		public uint LineSpace;

		// flag
		// Bit 0~15. 첫 행 개수. char_pos가 global 값이므로 로컬하게 하기 위해 보정됨.
		// Bit 16. Reserved.
		// Bit 17. Line Start.
		// Bit 18. Line End.
		// Bit 19. Reserved.
		// Bit 20~24. Reserved.
		// Bit 25. Reserved for Duplicate Character.
		// Bit 26. Indented Line.
		// Bit 27. Duplicated Character.
		// Bit 28. Non-spacing Character.
		// Bit 29. Page Last Line.
		// Bit 30. Column Last Line.
		// Bit 31. Reserved.
		public uint Flag;

		public bool IsEndOfParagraph
		{
			get
			{
				return Range.End == uint.MaxValue;
			}
		}
		public bool IsLineStart
		{
			get { return ( ( Flag & 0x00020000 ) == 0x00020000 ); }
		}
		public bool IsLineEnd
		{
			get { return ( ( Flag & 0x00040000 ) == 0x00040000 ); }
		}
		public LineSegment( Range _range, uint _x, uint _y, uint _width, uint _height1, uint _height2, uint _height85, uint _space, uint _flag )
		{
			Range = _range;
			X = _x;
			Y = _y;
			Width = _width;
			Height1 = _height1;
			Height = _height2;
			Height85 = _height85;
			LineSpace = _space;
			Flag = _flag;
		}

		public override string ToString()
		{
			return string.Format( "RANGE: {0} X: {1} Y: {2} WIDTH: {3} HEIGHT1: {4} HEIGHT2: {5} FLAG: {6}",
				Range.ToString(), X, Y, Width, Height1, Height, Flag.ToString( "X" ) );
		}
	}
}
