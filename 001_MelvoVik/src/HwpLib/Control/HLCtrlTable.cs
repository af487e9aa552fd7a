/*
 * Builds a table control from the object's child records. The first child must be the table
 * record, which supplies the property word, dimensions, cell spacing, inner margins, one height
 * per row and a border fill ID. Every later child must be a cell list header followed by its
 * paragraph records. Each cell header is stored at every grid position it spans, so GetCell
 * returns the same header for all slots of a merged cell.
 */
using System.IO;
using HwpLib.HWP;

namespace HwpLib.Control
{
    public class HLCtrlTable : HLCtrlObject
    {
        #region Members
        protected uint m_dwTableProperty;
        protected ushort m_wRowCount;
        protected ushort m_wColumnCount;
        protected ushort m_wCellSpacing;
        protected ushort m_wInnerLeftMargin;
        protected ushort m_wInnerRightMargin;
        protected ushort m_wInnerTopMargin;
        protected ushort m_wInnerBottomMargin;
        protected ushort[] m_lstRowSize;
        protected ushort m_wBorderFillID;
        /// <summary>
        /// Jagged grid indexed [row][column]; slots that no cell header covers stay null.
        /// </summary>
        protected HLListHeader[][] m_lstCell;
        #endregion

        #region Properties
        public string TableDivision
        {
            // The low two bits index the division table; bit 2 (value 4) is the repeat flag that
            // IsLabelRepeat reads.
            get { return HLConstant.TABLE_DIVISION[(int)m_dwTableProperty & 0x03]; }
        }
        public bool IsLabelRepeat
        {
            get { return (m_dwTableProperty & 0x04) == 4; }
        }
        public ushort RowCount
        {
            get { return m_wRowCount; }
        }
        public ushort ColumnCount
        {
            get { return m_wColumnCount; }
        }
        public ushort CellSpacing
        {
            get { return m_wCellSpacing; }
        }
        public ushort CellInnerLeftMargin
        {
            get { return m_wInnerLeftMargin; }
        }
        public ushort CellInnerRightMargin
        {
            get { return m_wInnerRightMargin; }
        }
        public ushort CellInnerTopMargin
        {
            get { return m_wInnerTopMargin; }
        }
        public ushort CellInnerBottomMargin
        {
            get { return m_wInnerBottomMargin; }
        }
        public ushort[] RowSize
        {
            get { return m_lstRowSize; }
        }
        public ushort BorderFillID
        {
            get { return m_wBorderFillID; }
        }
        #endregion

        #region Constructor
        public HLCtrlTable(HLParagraph _para, HwpRecord _record)
            : base(_para, _record)
        {
            // A table needs at least its table record among the children; a missing or empty child
            // list is rejected with an operation exception.
            if (m_lstChildren == null || m_lstChildren.Length == 0)
                throw new HLInvalidOperationException("표 개체지만 표에 대한 정보가 없습니다.");

            HwpRecord record = m_lstChildren[0];
            if (record.ID != TagID.HWPTAG_TABLE) throw new HLInvalidTagException(TagID.HWPTAG_TABLE, record.ID);

            MemoryStream stream = new MemoryStream(record.Data);
            BinaryReader reader = new BinaryReader(stream);

            m_dwTableProperty = reader.ReadUInt32();
            m_wRowCount = reader.ReadUInt16();
            m_wColumnCount = reader.ReadUInt16();
            m_wCellSpacing = reader.ReadUInt16();
            m_wInnerLeftMargin = reader.ReadUInt16();
            m_wInnerRightMargin = reader.ReadUInt16();
            m_wInnerTopMargin = reader.ReadUInt16();
            m_wInnerBottomMargin = reader.ReadUInt16();
            m_lstRowSize = new ushort[m_wRowCount];
            for (int i = 0; i < m_wRowCount; i++)
                m_lstRowSize[i] = reader.ReadUInt16();
            m_wBorderFillID = reader.ReadUInt16();
            m_lstCell = new HLListHeader[m_wRowCount][];
            for (int r = 0; r < m_wRowCount; r++)
                m_lstCell[r] = new HLListHeader[m_wColumnCount];

            reader.Close();
            stream.Close();

            // Children after the table record are read in sequence. nPos moves past each header
            // and then past its ParagraphCount paragraph records, so the next header must follow
            // immediately.
            int nPos = 1;

            while (nPos != m_lstChildren.Length)
            {
                HwpRecord r = m_lstChildren[nPos++];
                if (r.ID != TagID.HWPTAG_LIST_HEADER) throw new HLInvalidTagException(TagID.HWPTAG_LIST_HEADER, r.ID);

                HLListHeader lh = new HLListHeader(m_refParagraph, r, HLListHeader.ContainerType.Cell);
                for (int i = 0; i < lh.ParagraphCount; i++)
                    lh.AddParagraph(m_lstChildren[nPos++]);
                lh.FinalizeParagraph();

                // Spans are clipped to the table. For example, a cell at row 1, column 0 spanning
                // 2 rows and 3 columns fills [1][0..2] and [2][0..2] in a 3-by-4 table; in a 2-row
                // table, row 2 is out of range and the loop stops. A later cell overwrites slots
                // that an earlier cell filled.
                for (int rr = 0; rr < lh.CellRowSpan; rr++)
                {
                    long row = (long)lh.CellRow + rr;
                    if (row < 0 || row >= m_wRowCount) break;

                    for (int rc = 0; rc < lh.CellColumnSpan; rc++)
                    {
                        long col = (long)lh.CellColumn + rc;
                        if (col < 0 || col >= m_wColumnCount) break;

                        m_lstCell[row][col] = lh;
                    }
                }
            }
        }

        public HLListHeader GetCell(int _row, int _col)
        {
            // Out-of-range coordinates return null, the same as an uncovered slot.
            if (_row < 0 || _row >= m_wRowCount) return null;
            if (_col < 0 || _col >= m_wColumnCount) return null;

            return m_lstCell[_row][_col];
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            return "[표]";
        }
        #endregion
    }
}
