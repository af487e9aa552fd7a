/*
 * Decodes the object header shared by shapes, pictures and other placed objects: offsets, size,
 * z-order, outer margins, an optional description text, and a 32-bit property word. The bit fields
 * of that word select placement and wrapping labels from Constants tables. When the record's first
 * child is a list header, that header and the paragraph records after it are popped from _record
 * into Caption.
 */
namespace MelvoVik.HwpLib
{
    public class Component : Control
    {
        public string Size { get; protected set; }

        /* 업데이트 2019.12.12 - 크기 고정도 파싱하도록 */
        public bool FixedSize { get; protected set; }

        public int XOffset { get; protected set; }

        public int YOffset { get; protected set; }

        public uint Width { get; private set; }

        public uint Height { get; private set; }

        public int ZOrder { get; private set; }

        public string LeftMargin { get; private set; }  // mm

        public string RightMargin { get; private set; } // mm

        public string TopMargin { get; private set; }   // mm

        public string BottomMargin { get; private set; }    // mm

        /* 표 71 컨트롤 id에 'gso '로 설정된 컨트롤이 글자처럼 취급 할 지의 여부 */
        public bool IsLikeCharacter { get; private set; }

        /* 표 70 글자처럼 취급 설정이 되지 않았을 때 줄간격 영향 (orgLineSpace viewLineSpace) */
        public bool IsAffectLineSpacing { get; private set; }

        /* 표 71 개체 세로 위치 변위 기준 (TopNBottom で 사용되는 속성) */
        public string VerticalRelativeTo { get; private set; }

        /* 표 71 사람이 보기에 개체의 상하오프셋에 따른 위치를 기술 */
        public string VerticalPosition { get; private set; }

        /* 표 71 개체 가로 위치 변위 기준 (TopNBottom で 사용되는 속성) */
        public string HorizontalRelativeTo { get; private set; }

        /* 표 71 사람이 보기에 개체의 좌우오프셋에 따른 위치 기술 */
        public string HorizontalPosition { get; private set; }

        /* 표 72 양쪽 어울림일 경우 양 옆에 텍스트를 배치 시키지 않는 조건 지정 */
        public bool IsLimitYOffsetAtParagraph { get; private set; }

        /* 표 72 세로 위치가 '문단'/'단' 인 상태에서 다른 개체와 겹칠 경우 */
        public bool CanOverwrap { get; private set; }

        /* 표 71 표 : Width, TopAndBottom, Absolute, TreatAsChar일 경우 Paper 와 동일 */
        /* 그 외에는 모두 Paper로 다시 설정해줌. */
        public string WidthRelativeTo { get; private set; }

        /* 표 72 높이 기준 */
        public string HeightRelativeTo { get; private set; }

        /* 표 72 본문 영역에 속하는 지를 결정 */
        public bool IsProtectedAtParagraph { get; private set; }

        /* 표 71 개체와 본문과의 배치 관계를 기술 */
        public string TextFloat { get; private set; }

        /* 표 71 어울림 설정이 될 경우 본문 중에서 여러 줄 중 텍스트가 위치할 위치를 결정 */
        public string TextPosition { get; private set; }

        /* 표 71 개체 설명에서 자동 번호 매겨질 개체의 종류 설정 */
        public string NumberingType { get; private set; }

        public string Comment { get; private set; }

        /// <summary>
        /// True only when parsing found a list header as the first child.
        /// </summary>
        public bool HasCaption { get => Caption != null; }

        public ListHeader Caption { get; private set; }

        /// <summary>
        /// Reading starts 4 bytes into the record data. The fields run: property, Y offset, X
        /// offset, width, height, z-order, four ushort margins, then, for newer versions, the
        /// instance ID and comment.
        /// </summary>
        public Component(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            using var ms = new System.IO.MemoryStream(_record.Data, 4, _record.Data.Length - 4);
            using var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode);

            uint property = br.ReadUInt32();
            this.YOffset = br.ReadInt32();
            this.XOffset = br.ReadInt32();
            this.Width = br.ReadUInt32();
            this.Height = br.ReadUInt32();
            // Width and Height keep the raw values; only Size holds the converted "W x H" text,
            // built with 2 as the precision argument.
            this.Size = $"{Constants.PointTomm(Width, 2)} x {Constants.PointTomm(Height, 2)}";
            // FixedSize reads bit 20, the same bit that IsProtectedAtParagraph reads below.
            this.FixedSize = ((property & 1 << 20) == 1 << 20); /* Updated */
            this.ZOrder = br.ReadInt32();
            this.LeftMargin = Constants.PointTomm(br.ReadUInt16(), 2);    // mm
            this.RightMargin = Constants.PointTomm(br.ReadUInt16(), 2);   // mm
            this.TopMargin = Constants.PointTomm(br.ReadUInt16(), 2); // mm
            this.BottomMargin = Constants.PointTomm(br.ReadUInt16(), 2);  // mm
            // An instance ID and a length-prefixed comment follow only when context.Version is at
            // least 83886336; otherwise Comment stays null. commentLength counts UTF-16
            // characters, because the reader uses Encoding.Unicode.
            if (context.Version >= 83886336)
            {
                uint instanceID = br.ReadUInt32();
                ushort commentLength = br.ReadUInt16();
                this.Comment = new string(br.ReadChars(commentLength));
            }

            // Bit layout: 0 like-character, 3-4 vertical base, 5-7 vertical position, 8-9
            // horizontal base, 10-12 horizontal position, 13 and 14 flags, 15-17 width base, 18-19
            // height base, 20 protect, 21-23 text float, 24-25 text position, 26-27 numbering.
            // Example: 0x00200001 sets IsLikeCharacter and picks OBJECT_TEXT_FLOAT[1].
            this.IsLikeCharacter = ((property & 1) == 1);
            // Read from bit 2, independent of IsLikeCharacter.
            this.IsAffectLineSpacing = (((property >> 2) & 1) == 1);
            this.VerticalRelativeTo = Constants.OBJECT_VERTICAL_RELATIVE_TO[(int)((property >> 3) & 3)];
            this.VerticalPosition = Constants.OBJECT_VERTICAL_POSITION[(int)((property >> 5) & 7)];    /* Unknown이 없으니 주의! */
            this.HorizontalRelativeTo = Constants.OBJECT_HORIZONTAL_RELATIVE_TO[(int)((property >> 8) & 3)];
            this.HorizontalPosition = Constants.OBJECT_HORIZONTAL_POSITION[(int)((property >> 10) & 7)];   /* Unknown이 없으니 주의! */
            this.IsLimitYOffsetAtParagraph = (((property >> 13) & 1) == 1);
            this.CanOverwrap = (((property >> 14) & 1) == 1);
            this.WidthRelativeTo = Constants.OBJECT_WIDTH_RELATIVE_TO[(int)((property >> 15) & 7)];
            this.HeightRelativeTo = Constants.OBJECT_HEIGHT_RELATIVE_TO[(int)((property >> 18) & 3)];
            this.IsProtectedAtParagraph = (((property >> 20) & 1) == 1);
            this.TextFloat = Constants.OBJECT_TEXT_FLOAT[(int)((property >> 21) & 7)];  /* Unknown이 없으니 주의! */
            this.TextPosition = Constants.OBJECT_TEXT_POSITION[(int)((property >> 24) & 3)];    /* Unknown이 없으니 주의! */
            this.NumberingType = Constants.OBJECT_NUMBERING_TYPE[(int)((property >> 26) & 3)]; /* Unknown이 없으니 주의! */

            /* 캡션 파싱 - 내 하위 바로 아래 ListHeader만 캡션일 수 있으므로 편의상 정보를 가져옴 */
            if (_record.Count == 0) return;
            var subRecord = _record.GetChild(0);
            if (subRecord.ID == TagID.HWPTAG_LIST_HEADER)
            {
                // The header is popped first, then ParagraphCount more records are popped and
                // added, so the caption takes exactly the number of records its header states.
                this.Caption = new ListHeader(context, _record.Pop(), ListHeader.ContainerType.Caption);
                for (int i = 0; i < this.Caption.ParagraphCount; i++)
                {
                    this.Caption.Add(context, _record.Pop());
                }
            }
        }

        public override string ToString() { return $"[개체]"; }
    }
}
