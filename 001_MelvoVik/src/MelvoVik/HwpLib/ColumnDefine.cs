/*
 * Builds a column-layout description, either from fixed defaults or by decoding a
 * column-definition record into millimetre strings and lookup labels. The parsing constructor
 * reads one property word whose bits give the type, count, direction and equal-width flag. That
 * flag decides whether per-column width and gap pairs follow, or whether every gap copies the
 * common gap. A separator line shape, width and colour close the record.
 */
namespace MelvoVik.HwpLib
{
    public class ColumnDefine : Control
    {
        public const string ID = "cold";

        public string ColumnType { get; private set; }

        public int ColumnCount { get; private set; }

        public string ColumnDirection { get; private set; }

        public bool IsColumnWidthEqual { get; private set; }

        public string CommonColumnSpace { get; private set; }

        public string[] ColumnSpace { get; private set; }

        public string[] ColumnWidth { get; private set; }

        public string LineShape { get; private set; }

        public string LineWidth { get; private set; }

        public string LineColor { get; private set; }

        /// <summary>
        /// Defaults describe one column: the first entry of each lookup table, empty width and gap
        /// strings, and colour 0.
        /// </summary>
        public ColumnDefine() : base(ID)
        {
            /* 단 정의 초기 설정 */
            ColumnType = Constants.COLUMN_TYPE[0];
            ColumnCount = 1;
            ColumnDirection = Constants.COLUMN_DIRECTION[0];
            IsColumnWidthEqual = true;
            ColumnWidth = new string[1];
            ColumnWidth[0] = string.Empty;
            ColumnSpace = new string[1];
            ColumnSpace[0] = string.Empty;
            CommonColumnSpace = string.Empty;

            LineShape = Constants.COMMON_LINE_SHAPE[0];
            LineWidth = Constants.COMMON_LINE_WIDTH[0];
            LineColor = 0u.ToColorString();
        }

        public ColumnDefine(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            // Reading starts 4 bytes into the record data, so the property word is the first field
            // after those bytes.
            using (var ms = new System.IO.MemoryStream(_record.Data, 4, _record.Data.Length - 4))
            using (var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode))
            {
                /* 단 정의의 속성 파싱 */
                ushort property = br.ReadUInt16();
                // Bits 0-1 hold the type, 2-9 the count, 10-11 the direction and bit 12 the
                // equal-width flag. Example: 0x100A gives type 2, count 2, direction 0 and equal
                // widths. Any index past the end of its table becomes "Unknown".
                int columnType = property & 3;
                this.ColumnType = Constants.COLUMN_TYPE.Length <= columnType ? "Unknown" : Constants.COLUMN_TYPE[columnType];
                this.ColumnCount = (property >> 2) & 255;
                int columnDirection = (property >> 10) & 3;
                this.ColumnDirection = Constants.COLUMN_DIRECTION.Length <= columnDirection ? "Unknown" : Constants.COLUMN_DIRECTION[columnDirection];
                this.IsColumnWidthEqual = ((property & 1 << 12) == 1 << 12);
                this.CommonColumnSpace = Constants.PointTomm(br.ReadInt16(), 1);
                this.ColumnWidth = new string[ColumnCount];
                // Gaps sit between columns, so there is one fewer gap than columns; Max keeps a
                // count of 0 from giving a negative length.
                this.ColumnSpace = new string[System.Math.Max(ColumnCount - 1, 0)];
                if (!((property & 1 << 12) == 1 << 12))
                {
                    // The per-column layout stores a width and then a gap for each column but the
                    // last, then the last width alone. Each raw value is multiplied by
                    // 1.4709838585703305 and floored before conversion, so a raw 1000 becomes
                    // 1470.
                    for (int i = 0; i < ColumnCount - 1; i++)
                    {
                        this.ColumnWidth[i] = Constants.PointTomm((ushort)System.Math.Floor(br.ReadUInt16() * 1.4709838585703305), 1);
                        this.ColumnSpace[i] = Constants.PointTomm((ushort)System.Math.Floor(br.ReadUInt16() * 1.4709838585703305), 1);
                    }
                    /* 마지막 단 너비 */
                    if (ColumnCount > 0)
                        this.ColumnWidth[ColumnCount - 1] = Constants.PointTomm((ushort)System.Math.Floor(br.ReadUInt16() * 1.4709838585703305), 1);
                }
                else
                {
                    // With equal widths the ColumnWidth entries stay null, and only the gaps are
                    // filled.
                    for (int i = 0; i < ColumnCount - 1; i++)
                    {
                        this.ColumnSpace[i] = this.CommonColumnSpace;
                    }
                }

                /* 단 구분선의 종류, 굵기, 색상 */
                ushort lineproperty = br.ReadUInt16();
                int lineShape = br.ReadByte();
                this.LineShape = Constants.COMMON_LINE_SHAPE.Length <= lineShape ? "Unknown" : Constants.COMMON_LINE_SHAPE[lineShape];
                int lineWidth = br.ReadByte();
                this.LineWidth = Constants.COMMON_LINE_WIDTH.Length <= lineWidth ? "Unknown" : Constants.COMMON_LINE_WIDTH[lineWidth];
                this.LineColor = br.ReadUInt32().ToColorString();
            }
        }

        public override string ToString() { return "[단 정의]"; }
    }
}
