/*
 * Decodes one paragraph shape record into display-ready strings and flags, plus references to the
 * tab definition, the numbering or bullet, and the border fill it points to. Most flags come from
 * bit fields of a leading 32-bit property word. Later fields are read strictly in record order,
 * and two further property words are read only when context.Version is high enough. Referenced
 * objects are fetched from the context by ID during parsing and stored directly on the new object.
 */
namespace MelvoVik.HwpLib
{
    using System;
    using System.IO;
    using System.Text;
    using static MelvoVik.HwpLib.Constants;

    /// <summary>
    /// 문단의 모양을 나타내는 클래스입니다.
    /// </summary>
    public class ParaShape : HwpMeta
    {
        /// <summary>
        /// Most measurements are kept as formatted strings, so callers receive display text rather
        /// than numbers.
        /// </summary>
        public string HorizontalAlign { get; private set; }

        public string VerticalAlign { get; private set; }

        public string LeftMargin { get; private set; }

        public string RightMargin { get; private set; }

        public string IndentOutdent { get; private set; }

        public string LineSpacingType { get; private set; }

        public string LineSpacing { get; private set; }

        public string TopSpacing { get; private set; }

        public string BottomSpacing { get; private set; }

        /// <summary>
        /// All flags below come from property1 except IsOneLine and the two auto-spacing flags.
        /// Those three come from property2 and stay false for versions before 0x05000100.
        /// </summary>
        public bool IsGridUsed { get; private set; }

        public string EnglishLineFeed { get; private set; }

        public string KoreanLineFeed { get; private set; }

        public string MinimumLineFeedSpacing { get; private set; }

        public string HeadType { get; private set; }

        public int Stage { get; private set; }

        public bool IsLonelyLineProtected { get; private set; }

        public bool IsWithNextParagraph { get; private set; }

        public bool IsParagraphProtected { get; private set; }

        public bool IsPageDividingBeforeParagraph { get; private set; }

        public bool IsLineHeightFitFace { get; private set; }

        public bool IsBorderConnected { get; private set; }

        public bool IsMarginIgnored { get; private set; }

        public bool IsParagraphTail { get; private set; }

        public bool IsOneLine { get; private set; }

        public bool IsAutoSpacingBetweenKoreanAndEnglish { get; private set; }

        public bool IsAutoSpacingBetweenKoreanAndNumber { get; private set; }

        /// <summary>
        /// BorderFill is left null when the stored ID is 0. Numbering and Bullet are left null
        /// unless HeadType selects one of them.
        /// </summary>
        public BorderFill BorderFill { get; private set; }

        public string BorderLeftSpacing { get; private set; }

        public string BorderRightSpacing { get; private set; }

        public string BorderTopSpacing { get; private set; }

        public string BorderBottomSpacing { get; private set; }

        public TabDef TabDef { get; private set; }

        public Numbering Numbering { get; private set; }

        public Bullet Bullet { get; private set; }

        /// <summary>
        /// Masks into property1. Each field is shifted down to start at bit 0; for example, the
        /// align mask 0x1C shifted right by 2 yields an index from 0 to 7.
        /// </summary>
        private const uint PROPERTY1_LINE_SPACING_TYPE = 0x00000003;
        private const uint PROPERTY1_PARAGRAPH_ALIGN_TYPE = 0x0000001C;
        private const uint PROPERTY1_ENGLISH_LINE_FEED = 0x00000060;
        private const uint PROPERTY1_KOREAN_LINE_FEED = 0x00000080;
        private const uint PROPERTY1_IS_GRID_USED = 0x00000100;
        private const uint PROPERTY1_MINIMUM_SPACING = 0x0000FE00;
        private const uint PROPERTY1_IS_LONELY_LINE_PROTECTED = 0x00010000;
        private const uint PROPERTY1_IS_WITH_NEXT_PARAGRAPH = 0x00020000;
        private const uint PROPERTY1_IS_PARAGRAPH_PROTECTED = 0x00040000;
        private const uint PROPERTY1_IS_PAGE_DIVIDING_BEFORE_PARAGRAPH = 0x00080000;
        private const uint PROPERTY1_VERTICAL_ALIGN = 0x00300000;
        private const uint PROPERTY1_LINE_HEIGHT_FIT_FACE = 0x00400000;
        private const uint PROPERTY1_PARAGRAPH_HEAD_TYPE = 0x01800000;
        private const uint PROPERTY1_PARAGRAPH_STAGE = 0x0E000000;
        private const uint PROPERTY1_IS_BORDER_CONNECTED = 0x10000000;
        private const uint PROPERTY1_IS_MARGIN_IGNORED = 0x20000000;
        private const uint PROPERTY1_PRAGRAPH_TAIL_TYPE = 0x40000000;

        /// <summary>
        /// Masks into property2, which the record carries only from version 0x05000100.
        /// </summary>
        private const uint PROPERTY2_IS_ONELINE = 0x00000003;
        private const uint PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_ENGLISH = 0x00000010;
        private const uint PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_NUMBER = 0x00000020;

        /// <summary>
        /// Mask into property3, which the record carries only from version 0x05000200.
        /// </summary>
        private const uint PROPERTY3_LINE_SPACING_TYPE = 0x0000001F;

        /// <summary>
        /// 문단 모양 구조체를 파싱합니다.
        /// </summary>
        /// <param name="context">HwpContext.</param>
        /// <param name="_record">문단 모양 레코드.</param>
        /// <returns>파싱된 문단 모양 개체 반환.</returns>
        public static ParaShape Parse(HwpContext context, HwpRecord _record)
        {
            using (MemoryStream ms = new(_record.Data))
            using (BinaryReader br = new(ms, Encoding.Unicode))
            {
                ParaShape paraShape = new();

                // property1 is read first but is decoded in stages below, interleaved with the
                // reads of the fixed fields that follow it.
                uint property1 = br.ReadUInt32();

                paraShape.HorizontalAlign = PARA_HORIZONTAL_ALIGN[(property1 & PROPERTY1_PARAGRAPH_ALIGN_TYPE) >> 2];
                paraShape.VerticalAlign = PARA_VERTICAL_ALIGN[(property1 & PROPERTY1_VERTICAL_ALIGN) >> 20];
                // Each value is halved by integer division before PointTopt, which truncates
                // toward zero: a stored 7 becomes 3, and -7 becomes -3.
                paraShape.LeftMargin = PointTopt(br.ReadInt32() / 2, 1);
                paraShape.RightMargin = PointTopt(br.ReadInt32() / 2, 1);

                // The sign selects the label and the absolute value is formatted. A stored -400
                // gives -200, so the text is the outdent label followed by PointTopt(200, 1); zero
                // gives the plain label instead.
                int nHalfPoint = br.ReadInt32() / 2;
                if (nHalfPoint == 0) paraShape.IndentOutdent = "보통";
                else paraShape.IndentOutdent = string.Format("{0} {1}", nHalfPoint > 0 ? "들여쓰기" : "내어쓰기", PointTopt(Math.Abs(nHalfPoint), 1));

                paraShape.TopSpacing = PointTopt(br.ReadInt32() / 2, 1);
                paraShape.BottomSpacing = PointTopt(br.ReadInt32() / 2, 1);

                // Line spacing is read here to keep the reader in record order, but it is only
                // interpreted below, once its type is known. On newer versions that type comes
                // from property3, which is stored later in the record.
                int nLineSpacing = br.ReadInt32();

                paraShape.IsGridUsed = (property1 & PROPERTY1_IS_GRID_USED) == PROPERTY1_IS_GRID_USED;

                paraShape.EnglishLineFeed = PARA_ENGLISH_LINEFEED[(property1 & PROPERTY1_ENGLISH_LINE_FEED) >> 5];
                paraShape.KoreanLineFeed = PARA_KOREAN_LINEFEED[(property1 & PROPERTY1_KOREAN_LINE_FEED) >> 7];
                // Seven bits give a value from 0 to 127 that is subtracted from 100; a field of 20
                // yields "80%".
                paraShape.MinimumLineFeedSpacing = (100u - ((property1 & PROPERTY1_MINIMUM_SPACING) >> 9)).ToString() + '%';
                paraShape.HeadType = PARA_HEAD_TYPE[(property1 & PROPERTY1_PARAGRAPH_HEAD_TYPE) >> 23];
                // Three bits give a stage from 0 to 7.
                paraShape.Stage = (int)((property1 & PROPERTY1_PARAGRAPH_STAGE) >> 25);

                paraShape.IsLonelyLineProtected = (property1 & PROPERTY1_IS_LONELY_LINE_PROTECTED) == PROPERTY1_IS_LONELY_LINE_PROTECTED;
                paraShape.IsWithNextParagraph = (property1 & PROPERTY1_IS_WITH_NEXT_PARAGRAPH) == PROPERTY1_IS_WITH_NEXT_PARAGRAPH;
                paraShape.IsParagraphProtected = (property1 & PROPERTY1_IS_PARAGRAPH_PROTECTED) == PROPERTY1_IS_PARAGRAPH_PROTECTED;
                paraShape.IsPageDividingBeforeParagraph = (property1 & PROPERTY1_IS_PAGE_DIVIDING_BEFORE_PARAGRAPH) == PROPERTY1_IS_PAGE_DIVIDING_BEFORE_PARAGRAPH;
                paraShape.IsLineHeightFitFace = (property1 & PROPERTY1_LINE_HEIGHT_FIT_FACE) == PROPERTY1_LINE_HEIGHT_FIT_FACE;
                paraShape.IsBorderConnected = (property1 & PROPERTY1_IS_BORDER_CONNECTED) == PROPERTY1_IS_BORDER_CONNECTED;
                paraShape.IsMarginIgnored = (property1 & PROPERTY1_IS_MARGIN_IGNORED) == PROPERTY1_IS_MARGIN_IGNORED;
                paraShape.IsParagraphTail = (property1 & PROPERTY1_PRAGRAPH_TAIL_TYPE) == PROPERTY1_PRAGRAPH_TAIL_TYPE;

                ushort nTabShape = br.ReadUInt16();
                // The tab definition ID is used exactly as stored, unlike the border fill ID
                // further down.
                paraShape.TabDef = context.GetMeta<TabDef>(nTabShape);

                // 문단 번호처럼
                ushort nNumberingShape = br.ReadUInt16();

                // The same ID selects a Numbering or a Bullet depending on HeadType. This switch
                // matches the exact strings in PARA_HEAD_TYPE, so changing those strings silently
                // stops the lookup. Any other head type ignores the ID.
                switch (paraShape.HeadType)
                {
                    case "개요 문단":
                    case "번호 문단":
                        paraShape.Numbering = context.GetMeta<Numbering>(nNumberingShape);
                        break;
                    case "글머리표 문단":
                        paraShape.Bullet = context.GetMeta<Bullet>(nNumberingShape);
                        break;
                }

                // The border fill ID is 1-based and 0 means no border fill, so a stored 3 fetches
                // entry 2.
                ushort pw2K = br.ReadUInt16();
                if (pw2K > 0)
                    paraShape.BorderFill = context.GetMeta<BorderFill>(pw2K - 1);

                // Four 16-bit border spacings follow, in the order left, right, top, bottom, and
                // each is formatted with PointTomm.
                paraShape.BorderLeftSpacing = PointTomm(br.ReadInt16(), 2);
                paraShape.BorderRightSpacing = PointTomm(br.ReadInt16(), 2);
                paraShape.BorderTopSpacing = PointTomm(br.ReadInt16(), 2);
                paraShape.BorderBottomSpacing = PointTomm(br.ReadInt16(), 2);

                uint property2 = 0;
                // Version gates must match the record layout exactly: an extra or missing read
                // would shift every field that follows.
                if (context.Version >= 0x05000100u)
                {
                    property2 = br.ReadUInt32();
                }

                uint property3 = 0;

                if (context.Version >= 0x05000200u)
                {
                    property3 = br.ReadUInt32();

                    // This 32-bit value is read only to move the reader past it.
                    int nReserved = br.ReadInt32();

                    // Combining the two masks leaves only the low three bits, which gives an index
                    // from 0 to 7. Older records fall back to the 2-bit field in property1, which
                    // gives 0 to 3.
                    byte bType = (byte)(property3 & PROPERTY3_LINE_SPACING_TYPE & 0x07);
                    paraShape.LineSpacingType = PARA_LINE_SPACING[bType];
                }
                else
                {
                    byte bType = (byte)(property1 & PROPERTY1_LINE_SPACING_TYPE);
                    paraShape.LineSpacingType = PARA_LINE_SPACING[bType];
                }

                // Only the "글자에 따라" type is shown as a percentage, so a stored 160 becomes "160%".
                // Every other type is shown as its label followed by PointTopt of the raw value.
                switch (paraShape.LineSpacingType)
                {
                    case "글자에 따라":
                        paraShape.LineSpacing = nLineSpacing.ToString() + '%';
                        break;
                    default:
                        paraShape.LineSpacing = string.Format("{0} {1}", paraShape.LineSpacingType, PointTopt(nLineSpacing, 0));
                        break;
                }

                // The mask covers two bits and both must be set: property2 equal to 1 gives false,
                // while 3 gives true.
                paraShape.IsOneLine = (property2 & PROPERTY2_IS_ONELINE) == PROPERTY2_IS_ONELINE;
                paraShape.IsAutoSpacingBetweenKoreanAndEnglish = (property2 & PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_ENGLISH) == PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_ENGLISH;
                paraShape.IsAutoSpacingBetweenKoreanAndNumber = (property2 & PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_NUMBER) == PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_NUMBER;

                // The finished shape is passed to context.PushMeta, and that call's result is what
                // Parse returns.
                return context.PushMeta(paraShape);
            }
        }
    }
}
