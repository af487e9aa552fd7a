using System;
using System.IO;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
	/// <summary>
	/// 문서 정보에 포함되는 글자 모양 정보
	/// </summary>
	public partial class CharShape
	{
		#region 상수
		/// <summary>
		/// Bit layout of the 32-bit character property word, one mask per field. The properties
		/// below shift each mask by its own offset.
		/// </summary>
		private const uint CHARSHAPE_PROPERTY_ITALIC = 1 << 0;
		private const uint CHARSHAPE_PROPERTY_BOLD = 1 << 1;
		private const uint CHARSHAPE_PROPERTY_UNDERLINE_TYPE = 0x03 << 2;
		private const uint CHARSHAPE_PROPERTY_UNDERLINE_SHAPE = 0x0F << 4;
		private const uint CHARSHAPE_PROPERTY_BORDER_SHAPE = 0x03 << 8;
		private const uint CHARSHAPE_PROPERTY_SHADOW_TYPE = 0x03 << 11;
		private const uint CHARSHAPE_PROPERTY_EMBOSSING = 1 << 12;
		private const uint CHARSHAPE_PROPERTY_ENGRAVING = 1 << 13;
		private const uint CHARSHAPE_PROPERTY_SUP = 1 << 14;
		private const uint CHARSHAPE_PROPERTY_SUB = 1 << 15;
		private const uint CHARSHAPE_PROPERTY_STROKE_TYPE = 0x07 << 18;
		private const uint CHARSHAPE_PROPERTY_EMPHASIS = 0x0F << 21;
		private const uint CHARSHAPE_PROPERTY_SPACE_FITIN_FACE = 1 << 25;
		private const uint CHARSHAPE_PROPERTY_STROKE_SHAPE = 0x0F << 26;
		private const uint CHARSHAPE_PROPERTY_KERNING = 1 << 30;
		#endregion

		#region 변수
		/// <summary>
		/// 글꼴 목록
		/// </summary>
		private FaceName[] refFaceNames;
		/// <summary>
		/// 글꼴 ID 참조
		/// </summary>
		private UInt16[] pwFaceID;
		/// <summary>
		/// 장평
		/// </summary>
		private Byte[] pbWidth;
		/// <summary>
		/// 자간
		/// </summary>
		private sbyte[] psbSBL;
		/// <summary>
		/// 글자 크기
		/// </summary>
		private Byte[] pbScale;
		/// <summary>
		/// 위치
		/// </summary>
		private sbyte[] psbOffset;
		/// <summary>
		/// 기준 크기
		/// </summary>
		private int nBaseSize;
		/// <summary>
		/// 속성 정보
		/// </summary>
		private UInt32 dwProperty;
		/// <summary>
		/// 그림자 간격 (X)
		/// </summary>
		private sbyte sbXShadowOffset;
		/// <summary>
		/// 그림자 간격 (Y)
		/// </summary>
		private sbyte sbYShadowOffset;
		/// <summary>
		/// 글자 색
		/// </summary>
		private UInt32 dwCharColor;
		/// <summary>
		/// 밑줄 색
		/// </summary>
		private UInt32 dwUnderlineColor;
		/// <summary>
		/// 배경 색
		/// </summary>
		private UInt32 dwBackgroundColor;
		/// <summary>
		/// 그림자 색
		/// </summary>
		private UInt32 dwShadowColor;
		/// <summary>
		/// 테두리/배경 모양 ID
		/// <para>문서 버전 5.0.2.0 이상</para>
		/// </summary>
		private UInt16 wBorderFillID = 0;
		/// <summary>
		/// 취소선 색
		/// <para>문서 버전 5.0.3.4 이상</para>
		/// </summary>
		private uint dwStrokeColor = 0;
		#endregion

		/// <summary>
		/// 문서 정보에 포함되는 글자 모양 정보
		/// </summary>
		/// <param name="_info">문서 정보</param>
		/// <param name="_version">문서 버전</param>
		/// <param name="_record">바이너리 레코드</param>
		public CharShape (DocumentInfo _info, UInt32 _version, HwpRecord _record)
		{
			if (_record.ID != TagID.HWPTAG_CHAR_SHAPE)
				throw new HWPInvalidTagException (TagID.HWPTAG_CHAR_SHAPE, _record.ID);

			MemoryStream ms = new MemoryStream (_record.Data);
			// Field order and sizes follow the record layout. Each of the five per-language arrays
			// holds 7 entries, one per language slot.
			BinaryReader br = new BinaryReader (ms);

			pwFaceID = new UInt16[7];
			for (int i = 0; i < 7; i++) pwFaceID[i] = br.ReadUInt16 ();

			pbWidth = new Byte[7];
			for (int i = 0; i < 7; i++) pbWidth[i] = br.ReadByte ();

			psbSBL = new sbyte[7];
			for (int i = 0; i < 7; i++) psbSBL[i] = br.ReadSByte ();

			pbScale = new Byte[7];
			for (int i = 0; i < 7; i++) pbScale[i] = br.ReadByte ();

			psbOffset = new sbyte[7];
			for (int i = 0; i < 7; i++) psbOffset[i] = br.ReadSByte ();

			nBaseSize = br.ReadInt32 ();
			dwProperty = br.ReadUInt32 ();
			sbXShadowOffset = br.ReadSByte ();
			sbYShadowOffset = br.ReadSByte ();
			dwCharColor = br.ReadUInt32 ();
			dwUnderlineColor = br.ReadUInt32 ();
			dwBackgroundColor = br.ReadUInt32 ();
			dwShadowColor = br.ReadUInt32 ();
            wBorderFillID = 0;
            if (_version >= 0x05000200) {
                wBorderFillID = br.ReadUInt16 ();
            }
            dwStrokeColor = 0;
            if (_version >= 0x05000304) {
                dwStrokeColor = br.ReadUInt32 ();
            }

			refFaceNames = new FaceName[7];
			// Face names are resolved by language slot and ID once the record is read, so the
			// indexer does no lookup.
			for (int i = 0; i < 7; i++) refFaceNames[i] = _info.GetFaceName (i, pwFaceID[i]);

			br.Close ();
			ms.Close ();
		}

		#region 프로퍼티
		/// <summary>
		/// 언어별 글꼴 정보
		/// </summary>
		public FaceName this [int _lang] {
			get {
				// _lang must be in the range 0 to 6.
				return refFaceNames[_lang];
			}
		}

		/// <summary>
		/// 글꼴 정보
		/// </summary>
		public UInt16[] FaceID {
			get {
				return pwFaceID;
			}
		}

		/// <summary>
		/// 장평
		/// </summary>
		public Byte[] FaceWidth {
			get {
				return pbWidth;
			}
		}

		/// <summary>
		/// 자간
		/// </summary>
		public sbyte[] FaceSBL {
			get {
				return psbSBL;
			}
		}

		/// <summary>
		/// 글꼴 크기
		/// </summary>
		public Byte[] FaceScale {
			get {
				return pbScale;
			}
		}

		/// <summary>
		/// 글꼴 위치
		/// </summary>
		public sbyte[] FaceOffset {
			get {
				return psbOffset;
			}
		}

		/// <summary>
		/// 글꼴 기준 크기
		/// </summary>
		public int FaceSize {
			get {
				return nBaseSize;
			}
		}

		/// <summary>
		/// 스타일 정보
		/// </summary>
		public UInt32 Property {
			get {
				return dwProperty;
			}
		}

		/// <summary>
		/// 기울임 속성 적용 유무
		/// </summary>
		public bool IsItalic {
			get {
				// Italic is bit 0, so masking it yields either 0 or 1.
				return (dwProperty & CHARSHAPE_PROPERTY_ITALIC) == 1;
			}
		}

		/// <summary>
		/// 굵게 속성 적용 유무
		/// </summary>
		public bool IsBold {
			get {
				return (dwProperty & CHARSHAPE_PROPERTY_BOLD) == CHARSHAPE_PROPERTY_BOLD;
			}
		}

		/// <summary>
		/// 밑줄 종류
		/// </summary>
		public string UnderlineType {
			get {
				return Constants.COMMON_LINE_TYPE[(int)(dwProperty & CHARSHAPE_PROPERTY_UNDERLINE_TYPE) >> 2];
			}
		}

		/// <summary>
		/// 밑줄 종류 (숫자)
		/// </summary>
		public UInt32 UnderlineTypeValue {
			get {
				return (dwProperty & CHARSHAPE_PROPERTY_UNDERLINE_TYPE) >> 2;
			}
		}

		/// <summary>
		/// 밑줄 정보
		/// </summary>
		public string UnderlineInfo {
			get {
				// Underline type values 0 and 2 both count as no underline, matching HasUnderline.
				if (UnderlineTypeValue == 0 || UnderlineTypeValue == 2) return "밑줄 없음";
				else return UnderlineType + " " + UnderlineShape;
			}
		}

		/// <summary>
		/// 밑줄 적용 여부
		/// </summary>
		public bool HasUnderline {
			get {
				return UnderlineTypeValue != 0 && UnderlineTypeValue != 2;
			}
		}

		/// <summary>
		/// 밑줄 모양
		/// </summary>
		public UInt32 UnderlineShapeValue {
			get {
				return (dwProperty & CHARSHAPE_PROPERTY_UNDERLINE_SHAPE) >> 4;
			}
		}

		/// <summary>
		/// 외곽선 종류
		/// </summary>
		public string BorderType {
			get {
				return Constants.COMMON_BORDER_SHAPE[(int)(dwProperty & CHARSHAPE_PROPERTY_BORDER_SHAPE) >> 8];
			}
		}

		/// <summary>
		/// 외곽선 종류 (숫자)
		/// </summary>
		public UInt32 BorderTypeValue {
			get {
				return (dwProperty & CHARSHAPE_PROPERTY_BORDER_SHAPE) >> 8;
			}
		}

		/// <summary>
		/// 그림자 종류
		/// </summary>
		public string ShadowType {
			get {
				return Constants.COMMON_SHADOW_TYPE[(int)(dwProperty & CHARSHAPE_PROPERTY_SHADOW_TYPE) >> 11];
			}
		}

		/// <summary>
		/// 그림자(양각/음각) 정보
		/// </summary>
		public string ShadowInfo {
			get {
				// Embossing is checked first, then engraving, then the shadow type. The first
				// match decides the result.
				return IsEmbossing ? "양각" : IsEngraving ? "음각" : ShadowType != "없음" ? "그림자" : "없음";
			}
		}

		/// <summary>
		/// 그림자 종류 (숫자)
		/// </summary>
		public UInt32 ShadowTypeValue {
			get {
				return (dwProperty & CHARSHAPE_PROPERTY_SHADOW_TYPE) >> 11;
			}
		}

		/// <summary>
		/// 그림자 X 방향 간격
		/// </summary>
		public double ShadowOffsetX {
			get {
				// The stored offset is in hundredths, so a raw 25 gives 0.25.
				return sbXShadowOffset / 100.0;
			}
		}

		/// <summary>
		/// 그림자 Y 방향 간격
		/// </summary>
		public double ShadowOffsetY {
			get {
				return sbYShadowOffset / 100.0;
			}
		}

		/// <summary>
		/// 양각 적용 여부
		/// </summary>
		public bool IsEmbossing {
			get {
				return ((dwProperty >> 13) & 1) == 1;
			}
		}

		/// <summary>
		/// 음각 적용 여부
		/// </summary>
		public bool IsEngraving {
			get {
				return ((dwProperty >> 14) & 1) == 1;
			}
		}

		/// <summary>
		/// 위 첨자 적용 여부
		/// </summary>
		public bool IsSuperscript {
			get {
				return ((dwProperty >> 15) & 1) == 1;
			}
			set {
                // The setter changes the bit named by CHARSHAPE_PROPERTY_SUB (bit 15), which is
                // the bit this getter reads.
                if (value)
                    dwProperty |= CHARSHAPE_PROPERTY_SUB;
                else
                    dwProperty &=~CHARSHAPE_PROPERTY_SUB;
			}
		}

		/// <summary>
		/// 아래 첨자 적용 여부
		/// </summary>
		public bool IsSubscript {
			get {
				return ((dwProperty >> 16) & 1) == 1;
			}
		}

		/// <summary>
		/// 취소선 적용 여부
		/// </summary>
		public bool HasStroke {
			get {
				return ((dwProperty >> 18) & 0x07) == 1;
			}
		}

		/// <summary>
		/// 취소선 종류
		/// </summary>
		public string StrokeType {
			get {
				return Constants.COMMON_LINE_TYPE[(int)(dwProperty & CHARSHAPE_PROPERTY_STROKE_TYPE) >> 18];
			}
		}

		/// <summary>
		/// 취소선 모양
		/// </summary>
		public UInt32 StrokeShapeValue {
			get {
				return (dwProperty & CHARSHAPE_PROPERTY_STROKE_SHAPE) >> 26;
			}
		}

		/// <summary>
		/// 글자 간격과 사용하는 글꼴 간격 일치
		/// </summary>
		public bool IsSpaceFitFace {
			get {
				return (dwProperty & CHARSHAPE_PROPERTY_SPACE_FITIN_FACE) == CHARSHAPE_PROPERTY_SPACE_FITIN_FACE;
			}
		}

		/// <summary>
		/// 강조점 종류
		/// </summary>
		public string EmphasisType {
			get {
				// The index comes from EmphasisTypeValue, so it follows the same shift as that
				// property.
				return Constants.EMPHASIS_TYPE[(int)EmphasisTypeValue];
			}
		}

		/// <summary>
		/// 강조점 종류 (숫자)
		/// </summary>
		public UInt32 EmphasisTypeValue {
			get {
				return (dwProperty & CHARSHAPE_PROPERTY_EMPHASIS) >> 21;
			}
		}

		/// <summary>
		/// 커닝 적용 여부
		/// </summary>
		public bool IsKerning {
			get {
				return (dwProperty & CHARSHAPE_PROPERTY_KERNING) == CHARSHAPE_PROPERTY_KERNING;
			}
		}

		/// <summary>
		/// 글자 색
		/// </summary>
		public UInt32 ForegroundColor {
			get {
				return dwCharColor;
			}
		}

		/// <summary>
		/// 배경 색
		/// </summary>
		public UInt32 BackgroundColor {
			get {
				return dwBackgroundColor;
			}
		}

		/// <summary>
		/// 그림자 색
		/// </summary>
		public UInt32 ShadowColor {
			get {
				return dwShadowColor;
			}
		}

		/// <summary>
		/// 밑줄 색
		/// </summary>
		public UInt32 UnderlineColor {
			get {
				return dwUnderlineColor;
			}
		}

		/// <summary>
		/// 취소선 색
		/// </summary>
		public UInt32 StrokeColor {
			get {
				return this.dwStrokeColor;
			}
		}
		#endregion

		/// <summary>
		/// 글자 모양 정보를 문자열로 반환
		/// </summary>
		/// <returns></returns>
		public override string ToString ()
		{
			// Uses the face of language slot 0.
			return this [0].Face;
		}
	}
}
