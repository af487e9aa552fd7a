/*
 * Lays out one page from paragraph line segments. The caller sets SectionDefine, which fixes the
 * pixel size, then calls AddColumn for each column definition and AddSegment to place segments
 * into the newest column group at CurrentColumn. SetHeader and SetFooter rebuild the head and foot
 * groups from a header or footer container, and AddFootNote gathers footnote lines into a separate
 * HLColumn. ContentsFinalize comes last: it adds the last group's height to MainHeight and merges
 * the footnotes into the main columns.
 */
using System.Linq;
using System.Collections.Generic;
using HwpLib.Control;

namespace HwpLib
{
	/// 쪽을 나타내기 위한 클래스입니다.
	public class HLPage {
		protected bool m_isFirstPage;
		protected int m_nPageNumber;
		protected int m_nWidth;
		protected int m_nHeight;
		protected uint[] m_dwMainHeight;

		/// <summary>
		/// 해당 쪽이 문서의 첫 페이지인지 검사합니다.
		/// </summary>
		public bool IsFirstPage
		{
			get { return m_isFirstPage; }
		}

		/// <summary>
		/// 해당 쪽의 폭입니다.
		/// </summary>
		public int Width
		{
			get { return m_nWidth; }
		}

		/// <summary>
		/// 해당 쪽의 높이입니다.
		/// </summary>
		public int Height
		{
			get { return m_nHeight; }
		}

		/// <summary>
		/// 해당 쪽이 문서의 몇 번째 페이지 인지를 반환합니다.
		/// </summary>
		public int PageNumber
		{
			get { return m_nPageNumber; }
			internal set { m_nPageNumber = value; }
		}

		/// <summary>
		/// Column index inside the last main group that AddSegment writes to; AddColumn resets it
		/// to 0.
		/// </summary>
		internal int CurrentColumn
		{
			get { return m_nCurrentColumn; }
			set { m_nCurrentColumn = value; }
		}

		/// <summary>
		/// 쪽의 구역정의
		/// </summary>
		public HLCtrlSectionDefine SectionDefine
		{
			get { return m_refSectionDefine; }
			// Reads value.PageDefine at once, so value must not be null; the sizes are converted
			// to px and truncated to int.
			set
			{
				m_refSectionDefine = value;
				HLCtrlSectionDefine.PageDef pageDef = value.PageDefine;
				m_nWidth = (int)HLConstant.ChangeUnit(pageDef.Width, HLConstant.UnitType.px);
				m_nHeight = (int)HLConstant.ChangeUnit(pageDef.Height, HLConstant.UnitType.px);
			}
		}

		/// <summary>
		/// 본문 단 정보
		/// </summary>
		public HLColumn[] MainColumns
		{
			get { return m_lstMain.ToArray(); }
		}

		/// <summary>
		/// Until ContentsFinalize runs, this sums only the main groups before the last one.
		/// </summary>
		public uint MainHeight
		{
			get { return m_dwTotalMainHeight; }
		}

		/// <summary>
		/// 머리말 단 정보
		/// </summary>
		public HLColumn[] HeadColumns
		{
			get { return m_lstHead.ToArray(); }
		}

		public uint HeadHeight
		{
			get { return m_dwHeadHeight; }
		}

		/// <summary>
		/// 꼬리말 단 정보
		/// </summary>
		public HLColumn[] FootColumns
		{
			get { return m_lstFoot.ToArray(); }
		}

		public uint FootHeight
		{
			get { return m_dwFootHeight; }
		}

		/// <summary>
		/// 각주 단 정보
		/// </summary>
		public HLColumn FootNotes
		{
			get { return m_refFootNote; }
		}

		/// <summary>
		/// 문서 정보 및 모든 정보의 시작점
		/// </summary>
		public HLDocument Document
		{
			get { return m_refDocument; }
		}

		private int m_nCurrentColumn = 0;

		protected HLCtrlSectionDefine m_refSectionDefine = null;

		protected List<HLColumn> m_lstMain = new List<HLColumn>();
		protected uint m_dwTotalMainHeight = 0;

		protected List<HLColumn> m_lstHead = new List<HLColumn>();
		protected uint m_dwHeadHeight = 0;

		protected List<HLColumn> m_lstFoot = new List<HLColumn>();
		protected uint m_dwFootHeight = 0;

		protected HLColumn m_refFootNote = null;
		protected HLDocument m_refDocument = null;

		internal HLPage(int _pageNumber, bool _isFirstPage = false)
		{
			m_nPageNumber = _pageNumber;
			m_isFirstPage = _isFirstPage;
		}

		/// <summary>
		/// Adds the closing group's height before appending a new group. For groups 300 and 200
		/// high, the total is 300 after the second AddColumn and becomes 500 in ContentsFinalize.
		/// </summary>
		internal void AddColumn(HLCtrlColumnDefine _colDef)
		{
			if (m_lstMain.Count != 0)
				m_dwTotalMainHeight += m_lstMain.Last().TotalColumnHeight;

			m_lstMain.Add(new HLColumn(m_refDocument, _colDef));
			m_nCurrentColumn = 0;
		}

		internal void AddSegment(HLParagraph _para, LineSegment _seg)
		{
			// Last() throws on an empty list, so AddColumn must be called first.
			HLColumn refColumn = m_lstMain.Last();
			refColumn.AddSegment(m_nCurrentColumn, _para, _seg);
		}

		internal void SetHeader(HLCtrlHeaderFooter _header)
		{
			if (_header == null) return;
			m_lstHead.Clear();

			HLCtrlColumnDefine lastColDef = null;
			int nColLoc = 0;
			int nPara = 0;
			uint nBeforeSegY = 0;

			m_dwHeadHeight = 0;
			// Default group without a column definition, used when the first paragraph does not
			// define columns.
			m_lstHead.Add(new HLColumn(m_refDocument));

			//단 번호
			foreach (HLParagraph currPara in _header.Container.Paragraphs)
			{
				if ((currPara.DivisionType & HLConstant.PARA_DIVISION_COLUMN_DEF) == HLConstant.PARA_DIVISION_COLUMN_DEF)
				{
					// If the very first paragraph defines columns, the default group is dropped so
					// the defined group replaces it.
					if (nPara == 0) m_lstHead.Clear();

					if(m_lstHead.Count != 0)
						m_dwHeadHeight += m_lstHead.Last().TotalColumnHeight;

					lastColDef = currPara.FindControl("cold")[0] as HLCtrlColumnDefine;
					m_lstHead.Add(new HLColumn(m_refDocument, lastColDef));
					nColLoc = 0;
					nBeforeSegY = 0;
				}
				// A column-break paragraph moves to the next column and restarts Y tracking.
				if ((currPara.DivisionType & HLConstant.PARA_DIVISION_COLUMN) == HLConstant.PARA_DIVISION_COLUMN)
				{
					nColLoc++;
					nBeforeSegY = 0;
				}

				foreach (LineSegment lineSeg in currPara.LineSegments)
				{
					// A Y below the previous one means the text wrapped to the top of the next
					// column: for Y values 0, 400, 800 and then 0, the fourth segment goes to
					// column 1.
					if (nBeforeSegY <= lineSeg.Y)
					{
						nBeforeSegY = lineSeg.Y;
					}
					else
					{
						nColLoc++;
						// Once the column count is reached, the paragraph's remaining segments are
						// not placed.
						if (nColLoc >= lastColDef.ColumnCount) break;

						nBeforeSegY = lineSeg.Y;
					}

					m_lstHead.Last().AddSegment(nColLoc, currPara, lineSeg);
				}

				nPara++;
			}
			// Adds the height of the last group, which no later column definition closed.
			m_dwHeadHeight += m_lstHead.Last().TotalColumnHeight;
		}

		/// <summary>
		/// Same column-splitting walk as SetHeader, building the foot groups and FootHeight.
		/// </summary>
		internal void SetFooter(HLCtrlHeaderFooter _footer)
		{
			if (_footer == null) return;

			HLCtrlColumnDefine lastColDef = null;
			int nColLoc = 0;
			int nPara = 0;
			uint nBeforeSegY = 0;

			m_dwFootHeight = 0;
			m_lstFoot.Clear();
			m_lstFoot.Add(new HLColumn(m_refDocument));

			//단 번호
			foreach (HLParagraph currPara in _footer.Container.Paragraphs)
			{
				if ((currPara.DivisionType & HLConstant.PARA_DIVISION_COLUMN_DEF) == HLConstant.PARA_DIVISION_COLUMN_DEF)
				{
					if (nPara == 0) m_lstFoot.Clear();
					if(m_lstFoot.Count != 0)
						m_dwFootHeight += m_lstFoot.Last().TotalColumnHeight;

					lastColDef = currPara.FindControl("cold")[0] as HLCtrlColumnDefine;
					m_lstFoot.Add(new HLColumn(m_refDocument, lastColDef));
					nColLoc = 0;
					nBeforeSegY = 0;
				}
				if ((currPara.DivisionType & HLConstant.PARA_DIVISION_COLUMN) == HLConstant.PARA_DIVISION_COLUMN)
				{
					nColLoc++;
					nBeforeSegY = 0;
				}

				foreach (LineSegment lineSeg in currPara.LineSegments)
				{
					if (nBeforeSegY <= lineSeg.Y)
					{
						nBeforeSegY = lineSeg.Y;
					}
					else
					{
						nColLoc++;
						if (nColLoc >= lastColDef.ColumnCount) break;

						nBeforeSegY = lineSeg.Y;
					}

					m_lstFoot.Last().AddSegment(nColLoc, currPara, lineSeg);
				}

				nPara++;
			}
			m_dwFootHeight += m_lstFoot.Last().TotalColumnHeight;
		}

		internal void AddFootNote(HLCtrlNote _fn)
		{
			// Created on the first footnote. Positions 0 and 2 copy the column definition of the
			// last main group, and position 1 uses a single default group.
			if (m_refFootNote == null)
			{
				switch (m_refSectionDefine.FootNoteShape.FootNotePositionValue)
				{
				case 0:
				case 2:
					m_refFootNote = new HLColumn(m_refDocument, m_lstMain.Last().ColumnDefine);
					break;
				case 1:
					m_refFootNote = new HLColumn(m_refDocument);
					break;
				}
			}

			int nCurrColumn = 0;
			// Target column: the current main column for position 0, the first column for position
			// 1, and the last column for position 2.
			switch (m_refSectionDefine.FootNoteShape.FootNotePositionValue)
			{
			case 0: nCurrColumn = m_nCurrentColumn; break;
			case 1: nCurrColumn = 0; break;
			case 2: nCurrColumn = m_refFootNote.ColumnDefine.ColumnCount - 1; break;
			}

			uint nTopY = 0;
			// The first note in a column starts below the separator's top and bottom margins, for
			// example 3 + 2 = 5. Later notes start below the existing column height plus
			// SpaceMargin.
			if (m_refFootNote.LineCount(nCurrColumn) == 0)
				nTopY = (uint)m_refSectionDefine.FootNoteShape.LineTopMargin +
						(uint)m_refSectionDefine.FootNoteShape.LineBottomMargin;
			else
			{
				uint nColumnHeight = m_refFootNote.ColumnHeight(nCurrColumn);
				int nSpace = m_refFootNote.LineCount(nCurrColumn) > 0 ?
						m_refSectionDefine.FootNoteShape.SpaceMargin : 0;
				nTopY = nColumnHeight + (uint)nSpace;
			}

			foreach (HLParagraph currPara in _fn.Container.Paragraphs)
			{
				foreach (LineSegment ls in currPara.LineSegments)
				{
					// Offsets each segment's Y by nTopY, so the note's relative line positions sit
					// below earlier notes in that column.
					LineSegment lineSegArg = ls;
					lineSegArg.Y = nTopY + ls.Y;
					m_refFootNote.AddSegment(nCurrColumn, currPara, lineSegArg);
				}
			}
		}

		public void ContentsFinalize()
		{
			// 마지막 n 단
			if (m_lstMain.Count != 0)
				m_dwTotalMainHeight += m_lstMain.Last().TotalColumnHeight;

			// 각 단 수에 맞게 추가해줌
			if (m_refFootNote != null)
			{
				switch (m_refSectionDefine.FootNoteShape.FootNotePositionValue)
				{
				case 0: // 각주가 단 아래에
				case 2: // 문서 끝에 모아서
					{
						// Positions 0 and 2: each footnote column's lines move into the same
						// column of the last main group.
						for (int i = 0; i < m_refFootNote.ColumnDefine.ColumnCount; ++i)
						{
							uint nNumTextHeight = 0;
							if (m_refSectionDefine.FootNoteShape.IsNumberBesideText)
							{
								// The notes start right under that column's text; otherwise they
								// are bottom-aligned, so MainHeight 1000 with 150 of notes starts
								// them at 850.
								nNumTextHeight = m_lstMain.Last().ColumnHeight(i);
							}
							else
							{
								// 본문 높이와 각주 간격, 실제 높이
								nNumTextHeight = m_refSectionDefine.PageDefine.MainHeight - m_refFootNote.ColumnHeightWithSpacing(i);
							}

							foreach (HLColumn.CLineSegment cls in m_refFootNote[i])
							{
								HLColumn.CLineSegment clsArg = cls;
								LineSegment lsArg = clsArg.Segment;
								lsArg.Y = nNumTextHeight + clsArg.Segment.Y;
								m_lstMain.Last().AddSegment(i, clsArg.Paragraph, lsArg);
							}
						}
						break;
					}
				case 1: // 각주가 문서 끝에 앞 문서에 이어서
					{
						// Position 1: the whole footnote group is placed either after all main
						// text or bottom-aligned on the page.
						if (m_refSectionDefine.FootNoteShape.IsNumberBesideText)
							m_refFootNote.Y = m_dwTotalMainHeight;
						else
						{
							HLCtrlSectionDefine.PageDef pageDef = m_refSectionDefine.PageDefine;
							m_refFootNote.Y = pageDef.MainHeight - m_refFootNote.TotalColumnHeight; 
						}
						// Appended after the total was updated, so MainHeight does not include the
						// footnote group.
						m_lstMain.Add(m_refFootNote);
						break;
					}
				}
			}
		}
	}
} // using HwpLib
