/*
 * Parses a section-definition control and its six child records, then makes the section current in
 * the context and starts a new page. The main record gives hiding flags, text direction, column
 * spacing, tab size, numbering and starting counters. The children come in a fixed order: paper
 * layout, footnote style, endnote style, then page border fills for both, even and odd pages. The
 * nested types PageDef, NoteShape and PageBorderFill each parse one child and throw
 * HWPInvalidTagException when its tag does not match, so a child out of order stops the whole
 * section.
 */
using System;
using System.IO;
using System.Text; 
using static MelvoVik.HwpLib.Constants;
using System.Diagnostics;

namespace MelvoVik.HwpLib {
    /// <summary>구역 정의, PageDefine(1), NoteShape(2), PageBorderFill(3) 을 Child 로 가진 Control</summary>
    public class SectionDefine : Control {
        public const string ID = "secd";

        /// <summary>단 사이 간격 (mm 단위 문자열)</summary>
        public string ColumnSpace { get; private set; }

        /// <summary>세로줄 맞춤</summary>
        public ushort VerticalLineAlignment { get; private set; }

        /// <summary>가로줄 맞춤</summary>
        public ushort HorizontalLineAlignment { get; private set; }

        /// <summary>기본 탭 간격</summary>
        public uint DefaultTabSize { get; private set; }

        /// <summary>번호 문단 모양</summary>
        public Numbering Numbering { get; private set; }

        /// <summary>쪽 번호</summary>
        public ushort PageNumber { get; private set; }

        /// <summary>그림 번호</summary>
        public ushort PictureNumber { get; private set; }

        /// <summary>표 번호</summary>
        public ushort TableNumber { get; private set; }

        /// <summary>수식 번호</summary>
        public ushort EquationNumber { get; private set; }

        /// <summary>머리말을 감출 지의 여부</summary>
        public bool IsHeadHiding { get; private set; }

        /// <summary>꼬리말을 감출 지의 여부</summary>
        public bool IsFootHiding { get; private set; }

        /// <summary>바탕쪽을 감출 지의 여부</summary>
        public bool IsBackPageHiding { get; private set; }

        /// <summary>테두리를 감출 지의 여부</summary>
        public bool IsBorderHiding { get; private set; }

        /// <summary>배경을 감출 지의 여부</summary>
        public bool IsBackgroundHiding { get; private set; }

        /// <summary>쪽 번호를 감출 지의 여부</summary>
        public bool IsPageNumberHiding { get; private set; }

        /// <summary>첫 쪽에만 쪽 테두리를 보일지의 여부</summary>
        public bool IsBorderPresentedAtFirstPage { get; private set; }

        /// <summary>첫 쪽에만 배경 그림을 보일지의 여부</summary>
        public bool IsBackgroundPresentedAtFirstPage { get; private set; }

        /// <summary>원고 방향의 배치 (가로, 세로)</summary>
        public string TextDirection { get; private set; }

        /// <summary>쪽의 내용에 여백만 있을 경우 이를 무시할지의 여부</summary>
        public bool IsEmptyLineHiding { get; private set; }

        /// <summary>구역 나누기 때 새 번호로 표시할지</summary>
        public uint IsPageNumberApplyingBySectionDivision { get; private set; }

        /// <summary>표준 구역 정의</summary>
        public bool IsSquardPage { get; private set; }

        /// <summary>언어</summary>
        public ushort Language { get; private set; }

        /// <summary>PageDefine</summary>
        public PageDef PageDefine { get; private set; }

        /// <summary>FootNoteShape</summary>
        public NoteShape FootNoteShape { get; private set; }

        /// <summary>EndNoteShape</summary>
        public NoteShape EndNoteShape { get; private set; }

        /// <summary>양 쪽면 모두에 적용되는 PageBorderFill</summary>
        public PageBorderFill BothPageBorderFill { get; private set; }

        /// <summary>Even Page (짝수 쪽)에만 적용되는 PageBorderFill</summary>
        public PageBorderFill EvenPageBorderFill { get; private set; }

        /// <summary>Odd Page (홀수 쪽)에만 적용되는 PageBorderFill</summary>
        public PageBorderFill OddPageBorderFill { get; private set; }

        /// <summary>생성자</summary>
        /// <param name="context">HwpDocument</param>
        /// <param name="_record">HwpRecord</param>
        public SectionDefine(HwpContext context, HwpRecord _record) : base(context, _record) {

            // This is debug output only, since Debug.WriteLine calls are removed from builds
            // without DEBUG.
            Debug.WriteLine("SectionDefine 생성");

            // The first four bytes of the record are skipped before the property word.
            using (MemoryStream stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4))
            using (BinaryReader reader = new BinaryReader(stream, Encoding.Unicode)) {
                uint propertey1 = reader.ReadUInt32();
                // Bits 0-5 are hiding flags and bits 8-9 the first-page-only flags. For example,
                // 0x00000121 hides the header and page number and shows the border on the first
                // page only.
                IsHeadHiding = (propertey1 & 0x1) == 0x1;
                IsFootHiding = (propertey1 & 0x2) == 0x2;
                IsBackPageHiding = (propertey1 & 0x4) == 0x4;
                IsBorderHiding = (propertey1 & 0x8) == 0x8;
                IsBackgroundHiding = (propertey1 & 0x10) == 0x10;
                IsPageNumberHiding = (propertey1 & 0x20) == 0x20;
                IsBorderPresentedAtFirstPage = (propertey1 & 0x100) == 0x100;
                IsBackgroundPresentedAtFirstPage = (propertey1 & 0x200) == 0x200;

                // Bits 16-18 pick the text direction and bit 19 is the empty-line flag. Bits 20-21
                // are kept as a raw two-bit value from 0 to 3, and bit 22 is the standard-page
                // flag.
                TextDirection = SECTION_TEXT_DIRECTION[(propertey1 & 0x70000) >> 16];
                IsEmptyLineHiding = (propertey1 & 0x80000) == 0x80000;
                IsPageNumberApplyingBySectionDivision = ((propertey1 & 0x300000) >> 20);
                IsSquardPage = (propertey1 & 0x400000) == 0x400000;
                
                //쪽 설정 정보
                ColumnSpace = PointTomm(reader.ReadUInt16(), 2);
                VerticalLineAlignment = reader.ReadUInt16();
                HorizontalLineAlignment = reader.ReadUInt16();
                DefaultTabSize = reader.ReadUInt32();
                // The stored numbering ID is one-based, so 1 selects GetMeta<Numbering>(0); the
                // subtraction is done in int.
                Numbering = context.GetMeta<Numbering>(reader.ReadUInt16() - 1);
                // The page, picture, table and equation starting numbers are kept exactly as read.
                PageNumber = reader.ReadUInt16();

                PictureNumber = reader.ReadUInt16();

                TableNumber = reader.ReadUInt16();

                EquationNumber = reader.ReadUInt16();

                // The language field is read only when the context Version is at least 0x05000105.
                // Older files get 0 without a read.
                Language = context.Version >= 0x05000105u ? reader.ReadUInt16() : (ushort)0;
            }

            // Fewer than six children is an error, and children beyond the sixth are ignored.
            if (_record.Count < 6)
                throw new HWPInvalidOperationException("HWPTAG_CTRL_HEADER 가 6개의 하위 레코드를 가지고 있지 않습니다.");

            // Children must come in this order, because each constructor checks its own tag and
            // throws on a mismatch.
            PageDefine = new PageDef(_record.GetChild(0));
            FootNoteShape = new NoteShape(_record.GetChild(1));
            EndNoteShape = new NoteShape(_record.GetChild(2));
            BothPageBorderFill = new PageBorderFill(context, _record.GetChild(3));
            EvenPageBorderFill = new PageBorderFill(context, _record.GetChild(4));
            OddPageBorderFill = new PageBorderFill(context, _record.GetChild(5));

            // A failing child throws before this point, so the section is never registered and no
            // page is started. The other controls read the current Page through GetContext<Page>.
            context.SetContext(this);
            context.NewPage();
        }

        public override string ToString() {
            return "[구역 정의]";
        }

        /// <summary>용지 정보</summary>
        public class PageDef {
            /// <summary>용지 크기</summary>
            public string Size { get; private set; }

            /// <summary>용지 방향 (가로, 세로)</summary>
            public string Direction { get; private set; }

            /// <summary>제본 (한쪽, 맞쪽, 위로 넘기기)</summary>
            public string Binding { get; private set; }

            /// <summary>
            /// The four page margins are converted by PointTomm, like the head, foot and binding
            /// margins.
            /// </summary>
            public string LeftMargin { get; private set; }
            public string RightMargin { get; private set; }
            public string TopMargin { get; private set; }
            public string BottomMargin { get; private set; }

            /// <summary>머리말 여백</summary>
            public string HeadMargin { get; private set; }

            /// <summary>꼬리말 여백</summary>
            public string FootMargin { get; private set; }

            /// <summary>제본 여백</summary>
            public string BindingMargin { get; private set; }

            /// <summary>생성자</summary>
            /// <param name="_record">레코드</param>
            public PageDef(HwpRecord _record)
            {
                // Only a page-definition record is accepted.
                if (_record.ID != TagID.HWPTAG_PAGE_DEF)
                    throw new HWPInvalidTagException(TagID.HWPTAG_PAGE_DEF, _record.ID);

                using (MemoryStream Stream = new MemoryStream(_record.Data))
                using (BinaryReader Reader = new BinaryReader(Stream, Encoding.Unicode)) {
                    //용지 크기 (0)
                    uint width = Reader.ReadUInt32();
                    uint height = Reader.ReadUInt32();

                    //용지 여백 (8)
                    LeftMargin = PointTomm(Reader.ReadUInt32());
                    RightMargin = PointTomm(Reader.ReadUInt32());
                    TopMargin = PointTomm(Reader.ReadUInt32());
                    BottomMargin = PointTomm(Reader.ReadUInt32());
                    HeadMargin = PointTomm(Reader.ReadUInt32());
                    FootMargin = PointTomm(Reader.ReadUInt32());
                    BindingMargin = PointTomm(Reader.ReadUInt32());

                    //용지 방향 등 (36)
                    uint dwProperty = Reader.ReadUInt32();
                    // Bit 0 picks the direction and bits 1-2 the binding.
                    Direction = PAGEDEF_PAGE_DIRECTION[(dwProperty & 0x01)];
                    Binding = PAGEDEF_BINDING_TYPE[(dwProperty & 0x06) >> 1];

                    // When Direction is 세로 the size reads width x height. Otherwise the two
                    // converted values are swapped, so the stored height comes first.
                    if (Direction == "세로")
                        Size = PointTomm(width) + " x " + PointTomm(height);
                    else
                        Size = PointTomm(height) + " x " + PointTomm(width);
                }
            }
        }

        /// <summary>주석 정보</summary>
        public struct NoteShape {
            /// <summary>
            /// NoteShape is a struct, so FootNoteShape and EndNoteShape hand out copies rather than
            /// shared instances.
            /// </summary>
            public char UserSymbol; // 사용자 기호
            public char Prefix; // 앞 장식 문자
            public char Postfix; // 뒤 장식 문자
            public ushort StartNumber; // 시작 번호
            public uint LineLength; // 구분선 길이
            public ushort LineTopMargin; // 구분선 위 여백
            public ushort LineBottomMargin; // 구분선 아래 여백
            public ushort SpaceMargin; // 주석 사이 여백
            public uint LineColor; // 구분선 색상

            /// <summary>구분선 길이 형식</summary>
            private uint dwLineLengthType;

            /// <summary>속성</summary>
            private uint dwProperty;

            /// <summary>구분선 길이 형식</summary>
            public string LineLengthType {
                // Indexes FNSHAPE_LINE_LENGTH by the derived type, which Math.Min keeps between 0
                // and 4.
                get { return FNSHAPE_LINE_LENGTH[dwLineLengthType]; }
            }

            /// <summary>구분선 길이 형식 값</summary>
            public uint LineLengthTypeValue {
                get { return dwLineLengthType; }
            }

            /// <summary>구분선 종류</summary>
            private byte bLineShape;
            /// <summary>
            /// Line shape and line width index the shared tables by their raw bytes, and the Value
            /// properties expose those bytes.
            /// </summary>
            public string LineShape { get { return COMMON_LINE_SHAPE[bLineShape]; } }
            public byte LineShapeValue { get { return bLineShape; } }

            /// <summary>구분선 굵기</summary>
            private byte bLineWidth;
            public string LineWidth { get { return COMMON_LINE_WIDTH[bLineWidth]; } }
            public byte LineWidthValue { get { return bLineWidth; } }

            /// <summary>문자표로 표현된 번호 모양</summary>
            public string NumberingShape {
                get {
                    // Uses the low byte of the property: table indexes come first, then 0x80 for
                    // the four-character repeat. Every other value, 0x81 included, is reported as
                    // user-defined.
                    byte index = (byte)(dwProperty & 0xFF);

                    if (index < NUMBERING_STYLE.Length)
                        return NUMBERING_STYLE[index];
                    else if (index == 0x80)
                        return "4가지 문자 반복";
                    return "사용자 지정 문자 반복";
                }
            }

            /// <summary>각주 위치</summary>
            public string FootNotePosition {
                get {
                    // Footnote and endnote positions read the same bits 8-9 through different
                    // tables, so one NoteShape answers both.
                    byte position = (byte)((dwProperty & 0x0300) >> 8);
                    return FNSHAPE_FOOTNOTE_POSITION[position];
                }
            }

            public byte FootNotePositionValue {
                get {
                    return (byte)((dwProperty & 0x0300) >> 8);
                }
            }

            /// <summary>미주 위치</summary>
            public string EndNotePosition {
                get {
                    byte position = (byte)((dwProperty & 0x0300) >> 8);
                    return FNSHAPE_ENDNOTE_POSITION[position];
                }
            }

            /// <summary>주석 번호 매기기 방법</summary>
            public string NoteNumberingMethod {
                get {
                    // Bits 10-11 pick the numbering method, and bits 12 and 13 are the superscript
                    // and beside-text flags below.
                    byte method = (byte)((dwProperty & 0x0C00) >> 10);
                    return FNSHAPE_NOTE_NUMBERING_METHOD[method];
                }
            }

            /// <summary>주석 번호를 위 첨자로 표시할 지의 여부</summary>
            public bool IsNumberSmall { get { return (dwProperty & 0x1000) == 0x1000; } }

            /// <summary>주석 번호를 텍스트 바로 뒤에 붙일 지 여부</summary>
            public bool IsNumberBesideText { get { return (dwProperty & 0x2000) == 0x2000; } }

            /// <summary>생성자</summary>
            public NoteShape(HwpRecord _record) {
                // Only a footnote-shape record is accepted, so the endnote-shape child must carry
                // this same tag.
                if (_record.ID != TagID.HWPTAG_FOOTNOTE_SHAPE)
                    throw new HWPInvalidTagException(TagID.HWPTAG_FOOTNOTE_SHAPE, _record.ID);
                var ms = new MemoryStream(_record.Data);
                var br = new BinaryReader(ms, Encoding.Unicode);
                // Fields are read in storage order, and moving one read shifts every later field.
                dwProperty = br.ReadUInt32();
                UserSymbol = br.ReadChar();
                Prefix = br.ReadChar();
                Postfix = br.ReadChar();
                StartNumber = br.ReadUInt16();
                LineLength = br.ReadUInt32(); //구분선 길이. HWPUNIT
                // Only the four largest LineLength values map to types 0-3: uint.MaxValue gives 0
                // and uint.MaxValue - 3 gives 3. Any ordinary length, such as 15000, gives 4. The
                // subtraction cannot underflow.
                dwLineLengthType = Math.Min(uint.MaxValue - LineLength, 4);//LineLength 에 따라 구분선 길이 종류를 설정
                LineTopMargin = br.ReadUInt16(); //구분선 위 여백
                LineBottomMargin = br.ReadUInt16(); //구분선 아래 여백
                SpaceMargin = br.ReadUInt16(); //주석 사이 여백
                bLineShape = br.ReadByte(); //구분선 종류
                bLineWidth = br.ReadByte(); //구분선 굵기
                LineColor = br.ReadUInt32(); //구분선 색상

                br.Close();
                ms.Close();
            }
        }

        /// <summary>쪽 테두리/배경</summary>
        public class PageBorderFill {
            /// <summary>쪽 테두리/배경 스타일</summary>
            public BorderFill BorderFill { get; private set; }

            /// <summary>왼쪽 간격. mm 단위 문자열</summary>
            public string LeftSpace { get; private set; }

            /// <summary>오른쪽 간격. mm 단위 문자열</summary>
            public string RightSpace { get; private set; }

            /// <summary>위 간격. mm 단위 문자열</summary>
            public string TopSpace { get; private set; }

            /// <summary>아래 간격. mm 단위 문자열</summary>
            public string BottomSpace { get; private set; }

            /// <summary>기준 (본문, 쪽)</summary>
            public string BasePosition { get; private set; }

            /// <summary>머리말 포함 여부</summary>
            public bool IsHeadIncluded { get; private set; }

            /// <summary>꼬리말 포함 여부</summary>
            public bool IsFootIncluded { get; private set; }

            /// <summary>채움영역 (종이 전체, 테두리 내부)</summary>
            public string FillArea { get; private set; }

            /// <summary>기본값 여부</summary>
            public bool IsDefault { get; private set; }

            /// <summary>
            /// Internal, so it is built only within this library from a section's child record.
            /// </summary>
            internal PageBorderFill(HwpContext context, HwpRecord _record) {
                if (_record.ID != TagID.HWPTAG_PAGE_BORDER_FILL)
                    throw new HWPInvalidTagException(TagID.HWPTAG_PAGE_BORDER_FILL, _record.ID);

                using (MemoryStream Stream = new MemoryStream(_record.Data))
                using (BinaryReader Reader = new BinaryReader(Stream, Encoding.Unicode)) {
                    uint dwProperty = Reader.ReadUInt32();

                    // Bit 0 picks the base position and bits 3-4 the fill area; bits 1 and 2 are
                    // the header and footer inclusion flags.
                    BasePosition = PAGEBORDERFILL_BASE_POSITION[(dwProperty & 0x01)];
                    FillArea = PAGEBORDERFILL_FILL_AREA[(dwProperty & 0x18) >> 3];
                    IsHeadIncluded = (dwProperty & 0x02) == 0x02;
                    IsFootIncluded = (dwProperty & 0x04) == 0x04;

                    // The four spacings are 16-bit values converted by PointTomm.
                    LeftSpace = PointTomm(Reader.ReadUInt16(), 2);
                    RightSpace = PointTomm(Reader.ReadUInt16(), 2);
                    TopSpace = PointTomm(Reader.ReadUInt16(), 2);
                    BottomSpace = PointTomm(Reader.ReadUInt16(), 2);

                    ushort bfID = Reader.ReadUInt16();

                    // Up to Version 0x05000300, an ID of 0 means default and gets a new
                    // BorderFill, and other IDs are one-based (2 reads GetMeta(1)). In later
                    // versions an ID of 1 counts as default but is still looked up, at index 0.
                    if (context.Version <= 0x05000300u) {
                        IsDefault = bfID == 0;
                        BorderFill = IsDefault ? new BorderFill() : context.GetMeta<BorderFill>(bfID - 1);
                    }
                    else {
                        IsDefault = bfID == 1;
                        BorderFill = context.GetMeta<BorderFill>(bfID - 1);
                    }
                }
            }
        }
    }

}
