using System;
using System.IO;

namespace HwpLib
{
    /// <summary>
    /// 글자 모양을 나타냅니다.
    /// </summary>
    /// <remarks>
    /// HWP 문서의 DocInfo 스트림에 있는 HSTAG_CHAR_SHAPE 태그에 해당하는 레코드 데이터를 읽어 글자 모양 정보를 담고 있는 객체입니다.
    /// 각 인덱스는 언어별 [한글, 영어, 한자, 일어, 기타, 기호, 사용자] 정보를 갖습니다.
    /// </remarks>
    public partial struct CharShape
    {
        // 글자 속성
        private const uint CHARSHAPE_PROPERTY_ITALIC = 0x00000001; // 기울임; 0 사용 안 함, 1 사용
        private const uint CHARSHAPE_PROPERTY_BOLD = 0x00000002; // 진하게; 0 사용 안 함, 1 사용
        private const uint CHARSHAPE_PROPERTY_UNDERLINE_TYPE = 0x0000000C; // 밑줄 종류; 0 없음, 1 아래, 2 사용 안 함, 3 위
        private const uint CHARSHAPE_PROPERTY_UNDERLINE_SHAPE = 0x000000F0; // 밑줄 모양; 0 ~ 16
        private const uint CHARSHAPE_PROPERTY_BORDER_SHAPE = 0x00000300; // 테두리 모양(0 없음)
        private const uint CHARSHAPE_PROPERTY_SHADOW_TYPE = 0x00001800; // 그림자 종류(비스듬하게, 연속, 없음)
        private const uint CHARSHAPE_PROPERTY_EMBOSSING = 0x00001000; // 양각; 0 사용 안 함, 1 사용
        private const uint CHARSHAPE_PROPERTY_ENGRAVING = 0x00002000; // 음각; 0 사용 안 함, 1 사용
        private const uint CHARSHAPE_PROPERTY_SUP = 0x00004000; // 위 첨자; 0 사용 안 함, 1 사용
        private const uint CHARSHAPE_PROPERTY_SUB = 0x00008000; // 밑 첨자; 0 사용 안 함, 1 사용
        private const uint CHARSHAPE_PROPERTY_STROKE_TYPE = 0x001C0000;
        private const uint CHARSHAPE_PROPERTY_EMPHASIS = 0x01E00000; // 강조점 종류
        private const uint CHARSHAPE_PROPERTY_SPACE_FITIN_FACE = 0x02000000;
        private const uint CHARSHAPE_PROPERTY_STROKE_SHAPE = 0x3C000000; // 외곽선 모양
        private const uint CHARSHAPE_PROPERTY_KERNING = 0x40000000; // Kerning 사용 여부

        /// <summary>
        /// 언어별 글꼴 정보를 갖는 FaceName 객체에 대한 참조를 가지고 있습니다.
        /// </summary>
        /// <remarks>
        /// [한글, 영어, 한자, 일어, 기타, 사용자, 기호]에 대한 FaceName 객체에 대한 참조를 가지고 있습니다.
        /// </remarks>
        private FaceName[] refFaceNames;

        /// <summary>
        /// 언어별 폰트에 대한 ID를 가지고 있습니다.
        /// </summary>
        /// <remarks>
        /// [한글, 영어, 한자, 일어, 기타, 사용자, 기호]에 대한 폰크 ID를 가지고 있습니다.
        /// </remarks>
        private ushort[] pwFaceID;

        /// <summary>
        /// 언어별 폰트의 장평 정보를 가지고 있습니다.
        /// </summary>
        /// <remarks>
        /// [한글, 영어, 한자, 일어, 기타, 사용자, 기호]에 대한 폰트의 장평 정보를 가지고 있습니다.
        /// </remarks>
        private byte[] pbWidth;

        /// <summary>
        /// 언어별 폰트의 자간 정보를 가지고 있습니다.
        /// </summary>
        /// <remarks>
        /// [한글, 영어, 한자, 일어, 기타, 사용자, 기호]에 대한 폰트의 자간 정보를 가지고 있습니다.
        /// </remarks>
        private sbyte[] psbSBL;

        /// <summary>
        /// 언어별 폰트의 상대 크기 정보를 가지고 있습니다.
        /// </summary>
        /// <remarks>
        /// [한글, 영어, 한자, 일어, 기타, 사용자, 기호]에 대한 폰트의 상대 크기 정보를 가지고 있습니다.
        /// </remarks>
        private byte[] pbScale;

        /// <summary>
        /// 언어별 폰트의 자내 위치 정보를 가지고 있습니다.
        /// </summary>
        /// <remarks>
        /// [한글, 영어, 한자, 일어, 기타, 사용자, 기호]에 대한 폰트의 자내 위치 정보를 가지고 있습니다.
        /// </remarks>
        private sbyte[] psbOffset;

        /// <summary>
        /// 글자의 크기를 가지고 있습니다.
        /// </summary>
        private int nBaseSize;

        /// <summary>
        /// 글자의 속성을 가지고 있습니다.
        /// </summary>
        /// <remarks>
        /// 글자의 속성에는 각종 글꼴 스타일, 외곽선 종류, 그림자 종류, 밑줄 종류 등등 다양한 속성을 설정할 수 있습니다.
        /// </remarks>
        private uint dwProperty;

        /// <summary>
        /// 그림자 간격 중 X축의 값을 가지고 있습니다.
        /// </summary>
        private sbyte sbXShadowOffset;

        /// <summary>
        /// 그림자 간격 중 Y축의 값을 가지고 있습니다.
        /// </summary>
        private sbyte sbYShadowOffset;

        /// <summary>
        /// 글자 색상을 갖습니다.
        /// </summary>
        private uint dwCharColor;

        /// <summary>
        /// 밑줄의 색상을 갖습니다.
        /// </summary>
        private uint dwUnderlineColor;

        /// <summary>
        /// 글자의 배경 색상을 갖습니다.
        /// </summary>
        private uint dwBackgroundColor;

        /// <summary>
        /// 그림자의 색상을 갖습니다.
        /// </summary>
        private uint dwShadowColor;

        /// <summary>
        /// 글자 테두리/배경 ID를 갖습니다.
        /// </summary>
        private ushort wBorderFillID;

        /// <summary>
        /// 외곽선의 색상을 갖습니다.
        /// </summary>
        private uint dwStrokeColor;

        /// <summary>
        /// HWPTAG_CHAR_SHAPE 레코드의 데이터를 읽어들여 CharShape 구조체를 초기화합니다.
        /// </summary>
        /// <param name="_record">초기화시키려고 하는 HWPTAG_CHAR_SHAPE 태그를 갖는 HwpRecord 객체</param>
        /// <remarks>
        /// 초기화후에는 다음과 같은 준비가 되어 있습니다.<br />
        /// - 글꼴 정보<br />
        /// - 글자의 크기 정보 <br />
        /// </remarks>
        public CharShape(HWP.HwpRecord _record)
        {
            if (_record.ID != HWP.TagID.HWPTAG_CHAR_SHAPE)
                throw new HLInvalidTagException(HWP.TagID.HWPTAG_CHAR_SHAPE, _record.ID);

            // Reading past the end of the record data throws EndOfStreamException, so a record
            // shorter than the 68-byte fixed part fails here.
            MemoryStream ms = new MemoryStream(_record.Data);
            BinaryReader br = new BinaryReader(ms);

            // 폰트 종류를 설정합니다.
            this.pwFaceID = new ushort[7];
            for (int i = 0; i < 7; i++)
                this.pwFaceID[i] = br.ReadUInt16();

            this.pbWidth = new byte[7];
            for (int i = 0; i < 7; i++)
                this.pbWidth[i] = br.ReadByte();

            this.psbSBL = new sbyte[7];
            for (int i = 0; i < 7; i++)
                this.psbSBL[i] = br.ReadSByte();

            this.pbScale = new byte[7];
            for (int i = 0; i < 7; i++)
                this.pbScale[i] = br.ReadByte();

            this.psbOffset = new sbyte[7];
            for (int i = 0; i < 7; i++)
                this.psbOffset[i] = br.ReadSByte();

            this.nBaseSize = br.ReadInt32();
            this.dwProperty = br.ReadUInt32();

            this.sbXShadowOffset = br.ReadSByte();
            this.sbYShadowOffset = br.ReadSByte();

            this.dwCharColor = br.ReadUInt32();
            this.dwUnderlineColor = br.ReadUInt32();
            this.dwBackgroundColor = br.ReadUInt32();
            this.dwShadowColor = br.ReadUInt32();

            // The fixed part up to the shadow colour is 68 bytes: 7×2 for face IDs, 4×7 for the
            // one-byte arrays, 4 for size, 4 for property, 2 for shadow offsets and 4×4 for
            // colours. A record of 70 bytes or more also carries the 2-byte border/fill ID, and
            // one of 74 or more the 4-byte stroke colour. Shorter records get 0 for both.
            if (_record.Size >= 70)
                this.wBorderFillID = br.ReadUInt16();
            else
                this.wBorderFillID = 0;

            if (_record.Size >= 74)
                this.dwStrokeColor = br.ReadUInt32();
            else
                this.dwStrokeColor = 0;

            //set font type & data
            this.refFaceNames = new FaceName[7];
            // Face names are looked up per language slot through the current document info at
            // construction time, so its face name lists must already be loaded. Slot i is resolved
            // with the ID read for that same slot.
            for (int i = 0; i < 7; i++)
                this.refFaceNames[i] = HLDocInfo.CurrentDocInfo.GetFaceName(i, this.pwFaceID[i]);

            br.Close();
            ms.Close();
        }

        /// <summary>
        /// 언어별 FaceName 객체를 반환합니다.
        /// </summary>
        /// <param name="_lang">언어 종류</param>
        /// <returns>언어별 FaceName 객체를 반환합니다.</returns>
        /// <remarks>
        /// _lang으로 사용할 수 있는 값들은 다음과 같습니다.<br />
        /// - HLConstant.LANGUAGE_HANGUL : 한글 문자열<br />
        /// - HLConstant.LANGUAGE_LATIN : 영어 문자열<br />
        /// - HLConstant.LANGUAGE_HANJA : 한자 문자열<br />
        /// - HLConstant.LANGUAGE_JPN : 일본어 문자열<br />
        /// - HLConstant.LANGUAGE_OTHER : 그 밖의 언어 문자열<br />
        /// - HLConstant.LANGUAGE_SYMBOL : 기호 문자열<br />
        /// - HLConstant.LANGUAGE_USER : 사용자 정의 문자열<br />
        /// </remarks>
        public FaceName this[int _lang]
        {
            // There is no range check. Indexes outside 0 to 6 throw, and a default CharShape has
            // no array and throws NullReferenceException.
            get { return this.refFaceNames[_lang]; }
        }

        /// <summary>
        /// 언어별 폰트 ID를 배열로 반환합니다.
        /// </summary>
        /// <value>언어별 폰트 ID를 배열로 반환합니다.</value>
        /// <remarks>
        /// 배열의 요소는 [한글, 영어, 한자, 일어, 기타, 기호, 사용자] 순으로 배치되며, 각각의 요소는 FaceName 중 어디에
        /// 해당되는지를 가리킵니다.
        /// </remarks>
        public ushort[] FaceID
        {
            // The internal array is returned as is, so changes made by a caller alter this shape.
            // The same holds for the other array properties.
            get { return this.pwFaceID; }
        }

        /// <summary>
        /// 언어별(한글, 영어, 한자, 일어, 기타, 기호, 사용자) 폰트의 장평(長平)을 배열로 반환합니다.
        /// </summary>
        /// <value>언어별 장평 배열을 반환합니다.</value>
        public byte[] FaceWidth
        {
            get { return this.pbWidth; }
        }

        /// <summary>
        /// 언어별(한글, 영어, 한자, 일어, 기타, 기호, 사용자) 폰트의 자간(字間)을 배열로 반환합니다.
        /// </summary>
        /// <value>언어별 자간 배열을 반환합니다.</value>
        public sbyte[] FaceSBL
        {
            get { return this.psbSBL; }
        }

        /// <summary>
        /// 언어별(한글, 영어, 한자, 일어, 기타, 기호, 사용자) 폰트의 상대 크기를 배열로 반환합니다.
        /// </summary>
        /// <value>언어별 상대 크기 배열을 반환합니다.</value>
        public byte[] FaceScale
        {
            get { return this.pbScale; }
        }

        /// <summary>
        /// 언어별(한글, 영어, 한자, 일어, 기타, 기호, 사용자) 폰트의 자내 위치를 배열로 반환합니다.
        /// </summary>
        /// <value>언어별 자내 위치 배열을 반환합니다.</value>
        public sbyte[] FaceOffset
        {
            get { return this.psbOffset; }
        }

        /// <summary>
        /// 글자의 크기를 반환합니다.
        /// </summary>
        /// <value>글자의 크기</value>
        public int FaceSize
        {
            get { return this.nBaseSize; }
        }

        /// <summary>
        /// 글자의 속성 값을 반환합니다.
        /// </summary>
        /// <value>글자의 속성 값</value>
        public uint Property
        {
            get { return this.dwProperty; }
        }

        /// <summary>
        /// 글자의 기울임 설정 여부를 반환합니다.
        /// </summary>
        /// <value>글자가 기울임 되어 있으면 true, 아니면 false</value>
        public bool IsItalic
        {
            get { return (this.dwProperty & CHARSHAPE_PROPERTY_ITALIC) == CHARSHAPE_PROPERTY_ITALIC; }
        }

        /// <summary>
        /// 글자의 굵게 설정 여부를 반환합니다.
        /// </summary>
        /// <value>글자가 굵게 설정되어 있으면 true, 아니면 false</value>
        public bool IsBold
        {
            get { return (this.dwProperty & CHARSHAPE_PROPERTY_BOLD) == CHARSHAPE_PROPERTY_BOLD; }
        }

        /// <summary>
        /// 밑줄 종류 문자열을 반환합니다.
        /// </summary>
        /// <value>밑줄 종류 문자열</value>
        public string UnderlineType
        {
            // Bits 2 and 3 hold the underline type; for example, a property of 0x08 gives 2.
            get { return HLConstant.COMMON_LINE_TYPE[((this.dwProperty & CHARSHAPE_PROPERTY_UNDERLINE_TYPE) >> 2)]; }
        }

        /// <summary>
        /// 밑줄 종류에 대한 값을 반환합니다.
        /// </summary>
        /// <value>밑줄 종류에 대한 값</value>
        public uint UnderlineTypeValue
        {
            get { return (this.dwProperty & CHARSHAPE_PROPERTY_UNDERLINE_TYPE) >> 2; }
        }

        /// <summary>
        /// 밑줄 정보 문자열을 반환합니다.
        /// </summary>
        /// <value>밑줄 정보 문자열</value>
        public string UnderlineInfo
        {
            get
            {
                // Types 0 and 2 both mean no underline, which matches HasUnderline.
                if(this.UnderlineTypeValue == 0 || this.UnderlineTypeValue == 2)
                    return "밑줄 없음";
                else
                    return this.UnderlineType + " " + this.UnderlineShape;
            }
        }

        /// <summary>
        /// 밑줄의 사용 여부를 반환합니다.
        /// </summary>
        /// <value>밑줄이 있으면 true, 아니면 false</value>
        public bool HasUnderline
        {
            get { return this.UnderlineTypeValue != 0 && this.UnderlineTypeValue != 2; }
        }

        /// <summary>
        /// 밑줄의 모양을 반환합니다.
        /// </summary>
        /// <value>밑줄의 모양</value>
        public uint UnderlineShapeValue
        {
            // Bits 4 to 7 give a shape value from 0 to 15.
            get { return (this.dwProperty & CHARSHAPE_PROPERTY_UNDERLINE_SHAPE) >> 4; }
        }

        /// <summary>
        /// 글자의 테두리 종류 문자열을 반환합니다.
        /// </summary>
        /// <value>테두리 종류 번호를 문자열로 반환합니다.</value>
        public string BorderType
        {
            // Bits 8 and 9 give a border type from 0 to 3, which indexes the border table
            // directly.
            get { return HLConstant.COMMON_BORDER_SHAPE[((this.dwProperty & CHARSHAPE_PROPERTY_BORDER_SHAPE) >> 8)]; }
        }

        /// <summary>
        /// 글자의 테두리 종류 값을 반환합니다.
        /// </summary>
        /// <value>테두리 종류 번호를 uint 값으로 반환합니다.</value>
        public uint BorderTypeValue
        {
            get { return (this.dwProperty & CHARSHAPE_PROPERTY_BORDER_SHAPE) >> 8; }
        }

        /// <summary>
        /// 글자의 그림자 종류를 나타내는 문자열을 반환합니다.
        /// </summary>
        /// <value>글자의 그림자 종류를 나타내는 문자열</value>
        public string ShadowType
        {
            get { return HLConstant.COMMON_SHADOW_TYPE[((this.dwProperty & CHARSHAPE_PROPERTY_SHADOW_TYPE) >> 11)]; }
        }

        /// <summary>
        /// 글자의 음영 정보를 가공한 문자열을 반환합니다.
        /// </summary>
        /// <value>글자의 음영 정보 문자열</value>
        public string ShadowInfo
        {
            get
            {
                // Embossing takes precedence over engraving, and both take precedence over a
                // shadow, so only one effect is ever reported.
                if (this.IsEmbossing) return "양각";
                else if (this.IsEngraving) return "음각";
                else if (this.ShadowType != "없음") return "그림자";
                else return "없음";
            }
        }

        /// <summary>
        /// 글자의 그림자 종류를 나타내는 값을 반환합니다.
        /// </summary>
        /// <value>글자의 그림자 종류를 나타내는 값</value>
        public uint ShadowTypeValue
        {
            get { return (this.dwProperty & CHARSHAPE_PROPERTY_SHADOW_TYPE) >> 11; }
        }

        /// <summary>
        /// 글자 그림자의 수평 이격 거리(X 오프셋)를 반환합니다.
        /// </summary>
        /// <value>글자 그림자의 수평 이격 거리(X 오프셋)</value>
        public double ShadowOffsetX
        {
            // The offset is a signed byte divided by 100, so it ranges from -1.28 to 1.27; a
            // stored 50 gives 0.5.
            get { return (double) this.sbXShadowOffset / 100; }
        }

        /// <summary>
        /// 글자 그림자의 수직 이격 거리(Y 오프셋)를 반환합니다.
        /// </summary>
        /// <value>글자 그림자의 수직 이격 거리(Y 오프셋)</value>
        public double ShadowOffsetY
        {
            get { return (double) this.sbYShadowOffset / 100; }
        }

        /// <summary>
        /// 글자의 양각 사용 여부를 반환합니다.
        /// </summary>
        /// <value>남에게서 내 쪽으로는 양각 설정으로 뿔록 튀어나온 모양이며, 글자 배경이 있다면 그 아래에 위치합니다.
        /// 양각이면 true, 아니면 false</value>
        /// <remarks>
        /// 이 기능을 사용하면 글자가 배경 뒤로 들어가 보이며, 배경이 있는 경우에는 배경 앞에 보입니다.
        /// 글자 테두리와 그림자와 효과와 언더라인 효과가 모두 무시됩니다.
        /// </remarks>
        public bool IsEmbossing
        {
            get { return ((this.dwProperty >> 13) & 1) == 1; }
        }

        /// <summary>
        /// 글자의 음각 사용 여부를 반환합니다.
        /// </summary>
        /// <value>남에게서 내 쪽으로는 움푹 파인 모양이며, 글자 배경이 있다면 그 아래에 위치합니다.
        /// 음각이면 true, 아니면 false</value>
        /// <remarks>
        /// 이 기능을 사용하면 글자가 배경 뒤로 들어가 보이며, 배경이 있는 경우에는 배경 앞에 보입니다.
        /// 글자 테두리와 그림자와 효과와 언더라인 효과가 모두 무시됩니다.
        /// </remarks>
        public bool IsEngraving
        {
            get { return ((this.dwProperty >> 14) & 1) == 1; }
        }

        /// <summary>
        /// 글자의 위 첨자 사용 여부를 반환합니다.
        /// </summary>
        /// <value>위 첨자 사용 유무를 반환합니다.</value>
        public bool IsSuperscript
        {
            get { return ((this.dwProperty >> 15) & 1) == 1; }
            set
            {
                if (value)
                    this.dwProperty |= CHARSHAPE_PROPERTY_SUB;
                else
                    this.dwProperty &= 0xffff7fff;
            }
        }

        /// <summary>
        /// 글자의 아래 첨자 사용 여부를 반환합니다.
        /// </summary>
        /// <value>아래 첨자 사용 유무</value>
        public bool IsSubscript
        {
            get { return ((this.dwProperty >> 16) & 1) == 1; }
        }

        /// <summary>
        /// 글자 획의 사용 유무를 반환합니다.
        /// </summary>
        /// <value>획이 있으면 true, 없으면 false</value>
        public bool HasStroke
        {
            get { return ((this.dwProperty >> 18) & 7) == 1; }
        }

        /// <summary>
        /// 글자 획의 종류를 문자열로 반환합니다.
        /// </summary>
        /// <value>글자 획의 종류를 문자열로 반환합니다.</value>
        public string StrokeType
        {
            get { return HLConstant.COMMON_LINE_TYPE[((this.dwProperty & CHARSHAPE_PROPERTY_STROKE_TYPE) >> 18)]; }
        }

        /// <summary>
        /// 글자 획의 모양 값을 반환합니다.
        /// </summary>
        /// <value>글자 획의 모양 값을 반환합니다.</value>
        public uint StrokeShapeValue
        {
            get { return (this.dwProperty & CHARSHAPE_PROPERTY_STROKE_SHAPE) >> 26; }
        }

        /// <summary>
        /// 글자의 강조점 종류의 사용 여부를 반환합니다.
        /// </summary>
        /// <value>강조점 종류가 사용되면 true, 아니면 false</value>
        public bool IsSpaceFitFace
        {
            get { return (this.dwProperty & CHARSHAPE_PROPERTY_SPACE_FITIN_FACE) == CHARSHAPE_PROPERTY_SPACE_FITIN_FACE; }
        }

        /// <summary>
        /// 강조점 종류 문자열을 반환합니다.
        /// </summary>
        /// <value>강조점 종류에 대한 값</value>
        public string EmphasisType
        {
            get { return HLConstant.EMPHASIS_TYPE[this.EmphasisTypeValue]; }
        }

        /// <summary>
        /// 강조점 종류 값을 반환합니다.
        /// </summary>
        /// <value>강조점 종류 값</value>
        public uint EmphasisTypeValue
        {
            get { return (this.dwProperty & CHARSHAPE_PROPERTY_EMPHASIS) >> 21; }
        }

        /// <summary>
        /// Kerning 사용 유무를 반환합니다.
        /// </summary>
        /// <value>Kerning 사용 유무</value>
        public bool IsKerning
        {
            get { return (this.dwProperty & CHARSHAPE_PROPERTY_KERNING) == CHARSHAPE_PROPERTY_KERNING; }
        }

        /// <summary>
        /// 글자의 색상을 반환합니다.
        /// </summary>
        /// <value>글자의 색상</value>
        public uint ForegroundColor
        {
            get { return this.dwCharColor; }
        }

        /// <summary>
        /// 글자의 뒤 배경 색상을 반환합니다.
        /// </summary>
        /// <value>글자의 뒤 색상</value>
        public uint BackgroundColor
        {
            get { return this.dwBackgroundColor; }
        }

        /// <summary>
        /// 글자의 그림자 색을 반환합니다.
        /// </summary>
        /// <value>글자의 그림자 색</value>
        public uint ShadowColor
        {
            get { return this.dwShadowColor; }
        }

        /// <summary>
        /// 밑줄의 색상을 반환합니다.
        /// </summary>
        /// <value>밑줄의 색상</value>
        public uint UnderlineColor
        {
            get { return this.dwUnderlineColor; }
        }

        /// <summary>
        /// 글자의 외곽선 색상을 반환합니다.
        /// </summary>
        /// <value>글자의 외곽선 색상</value>
        public uint StrokeColor
        {
            get { return this.dwStrokeColor; }
        }
        
        public override string ToString()
        {
            // Colours print as eight hex digits. The border/fill ID and stroke colour show 0 for
            // records too short to carry them.
            string szString = string.Format("" +
                "\t          FaceID: {0}, {1}, {2}, {3}, {4}, {5}, {6}\r\n" +
                "\t           Width: {7}, {8}, {9}, {10}, {11}, {12}, {13}\r\n" +
                "\t             SBL: {14}, {15}, {16}, {17}, {18}, {19}, {20}\r\n" +
                "\t           Scale: {21}, {22}, {23}, {24}, {25}, {26}, {27}\r\n" +
                "\t          Offset: {28}, {29}, {30}, {31}, {32}, {33}, {34}\r\n" +
                "\t            Size: {35}\r\n" +
                "\t        Property: 0x{36:X8}\r\n" +
                "\t   Shadow Offset: {37}, {38}\r\n" +
                "\t Character Color: 0x{39:X8}\r\n" +
                "\t Underline Color: 0x{40:X8}\r\n" +
                "\tBackground Color: 0x{41:X8}\r\n" +
                "\t    Shadow Color: 0x{42:X8}\r\n" +
                "\t  Border/fill ID: {43}\r\n" + 
                "\t    Stroke Color: 0x{44:X8}\r\n",
                pwFaceID[0], pwFaceID[1], pwFaceID[2], pwFaceID[3], pwFaceID[4], pwFaceID[5], pwFaceID[6],
                pbWidth[0], pbWidth[1], pbWidth[2], pbWidth[3], pbWidth[4], pbWidth[5], pbWidth[6],
                psbSBL[0], psbSBL[1], psbSBL[2], psbSBL[3], psbSBL[4], psbSBL[5], psbSBL[6],
                pbScale[0], pbScale[1], pbScale[2], pbScale[3], pbScale[4], pbScale[5], pbScale[6],
                psbOffset[0], psbOffset[1], psbOffset[2], psbOffset[3], psbOffset[4], psbOffset[5], psbOffset[6],
                nBaseSize, dwProperty, sbXShadowOffset, sbYShadowOffset, dwCharColor, dwUnderlineColor, dwBackgroundColor,
                dwShadowColor, wBorderFillID, dwStrokeColor
            );

            szString += string.Format("\r\n" +
                "\t     Properties {{\r\n" +
                "\t\t        Is Italic: {0}\r\n" +
                "\t\t          Is Bold: {1}\r\n" +
                "\t\t   Underline Type: {2}\r\n" +
                "\t\t  Underline Shape: {3}\r\n" +
                "\t\t      Border Type: {4}\r\n" +
                "\t\t      Shadow Type: {5}\r\n" +
                "\t\t     Is Embossing: {6}\r\n" +
                "\t\t     Is Engraving: {7}\r\n" +
                "\t\t   Is Superscript: {8}\r\n" +
                "\t\t     Is Subscript: {9}\r\n" +
                "\t\t      Stroke Type: {10}\r\n" +
                "\t\t     Stroke Shape: {11}\r\n" +
                "\t\t    Emphasis Type: {12}\r\n" +
                "\t\tIs Space Fit Face: {13}\r\n" +
                "\t\t       Is Kerning: {14}\r\n" +
                "\t     }}",
                IsItalic, IsBold, UnderlineType, UnderlineShape,
                BorderType, ShadowType, IsEmbossing, IsEngraving,
                IsSuperscript, IsSubscript, StrokeType, StrokeShape,
                EmphasisType, IsSpaceFitFace, IsKerning
            );

            return szString;
        }
    }
}
