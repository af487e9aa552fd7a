using System;
using System.IO;
using System.Text;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
    /// <summary>
    /// 구역 정의를 나타내는 구역 정의 컨트롤 클래스
    /// </summary>
    public class SectionDefine : Control
    {
        /// <summary>
        /// 구역 정의 개체 ID 상수
        /// </summary>
        public const string ID = "secd";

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

        // v5.0.1.5+ 대응
        private UInt32 m_dwTextAreaWidth;   // v5.0.1.5+, 목차용 본문 영역 폭
        private UInt32 m_dwTextAreaHeight;  // v5.0.1.5+, 목차용 본문 영역 높이
        private byte m_bTextLevelRef;       // v5.0.1.5+, 텍스트 레퍼런스 수준
        private byte m_bNumberLevelRef;     // v5.0.1.5+, 번호 모양 레퍼런스 수준
        
        private PageDef m_stPageDef;
        private NoteShape m_stFootNoteShape;
        private NoteShape m_stEndNoteShape;
        private PageBorderFill m_stBothPage;
        private PageBorderFill m_stEvenPage;
        private PageBorderFill m_stOddPage;

        /// <summary>
        /// 단 사이 간격
        /// </summary>
        public UInt16 ColumnSpace { get { return m_wColumnSpace; } }

        /// <summary>
        /// 세로로 줄맞춤을 한 경우에 사용됨
        /// </summary>
        public UInt16 VerticalLineAlignment { get { return m_wLineAlignByVertical; } }
        /// <summary>
        /// 개요 문단 모양에서 세로 줄맞춤 값이 off 일 때, 세로 줄맞춤에 사용됨.
        /// </summary>
        public UInt16 HorizontalLineAlignment { get { return m_wLineAlignByHorizontal; } }

        /// <summary>
        /// 기본 탭 간격
        /// </summary>
        public UInt32 DefaultTabSize { get { return m_dwDefaultTabSize; } }

        /// <summary>
        /// 번호 문단 모양 번호
        /// </summary>
        public UInt16 NumberingID { get { return m_wNumberingID; } }
        
        /// <summary>
        /// 그림 번호
        /// </summary>
        public UInt16 PictureNumber { get { return m_wPictureNumber; } }
        
        /// <summary>
        /// 표 번호
        /// </summary>
        public UInt16 TableNumber { get { return m_wTableNumber; } }
        
        /// <summary>
        /// 수식 번호
        /// </summary>
        public UInt16 EquationNumber { get { return m_wEquationNumber; } }
        
        /// <summary>
        /// 머리말 감춤 전체 감줌
        /// </summary>
        public bool IsHeadHiding
        {
            get { return (m_dwProperty & 0x00000001) == 0x00000001; }
        }

        /// <summary>
        /// 꼬리말 감춤
        /// </summary>
        public bool IsFootHiding
        {
            get { return (m_dwProperty & 0x00000002) == 0x00000002; }
        }

        /// <summary>
        /// 바탕쪽 감춤
        /// </summary>
        public bool IsBackPageHiding
        {
            get { return (m_dwProperty & 0x00000004) == 0x00000004; }
        }

        /// <summary>
        /// 테두리 감춤
        /// </summary>
        public bool IsBorderHiding
        {
            get { return (m_dwProperty & 0x00000008) == 0x00000008; }
        }

        /// <summary>
        /// 배경 감춤
        /// </summary>
        public bool IsBackgroundHiding
        {
            get { return (m_dwProperty & 0x00000010) == 0x00000010; }
        }

        /// <summary>
        /// 쪽 번호 감춤
        /// </summary>
        public bool IsPageNumberHiding
        {
            get { return (m_dwProperty & 0x00000020) == 0x00000020; }
        }

        /// <summary>
        /// 첫 쪽만 테두리 보임
        /// </summary>
        public bool IsBorderPresentedAtFirstPage
        {
            get { return (m_dwProperty & 0x0000100) == 0x00000100; }
        }

        /// <summary>
        /// 첫 쪽만 배경 보임
        /// </summary>
        public bool IsBackgroundPresentedAtFirstPage
        {
            get { return (m_dwProperty & 0x0000200) == 0x00000200; }
        }

        /// <summary>
        /// 텍스트 방향 [밑의 표에 따른다]
        /// </summary>
        public string TextDirection
        {
            get { return Constants.SECTION_TEXT_DIRECTION[(int)(m_dwProperty & 0x00070000) >> 16]; }
        }

        /// <summary>
        /// 쪽 번호가 없는 줄 감춤
        /// </summary>
        public bool IsEmptyLineHiding
        {
            get { return (m_dwProperty & 0x00080000) == 0x00080000; }
        }

        /// <summary>
        /// 쪽 번호 구역 나누기에 의해 적용됨 [밑의 표에 따른다]
        /// </summary>
        public UInt32 IsPageNumberApplyingBySectionDivision
        {
            get { return ((m_dwProperty & 0x00300000) >> 20); }
        }

        /// <summary>
        /// 쪽 격자 방식사용 여부 (문단 모양에 줄 격자 사용하지 않는 경우에 한해 의미있음)
        /// </summary>
        public bool IsSquardPage
        {
            get { return (m_dwProperty & 0x00400000) == 0x00400000; }
        }

        #region HWP 포멧 - 페이지 정의
        
        /// <summary>
        /// 쪽 정의
        /// </summary>
        public PageDef PageDefine { get { return m_stPageDef; } }

        /// <summary>
        /// 각주 모양
        /// </summary>
        public NoteShape FootNoteShape { get { return m_stFootNoteShape; } }

        /// <summary>
        /// 미주 모양
        /// </summary>
        public NoteShape EndNoteShape { get { return m_stEndNoteShape; } }

        /// <summary>
        /// 양쪽 쪽 테두리/배경
        /// <para>표 131에서와 같이 길이가 30 바이트이다. (테두리/배경의 크기와 실제 길이가 다를 수 있음)</para>
        /// </summary>
        public PageBorderFill BothPageBorderFill { get { return m_stBothPage; } }

        /// <summary>
        /// 짝수 쪽 테두리/배경
        /// <para>표 131에서와 같이 길이가 30 바이트이다. (테두리/배경의 크기와 실제 길이가 다를 수 있음)</para>
        /// </summary>
        public PageBorderFill EvenPageBorderFill { get { return m_stEvenPage; } }

        /// <summary>
        /// 홀수 쪽 테두리/배경
        /// <para>표 131에서와 같이 길이가 30 바이트이다. (테두리/배경의 크기와 실제 길이가 다를 수 있음)</para>
        /// </summary>
        public PageBorderFill OddPageBorderFill { get { return m_stOddPage; } }

        #endregion

        #region 구역정의 생성자
        
        /// <summary>
        /// 구역 정의 생성자
        /// </summary>
        /// <param name="_doc">한/글 문서</param>
        /// <param name="_version">한/글 버전</param>
        /// <param name="_record">구역 정의 레코드</param>
        public SectionDefine(Document _doc, UInt32 _version, HwpRecord _record)
            : base(_doc, _version, _record)
        {
            MemoryStream stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
            BinaryReader reader = new BinaryReader(stream);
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
            
            if (_record.Data.Length == (int)38)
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

            // HWPTAG_CTRL_HEADER에는 여러 개의 하위 파일이 존재한다.
            if (_record.Count < 6)
                throw new HWPInvalidOperationException("HWPTAG_CTRL_HEADER 가 6개의 하위 레코드를 가지고 있지 않습니다.");

            m_stPageDef = new PageDef(_record.GetChild(0));
            m_stFootNoteShape = new NoteShape(_record.GetChild(1));
            m_stEndNoteShape = new NoteShape(_record.GetChild(2));
            m_stBothPage = new PageBorderFill(_doc, _version, _record.GetChild(3));
            m_stEvenPage = new PageBorderFill(_doc, _version, _record.GetChild(4));
            m_stOddPage = new PageBorderFill(_doc, _version, _record.GetChild(5));
        }
        #endregion

        #region toString

        /// <summary>
        /// 구역 정의 출력
        /// </summary>
        /// <returns>구역 정의 출력 문자열</returns>
        public override string ToString()
        {
            return "[구역 정의]";
        }
        #endregion

        #region 페이지 정의 클래스

        /// <summary>
        /// 용지 용 앞 다음의 구역과 다른 점이 있을 경우 포함됨
        /// </summary>
        public class PageDef
        {
            /// <summary>
            /// 가로X세로 용지 크기
            /// </summary>
            public string Size { get; private set; }

            /// <summary>
            /// 용지 방향 [밑의 표에 따른다]
            /// </summary>
            public string Direction { get; private set; }

            /// <summary>
            /// 제본 형태
            /// </summary>
            public string Binding { get; private set; }
            
            /// <summary>
            /// 제본 여백지
            /// </summary>
            public string LeftMargin { get; private set; }

            /// <summary>
            /// 제본 여백 우측
            /// </summary>
            public string RightMargin { get; private set; }

            /// <summary>
            /// 제본 여백 위쪽
            /// </summary>
            public string TopMargin { get; private set; }

            /// <summary>
            /// 제본 여백 아래쪽
            /// </summary>
            public string BottomMargin { get; private set; }

            /// <summary>
            /// 머리말 위치
            /// </summary>
            public string HeadMargin { get; private set; }

            /// <summary>
            /// 꼬리말 위치
            /// </summary>
            public string FootMargin { get; private set; }

            /// <summary>
            /// 바인딩 값
            /// </summary>
            public string BindingMargin { get; private set; }

            /// <summary>
            /// 페이지 정의 생성자
            /// </summary>
            /// <param name="_record">페이지 정의 레코드</param>
            public PageDef(HwpRecord _record)
            {
                if (_record.ID != TagID.HWPTAG_PAGE_DEF)
                    throw new HWPInvalidTagException(TagID.HWPTAG_PAGE_DEF, _record.ID);

                MemoryStream pagedef = new MemoryStream(_record.Data);
                BinaryReader reader = new BinaryReader(pagedef);

                // 용지 크기
                UInt32 width = reader.ReadUInt32();
                UInt32 height = reader.ReadUInt32();

                // 용지의 제본 여백
                LeftMargin = Constants.PointTomm(reader.ReadUInt32(), 0);
                RightMargin = Constants.PointTomm(reader.ReadUInt32(), 0);
                TopMargin = Constants.PointTomm(reader.ReadUInt32(), 0);
                BottomMargin = Constants.PointTomm(reader.ReadUInt32(), 0);

                // 머리말, 꼬리말의 여백
                HeadMargin = Constants.PointTomm(reader.ReadUInt32(), 0);
                FootMargin = Constants.PointTomm(reader.ReadUInt32(), 0);

                // 제본 여백
                BindingMargin = Constants.PointTomm(reader.ReadUInt32(), 0);

                // 속성
                UInt32 prop = reader.ReadUInt32();

                // 용지 방향 [가로/세로]
                Direction = Constants.PAGEDEF_PAGE_DIRECTION[prop & 0x00000001];
                Binding = Constants.PAGEDEF_BINDING_TYPE[(prop & 0x00000006) >> 1];

                if (Direction == "세로")
                    Size = Constants.PointTomm(width, 0) + " x " + Constants.PointTomm(height, 0);
                else
                    Size = Constants.PointTomm(height, 0) + " x " + Constants.PointTomm(width, 0);

                // Reader 닫기
                reader.Close();
            }
        }
        #endregion

        #region 주석 구조체

        /// <summary>
        /// 구역 정의 컨트롤에 있는 주석 정보를 담는 구조체
        /// </summary>
        public struct NoteShape
        {
            /// <summary>
            /// 사용자 기호
            /// </summary>
            public Char UserSymbol;

            /// <summary>
            /// 앞 장식 문자
            /// </summary>
            public Char Prefix;

            /// <summary>
            /// 뒤 장식 문자
            /// </summary>
            public Char Postfix;

            /// <summary>
            /// 1부터 시작하는 번호
            /// </summary>
            public UInt16 StartNumber;

            /// <summary>
            /// HWPUNIT 값
            /// </summary>
            public UInt32 LineLength;

            /// <summary>
            /// 구분선 위 여백, HWPUNIT 값
            /// </summary>
            public UInt16 LineTopMargin;

            /// <summary>
            /// 구분선 아래 여백, HWPUNIT 값
            /// </summary>
            public UInt16 LineBottomMargin;

            /// <summary>
            /// 주석 사이 여백, HWPUNIT 값
            /// </summary>
            public UInt16 SpaceMargin;

            /// <summary>
            /// 구분선 색
            /// </summary>
            public UInt32 LineColor;

            private UInt32 dwLineLengthType;    // SectionDefine.NoteShape.LineLengthType 참고
            private UInt32 dwProperty;          // SectionDefine.NoteShape.Property 참고
            private byte bLineShape;            // Constants.COMMON_LINE_SHAPE 참고
            private byte bLineWidth;            // Constants.COMMON_LINE_WIDTH 참고

            /// <summary>
            /// 구분선 길이 종류 ( 0=5cm, 1=10cm, 2=15cm, 3=전체, 4=사용자 지정 )
            /// </summary>
            public string LineLengthType
            {
                get { return Constants.FNSHAPE_LINE_LENGTH[dwLineLengthType]; }
            }

            /// <summary>
            /// 구분선 길이 종류 값
            /// </summary>
            public UInt32 LineLengthTypeValue
            {
                get { return dwLineLengthType; }
            }

            /// <summary>
            /// 구분선 종류, Constants.COMMON_LINE_SHAPE 사용
            /// </summary>
            public string LineShape
            {
                get { return Constants.COMMON_LINE_SHAPE[bLineShape]; }
            }

            /// <summary>
            /// 구분선 종류 값
            /// </summary>
            public byte LineShapeValue
            {
                get { return bLineShape; }
            }
            
            /// <summary>
            /// 구분선 굵기, Constants.COMMON_LINE_WIDTH 사용
            /// </summary>
            public string LineWidth
            {
                get { return Constants.COMMON_LINE_WIDTH[bLineWidth]; }
            }

            /// <summary>
            /// 구분선 굵기 값
            /// </summary>
            public byte LineWidthValue
            {
                get { return bLineWidth; }
            }
            
            /// <summary>
            /// 번호 모양
            /// </summary>
            public string NumberingShape
            {
                get
                {
                    // property가 여기에 속해있다.
                    byte numberstyle = (byte)(dwProperty & 0xff);
                    if (numberstyle < Constants.NUMBERING_STYLE.Length)
                        return Constants.NUMBERING_STYLE[numberstyle];
                    else if(numberstyle == 128)
                        return "4가지 문자 반복";
                    return "사용자 지정 문자 반복";
                }
            }

            /// <summary>
            /// 각주 위치, [밑의 표에 따른다]
            /// </summary>
            public string FootNotePosition
            {
                get {                   
                    byte footNotePosition = (byte)((dwProperty & 0x00000300) >> 8);
                    return Constants.FNSHAPE_FOOTNOTE_POSITION[footNotePosition];
                }
            }

            /// <summary>
            /// 각주 위치, [밑의 표에 따른다], Constants 클래스의 FNSHAPE_FOOTNOTE_POSITION 사용
            /// </summary>
            public byte FootNotePositionValue
            {
                get { return (byte)((dwProperty & 0x00000300) >> 8); }
            }

            /// <summary>
            /// 미주 위치, [밑의 표에 따른다]
            /// </summary>
            public string EndNotePosition
            {
                get
                {                   
                    byte endNotePosition = (byte)((dwProperty & 0x00000300) >> 8);
                    return Constants.FNSHAPE_ENDNOTE_POSITION[endNotePosition];
                }
            }

            /// <summary>
            /// 각주/미주 번호매기기 방법, [밑의 표에 따른다]
            /// </summary>
            public string NoteNumberingMethod
            {
                get
                {
                    byte noteNumberingMethod = (byte)((dwProperty & 0x00000c00) >> 10);
                    return Constants.FNSHAPE_NOTE_NUMBERING_METHOD[noteNumberingMethod];
                }
            }

            /// <summary>
            /// 위 첨자로 번호를 표시할 것인지의 여부
            /// </summary>
            public bool IsNumberSmall
            {
                get { return (dwProperty & 0x00001000) == 0x00001000; }
            }

            /// <summary>
            /// 번호에 Suffix 문자 넣기 여부
            /// </summary>
            public bool IsNumberBesideText
            {
                get { return (dwProperty & 0x00002000) == 0x00002000; }
            }

            /// <summary>
            /// Note 형식 주석 생성자
            /// </summary>
            /// <param name="_record">주석 레코드</param>
            public NoteShape(HwpRecord _record)
            {
                if (_record.ID != TagID.HWPTAG_FOOTNOTE_SHAPE)
                    throw new HWPInvalidTagException(TagID.HWPTAG_FOOTNOTE_SHAPE, _record.ID);

                MemoryStream memory = new MemoryStream(_record.Data);
                BinaryReader reader = new BinaryReader(memory, Encoding.Unicode);

                dwProperty = reader.ReadUInt32();
                UserSymbol = reader.ReadChar();
                Prefix = reader.ReadChar();
                Postfix = reader.ReadChar();
                StartNumber = reader.ReadUInt16();
                LineLength = reader.ReadUInt32();
                dwLineLengthType = (UInt32)Math.Min((UInt32)(uint.MaxValue - LineLength), (UInt32)4);
                LineTopMargin = reader.ReadUInt16();
                LineBottomMargin = reader.ReadUInt16();
                SpaceMargin = reader.ReadUInt16();

                bLineShape = reader.ReadByte();
                bLineWidth = reader.ReadByte();
                LineColor = reader.ReadUInt32();

                reader.Close();
                memory.Close();
            }
        }
        #endregion

        #region 테두리/배경 클래스

        /// <summary>
        /// 구역 정의 컨트롤에 들어 있으며, 구역 정의 속성이 속한 쪽(짝수, 홀수, 양쪽)에만 적용된다.
        /// </summary>
        public class PageBorderFill
        {
            /// <summary>
            /// 테두리/배경 모양
            /// </summary>
            public BorderFill BorderFill { get; private set; }

            /// <summary>
            /// 왼쪽 간격, Point
            /// </summary>
            public String LeftSpace { get; private set; }

            /// <summary>
            /// 오른쪽 간격, Point
            /// </summary>
            public String RightSpace { get; private set; }

            /// <summary>
            /// 윗쪽 간격, Point
            /// </summary>
            public String TopSpace { get; private set; }

            /// <summary>
            /// 아래쪽 간격, Point
            /// </summary>
            public String BottomSpace { get; private set; }

            /// <summary>
            /// 기준 위치
            /// </summary>
            public String BasePosition { get; private set; }            
            
            /// <summary>
            /// 머리말을 포함 함
            /// </summary>
            public bool IsHeadIncluded { get; private set; }
            
            /// <summary>
            /// 꼬리말을 포함 함
            /// </summary>
            public bool IsFootIncluded { get; private set; }

            /// <summary>
            /// 채우기 영역
            /// </summary>
            public String FillArea { get; private set; }

            private UInt16 ID { get; set; }

            /// <summary>
            /// Page Border Fill 생성자
            /// </summary>
            /// <param name="_doc">한/글 문서</param>
            /// <param name="_version">한/글 버전</param>
            /// <param name="_record">쪽 테두리/배경 레코드</param>
            internal PageBorderFill(Document _doc, UInt32 _version, HwpRecord _record)
            {
                if (_record.ID != TagID.HWPTAG_PAGE_BORDER_FILL)
                    throw new HWPInvalidTagException(TagID.HWPTAG_PAGE_BORDER_FILL, _record.ID);

                MemoryStream mem = new MemoryStream(_record.Data);
                BinaryReader br = new BinaryReader(mem);

                UInt32 prop = br.ReadUInt32();
                BasePosition = Constants.PAGEBORDERFILL_BASE_POSITION[prop & 0x00000001];
                FillArea = Constants.PAGEBORDERFILL_FILL_AREA[(prop & 0x00000018) >> 3];

                IsHeadIncluded = (prop & 0x00000002) == 0x00000002;
                IsFootIncluded = (prop & 0x00000004) == 0x00000004;

                LeftSpace = Constants.PointTomm(br.ReadUInt16(), 2);
                RightSpace = Constants.PointTomm(br.ReadUInt16(), 2);
                TopSpace = Constants.PointTomm(br.ReadUInt16(), 2);
                BottomSpace = Constants.PointTomm(br.ReadUInt16(), 2);

                UInt16 id = br.ReadUInt16();
                ID = id;

                BorderFill = _doc.Information.GetBorderFill(id - 1);

                br.Close();
            }
        }
        #endregion
    }
}
