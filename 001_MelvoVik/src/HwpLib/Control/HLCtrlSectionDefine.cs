/*
 * Reads a section definition control and the six child records it requires: page size and margins,
 * footnote and endnote shapes, and page borders for both, even and odd pages. The constructor
 * reads the section's own flags, spacing, tab size and starting numbers. It then builds each
 * nested struct from a fixed child position, and each struct throws HLInvalidTagException when its
 * record has the wrong tag. The page border structs look up their border fill through
 * HLDocument.CurrentDocument. They therefore depend on it pointing at the document being read.
 */
using System;
using System.IO;

using HwpLib.HWP;

namespace HwpLib.Control
{
    public class HLCtrlSectionDefine : HLControl
    {
        #region 속성

        #region 구조체

        /// <summary>
        /// 홀/짝 쪽 별 구역정의 보조속석입니다.
        /// </summary>
        public struct PageDef
        {
            #region 필드 (구체화됨)

            /// <summary>
            /// Paper width and height, then the margins, all read in this order as 32-bit values by
            /// the constructor.
            /// </summary>
            public UInt32 Width;
            public UInt32 Height;
            public UInt32 LeftMargin;
            public UInt32 RightMargin;
            public UInt32 TopMargin;
            public UInt32 BottomMargin;
            public UInt32 HeadMargin;
            public UInt32 FootMargin;
            public UInt32 BindingMargin;
            /// <summary>
            /// Bit 0 gives the page direction and bits 1–2 the binding type.
            /// </summary>
            private UInt32 dwProperty;

            public string PageDirection
            {
                get
                {
                    return HLConstant.PAGEDEF_PAGE_DIRECTION [dwProperty & 0x00000001];
                }
            }

            public string BindingType
            {
                get
                {
                    return HLConstant.PAGEDEF_BINDING_TYPE [( dwProperty & 0x00000006 ) >> 1];
                }
            }
            #endregion

            internal uint MainHeight
            {
                get
                {
                    // Height left for body text: the top, header, footer and bottom margins come
                    // off the height, and so does the binding margin when the binding type is 2.
                    // With height 84188, top 5668 and 4252 for each of the other three, the result
                    // is 65764. The arithmetic is unsigned, so margins larger than the height wrap
                    // around instead of going negative.
                    uint result = Height - TopMargin - HeadMargin - FootMargin - BottomMargin;
                    if ( ( dwProperty & 0x00000006 ) >> 1 == 2 ) // 아래로
                        result -= BindingMargin;

                    return result;
                }
            }

            public PageDef( HwpRecord _record )
            {
                if ( !( _record.ID == TagID.HWPTAG_PAGE_DEF ) )
                    throw new HLInvalidTagException( TagID.HWPTAG_PAGE_DEF, _record.ID );

                // Unlike the control records, this child record is read from its first byte.
                MemoryStream stream = new MemoryStream( _record.Data );
                BinaryReader reader = new BinaryReader( stream );

                Width = reader.ReadUInt32();
                Height = reader.ReadUInt32();
                LeftMargin = reader.ReadUInt32();
                RightMargin = reader.ReadUInt32();
                TopMargin = reader.ReadUInt32();
                BottomMargin = reader.ReadUInt32();
                HeadMargin = reader.ReadUInt32();
                FootMargin = reader.ReadUInt32();
                BindingMargin = reader.ReadUInt32();
                dwProperty = reader.ReadUInt32();

                reader.Close();
                stream.Close();

                // For landscape pages Width ends up holding the stored height and Height the
                // stored width, and MainHeight then works from the swapped value. The margins keep
                // their stored order.
                if ( PageDirection == "가로" )
                {
                    uint Nwidth = Width;
                    Width = Height;
                    Height = Nwidth;
                }
            }
        }

        /// <summary>
        /// 미주/각주 모양 속성입니다.
        /// </summary>
        public struct NoteShape
        {
            public Char UserSymbol;
            public Char Prefix;
            public Char Postfix;
            public UInt16 StartNumber;
            public UInt32 LineLength;
            public UInt16 LineTopMargin;
            public UInt16 LineBottomMargin;
            public UInt16 SpaceMargin;
            public UInt32 LineColor;

            /// <summary>
            /// Derived from LineLength in the constructor and used as the index into
            /// FNSHAPE_LINE_LENGTH.
            /// </summary>
            private UInt32 dwLineLengthType;

            public string LineLengthType
            {
                get
                {
                    return HLConstant.FNSHAPE_LINE_LENGTH [dwLineLengthType];
                }
            }
            public UInt32 LineLengthTypeValue
            {
                get
                {
                    return dwLineLengthType;
                }
            }
            /// <summary>
            /// Bits 0–7 numbering shape, bits 8–9 note position, bits 10–11 numbering method, bit
            /// 12 small number, bit 13 number beside text.
            /// </summary>
            private UInt32 dwProperty;
            private Byte bLineShape;
            public string LineShape
            {
                get
                {
                    return HLConstant.COMMON_LINE_SHAPE [bLineShape];
                }
            }
            public Byte LineShapeValue
            {
                get
                {
                    return bLineShape;
                }
            }
            private Byte bLineWidth;
            public string LineWidth
            {
                get
                {
                    return HLConstant.COMMON_LINE_WIDTH [bLineWidth];
                }
            }
            public Byte LineWidthValue
            {
                get
                {
                    return bLineWidth;
                }
            }

            public string NumberingShape
            {
                get
                {
                    // Low-byte values inside NUMBERING_STYLE come from the table; 0x80 gives the
                    // four-character repeat text, and every other value gives the user-defined
                    // repeat text.
                    Byte iresult = ( Byte ) ( dwProperty & 0x000000FF );
                    if ( iresult < HLConstant.NUMBERING_STYLE.Length )
                        return HLConstant.NUMBERING_STYLE [iresult];
                    else if ( iresult == 0x80 )
                        return "4가지 문자 반복";

                    return "사용자 지정 문자 반복";
                }
            }

            public string FootNotePosition
            {
                get
                {
                    Byte iresult = ( Byte ) ( ( dwProperty & 0x0000300 ) >> 8 );
                    return HLConstant.FNSHAPE_FOOTNOTE_POSITION [iresult];
                }
            }
            public Byte FootNotePositionValue { get { return ( Byte ) ( ( dwProperty & 0x0000300 ) >> 8 ); } }
            public string EndNotePosition
            {
                get
                {
                    // Reads the same bits 8–9 as FootNotePosition but looks them up in the endnote
                    // table.
                    Byte iresult = ( Byte ) ( ( dwProperty & 0x0000300 ) >> 8 );
                    return HLConstant.FNSHAPE_ENDNOTE_POSITION [iresult];
                }
            }
            public string NoteNumberingMethod
            {
                get
                {
                    Byte iresult = ( Byte ) ( ( dwProperty & 0x00000C00 ) >> 10 );
                    return HLConstant.FNSHAPE_NOTE_NUMBERING_METHOD [iresult];
                }
            }
            public bool IsNumberSmall { get { return ( dwProperty & 0x00001000 ) == 0x00001000; } }
            public bool IsNumberBesideText { get { return ( dwProperty & 0x00002000 ) == 0x00002000; } }

            public NoteShape( HwpRecord _record )
            {
                if ( !( _record.ID == TagID.HWPTAG_FOOTNOTE_SHAPE ) )
                    throw new HLInvalidTagException( TagID.HWPTAG_FOOTNOTE_SHAPE, _record.ID );

                MemoryStream stream = new MemoryStream( _record.Data );
                BinaryReader reader = new BinaryReader( stream, System.Text.Encoding.Unicode );

                dwProperty = reader.ReadUInt32();
                UserSymbol = reader.ReadChar();
                Prefix = reader.ReadChar();
                Postfix = reader.ReadChar();
                // StartNumber follows the three characters; with the UTF-16 reader each of those
                // characters takes two bytes.
                StartNumber = reader.ReadUInt16();
                LineLength = reader.ReadUInt32();
                // Maps the line length to a kind: UInt32.MaxValue minus the length, capped at 4. A
                // length of UInt32.MaxValue gives 0 and MaxValue - 2 gives 2, while any length up
                // to MaxValue - 4 gives 4.
                dwLineLengthType = Math.Min( UInt32.MaxValue - LineLength, 4 );
                LineTopMargin = reader.ReadUInt16();
                LineBottomMargin = reader.ReadUInt16();
                SpaceMargin = reader.ReadUInt16();
                this.bLineShape = reader.ReadByte();
                this.bLineWidth = reader.ReadByte();
                LineColor = reader.ReadUInt32();

                reader.Close();
                stream.Close();
            }
        }

        /// <summary>
        /// 쪽 테두리/배경 보조속성
        /// </summary>
        public struct PageBorderFill
        {
            public UInt16 LeftSpace;
            public UInt16 RightSpace;
            public UInt16 TopSpace;
            public UInt16 BottomSpace;
            /// <summary>
            /// Border/fill ID as stored; values above 1 mark the border as in use.
            /// </summary>
            private UInt16 ID;		// 테두리/배경 ID
            public BorderFill BorderFill;

            /// <summary>
            /// Bit 0 base position, bits 1 and 2 header and footer inclusion, bits 3–4 fill area.
            /// </summary>
            private UInt32 dwProperty;
            public bool IsUsing { get { return ID > 1; } }
            public string BasePosition { get { return HLConstant.PAGEBORDERFILL_BASE_POSITION [dwProperty & 0x00000001]; } }
            public bool IsHeadIncluded { get { return ( dwProperty & 0x00000002 ) == 0x00000002; } }
            public bool IsFootIncluded { get { return ( dwProperty & 0x00000004 ) == 0x00000004; } }
            public string FillArea { get { return HLConstant.PAGEBORDERFILL_FILL_AREA [( dwProperty & 0x00000018 ) >> 3]; } }

            internal PageBorderFill( HwpRecord _record )
            {
                if ( !( _record.ID == TagID.HWPTAG_PAGE_BORDER_FILL ) )
                    throw new HLInvalidTagException( TagID.HWPTAG_PAGE_BORDER_FILL, _record.ID );

                MemoryStream stream = new MemoryStream( _record.Data );
                BinaryReader reader = new BinaryReader( stream );

                dwProperty = reader.ReadUInt32();
                LeftSpace = reader.ReadUInt16();
                RightSpace = reader.ReadUInt16();
                TopSpace = reader.ReadUInt16();
                BottomSpace = reader.ReadUInt16();
                ID = reader.ReadUInt16();

                // The stored ID minus one is the index, so ID 3 reads entry 2 of the current
                // document's border fills. ID 0 is sent to entry 0 so the index never drops below
                // zero, which means IDs 0 and 1 fetch the same entry.
                if ( ID == 0 )
                    BorderFill = HLDocument.CurrentDocument.DocInfo.GetBorderFill( 0 );
                else
                    BorderFill = HLDocument.CurrentDocument.DocInfo.GetBorderFill( ( int ) ID - 1 );

                reader.Close();
                stream.Close();
            }
        }

        #endregion

        /// <summary>
        /// Section flags: bits 0–5 hide header, footer, master page, border, background and page
        /// number; bits 8 and 9 show border and background on the first page; bits 16–18 text
        /// direction; bit 19 hides empty lines; bits 20–21 page numbering by section; bit 22 square
        /// page.
        /// </summary>
        private UInt32 m_dwProperty;
        private UInt16 m_wColumnSpace;
        private UInt16 m_wLineAlignByVertical;
        private UInt16 m_wLineAlignByHorizontal;
        private UInt32 m_dwDefaultTabSize;
        private UInt16 m_wNumberingID;
        private UInt16 m_wPageNumber;
        private UInt16 m_wPictureNumber;
        private UInt16 m_wTableNumber;
        private UInt16 m_wEquationNumber;

        /// <summary>
        /// Filled only from records of exactly 38 bytes, and zero otherwise.
        /// </summary>
        private UInt32 m_dwTextAreaWidth;
        private UInt32 m_dwTextAreaHeight;
        private Byte m_bTextLevelRef;
        private Byte m_bNumberLevelRef;

        private PageDef m_stPageDef;
        private NoteShape m_stFootNoteShape;
        private NoteShape m_stEndNoteShape;
        private PageBorderFill m_stBothPage;
        private PageBorderFill m_stEvenPage;
        private PageBorderFill m_stOddPage;

        public UInt16 ColumnSpace { get { return m_wColumnSpace; } }
        public UInt16 VerticalLineAlignment { get { return m_wLineAlignByVertical; } }
        public UInt16 HorizontalLineAlignment { get { return m_wLineAlignByHorizontal; } }
        public UInt32 DefaultTabSize { get { return m_dwDefaultTabSize; } }
        public UInt16 NumberingID { get { return m_wNumberingID; } }
        public UInt16 PictureNumber { get { return m_wPictureNumber; } }
        public UInt16 TableNumber { get { return m_wTableNumber; } }
        public UInt16 EquationNumber { get { return m_wEquationNumber; } }
        public bool IsHeadHiding { get { return ( m_dwProperty & 0x00000001 ) == 0x00000001; } }
        public bool IsFootHiding { get { return ( m_dwProperty & 0x00000002 ) == 0x00000002; } }
        public bool IsBackPageHiding { get { return ( m_dwProperty & 0x00000004 ) == 0x00000004; } }
        public bool IsBorderHiding { get { return ( m_dwProperty & 0x00000008 ) == 0x00000008; } }
        public bool IsBackgroundHiding { get { return ( m_dwProperty & 0x00000010 ) == 0x00000010; } }
        public bool IsPageNumberHiding { get { return ( m_dwProperty & 0x00000020 ) == 0x00000020; } }
        public bool IsBorderPresentedAtFirstPage { get { return ( m_dwProperty & 0x00000100 ) == 0x00000100; } }
        public bool IsBackgroundPresentedAtFirstPage { get { return ( m_dwProperty & 0x00000200 ) == 0x00000200; } }
        public string TextDirection { get { return HLConstant.SECTION_TEXT_DIRECTION [( m_dwProperty & 0x00070000 ) >> 16]; } }
        public bool IsEmptyLineHiding { get { return ( m_dwProperty & 0x00080000 ) == 0x00080000; } }
        /// <summary>
        /// Returns the two-bit value of bits 20–21, from 0 to 3, rather than a bool.
        /// </summary>
        public UInt32 IsPageNumberApplyingBySectionDivision { get { return ( m_dwProperty & 0x00300000 ) >> 20; } }
        public bool IsSquardPage { get { return ( m_dwProperty & 0x00400000 ) == 0x00400000; } }

        public PageDef PageDefine { get { return m_stPageDef; } }
        public NoteShape FootNoteShape { get { return m_stFootNoteShape; } }
        public NoteShape EndNoteShape { get { return m_stEndNoteShape; } }
        public PageBorderFill BothPageBorderFill { get { return m_stBothPage; } }
        public PageBorderFill EvenPageBorderFill { get { return m_stEvenPage; } }
        public PageBorderFill OddPageBorderFill { get { return m_stOddPage; } }

        #endregion

        /// <summary>
        /// 구역 정의 컨트롤에 대한 속성 초기화
        /// </summary>
        /// <param name="_para">속해있는 문단입니다.</param>
        /// <param name="_record">레코드에서 읽어올 데이터입니다.</param>
        public HLCtrlSectionDefine( HLParagraph _para, HwpRecord _record )
            : base( _para, _record )
        {
            // As in the other controls, the first four bytes are skipped; the fields below take 24
            // bytes, ending at offset 28 of the data.
            MemoryStream stream = new MemoryStream( _record.Data, 4, _record.Data.Length - 4 );
            BinaryReader reader = new BinaryReader( stream );

            m_dwProperty = reader.ReadUInt32();
            m_wColumnSpace = reader.ReadUInt16();
            m_wLineAlignByVertical = reader.ReadUInt16();
            m_wLineAlignByHorizontal = reader.ReadUInt16();
            m_dwDefaultTabSize = reader.ReadUInt32();
            m_wNumberingID = reader.ReadUInt16();
            m_wPageNumber = reader.ReadUInt16();
            m_wPictureNumber = reader.ReadUInt16();
            m_wTableNumber = reader.ReadUInt16();
            m_wEquationNumber = reader.ReadUInt16();

            // A 38-byte record holds 10 more bytes after the 28 read so far: two 32-bit text-area
            // sizes and two level bytes. Any other length leaves these fields at zero.
            if ( _record.Data.Length == 38 )
            {
                m_dwTextAreaWidth = reader.ReadUInt32();
                m_dwTextAreaHeight = reader.ReadUInt32();
                m_bTextLevelRef = reader.ReadByte();
                m_bNumberLevelRef = reader.ReadByte();
            }
            else
            {
                m_dwTextAreaWidth = 0;
                m_dwTextAreaHeight = 0;
                m_bTextLevelRef = 0;
                m_bNumberLevelRef = 0;
            }

            reader.Close();
            stream.Close();

            // Children are taken by position, so fewer than six throws HLInvalidOperationException
            // before any nested struct is built; children beyond the sixth are not examined.
            if ( _record.Count < 6 )
                throw new HLInvalidOperationException( "HWPTAG_CTRL_HEADER 가 6개의 하위 레코드를 가지고 있지 않습니다." );

            // The order is fixed: page definition, footnote shape, endnote shape, then border
            // fills for both, even and odd pages. A child out of place makes its constructor throw
            // HLInvalidTagException.
            m_stPageDef = new PageDef( _record.GetChild( 0 ) );
            m_stFootNoteShape = new NoteShape( _record.GetChild( 1 ) );
            m_stEndNoteShape = new NoteShape( _record.GetChild( 2 ) );
            m_stBothPage = new PageBorderFill( _record.GetChild( 3 ) );
            m_stEvenPage = new PageBorderFill( _record.GetChild( 4 ) );
            m_stOddPage = new PageBorderFill( _record.GetChild( 5 ) );
        }
        public override string ToString()
        {
            return "[구역 정의]";
        }

    }
}
