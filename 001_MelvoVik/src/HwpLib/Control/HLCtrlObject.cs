/*
 * Holds the properties shared by drawn or embedded object controls: a packed common-property word,
 * position offsets, size, z-order, four margins, an optional description and an optional caption.
 * The constructor reads the fixed fields. It then splits the child records into the caption's list
 * header and paragraphs, and keeps the remaining children for the concrete object. Getters decode
 * the property word by shifting and masking it into HLConstant tables, and Priority ranks objects
 * from the same bits. Instance is assigned from inside the library.
 */
using System;
using System.IO;

using HwpLib.HWP;


namespace HwpLib.Control
{
    public class HLCtrlObject : HLControl
    {
        #region 속성

        /// <summary>
        /// Bit 0 like-a-character, bit 2 affects line spacing, bits 3–4 vertical base, bits 5–7
        /// vertical position, bits 8–9 horizontal base, bits 10–12 horizontal position, bits 13, 14
        /// and 20 single flags, bits 15–17 width base, bits 18–19 height base, bits 21–23 text
        /// flow, bits 24–25 text side, bits 26–27 numbering kind.
        /// </summary>
        protected UInt32 m_dwCommonProperty;
        protected Int32 m_nYOffset;
        protected Int32 m_nXOffset;
        protected UInt32 m_dwWidth;
        protected UInt32 m_dwHeight;
        protected Int32 m_nZOrder;
        protected UInt16 m_wLeftMargin;
        protected UInt16 m_wRightMargin;
        protected UInt16 m_wTopMargin;
        protected UInt16 m_wBottomMargin;

        // 실제 구현체의 속성
        protected String m_szComment;	// 설명문
        protected HLListHeader m_refCaption;

        /// <summary>
        /// Child records after any caption, kept unparsed here for the concrete object type.
        /// </summary>
        protected HwpRecord [] m_lstChildren;
        protected HLObject m_refInstance = null;

        public Int32 XOffset { get { return m_nXOffset; } }
        public Int32 YOffset { get { return m_nYOffset; } }
        public UInt32 Width { get { return m_dwWidth; } }
        public UInt32 Height { get { return m_dwHeight; } }
        public Int32 ZOrder { get { return m_nZOrder; } }
        public UInt16 LeftMargin { get { return m_wLeftMargin; } }
        public UInt16 RightMargin { get { return m_wRightMargin; } }
        public UInt16 TopMargin { get { return m_wTopMargin; } }
        public UInt16 BottomMargin { get { return m_wBottomMargin; } }

        public bool IsLikeCharacter { get { return ( m_dwCommonProperty & 0x00000001 ) == 0x00000001; } }
        public bool IsAffectLineSpacing { get { return ( ( m_dwCommonProperty >> 2 ) & 1 ) == 1; } }
        public string VerticalRelativeTo { get { return HLConstant.OBJECT_VERTICAL_RELATIVE_TO[( m_dwCommonProperty >> 3 ) & 3]; } }
        public string VerticalPosition { get { return HLConstant.OBJECT_VERTICAL_POSITION[( m_dwCommonProperty >> 5 ) & 7]; } }
        public string HorizontalRelativeTo { get { return HLConstant.OBJECT_HORIZONTAL_RELATIVE_TO[( m_dwCommonProperty >> 8 ) & 3]; } }
        public string HorizontalPosition { get { return HLConstant.OBJECT_HORIZONTAL_POSITION[( m_dwCommonProperty >> 10 ) & 7]; } }
        public bool IsLimitYOffsetAtParagraph { get { return ( ( m_dwCommonProperty >> 13 ) & 1 ) == 1; } }
        public bool CanOverwrap { get { return ( ( m_dwCommonProperty >> 14 ) & 1 ) == 1; } }
        public string WidthRelativeTo { get { return HLConstant.OBJECT_WIDTH_RELATIVE_TO[( m_dwCommonProperty >> 15 ) & 7]; } }
        public string HeightRelativeTo { get { return HLConstant.OBJECT_HEIGHT_RELATIVE_TO[( m_dwCommonProperty >> 18 ) & 3]; } }
        public bool IsProtectedAtParagraph { get { return ( ( m_dwCommonProperty >> 20 ) & 1 ) == 1; } }
        public string TextFloat { get { return HLConstant.OBJECT_TEXT_FLOAT[( m_dwCommonProperty >> 21 ) & 7]; } }
        public string TextPosition { get { return HLConstant.OBJECT_TEXT_POSITION[( m_dwCommonProperty >> 24 ) & 3]; } }
        public string NumberingType { get { return HLConstant.OBJECT_NUMBERING_TYPE[( m_dwCommonProperty >> 26 ) & 3]; } }

        public HLObject Instance { get { return m_refInstance; } internal set { m_refInstance = value; } }

        public string PositionText
        {
            get
            {
                return String.Format( "가로: {0}\r\n세로: {1}", XPositionText, YPositionText );
            }
        }

        /// <summary>
        /// Joins the vertical base and position names with the offset converted to millimetres and
        /// rounded to two decimals; XPositionText does the same with the horizontal fields.
        /// </summary>
        public string YPositionText
        {
            get
            {
                return VerticalRelativeTo + "의 " + VerticalPosition + " "
                    + Math.Round( HLConstant.ChangeUnit( YOffset, HLConstant.UnitType.mm ), 2 ) + " mm";
            }

        }

        public string XPositionText
        {
            get
            {
                return HorizontalRelativeTo + "의 " + HorizontalPosition + " "
                    + Math.Round( HLConstant.ChangeUnit( XOffset, HLConstant.UnitType.mm ), 2 ) + " mm";
            }
        }
        /// <summary>
        /// 개체의 우선 순위
        ///		글자처럼
        ///		종이, 쪽 기준 위치
        ///		어울림, 자리차지
        /// 문서에서의 Flow 는 3으로 설정되어 있음.
        /// </summary>
        public Int32 Priority
        {
            get
            {
                // The checks run in order, so a like-a-character object gets 4 even if it is also
                // anchored to the paper. An object anchored to the page with a wrapping text flow
                // gets 0, not 1, because the page test comes first.
                if ( IsLikeCharacter )
                    return 4;
                else if ( VerticalRelativeTo == "종이" || VerticalRelativeTo == "쪽" )
                    return 0;
                else if ( TextFloat == "어울림" || TextFloat == "자리차지" )
                    return 1;
                else
                    return 3;
            }
        }

        // 실제 구현체의 속성
        public String Comment { get { return m_szComment; } }
        public bool HasCaption { get { return m_refCaption != null; } }
        public HLListHeader Caption { get { return m_refCaption; } }

        #endregion

        /// <summary>
        /// 개체 선언에 대한 기본 속성을 초기화합니다.
        /// </summary>
        /// <param name="_para">속해있는 문단입니다.</param>
        /// <param name="_record">레코드 정보를 읽어와서 초기화합니다.</param>
        public HLCtrlObject( HLParagraph _para, HwpRecord _record )
            : base( _para, _record )
        {
            // Reading starts four bytes into the data, and the fixed fields below take the next 32
            // bytes.
            MemoryStream stream = new MemoryStream( _record.Data, 4, _record.Data.Length - 4 );
            BinaryReader reader = new BinaryReader( stream, System.Text.Encoding.Unicode );

            // 컨트롤 기본 속성 읽어오기
            m_dwCommonProperty = reader.ReadUInt32();

            m_nYOffset = reader.ReadInt32();
            m_nXOffset = reader.ReadInt32();

            m_dwWidth = reader.ReadUInt32();
            m_dwHeight = reader.ReadUInt32();

            m_nZOrder = reader.ReadInt32();

            m_wLeftMargin = reader.ReadUInt16();
            m_wRightMargin = reader.ReadUInt16();
            m_wTopMargin = reader.ReadUInt16();
            m_wBottomMargin = reader.ReadUInt16();

            // 실제 개체 구현체의 기본 속성을 읽어오는 부분
            if ( _record.Size > 40 )
            {
                // Only records larger than 40 bytes carry a description: a 32-bit value that is
                // skipped, then a 16-bit character count and that many UTF-16 characters. Smaller
                // records get an empty description.
                reader.ReadUInt32();
                UInt16 len = reader.ReadUInt16();
                m_szComment = new String( reader.ReadChars( len ) );
            }
            else
                m_szComment = string.Empty;

            reader.Close();
            stream.Close();

            // 데이터 레코드에 대한 구현
            if ( _record.Count == 0 )
                return;

            // A list header as the first child means the object has a caption. For example, with 5
            // children and a 2-paragraph caption, children 1 and 2 become the caption, and
            // GetChildren is passed start 3 and count 2 for the rest.
            HwpRecord rec = _record.GetChild( 0 );
            if ( rec.ID == TagID.HWPTAG_LIST_HEADER )
            {
                // 캡션 구현체 파싱하는 부분
                m_refCaption = new HLListHeader( m_refParagraph, rec, HLListHeader.ContainerType.Caption );
                for ( int i = 0; i < m_refCaption.ParagraphCount; i++ )
                    m_refCaption.AddParagraph( _record.GetChild( i + 1 ) );

                m_refCaption.FinalizeParagraph();

                m_lstChildren = _record.GetChildren( m_refCaption.ParagraphCount + 1, _record.Count - ( m_refCaption.ParagraphCount + 1 ) );
            }
            else
            {
                // Without a caption, every child record is kept for the concrete object.
                m_lstChildren = _record.GetChildren( 0, _record.Count );
            }
        }

        public override string ToString()
        {
            return "[개체]";
        }
    }
}
