using System;
using System.Linq;
using System.IO;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
	/// <summary>
	/// 문서 정보에 포함되는 테두리/배경 정보
	/// </summary>
	public class BorderFill
	{
		public static BorderFill Empty = new BorderFill();

		#region 상수 (Internal)
		/// <summary>
		/// 3차원 효과 사용
		/// </summary>
		private const ushort PROPERTY_IS_3D_EFFECT_USED = 0x0001;

		/// <summary>
		/// 그림자 사용
		/// </summary>
		private const ushort PROPERTY_IS_SHADOW_USED = 0x0002;

		/// <summary>
		/// 슬래시 방향 대각선 종류
		/// </summary>
		private const ushort PROPERTY_SLASH_TYPE = 0x001C;

		/// <summary>
		/// 역슬래시 방향 대각선 종류
		/// </summary>
		private const ushort PROPERTY_BACKSLASH_TYPE = 0x00E0;
		#endregion

		#region 상수 (Public)
		/// <summary>
		/// 채우기 종류: 없음
		/// </summary>
		public const string FILLTYPE_NONE = "없음";

		/// <summary>
		/// 채우기 종류: 색
		/// </summary>
		public const string FILLTYPE_COLOR = "색";

		/// <summary>
		/// 채우기 종류: 그림
		/// </summary>
		public const string FILLTYPE_IMAGE = "그림";

		/// <summary>
		/// 채우기 종류: 그러데이션
		/// </summary>
		public const string FILLTYPE_GRADIATION = "그러데이션";
		#endregion

		#region 상수 (Native)
		/// <summary>
		/// 채우기 종류: 없음
		/// </summary>
		internal const uint FILL_TYPE_NONE = 0x00000000;

		/// <summary>
		/// 채우기 종류: 색
		/// </summary>
		internal const uint FILL_TYPE_COLOR = 0x00000001;

		/// <summary>
		/// 채우기 종류: 이미지
		/// </summary>
		internal const uint FILL_TYPE_IMAGE = 0x00000002;

		/// <summary>
		/// 채우기 종류: 그러데이션
		/// </summary>
		internal const uint FILL_TYPE_GRADIATION = 0x00000004;
		#endregion

		#region 변수
		/// <summary>
		/// 속성 정보
		/// </summary>
		private ushort wProperty;

		/// <summary>
		/// 왼쪽 테두리 정보
		/// </summary>
		private BorderLine stLeftLine;

		/// <summary>
		/// 오른쪽 테두리 정보
		/// </summary>
		private BorderLine stRightLine;

		/// <summary>
		/// 위 테두리 정보
		/// </summary>
		private BorderLine stTopLine;

		/// <summary>
		/// 아래 테두리 정보
		/// </summary>
		private BorderLine stBottomLine;

		/// <summary>
		/// 대각선 정보
		/// </summary>
		private DiagonalLine stDiagonalLine;

		/// <summary>
		/// 채우기 종류
		/// </summary>
		private uint dwFillType;

		/// <summary>
		/// 채우기 종류: 색
		/// </summary>
		private ColorFill stColorFill;

		/// <summary>
		/// 채우기 종류: 그러데이션
		/// </summary>
		private GradientFill stGradientFill;

		/// <summary>
		/// 채우기 종류: 이미지
		/// </summary>
		private ImageFill stImageFill;
		#endregion

		#region HWPObject 멤버
		/// <summary>
		/// 기본 생성자
		/// </summary>
		public BorderFill()
		{
			wProperty = 0;
			stLeftLine = new BorderLine();
			stRightLine = new BorderLine();
			stTopLine = new BorderLine();
			stBottomLine = new BorderLine();
			stDiagonalLine = new DiagonalLine();
			FillType = FILLTYPE_NONE;
			dwFillType = 0;
		}

		/// <summary>
		/// 바이너리 레코드로부터 테두리/배경 생성
		/// </summary>
		internal BorderFill(DocumentInfo _info, uint _version, HwpRecord _record)
		{
			if (_record.ID != TagID.HWPTAG_BORDER_FILL)
				throw new HWPInvalidTagException(TagID.HWPTAG_BORDER_FILL, _record.ID);

			// The record must be read in this exact order: property word, four border lines (left,
			// right, top, bottom), the diagonal line, the fill-type word, then each present fill
			// block in color, gradient, image order. Changing the order misaligns every later
			// read.
			MemoryStream ms = new MemoryStream(_record.Data);
			using (BinaryReader br = new BinaryReader(ms))
			{
				wProperty = br.ReadUInt16();
				stLeftLine = new BorderLine(_version, br);
				stRightLine = new BorderLine(_version, br);
				stTopLine = new BorderLine(_version, br);
				stBottomLine = new BorderLine(_version, br);

				// Diagonal settings live in the property word: slash type in bits 2-4, backslash
				// type in bits 5-7, slash break bit 8, backslash break bit 9, slash turn bit 11,
				// backslash turn bit 12 and the center-line field from bit 13. For example 0x0108
				// gives slash type 2 with the break bit set.
				byte _type = (byte)((wProperty & PROPERTY_SLASH_TYPE) >> 2);
				byte _break = (byte)(wProperty >> 8 & 0x0001);
				byte _turn = (byte)(wProperty >> 11 & 0x0001);
				byte _backslash = (byte)((wProperty & PROPERTY_BACKSLASH_TYPE) >> 5);
				byte _backslash_break = (byte)(wProperty >> 9 & 0x0001);
				byte _backslash_turn = (byte)(wProperty >> 12 & 0x0001);
				byte _center = (byte)(wProperty >> 13 & 0x007);
				stDiagonalLine = new DiagonalLine(_version, br,
					GetSlashIndex(_type, _break, _turn), GetSlashIndex(_backslash, _backslash_break, _backslash_turn),
					GetCenterLine(_break, _backslash_break, _center));

				dwFillType = br.ReadUInt32();

				FillType = FILLTYPE_NONE;
				Fill = FILLTYPE_NONE;
				// The fill type is a bit set, so more than one fill block can be present. When
				// several are set, FillType and Fill end up describing the last one read, which is
				// the image if its bit is set.
				if ((dwFillType & FILL_TYPE_COLOR) == FILL_TYPE_COLOR)
				{
					stColorFill = new ColorFill(br);
					FillType = FILLTYPE_COLOR;
					Fill = stColorFill.BackgroundColor.ToColorString();
				}
				else
					stColorFill = new ColorFill(0, 0, 0);

				if ((dwFillType & FILL_TYPE_GRADIATION) == FILL_TYPE_GRADIATION)
				{
					stGradientFill = new GradientFill(br);
					FillType = FILLTYPE_GRADIATION;
					Fill = stGradientFill.ToString();
				}
				else
					stGradientFill = new GradientFill(0, 0, 0, 0, 0);

				if ((dwFillType & FILL_TYPE_IMAGE) == FILL_TYPE_IMAGE)
				{
					stImageFill = new ImageFill(br);
					// The binary ID stored in the record is 1-based while the document-info lookup
					// takes a 0-based index, so ID 1 reads entry 0.
					stImageFill.Binary = _info.GetBinaryData(stImageFill.ID - 1);
					FillType = FILLTYPE_IMAGE;
					Fill = "그림(" + stImageFill.Binary.Extension + ")";
				}
				else
					stImageFill = new ImageFill(0, 0, 0, 0, 0);
				
				// An additional block follows the image data only when the gradient bit is set. It
				// must be read after the image block because that is where it sits in the stream.
				if ((dwFillType&FILL_TYPE_GRADIATION) == FILL_TYPE_GRADIATION) 
				{
					uint _val=br.ReadUInt32();
					if(_val==1) 
					{
						if(_version<0x05000200) 
						{
							sbyte _power=br.ReadSByte();
							stGradientFill.Power=_power;
						}
						else 
						{
							short _power=br.ReadInt16();
							stGradientFill.Power=_power;
						}
					}
				}
			}
		}
		#endregion

		#region 프로퍼티
		/// <summary>
		/// 속성 정보
		/// </summary>
		public ushort Property
		{
			get { return wProperty; }
		}

		/// <summary>
		/// 3차원 효과 사용 여부
		/// </summary>
		public bool Is3DEffectUsed
		{
			// The 3D flag is bit 0, so masking it yields either 0 or 1.
			get { return (wProperty & PROPERTY_IS_3D_EFFECT_USED) == 1; }
		}

		/// <summary>
		/// 그림자 사용 여부
		/// </summary>
		public bool IsShadowUsed
		{
			// The shadow flag is bit 1, so masking it yields either 0 or 2.
			get { return (wProperty & PROPERTY_IS_SHADOW_USED) == 2; }
		}

		/// <summary>
		/// 왼쪽 테두리 정보
		/// </summary>
		public BorderLine BorderLeft
		{
			get { return stLeftLine; }
		}

		/// <summary>
		/// 오른쪽 테두리 정보
		/// </summary>
		public BorderLine BorderRight
		{
			get { return stRightLine; }
		}

		/// <summary>
		/// 위쪽 테두리 정보
		/// </summary>
		public BorderLine BorderTop
		{
			get { return stTopLine; }
		}

		/// <summary>
		/// 아래쪽 테두리 정보
		/// </summary>
		public BorderLine BorderBottom
		{
			get { return stBottomLine; }
		}

		/// <summary>
		/// 대각선 정보
		/// </summary>
		public DiagonalLine BorderDiagonal
		{
			get { return stDiagonalLine; }
		}

		/// <summary>
		/// 채우기 정보
		/// </summary>
		public string Fill
		{
			get;
			private set;
		}

		/// <summary>
		/// 채우기 종류
		/// </summary>
		public string FillType
		{
			get;
			private set;
		}

		/// <summary>
		/// 채우기: 색
		/// </summary>
		public ColorFill ColorInfo
		{
			get { return stColorFill; }
		}

		/// <summary>
		/// 채우기: 그러데이션
		/// </summary>
		public GradientFill GradientInfo
		{
			get { return stGradientFill; }
		}

		/// <summary>
		/// 채우기: 이미지
		/// </summary>
		public ImageFill ImageInfo
		{
			get { return stImageFill; }
		}

		/// <summary>
		/// 색 채우기 사용 여부
		/// </summary>
		public bool IsColorUsed
		{
			get { return (dwFillType & FILL_TYPE_COLOR) == FILL_TYPE_COLOR; }
		}

		/// <summary>
		/// 그러데이션 사용 여부
		/// </summary>
		public bool IsGradientUsed
		{
			get { return (dwFillType & FILL_TYPE_GRADIATION) == FILL_TYPE_GRADIATION; }
		}

		/// <summary>
		/// 그림 사용 여부
		/// </summary>
		public bool IsImageUsed
		{
			get { return (dwFillType & FILL_TYPE_IMAGE) == FILL_TYPE_IMAGE; }
		}
		#endregion

		#region 메소드
		/// <summary>
		/// 대각선 정보를 슬래시/역슬래시/중심선 형태로 변환
		/// </summary>
		/// <param name="_type">기호로 표현된 대각선 정보</param>
		/// <param name="_break">대각선의 끊김 사용 여부</param>
		/// <param name="_turn">선이 꺾이는 정보</param>
		/// <returns></returns>
		private static byte GetSlashIndex(byte _type, byte _break, byte _turn)
		{
			byte ret = 0;

			switch (_type)
			{
				case 0:
					return 0;
				case 0x02:
					ret = 1;
					break;
				case 0x03:
					ret = 2;
					break;
				case 0x06:
					ret = 3;
					break;
				case 0x07:
					ret = 4;
					break;
			}
			if (_break > 0) ret = 5;
			if (_turn > 0 && ret > 2) ret += 4;
			return ret;
		}

		/// <summary>
		/// 슬래시, 역슬래시 대각선 정보를 조합하여 중심선 정보 만들기
		/// </summary>
		private static byte GetCenterLine(byte _slash_break, byte _backslash_break, byte _centerline)
		{
			// With no center-line field the result is always 0. Otherwise the two break bits
			// combine into 1 (slash), 2 (backslash) or 3 (both), which are the cases DiagonalType
			// names as center lines.
			if (_centerline == 0)
				return 0;

			return (byte)((_slash_break == 1 ? 1 : 0) + (_backslash_break == 1 ? 2 : 0));
		}

		/// <summary>
		/// 전체 테두리/배경 정보를 문자열로 표현
		/// </summary>
		public override string ToString()
		{
			string ret = string.Format("속성: {0}, 왼쪽 테두리{{ {1} }}, 오른쪽 테두리{{ {2} }}, 위쪽 테두리{{ {3} }}, 아래쪽 테두리{{ {4} }}, 대각선 테두리{{ {5} }}",
				wProperty, stLeftLine, stRightLine, stTopLine, stBottomLine, stDiagonalLine);

			// The none text appears only when the fill word is exactly zero. Each set bit then
			// appends its own block, so several fill descriptions can appear together.
			if (dwFillType == FILL_TYPE_NONE) ret += ", 배경 정보: 없음";
			if ((dwFillType & FILL_TYPE_COLOR) == FILL_TYPE_COLOR) ret += ", 배경 정보: " + stColorFill;
            if ((dwFillType & FILL_TYPE_GRADIATION) == FILL_TYPE_GRADIATION) ret += ", 배경 정보: " + stGradientFill;
			if ((dwFillType & FILL_TYPE_IMAGE) == FILL_TYPE_IMAGE) ret += string.Format(", 그림 정보: {0}",stImageFill.ToString());
			return ret;
		}
		#endregion

		/// <summary>
		/// 테두리/배경 개수
		/// </summary>
		internal static int Count = 0;

		/// <summary>
		/// 테두리 정보
		/// </summary>
		public struct BorderLine
		{
			/// <summary>
			/// 선 종류
			/// </summary>
			public byte Type;

			/// <summary>
			/// 굵기
			/// </summary>
			public byte Width;

			/// <summary>
			/// 선 색
			/// </summary>
			public uint Color;

			/// <summary>
			/// 선 종류를 문자열로 반환
			/// </summary>
			public string TypeName
			{
				get { return Constants.COMMON_LINE_SHAPE[Type]; }
			}

			/// <summary>
			/// 선 굵기를 문자열로 반환
			/// </summary>
			public string WidthName
			{
				get { return Constants.COMMON_LINE_WIDTH[Width]; }
			}

			/// <summary>
			/// 테두리선 정보 생성
			/// </summary>
			public BorderLine(byte _bType, byte _bWidth, uint _dwColor)
			{
				Type = _bType;
				Width = _bWidth;
				Color = _dwColor;
			}

			/// <summary>
			/// 이진 데이터로부터 테두리선 정보 생성
			/// </summary>
			internal BorderLine(uint _version, BinaryReader _br)
			{
				Type = _br.ReadByte();
				Width = _br.ReadByte();
				Color = _br.ReadUInt32();
			}

			/// <summary>
			/// 두 테두리선 정보의 값 비교
			/// </summary>
			public static bool operator ==(BorderLine _lhs, BorderLine _rhs)
			{
				// A border of type 0 has no line, so its width and color are ignored when
				// comparing.
				if (_lhs.Type != _rhs.Type) return false;
				else if (_lhs.Type == 0) return true;
				else if (_lhs.Width != _rhs.Width) return false;
				else if (_lhs.Color != _rhs.Color) return false;
				else return true;
			}

			/// <summary>
			/// 두 테두리선 정보의 값 비교
			/// </summary>
			public static bool operator !=(BorderLine _lhs, BorderLine _rhs)
			{
				return !(_lhs == _rhs);
			}

			public override bool Equals(object obj)
			{
				return base.Equals(obj);
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			/// <summary>
			/// 테두리선 정보를 문자열로 반환
			/// </summary>
			public override string ToString()
			{
				// This relies on the line-shape table using the same text as FILLTYPE_NONE for its
				// no-line entry.
				if (TypeName == FILLTYPE_NONE) return FILLTYPE_NONE;
				else return string.Format("{0} {1} {2}", TypeName, WidthName, this.Color.ToColorString());
			}
		}

		/// <summary>
		/// 대각선 정보
		/// </summary>
		public struct DiagonalLine
		{
			/// <summary>
			/// 슬래시 유형
			/// </summary>
			public byte SlashType;

			/// <summary>
			/// 역슬래시 유형
			/// </summary>
			public byte BackslashType;

			/// <summary>
			/// 중심선 유형
			/// </summary>
			public byte CenterLine;

			/// <summary>
			/// 대각선 유형을 문자열로 반환
			/// </summary>
			public string DiagonalType
			{
				get
				{
					if (SlashType == 0 && BackslashType == 0 && CenterLine == 0)
						return FILLTYPE_NONE;

					// A nonzero center line takes priority and hides any slash or backslash types.
					switch (CenterLine)
					{
						case 1:
							return "중심선(─)";
						case 2:
							return "중심선(│)";
						case 3:
							return "중심선(┼)";
					}

					string backslash = string.Empty;
					switch (BackslashType)
					{
						case 1: backslash = "＼ 대각선"; break;
						case 2: backslash = "＼ 대각선(2)"; break;
						case 3: backslash = "＼ 대각선(3)"; break;
						case 4: backslash = "＼ 대각선(4)"; break;
						case 5: backslash = "＼ 대각선(5)"; break;
						case 6: backslash = "＼ 대각선(6)"; break;
						case 7: backslash = "＼ 대각선(7)"; break;
						case 8: backslash = "＼ 대각선(8)"; break;
					}
					string slash = string.Empty;
					switch (SlashType)
					{
						case 1: slash = "／ 대각선"; break;
						case 2: slash = "／ 대각선(B)"; break;
						case 3: slash = "／ 대각선(H)"; break;
						case 4: slash = "／ 대각선(I)"; break;
						case 5: slash = "／ 대각선(J)"; break;
						case 6: slash = "／ 대각선(K)"; break;
						case 7: slash = "／ 대각선(L)"; break;
						case 8: slash = "／ 대각선(M)"; break;
					}
					// When both directions are set the backslash text comes first, joined with
					// "+".
					return string.IsNullOrEmpty(backslash) ? slash : backslash + (string.IsNullOrEmpty(slash) ? "" : "+" + slash);
				}
			}

			/// <summary>
			/// 선 종류
			/// </summary>
			public byte Type;

			/// <summary>
			/// 굵기
			/// </summary>
			public byte Width;

			/// <summary>
			/// 색
			/// </summary>
			public uint Color;

			/// <summary>
			/// 선 종류를 문자열로 반환
			/// </summary>
			public string TypeName
			{
				get { return Constants.COMMON_LINE_SHAPE[Type]; }
			}

			/// <summary>
			/// 선 굵기를 문자열로 반환
			/// </summary>
			public string WidthName
			{
				get { return Constants.COMMON_LINE_WIDTH[Width]; }
			}

			/// <summary>
			/// 대각선 정보 생성
			/// </summary>
			public DiagonalLine(byte _slashType, byte _backslashType, byte _centerline,
				byte _bType, byte _bWidth, uint _dwColor)
			{
				SlashType = _slashType;
				BackslashType = _backslashType;
				CenterLine = _centerline;
				Type = _bType;
				Width = _bWidth;
				Color = _dwColor;
			}

			/// <summary>
			/// 이진 데이터로부터 대각선 정보 생성
			/// </summary>
			internal DiagonalLine(uint _version, BinaryReader _br,
				byte _slash, byte _backslash, byte _centerline)
			{
				SlashType = _slash;
				BackslashType = _backslash;
				CenterLine = _centerline;
				Type = _br.ReadByte();
				Width = _br.ReadByte();
				Color = _br.ReadUInt32();
			}

			/// <summary>
			/// 두 대각선 정보의 값 비교
			/// </summary>
			public static bool operator ==(DiagonalLine _lhs, DiagonalLine _rhs)
			{
				// Equality is decided on the displayed diagonal text, so raw values that display
				// the same compare equal. Line style is compared only when a diagonal exists, and
				// a line type of 0 skips width and color.
				if (_lhs.DiagonalType != _rhs.DiagonalType) return false;
				else
				{
					if (_lhs.DiagonalType != FILLTYPE_NONE)
					{
						if (_lhs.Type != _rhs.Type) return false;
						if (_lhs.Type == 0) return true;
						if (_lhs.Width != _rhs.Width) return false;
						if (_lhs.Color != _rhs.Color) return false;
					}
					return true;
				}
			}

			/// <summary>
			/// 두 대각선 정보의 값 비교
			/// </summary>
			public static bool operator !=(DiagonalLine _lhs, DiagonalLine _rhs)
			{
				return !(_lhs == _rhs);
			}

			public override bool Equals(object obj)
			{
				return base.Equals(obj);
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			/// <summary>
			/// 대각선 정보를 문자열로 변환
			/// </summary>
			public override string ToString()
			{
				// Even when a diagonal type is set, the result is the none text if the line shape
				// has no line.
				if (DiagonalType == FILLTYPE_NONE) return FILLTYPE_NONE;
				else if (TypeName == FILLTYPE_NONE) return FILLTYPE_NONE;
				else return string.Format("{0}, {1} {2} {3}", DiagonalType, TypeName, WidthName, this.Color.ToColorString());
			}
		}
		
		/// <summary>
		/// 채우기: 색
		/// </summary>
		public struct ColorFill
		{
			/// <summary>
			/// 배경색
			/// </summary>
			private uint dwBackgroundColor;

			/// <summary>
			/// 무늬 색
			/// </summary>
			private uint dwPatternColor;

			/// <summary>
			/// 무늬 종류
			/// <para>-1 부터 현재 무늬 종류를 나타내는 숫자이므로, 값을 그대로 쓰지말고
			/// 1을 더해줘야만 함</para>
			/// </summary>
			private int nPatternType;

			/// <summary>
			/// 채우기 정보 생성
			/// </summary>
			/// <param name="_dwBackground">배경색</param>
			/// <param name="_dwPattern">무늬 색</param>
			/// <param name="_nType">무늬 종류</param>
			public ColorFill(uint _dwBackground, uint _dwPattern, int _nType)
			{
				dwBackgroundColor = _dwBackground;
				dwPatternColor = _dwPattern;
				nPatternType = _nType;
			}

			/// <summary>
			/// 이진 데이터로부터 채우기 정보 생성
			/// </summary>
			public ColorFill(BinaryReader _br)
			{
				dwBackgroundColor = _br.ReadUInt32();
				dwPatternColor = _br.ReadUInt32();
				// The stored pattern type starts at -1 for no pattern. Adding 1 makes it a
				// nonnegative index into the pattern table, with 0 meaning no pattern.
				nPatternType = _br.ReadInt32() + 1;
			}

			/// <summary>
			/// 배경색
			/// </summary>
			public uint BackgroundColor
			{
				get { return dwBackgroundColor; }
			}

			/// <summary>
			/// 무늬 색
			/// </summary>
			public uint PatternColor
			{
				get { return dwPatternColor; }
			}

			/// <summary>
			/// 무늬 종류
			/// </summary>
			public string PatternType
			{
				get { return Constants.FILL_PATTERN_TYPE[nPatternType]; }
			}

			/// <summary>
			/// 무늬 종류
			/// </summary>
			public int PatternTypeValue
			{
				get { return nPatternType; }
			}

			public override bool Equals(object obj)
			{
				return base.Equals(obj);
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			/// <summary>
			/// 채우기 정보를 비교
			/// </summary>
			public static bool operator ==(ColorFill _lhs, ColorFill _rhs)
			{
				if (_lhs.dwBackgroundColor != _rhs.dwBackgroundColor) return false;
				else if (_lhs.nPatternType != _rhs.nPatternType) return false;
				else if (_lhs.nPatternType != 0 && _lhs.dwPatternColor != _rhs.dwPatternColor) return false;
				else return true;
			}

			/// <summary>
			/// 채우기 정보를 비교
			/// </summary>
			public static bool operator !=(ColorFill _lhs, ColorFill _rhs)
			{
				return !(_lhs == _rhs);
			}

			/// <summary>
			/// 채우기 정보를 문자열로 반환
			/// </summary>
			public override string ToString()
			{
				// Type 0 means a plain fill, so only the background color is shown.
				if (nPatternType == 0) return dwBackgroundColor.ToColorString();
				else return string.Format("배경색: {0}, 무늬색: {1}, 무늬 모양: {2}", dwBackgroundColor.ToColorString(),
					dwPatternColor.ToColorString(), PatternType);
			}
		}
		
		/// <summary>
		/// 채우기: 그러데이션
		/// </summary>
		public class GradientFill : MelvoVik.CheckModel.ICheckElement
		{
			/// <summary>
			/// 그라데이션 채우기 정보 생성
			/// </summary>
			public GradientFill(byte _bType, int _nAngle, int _nCenterX, int _nCenterY, int _nLevel)
			{
				Type = Constants.FILL_GRADIENT_TYPE[_bType];
				Angle = _nAngle;
				CenterX = _nCenterX;
				CenterY = _nCenterY;
				Level = _nLevel;
				ColorCount = 2;
				// Placeholder gradients get two zero colors so StartColor and EndColor always have
				// an element to read.
				Colors = new uint[ColorCount];
				Power = 0;
			}
			/// <summary>
			/// 이진 데이터로부터 그라데이션 채우기 정보 생성
			/// </summary>
			public GradientFill(BinaryReader _br)
			{
				Type = Constants.FILL_GRADIENT_TYPE[_br.ReadByte()];
				Angle = _br.ReadInt32();
				CenterX = _br.ReadInt32();
				CenterY = _br.ReadInt32();
				Level = _br.ReadInt32();
				ColorCount = _br.ReadInt32();
				// This rejects a negative count, or a count larger than the remaining bytes can
				// hold, before allocating the array. A corrupt count therefore throws
				// EndOfStreamException instead of triggering a huge allocation. For example, 12
				// bytes left allows at most 3 colors.
				if (ColorCount < 0 || (_br.BaseStream.CanSeek &&
					ColorCount > (_br.BaseStream.Length - _br.BaseStream.Position) / sizeof(uint)))
					throw new EndOfStreamException();

				Colors = new uint[ColorCount];
				for (int i = 0; i < ColorCount; i++)
					Colors[i] = _br.ReadUInt32();
				Power = 0;
			}

			/// <summary>
			/// 종류
			/// </summary>
			public string Type
			{
				get;
				private set;
			}

			/// <summary>
			/// 기울임
			/// </summary>
			public int Angle
			{
				get;
				private set;
			}

			/// <summary>
			/// 가로 중심
			/// </summary>
			public int CenterX
			{
				get;
				private set;
			}

			/// <summary>
			/// 세로 중심
			/// </summary>
			public int CenterY
			{
				get;
				private set;
			}

			/// <summary>
			/// 번짐 정도(0~100 사이의 값)
			/// </summary>
			public int Level
			{
				get;
				private set;
			}

			/// <summary>
			/// 색 번지기에 참여하는 색상의 개수 (최소 2 이상)
			/// <para>이 필드가 2일 때 byteStream 내에 2개, 3일 때 3개 ... 등등.</para>
			/// </summary>
			public int ColorCount
			{
				get;
				private set;
			}

			/// <summary>
			/// 시작 색
			/// </summary>
			public uint StartColor
			{
				get { return Colors.First(); }
			}

			/// <summary>
			/// 끝 색
			/// </summary>
			public uint EndColor
			{
				get { return Colors.Last(); }
			}

			/// <summary>
			/// 색 번지기에 참여하는 색상 정보, ColorCount에 지정된 개수만큼 존재함
			/// </summary>
			public uint[] Colors
			{
				get;
				private set;
			}

            /// <summary>
            /// 번짐의 중심
            /// </summary>
			public short Power
			{
				get;
				internal set;
			}

			public override bool Equals(object obj)
			{
				return base.Equals(obj);
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			
			/// <summary>
			/// Compares this gradient with the reference answer passed in _value and lists each
			/// differing field with both values. Only the first and last colors are checked, and
			/// ColorCount and Power are not compared. A null reference answer yields a Null result.
			/// A cast failure is reported as an invalid type.
			/// </summary>
			public MelvoVik.CheckModel.CheckList Check(MelvoVik.CheckModel.CheckOperation operation, object _value)
			{
				if(_value==null)
					return MelvoVik.CheckModel.CheckList.Null("그라데이션",typeof(GradientFill));
				try 
				{
					GradientFill _other=(GradientFill)_value;
					MelvoVik.CheckModel.CheckList _list=new MelvoVik.CheckModel.CheckList();
					if(Type!=_other.Type)
						_list.Add("종류",Type,_other.Type,"정답과 다릅니다.",false);
					if(StartColor!=_other.StartColor)
						_list.Add("시작 색",StartColor.ToColorString(),_other.StartColor.ToColorString(),"정답과 다릅니다.",false);
					if(EndColor!=_other.EndColor)
						_list.Add("끝 색",EndColor.ToColorString(),_other.EndColor.ToColorString(),"정답과 다릅니다.",false);
					if(Angle!=_other.Angle)
						_list.Add("기울임",Angle,_other.Angle,"정답과 다릅니다.",false);
					if(Level!=_other.Level)
						_list.Add("번짐 정도",Level,_other.Level,"정답과 다릅니다.",false);
					if(CenterX!=_other.CenterX || CenterY!=_other.CenterY)
						_list.Add("중심점",string.Format("({0}, {1})",CenterX,CenterY),
							string.Format("({0}, {1})",_other.CenterX,_other.CenterY),
							"정답과 다릅니다.",false);
					return _list;
				}
				catch(Exception) 
				{
					return MelvoVik.CheckModel.CheckList.InvalidType("그라데이션",typeof(GradientFill),_value.GetType());
				}
			}
			
			/// <summary>
			/// 두 그라데이션 채우기 정보를 비교
			/// </summary>
			public static bool operator ==(GradientFill _lhs, GradientFill _rhs)
			{
				// ColorCount and the two end colors are compared, but middle colors and Power are
				// not.
				if (_lhs.Type != _rhs.Type) return false;
				else if (_lhs.Angle != _rhs.Angle) return false;
				else if (_lhs.CenterX != _rhs.CenterX) return false;
				else if (_lhs.CenterY != _rhs.CenterY) return false;
				else if (_lhs.ColorCount != _rhs.ColorCount) return false;
				else if (_lhs.Level != _rhs.Level) return false;
				else if (_lhs.StartColor != _rhs.StartColor) return false;
				else if (_lhs.EndColor != _rhs.EndColor) return false;
				else return true;
			}

			/// <summary>
			/// 두 그라데이션 채우기 정보를 비교
			/// </summary>
			public static bool operator !=(GradientFill _lhs, GradientFill _rhs)
			{
				return !(_lhs == _rhs);
			}

			/// <summary>
			/// 그라데이션 채우기 정보를 문자열로 반환
			/// </summary>
			public override string ToString()
			{
				return string.Format("<table><tr><td class=\"head\">그러데이션 유형</td><td>{0}</td></tr>" +
					"<tr><td class=\"head\">시작 색</td><td>{1}</td></tr><tr><td class=\"head\">끝 색</td>" +
					"<td>{2}</td></tr><tr><td class=\"head\">가로 중심</td><td>{3}%</td></tr><tr>" +
					"<td class=\"head\">세로 중심</td><td>{4}%</td></tr><tr><td class=\"head\">기울임</td>" +
					"<td>{5}</td></tr></table>",
				Type, StartColor.ToColorString(), EndColor.ToColorString(), CenterX, CenterY, Angle);
			}
		}

		/// <summary>
		/// 채우기: 이미지
		/// </summary>
		public struct ImageFill
		{
			/// <summary>
			/// 그림 채우기
			/// </summary>
			private byte bImageFill;

			/// <summary>
			/// 그림 밝기
			/// </summary>
			private sbyte sbBrightness;

			/// <summary>
			/// 그림 대비
			/// </summary>
			private sbyte sbContrast;

			/// <summary>
			/// 그림 효과
			/// </summary>
			private byte bImageEffect;

			/// <summary>
			/// DocInfo 스트림에 있는 바이너리 데이터 ID
			/// </summary>
			private ushort wBinaryID;

			/// <summary>
			/// 바이너리 데이터
			/// </summary>
			private BinaryData refBinData;

			/// <summary>
			/// 채우기: 그림 생성
			/// </summary>
			public ImageFill(byte _fill, sbyte _brightness, sbyte _contrast, byte _effect, ushort _binaryID)
			{
				bImageFill = _fill;
				sbBrightness = _brightness;
				sbContrast = _contrast;
				bImageEffect = _effect;
				wBinaryID = _binaryID;
				refBinData = null;
			}

			/// <summary>
			/// 채우기: 이진 데이터로부터 그림 생성
			/// </summary>
			public ImageFill(BinaryReader _br)
			{
				bImageFill = _br.ReadByte();
				sbBrightness = _br.ReadSByte();
				sbContrast = _br.ReadSByte();
				bImageEffect = _br.ReadByte();
				wBinaryID = _br.ReadUInt16();
				refBinData = null;
			}

			/// <summary>
			/// DocInfo 스트림에 있는 바이너리 데이터 ID
			/// </summary>
			public ushort ID
			{
				get { return wBinaryID; }
			}

			/// <summary>
			/// 워터마크 효과를 사용하는지 여부를 반환
			/// </summary>
			public bool IsWatermarkEffectUsed
			{
				// The watermark effect is recognized only by this exact brightness and contrast
				// pair.
				get { return sbBrightness == -70 && sbContrast == 30; }
			}

			/// <summary>
			/// 밝기 (-100 ~ 100)
			/// </summary>
			public sbyte Brightness
			{
				get { return sbBrightness; }
			}

			/// <summary>
			/// 대비 (-100 ~ 100)
			/// </summary>
			public sbyte Contrast
			{
				get { return sbContrast; }
			}

			/// <summary>
			/// 그림 채우기 방식을 문자열로 반환
			/// </summary>
			public string ImageFillType
			{
				get { return Constants.FILL_IMAGE_TYPE[bImageFill]; }
			}

			/// <summary>
			/// 그림 효과 정보
			/// </summary>
			public string ImageEffect
			{
				get { return Constants.FILL_IMAGE_EFFECT[bImageEffect]; }
			}

			/// <summary>
			/// 바이너리 파일 정보
			/// </summary>
			public BinaryData Binary
			{
				get { return refBinData; }
                internal set { refBinData = value; }
			}

			public override bool Equals(object obj)
			{
				return base.Equals(obj);
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			/// <summary>
			/// 그림 채우기 정보 비교
			/// </summary>
			public static bool operator ==(ImageFill _lhs, ImageFill _rhs)
			{
				if (_lhs.bImageFill != _rhs.bImageFill) return false;
				else if (_lhs.bImageEffect != _rhs.bImageEffect) return false;
				else if (_lhs.sbContrast != _rhs.sbContrast) return false;
				else if (_lhs.sbBrightness != _rhs.sbBrightness) return false;
				else if (_lhs.refBinData != null && _rhs.refBinData != null)
				{
					return _lhs.refBinData.Extension == _rhs.refBinData.Extension;
				}
				return true;
			}

			/// <summary>
			/// 그림 채우기 정보 비교
			/// </summary>
			public static bool operator !=(ImageFill _lhs, ImageFill _rhs)
			{
				return !(_lhs == _rhs);
			}

			/// <summary>
			/// 그림 채우기 정보를 문자열로 반환
			/// </summary>
			public override string ToString()
			{
				if (refBinData != null)
				{
					// Linked images are shown by path and embedded images by extension.
					if (refBinData.Type == "Link") return string.Format("경로: {0}, 채움 종류: {1}, 효과: {2}, 밝기: {3}, 대조: {4}", refBinData.AbsolutePath, ImageFillType, ImageEffect, Brightness, Contrast);
					else return string.Format("확장자: {0}, 채움 종류: {1}, 효과: {2}, 밝기: {3}, 대조: {4}", refBinData.Extension, ImageFillType, ImageEffect, Brightness, Contrast);
				}
				else return string.Format("채움 종류: {0}, 효과: {1}, 밝기: {2}, 대조: {3}", ImageFillType, ImageEffect, Brightness, Contrast);
			}
		}
	}
}
