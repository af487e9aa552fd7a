/*
 * Builds a table from a control record whose child records are consumed in order with Pop. The
 * first is the table record with sizes, margins, row heights, a border fill and property bits;
 * then each cell comes as a list header followed by its paragraph records. Cells go into a
 * row-by-column grid in which the slots covered by a span hold copies marked IsMerged. The
 * accessors and MakeHTML read that grid to give cells, row or column text, or an HTML table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP {
    public class TableComponent : Component {
        public TableComponent(Document _doc, uint _version, HwpRecord _record)
            : base(_doc, _version, _record) {
            if (_record.Count == 0) throw new HWPInvalidOperationException("표 개체지만 표에 대한 정보가 없습니다.");

            // Pop consumes records from the parent, so the loop below sees only the cell records
            // that follow the table record.
            HwpRecord childRecord = _record.Pop();
            if (childRecord.ID != TagID.HWPTAG_TABLE) throw new HWPInvalidTagException(TagID.HWPTAG_TABLE, childRecord.ID);

            System.IO.MemoryStream ms = new System.IO.MemoryStream(childRecord.Data);
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(ms)) {
                uint dwProperties = br.ReadUInt32();
                RowCount = br.ReadUInt16();
                ColumnCount = br.ReadUInt16();
                CellSpacing = br.ReadUInt16();
                InnerLeftMargin = Constants.PointTomm((ushort)br.ReadUInt16(), 2);
                InnerRightMargin = Constants.PointTomm(br.ReadUInt16(), 2);
                InnerTopMargin = Constants.PointTomm(br.ReadUInt16(), 2);
                InnerBottomMargin = Constants.PointTomm(br.ReadUInt16(), 2);

                RowSize = new ushort[RowCount];
                for (int i = 0; i < RowCount; i++) RowSize[i] = br.ReadUInt16();
                // The stored border-fill ID is treated as 1-based, hence the minus one when
                // indexing the document's border fills.
                ushort borderFillID = br.ReadUInt16();
                BorderFill = _doc.Information.GetBorderFill(borderFillID - 1);

                // Bits 0–1 of the property word index the table-division labels and bit 2 turns
                // label repetition on; e.g. 0x05 gives index 1 with repetition on.
                TableDivision = Constants.TABLE_DIVISION[(dwProperties >> 0) & 0x03];
                IsLabelRepeat = ((dwProperties >> 2) & 0x01) == 0x01;
            }

            CellTable = new ListHeader[RowCount][];
            for (int i = 0; i < RowCount; i++)
                CellTable[i] = new ListHeader[ColumnCount];

            while (_record.Count > 0) {
                HwpRecord record = _record.Pop();
                if (record.ID != TagID.HWPTAG_LIST_HEADER) throw new HWPInvalidTagException(TagID.HWPTAG_LIST_HEADER, record.ID);

                ListHeader cell = new ListHeader(_doc, _version, record, ListHeader.ContainerType.Cell);
                // Each list header is followed directly by its ParagraphCount paragraph records,
                // which must be popped before the next header is read.
                for (int i = 0; i < cell.ParagraphCount; i++) cell.Add(_doc, _version, _record.Pop());

                if (cell.Row < 0 || cell.Row >= RowCount || cell.Column < 0 || cell.Column >= ColumnCount)
                    throw new HWPInvalidOperationException("셀 위치가 표의 범위를 벗어났습니다.");

                CellTable[cell.Row][cell.Column] = cell;
                // Span slots are clipped at the table edge; e.g. a cell at (0,0) with RowSpan 2
                // and ColumnSpan 2 fills (0,1) here and (1,0) and (1,1) below with merged copies.
                for (int i = 1; i < cell.ColumnSpan && cell.Column + i < ColumnCount; i++) {
                    CellTable[cell.Row][cell.Column + i] = new ListHeader(cell);
                    CellTable[cell.Row][cell.Column + i].IsMerged = true;
                }
                for (int i = 1; i < cell.RowSpan && cell.Row + i < RowCount; i++) {
                    for (int j = 0; j < cell.ColumnSpan && cell.Column + j < ColumnCount; j++) {
                        CellTable[cell.Row + i][cell.Column + j] = new ListHeader(cell);
                        CellTable[cell.Row + i][cell.Column + j].IsMerged = true;
                    }
                }
            }
        }

        public const string ID = "tbl ";

        public string TableDivision { get; private set; }
        public bool IsLabelRepeat { get; private set; }
        public ushort RowCount { get; private set; }
        public ushort ColumnCount { get; private set; }
        public ushort CellSpacing { get; private set; }
        public string InnerLeftMargin { get; private set; }
        public string InnerRightMargin { get; private set; }
        public string InnerTopMargin { get; private set; }
        public string InnerBottomMargin { get; private set; }
        public ushort[] RowSize { get; private set; }
        public BorderFill BorderFill { get; private set; }
        public ListHeader[][] CellTable { get; private set; }

        /// <summary>
        /// Yields only anchor cells, row by row, and relies on every slot having been filled in the
        /// constructor.
        /// </summary>
        public IEnumerable<ListHeader> Cells {
            get {
                for (int i = 0; i < RowCount; i++) {
                    for (int j = 0; j < ColumnCount; j++) {
                        ListHeader cell = CellTable[i][j];
                        if (!cell.IsMerged) yield return cell;
                    }
                }
            }
        }

        public ListHeader GetCell(int _row, int _col) {
            // Returns null for an out-of-range row or column; otherwise it returns the slot, which
            // may be a merged copy.
            return _row < 0 || _row >= RowCount ? null : _col < 0 || _col >= ColumnCount ? null : CellTable[_row][_col];
        }

        /// <summary>
        /// Joins every slot of the row with commas, merged copies included, and returns null for an
        /// out-of-range row.
        /// </summary>
        public String GetRow(int _row) {
            if (_row < 0 || _row >= RowCount) return null;

            StringBuilder result = new StringBuilder();
            foreach (ListHeader cell in CellTable[_row]) {
                result.Append(cell.Text + ",");
            }
            if (result.Length > 0) result.Remove(result.Length - 1, 1);

            return result.ToString();
        }

        /// <summary>
        /// Works like GetRow down a single column, joining with newlines.
        /// </summary>
        public String GetColumn(int _col) {
            if (_col < 0 || _col >= ColumnCount) return null;

            StringBuilder result = new StringBuilder();

            for (int i = 0; i < RowCount; i++) {
                ListHeader cell = CellTable[i][_col];
                result.Append(cell.Text + "\n");
            }
            if (result.Length > 0) result.Remove(result.Length - 1, 1);

            return result.ToString();
        }

        public String MakeHTML(String _class) {
            // Only these four alignment labels map to CSS classes; any other label gives the cell
            // no class attribute.
            Dictionary<String, String> styleDict = new Dictionary<string, string>() {
				{ "양쪽 정렬" , "justify" },
				{ "왼쪽 정렬" , "left" },
				{ "오른쪽 정렬" , "right" },
				{ "가운데 정렬" , "center" }
			};

            StringBuilder result = new StringBuilder();

            result.Append(String.Format("<table class=\"{0}\">", _class));
            for (int r = 0; r < this.RowCount; r++) {
                result.Append("<tr>");

                for (int c = 0; c < this.ColumnCount; c++) {
                    ListHeader lh = this.GetCell(r, c);

                    // Merged copies are skipped because the anchor cell's rowspan and colspan
                    // already cover them; e.g. a 2x2 table whose (0,0) cell spans two columns
                    // yields one td in the first row and two in the second.
                    if (lh.IsMerged) continue;

                    String style = lh.ParagraphFormat.HorizontalAlign;
                    String styleString = styleDict.ContainsKey(style) ? String.Format(" class=\"{0}\"", styleDict[style]) : String.Empty;

                    String rowspanString = lh.RowSpan > 1 ? String.Format(" rowspan=\"{0}\"", lh.RowSpan) : String.Empty;
                    String colspanString = lh.ColumnSpan > 1 ? String.Format(" colspan=\"{0}\"", lh.ColumnSpan) : String.Empty;

                    // Cell text is HTML-encoded before it is inserted.
                    result.Append(String.Format("<td{0}{1}{2}>{3}</td>", styleString, rowspanString, colspanString, System.Net.WebUtility.HtmlEncode(lh.Text)));
                }

                result.Append("</tr>");
            }
            result.Append("</table>");

            return result.ToString();
        }

        public override string ToString() { return "[표]"; }
    }
}
