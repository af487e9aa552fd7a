/*
 * Parses a paragraph-shape record and decodes its property words. The record gives a first
 * property word, margins and spacings, tab/numbering/border-fill IDs and border spacings, followed
 * by optional second and third property words whose presence is decided by the record size. The
 * border fill is resolved through HLDocInfo.CurrentDocInfo while the record is parsed, so that
 * document info must already hold its border fills when this constructor runs. The getters mask
 * and shift the property words and look the results up in the HLConstant string tables.
 */
using System;
using System.IO;

using HwpLib.HWP;

namespace HwpLib
{
	public class ParaShape
	{
		#region Const

		/// <summary>
		/// Each mask covers one bit field of the first property word. The getters AND with the
		/// mask, then shift right by the position of the mask's lowest set bit.
		/// </summary>
		private const uint PROPERTY1_LINE_SPACING_TYPE						= 0x00000003;	// 3
		private const uint PROPERTY1_PARAGRAPH_ALIGN_TYPE					= 0x0000001C;	// 28
		private const uint PROPERTY1_ENGLISH_LINE_FEED						= 0x00000060;	// 96
		private const uint PROPERTY1_KOREAN_LINE_FEED						= 0x00000080;	// 128
		private const uint PROPERTY1_IS_GRID_USED							= 0x00000100;	// 256
		private const uint PROPERTY1_MINIMUM_SPACING						= 0x0000FE00;	// 65024
		private const uint PROPERTY1_IS_LONELY_LINE_PROTECTED				= 0x00010000;	// 65536
		private const uint PROPERTY1_IS_WITH_NEXT_PARAGRAPH					= 0x00020000;	// 131072
		private const uint PROPERTY1_IS_PARAGRAPH_PROTECTED					= 0x00040000;	// 262144
		private const uint PROPERTY1_IS_PAGE_DIVIDING_BEFORE_PARAGRAPH		= 0x00080000;	// 524288
		private const uint PROPERTY1_VERTICAL_ALIGN							= 0x00300000;	// 3145728
		private const uint PROPERTY1_LINE_HEIGHT_FIT_FACE					= 0x00400000;	// 4194304
		private const uint PROPERTY1_PARAGRAPH_HEAD_TYPE					= 0x01800000;	// 25165824
		private const uint PROPERTY1_PARAGRAPH_STAGE						= 0x0E000000;	// 234881024
		private const uint PROPERTY1_IS_BORDER_CONNECTED					= 0x10000000;	// 268435456
		private const uint PROPERTY1_IS_MARGIN_IGNORED						= 0x20000000;	// 536870912
		private const uint PROPERTY1_PRAGRAPH_TAIL_TYPE						= 0x40000000;	// 1073741824
	
		private const uint PROPERTY2_IS_ONELINE								= 0x00000003;	// 3
		private const uint PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_ENGLISH= 0x00000010;	// 16
		private const uint PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_NUMBER	= 0x00000020;	// 32
	
		/// <summary>
		/// A five-bit line-spacing type that is used in place of the two-bit PROPERTY1 field when
		/// the record carries a third property word.
		/// </summary>
		private const uint PROPERTY3_LINE_SPACING_TYPE						= 0x0000001F;	// 31

		#endregion

		#region Fields

		private uint dwProperty1;
		private uint dwProperty2;
		private uint dwProperty3;
		private Int32 nLeftMargin;
		private Int32 nRightMargin;
		private Int32 nIndentOutdent;
		private Int32 nTopSpacing;
		private Int32 nBottomSpacing;
		private Int32 nLineSpacing;
		/// <summary>
		/// The chosen line-spacing type, used as the index into PARA_LINE_SPACING.
		/// </summary>
		private uint dwLineSpacing;
		private UInt16 wTabDefID;
		private UInt16 wNumberingID;
		private UInt16 wBorderFillID;
		private Int16 nBorderLeftSpacing;
		private Int16 nBorderRightSpacing;
		private Int16 nBorderTopSpacing;
		private Int16 nBorderBottomSpacing;

		/// <summary>
		/// Stays null when BorderFillID is 0.
		/// </summary>
		private BorderFill refBorderFill = null;
		#endregion

		#region Constructors

		public ParaShape(HwpRecord _record)
		{
            if (_record.ID != TagID.HWPTAG_PARA_SHAPE) throw new HLInvalidTagException(TagID.HWPTAG_PARA_SHAPE, _record.ID);

			MemoryStream memStm = new MemoryStream(_record.Data);
			BinaryReader br = new BinaryReader(memStm);

			this.dwProperty1 = br.ReadUInt32();

			this.nLeftMargin = br.ReadInt32();
			this.nRightMargin = br.ReadInt32();
			this.nIndentOutdent = br.ReadInt32();
			this.nTopSpacing = br.ReadInt32();
			this.nBottomSpacing = br.ReadInt32();
			this.nLineSpacing = br.ReadInt32();

			this.wTabDefID = br.ReadUInt16();
			this.wNumberingID = br.ReadUInt16();
			this.wBorderFillID = br.ReadUInt16();

			// Border-fill IDs are 1-based and 0 means none, so ID n maps to index n - 1 in the
			// document's border-fill list.
			if (wBorderFillID > 0)
				refBorderFill = HLDocInfo.CurrentDocInfo.GetBorderFill(wBorderFillID - 1);

			this.nBorderLeftSpacing = br.ReadInt16();
			this.nBorderRightSpacing = br.ReadInt16();
			this.nBorderTopSpacing = br.ReadInt16();
			this.nBorderBottomSpacing = br.ReadInt16();

			// The fields read so far take 42 bytes (4 + 6×4 + 3×2 + 4×2). A record of at least 46
			// bytes therefore also carries the second property word; a shorter one gets 0.
			if(_record.Size >= 46u)
				this.dwProperty2 = br.ReadUInt32();
			else
				this.dwProperty2 = 0;

			if(_record.Size >= 52u)
			{
				this.dwProperty3 = br.ReadUInt32();

				// In longer records this line spacing replaces the value read from the fixed part.
				this.nLineSpacing = br.ReadInt32();
				this.dwLineSpacing = this.dwProperty3 & ParaShape.PROPERTY3_LINE_SPACING_TYPE;
			}
			else
			{
				this.dwProperty3 = 0;
				// The fallback takes the same two low bits that PROPERTY1_LINE_SPACING_TYPE masks.
				this.dwLineSpacing = this.dwProperty1 & 3u;
			}

			br.Close();
			memStm.Close();
		}

		#endregion

		#region Properties

		#region Original

		public Int32 LeftMargin { get { return this.nLeftMargin; } }
		public Int32 RightMargin { get { return this.nRightMargin; } }
		public Int32 IndentOutdent { get { return this.nIndentOutdent; } }

	    /// <summary>
	    /// The sign of the indent picks the label: positive means indent, negative means outdent,
	    /// and zero means normal.
	    /// </summary>
	    public string IndentOutdentType {
	        get
	        {
	            if (this.nIndentOutdent > 0)
                    return "들여쓰기";
                if (this.nIndentOutdent < 0)
                    return "내어쓰기";
	            return "보통";
	        }
	    }

	    public string LineSpacingType { get { return HLConstant.PARA_LINE_SPACING[dwLineSpacing]; } }
		public Int32 LineSpacing { get { return this.nLineSpacing; } }
	    public string LineSpacingText {
	        get
	        {
	            var text = string.Empty;
	            // When the type is the by-character label, the value is a percentage. Otherwise it
	            // is converted to points through HLConstant.ChangeUnit and rounded to a whole
	            // number. For example, 160 with the percentage type prints as the type label
	            // followed by ": 160%".
	            switch (this.LineSpacingType)
	            {
	                case "글자에 따라":
	                    text = this.LineSpacing + "%";
	                    break;
	                default:
	                    text = Math.Round(HLConstant.ChangeUnit(this.LineSpacing, HLConstant.UnitType.pt),0) + " pt";
	                    break;
	            }
	            return this.LineSpacingType + ": " + text;
	        }
	    }

	    public Int32 TopSpacing { get { return this.nTopSpacing; } }
		public Int32 BottomSpacing { get { return this.nBottomSpacing; } }
		public Int16 BorderLeftSpacing { get { return this.nBorderLeftSpacing; } }
		public Int16 BorderRightSpacing { get { return this.nBorderRightSpacing; } }
		public Int16 BorderTopSpacing { get { return this.nBorderTopSpacing; } }
		public Int16 BorderBottomSpacing { get { return this.nBorderBottomSpacing; } }

		public UInt16 TabDefID { get { return this.wTabDefID; } }
		/// <summary>
		/// 번호 값이 아닌 번호 목록 문단의 문단 번호 ID(문단모양 ID)를 저장하며 문단 번호의 종류를 알기위해서는 문서 정보의 번호 문단 정보 레코드 테이블의 레코드를 참조해야 한다.
		/// </summary>
		public UInt16 NumberingID { get { return (HeadType == "번호 문단") ? wNumberingID : (UInt16)0; } }
		/// <summary>
		/// 글머리 기호 문단의 글머리 기호 문단의 문단 번호 ID(문단모양 ID)를 저장하며 문단 번호의 종류를 알기위해서는 문서 정보의 글머리표 정보 레코드 테이블의 레코드를 참조하여야 한다.
		/// </summary>
		public UInt16 BulletID { get { return (HeadType == "글머리표 문단") ? wNumberingID : (UInt16)0; } }

		public UInt16 BorderFillID { get { return this.wBorderFillID; } }
		/// <summary>
		/// The BorderFill object resolved while the record was parsed, or null for ID 0.
		/// </summary>
		public BorderFill BorderFill { get { return this.refBorderFill; } }

		public uint Property1 { get { return this.dwProperty1; } }
		public uint Property2 { get { return this.dwProperty2; } }
		public uint Property3 { get { return this.dwProperty3; } }

		#endregion

        /// <summary>
        /// Bits 2–4 give the horizontal alignment. For example, property1 0x0C gives (0x0C &amp;
        /// 0x1C) &gt;&gt; 2 = 3.
        /// </summary>
        public string HorizontalAlign { get { return HLConstant.PARA_HORIZONTAL_ALIGN[(this.dwProperty1 & ParaShape.PROPERTY1_PARAGRAPH_ALIGN_TYPE) >> 2]; } }
		public uint HorizontalAlignValue { get { return (this.dwProperty1 & ParaShape.PROPERTY1_PARAGRAPH_ALIGN_TYPE) >> 2; } }
		/// <summary>
		/// Bits 20–21 give the vertical alignment index, from 0 to 3.
		/// </summary>
		public string VerticalAlign { get { return HLConstant.PARA_VERTICAL_ALIGN[(this.dwProperty1 & ParaShape.PROPERTY1_VERTICAL_ALIGN) >> 20]; } }
		public string EnglishLineFeed { get { return HLConstant.PARA_ENGLISH_LINEFEED[(this.dwProperty1 & ParaShape.PROPERTY1_ENGLISH_LINE_FEED) >> 5]; } }
		public string KoreanLineFeed { get { return HLConstant.PARA_KOREAN_LINEFEED[(this.dwProperty1 & ParaShape.PROPERTY1_KOREAN_LINE_FEED) >> 7]; } }
		/// <summary>
		/// Bits 9–15 give a value from 0 to 127 that is subtracted from 100. For example, a field
		/// value of 20 yields 80.
		/// </summary>
		public uint MinimumLineFeedSpacing { get { return 100 - ((this.dwProperty1 & ParaShape.PROPERTY1_MINIMUM_SPACING) >> 9); } }
		/// <summary>
		/// Bits 23–24 pick the head type; NumberingID and BulletID compare against this string to
		/// decide which of them exposes wNumberingID.
		/// </summary>
		public string HeadType { get { return HLConstant.PARA_HEAD_TYPE[(this.dwProperty1 & ParaShape.PROPERTY1_PARAGRAPH_HEAD_TYPE) >> 23]; } }
		/// <summary>
		/// Bits 25–27 give the paragraph stage, a value from 0 to 7.
		/// </summary>
		public uint Stage { get { return (this.dwProperty1 & ParaShape.PROPERTY1_PARAGRAPH_STAGE) >> 25; } }

		public bool IsGridUsed { get { return (this.dwProperty1 & ParaShape.PROPERTY1_IS_GRID_USED) == ParaShape.PROPERTY1_IS_GRID_USED; } }
		public bool IsLonelyLineProtected { get { return (this.dwProperty1 & ParaShape.PROPERTY1_IS_LONELY_LINE_PROTECTED) == ParaShape.PROPERTY1_IS_LONELY_LINE_PROTECTED; } }
		public bool IsWithNextParagraph { get { return (this.dwProperty1 & ParaShape.PROPERTY1_IS_WITH_NEXT_PARAGRAPH) == ParaShape.PROPERTY1_IS_WITH_NEXT_PARAGRAPH; } }
		public bool IsParagraphProtected { get { return (this.dwProperty1 & ParaShape.PROPERTY1_IS_PARAGRAPH_PROTECTED) == ParaShape.PROPERTY1_IS_PARAGRAPH_PROTECTED; } }
		public bool IsPageDividingBeforeParagraph { get { return (this.dwProperty1 & ParaShape.PROPERTY1_IS_PAGE_DIVIDING_BEFORE_PARAGRAPH) == ParaShape.PROPERTY1_IS_PAGE_DIVIDING_BEFORE_PARAGRAPH; } }
		public bool IsLineHeightFitFace { get { return (this.dwProperty1 & ParaShape.PROPERTY1_LINE_HEIGHT_FIT_FACE) == ParaShape.PROPERTY1_LINE_HEIGHT_FIT_FACE; } }
		public bool IsBorderConnected { get { return (this.dwProperty1 & ParaShape.PROPERTY1_IS_BORDER_CONNECTED) == ParaShape.PROPERTY1_IS_BORDER_CONNECTED; } }
		public bool IsMarginIgnored { get { return (this.dwProperty1 & ParaShape.PROPERTY1_IS_MARGIN_IGNORED) == ParaShape.PROPERTY1_IS_MARGIN_IGNORED; } }
		public bool IsParagraphTail { get { return (this.dwProperty1 & ParaShape.PROPERTY1_PRAGRAPH_TAIL_TYPE) == ParaShape.PROPERTY1_PRAGRAPH_TAIL_TYPE; } }

		/// <summary>
		/// The mask has two bits and both must be set, so a field value of 1 or 2 reads as false.
		/// </summary>
		public bool IsOneLine { get { return (this.dwProperty2 & ParaShape.PROPERTY2_IS_ONELINE) == ParaShape.PROPERTY2_IS_ONELINE; } }
		public bool IsAutoSpacingBetweenKoreanAndEnglish { get { return (this.dwProperty2 & ParaShape.PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_ENGLISH) == ParaShape.PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_ENGLISH; } }
		public bool IsAutoSpacingBetweenKoreanAndNumber { get { return (this.dwProperty2 & ParaShape.PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_NUMBER) == ParaShape.PROPERTY2_AUTO_SPACING_BETWEEN_KOREAN_AND_NUMBER; } }

		#endregion

		#region

		public override string ToString()
		{
            // The first block prints the raw fields in order left, right, top, bottom margin; the
            // second block prints the decoded properties.
            string strTemp = string.Format(
                "\t           Property: {0}, {1}, {2}" +
                "\r\n\t   Paragraph Margin: {3}, {4}, {5}, {6}" +
                "\r\n\t     Indent/Outdent: {7}" +
                "\r\n\t       Line Spacing: {8}" +
                "\r\n\t          TabDef ID: {9}" +
                "\r\n\tNumbering/Bullet ID: {10}" +
                "\r\n\t      BorderFill ID: {11}" +
                "\r\n\t      Border Margin: {12}, {13}, {14}, {15}" +
                "\r\n",
                this.dwProperty1, this.dwProperty2, this.dwProperty3,
                this.nLeftMargin, this.nRightMargin, this.nTopSpacing, this.nBottomSpacing,
                this.nIndentOutdent,
                this.nLineSpacing,
                this.wTabDefID,
                this.wNumberingID,
                this.wBorderFillID,
                this.nBorderLeftSpacing, this.nBorderRightSpacing, this.nBorderTopSpacing, this.nBorderBottomSpacing
            );

            // The doubled braces print literal braces around the decoded block.
            strTemp += string.Format(
			"\t         Properties{{" +
			"\r\n\t\t                     줄 간격 종류: {0}" +
			"\r\n\t\t                   가로 정렬 방식: {1}" +
			"\r\n\t\t                   세로 정렬 방식: {2}" +
			"\r\n\t\t           영어 단위 줄 나눔 기준: {3}" +
			"\r\n\t\t           한글 단위 줄 나눔 기준: {4}" +
			"\r\n\t\t                      공백 최소값: {5}" +
			"\r\n\t\t                   문단 머리 모양: {6}" +
			"\r\n\t\t                        문단 수준: {7}" +
			"\r\n\t\t      편집 용지 줄 격자 사용 여부: {8}" +
			"\r\n\t\t               외톨이줄 보호 여부: {9}" +
			"\r\n\t\t            다음 문단과 함께 여부: {10}" +
			"\r\n\t\t                   문단 보호 여부: {11}" +
			"\r\n\t\t    문단 앞에서 항상 쪽 나눔 여부: {12}" +
			"\r\n\t\t     글꼴에 어울리는 줄 높이 여부: {13}" +
			"\r\n\t\t            문단 테두리 연결 여부: {14}" +
			"\r\n\t\t              문단 여백 무시 여부: {15}" +
			"\r\n\t\t                   문단 꼬리 모양: {16}" +
			"\r\n\t\t                한 줄로 입력 여부: {17}" +
			"\r\n\t\t한글과 영어 간격을 자동 조절 여부: {18}" +
			"\r\n\t\t한글과 숫자 간격을 자동 조절 여부: {19}" +
			"\r\n\t         }}",
			this.LineSpacingType, this.HorizontalAlign, this.VerticalAlign, this.EnglishLineFeed, this.KoreanLineFeed, this.MinimumLineFeedSpacing, this.HeadType, this.Stage,
			this.IsGridUsed, this.IsLonelyLineProtected, this.IsWithNextParagraph, this.IsParagraphProtected, this.IsPageDividingBeforeParagraph, this.IsLineHeightFitFace, this.IsBorderConnected, this.IsMarginIgnored, this.IsParagraphTail,
			this.IsOneLine, this.IsAutoSpacingBetweenKoreanAndEnglish, this.IsAutoSpacingBetweenKoreanAndNumber
				);

			return strTemp;
		}

		#endregion
	}
}
