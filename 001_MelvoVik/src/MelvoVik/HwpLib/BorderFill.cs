/*
 * Decodes one border/fill record into a BorderFill: a 16-bit property word, four edge lines, a
 * diagonal line whose slash, backslash and centre-line indices come from property bits, then a
 * 32-bit fill mask followed by optional colour, gradient and image blocks in that fixed order.
 * Parse drives a single BinaryReader through the nested constructors, so each one consumes its
 * bytes in turn and the order of calls is the record layout. An image block is linked to a
 * BinaryData entry already held by the HwpContext, and the finished object is registered back
 * through PushMeta. The nested types turn raw codes into names, define the equality rules used to
 * compare styles, and build the Korean summary strings.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 테두리/배경 데이터.
    /// </summary>
    public class BorderFill : HwpMeta
    {
        /// <summary>
        /// Shared instance built by the default constructor, so it has no fill, zero property bits
        /// and all-zero edge and diagonal lines.
        /// </summary>
        public static BorderFill Empty = new BorderFill();

        #region 비트 마스크 및 기타 상수
        /// <summary>
        /// 3D 모양 사용 여부 비트마스크.
        /// </summary>
        private const ushort PROPERTY_IS_3D_EFFECT_USED = (ushort)0x0001u;

        /// <summary>
        /// 그림자 사용 여부 비트마스크.
        /// </summary>
        private const ushort PROPERTY_IS_SHADOW_USED = (ushort)0x0002u;

        /// <summary>
        /// 대각선 슬래시 비트마스크.
        /// </summary>
        private const ushort PROPERTY_SLASH_TYPE = (ushort)0x001Cu;

        /// <summary>
        /// 대각선 역슬래시 비트마스크.
        /// </summary>
        private const ushort PROPERTY_BACKSLASH_TYPE = (ushort)0x00E0u;

        #region 테두리 채움 정보
        /// <summary>
        /// 색(면색, 무늬색/무늬 모양) 정보.
        /// </summary>
        public const string FILLTYPE_COLOR = "색";

        /// <summary>
        /// 이미지 정보.
        /// </summary>
        public const string FILLTYPE_IMAGE = "그림";

        /// <summary>
        /// 그러데이션 정보.
        /// </summary>
        public const string FILLTYPE_GRADIATION = "그러데이션";

        /// <summary>
        /// 채움 없음(기본값).
        /// </summary>
        public const string FILLTYPE_NONE = "없음";

        /// <summary>
        /// 채움 영역이 없음
        /// </summary>
        internal const uint FILL_TYPE_NONE = 0x00000000u;

        /// <summary>
        /// 색(면색, 무늬색/무늬 모양) 정보
        /// </summary>
        internal const uint FILL_TYPE_COLOR = 0x00000001u;

        /// <summary>
        /// 그림 정보
        /// </summary>
        internal const uint FILL_TYPE_IMAGE = 0x00000002u;

        /// <summary>
        /// 그러데이션 정보
        /// </summary>
        internal const uint FILL_TYPE_GRADIATION = 0x00000004u;
        #endregion
        #endregion

        #region 필드
        /// <summary>
        /// Raw property word as read from the record; bits 0 and 1 back Is3DEffectUsed and
        /// IsShadowUsed, and Parse derives the diagonal indices from higher bits of the same word.
        /// </summary>
        private ushort wProperty;
        /// <summary>
        /// Raw fill mask; the colour, image and gradient bits are independent, so a value such as
        /// 0x5 marks both a colour and a gradient block, and each Is...Used property tests only its
        /// own bit.
        /// </summary>
        private uint dwFillType;
        #endregion

        #region 생성자
        /// <summary>
        /// 기본 생성자.
        /// </summary>
        public BorderFill()
            : base()
        {
            // Starts as an empty style: because no fill bit is set, ToString reports 없음 for the
            // background and never touches GradientInfo, which is still null on this path; Fill is
            // not set here and stays null until Parse assigns it.
            this.wProperty = 0;
            this.BorderLeft = new BorderLine();
            this.BorderRight = new BorderLine();
            this.BorderTop = new BorderLine();
            this.BorderBottom = new BorderLine();
            this.BorderDiagonal = new DiagonalLine();
            this.FillType = BorderFill.FILLTYPE_NONE;
            this.dwFillType = BorderFill.FILL_TYPE_NONE;
        }
        #endregion

        #region 프로퍼티
        /// <summary>
        /// 3D 모양 사용 여부
        /// </summary>
        public bool Is3DEffectUsed
        {
            // True only when bit 0 of the property word is set; no other bit affects it.
            get { return (this.wProperty & BorderFill.PROPERTY_IS_3D_EFFECT_USED) == PROPERTY_IS_3D_EFFECT_USED; }
        }

        /// <summary>
        /// 그림자 사용 여부.
        /// </summary>
        public bool IsShadowUsed
        {
            // Same test applied to bit 1 of the property word.
            get { return (this.wProperty & BorderFill.PROPERTY_IS_SHADOW_USED) == PROPERTY_IS_SHADOW_USED; } 
        }

        /// <summary>
        /// 왼쪽 테두리 정보.
        /// </summary>
        public BorderLine BorderLeft { get; private set; }

        /// <summary>
        /// 오른쪽 테두리 정보.
        /// </summary>
        public BorderLine BorderRight { get; private set; }

        /// <summary>
        /// 위쪽 테두리 정보.
        /// </summary>
        public BorderLine BorderTop { get; private set; }

        /// <summary>
        /// 아래쪽 테두리 정보.
        /// </summary>
        public BorderLine BorderBottom { get; private set; }

        /// <summary>
        /// 대각선 테두리 정보.
        /// </summary>
        public DiagonalLine BorderDiagonal { get; private set; }

        /// <summary>
        /// 채우기 설명 문자열
        /// </summary>
        public string Fill { get; private set; }

        /// <summary>
        /// 채우기 종류에 대한 내용 묶음
        /// </summary>
        public string FillType { get; private set; }

        /// <summary>
        /// 채우기 종류가 색 / 면 색일 때 사용하는 정보
        /// </summary>
        public ColorFill ColorInfo { get; private set; }

        /// <summary>
        /// 채우기 종류가 그러데이션일 때 사용하는 정보
        /// </summary>
        public GradientFill GradientInfo { get; private set; }

        /// <summary>
        /// 채우기 종류가 그림일 때 사용하는 정보
        /// </summary>
        public ImageFill ImageInfo { get; private set; }
        #endregion

        #region 읽기 및 구문 분석 관련 메서드
        /// <summary>
        /// 면 색 배경이 포함되어 있는지 여부를 반환
        /// </summary>
        public bool IsColorUsed
        {
            // Tests bit 0 of the fill mask; it can be true together with IsGradientUsed and
            // IsImageUsed, since Parse reads one block for each set bit.
            get { return (this.dwFillType & BorderFill.FILL_TYPE_COLOR) == BorderFill.FILL_TYPE_COLOR; }
        }

        /// <summary>
        /// 그러데이션 배경이 포입되어 있는지 여부를 반환
        /// </summary>
        public bool IsGradientUsed
        {
            // Tests the gradient bit (value 4), which also decides whether Parse reads the
            // trailing gradient fields after the image block.
            get { return (this.dwFillType & BorderFill.FILL_TYPE_GRADIATION) == BorderFill.FILL_TYPE_GRADIATION; }
        }

        /// <summary>
        /// 이미지 배경이 포함되어 있는지 여부를 반환
        /// </summary>
        public bool IsImageUsed
        {
            // Tests the image bit (value 2); when it is set, ImageInfo.Binary holds whatever the
            // context lookup returned for the image ID.
            get { return (this.dwFillType & BorderFill.FILL_TYPE_IMAGE) == BorderFill.FILL_TYPE_IMAGE; }
        }

        /// <summary>
        /// 슬래시/역슬래시 종류에 대한 인덱스를 반환
        /// </summary>
        private static byte GetSlashIndex(byte _type, byte _break, byte _turn)
        {
            // Maps the 3-bit line code to 1–4 for codes 2, 3, 6 and 7; codes 1, 4 and 5 leave 0. A
            // set break flag then forces 5 whatever the code, and a set turn flag adds 4 only when
            // the index is above 2. Examples: code 6 with turn gives 3+4=7, code 3 with turn stays
            // 2, and break plus turn gives 5+4=9. Code 0 returns 0 before either flag is looked
            // at.
            byte index = 0;
            switch (_type)
            {
                case 0: return 0; //이미 예외 처리함.
                case 2: index = 1; break;
                case 3: index = 2; break;
                case 6: index = 3; break;
                case 7: index = 4; break;
            }

            if (_break > 0)
                index = 5;
            if (_turn > 0 && index > 2)
                index += 4;

            return index;
        }

        /// <summary>
        /// 4개의 중심선 종류에 대한 인덱스를 반환.
        /// </summary>
        private static byte GetCenterLine(byte _slash_break, byte _backslash_break, byte _centerline)
        {
            // A zero centre-line field returns 0 and ignores the break flags; any nonzero value
            // only gates the result, which is built from the break flags alone: slash break adds 1
            // and backslash break adds 2, so both give 3 (중심선(┼) in DiagonalType) and neither
            // gives 0.
            if (_centerline == 0)
                return 0; //없음
            return (byte)((_slash_break == 1 ? 1 : 0) + (_backslash_break == 1 ? 2 : 0));
        }
        #endregion

        #region 일반 메서드
        /// <summary>
        /// 테두리 채움 내용을 문자열로 반환.
        /// </summary>
        public override string ToString()
        {
            // The property word is printed as a plain decimal number and each edge uses its own
            // ToString, so an edge whose type name is 없음 prints just that inside its braces.
            string cBorderFill = string.Format("속성: {0}, 왼쪽 테두리{{ {1} }}, 오른쪽 테두리{{ {2} }}, 위쪽 테두리{{ {3} }}, 아래쪽 테두리{{ {4} }}, 대각선 테두리{{ {5} }}"
                                               , this.wProperty, this.BorderLeft, this.BorderRight, this.BorderTop, this.BorderBottom, this.BorderDiagonal);

            // Each set fill bit appends its own segment, so a mask of 0x5 yields a colour segment
            // followed by a gradient segment, while a mask of 0 yields only 배경 정보: 없음.
            if (this.dwFillType == BorderFill.FILL_TYPE_NONE)
                cBorderFill += ", 배경 정보: 없음";
            if ((this.dwFillType & BorderFill.FILL_TYPE_COLOR) == BorderFill.FILL_TYPE_COLOR)
                cBorderFill += ", 배경 정보: " + this.ColorInfo.ToString();
            if ((this.dwFillType & BorderFill.FILL_TYPE_GRADIATION) == BorderFill.FILL_TYPE_GRADIATION)
                cBorderFill += ", 배경 정보: " + this.GradientInfo?.ToString();
            if ((this.dwFillType & BorderFill.FILL_TYPE_IMAGE) == BorderFill.FILL_TYPE_IMAGE)
                cBorderFill += string.Format(", 그림 정보: {0}", this.ImageInfo.ToString());
            
            return cBorderFill;
        }
        #endregion

        /// <summary>
        /// 테두리/배경 데이터를 파싱한다.
        /// </summary>
        /// <param name="context">HwpContext.</param>
        /// <param name="record">테두리/배경 데이터 레코드.</param>
        /// <returns>테두리/배경 데이터.</returns>
        public static BorderFill Parse(HwpContext context, HwpRecord record)
        {
            // The record bytes are wrapped in a new stream and read front to back with no seeking,
            // so every constructor call below must keep this order: property (2 bytes), four edges
            // and the diagonal (6 bytes each: type, width, colour), the fill mask (4 bytes), then
            // the optional blocks.
            using (MemoryStream memory = new MemoryStream(record.Data))
            using (BinaryReader reader = new BinaryReader(memory, Encoding.Unicode))
            {
                BorderFill fill = new BorderFill();
                ushort property = reader.ReadUInt16();

                fill.wProperty = property;
                // Edge order in the record is left, right, top, bottom; swapping these calls would
                // give each edge another edge's bytes.
                fill.BorderLeft = new BorderLine(context.Version, reader);
                fill.BorderRight = new BorderLine(context.Version, reader);
                fill.BorderTop = new BorderLine(context.Version, reader);
                fill.BorderBottom = new BorderLine(context.Version, reader);

                #region 대각선 모양 계산
                // The diagonal is spread over these bit fields: slash code bits 2–4, backslash
                // code bits 5–7, break flags bits 8 and 9, turn flags bits 11 and 12, centre line
                // bits 13–15. Example: property 0x0818 gives slash code 6 and a slash turn flag,
                // so GetSlashIndex returns 3+4=7, shown as ／ 대각선(L).
                byte slashType = (byte)((property & PROPERTY_SLASH_TYPE) >> 2);
                byte isSlashBreak = (byte)((property >> 8) & 0x0001);
                byte isSlashTurn = (byte)((property >> 11) & 0x0001);

                byte backslashType = (byte)((property & PROPERTY_BACKSLASH_TYPE) >> 5);
                byte isBackslashBreak = (byte)((property >> 9) & 0x0001);
                byte isBackslashTrun = (byte)((property >> 12) & 0x0001);

                // Three bits, 0 to 7; GetCenterLine only checks whether the value is zero.
                byte centerLine = (byte)((property >> 13) & 0x0007);

                // The diagonal's own type, width and colour come from the stream right after the
                // bottom edge, while its three indices come from the property word and consume no
                // bytes.
                fill.BorderDiagonal = new DiagonalLine(context.Version, reader, 
                                                        GetSlashIndex(slashType, isSlashBreak, isSlashTurn),
                                                        GetSlashIndex(backslashType, isBackslashBreak, isBackslashTrun),
                                                        GetCenterLine(isSlashBreak, isBackslashBreak, centerLine));

                #endregion

                uint fillBrushType = reader.ReadUInt32();

                #region 채움 계산
                // Defaults are set before the optional blocks so a mask of 0 leaves FillType and
                // Fill as 없음. Each block present overwrites both, so when several bits are set the
                // last one in the order colour, gradient, image decides them; a mask of 0x3, for
                // example, ends with FillType 그림.
                fill.dwFillType = fillBrushType;
                fill.FillType = BorderFill.FILLTYPE_NONE;
                fill.Fill = BorderFill.FILLTYPE_NONE;

                if ((fillBrushType & BorderFill.FILL_TYPE_COLOR) == FILL_TYPE_COLOR)
                {
                    // Reads 12 bytes (background colour, pattern colour, pattern type); Fill shows
                    // only the background colour even when a pattern is present.
                    fill.ColorInfo = new ColorFill(reader);
                    fill.FillType = BorderFill.FILLTYPE_COLOR;
                    fill.Fill = fill.ColorInfo.BackgroundColor.ToColorString();
                }
                else
                {
                    // Without a colour block ColorInfo still holds an all-zero fill; its pattern
                    // type 0 makes ToString print just the background colour.
                    fill.ColorInfo = new ColorFill(0, 0, 0);
                }

                if ((fillBrushType & BorderFill.FILL_TYPE_GRADIATION) == BorderFill.FILL_TYPE_GRADIATION)
                {
                    // Reads the type byte, angle, two centre values, level, colour count and that
                    // many colours; the power value is not part of this block and is read further
                    // down.
                    fill.GradientInfo = new GradientFill(reader);
                    fill.FillType = BorderFill.FILLTYPE_GRADIATION;
                    fill.Fill = fill.GradientInfo.ToString();
                }
                else
                {
                    // Without a gradient block GradientInfo still holds a fill with two zero
                    // colours, so StartColor and EndColor work on it either way.
                    fill.GradientInfo = new GradientFill(0, 0, 0, 0, 0);
                }

                if ((fillBrushType & BorderFill.FILL_TYPE_IMAGE) == FILL_TYPE_IMAGE)
                {
                    // Reads 6 bytes (fill mode, brightness, contrast, effect, 16-bit ID). The ID
                    // becomes a lookup index by subtracting 1, so ID 1 fetches entry 0. Binary is
                    // set on this local copy before storing it, because ImageFill is a struct and
                    // cannot be changed through fill.ImageInfo, which returns a copy.
                    ImageFill img = new ImageFill(reader);
                    img.Binary = context.GetMeta<BinaryData>(img.ID - 1);
                    fill.ImageInfo = img;
                    fill.FillType = BorderFill.FILLTYPE_IMAGE;
                    // When the lookup gave null the extension part is empty, so Fill reads 그림().
                    fill.Fill = "그림(" + fill.ImageInfo.Binary?.Extension + ")";
                }
                else
                {
                    // Without an image block ImageInfo holds an all-zero value whose Binary is
                    // null, so its ToString prints only fill mode, effect, brightness and
                    // contrast.
                    fill.ImageInfo = new ImageFill(0, 0, 0, 0, 0);
                }

                // Runs after the image block, so when both the gradient and image bits are set
                // these fields are read from the bytes that follow the image data.
                if ((fillBrushType & BorderFill.FILL_TYPE_GRADIATION) == FILL_TYPE_GRADIATION)
                {
                    // 그러데이션 채우기 정보 [24바이트] + 그러데이션 색상 수 [4바이트] + 색상 배열 [그러데이션 색상 수 × 4바이트] + 색상 정보가 나타나는 위치 수 [4바이트] + 위치 [색상 정보가 나타나는 위치의 수 × 4바이트]
                    uint count = reader.ReadUInt32(); //그러데이션 색상 수
                    // Only a count of exactly 1 leads to a power read: one signed byte for
                    // versions below 0x05000200, a 16-bit value otherwise. Any other count reads
                    // nothing more.
                    if (count == 1)
                    {
                        if (context.Version < 0x05000200)
                        {
                            sbyte digree = reader.ReadSByte();
                            fill.GradientInfo.Power = digree;
                        }
                        else
                        {
                            short value = reader.ReadInt16();
                            fill.GradientInfo.Power = value;
                        }
                    }
                }
                #endregion

                // Registers the object in the context and returns what PushMeta gives back.
                return context.PushMeta<BorderFill>(fill);
            }
        }

        #region 테두리 구조체 모음
        /// <summary>
        /// 테두리 정보.
        /// </summary>
        public struct BorderLine
        {
            /// <summary>
            /// 테두리 선 종류.
            /// </summary>
            public byte Type;

            /// <summary>
            /// 테두리 선 굵기.
            /// </summary>
            public byte Width;

            /// <summary>
            /// 테두리 선 색.
            /// </summary>
            public uint Color;

            /// <summary>
            /// 테두리 선 종류를 이름으로 반환.
            /// </summary>
            public string TypeName
            {
                // Type is used directly as the index into Constants.COMMON_LINE_SHAPE, so line
                // code n gets entry n.
                get { return Constants.COMMON_LINE_SHAPE[this.Type]; }
            }

            /// <summary>
            /// 테두리 선 굵기를 이름으로 반환.
            /// </summary>
            public string WidthName
            {
                // Width indexes Constants.COMMON_LINE_WIDTH the same way.
                get { return Constants.COMMON_LINE_WIDTH[this.Width]; }
            }

            /// <summary>
            /// 생성자.
            /// </summary>
            public BorderLine(byte _bType, byte _bWidth, uint _dwColor)
            {
                this.Type = _bType;
                this.Width = _bWidth;
                this.Color = _dwColor;
            }

            /// <summary>
            /// Reads exactly 6 bytes: one for type, one for width, four for colour.
            /// </summary>
            internal BorderLine(uint _version, BinaryReader _br)
            {
                this.Type = _br.ReadByte();
                this.Width = _br.ReadByte();
                this.Color = _br.ReadUInt32();
            }

            /// <summary>
            /// ==연산.
            /// </summary>
            public static bool operator ==(BorderLine _lhs, BorderLine _rhs)
            {
                // Lines compare equal when their types match and, for any type other than 0, width
                // and colour match as well; two type-0 lines are equal whatever else they hold,
                // e.g. (0, 1, 0x0000FF) and (0, 3, 0xFF0000).
                if (_lhs.Type != _rhs.Type)
                    return false;

                if (_lhs.Type == 0)
                    return true;

                if (_lhs.Width != _rhs.Width)
                    return false;

                if (_lhs.Color != _rhs.Color)
                    return false;

                return true;
            }

            /// <summary>
            /// !=연산.
            /// </summary>
            public static bool operator !=(BorderLine _lhs, BorderLine _rhs)
            {
                return !(_lhs == _rhs);
            }

            /// <summary>
            /// ==연산.
            /// </summary>
            public override bool Equals(object obj)
            {
                // Any object that is not a BorderLine, null included, compares unequal; otherwise
                // the == rules apply.
                if (obj is BorderLine)
                {
                    BorderLine b = (BorderLine)obj;
                    return this == b;
                }

                return false;
            }

            /// <summary>
            /// 해시 값 반환.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// 테두리 선을 문자열로 반환.
            /// </summary>
            public override string ToString()
            {
                // An edge whose type name is 없음 prints only that, hiding width and colour;
                // otherwise it prints type name, width name and colour string.
                if (TypeName == BorderFill.FILLTYPE_NONE)
                    return BorderFill.FILLTYPE_NONE;
                return string.Format("{0} {1} {2}", TypeName, WidthName, Color.ToColorString());
            }
        }

        /// <summary>
        /// 대각선 테두리 정보.
        /// </summary>
        public struct DiagonalLine
        {
            /// <summary>
            /// 슬래시 대각선 종류.
            /// </summary>
            public byte SlashType;

            /// <summary>
            /// 역슬래시 대각선 종류.
            /// </summary>
            public byte BackslashType;

            /// <summary>
            /// 중심선 종류.
            /// </summary>
            public byte CenterLine;

            /// <summary>
            /// 슬래시 대각선 종류 이름을 반환.
            /// </summary>
            public string DiagonalType
            {
                get
                {
                    // All three indices at 0 means no diagonal. A centre line of 1–3 is checked
                    // next and its name is returned without looking at the slash indices.
                    if (SlashType == 0 && BackslashType == 0 && CenterLine == 0)
                        return BorderFill.FILLTYPE_NONE;

                    switch (CenterLine)
                    {
                        case 1: return "중심선(─)";
                        case 2: return "중심선(│)";
                        case 3: return "중심선(┼)";
                    }

                    // Index 0, or any value outside 1–8, leaves the name empty.
                    string backslashName = string.Empty;
                    switch (BackslashType)
                    {
                        case 1: backslashName = "＼ 대각선"; break;
                        case 2: backslashName = "＼ 대각선(2)"; break;
                        case 3: backslashName = "＼ 대각선(3)"; break;
                        case 4: backslashName = "＼ 대각선(4)"; break;
                        case 5: backslashName = "＼ 대각선(5)"; break;
                        case 6: backslashName = "＼ 대각선(6)"; break;
                        case 7: backslashName = "＼ 대각선(7)"; break;
                        case 8: backslashName = "＼ 대각선(8)"; break;
                    }

                    string slashName = string.Empty;
                    switch (SlashType)
                    {
                        case 1: slashName = "／ 대각선"; break;
                        case 2: slashName = "／ 대각선(B)"; break;
                        case 3: slashName = "／ 대각선(H)"; break;
                        case 4: slashName = "／ 대각선(I)"; break;
                        case 5: slashName = "／ 대각선(J)"; break;
                        case 6: slashName = "／ 대각선(K)"; break;
                        case 7: slashName = "／ 대각선(L)"; break;
                        case 8: slashName = "／ 대각선(M)"; break;
                    }

                    // The backslash name comes first and the slash name is joined with +, e.g.
                    // BackslashType 1 and SlashType 7 give ＼ 대각선+／ 대각선(L); with only one side set,
                    // that side's name alone is returned.
                    return string.IsNullOrEmpty(backslashName)
                            ? slashName
                            : backslashName + (string.IsNullOrEmpty(slashName) ? "" : ("+" + slashName));
                }
            }

            /// <summary>
            /// 대각선 테두리 선 종류.
            /// </summary>
            public byte Type;

            /// <summary>
            /// 대각선 테두리 선 굵기.
            /// </summary>
            public byte Width;

            /// <summary>
            /// 대각선 테두리 선 색.
            /// </summary>
            public uint Color;

            /// <summary>
            /// 대각선 테두리 선 종류를 이름으로 반환.
            /// </summary>
            public string TypeName
            {
                // Same table lookup as BorderLine.TypeName, indexed by the diagonal's own line
                // type.
                get { return Constants.COMMON_LINE_SHAPE[Type]; }
            }

            /// <summary>
            /// 대각선 테두리 선 굵기를 이름으로 반환.
            /// </summary>
            public string WidthName
            {
                get { return Constants.COMMON_LINE_WIDTH[Width]; }
            }

            /// <summary>
            /// 생성자.
            /// </summary>
            public DiagonalLine(byte _slashType, byte _backslashType, byte _centerline, byte _bType, byte _bWidth, uint _dwColor)
            {
                this.SlashType = _slashType;
                this.BackslashType = _backslashType;
                this.CenterLine = _centerline;
                this.Type = _bType;
                this.Width = _bWidth;
                this.Color = _dwColor;
            }

            /// <summary>
            /// The three indices are supplied by the caller from the property word; only type,
            /// width and colour (6 bytes) come from the stream.
            /// </summary>
            internal DiagonalLine(uint _version, BinaryReader _br, byte _slash, byte _backslash, byte _centerline)
            {
                this.SlashType = _slash;
                this.BackslashType = _backslash;
                this.CenterLine = _centerline;

                this.Type = _br.ReadByte();
                this.Width = _br.ReadByte();
                this.Color = _br.ReadUInt32();
            }

            /// <summary>
            /// ==연산.
            /// </summary>
            public static bool operator ==(DiagonalLine _lhs, DiagonalLine _rhs)
            {
                // DiagonalType strings must match first; when both are 없음 the lines are equal
                // whatever their line style. Otherwise the BorderLine rules apply: same type, and
                // for a nonzero type the same width and colour.
                if (_lhs.DiagonalType != _rhs.DiagonalType)
                    return false;
                if (_lhs.DiagonalType != BorderFill.FILLTYPE_NONE)
                {
                    if (_lhs.Type != _rhs.Type)
                        return false;

                    if (_lhs.Type == 0)
                        return true;

                    if (_lhs.Width != _rhs.Width)
                        return false;

                    if (_lhs.Color != _rhs.Color)
                        return false;
                }

                return true;
            }

            /// <summary>
            /// !=연산.
            /// </summary>
            public static bool operator !=(DiagonalLine _lhs, DiagonalLine _rhs)
            {
                return !(_lhs == _rhs);
            }

            /// <summary>
            /// ==연산.
            /// </summary>
            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }

            /// <summary>
            /// 해시 값을 반환.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// 대각선 테두리 선을 문자열로 반환.
            /// </summary>
            public override string ToString()
            {
                // Returns 없음 when there is no diagonal shape or when the line type name is 없음;
                // otherwise the shape name is printed before the line's type, width and colour.
                if (DiagonalType == BorderFill.FILLTYPE_NONE)
                    return BorderFill.FILLTYPE_NONE;
                if (TypeName == BorderFill.FILLTYPE_NONE)
                    return BorderFill.FILLTYPE_NONE;
                return string.Format("{0}, {1} {2} {3}", DiagonalType, TypeName, WidthName, Color.ToColorString());
            }
        }

        /// <summary>
        /// 테두리 배경 (색) 정보.
        /// </summary>
        public struct ColorFill
        {
            private uint dwBackgroundColor;
            private uint dwPatternColor;

            /// <summary>
            /// Holds the record's pattern code plus 1, so a stored 0 means the record held -1;
            /// ToString and == treat 0 as a plain colour with no pattern.
            /// </summary>
            private int nPatternType;

            /// <summary>
            /// 생성자.
            /// </summary>
            public ColorFill(uint _dwBackground, uint _dwPattern, int _nType)
            {
                this.dwBackgroundColor = _dwBackground;
                this.dwPatternColor = _dwPattern;
                this.nPatternType = _nType;
            }

            public ColorFill(BinaryReader _br)
            {
                this.dwBackgroundColor = _br.ReadUInt32();
                this.dwPatternColor = _br.ReadUInt32();
                // Adds 1 to the raw pattern code, so a raw -1 is stored as 0 and a raw 0 as 1;
                // PatternType and PatternTypeValue both see the shifted value.
                this.nPatternType = _br.ReadInt32() + 1;
            }

            /// <summary>
            /// 배경색을 반환.
            /// </summary>
            public uint BackgroundColor
            {
                get { return this.dwBackgroundColor; }
            }

            /// <summary>
            /// 무늬색을 반환.
            /// </summary>
            public uint PatternColor
            {
                get { return this.dwPatternColor; }
            }

            /// <summary>
            /// 무늬 종류를 반환.
            /// </summary>
            public string PatternType
            {
                // Indexes Constants.FILL_PATTERN_TYPE with the shifted value.
                get { return Constants.FILL_PATTERN_TYPE[this.nPatternType]; }
            }

            /// <summary>
            /// 무늬 종류 값을 반환.
            /// </summary>
            public int PatternTypeValue
            {
                get { return this.nPatternType; }
            }

            /// <summary>
            /// 문서 정보와 현재 객체가 서로 같은 지 확인.
            /// </summary>
            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }

            /// <summary>
            /// 해시 값을 반환.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// ==연산.
            /// </summary>
            public static bool operator ==(ColorFill _lhs, ColorFill _rhs)
            {
                // Fills are equal when background and pattern type match; the pattern colour is
                // compared only when the pattern type is nonzero, so two plain fills with
                // different pattern colours are equal.
                if (_lhs.dwBackgroundColor != _rhs.dwBackgroundColor)
                    return false;

                if (_lhs.nPatternType != _rhs.nPatternType)
                    return false;

                if (_lhs.nPatternType != 0)
                {
                    if (_lhs.dwPatternColor != _rhs.dwPatternColor)
                        return false;
                }

                return true;
            }

            /// <summary>
            /// !=연산.
            /// </summary>
            public static bool operator !=(ColorFill _lhs, ColorFill _rhs)
            {
                return !(_lhs == _rhs);
            }

            /// <summary>
            /// 그림자 정보를 문자열로 반환.
            /// </summary>
            public override string ToString()
            {
                // Pattern type 0 prints only the background colour; otherwise background, pattern
                // colour and pattern name are all printed.
                return nPatternType == 0
                    ? dwBackgroundColor.ToColorString()
                    : string.Format("배경색: {0}, 무늬색: {1}, 무늬 모양: {2}", dwBackgroundColor.ToColorString(), dwPatternColor.ToColorString(), PatternType);
            }
        }

        /// <summary>
        /// A class rather than a struct, so the instance Parse stores can be updated in place later
        /// through fill.GradientInfo.Power.
        /// </summary>
        public class GradientFill
        {
            /// <summary>
            /// 생성자 (비어있는 객체 생성용).
            /// </summary>
            public GradientFill(byte _bType, int _nAngle, int _nCenterX, int _nCenterY, int _nLevel)
            {
                // The type byte is still looked up in Constants.FILL_GRADIENT_TYPE; the count is
                // fixed at 2 and both colours are 0.
                this.Type = Constants.FILL_GRADIENT_TYPE[_bType];
                this.Angle = _nAngle;
                this.CenterX = _nCenterX;
                this.CenterY = _nCenterY;
                this.Level = _nLevel;
                this.ColorCount = 2;
                this.Colors = new uint[ColorCount];
                this.Power = 0;
            }

            public GradientFill(BinaryReader _br)
            {
                // Reads 1 type byte, then five 32-bit values (angle, centre X, centre Y, level,
                // colour count) before the colour array.
                this.Type = Constants.FILL_GRADIENT_TYPE[_br.ReadByte()];
                this.Angle = _br.ReadInt32();
                this.CenterX = _br.ReadInt32();
                this.CenterY = _br.ReadInt32();
                this.Level = _br.ReadInt32();
                this.ColorCount = _br.ReadInt32();

                // Bounds the count by the bytes left: with 10 bytes remaining, available is 10/4 =
                // 2, so a count of 3 or any negative count throws InvalidDataException before an
                // array is allocated. A count of 0 passes and leaves Colors empty.
                long available = (_br.BaseStream.Length - _br.BaseStream.Position) / sizeof(uint);
                if (this.ColorCount < 0 || this.ColorCount > available)
                    throw new InvalidDataException("그러데이션 색상 수가 올바르지 않습니다.");

                this.Colors = new uint[this.ColorCount];

                for (int i = 0; i < this.ColorCount; ++i)
                    this.Colors[i] = _br.ReadUInt32();

                // Power starts at 0; Parse assigns it afterwards only when the trailing colour
                // count is 1.
                this.Power = 0;
            }

            /// <summary>
            /// 그러데이션 종류.
            /// </summary>
            public string Type { get; private set; }

            /// <summary>
            /// 그러데이션 기울임.
            /// </summary>
            public int Angle { get; private set; }

            /// <summary>
            /// 그러데이션 가로 중심.
            /// </summary>
            public int CenterX { get; private set; }

            /// <summary>
            /// 그러데이션 세로 중심.
            /// </summary>
            public int CenterY { get; private set; }

            /// <summary>
            /// 번짐 정도.
            /// </summary>
            public int Level { get; private set; }

            /// <summary>
            /// 색상 개수.
            /// </summary>
            public int ColorCount { get; private set; }

            /// <summary>
            /// 시작 색상.
            /// </summary>
            public uint StartColor { get { return Colors.First(); } }

            /// <summary>
            /// 종료 색상.
            /// </summary>
            public uint EndColor { get { return Colors.Last(); } }

            /// <summary>
            /// 색상에 대한 내용 묶음
            /// </summary>
            public uint[] Colors { get; private set; }

            /// <summary>
            /// 그러데이션 밝기.
            /// </summary>
            public short Power { get; internal set; }

            /// <summary>
            /// 문서 정보와 현재 객체가 서로 같은 지 확인.
            /// </summary>
            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }

            /// <summary>
            /// 해시 값을 반환.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// ==연산.
            /// </summary>
            public static bool operator ==(GradientFill _lhs, GradientFill _rhs)
            {
                // Compares type, angle, centres, colour count, level and only the first and last
                // colours; middle colours and Power are not compared, so two three-colour
                // gradients that differ only in the middle colour are equal.
                if (_lhs.Type != _rhs.Type)
                    return false;

                if (_lhs.Angle != _rhs.Angle)
                    return false;

                if (_lhs.CenterX != _rhs.CenterX)
                    return false;

                if (_lhs.CenterY != _rhs.CenterY)
                    return false;

                if (_lhs.ColorCount != _rhs.ColorCount)
                    return false;

                if (_lhs.Level != _rhs.Level)
                    return false;

                if (_lhs.StartColor != _rhs.StartColor)
                    return false;

                if (_lhs.EndColor != _rhs.EndColor)
                    return false;

                return true;
            }

            /// <summary>
            /// !=연산.
            /// </summary>
            public static bool operator !=(GradientFill _lhs, GradientFill _rhs)
            {
                return !(_lhs == _rhs);
            }

            /// <summary>
            /// 그러데이션 채움 정보를 문자열로 반환.
            /// </summary>
            public override string ToString()
            {
                // StartColor and EndColor use First and Last, which throw
                // InvalidOperationException when Colors is empty. Level, colour count, middle
                // colours and Power are not printed.
                var builder = new StringBuilder();
                builder.Append("{ Type: " + Type);
                builder.Append(", StartColor: " + StartColor.ToColorString());
                builder.Append(", EndColor: " + EndColor.ToColorString());
                builder.Append(string.Format(", CenterX: {0}", CenterX));
                builder.Append(string.Format(", CenterY: {0}", CenterY));
                builder.Append(string.Format(", Angle: {0} }}", Angle));
                return builder.ToString();
            }
        }

        /// <summary>
        /// 테두리 배경 (이미지) 정보.
        /// </summary>
        public struct ImageFill
        {
            private byte bImageFill;
            private sbyte sbBrightness;
            private sbyte sbContrast;
            private byte bImageEffect;
            private ushort wBinaryID;
            /// <summary>
            /// Left null by both constructors; Parse fills it from the context through the Binary
            /// setter.
            /// </summary>
            private BinaryData refBinData;

            /// <summary>
            /// 생성자.
            /// </summary>
            public ImageFill(byte _fill, sbyte _brightness, sbyte _contrast, byte _effect, ushort _binaryID)
            {
                this.bImageFill = _fill;
                this.sbBrightness = _brightness;
                this.sbContrast = _contrast;
                this.bImageEffect = _effect;
                this.wBinaryID = _binaryID;
                this.refBinData = null;
            }

            /// <summary>
            /// 생성자.
            /// </summary>
            public ImageFill(BinaryReader _br)
            {
                // Reads 6 bytes in the order fill mode, brightness, contrast, effect, 16-bit ID.
                this.bImageFill = _br.ReadByte();
                this.sbBrightness = _br.ReadSByte();
                this.sbContrast = _br.ReadSByte();
                this.bImageEffect = _br.ReadByte();
                this.wBinaryID = _br.ReadUInt16();
                this.refBinData = null;
            }

            /// <summary>
            /// 이미지 ID를 반환.
            /// </summary>
            public ushort ID
            {
                get { return this.wBinaryID; }
            }

            /// <summary>
            /// 워터마크 효과 사용 여부.
            /// </summary>
            public bool IsWatermarkEffectUsed
            {
                // True only for the exact pair brightness -70 and contrast 30; any other
                // combination, even one step off, gives false.
                get { return this.sbBrightness == -70 && this.sbContrast == 30; }
            }

            /// <summary>
            /// 밝기.
            /// </summary>
            public sbyte Brightness
            {
                get { return this.sbBrightness; }
            }

            /// <summary>
            /// 대조.
            /// </summary>
            public sbyte Contrast
            {
                get { return this.sbContrast; }
            }

            /// <summary>
            /// 그림의 채우기 방법.
            /// </summary>
            public string ImageFillType
            {
                // Indexes Constants.FILL_IMAGE_TYPE with the raw fill-mode byte.
                get { return Constants.FILL_IMAGE_TYPE[this.bImageFill]; }
            }

            /// <summary>
            /// 그림 효과.
            /// </summary>
            public string ImageEffect
            {
                // Indexes Constants.FILL_IMAGE_EFFECT with the raw effect byte.
                get { return Constants.FILL_IMAGE_EFFECT[this.bImageEffect]; }
            }

            /// <summary>
            /// 고정 데이터.
            /// </summary>
            public BinaryData Binary
            {
                get { return this.refBinData; }
                // Settable only inside the library; Parse uses it to attach the looked-up
                // BinaryData.
                internal set { this.refBinData = value; }
            }

            /// <summary>
            /// 문서 정보와 현재 객체가 서로 같은 지 확인.
            /// </summary>
            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }

            /// <summary>
            /// 해시 값을 반환.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// ==연산.
            /// </summary>
            public static bool operator ==(ImageFill _lhs, ImageFill _rhs)
            {
                // Fill mode, effect, contrast and brightness must match; the ID is never compared.
                // Binary data is compared by extension only when both sides have it, so if either
                // side has none the images are equal on the other fields alone.
                if (_lhs.bImageFill != _rhs.bImageFill)
                    return false;

                if (_lhs.bImageEffect != _rhs.bImageEffect)
                    return false;

                if (_lhs.sbContrast != _rhs.sbContrast)
                    return false;

                if (_lhs.sbBrightness != _rhs.sbBrightness)
                    return false;

                if (_lhs.refBinData != null && _rhs.refBinData != null)
                {
                    return _lhs.refBinData.Extension == _rhs.refBinData.Extension;
                }

                return true;
            }

            /// <summary>
            /// !=연산.
            /// </summary>
            public static bool operator !=(ImageFill _lhs, ImageFill _rhs)
            {
                return !(_lhs == _rhs);
            }

            /// <summary>
            /// 그림 정보를 문자열로 반환.
            /// </summary>
            public override string ToString()
            {
                // Linked images (Type "Link") show their absolute path, embedded ones their
                // extension, and an image with no BinaryData shows neither.
                if (refBinData != null)
                {
                    if (refBinData.Type == "Link")
                        return string.Format("경로: {0}, 채움 종류: {1}, 효과: {2}, 밝기: {3}, 대조: {4}"
                                                , refBinData.AbsolutePath, ImageFillType, ImageEffect, Brightness, Contrast);
                    return string.Format("확장자: {0}, 채움 종류: {1}, 효과: {2}, 밝기: {3}, 대조: {4}"
                                            , refBinData.Extension, ImageFillType, ImageEffect, Brightness, Contrast);
                }

                return string.Format("채움 종류: {0}, 효과: {1}, 밝기: {2}, 대조: {3}"
                                        , ImageFillType, ImageEffect, Brightness, Contrast);
            }
        }
        #endregion
    }
}
