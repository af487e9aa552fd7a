using System;
using System.IO;
using System.Text;

namespace HwpLib
{
    /// <summary>
    /// 글꼴 이름을 나타냅니다.
    /// </summary>
    /// <remarks>
    /// HWP 문서의 DocInfo 스트림에 있는 HWPTAG_FACE_NAME 태그에 해당하는 레코드 데이터를 읽어 글꼴 이름 정보를 담는 객체입니다.
    /// 각 인덱스는 언어별 [한글, 영어, 한자, 일어, 기타, 기호, 사용자] 정보를 갖습니다.
    /// </remarks>
    public class FaceName
    {
        // 속성별 기능 시작 비트 세팅
        private const byte HAS_REPLACE_FONT = 0x80;                        // 0b10000000
        private const byte HAS_FONT_STYLE = 0x40;                        // 0b01000000
        private const byte HAS_DEFAULT_FONT = 0x20;                         // 0b00100000
        // 글꼴 매치 인덱스 킷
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

        private byte bProperty;

        private string szFace; // 글꼴 이름
        private byte bReplaceFontType; // 대체 글꼴 종류
        private string szReplaceFont; // 대체 글꼴 이름
        private byte[] bFontStyle; // 글꼴 정보
        private string szDefaultFont; // 기본 글꼴 이름

        /// <summary>
        /// HWPTAG_FACE_NAME 태그에 해당하는 레코드의 데이터 정보를 말아 FaceName 객체를 초기화합니다.
        /// </summary>
        /// <param name="_record">초기화시키려고 하는 데이터가 담겨있는 HWPTAG_FACE_NAME 태그를 갖는 HwpRecord 객체</param>
        public FaceName(HWP.HwpRecord _record)
        {
            if (_record.ID != HWP.TagID.HWPTAG_FACE_NAME)
                throw new HLInvalidTagException(HWP.TagID.HWPTAG_FACE_NAME, _record.ID);

            MemoryStream ms = new MemoryStream(_record.Data);
            BinaryReader rd = new BinaryReader(ms);
            bProperty = rd.ReadByte();

            // Lengths count UTF-16 code units, so the byte count is twice the length; a length of
            // 5 reads 10 bytes. ReadBytes returns fewer bytes at the end of the data instead of
            // throwing, which yields a shorter name.
            ushort len = rd.ReadUInt16();
            byte[] buf = rd.ReadBytes(len * 2);
            this.szFace = Encoding.Unicode.GetString(buf);

            // The optional parts follow the face name in the fixed order replace font, font style,
            // default font, each present only when its flag bit is set. Reading them in any other
            // order would misalign everything after.
            if ((this.bProperty & HAS_REPLACE_FONT) == HAS_REPLACE_FONT)
            {
                this.bReplaceFontType = rd.ReadByte();
                len = rd.ReadUInt16();
                buf = rd.ReadBytes(len * 2);
                this.szReplaceFont = Encoding.Unicode.GetString(buf);
            }
            else
            {
                this.bReplaceFontType = 0;
                // Absent names become empty strings, never null, so ToString and Equals can use
                // them directly.
                this.szReplaceFont = string.Empty;
            }

            // The style block is 10 bytes, indexed by the STYLE constants. When it is absent the
            // array is all zero, so the style getters never index past its end.
            if ((this.bProperty & HAS_FONT_STYLE) == HAS_FONT_STYLE)
                this.bFontStyle = rd.ReadBytes(10);
            else
                this.bFontStyle = new byte[10];

            if ((this.bProperty & HAS_DEFAULT_FONT) == HAS_DEFAULT_FONT)
            {
                len = rd.ReadUInt16();
                buf = rd.ReadBytes(len * 2);
                this.szDefaultFont = Encoding.Unicode.GetString(buf);
            }
            else
                this.szDefaultFont = string.Empty;

            rd.Close();
            ms.Close();
        }

        /// <summary>
        /// 대체 글꼴 사용 여부를 반환합니다.
        /// </summary>
        /// <value>대체 글꼴을 사용하면 true, 아니면 false</value>
        public bool HasReplaceFont
        {
            get { return (this.bProperty & HAS_REPLACE_FONT) == HAS_REPLACE_FONT; }
        }

        /// <summary>
        /// 글꼴 정보 사용 여부를 반환합니다.
        /// </summary>
        /// <value>글꼴 정보를 사용하면 true, 아니면 false</value>
        public bool HasFontStyle
        {
            get { return (this.bProperty & HAS_FONT_STYLE) == HAS_FONT_STYLE; }
        }

        /// <summary>
        /// 기본 글꼴 사용 여부를 반환합니다.
        /// </summary>
        /// <value>기본 글꼴을 사용하면 true, 아니면 false</value>
        public bool HasDefaultFont
        {
            get { return (this.bProperty & HAS_DEFAULT_FONT) == HAS_DEFAULT_FONT; }
        }

        /// <summary>
        /// 글꼴 이름을 반환합니다.
        /// </summary>
        /// <value>글꼴 이름</value>
        public string Face
        {
            get { return this.szFace; }
        }

        /// <summary>
        /// 대체 글꼴 이름을 반환합니다.
        /// </summary>
        /// <value>대체 글꼴 이름</value>
        public string ReplaceFace
        {
            get { return this.szReplaceFont; }
        }

        /// <summary>
        /// 기본 글꼴 이름을 반환합니다.
        /// </summary>
        /// <value>기본 글꼴 이름</value>
        public string DefaultFace
        {
            get { return this.szDefaultFont; }
        }

        /// <summary>
        /// 글꼴 집안 값을 반환합니다.
        /// </summary>
        /// <value>글꼴 집안</value>
        public byte FontFamily
        {
            get { return this.bFontStyle[STYLE_FONT_FAMILY]; }
        }

        /// <summary>
        /// 입력자리 값을 반환합니다.
        /// </summary>
        /// <value>입력자리 종류</value>
        public byte SerifType
        {
            get { return this.bFontStyle[STYLE_SERIF_TYPE]; }
        }

        /// <summary>
        /// 글꼴 굵기(획 굵기) 값을 반환합니다.
        /// </summary>
        /// <value>글꼴 굵기</value>
        public byte Weight
        {
            get { return this.bFontStyle[STYLE_WEIGHT]; }
        }

        /// <summary>
        /// 비율 값을 반환합니다.
        /// </summary>
        /// <value>비율 값</value>
        public byte Ratio
        {
            get { return this.bFontStyle[STYLE_RATIO]; }
        }

        /// <summary>
        /// 글꼴 대비 값을 반환합니다.
        /// </summary>
        /// <value>글꼴 대비</value>
        public byte Contrast
        {
            get { return this.bFontStyle[STYLE_CONTRAST]; }
        }

        /// <summary>
        /// 획 편차 값을 반환합니다.
        /// </summary>
        /// <value>획 편차</value>
        public byte StrokeDeviation
        {
            get { return this.bFontStyle[SYTLE_STROKE_DEVIATION]; }
        }

        /// <summary>
        /// 글꼴 획의 종류 값을 반환합니다.
        /// </summary>
        /// <value>글꼴 획의 종류</value>
        public byte StrokeType
        {
            get { return this.bFontStyle[STYLE_STROKE_TYPE]; }
        }

        /// <summary>
        /// 대체 글꼴에 대한 언어 체계를 반환합니다.
        /// </summary>
        /// <value>대체 글꼴에 대한 언어 체계</value>
        public byte Charset
        {
            get { return this.bFontStyle[STYLE_CHARSET]; }
        }

        /// <summary>
        /// 중간선에 대한 값을 반환합니다.
        /// </summary>
        /// <value>중간선에 대한 값</value>
        public byte Midline
        {
            get { return this.bFontStyle[STYLE_MIDLINE]; }
        }

        /// <summary>
        /// x-height 값을 반환합니다.
        /// </summary>
        /// <value>x-height 값</value>
        public byte XHeight
        {
            get { return this.bFontStyle[STYLE_XHEIGHT]; }
        }

        public override bool Equals(object obj)
        {
            FaceName fn = obj as FaceName;
            // Null and objects of other types are never equal.
            if (fn == null) return false;

            // Each pair of names listed here counts as the same face in either direction. Every
            // other name needs an exact, case-sensitive match.
            switch (this.Face)
            {
                case "바탕":
                case "함초롬바탕":
                    return fn.Face.Equals("바탕") || fn.Face.Equals("함초롬바탕");
                case "신명조":
                case "한양신명조":
                    return fn.Face.Equals("신명조") || fn.Face.Equals("한양신명조");
                default:
                    return this.Face.Equals(fn.Face);
            }
        }

        public override string ToString()
        {
            string szRet = "폰트 이름: " + this.szFace;

            if (this.HasReplaceFont)
                szRet += ", 대체 폰트: " + this.szReplaceFont;
            if (this.HasDefaultFont)
                szRet += ", 기본 폰트: " + this.szDefaultFont;

            return szRet;
        }
    }
}
