/*
 * Builds a table from its control record's children. The first child must be HWPTAG_TABLE, holding
 * the table's properties, row heights and border fill reference, and every remaining run of
 * children is a LIST_HEADER cell followed by its paragraph records. Cells are placed into a
 * RowCount by ColumnCount grid at their stored row and column, and slots covered by a span are
 * filled with copies flagged IsMerged. GetCell, GetRow, GetColumn, Cells and MakeHTML all read
 * that grid, and Cells and MakeHTML skip the merged copies.
 */
using System.IO;
using System.Collections.Generic;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 표 개체를 DB화한 객체
    /// </summary>
    public class TableComponent : Component
    {
        public new const string ID = "tbl ";

        /// <summary>
        /// 나누기
        /// </summary>
        public string TableDivision { get; private set; }

        /// <summary>
        /// 표 안 줄 나눔 방지
        /// </summary>
        public bool IsLabelRepeat { get; private set; }

        /// <summary>
        /// 행
        /// </summary>
        public ushort RowCount { get; private set; }

        /// <summary>
        /// 열
        /// </summary>
        public ushort ColumnCount { get; private set; }

        /// <summary>
        /// 셀 사이 간격
        /// </summary>
        public ushort CellSpacing { get; private set; }

        /// <summary>
        /// 셀 안 왼쪽 여백
        /// </summary>
        public string InnerLeftMargin { get; private set; }

        /// <summary>
        /// 셀 안 오른쪽 여백
        /// </summary>
        public string InnerRightMargin { get; private set; }

        /// <summary>
        /// 셀 안 위쪽 여백
        /// </summary>
        public string InnerTopMargin { get; private set; }

        /// <summary>
        /// 셀 안 아래 여백
        /// </summary>
        public string InnerBottomMargin { get; private set; }

        /// <summary>
        /// 행 크기 리스트
        /// </summary>
        public ushort[] RowSize { get; private set; } //열 크기는 Cell.Width에 정의됨

        /// <summary>
        /// 테두리/배경 인덱스
        /// </summary>
        public BorderFill BorderFill { get; private set; }

        /// <summary>
        /// 셀 테이블
        /// </summary>
        public ListHeader[][] CellTable { get; private set; }

        public TableComponent(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            if (_record.Count == 0)
                throw new HWPInvalidOperationException("표 개체지만 표에 대한 정보가 없습니다.");

            // The table record is popped, so the loop below sees only cell records and their
            // paragraphs.
            HwpRecord record = _record.Pop();
            if (record.ID != TagID.HWPTAG_TABLE)
                throw new HWPInvalidTagException(TagID.HWPTAG_TABLE, record.ID);

            using (MemoryStream stream = new MemoryStream(record.Data))
            using (BinaryReader reader = new BinaryReader(stream, System.Text.Encoding.Unicode))
            {
                uint property = reader.ReadUInt32();

                RowCount = reader.ReadUInt16();
                ColumnCount = reader.ReadUInt16();
                CellSpacing = reader.ReadUInt16();

                // Each margin is converted by Constants.PointTomm with 2 as its second argument
                // and kept as text.
                InnerLeftMargin = Constants.PointTomm(reader.ReadUInt16(), 2);
                InnerRightMargin = Constants.PointTomm(reader.ReadUInt16(), 2);
                InnerTopMargin = Constants.PointTomm(reader.ReadUInt16(), 2);
                InnerBottomMargin = Constants.PointTomm(reader.ReadUInt16(), 2);

                RowSize = new ushort[RowCount];
                for (int i = 0; i < RowCount; ++i)
                    RowSize[i] = reader.ReadUInt16();

                ushort borderFillID = reader.ReadUInt16();
                // The stored border fill ID is shifted down by one before lookup, so ID 1 fetches
                // meta item 0.
                BorderFill = context.GetMeta<BorderFill>(borderFillID - 1); //ITEM_BORDER_FILL

                // The low two property bits select the division text and bit 2 sets IsLabelRepeat,
                // all taken from the word read first.
                TableDivision = Constants.TABLE_DIVISION[property & 0x03];
                IsLabelRepeat = (property & 0x04) == 0x04;
            }

            // Cell positions plus their spans must stay within RowCount by ColumnCount, or
            // indexing the grid throws.
            CellTable = new ListHeader[RowCount][];
            for (int i = 0; i < RowCount; i++)
                CellTable[i] = new ListHeader[ColumnCount];

            // Each cell is a LIST_HEADER followed by exactly ParagraphCount paragraph records; any
            // other tag where a cell is expected stops parsing with HWPInvalidTagException.
            while (_record.Count > 0)
            {
                var cell = _record.Pop();
                if (cell.ID != TagID.HWPTAG_LIST_HEADER)
                    throw new HWPInvalidTagException(TagID.HWPTAG_LIST_HEADER, cell.ID);

                var listheader = new ListHeader(context, cell, ListHeader.ContainerType.Cell);
                for (int i = 0; i < listheader.ParagraphCount; i++)
                {
                    listheader.Add(context, _record.Pop());
                }
                // A later cell at the same position replaces an earlier one, including a merged
                // copy.
                CellTable[listheader.Row][listheader.Column] = listheader;

                // For a cell at row 0, column 0 with ColumnSpan 2 and RowSpan 2, the first loop
                // fills (0,1) and the second fills (1,0) and (1,1) with merged copies, leaving the
                // original only at (0,0).
                for (int i = 1; i < listheader.ColumnSpan; ++i)
                {
                    CellTable[listheader.Row][listheader.Column + i] = new ListHeader(listheader);
                    CellTable[listheader.Row][listheader.Column + i].IsMerged = true;
                }
                for (int i = 1; i < listheader.RowSpan; ++i)
                {
                    for (int j = 0; j < listheader.ColumnSpan; ++j)
                    {
                        CellTable[listheader.Row + i][listheader.Column + j] = new ListHeader(listheader);
                        CellTable[listheader.Row + i][listheader.Column + j].IsMerged = true;
                    }
                }
            }
        }

        /// <summary>
        /// 표에서 셀을 가져옴.
        /// </summary>
        /// <param name="_row">행 인덱스</param>
        /// <param name="_col">열 인덱스</param>
        /// <returns>지정한 인덱스에 있는 셀</returns>
        public ListHeader GetCell(int _row, int _col)
        {
            // Out-of-range indexes give null instead of throwing, and a slot that no cell record
            // reached is also null.
            if (_row < 0 || _row >= RowCount) return null;
            if (_col < 0 || _col >= ColumnCount) return null;

            return CellTable[_row][_col];
        }

        /// <summary>
        /// 표에서 행을 가져옴.
        /// </summary>
        /// <param name="_row">행 인덱스</param>
        /// <returns>지정한 행에 있는 셀의 문자열</returns>
        public string GetRow(int _row)
        {
            // Joins every slot in the row with commas, merged copies included, so texts "a", "b"
            // and "c" give "a,b,c". The trailing comma is removed, and a row with no columns
            // yields an empty string.
            if (_row < 0 || _row >= RowCount) return null;

            System.Text.StringBuilder cellTextBuilder = new System.Text.StringBuilder();
            foreach (var cell in CellTable[_row])
            {
                cellTextBuilder.Append(cell.Text + ",");
            }
            if (cellTextBuilder.Length > 0)
                cellTextBuilder.Remove(cellTextBuilder.Length - 1, 1);

            return cellTextBuilder.ToString();
        }

        /// <summary>
        /// 표에서 열을 가져옴.
        /// </summary>
        /// <param name="_col">열 인덱스</param>
        /// <returns>지정한 열에 있는 셀의 문자열</returns>
        public string GetColumn(int _col)
        {
            // Works like GetRow but down a column, joining with newlines; with no rows it returns
            // an empty string.
            if (_col < 0 || _col >= ColumnCount) return null;

            System.Text.StringBuilder cellTextBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < RowCount; i++)
            {
                var cell = CellTable[i][_col];
                cellTextBuilder.Append(cell.Text + "\n");
            }
            if (cellTextBuilder.Length > 0)
                cellTextBuilder.Remove(cellTextBuilder.Length - 1, 1);

            return cellTextBuilder.ToString();
        }

        public string MakeHTML(string _class)
        {
            // Maps the alignment names returned by ParagraphFormat.HorizontalAlign to CSS class
            // names; unknown names get no class attribute.
            Dictionary<string, string> dicAlign = new Dictionary<string, string>()
            { { "양쪽 정렬", "justify" } , { "왼쪽 정렬", "left" }, { "오른쪽 정렬", "right" }, { "가운데 정렬", "center" } };

            System.Text.StringBuilder stb = new System.Text.StringBuilder();
            stb.Append(string.Format("<table class=\"{0}\">", _class));
            for (int y = 0; y < RowCount; y++)
            {
                stb.Append("<tr>");
                for (int x = 0; x < ColumnCount; x++)
                {
                    var cell = GetCell(y, x);
                    // Merged copies are skipped because the original cell's rowspan and colspan
                    // already cover them in HTML, so a 2-by-2 span emits one td with rowspan="2"
                    // colspan="2".
                    if (cell.IsMerged) continue;

                    string hAlign = cell.ParagraphFormat.HorizontalAlign;
                    string hClass = dicAlign.ContainsKey(hAlign) ? string.Format(" class=\"{0}\"", dicAlign[hAlign]) : string.Empty;

                    string rowSpan = cell.RowSpan > 1 ? string.Format(" rowspan=\"{0}\"", cell.RowSpan) : string.Empty;
                    string colSpan = cell.ColumnSpan > 1 ? string.Format(" colspan=\"{0}\"", cell.ColumnSpan) : string.Empty;
                    // Cell text is HTML-encoded, so "<" in a cell appears as "&lt;".
                    stb.Append(string.Format("<td{0}{1}{2}>{3}</td>", hClass, rowSpan, colSpan, System.Net.WebUtility.HtmlEncode(cell.Text)));
                }
                stb.Append("</tr>");
            }
            stb.Append("</table>");

            return stb.ToString();
        }

        public override string ToString()
        {
            return "[표]";
        }

        /// <summary>
        /// Lazily yields each non-merged cell once, in row-major order.
        /// </summary>
        public IEnumerable<ListHeader> Cells
        {
            get
            {
                for (int i = 0; i < RowCount; i++)
                {
                    for (int j = 0; j < ColumnCount; j++)
                    {
                        var cell = CellTable[i][j];
                        if (cell.IsMerged) continue;
                        yield return cell;
                    }
                }
            }
        }
    }
}
