/*
 * Decodes a character-shape record into a CharShape: seven font slots are read as parallel arrays
 * and combined into Face objects whose names come from the HwpContext, followed by size, a 32-bit
 * property word, shadow offsets and four colours. The property word is kept whole, and the flag
 * and name properties decode their bits each time they are read, several through lookup tables in
 * Constants. Two trailing fields are read only when the context version reaches the thresholds
 * checked in Parse, so records of older versions are read without them. The finished shape is
 * registered back in the context.
 */
using System;
using System.IO;
using System.Text;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 글자 모양 데이터.
    /// </summary>
    public partial class CharShape : HwpMeta
    {
        #region public 클래스
        /// <summary>
        /// 글꼴 정보.
        /// </summary>
        public class Face
        {
            public ushort ID
            {
                get; private set;
            }
            public FaceName Name
            {
                get; private set;
            }
            public byte Width
            {
                get; private set;
            }
            public sbyte SBL
            {
                get; private set;
            }
            public byte Scale
            {
                get; private set;
            }
            public sbyte Offset
            {
                get; private set;
            }

            /// <summary>
            /// Bundles one slot's values, taken from the same index of the five arrays read by
            /// Parse.
            /// </summary>
            public Face(ushort id, FaceName name, byte width, sbyte sbl, byte scale, sbyte offset)
            {
                ID = id;
                Name = name;
                Width = width;
                SBL = sbl;
                Scale = scale;
                Offset = offset;
            }

            public override string ToString()
            {
                // Prints width, SBL, scale and offset as raw numbers; a null Name leaves the Name
                // field empty.
                return string.Format("{{ID:{0}, Name:{1}, Width:{2}, SBL:{3}, Scale:{4}, Offset:{5}}}", ID, Name?.Face, Width, SBL, Scale, Offset);
            }
        }
        #endregion

        #region 비트 마스크 및 기타 상수
        /// <summary>
        /// 속성 비트마스크: 기울임꼴.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_ITALIC = 0x00000001u;

        /// <summary>
        /// 속성 비트마스크: 진하게.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_BOLD = 0x00000002u;

        /// <summary>
        /// 속성 비트마스크: 밑줄 위치, 모양, 색.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_UNDERLINE_TYPE = 0x0000000Cu;

        /// <summary>
        /// 속성 비트마스크: 밑줄 모양.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_UNDERLINE_SHAPE = 0x000000F0u;

        /// <summary>
        /// 속성 비트마스크: 테두리선 종류.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_BORDER_SHAPE = 0x00000300u;

        /// <summary>
        /// 속성 비트마스크: 그림자 종류.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_SHADOW_TYPE = 0x00001800u;

        /// <summary>
        /// 속성 비트마스크: 양각.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_EMBOSSING = 0x00001000u;

        /// <summary>
        /// 속성 비트마스크: 음각.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_ENGRAVING = 0x00002000u;

        /// <summary>
        /// 속성 비트마스크: 위 첨자.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_SUP = 0x00004000u;

        /// <summary>
        /// 속성 비트마스크: 아래 첨자.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_SUB = 0x00008000u;

        /// <summary>
        /// 속성 비트마스크: 외곽선 종류.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_STROKE_TYPE = 0x001C0000u;

        /// <summary>
        /// 속성 비트마스크: 강조점 종류.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_EMPHASIS = 0x01E00000u;

        /// <summary>
        /// 속성 비트마스크: 글꼴에 어울리는 빈칸.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_SPACE_FITIN_FACE = 0x02000000u;

        /// <summary>
        /// 속성 비트마스크: 테두리선 굵기.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_STROKE_SHAPE = 0x3C000000u;

        /// <summary>
        /// 속성 비트마스크: 커닝.
        /// </summary>
        private const uint CHARSHAPE_PROPERTY_KERNING = 0x40000000u;
        #endregion

        #region 필드
        /// <summary>
        /// Shadow offsets as signed bytes; ShadowOffsetX and ShadowOffsetY divide them by 100.
        /// </summary>
        private sbyte sbXShadowOffset;
        private sbyte sbYShadowOffset;
        /// <summary>
        /// Border/fill ID from the record; stays 0 for versions below the first threshold in Parse.
        /// </summary>
        private ushort wBorderFillID;
        #endregion

        #region 프로퍼티
        /// <summary>
        /// 글꼴 정보를 반환.
        /// </summary>
        public Face[] Faces { get; private set; }

        /// <summary>
        /// 글자의 크기를 반환.
        /// </summary>
        public int FaceSize { get; private set; }

        /// <summary>
        /// 12비트 속성을 32비트 정수 값으로 반환.
        /// </summary>
        public uint Property { get; private set; }

        /// <summary>
        /// 글자의 기울임꼴 modifier 여부를 반환.
        /// </summary>
        public bool IsItalic
        {
            // Tests bit 0 of the property word; IsBold below tests bit 1 the same way.
            get { return (this.Property & CHARSHAPE_PROPERTY_ITALIC) == 1u; }
        }

        /// <summary>
        /// 글자의 두꺼운 글꼴 modifier 여부를 반환.
        /// </summary>
        public bool IsBold
        {
            get { return (this.Property & CHARSHAPE_PROPERTY_BOLD) == 2u; }
        }

        /// <summary>
        /// 글자의 밑줄 선 종류를 반환.
        /// </summary>
        public string UnderlineType
        {
            // Bits 2–3 give a value 0–3 used directly as the index into
            // Constants.COMMON_LINE_TYPE.
            get { return Constants.COMMON_LINE_TYPE[(this.Property & CHARSHAPE_PROPERTY_UNDERLINE_TYPE) >> 2]; }
        }

        /// <summary>
        /// 글자의 밑줄 선 종류 값을 반환.
        /// </summary>
        public uint UnderlineTypeValue
        {
            // The raw 0–3 field behind UnderlineType, HasUnderline and UnderlineInfo.
            get { return (this.Property & CHARSHAPE_PROPERTY_UNDERLINE_TYPE) >> 2; }
        }

        /// <summary>
        /// 글자의 밑줄 선 종류와 모양을 함께 문자열로 반환.
        /// </summary>
        public string UnderlineInfo
        {
            get
            {
                // Values 0 and 2 both count as no underline; only 1 and 3 print a type and shape,
                // e.g. property 0x4 gives value 1.
                if (this.UnderlineTypeValue == 0u || this.UnderlineTypeValue == 2u)
                    return "밑줄 없음";
                return this.UnderlineType + " " + this.UnderlineShape;
            }
        }

        /// <summary>
        /// 글자에 밑줄이 삽입되어 있는지 여부를 반환.
        /// </summary>
        public bool HasUnderline
        {
            // Same rule as UnderlineInfo, so the two always agree.
            get { return this.UnderlineTypeValue != 0u && this.UnderlineTypeValue != 2u; }
        }

        /// <summary>
        /// 글자의 밑줄 선 모양을 반환.
        /// </summary>
        public uint UnderlineShapeValue
        {
            // Bits 4–7, a value 0–15; property 0x30, for example, gives 3.
            get { return (this.Property & CHARSHAPE_PROPERTY_UNDERLINE_SHAPE) >> 4; }
        }

        /// <summary>
        /// 글자의 테두리 선 종류를 반환.
        /// </summary>
        public string BorderType
        {
            // Bits 8–9, a value 0–3 indexing Constants.COMMON_BORDER_SHAPE; BorderTypeValue
            // returns the same number.
            get { return Constants.COMMON_BORDER_SHAPE[(this.Property & CHARSHAPE_PROPERTY_BORDER_SHAPE) >> 8]; }
        }

        /// <summary>
        /// 글자의 테두리 선 종류 값을 반환.
        /// </summary>
        public uint BorderTypeValue
        {
            get { return (this.Property & CHARSHAPE_PROPERTY_BORDER_SHAPE) >> 8; }
        }

        /// <summary>
        /// 글자의 그림자 종류를 반환.
        /// </summary>
        public string ShadowType
        {
            get { return Constants.COMMON_SHADOW_TYPE[(this.Property & CHARSHAPE_PROPERTY_SHADOW_TYPE) >> 11]; }
        }

        /// <summary>
        /// 글자의 그림자 종류를 문자열로 반환.
        /// </summary>
        public string ShadowInfo
        {
            get
            {
                // Embossing takes precedence over engraving, and both over a plain shadow, so a
                // shape with embossing and a shadow type reports 양각; 없음 is returned only when none
                // apply.
                return this.IsEmbossing ? "양각"
                        : (this.IsEngraving ? "음각"
                            : (this.ShadowType != "없음" ? "그림자" : "없음"));
            }
        }

        /// <summary>
        /// 글자의 그림자 종류 값을 반환.
        /// </summary>
        public uint ShadowTypeValue
        {
            get { return (this.Property & CHARSHAPE_PROPERTY_SHADOW_TYPE) >> 11; }
        }

        /// <summary>
        /// 글자의 그림자 가로 offset을 반환.
        /// </summary>
        public double ShadowOffsetX
        {
            // Divides by 100.0, so a raw 50 gives 0.5 and the signed-byte range maps to -1.28
            // through 1.27.
            get { return this.sbXShadowOffset / 100.0; }
        }

        /// <summary>
        /// 글자의 그림자 세로 offset을 반환.
        /// </summary>
        public double ShadowOffsetY
        {
            get { return this.sbYShadowOffset / 100.0; }
        }

        /// <summary>
        /// 글자의 양각 여부를 반환.
        /// </summary>
        public bool IsEmbossing
        {
            get { return ((this.Property >> 13) & 0x00000001u) == 1u; }
        }

        /// <summary>
        /// 글자의 음각 여부를 반환.
        /// </summary>
        public bool IsEngraving
        {
            get { return ((this.Property >> 14) & 0x00000001u) == 1u; }
        }

        /// <summary>
        /// 글자의 위 첨자 여부를 반환.
        /// </summary>
        public bool IsSuperscript
        {
            get { return ((this.Property >> 15) & 0x00000001u) == 1u; }
            set
            {
                if (value)
                    this.Property |= CHARSHAPE_PROPERTY_SUB;
                else
                    this.Property &= ~CHARSHAPE_PROPERTY_SUB;
            }
        }

        /// <summary>
        /// 글자의 아래 첨자 여부를 반환.
        /// </summary>
        public bool IsSubscript
        {
            get { return ((this.Property >> 16) & 0x00000001u) == 1u; }
        }

        /// <summary>
        /// 글자의 외곽선이 삽입되어 있는지 여부를 반환.
        /// </summary>
        public bool HasStroke
        {
            get { return ((this.Property >> 18) & 0x00000007u) == 1u; }
        }

        /// <summary>
        /// 글자의 외곽선 종류를 문자열로 반환.
        /// </summary>
        public string StrokeType
        {
            get { return Constants.COMMON_LINE_TYPE[(this.Property & CHARSHAPE_PROPERTY_STROKE_TYPE) >> 18]; }
        }

        /// <summary>
        /// 글자의 외곽선 종류 값을 반환.
        /// </summary>
        public uint StrokeShapeValue
        {
            get { return (this.Property & CHARSHAPE_PROPERTY_STROKE_SHAPE) >> 26; }
        }

        /// <summary>
        /// 글자의 빈 칸을 글꼴에 어울리게 설정하였는 지 여부를 반환.
        /// </summary>
        public bool IsSpaceFitFace
        {
            // Tests only bit 24 (0x01000000).
            get { return (this.Property & CHARSHAPE_PROPERTY_SPACE_FITIN_FACE) == CHARSHAPE_PROPERTY_SPACE_FITIN_FACE; }
        }

        /// <summary>
        /// 글자의 강조점 종류를 문자열로 반환.
        /// </summary>
        public string EmphasisType
        {
            get { return Constants.EMPHASIS_TYPE[this.EmphasisTypeValue]; }
        }

        /// <summary>
        /// 글자의 강조점 종류 값을 반환.
        /// </summary>
        public uint EmphasisTypeValue
        {
            get { return (this.Property & CHARSHAPE_PROPERTY_EMPHASIS) >> 21; }
        }

        /// <summary>
        /// 글자의 커닝 여부를 반환.
        /// </summary>
        public bool IsKerning
        {
            // Tests only bit 29 (0x20000000).
            get { return (this.Property & CHARSHAPE_PROPERTY_KERNING) == CHARSHAPE_PROPERTY_KERNING; }
        }

        /// <summary>
        /// 글자의 글자 색상을 반환.
        /// </summary>
        public uint ForegroundColor { get; private set; }

        /// <summary>
        /// 글자의 음영 색상을 반환.
        /// </summary>
        public uint BackgroundColor { get; private set; }

        /// <summary>
        /// 글자의 그림자 색상을 반환.
        /// </summary>
        public uint ShadowColor { get; private set; }

        /// <summary>
        /// 글자의 밑줄 색상을 반환.
        /// </summary>
        public uint UnderlineColor { get; private set; }

        /// <summary>
        /// 글자의 외곽선 색상을 반환.
        /// </summary>
        public uint StrokeColor { get; private set; }
        #endregion

        /// <summary>
        /// 글자 모양을 파싱한다.
        /// </summary>
        /// <param name="context">HwpContext.</param>
        /// <param name="record">글자 모양 데이터 레코드.</param>
        /// <returns>글자 모양 데이터.</returns>
        public static CharShape Parse(HwpContext context, HwpRecord record)
        {
            using (MemoryStream memory = new MemoryStream(record.Data))
            using (BinaryReader reader = new BinaryReader(memory, Encoding.Unicode))
            {
                CharShape shape = new CharShape();

                // Font data comes in field-major order: all seven IDs, then seven widths, seven
                // SBL values, seven scales and seven offsets; the loop zips them back by slot
                // index, so these reads must stay in this order.
                shape.Faces = new Face[7];
                ushort[] ids = reader.ReadUInt16Array(7);
                byte[] widths = reader.ReadBytes(7);
                sbyte[] sbls = reader.ReadSBytes(7);
                byte[] scales = reader.ReadBytes(7);
                sbyte[] offsets = reader.ReadSBytes(7);

                for (int i = 0; i < 7; ++i)
                {
                    // The font ID is used directly as the FaceName lookup index, with no
                    // adjustment.
                    shape.Faces[i] = new Face(ids[i], context.GetMeta<FaceName>(ids[i]), widths[i], sbls[i], scales[i], offsets[i]);
                }

                // From here the record is a fixed sequence: size, property word, two shadow offset
                // bytes, then foreground, underline, background and shadow colours; the underline
                // colour comes before the background colour in the record.
                shape.FaceSize = reader.ReadInt32();
                // The whole 32-bit word is stored, and every flag and name property decodes from
                // it on each read, so a change to Property changes all of them.
                shape.Property = reader.ReadUInt32();
                shape.sbXShadowOffset = reader.ReadSByte();
                shape.sbYShadowOffset = reader.ReadSByte();
                shape.ForegroundColor = reader.ReadUInt32();
                shape.UnderlineColor = reader.ReadUInt32();
                shape.BackgroundColor = reader.ReadUInt32();
                shape.ShadowColor = reader.ReadUInt32();
                // Explicitly 0 for records of versions below 0x05000200, which lack this field.
                shape.wBorderFillID = 0;

                // The border/fill ID is read only from 0x05000200 on; it must come before the
                // stroke colour because both are read in stream order.
                if (context?.Version >= 0x05000200u)
                {
                    shape.wBorderFillID = reader.ReadUInt16();
                }

                // Below 0x05000300 the stroke colour is not read and keeps its default of 0.
                if (context?.Version >= 0x05000300u)
                {
                    shape.StrokeColor = reader.ReadUInt32();
                }

                // Registers the shape in the context and returns what PushMeta gives back;
                // Bullet.Parse later resolves shapes through the same context by index.
                return context.PushMeta(shape);
            }
        }
    }
}
