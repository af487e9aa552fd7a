/*
 * Builds a table from its control record: it pops the TABLE child to read size, margins, row
 * heights, border/fill and attribute bits. It then pops each cell's LIST_HEADER with its paragraph
 * records and places the cell in a row-by-column grid. Positions covered by a span get copies
 * marked IsMerged, so Cells and MakeHTML can skip them. GetCell, GetRow and GetColumn read the
 * grid by index and return null for an out-of-range index.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MelvoVik.HWP
{
	/// <summary>
	/// 표 개체 정보를 담는 클래스
	/// </summary>
	public class TableComponent : Component
	{
		public const string ID = "tbl ";
		public string TableDivision { get; private set; }		
		public bool IsLabelRepeat { get; private set; }		// 제목줄 자동 반복
		public ushort RowCount { get; private set; }			// 행 수
		public ushort ColumnCount { get; private set; }		// 열 수
		public ushort CellSpacing { get; private set; }		// 셀 간격
		public string InnerLeftMargin { get; private set; }	// 셀 안쪽 여백 왼쪽
		public string InnerRightMargin { get; private set; }	// 셀 안쪽 여백 오른쪽
		public string InnerTopMargin { get; private set; }	// 셀 안쪽 여백 위쪽
		public string InnerBottomMargin { get; private set; }	// 셀 안쪽 여백 아래쪽
		public ushort[] RowSize { get; private set; }			// 행 별 길이
		public BorderFill BorderFill { get; private set; }		// 테두리/배경
		public ListHeader[][] CellTable { get; private set; }	// 테이블을 이루는 셀(ListHeader 타입)들의 배열

		/// <summary>
		/// Yields only non-merged entries, row by row and left to right, so each spanned cell
		/// appears once at its top-left position.
		/// </summary>
		public IEnumerable<ListHeader> Cells
		{
			get
			{
				int i, j;

				for (i = 0; i < RowCount; i++)
				{
					for (j = 0; j < ColumnCount; j++)
					{
						ListHeader li = CellTable[i][j];

						if (!li.IsMerged)
							yield return li;
					}
				}
			}
		}

		public TableComponent(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			if (_record.Count == 0)
				throw new HWPInvalidOperationException("표 개체지만 표에 대한 정보가 없습니다.");

			// Pop consumes children in order, so the TABLE record must come first and the loop
			// below sees only cell records.
			HwpRecord record = _record.Pop();
			if (record.ID != TagID.HWPTAG_TABLE)
				throw new HWPInvalidTagException(TagID.HWPTAG_TABLE, record.ID);

			MemoryStream m = new MemoryStream(record.Data);
			using (BinaryReader r = new BinaryReader(m))
			{
				uint attr1 = r.ReadUInt32();
				RowCount = r.ReadUInt16();
				ColumnCount = r.ReadUInt16();
				CellSpacing = r.ReadUInt16();
				InnerLeftMargin = Constants.PointTomm(r.ReadUInt16(), 2);
				InnerRightMargin = Constants.PointTomm(r.ReadUInt16(), 2);
				InnerTopMargin = Constants.PointTomm(r.ReadUInt16(), 2);
				InnerBottomMargin = Constants.PointTomm(r.ReadUInt16(), 2);

				RowSize = new ushort[RowCount];
				for (int i = 0; i < RowCount; i++)
					RowSize[i] = r.ReadUInt16();

				ushort borderFillID = r.ReadUInt16();
				// The stored ID is one-based: ID 1 reads index 0 of the document's border/fill
				// list.
				BorderFill = _doc.Information.GetBorderFill(borderFillID - 1);

				// 속성 분석 =================================================
				TableDivision = Constants.TABLE_DIVISION[attr1 & 0x00000003];
				// Bits 0-1 of the attribute select the division text, and bit 2 (0x4) marks the
				// header row as repeated.
				IsLabelRepeat = (attr1 & 0x00000004) == 0x00000004;
			}

			// 표 파싱 =======================================================
			CellTable = new ListHeader[RowCount][];
			for (int i = 0; i < RowCount; i++)
				CellTable[i] = new ListHeader[ColumnCount];

			// Each cell is a LIST_HEADER followed by exactly ParagraphCount paragraph records,
			// which are popped into it before the next cell is read.
			while (_record.Count > 0)
			{
				HwpRecord record1 = _record.Pop();

				if (record1.ID != TagID.HWPTAG_LIST_HEADER)
					throw new HWPInvalidTagException(TagID.HWPTAG_LIST_HEADER, record1.ID);

				ListHeader li = new ListHeader(_doc, _version, record1, ListHeader.ContainerType.Cell);

				for (int j = 0; j < li.ParagraphCount; j++)
					li.Add(_doc, _version, _record.Pop());

				// Cells placed outside RowCount by ColumnCount are rejected rather than written
				// past the grid.
				if (li.Row < 0 || li.Row >= RowCount || li.Column < 0 || li.Column >= ColumnCount)
					throw new HWPInvalidOperationException("셀 위치가 표의 범위를 벗어났습니다.");

				CellTable[li.Row][li.Column] = li;
				// For example, a cell at (0,0) with ColumnSpan 3 and RowSpan 2 in a 4-column table
				// fills (0,1) and (0,2) here, and (1,0) to (1,2) below; spans past the last row or
				// column are clipped.
				for (int j = 1; j < li.ColumnSpan && li.Column + j < ColumnCount; j++)
				{
					CellTable[li.Row][li.Column + j] = new ListHeader(li);
					CellTable[li.Row][li.Column + j].IsMerged = true;
				}
				for (int j = 1; j < li.RowSpan && li.Row + j < RowCount; j++)
				{
					for (int k = 0; k < li.ColumnSpan && li.Column + k < ColumnCount; k++)
					{
						CellTable[li.Row + j][li.Column + k] = new ListHeader(li);
						CellTable[li.Row + j][li.Column + k].IsMerged = true;
					}
				}
			}
		}

		public ListHeader GetCell(int _row, int _col)
		{
			if (_row < 0 || _row >= RowCount)
				return null;

			if (_col < 0 || _col >= ColumnCount)
				return null;

			return CellTable[_row][_col];
		}

		public string GetRow(int _row)
		{
			if (_row < 0 || _row >= RowCount)
				return null;

			StringBuilder sb = new StringBuilder();
			foreach (ListHeader cell in CellTable[_row])
			{
				// Every slot, merged copies included, contributes its Text, joined by commas;
				// GetColumn joins with newlines instead.
				sb.Append(cell.Text + ",");
			}
			if (sb.Length > 0)
				sb.Remove(sb.Length - 1, 1);

			return sb.ToString();
		}

		public string GetColumn(int _col)
		{
			if (_col < 0 || _col >= ColumnCount)
				return null;

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < RowCount; ++i)
			{
				ListHeader list = CellTable[i][_col];
				sb.Append(list.Text + "\n");
			}
			if (sb.Length > 0)
				sb.Remove(sb.Length - 1, 1);

			return sb.ToString();
		}

		public string MakeHTML(string _class)
		{
			Dictionary<string, string> AlignDic = new Dictionary<string, string>()
			{
				{ "양쪽 정렬", "justify" },
				{ "왼쪽 정렬", "left" },
				{ "오른쪽 정렬", "right" },
				{ "가운데 정렬", "center" }
			};

			StringBuilder sb = new StringBuilder();
			sb.Append(string.Format("<table class=\"{0}\">", _class));
			for (int i = 0; i < RowCount; ++i)
			{
				sb.Append("<tr>");
				for (int j = 0; j < ColumnCount; ++j)
				{
					ListHeader list = GetCell(i, j);

					// Merged slots are skipped because the origin cell's rowspan and colspan
					// already cover them.
					if (list.IsMerged)
						continue;
					string align = list.ParagraphFormat.HorizontalAlign;
					// Only four alignments map to a CSS class; any other alignment text gives the
					// cell no class attribute.
					string alginStr = AlignDic.ContainsKey(align) ?
						string.Format(" class=\"{0}\"", AlignDic[align]) : string.Empty;
					string rowSpan = list.RowSpan > 1 ? string.Format(" rowspan=\"{0}\"", list.RowSpan) : string.Empty;
					string colSpan = list.ColumnSpan > 1 ? string.Format(" colspan=\"{0}\"", list.ColumnSpan) : string.Empty;

					// Cell text is HTML-encoded, so characters such as < and & appear as text.
					sb.Append(string.Format("<td{0}{1}{2}>{3}</td>", alginStr, rowSpan, colSpan, System.Net.WebUtility.HtmlEncode(list.Text)));
				}
				sb.Append("</tr>");
			}
			sb.Append("</table>");
			return sb.ToString();
		}

		public override string ToString()
		{
			return "[표]";
		}
	}
}
