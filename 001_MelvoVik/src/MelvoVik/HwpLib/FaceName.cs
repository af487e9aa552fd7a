/*
 * Reads one font-name record into a FaceName and defines when two font names count as the same.
 * Parse reads the record in a single pass: a flag byte, the face name, then up to three optional
 * blocks. Bits 7, 6 and 5 of the flag byte decide which of those blocks are present, and they
 * always appear in that fixed order. Equals and GetHashCode both merge three pairs of face names
 * into one identity each, so hash-based collections treat either spelling of a pair as the same
 * font. The parsed object is passed to context.PushMeta, and what that call returns is the result.
 */
namespace MelvoVik.HwpLib
{
    using System.IO;
    using System.Text;
    using static MelvoVik.HwpLib.Constants;

    /// <summary>
    /// 폰트 정보 클래스입니다.
    /// </summary>
    public class FaceName : HwpMeta
    {
        /// <summary>
        /// 대체 폰트 정보가 존재하는지에 대한 여부를 반환합니다.
        /// </summary>
        public bool HasReplaceFace { get; private set; }

        /// <summary>
        /// 글꼴의 세부 정보가 존재하는지에 대한 여부를 반환합니다.
        /// </summary>
        public bool HasFontStyle { get; private set; }

        /// <summary>
        /// 기본 폰트 정보가 존재하는지에 대한 여부를 반환합니다.
        /// </summary>
        public bool HasDefaultFace { get; private set; }

        /// <summary>
        /// 폰트의 이름을 반환합니다.
        /// </summary>
        public string Face { get; private set; }

        /// <summary>
        /// 대체 폰트의 종류를 반환합니다.
        /// </summary>
        public byte ReplaceFaceType { get; private set; }

        /// <summary>
        /// 대체 폰트의 이름을 반환합니다.
        /// </summary>
        public string ReplaceFace { get; private set; }

        /// <summary>
        /// 기본 폰트의 이름을 반환합니다.
        /// </summary>
        public string DefaultFace { get; private set; }

        /// <summary>
        /// These ten style bytes are filled only when the style flag bit is set; otherwise they
        /// keep their default value of 0.
        /// </summary>
        public byte FontFamily { get; private set; }
        public byte SerifType { get; private set; }
        public byte Weight { get; private set; }
        public byte Ratio { get; private set; }
        public byte Contrast { get; private set; }
        public byte StrokeDeviation { get; private set; }
        public byte StrokeType { get; private set; }
        public byte Charset { get; private set; }
        public byte Midline { get; private set; }
        public byte XHeight { get; private set; }

        /// <summary>
        /// Masks for the record's leading flag byte. Each one marks an optional block that follows
        /// the face name.
        /// </summary>
        private const byte HAS_REPLACE_FONT = 1 << 7;
        private const byte HAS_FONT_STYLE = 1 << 6;
        private const byte HAS_DEFAULT_FONT = 1 << 5;

        /// <summary>
        /// Offsets inside the 10-byte style block; each byte is copied into the property with the
        /// matching name.
        /// </summary>
        private const int STYLE_FONT_FAMILY = 0;
        private const int STYLE_SERIF_TYPE = 1;
        private const int STYLE_WEIGHT = 2;
        private const int STYLE_RATIO = 3;
        private const int STYLE_CONTRAST = 4;
        private const int STYLE_STROKE_DEVIATION = 5;
        private const int STYLE_STROKE_TYPE = 6;
        private const int STYLE_CHARSET = 7;
        private const int STYLE_MIDLINE = 8;
        private const int STYLE_XHEIGHT = 9;

        /// <summary>
        /// 비교연산자.
        /// </summary>
        /// <param name="obj"> The object to compare.</param>
        /// <returns>Whether the two objects are equal or not.</returns>
        public override bool Equals(object obj)
        {
            // Any argument that is not a FaceName, including null, compares unequal.
            FaceName faceName = obj as FaceName;

            if (faceName == null)
            {
                return false;
            }

            // For the three pairs below, either name equals either name of its own pair. All other
            // names compare by exact, case-sensitive string equality. The result is symmetric
            // because each case tests both members of the pair.
            switch (Face)
            {
                case "바탕":
                case "함초롬바탕":
                    return faceName.Face.Equals("바탕") || faceName.Face.Equals("함초롬바탕");
                case "신명조":
                case "한양신명조":
                    return faceName.Face.Equals("신명조") || faceName.Face.Equals("한양신명조");
                case "한양 고딕":
                case "HY 고딕":
                    return faceName.Face.Equals("한양 고딕") || faceName.Face.Equals("HY 고딕");
            }

            return Face.Equals(faceName.Face);
        }

        public override int GetHashCode()
        {
            // Each pair hashes to the hash of one fixed member, so objects that Equals treats as
            // equal also hash alike. Any change to a pair in Equals needs the same change here.
            switch (Face)
            {
                case "바탕":
                case "함초롬바탕":
                    return "바탕".GetHashCode();
                case "신명조":
                case "한양신명조":
                    return "신명조".GetHashCode();
                case "한양 고딕":
                case "HY 고딕":
                    return "한양 고딕".GetHashCode();
            }

            return Face.GetHashCode();
        }

        public override string ToString()
        {
            StringBuilder sb = new();

            // The replacement and default names are appended only when their flags are set, so an
            // object with neither flag prints just the face name.
            sb.AppendFormat("폰트 이름: {0}", Face);

            if (HasReplaceFace)
            {
                sb.AppendFormat(", 대체 폰트: {0}", ReplaceFace);
            }

            if (HasDefaultFace)
            {
                sb.AppendFormat(", 기본 폰트: {0}", DefaultFace);
            }

            return sb.ToString();
        }

        public static FaceName Parse(HwpContext context, HwpRecord _record)
        {
            using (MemoryStream ms = new(_record.Data))
            using (BinaryReader br = new(ms, Encoding.Unicode))
            {
                FaceName faceName = new();

                byte property = br.ReadByte();
                // Lengths are stored as UTF-16 character counts, so the number of bytes read is
                // twice the prefix; a prefix of 3 reads 6 bytes.
                faceName.Face = Encoding.Unicode.GetString(br.ReadBytes(br.ReadUInt16() * 2));

                // Worked case: a flag byte of 0xA0 has bits 7 and 5 set. The code reads a
                // replacement type and name, skips the style block and then reads a default name.
                faceName.HasReplaceFace = (property & HAS_REPLACE_FONT) == HAS_REPLACE_FONT;

                if (faceName.HasReplaceFace)
                {
                    faceName.ReplaceFaceType = br.ReadByte();
                    faceName.ReplaceFace = Encoding.Unicode.GetString(br.ReadBytes(br.ReadUInt16() * 2));
                }
                else
                {
                    // Missing names become empty strings rather than null, so ToString and callers
                    // can use them without null checks.
                    faceName.ReplaceFace = string.Empty;
                }

                faceName.HasFontStyle = (property & HAS_FONT_STYLE) == HAS_FONT_STYLE;

                if (faceName.HasFontStyle)
                {
                    // This block has to be read between the replacement block and the default
                    // name, because the only way to reach a later block is to read everything
                    // before it.
                    byte[] bStyles = br.ReadBytes(10);

                    faceName.FontFamily = bStyles[STYLE_FONT_FAMILY];
                    faceName.SerifType = bStyles[STYLE_SERIF_TYPE];
                    faceName.Weight = bStyles[STYLE_WEIGHT];
                    faceName.Ratio = bStyles[STYLE_RATIO];
                    faceName.Contrast = bStyles[STYLE_CONTRAST];
                    faceName.StrokeDeviation = bStyles[STYLE_STROKE_DEVIATION];
                    faceName.StrokeType = bStyles[STYLE_STROKE_TYPE];
                    faceName.Charset = bStyles[STYLE_CHARSET];
                    faceName.Midline = bStyles[STYLE_MIDLINE];
                    faceName.XHeight = bStyles[STYLE_XHEIGHT];
                }

                faceName.HasDefaultFace = (property & HAS_DEFAULT_FONT) == HAS_DEFAULT_FONT;
                faceName.DefaultFace = faceName.HasDefaultFace ? Encoding.Unicode.GetString(br.ReadBytes(br.ReadUInt16() * 2)) : string.Empty;

                return context.PushMeta(faceName);
            }
        }
    }
}
