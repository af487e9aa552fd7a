/*
 * Decodes two kinds of document-info records, binary-data entries and font face names, from the
 * payload of an HwpRecord. Each constructor first checks the record's tag and throws
 * HWPInvalidTagException on a mismatch. It then reads the payload with a BinaryReader over a
 * MemoryStream, so fields must be read in exactly the order they are stored. Strings are stored as
 * a 16-bit count of UTF-16 code units followed by the characters, so each string read takes the
 * count times two bytes. Results are kept in read-only properties, and the two classes share no
 * state.
 */
using System.IO;
using System.Text;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
    // 표 49. 문서에 포함된 OLE, JPEG, GIF 등 바이너리 데이터, 이진 데이터 저장소

    public class BinaryData
    {
        /// <summary>
        /// Values of the low two bits of the first 16-bit field; they select the switch case below
        /// and index Constants.BINARY_TYPE.
        /// </summary>
        private const ushort TYPE_LINK = 0x00;
        private const ushort TYPE_EMBEDING = 0x01;
        private const ushort TYPE_STORAGE = 0x02;
        private const ushort TYPE_CHECK = 0x03;

        /// <summary>
        /// Values of bits 4 and 5 of the same field; shifted down by four they give indexes 0 to 3,
        /// the range used to index Constants.BINARY_COMPRESS, so 0x10 becomes index 1.
        /// </summary>
        private const ushort COMPRESS_DEFAULT = 0x00; // Storage 의 default 모드 따름
        private const ushort COMPRESS_FORCE = 0x10;   // 무조건 compress
        private const ushort COMPRESS_NONE = 0x20;    // 무조건 Uncompress
        private const ushort COMPRESS_CHECK = 0x30;   // Check is needed

        public string Type { get; private set; }
        public string Compress { get; private set; }
        public string AbsolutePath { get; private set; }
        public string RelativePath { get; private set; }
        public ushort ID { get; private set; }
        public string Extension { get; private set; }
        /// <summary>
        /// False for the link type and true for the other three; tmp &amp; 0x03 can only be 0 to 3,
        /// so one of the switch cases always sets it.
        /// </summary>
        public bool IsEmbeding { get; private set; }

        internal BinaryData(DocumentInfo _info, uint _version, HwpRecord _record)
        {
            if (_record.ID != TagID.HWPTAG_BIN_DATA)
                throw new HWPInvalidTagException(TagID.HWPTAG_BIN_DATA, _record.ID);

            var ms = new MemoryStream(_record.Data);
            using (var br = new BinaryReader(ms))
            {
                // Example: a first field of 0x0011 gives type index 1 and compress index 1, and
                // every other bit is ignored.
                ushort tmp = br.ReadUInt16();
                Type = Constants.BINARY_TYPE[tmp & 0x03];
                Compress = Constants.BINARY_COMPRESS[(tmp & 0x30) >> 4];
                ushort len = 0;

                switch (tmp & 0x03)
                {
                    // A link stores two optional paths, absolute then relative, each as a count
                    // followed by UTF-16 text; ID stays 0 for this type.
                    case TYPE_LINK:
                        len = br.ReadUInt16();
                        if (len > 0)
                        {
                            byte[] tmp0 = br.ReadBytes(len * 2);
                            AbsolutePath = Encoding.Unicode.GetString(tmp0);
                            Extension = Path.GetExtension(AbsolutePath);
                        }
                        // When both paths are present, the extension from the relative path
                        // overwrites the one taken from the absolute path.
                        len = br.ReadUInt16();
                        if (len > 0)
                        {
                            byte[] tmp1 = br.ReadBytes(len * 2);
                            RelativePath = Encoding.Unicode.GetString(tmp1);
                            Extension = Path.GetExtension(RelativePath);
                        }
                        IsEmbeding = false;
                        break;
                    case TYPE_EMBEDING:
                    case TYPE_STORAGE:
                    case TYPE_CHECK:
                        // Non-link entries store a 16-bit ID and then the extension text itself
                        // rather than a path, so Extension is taken as read.
                        ID = br.ReadUInt16();
                        len = br.ReadUInt16();
                        if (len > 0)
                        {
                            // Example: len 3 reads 6 bytes and gives a three-character string.
                            byte[] tmp2 = br.ReadBytes(len * 2);
                            Extension = Encoding.Unicode.GetString(tmp2);
                        }
                        IsEmbeding = true;
                        break;
                }
            }
        }
    }

    public class FaceName
    {
        private const byte HAS_REPLACE_FONT = 0x80;
        private const byte HAS_FONT_STYLE = 0x40;
        private const byte HAS_DEFAULT_FONT = 0x20;
        private const int STYLE_FONT_FAMILY = 0;
        private const int STYLE_SERIF_TYPE = 1;
        private const int STYLE_WEIGHT = 2;
        private const int STYLE_RATIO = 3;
        private const int STYLE_CONTRAST = 4;
        private const int SYTLE_STROKE_DEVIATION = 5;
        private const int STYLE_STROKE_TYPE = 6;
        private const int STYLE_CHARSET = 7;
        private const int STYLE_MIDLINE = 8;
        private const int STYLE_XHEIGHT = 9;

        /// <summary>
        /// Flag byte: 0x80 means a replacement font follows the face name, 0x40 means a 10-byte
        /// style block follows, and 0x20 means a default font name follows.
        /// </summary>
        private byte bProperty;
        private string szFace;
        private byte bReplaceFontType;
        private string szReplaceFont;
        /// <summary>
        /// Always ten bytes, indexed by the STYLE_ constants; when the record has no style block it
        /// stays all zero, so the style getters then return 0.
        /// </summary>
        private byte[] bFontStyle;
        private string szDefaultFont;

        public FaceName(DocumentInfo _info, uint _version, HwpRecord _record)
        {
            if (_record.ID != TagID.HWPTAG_FACE_NAME)
                throw new HWPInvalidTagException(TagID.HWPTAG_FACE_NAME, _record.ID);

            var ms = new MemoryStream(_record.Data);
            var br = new BinaryReader(ms);
            // The optional parts are read in a fixed order (replacement font, style block, default
            // font), each only when its flag bit is set. Example: property 0xA0 reads the face, a
            // replacement font and a default font, but no style bytes.
            bProperty = br.ReadByte();
            ushort len = br.ReadUInt16();
            byte[] tmp = br.ReadBytes(len * 2);
            szFace = Encoding.Unicode.GetString(tmp);
            if ((bProperty & HAS_REPLACE_FONT) == HAS_REPLACE_FONT)
            {
                bReplaceFontType = br.ReadByte();
                len = br.ReadUInt16();
                tmp = br.ReadBytes(len * 2);
                szReplaceFont = Encoding.Unicode.GetString(tmp);
            }
            else
            {
                // Absent parts get zero and empty strings, so the getters and ToString never
                // return null for them.
                bReplaceFontType = 0x00;
                szReplaceFont = string.Empty;
            }

            if ((bProperty & HAS_FONT_STYLE) == HAS_FONT_STYLE)
                bFontStyle = br.ReadBytes(10);
            else
                bFontStyle = new byte[10];

            if ((bProperty & HAS_DEFAULT_FONT) == HAS_DEFAULT_FONT)
            {
                len = br.ReadUInt16();
                tmp = br.ReadBytes(len * 2);
                szDefaultFont = Encoding.Unicode.GetString(tmp);
            }
            else
                szDefaultFont = string.Empty;
            br.Close();
            ms.Close();
        }

        public bool HasReplaceFont { get { return (bProperty & HAS_REPLACE_FONT) == HAS_REPLACE_FONT; } }
        public bool HasFontStyle { get { return (bProperty & HAS_FONT_STYLE) == HAS_FONT_STYLE; } }
        public bool HasDefaultFont { get { return (bProperty & HAS_DEFAULT_FONT) == HAS_DEFAULT_FONT; } }

        public string Face { get { return szFace; } }
        public string ReplaceFace { get { return szReplaceFont; } }
        public string DefaultFace { get { return szDefaultFont; } }

        public byte FontFamily { get { return bFontStyle[STYLE_FONT_FAMILY]; } }
        public byte SerifType { get { return bFontStyle[STYLE_SERIF_TYPE]; } }
        public byte Weight { get { return bFontStyle[STYLE_WEIGHT]; } }
        public byte Ratio { get { return bFontStyle[STYLE_RATIO]; } }
        public byte Contrast { get { return bFontStyle[STYLE_CONTRAST]; } }
        public byte StrokeDeviation { get { return bFontStyle[SYTLE_STROKE_DEVIATION]; } }
        public byte StrokeType { get { return bFontStyle[STYLE_STROKE_TYPE]; } }
        public byte Charset { get { return bFontStyle[STYLE_CHARSET]; } }
        public byte Midline { get { return bFontStyle[STYLE_MIDLINE]; } }
        public byte XHeight { get { return bFontStyle[STYLE_XHEIGHT]; } }

        /// <summary>
        /// Builds a Korean-labelled summary: the face name, plus the replacement and default names
        /// only when their flags are set.
        /// </summary>
        public override string ToString()
        {
            var sb = "폰트 이름: " + szFace;
            if (HasReplaceFont)
                sb += ", 대체 폰트: " + szReplaceFont;
            if (HasDefaultFont)
                sb += ", 기본 폰트: " + szDefaultFont;
            return sb;
        }
    }
}
