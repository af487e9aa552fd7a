using System.Collections.Generic;

namespace HwpLib
{
	/// <summary>
	/// Holds each column's line segments, plus running maximums of their right and bottom edges.
	/// </summary>
	public class HLColumn
	{
		#region api
		/// <summary>
		/// 단 정보를 가져온다.
		/// </summary>
		public Control.HLCtrlColumnDefine ColumnDefine { get { return m_refColumnDef; } }
		/// <summary>
		/// 단이 출력될 X좌표
		/// </summary>
		public uint X { get { return m_dwX; } set { m_dwX = value; } }
		/// <summary>
		/// 단이 출력될 Y좌표
		/// </summary>
		public uint Y { get { return m_dwY; } set { m_dwY = value; } }
		/// <summary>
		/// 전체 단의 높이
		/// </summary>
		public uint TotalColumnHeight { get { return m_dwTotalColumnHeight; } }
		/// <summary>
		/// 선간(Line Gap)을 포함한 전체 단의 높이
		/// </summary>
		public uint TotalColumnHeightWithSpacing { get { return m_dwTotalColumnHeightWithSpacing; } }
		/// <summary>
		/// 특정 단 번호에 위치한 내용
		/// HLParagraph는 list를 따라가면 나오므로 별도의 객체로 Column에서 대표로 관리하지 않고,
		/// LineSegment들의 목록에서 필요할 때 리턴하게끔...
		///
		/// 던져주긴 하지만, 본래 의도는 단 별로 LineSegment의 갯수를 얻어내는 데에 목적이 있음.
		/// </summary>
		/// <param name="_column"></param>
		/// <returns></returns>
		public List<CLineSegment> this[int _column]
		{
			get
			{
				// This is the stored list itself. Adding to it skips the width and height
				// bookkeeping in AddSegment.
				return m_lstColumn[_column];
			}
		}
		/// <summary>
		/// 문서 객체
		/// </summary>
		public HLDocument Document { get { return m_refDocument; } }
		#endregion

		/// <summary>
		/// 단 너비
		/// </summary>
		protected uint[] m_dwColumnWidth = null;
		/// <summary>
		/// 단 높이
		/// </summary>
		protected uint[] m_dwColumnHeight = null;
		/// <summary>
		/// Line Space가 포함된 단 높이
		/// </summary>
		protected uint[] m_dwColumnHeightWithSpacing = null;
		/// <summary>
		/// 단 정의
		/// </summary>
		protected HwpLib.Control.HLCtrlColumnDefine m_refColumnDef = null;
		/// <summary>
		/// 단 전체의 높이
		/// </summary>
		protected uint m_dwTotalColumnHeight = 0;
		/// <summary>
		/// 단 전체의 높이, Line Space포함
		/// </summary>
		protected uint m_dwTotalColumnHeightWithSpacing = 0;
		/// <summary>
		/// 단 별 줄(Line Segment) 목록
		/// </summary>
		protected List<CLineSegment>[] m_lstColumn = null;

		/// <summary>
		/// 단이 표시될 x 좌표
		/// </summary>
		protected uint m_dwX = 0;
		/// <summary>
		/// 단이 표시될 y 좌표
		/// </summary>
		protected uint m_dwY = 0;
		/// <summary>
		/// 개체가 존재하는 문서객체
		/// </summary>
		protected HLDocument m_refDocument = null;

		/// <summary>
		/// 단이 없는 경우(문서 영역이 분할되지 않은 경우)
		/// </summary>
		/// <param name="_doc">문서 레퍼런스</param>
		public HLColumn(HLDocument _doc)
		{
			m_refDocument = _doc;
			// Treated as one column: every array below has length one, so only index 0 is valid.
			m_refColumnDef = new HwpLib.Control.HLCtrlColumnDefine(null);
			m_lstColumn = new List<CLineSegment>[1];
			m_lstColumn[0] = new List<CLineSegment>();
			m_dwColumnWidth = new uint[1];
			m_dwColumnHeight = new uint[1];
			m_dwColumnHeightWithSpacing = new uint[1];
		}

		/// <summary>
		/// 단이 있는 경우 단 설정
		/// </summary>
		/// <param name="_doc">문서 레퍼런스</param>
		/// <param name="_cold">단 정의</param>
		public HLColumn(HLDocument _doc, Control.HLCtrlColumnDefine _cold)
		{
			m_refDocument = _doc;
			m_refColumnDef = _cold;
			// All per-column arrays share ColumnCount as their length. An index outside it throws
			// IndexOutOfRangeException.
			m_lstColumn = new List<CLineSegment>[m_refColumnDef.ColumnCount];
			for (int i = 0; i < m_refColumnDef.ColumnCount; i++)
				m_lstColumn[i] = new List<CLineSegment>();
			m_dwColumnWidth = new uint[m_refColumnDef.ColumnCount];
			m_dwColumnHeight = new uint[m_refColumnDef.ColumnCount];
			m_dwColumnHeightWithSpacing = new uint[m_refColumnDef.ColumnCount];
		}

		/// <summary>
		/// 글자가 출력될 컬럼 줄(Line Segment)을 추가한다.
		/// </summary>
		/// <param name="_nColumn">컬럼 넘버</param>
		/// <param name="_para">문단 정보</param>
		/// <param name="_seg">Line Segment</param>
		public void AddSegment(int _nColumn, HLParagraph _para, LineSegment _seg)
		{
			m_lstColumn[_nColumn].Add(new CLineSegment(_para, _seg));
			// This is the line's bottom edge. The uint sum wraps silently on overflow in the
			// default unchecked context.
			uint dwHeight = _seg.Y + _seg.Height;
			// Only a strictly lower bottom edge updates. With Y 100, Height 20 and LineSpace 5 the
			// heights become 120 and 125. A later line ending at 120 with LineSpace 10 leaves both
			// unchanged.
			if (m_dwColumnHeight[_nColumn] < dwHeight)
			{
				m_dwColumnHeight[_nColumn] = dwHeight;
				// The spacing comes from the line that sets the maximum, not from the largest
				// bottom-plus-spacing.
				m_dwColumnHeightWithSpacing[_nColumn] = dwHeight + _seg.LineSpace;
			}
			// This is the maximum over all columns, whichever column the line went into.
			if (m_dwTotalColumnHeight < dwHeight)
			{
				m_dwTotalColumnHeight = dwHeight;
				m_dwTotalColumnHeightWithSpacing = dwHeight + _seg.LineSpace;
			}
			// This is the right edge. Widths and heights only grow, since no method removes
			// segments.
			uint dwWidth = _seg.X + _seg.Width;
			if (m_dwColumnWidth[_nColumn] < dwWidth) m_dwColumnWidth[_nColumn] = dwWidth;
		}

		/// <summary>
		/// 특정 단 번호에 해당하는 단 너비를 가져온다. 
		/// 단이 숨겨진 경우 0을 리턴함.
		/// </summary>
		/// <param name="_nColumn">단 번호</param>
		/// <returns>단 정보</returns>
		public uint ColumnWidth(int _nColumn)
		{
			return m_dwColumnWidth[_nColumn];
		}
		/// <summary>
		/// 특정 단 번호에 해당하는 높이를 라인간격 제외 높이를 가져온다.
		/// 단이 숨겨진 경우 0을 리턴함.
		/// </summary>
		/// <param name="_nColumn">단 번호</param>
		/// <returns>높이, Line Gap 제외</returns>
		public uint ColumnHeight(int _nColumn)
		{
			return m_dwColumnHeight[_nColumn];
		}
		/// <summary>
		/// 특정 단 번호에 해당하는 높이를 라인간격 포함 높이를 가져온다.
		/// </summary>
		/// <param name="_nColumn">단 번호</param>
		/// <returns>라인 간격 포함 높이</returns>
		public uint ColumnHeightWithSpacing(int _nColumn)
		{
			return m_dwColumnHeightWithSpacing[_nColumn];
		}
		/// <summary>
		/// 특정 단의 줄 갯수를 가져온다.
		/// </summary>
		/// <param name="_nColumn">단의 번호</param>
		/// <returns>줄의 갯수</returns>
		public int LineCount(int _nColumn)
		{
			return m_lstColumn[_nColumn].Count;
		}

		/// <summary>
		/// Pairs a line with its paragraph. Because this is a struct, changing a copy read from a
		/// list leaves the stored entry as it was.
		/// </summary>
		public struct CLineSegment
		{
			public CLineSegment(HLParagraph _para, LineSegment _seg)
			{
				Paragraph = _para;
				Segment = _seg;
			}
			public HLParagraph Paragraph;
			public LineSegment Segment;
		}
	}
}
