using System;
using System.IO;
using System.Collections.Generic;

using Newtonsoft.Json;
using MelvoVik.CheckModel;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
	/// <summary>
	/// 문단 모양
	/// </summary>
	public class ParaShape : IPropertyProvider
	{
		/// <summary>
		/// property 1의 bit 0-1
		/// </summary>
		private const uint PROPERTY1_LINE_SPACING_TYPE						= 0x00000003;
		/// <summary>
		/// property 1의 bit 2-4
		/// </summary>
		private const uint PROPERTY1_PARAGRAPH_ALIGN_TYPE               = 0x0000001C;
		/// <summary>
		/// property 1의 bit 5-6
		/// </summary>
		private const uint PROPERTY1_ENGLISH_LINE_FEED                  = 0x00000060;
		/// <summary>
		/// property 1의 bit 7
		/// </summary>
		private const uint PROPERTY1_KOREAN_LINE_FEED                   = 0x00000080;
		/// <summary>
		/// property 1의 bit 8
		/// </summary>
		private const uint PROPERTY1_IS_GRID_USED                       = 0x00000100;
		/// <summary>
		/// property 1의 bit 9-15
		/// </summary>
		private const uint PROPERTY1_MINIMUM_SPACING                        = 0x0000FE00;
		/// <summary>
		/// property 1의 bit 16
		/// </summary>
		private const uint PROPERTY1_IS_LONELY_LINE_PROTECTED            = 0x00010000;
		/// <summary>
		/// property 1의 bit 17
		/// </summary>
		private const uint PROPERTY1_IS_WITH_NEXT_PARAGRAPH             = 0x00020000;
		/// <summary>
		/// property 1의 bit 18
		/// </summary>
		private const uint PROPERTY1_IS_PARAGRAPH_PROTECTED             = 0x00040000;
		/// <summary>
		/// property 1의 bit 19
		/// </summary>
		private const uint PROPERTY1_IS_PAGE_DIVIDING_BEFORE_PARAGRAPH  = 0x00080000;
		/// <summary>
		/// property 1의 bit 20-21
		/// </summary>
		private const uint PROPERTY1_VERTICAL_ALIGN                     = 0x00300000;
		/// <summary>
		/// property 1의 bit 22
		/// </summary>
		private const uint PROPERTY1_LINE_HEIGHT_FIT_FACE               = 0x00400000;
		/// <summary>
		/// property 1의 bit 23-24
		/// </summary>
		private const uint PROPERTY1_PARAGRAPH_HEAD_TYPE                        = 0x01800000;
		/// <summary>
		/// property 1의 bit 25-27
		/// </summary>
		private const uint PROPERTY1_PARAGRAPH_STAGE                     = 0x0E000000;

		/// <summary>
		/// property 1의 bit 28
		/// </summary>
		private const uint PROPERTY1_IS_BORDER_CONNECTED				= 0x10000000;
		/// <summary>
		/// property 1의 bit 29
		/// </summary>
		private const uint PROPERTY1_IS_MARGIN_IGNORED					= 0x20000000;
		/// <summary>
		/// property 1의 bit 30
		/// </summary>
		private const uint PROPERTY1_PRAGRAPH_TAIL_TYPE                  = 0x40000000;

		/// <summary>
		/// property 2의 bit 0-1
		/// </summary>
		private const uint PROPERTY2_IS_ONELINE                         = 0x00000003;
		/// <summary>
		/// property 2의 bit 4
		/// </summary>
		private const uint PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_ENGLISH    = 0x00000010;
		/// <summary>
		/// property 2의 bit 5
		/// </summary>
		private const uint PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_NUMBER     = 0x00000020;
		/// <summary>
		/// property 3의 bit 0-4
		/// </summary>
		private const uint PROPERTY3_LINE_SPACING_TYPE                          = 0x0000001F;
		
		/// <summary>
		/// 목록에서 사용할 문단 모양의 속성 이름들
		/// </summary>
		private static Dictionary<string, string> PropertyNames = new Dictionary<string, string>() {
			{"HorizontalAlign", "정렬 방식"},
			{"VerticalAlign", "세로 정렬 방식"},
			{"LeftMargin", "왼쪽 여백"},
			{"RightMargin", "오른쪽 여백"},
			{"IndentOutdent", "들여쓰기/내어쓰기"},
			{"LineSpacing", "줄 간격"},
			{"TopSpacing", "문단 위 간격"},
			{"BottomSpacing", "문단 아래 간격"},
			{"IsGridUsed", "편집 용지에 줄 격자 사용"},
			{"EnglishLineFeed", "영어 단위 줄 나눔 기준"},
			{"KoreanLineFeed", "한글 단위 줄 나눔 기준"},
			{"MinimumLineFeedSpacing", "최소 공백"},
			{"HeadType", "문단 종류"},
			{"Stage", "수준"},
			{"IsLonelyLineProtected", "외톨이줄 보호"},
			{"IsWithNextParagraph", "다음 문단과 함께"},
			{"IsParagraphProtected", "문단 보호"},
			{"IsPageDividingBeforeParagraph", "문단 앞에서 항상 쪽 나눔"},
			{"IsLineHeightFitFace", "글꼴에 어울리는 줄 높이"},
			{"IsBorderConnected", "문단 테두리 연결"},
			{"IsMarginIgnored", "문단 여백 무시"},
			{"IsParagraphTail", "문단 꼬리 모양"},
			{"IsOneLine", "한 줄로 입력"},
			{"IsAutoSpacingBetweenKoreanAndEnglish", "한글과 영어 간격을 자동 조절"},
			{"IsAutoSpacingBetweenKoreanAndNumber", "한글과 숫자 간격을 자동 조절"},
			{"BorderFill", "테두리/배경"},
			{"BorderLeftSpacing", "왼쪽 간격"},
			{"BorderRightSpacing", "오른쪽 간격"},
			{"BorderTopSpacing", "위쪽 간격"},
			{"BorderBottomSpacing", "아래쪽 간격"},
			{"TabDef", "탭 정의"},
			{"Numbering", "번호"},
			{"Bullet", "글머리표"},
		};
		public string GetPropertyName(string _property)
		{
			if (PropertyNames.ContainsKey(_property))
				return PropertyNames[_property];
			else
				return _property;
		}
		/// <summary>
		/// ParaHeader의 파라미터 nParaShapeID로 이 ParaShape의 인스턴스를 얻을 수 있다.
		/// </summary>
		/// <param name="_info">문서 전체에 대한 정보</param>
		/// <param name="_record">ParaShape 정보가 들어 있는 레코드</param>
		internal ParaShape( DocumentInfo _info, UInt32 _version, HwpRecord _record )
		{
			if ( _record.ID != TagID.HWPTAG_PARA_SHAPE ) 
				throw new HWPInvalidTagException( TagID.HWPTAG_PARA_SHAPE, _record.ID );

			MemoryStream ms = new MemoryStream( _record.Data );
			BinaryReader br = new BinaryReader( ms );

			// Property1
			uint property1 = br.ReadUInt32();					
			HorizontalAlign								= Constants.PARA_HORIZONTAL_ALIGN[ ( ( int )property1 & 0x0000001C ) >> 2 ];
			VerticalAlign								= Constants.PARA_VERTICAL_ALIGN[ ( ( int )property1 & 0x00300000 ) >> 20 ];
			// 왼쪽 여백
			LeftMargin									= Constants.PointTopt(br.ReadInt32() / 2, 1);
			// 오른쪽 여백
			RightMargin									= Constants.PointTopt(br.ReadInt32() / 2, 1);
			// 들여쓰기/내어쓰기
			int indent									= br.ReadInt32();
			if(indent == 0)
				IndentOutdent = "보통";
			else
				IndentOutdent = string.Format("{0} {1}", indent > 0 ? "들여쓰기" : "내어쓰기", Constants.PointTopt(Math.Abs(indent) / 2, 1));
			// 문단 위 간격
			TopSpacing									= Constants.PointTopt(br.ReadInt32() / 2, 1);
			// 문단 아래 간격
			BottomSpacing								= Constants.PointTopt(br.ReadInt32() / 2, 1);

			// 줄간격
			int line_spacing							= br.ReadInt32();

			IsGridUsed									= ( property1 & PROPERTY1_IS_GRID_USED ) == PROPERTY1_IS_GRID_USED;
			EnglishLineFeed								= Constants.PARA_ENGLISH_LINEFEED[ ( ( int )property1 & 0x00000060 ) >> 5 ];
			KoreanLineFeed								= Constants.PARA_KOREAN_LINEFEED[ ( ( int )property1 & 0x00000080 ) >> 7 ];
			MinimumLineFeedSpacing						= string.Concat( 100 - ( ( property1 & PROPERTY1_MINIMUM_SPACING ) >> 9 ), "%" );
			HeadType									= Constants.PARA_HEAD_TYPE[ ( ( int )property1 & 0x01800000 ) >> 23 ];
			Stage                                       = (int)((property1 & PROPERTY1_PARAGRAPH_STAGE) >> 25);
			IsLonelyLineProtected						= ( property1 & PROPERTY1_IS_LONELY_LINE_PROTECTED ) == PROPERTY1_IS_LONELY_LINE_PROTECTED;
			IsWithNextParagraph							= ( property1 & PROPERTY1_IS_WITH_NEXT_PARAGRAPH ) == PROPERTY1_IS_WITH_NEXT_PARAGRAPH;
			IsParagraphProtected						= ( property1 & PROPERTY1_IS_PARAGRAPH_PROTECTED ) == PROPERTY1_IS_PARAGRAPH_PROTECTED;
			IsPageDividingBeforeParagraph				= ( property1 & PROPERTY1_IS_PAGE_DIVIDING_BEFORE_PARAGRAPH ) == PROPERTY1_IS_PAGE_DIVIDING_BEFORE_PARAGRAPH;			
			IsLineHeightFitFace						= ( property1 & PROPERTY1_LINE_HEIGHT_FIT_FACE ) == PROPERTY1_LINE_HEIGHT_FIT_FACE;
			IsBorderConnected							= ( property1 & PROPERTY1_IS_BORDER_CONNECTED) == PROPERTY1_IS_BORDER_CONNECTED;
			IsMarginIgnored							= ( property1 & PROPERTY1_IS_MARGIN_IGNORED )==PROPERTY1_IS_MARGIN_IGNORED;
			IsParagraphTail							= ( property1 & PROPERTY1_PRAGRAPH_TAIL_TYPE ) == PROPERTY1_PRAGRAPH_TAIL_TYPE;

			// Tab definition ID reference
			ushort tab_id = br.ReadUInt16();
			this.TabDef = _info.GetTabDef( tab_id );

			// Numbering/bullet ID reference
			ushort nb_id = br.ReadUInt16();
			switch ( HeadType )
			{
			case "번호 문단":
				this.Numbering = _info.GetNumbering( nb_id );
				break;
			case "글머리표 문단":
				this.Bullet = _info.GetBullet( nb_id );
				break;
			default:
				break;
			}

			// borderFillId
			ushort border_id						= br.ReadUInt16();
			if ( border_id > 0 )
				this.BorderFill							= _info.GetBorderFill( ( ushort )( border_id - 1 ) );
			BorderLeftSpacing							= Constants.PointTomm(br.ReadInt16(), 2);
			BorderRightSpacing							= Constants.PointTomm(br.ReadInt16(), 2);
			BorderTopSpacing							= Constants.PointTomm(br.ReadInt16(), 2);
			BorderBottomSpacing							= Constants.PointTomm(br.ReadInt16(), 2);

			uint property2								= 0;
			if ( _version >= 0x05000100 )
				property2 = br.ReadUInt32();

			uint property3								= 0;			
			if ( _version >= 0x05000204 )
			{
				property3								= br.ReadUInt32();
				uint lineSpacingType					= ( property3 & PROPERTY3_LINE_SPACING_TYPE ) & 0x00000007;
				LineSpacingType							= Constants.PARA_LINE_SPACING[( int )lineSpacingType];
				br.ReadInt32(); //줄간격(percent)
			}
			else
			{
				uint lineSpacingType					= ( property1 & PROPERTY1_LINE_SPACING_TYPE ) & 0x00000003;
				LineSpacingType							= Constants.PARA_LINE_SPACING[( int )lineSpacingType];
			}
			
			switch (LineSpacingType)
			{
				case "글자에 따라":
					LineSpacing = string.Concat(line_spacing, "%");
					break;
				default:
					LineSpacing = String.Format("{0} {1}", LineSpacingType, Constants.PointTopt(line_spacing, 0));
					break;
			}
			
			IsOneLine									= ( property2 & PROPERTY2_IS_ONELINE ) == PROPERTY2_IS_ONELINE;
			IsAutoSpacingBetweenKoreanAndEnglish		= ( property2 & PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_ENGLISH ) == PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_ENGLISH;
			IsAutoSpacingBetweenKoreanAndNumber			= ( property2 & PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_NUMBER ) == PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_NUMBER;
		
 			br.Close();
			ms.Close();
		}

		/// <summary>
		/// 정렬 방식
		/// </summary>
		public string HorizontalAlign { get; private set; }
		/// <summary>
		/// 세로 정렬 방식
		/// </summary>
		public string VerticalAlign { get; private set; }
		/// <summary>
		/// 왼쪽 여백
		/// </summary>
		public string LeftMargin { get; private set; }
		/// <summary>
		/// 오른쪽 여백
		/// </summary>
		public string RightMargin { get; private set; }
		/// <summary>
		/// 문단 첫 줄 들여쓰기/내어쓰기
		/// </summary>
		/// <remarks>
		/// 0이면 보통, 양수이면 들여쓰기, 음수이면 내어쓰기
		/// </remarks>
		public string IndentOutdent { get; private set; }
		/// <summary>
		/// 줄 간격 종류
		/// </summary>
		public string LineSpacingType { get; private set; }
		/// <summary>
		/// 줄 간격
		/// </summary>
		public string LineSpacing { get; private set; }
		/// <summary>
		/// 문단 위 여백
		/// </summary>
		public string TopSpacing { get; private set; }
		/// <summary>
		/// 문단 아래 여백
		/// </summary>
		public string BottomSpacing { get; private set; }
		/// <summary>
		/// 격자 사용 여부
		/// </summary>
		public bool IsGridUsed { get; private set; }
		/// <summary>
		/// 문단 안에서 영어 입력시 줄바꿈 방식
		/// </summary>
		public string EnglishLineFeed { get; private set; }
		/// <summary>
		/// 문단 안에서 한글 입력시 줄바꿈 방식
		/// </summary>
		public string KoreanLineFeed { get; private set; }
		/// <summary>
		/// 한 줄 최소 값 제한
		/// </summary>
		public string MinimumLineFeedSpacing { get; private set; }
		/// <summary>
		/// 문단 머리 모양
		/// </summary>
		public string HeadType { get; private set; }
		/// <summary>
		/// 문단 수준
		/// </summary>
		public int Stage { get; private set; }
		/// <summary>
		/// 외톨이 줄 보호 여부
		/// </summary>
		public bool IsLonelyLineProtected { get; private set; }
		/// <summary>
		/// 다음 문단과 함께 여부
		/// </summary>
		public bool IsWithNextParagraph { get; private set; }
		/// <summary>
		/// 문단 보호 여부
		/// </summary>
		public bool IsParagraphProtected { get; private set; }
		/// <summary>
		/// 문단 앞에서 항상 쪽 나눔 여부
		/// </summary>
		public bool IsPageDividingBeforeParagraph { get; private set; }
		/// <summary>
		/// 글꼴에 어울리는 줄 높이 여부
		/// </summary>
		public bool IsLineHeightFitFace { get; private set; }
		/// <summary>
		/// 문단 테두리 연결 여부
		/// </summary>
		public bool IsBorderConnected { get; private set; }
		/// <summary>
		/// 문단 여백 무시 여부
		/// </summary>
		public bool IsMarginIgnored { get; private set; }
		/// <summary>
		/// 문단 꼬리 모양 여부
		/// </summary>
		public bool IsParagraphTail { get; private set; }
		/// <summary>
		/// 한 줄로 입력 여부
		/// </summary>
		public bool IsOneLine { get; private set; }
		/// <summary>
		/// 한글/영어 간격 자동 조절 여부
		/// </summary>
		public bool IsAutoSpacingBetweenKoreanAndEnglish { get; private set; }
		/// <summary>
		/// 한글/숫자 간격 자동 조절 여부
		/// </summary>
		public bool IsAutoSpacingBetweenKoreanAndNumber { get; private set; }
		/// <summary>
		/// 테두리/배경
		/// </summary>
		public BorderFill BorderFill { get; private set; }
		/// <summary>
		/// 왼쪽 간격
		/// </summary>
		public string BorderLeftSpacing { get; private set; }
		/// <summary>
		/// 오른쪽 간격
		/// </summary>
		public string BorderRightSpacing { get; private set; }
		/// <summary>
		/// 위쪽 간격
		/// </summary>
		public string BorderTopSpacing { get; private set; }
		/// <summary>
		/// 아래쪽 간격
		/// </summary>
		public string BorderBottomSpacing { get; private set; }
		/// <summary>
		/// 탭 정보
		/// </summary>
		public TabDef TabDef { get; private set; }
		/// <summary>
		/// 번호.
		/// HeadType이 Constants.PARA_HEAD_TYPE[ 1 ](번호 문단)인 경우에만 유효하다.
		/// </summary>
		public Numbering Numbering { get; private set; }
		/// <summary>
		/// 글머리표.
		/// HeadType이 Constants.PARA_HEAD_TYPE[ 2 ](글머리표 문단)인 경우에만 유효하다.
		/// </summary>
		public Bullet Bullet { get; private set; }
	}
}
