using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using HwpLib.HWP;
using HwpLib.Control;

namespace HwpLib
{
	/// <summary>
	/// 한글 파일의 문단을 표현한다.
	/// </summary>
	public class HLParagraph
	{
		/// <summary>
		/// 유효한 문자의 값
		/// </summary>
		private const byte ValidChar = 0;

		/// <summary>
		/// 유효하지 않은 문자의 값
		/// </summary>
		private const byte InvalidChar = 1;

		#region native member

		/// <summary>
		/// 문단모양 ID
		/// 문단의 속성은 <see cref="ParaShape"/>에 정의되어 있다.
		/// </summary>
		protected UInt16 m_wParaShapeID;

		/// <summary>
		/// 문단모양
		/// </summary>
		protected ParaShape m_refParaShape;

		/// <summary>
		/// 스타일 ID
		/// 문단의 스타일은 <see cref="Style"/>에 정의되어 있다.
		/// </summary>
		protected byte m_bStyleID;

		/// <summary>
		/// 스타일
		/// </summary>
		protected Style m_refStyle;

		/// <summary>
		/// 단, 페이지 나누기 정보
		/// 이 단 문단이 <see cref="HLSectionDefine"/>를 가졌을 경우
		/// 구역, 쪽, 단이 정의되게 되는데 이에 대한 정보를 갖는다.
		/// </summary>
		protected byte m_bDivisionType;

		/// <summary>
		/// 번호
		/// 문단모양의 문단 종류(headtype)가 번호문단일 때, 문단번호를 표시하고 설정하는 객체이다.
		/// </summary>
		protected Numbering m_refNumbering;

		/// <summary>
		/// 글머리표
		/// 문단모양의 문단 종류(headtype)가 글머리표 문단일 때, 글머리표를 표시하는 객체이다.
		/// </summary>
		protected Bullet m_refBullet;

		/// <summary>
		/// 문단머리 글자
		/// 이 문자열은 <see cref="m_refParaShape"/>의 문단종류(headtype)이 번호 문단이거나 글머리표 문단일 때
		/// 문단번호나 글머리표가 된다.
		/// </summary>
		protected string m_szHead;

		/// <summary>
		/// 문단머리가 위첨자인지 알려준다.
		/// </summary>
		protected bool m_isHeadSuperscript;

		/// <summary>
		/// 이 문단의 문단머리가 유효하지 않음을 나타낸다.
		/// 문단이 설정한 <see cref="m_refParaShape"/>의 문단형태가 번호 문단이거나 글머리표 문단이 아닐 경우
		/// <see cref="m_szHead"/>는 빈 문자열이 되며 <see cref="m_isHeadInvalid"/>는 true가 된다. 
		/// </summary>
		protected bool m_isHeadInvalid;

		/// <summary>
		/// 문단 텍스트
		/// </summary>
		protected byte[] m_pbText;

		/// <summary>
		/// 글자별 글자모양
		/// 텍스트의 글자별 글자 모양 속성은 <see cref="CharShape"/>에 정의되어 있다.
		/// </summary>
		protected ParaCharShape[] m_lstCharShape;

		/// <summary>
		/// 글자별 범위 태그 정보 리스트
		/// </summary>
		protected RangeTag[] m_lstRangeTag;

		/// <summary>
		/// 줄별 문단 정보
		/// 문단 텍스트가 줄별로 표시되는 데 대한 정보를 갖는다.
		/// </summary>
		protected LineSegment[] m_lstLineSeg;

		#endregion

		#region 컨트롤

		/// <summary>
		/// 컨트롤 리스트
		/// </summary>
		protected List<HLControl> m_lstControl = new List<HLControl>();

		/// <summary>
		/// 컨트롤 레코드를 순서에 맞게 저장하는 큐
		/// </summary>
		protected Queue<HwpRecord> m_queueControl = new Queue<HwpRecord>();

		/// <summary>
		/// 컨트롤 레코드를 순서에 맞게 저장하는 리스트
		/// </summary>
		protected List<HwpRecord> m_lstControlRecord = new List<HwpRecord>();
		
		/// <summary>
		/// 텍스트에서의 컨트롤 위치를 나타내는 정보 리스트
		/// </summary>
		protected List<ControlInfo> m_lstControlInfo = new List<ControlInfo>();

		/// <summary>
		/// 현재 처리할 컨트롤의 인덱스를 저장하고 있는 변수
		/// </summary>
		protected int m_nControlIndex = 0;

		/// <summary>
		/// 컨트롤의 텍스트 와 기호 표현식.
		/// </summary>
		protected string[] m_lstControlText;
		protected string[] m_lstControlSymbol;

		#endregion

		#region 컨트롤 텍스트 처리용

		/// <summary>
		/// 유효하지 않은 단어를 관리하는 배열
		/// 단어 단위의 스펠링 체커를 통해 틀린 단어를 이 배열에 표시한다.
		/// 0: 유효한 문자
		/// 1: 유효하지 않은 문자
		/// </summary>
		protected byte[] m_lstInvalidChar;

		/// <summary>
		/// 하나의 문단을 단어단위로 구별한 레인지 목록
		/// 스펠 체커 처리에 사용된다.
		/// </summary>
		protected Range[] m_lstWordRange;
		#endregion


		/// <summary>
		/// 이전 문단
		/// </summary>
		protected HLParagraph m_refPrev = null;

		/// <summary>
		/// 다음 문단
		/// </summary>
		protected HLParagraph m_refNext = null;

		/// <summary>
		/// 현재 이 문단이 포함되어 있는 Container 객체
		/// </summary>
		protected HLContainer m_refContainer = null;

		/// <summary>
		/// 문서 객체
		/// </summary>
		protected HLDocument m_refDocument = null;

		/// <summary>
		/// 합쳐진 문단 개수
		/// 편집 가능한 모드에서는 이 문단이 합쳐진 경우 그 문단의 개수가 표시된다.
		/// 편집 가능한 모드가 아닌 경우, 또는 합쳐지지 않은 경우 0을 가진다.
		/// </summary>
		private int m_nMergedParagraphCount = 0;

		/// <summary>
		/// 이 문단이 <b>단 정의</b>를 포함하고 있는 상태인지 여부를 알려준다.
		/// <b>단 정의</b>를 포함하고 있으면 새로운 단, 구역이 시작한다.
		/// </summary>
		public bool IsNewSection
		{
			get { return ((m_bDivisionType & HLConstant.PARA_DIVISION_SECTION_DEF) == HLConstant.PARA_DIVISION_SECTION_DEF); }
			internal set
			{
				// Only this flag's bit changes; the other division bits are kept.
				m_bDivisionType = (byte)(value ? (m_bDivisionType | HLConstant.PARA_DIVISION_SECTION_DEF) : (m_bDivisionType & ~HLConstant.PARA_DIVISION_SECTION_DEF));
			}
		}

		/// <summary>
		/// 이 문단이 <b>쪽 나누기</b>를 포함하고 있는 상태인지 여부를 알려준다.
		/// <b>쪽 나누기</b>를 포함하고 있으면 새로운 쪽이 시작된다.
		/// </summary>
		public bool IsNewPage
		{
			get { return ((m_bDivisionType & HLConstant.PARA_DIVISION_PAGE) == HLConstant.PARA_DIVISION_PAGE); }
			internal set
			{
				m_bDivisionType = (byte)(value ? (m_bDivisionType | HLConstant.PARA_DIVISION_PAGE) : (m_bDivisionType & ~HLConstant.PARA_DIVISION_PAGE));
			}
		}

		/// <summary>
		/// 이 문단이 <b>다단 정의</b>를 포함하고 있는 상태인지 여부를 알려준다.
		/// <b>다단 정의</b>를 포함하고 있으면 새로운 단 구분 정의가 시작된다.
		/// </summary>
		public bool IsNewColumnDefine
		{
			get { return ((m_bDivisionType & HLConstant.PARA_DIVISION_COLUMN_DEF) == HLConstant.PARA_DIVISION_COLUMN_DEF); }
			internal set
			{
				m_bDivisionType = (byte)(value ? (m_bDivisionType | HLConstant.PARA_DIVISION_COLUMN_DEF) : (m_bDivisionType & ~HLConstant.PARA_DIVISION_COLUMN_DEF));
			}
		}

		/// <summary>
		/// 이 문단이 <b>단 나누기</b>를 포함하고 있는 상태인지 여부를 알려준다.
		/// <b>단 나누기</b>를 포함하고 있으면 새로운 단이 시작된다.
		/// </summary>
		public bool IsNewColumn
		{
			get { return ((m_bDivisionType & HLConstant.PARA_DIVISION_COLUMN) == HLConstant.PARA_DIVISION_COLUMN); }
			internal set
			{
				m_bDivisionType = (byte)(value ? (m_bDivisionType | HLConstant.PARA_DIVISION_COLUMN) : (m_bDivisionType & ~HLConstant.PARA_DIVISION_COLUMN));
			}
		}

		#region property

		/// <summary>
		/// 현재 문단의 색인값을 알려준다.
		/// </summary>
		public int Index { get; internal set; }

		/// <summary>
		/// 이 문단의 ID 값을 알려준다.
		/// </summary>
		public UInt16 ParaShapeID { get { return m_wParaShapeID; } }

		/// <summary>
		/// 이 문단의 문단모양 객체를 가져온다.
		/// </summary>
		public ParaShape ParaShape { get { return m_refParaShape; } }

		/// <summary>
		/// 이 문단의 번호 객체를 알려준다.
		/// </summary>
		public Numbering Numbering { get { return m_refNumbering; } }

		/// <summary>
		/// 이 문단이 사용하는 번호의 단계를 가져온다.
		/// </summary>
		public Numbering.Stage NumberingStage { get { return m_refNumbering[(int)m_refParaShape.Stage]; } }

		/// <summary>
		/// 이 문단의 글머리표 객체를 가져온다.
		/// </summary>
		public Bullet Bullet { get { return m_refBullet; } }

		/// <summary>
		/// 이 문단의 문단머리 문자열을 알려준다. 
		/// </summary>
		public string ParaHead { get { return m_szHead; } internal set { m_szHead = value; } }

		/// <summary>
		/// 이 문단의 문단머리가 위첨자인지를 알려준다. 
		/// </summary>
		public bool IsParaHeadSuperscript { get { return m_isHeadSuperscript; } internal set { m_isHeadSuperscript = value; } }

		/// <summary>
		/// 이 문단의 문단머리가 유효하지 않음을 알려준다. 
		/// </summary>
		public bool IsParaHeadInvalid { get { return m_isHeadInvalid; } set { m_isHeadInvalid = value; } }

		/// <summary>
		/// 이 문단에 설정되어 있는 스타일 ID를 알려준다.
		/// </summary>
		public byte StyleID { get { return m_bStyleID; } }

		/// <summary>
		/// 이 문단이 사용하는 스타일 객체를 알려준다.
		/// </summary>
		public Style Style { get { return m_refStyle; } }

		/// <summary>
		/// 이 문단이 표현하는 단, 페이지, 구역 나누기 정보를 비트마스킹 값으로 알려준다.
		/// </summary>
		public byte DivisionType { get { return m_bDivisionType; } }

		/// <summary>
		/// 이 문단의 글자별 글자모양 정보를 알려준다.
		/// </summary>
		public ParaCharShape[] CharShapes { get { return m_lstCharShape; } }

		/// <summary>
		/// 이 문단이 포함하고 있는 줄별 배치 정보를 가져온다.
		/// </summary>
		public LineSegment[] LineSegments { get { return m_lstLineSeg; } }

		/// <summary>
		/// 이 문단이 포함하고 있는 컨트롤 리스트를 가져온다.
		/// </summary>
		public List<HLControl> Controls { get { return m_lstControl; } }

		/// <summary>
		/// 현재 문단의 내용이 없는 상태인지 여부를 알려준다.
		/// </summary>
		public bool IsEmpty { get { return m_pbText == null; } }

		/// <summary>
		/// 이전 문단
		/// </summary>
		public HLParagraph PreviousParagraph { get { return m_refPrev; } internal set { m_refPrev = value; } }

		/// <summary>
		/// 다음 문단
		/// </summary>
		public HLParagraph NextParagraph { get { return m_refNext; } internal set { m_refNext = value; } }

		/// <summary>
		/// 문단 텍스트 자료를 가져온다.
		/// </summary>
		internal byte[] Text { get { return m_pbText; } }

		/// <summary>
		/// 합쳐진 문단 개수
		/// 편집 가능한 모드에서는 이 문단이 합쳐진 경우 그 문단의 개수가 표시된다.
		/// 편집 가능한 모드가 아닌 경우, 또는 합쳐지지 않은 경우 0을 가진다.
		/// </summary>
		public int MergedParagraphCount
		{
			get { return m_nMergedParagraphCount; }
			set { m_nMergedParagraphCount = value; }
		}

		/// <summary>
		/// 이 문단의 주인이 되는 컨테이너 객체를 가져온다.
		/// </summary>
		public HLContainer Container { get { return m_refContainer; } set { m_refContainer = value; } }

		/// <summary>
		/// 이 문단이 속해 있는 문서 객체를 알려준다.
		/// </summary>
		public HLDocument Document { get { return m_refDocument; } }
		#endregion

		#region 구조체

		/// <summary>
		/// 문단의 범위에 대한 글자 모양을 표시하는 구조체이다.
		/// ID는 <see cref="str.DocInfo"/>에 존재하는 문자 모양 목록의 인덱스 번호를 가리킨다.
		/// </summary>
		public class ParaCharShape
		{
			/// <summary>
			/// 글자의 범위
			/// </summary>
			public Range Range;

			/// <summary>
			/// 글자모양의 ID
			/// </summary>
			public uint ID;

			/// <summary>
			/// 글자모양의 객체
			/// </summary>
			public CharShape Shape;

			/// <summary>
			/// 콘스트럭터
			/// </summary>
			/// <param name="_id">글자모양 ID</param>
			/// <param name="_range">범위</param>
			/// <param name="_charshape">글자모양객체</param>
			public ParaCharShape(uint _id, Range _range, CharShape _charshape)
			{
				ID = _id;
				Range = _range;
				Shape = _charshape;
			}

			/// <summary>
			/// 컨트롤문자를 조합하여 텍스트를 표현한다.
			/// </summary>
			/// <param name="para">이 문단</param>
			/// <returns>컨트롤문자를 조합하여 표시한 텍스트</returns>
			public string GetText(HLParagraph para)
			{
				// The last shape's end is uint.MaxValue, which the text methods clamp to the text
				// length.
				return para.GetTextWithControl(Range.Start, Range.End);
			}
		}

		#region struct RangeTag
		/// <summary>
		/// 문단의 범위 태그 구조체이다.
		/// </summary>
		public struct RangeTag
		{
			/// <summary>
			/// 태그 자료
			/// 상위8비트는 태그 번호를 하위24비트는 태그 종류에 따른 자료를 가진다.
			/// </summary>
			uint dwTag;

			/// <summary>
			/// 글자 범위
			/// [start, end]
			/// </summary>
			public Range	Range;

			/// <summary>
			/// 태그 번호
			/// </summary>
			public uint		Tag { get { return dwTag >> 24; } }

			/// <summary>
			/// 태그 자료
			/// </summary>
			public uint		Data { get { return dwTag & 0x00ffffff; } }

			/// <summary>
			/// Constructor. Range Tag를 생성한다.
			/// </summary>
			/// <param name="_tag">태그 자료</param>
			/// <param name="_range">글자 범위</param>
			public RangeTag(uint _tag, Range _range)
			{
				// dwTag packs the tag number in the top 8 bits and the data in the low 24.
				// Example: 0x02000010 gives Tag 2 and Data 0x10.
				dwTag = _tag;
				Range = _range;
			}
		}
		#endregion //struct RangeTag

		#region struct ControlInfo
		/// <summary>
		/// 문단의 컨트롤문자 위치 정보를 표시하는 구조체
		/// </summary>
		protected struct ControlInfo
		{
			/// <summary>
			/// 컨트롤이 1char가 아니고 여러 글자로 표현되는지 여부를 말한다.
			/// </summary>
			public bool IsExtend;
			/// <summary>
			/// 컨트롤의 아이디 문자열
			/// </summary>
			public string ID;
			/// <summary>
			/// 컨트롤의 묶여지는 문자 범위
			/// </summary>
			public Range Range;

			/// <summary>
			/// 콘스트럭터
			/// </summary>
			/// <param name="_isExtend">컨트롤이 여러 글자 컨트롤인지 여부</param>
			/// <param name="_szID">컨트롤의 아이디 문자열</param>
			/// <param name="_range">글자 범위</param>
			public ControlInfo(bool _isExtend, string _szID, Range _range)
			{
				IsExtend = _isExtend;
				ID = _szID;
				Range = _range;
			}
		}
		#endregion //struct ControlInfo
		#region struct CharOutput
		/// <summary>
		/// 문단의 범위에 대한 글자 모양을 표시하는 구조체이다.
		/// ID는 <see cref="str.DocInfo"/>에 존재하는 문자 모양 목록의 인덱스 번호를 가리킨다.
		/// </summary>
		public struct CharOutput
		{
			/// <summary>
			/// 글자
			/// </summary>
			public string Char;
			/// <summary>
			/// 글자 모양
			/// </summary>
			public ParaCharShape CharShape;
			/// <summary>
			/// 유효하지 않은 문자
			/// </summary>
			public bool IsInvalid;

			/// <summary>
			/// 콘스트럭터
			/// </summary>
			/// <param name="_char">글자</param>
			/// <param name="_charshape">글자 모양</param>
			/// <param name="_isInvalid">유효하지 않은 문자인지 여부</param>
			public CharOutput(string _char, ParaCharShape _charshape, bool _isInvalid)
			{
				Char = _char;
				CharShape = _charshape;
				IsInvalid = _isInvalid;
			}
		}
		#endregion
		#endregion struct CharOutput

		#region Constructor

		/// <summary>
		/// 레코드로부터 문단객체를 생성한다.
		/// </summary>
		/// <param name="_record">문단 레코드</param>
		internal HLParagraph(HLDocument _doc, HwpRecord _record)
		{
			// #1 해당 태그가 아니면 예외
			if (_record.ID != TagID.HWPTAG_PARA_HEADER)
				throw new HLInvalidTagException(TagID.HWPTAG_PARA_HEADER, _record.ID);

			m_refDocument = _doc;
			MemoryStream stream = new MemoryStream(_record.Data);
			BinaryReader br		= new BinaryReader(stream);

			// 사용하지 않는 헤더 값
			UInt32 unknown1		= br.ReadUInt16();
			UInt32 unknown2		= br.ReadUInt16();
			UInt32 unknown3		= br.ReadUInt32();
			// 문단 모양의 인덱스 값
			m_wParaShapeID		= br.ReadUInt16();

			m_refParaShape		= _doc.DocInfo.GetParaShape(m_wParaShapeID);
			switch (m_refParaShape.HeadType)
			{
				// 개요 문단
				case "개요 문단":
					// Outline paragraphs always use numbering 0. Numbering and bullets are looked
					// up through HLDocument.CurrentDocument, not _doc.
					Numbering num		= HLDocument.CurrentDocument.DocInfo.GetNumbering(0);
					int st				= (int)m_refParaShape.Stage;
					m_szHead			= HLConstant.GET_NUMBERING_HEAD(num, st) + " ";
					// The counter advances only after the head string is built. This paragraph
					// shows the current number, and the next paragraph at the same stage gets the
					// following one.
					num.IncreaseNumbering(st);
					m_refNumbering		= num;
					break;

				// 번호 문단
				case "번호 문단":
					Numbering num1		= HLDocument.CurrentDocument.DocInfo.GetNumbering(m_refParaShape.NumberingID);
					int st1				= (int)m_refParaShape.Stage;
					m_szHead			= HLConstant.GET_NUMBERING_HEAD(num1, st1) + " ";
					num1.IncreaseNumbering(st1);
					m_refNumbering		= num1;
					break;

				// 글머리표 문단
				case "글머리표 문단":
					Bullet bullet		= HLDocument.CurrentDocument.DocInfo.GetBullet(m_refParaShape.BulletID);
					m_szHead			= bullet.HeadCharacter.ToString() + " ";
					m_refBullet			= bullet;
					break;

				// Every other head type gets an empty head. m_isHeadInvalid is not changed here.
				default:
					m_szHead			= string.Empty;
					break;
			}

			// The record continues with the style byte, the division byte and three 16-bit counts,
			// in this order.
			m_bStyleID		= br.ReadByte();
			m_refStyle		= _doc.DocInfo.GetStyle(m_bStyleID);

			// flag(단, 페이지 나누기) 읽기
			m_bDivisionType	= br.ReadByte();

			// nCharShape는 문단 글자 모양의 개수를 나타낸다.
			UInt16 nCharShape = br.ReadUInt16();

			// nRangeTag는 범위 태그의 개수를 나타낸다.
			UInt16 nRangeTag = br.ReadUInt16();

			// nLineSeg는 줄 세그먼트의 개수를 나타낸다.
			UInt16 nLineSeg = br.ReadUInt16();

			br.Close();
			stream.Close();

			// Child records are taken in a fixed order: text, character shapes, line segments,
			// range tags. j tracks the position, and every child left after these is a control
			// record.
			int j = 0;		// 레코드 인덱스

			// 문단 텍스트를 저장한다.
			if (_record.GetChild(j).ID == TagID.HWPTAG_PARA_TEXT)
			{
				HwpRecord pr = _record.GetChild(j++);
				m_pbText = new byte[pr.Size];
				// Text is UTF-16, two bytes per character, and the invalid-character map has one
				// entry per character plus one. Example: 10 bytes give 5 characters and 6 map
				// entries.
				m_lstInvalidChar = new byte[(pr.Size / 2)+1];
				Array.Copy(pr.Data, this.m_pbText, pr.Data.Length);
			}

			// 문단 글자 모양 테이블
			if (nCharShape > 0)
			{
				m_lstCharShape	= new ParaCharShape[nCharShape];

				// PARA_CHAR_SHAPE 테이블을 얻어온다.
				HwpRecord psr	= _record.GetChild(j++);
				if (psr.ID != TagID.HWPTAG_PARA_CHAR_SHAPE)
					throw new HLInvalidTagException(TagID.HWPTAG_PARA_CHAR_SHAPE, psr.ID);

				stream			= new MemoryStream(psr.Data);
				br				= new BinaryReader(stream);

				uint [] lstId	= new uint[nCharShape];
				// The extra slot holds uint.MaxValue, so the last shape's range is open to the end
				// and each earlier shape ends where the next begins. Example: starts 0 and 5 give
				// [0,5) and [5, uint.MaxValue).
				uint [] lstSta	= new uint[nCharShape + 1];
				lstSta[nCharShape] = uint.MaxValue;

				// 텍스트의 글자 범위별 모양 정보를 구한다.
				for (int i = 0; i < nCharShape; i++)
				{
					// Each entry is 8 bytes: start position, then shape ID.
					lstSta[i]		= br.ReadUInt32();
					lstId[i]		= br.ReadUInt32();
				}
				for (int i = 0; i < nCharShape; i++)
					this.m_lstCharShape[i] = new ParaCharShape(lstId[i], new Range(lstSta[i], lstSta[i + 1]), HLDocument.CurrentDocument.DocInfo.GetCharShape((int)lstId[i]));

				// When IsCharStyle returns a positive value for the first shape's ID and the
				// paragraph's style ID is 0, that value becomes the style ID and the style is
				// looked up again.
				int charstyle	= _doc.DocInfo.IsCharStyle((ushort)m_lstCharShape[0].ID);
				if (charstyle > 0 && m_bStyleID == 0)
				{
					m_bStyleID	= (byte)charstyle;
					m_refStyle	= _doc.DocInfo.GetStyle(m_bStyleID);
				}

				br.Close();
				stream.Close();
			}

			// 문단 줄 세그먼트
			if (nLineSeg > 0)
			{
				m_lstLineSeg	= new LineSegment[nLineSeg];

				// #0 PARA_LINE_SEG 테이블을 얻어온다.
				HwpRecord psr	= _record.GetChild(j++);
				if (psr.ID != TagID.HWPTAG_PARA_LINE_SEG)
					throw new HLInvalidTagException(TagID.HWPTAG_PARA_LINE_SEG, psr.ID);

				MemoryStream _stream	= new MemoryStream(psr.Data);
				BinaryReader _br		= new BinaryReader(_stream);

				uint [] lstHor			= new uint[nLineSeg];		// horisontal start position
				uint [] lstVer			= new uint[nLineSeg];		// vertical start position
				uint [] lstHei			= new uint[nLineSeg];		// segment area height
				uint [] lstTex			= new uint[nLineSeg];		// text area height
				uint [] lstGap			= new uint[nLineSeg];		// gap between the segments
				uint [] lstBas			= new uint[nLineSeg];		// base line distance
				uint [] lstWid			= new uint[nLineSeg];		// column width
				// lstWal has one extra slot so that segment i can end where segment i + 1 starts.
				uint [] lstWal			= new uint[nLineSeg + 1];	// first character number in the segment
				uint [] lstFla			= new uint[nLineSeg + 1];	// flags

				// The closing value is m_pbText.Length, or 0 when there is no text.
				lstWal[nLineSeg]		= (uint)(m_pbText == null ? 0 : m_pbText.Length);

				// 줄별 문단정보 레코드 읽기
				for (uint i = 0; i < nLineSeg; i++)
				{
					// Fields are read in record order, which is not the order the arrays are
					// declared in: start character, vertical position, height, text height,
					// baseline, gap, horizontal position, width, flags. That is 36 bytes per
					// segment.
					lstWal[i]		= _br.ReadUInt32();
					lstVer[i]		= _br.ReadUInt32();
					lstHei[i]		= _br.ReadUInt32();
					lstTex[i]		= _br.ReadUInt32();
					lstBas[i]		= _br.ReadUInt32();
					lstGap[i]		= _br.ReadUInt32();
					lstHor[i]		= _br.ReadUInt32();
					lstWid[i]		= _br.ReadUInt32();
					lstFla[i]		= _br.ReadUInt32();
				}
				_br.Close();
				_stream.Close();

				for (uint i = 0; i < nLineSeg; i++)
				{
					m_lstLineSeg[i]		= new LineSegment(new Range(lstWal[i], lstWal[i + 1]), lstHor[i], lstVer[i], lstWid[i], lstHei[i], lstTex[i], lstBas[i], lstGap[i], lstFla[i]);
				}
			}
			else
			{
				// Without line segments, one segment covering [0, 65535) is created so Layout
				// still makes its per-line pass over the controls.
				m_lstLineSeg = new LineSegment[1];
				m_lstLineSeg[0] = new LineSegment(new Range(0, ushort.MaxValue), 0, 0, 0, 0, 0, 0, 0, 0);
			}

			// 글자별 범위 태그 정보
			if (nRangeTag > 0)
			{
				m_lstRangeTag			= new RangeTag[nRangeTag];

				// #0 PARA_RANGE_TAG 테이블을 읽어온다.
				HwpRecord psr			= _record.GetChild(j++);
				if (psr.ID != TagID.HWPTAG_PARA_RANGE_TAG)
					throw new HLInvalidTagException(TagID.HWPTAG_PARA_RANGE_TAG, psr.ID);

				stream					= new MemoryStream(psr.Data);
				br						= new BinaryReader(stream);

				// PARA_RANGE_TAG 정보 4*3 바이트
				/*	hwp_32	nStart;
				*	hwp_32	nEnd;
				*	hwp_32	nTag		: 상위8비트가 태그번호, 하위24비트가 자료 */
				for (uint i = 0; i < nRangeTag; i++)
				{
					// Each tag is 12 bytes: start, end, then the packed tag word.
					uint sta		= br.ReadUInt32();
					uint end		= br.ReadUInt32();
					uint tag		= br.ReadUInt32();
					this.m_lstRangeTag[i] = new RangeTag(tag, new Range(sta, end));
				}

				br.Close();
				stream.Close();
			}

			// Control positions are scanned first because the text and symbol arrays need one slot
			// per recorded control before Layout fills them.
			m_lstControlInfo	= GetControlInfoInText();
			m_lstControlText	= new string[m_lstControlInfo.Count];
			m_lstControlSymbol	= new string[m_lstControlInfo.Count];
			m_nControlIndex		= 0;

			for (int i = j; i < _record.Count; ++i)
			{
				m_queueControl.Enqueue(_record.GetChild(i));
				m_lstControlRecord.Add(_record.GetChild(i));
			}

			// Layout creates the controls, so it must follow the record collection above. Word
			// ranges depend only on the text.
			Layout();

			m_lstWordRange		= GetWordRange();
		}

		#endregion //Constructor

		/// <summary>
		/// 컨트롤문자 위치 정보 리스트에 포함된 컨트롤을 포함하는 레코드를 가져온다.
		/// </summary>
		/// <param name="_ctrl">컨트롤 ID 문자열</param>
		/// <returns>찾아낸 레코드, 실패 시 null 반환</returns>
		private HwpRecord FindControlInRecords(string _ctrl)
		{
			// Returns the first record in file order whose control ID matches.
			foreach (HwpRecord record in m_lstControlRecord)
			{
				if (HLControl.GetID(record) == _ctrl)
					return record;
			}

			return null;
		}

		/// <summary>
		/// 문단을 배출하기 위한 레이아웃을 계산한다.
		/// </summary>
		protected void Layout()
		{
			// 문단의 행정보 배치
			if (HasDivisionProcess())
			{
			}
			else
			{
			}

			#region 비우기
			// HasDivisionProcess has already run above for its side effects. It builds section and
			// column definitions, adds a section or page to the document, or moves to the next
			// column.
			if (m_lstLineSeg == null)
				return;

			// In each line, the objects it contains are placed first, lowest Priority value first,
			// and then its text.
			foreach (var line in m_lstLineSeg)
			{
				foreach (HLCtrlObject obj in GetControlsInLineForPriority(line.Range))
					LayoutObject(obj);

				// 텍스트 배치
				LayoutText(line);
			}
			#endregion
		}

		/// <summary>
		/// 이 문단이 리플로이아웃을 겪어야 할지 트리거링하는 함수.
		/// 이 문단이 <b>단 정의</b>, <b>쪽 나누기</b>, <b>단 나누기</b>가 포함된 문단일 경우
		/// 리플로우아웃을 겪는다. 각각 <see cref="IsNewSection"/>, <see cref="IsNewPage"/>, <see cref="IsNewColumn"/>가 true로 설정된다.
		/// </summary>
		/// <returns>이 문단이 리플로우아웃을 겪는지 여부.</returns>
		protected bool HasDivisionProcess()
		{
			bool result = false;

			// Each flag is checked separately. One paragraph can start a section, a page, a column
			// definition and a column at once, and every matching step runs in this order.
			if (IsNewSection)
			{
				HwpRecord rec = FindControlInRecords("secd");
				if (rec == null)
					throw new HLException("파일이 손상되어 불러올 수 없습니다.");

				HLCtrlSectionDefine secd = new HLCtrlSectionDefine(this, rec);

				// The record is removed so the per-line pass in GetControlsInLineForPriority
				// cannot dequeue it and build it a second time.
				m_lstControlRecord.Remove(rec);

				// The section definition takes the next text slot before any control in the lines
				// is created, because Layout calls this method ahead of its per-line loop.
				m_lstControlText[m_nControlIndex] = secd.ControlText();
				m_lstControlSymbol[m_nControlIndex] = secd.ToString();
				++m_nControlIndex;

				m_lstControl.Add(secd);
				m_refDocument.AddControl(secd);

				Document.AddNewSection(secd);

				result = true;
			}

			if (IsNewPage)
			{
				Document.AddNewPage();

				result = true;
			}

			if (IsNewColumnDefine)
			{
				HwpRecord rec = FindControlInRecords("cold");
				if (rec == null)
					throw new HLException("파일이 손상되어 불러올 수 없습니다.");

				HLCtrlColumnDefine cold = new HLCtrlColumnDefine(this, rec);

				// As with the section definition, removing the record keeps it out of the per-line
				// queue.
				m_lstControlRecord.Remove(rec);

				m_lstControlText[m_nControlIndex] = cold.ControlText();
				m_lstControlSymbol[m_nControlIndex] = cold.ToString();
				++m_nControlIndex;

				m_lstControl.Add(cold);
				m_refDocument.AddControl(cold);

				result = true;
			}

			if (IsNewColumn)
			{
				Document.NextColumn();

				result = true;
			}

			return result;
		}

		/// <summary>
		/// 이 줄에 포함된 컨트롤 오브젝트 중 배치 우선순위에 따라서 순차적으로 반환하는 열거자.
		/// </summary>
		/// <param name="range">컨트롤 오브젝트를 찾을 범위.</param>
		/// <returns>레인지에 포함된 <see cref="HLCtrlObject"/> 객체를 순차적으로 반환하는 열거자.</returns>
		protected IEnumerable<HLCtrlObject> GetControlsInLineForPriority(Range range)
		{
			// 이 줄에 속한 컨트롤 레코드 얻어오기
			var queue = new Queue<HwpRecord>();
			// This method is an iterator, so nothing in its body runs until the caller enumerates
			// the result. Only then are controls created, added to m_lstControl and given text
			// slots. Layout does that enumeration once per line segment.
			foreach (var rec0 in m_lstControlRecord)
				queue.Enqueue(rec0);

			// 이 줄에 속하는 컨트롤 오브젝트를 list에 모음
			List<HLCtrlObject> list = new List<HLCtrlObject>();
			int current = 0;
			foreach (var info in m_lstControlInfo)
			{
				// 구역 정의와 단 정의는 HasDivisionProcess()에서 이미 처리되었다.
				bool isDone = (info.ID == "secd" && IsNewSection) || (info.ID == "cold" && IsNewColumnDefine);

				// Control records are paired with control positions by order alone. Each extended
				// position that falls in this line and is not already handled takes the next record
				// from a queue rebuilt from the remaining records; a used record leaves
				// m_lstControlRecord so a later line does not take it again. A field end (code 4)
				// has no record of its own and takes only its text slot.
				if (range.Contains(info.Range) && !isDone && (!info.IsExtend || queue.Count > 0))
				{
					HwpRecord rec = info.IsExtend ? queue.Dequeue() : null;
					m_lstControlRecord.Remove(rec);
					HLControl ctrl = rec == null ? null : CreateControl(rec, current, m_lstControlInfo);
					if (ctrl != null)
					{
						m_lstControl.Add(ctrl);
						m_refDocument.AddControl(ctrl);

						m_lstControlText[m_nControlIndex] = ctrl.ControlText();
						m_lstControlSymbol[m_nControlIndex] = ctrl.ToString();

						if (ctrl is HLCtrlObject)
							list.Add(ctrl as HLCtrlObject);
					}
					// The slot index advances even when no control is built, so later "{n}"
					// placeholders keep their place in m_lstControlText.
					++m_nControlIndex;
				}

				++current;
			}

			// 리스트를 우선순위대로 정렬
			list.Sort(CompareControlPriority);

			// List.Sort is not stable, so objects with equal Priority may come out in any order.
			foreach (var elem in list)
				yield return elem;
		}

		/// <summary>
		/// 두 컨트롤 오브젝트의 우선순위를 비교하여 우선순위가 더 높으면 음수를 반환한다.
		/// </summary>
		/// <param name="lhs">좌측 항.</param>
		/// <param name="rhs">우측 항.</param>
		/// <returns>양 항의 우선순위에 따른 크기 비교 결과.</returns>
		protected static int CompareControlPriority(HLCtrlObject lhs, HLCtrlObject rhs)
		{
			// Lower Priority values sort first, and equal values compare as 0.
			if (lhs.Priority < rhs.Priority)
				return -1;
			else if (lhs.Priority == rhs.Priority)
				return 0;
			else
				return 1;
		}

		/// <summary>
		/// 컨트롤 오브젝트 하나를 배치한다.
		/// </summary>
		/// <param name="obj">처리할 오브젝트</param>
		protected void LayoutObject(HLCtrlObject obj)
		{
		}

		/// <summary>
		/// 줄 단위로 텍스트를 배치한다.
		/// </summary>
		/// <param name="text">처리할 라인 세그먼트 개체</param>
		protected void LayoutText(LineSegment text)
		{
		}

		/// <summary>
		/// 컨트롤 레코드로부터 컨트롤 객체를 생성한다.
		/// </summary>
		/// <param name="_ctrl">컨트롤 레코드</param>
		/// <param name="_current">_info에서 이 컨트롤 레코드 처리를 위해 굴러가는 포인터 정보</param>
		/// <param name="_info">이 문단의 컨트롤 문자 배치 정보 리스트</param>
		protected HLControl CreateControl(HwpRecord _ctrl, int _current, List<ControlInfo> _info)
		{
			// #1 컨트롤 아이디 보관
			string szCtrlID = HLControl.GetID(_ctrl);
			// A record without a control ID cannot be dispatched and is reported as a bad
			// CTRL_HEADER tag.
			if (string.IsNullOrEmpty(szCtrlID))
				throw new HLInvalidTagException(TagID.HWPTAG_CTRL_HEADER, _ctrl.ID);

			HLControl ctrl			= null;

			switch (szCtrlID)
			{
				// 구역 선언
				case "secd":
					ctrl = new HLCtrlSectionDefine(this, _ctrl);
					break;

				// 단 정의
				case "cold":
					ctrl = new HLCtrlColumnDefine(this, _ctrl);
					break;

				// 각주, 미주는 각주/미주 번호 배치에 위치 값을 필요로 한다.
				case "fn  ":
				case "en  ":
					HLCtrlNote note		= new HLCtrlNote(this, _ctrl);

					// The position names the last space-separated word before the note, or the
					// first word after it when that is blank. Example: "abc def" + note + "ghi"
					// gives "'def' 뒤"; a note at the start gives "'ghi' 앞".
					string[] prevstr	= GetTextOnly(0, _info[_current].Range.Start).Split(' ');
					string[] poststr	= GetTextOnly(_info[_current].Range.End, uint.MaxValue).Split(' ');
					string	 prework	= prevstr[prevstr.Length - 1];
					string	 postwork	= poststr[0];

					if (string.IsNullOrWhiteSpace(prework))
						note.Position	= "'" + postwork + "' 앞";
					else
						note.Position	= "'" + prework + "' 뒤" ;

					ctrl				= note;
					break;

				// 표
				case "tbl ":
					ctrl = new HLCtrlTable(this, _ctrl);
					break;

				// 수식
				case "eqed":
					ctrl = new HLCtrlObject(this, _ctrl);
					break;

                // 도형
                case "gso ":
                    ctrl = new HLCtrlShapeComponent(this, _ctrl);
                    break;

				// 자동번호
				case "atno":
					ctrl = new HLCtrlAutoNumber(this, _ctrl);
					break;

				// 새번호
				case "nwno":
					ctrl = new HLCtrlNewNumber(this, _ctrl);
					HLCtrlNewNumber newnumber = ctrl as HLCtrlNewNumber;
					switch (newnumber.NumberType)
					{
						// 쪽 번호
						case 0:
							// A new number of type 0 sets the current page's number as soon as the
							// control is built.
							m_refDocument.CurrentPage.PageNumber = newnumber.Number;
							break;
					}
					break;

				// 쪽 번호 감추기
				case "pgct":
					ctrl = new HLControl(this, _ctrl);
					break;

				// 머리말/꼬리말 감추기
				case "pghd":
					ctrl = new HLControl(this, _ctrl);
					break;
				
				// 쪽 번호 위치
				case "pgnp":
					ctrl	= new HLCtrlPageNumberPosition(this, _ctrl);
					break;

				// 머리말/꼬리말
				case "head":
				case "foot":
					ctrl	= new HLCtrlHeaderFooter(this, _ctrl);
					break;

				// 필드 시작
				case "%dte":
					ctrl = new HLCtrlFieldBegin(this, _ctrl);
					break;

				case "%ddt":
					ctrl	= new HLCtrlFieldBegin(this, _ctrl);
					break;

				case "%pat":
					ctrl	= new HLCtrlFieldBegin(this, _ctrl);
					break;

				case "%bmk":
					ctrl	= new HLCtrlFieldBegin(this, _ctrl);
					break;

				case "%mmg":
					ctrl	= new HLCtrlFieldBegin(this, _ctrl);
					break;

				case "%xrf":
					ctrl	= new HLCtrlFieldBegin(this, _ctrl);
					break;

				case "%fmu":
					HLCtrlFormula formula	= new HLCtrlFormula(this, _ctrl);
					int idx	= _info.FindIndex(_current + 1, _item => { return _item.ID == "\u0008fmu" || _item.ID == "%fmu"; });
					if (idx == -1)
						formula.Text	= GetTextOnly(_info[_current].Range.End, 65535);
					else
						formula.Text	= GetTextOnly(_info[_current].Range.End, _info[idx].Range.Start);
					ctrl	= formula;
					break;

				case "%clk":
					HLCtrlClick click	= new HLCtrlClick(this, _ctrl);
					string prevws		= GetTextOnly(0, _info[_current].Range.Start).Trim();
					string postws		= GetTextOnly(_info[_current].Range.End, uint.MaxValue).Trim();
					
					// The click text is the start of the following text, cut to the length of
					// click.Format.
					click.Text			= postws.Substring(0, Math.Min(postws.Length, click.Format.Length));

					// Keeps at most the tail of the preceding text. For lengths 20, 12 and 5, the
					// start index is 8, 4 and 0, leaving 12, 8 and 5 characters.
					prevws				= prevws.Substring(Math.Max(Math.Min(prevws.Length - 8, 8), 0));
					postws				= postws.Substring(0, Math.Min(postws.Length, 8));

					// The position is named after the preceding text, or after the following text
					// when nothing precedes the field.
					if(string.IsNullOrEmpty(prevws))
					{
						click.Position	= postws + " 앞" ;
					}
					else
					{
						click.Position  = prevws + " 뒤" ;
					}

					ctrl				= click;
					break;
				
				case "%smr":
					ctrl	= new HLCtrlFieldBegin(this, _ctrl);
					break;

				case "%usr":
					ctrl	= new HLCtrlFieldBegin(this, _ctrl);
					break;

				// 하이퍼링크
				case "%hlk":

					HLCtrlHyperlink link	= new HLCtrlHyperlink(this, _ctrl);
					// The search starts at _current itself and looks for an entry with ID "\0hlk".
					// The link text lies between this field and that entry, or runs to the
					// paragraph end when none is found.
					idx						= _info.FindIndex(_current, _item => { return _item.ID == "\0hlk"; });
					if(idx == -1)
						link.Text			= GetTextOnly(_info[_current].Range.End, uint.MaxValue);
					else	
						link.Text			= GetTextOnly(_info[_current].Range.End, _info[idx].Range.Start);
					ctrl					= link;
					break;

				// 책갈피
				case "bokm":
					HLCtrlAnchor anchor		= new HLCtrlAnchor(this, _ctrl);

					// The anchor's prefix and postfix are the single words touching the bookmark,
					// split on spaces only.
					prevstr					= GetTextOnly(0, _info[_current].Range.Start).Split(' ');
					poststr					= GetTextOnly(_info[_current].Range.End, uint.MaxValue).Split(' ');
					anchor.PrefixText		= prevstr[prevstr.Length - 1];
					anchor.PostfixText		= poststr[0];
					ctrl					= anchor;
					break;

				// 찾아보기 표식
				case "idxm":
					ctrl = new HLControl(this, _ctrl);
					break;

				// 글자 겹침
				case "tcps":
					ctrl = new HLControl(this, _ctrl);
					break;

				case "tdut":
					ctrl = new HLControl(this, _ctrl);
					break;

				case "tcmt":
					ctrl = new HLControl(this, _ctrl);
					break;

				// 기타 필드
				case "%unk":
				case "%sig":
				case "%%*d":
				case "%%*a":
				case "%%*C":
				case "%%*S":
				case "%%*T":
				case "%%*P":
				case "%%*L":
				case "%%*c":
				case "%%*h":
				case "%%*A":
				case "%%*i":
				case "%%*t":
				case "%%*r":
				case "%%*l":
				case "%%*n":
				case "%%*e":
				case "%spl":
				case "%%mr":
				case "%%me":
				case "%cpr":
					ctrl = new HLCtrlFieldBegin(this, _ctrl);
					break;
			}

			// Every created control gets context text: up to the last 16 characters before it and
			// up to the first 8 after it, each trimmed.
			if(ctrl != null)
			{
				string prec		= GetTextOnly(0, _info[_current].Range.Start).Trim();
				string posc		= GetTextOnly(_info[_current].Range.End, uint.MaxValue).Trim();

				prec			= prec.Substring(Math.Max(prec.Length - 16, 0)).Trim();
				posc			= posc.Substring(0, Math.Min(posc.Length, 8)).Trim();

				ctrl.PrefixText	= prec;
				ctrl.PostfixText= posc;
			}

			// IDs not listed above return null.
			return ctrl;
		}

		/// <summary>
		/// 아이디로 컨트롤 객체를 검색한다.
		/// </summary>
		/// <param name="_szCtrlID">검색할 컨트롤 객체의 아이디</param>
		/// <returns>찾아낸 <see cref="HLControl"/> 객체</returns>
		public List<HLControl> FindControl(string _szCtrlID)
		{
			return m_lstControl.FindAll(_ctrl => { return _ctrl.ID == _szCtrlID; });
		}

		/// <summary>
		/// 컨트롤 리스트 중 주어진 위치의 컨트롤을 반환한다.
		/// </summary>
		/// <param name="_index">컨트롤 리스트 중 i 번째(0~) 위치</param>
		/// <returns>찾아낸 컨트롤 객체</returns>
		public HLControl GetControl(int _index)
		{
			return m_lstControl[_index];
		}

		/// <summary>
		/// 주어진 범위 안에 있는 확장 컨트롤 문자의 개수를 센다.
		/// </summary>
		/// <param name="_start">문단 중 시작</param>
		/// <param name="_end">문단 중 끝</param>
		/// <returns>확장 컨트롤 문자의 개수</returns>
		private int GetControlCount(uint _start, uint _end)
		{
			int count			= 0;

			// Only extended controls (codes 1–3, 11–18 and 21–23) in [_start, _end) are counted.
			// Callers use the result as the first index into m_lstControl and into the "{n}"
			// placeholders for text starting at _start.
			for (int i = (int)_start; i < (long)_end; i++)
			{
				// Positions are characters, so the byte offset is twice the index.
				char one		= BitConverter.ToChar(m_pbText, 2 * i);
				if (one > 31)
				{
					continue;
				}

				string sz		= string.Empty;
				switch ((int)one)
				{
					// 다음 문자가 표현됨
					case 0:			//
					case 10:		//
					case 13:		// 문단 끝
					case 24:		// 하이픈
					case 25:		// 예약됨
					case 26:		// 예약됨
					case 27:		// 예약됨
					case 28:		// 예약됨
					case 29:		// 예약됨
					case 30:		// 묶음 빈칸
					case 31:		// 고정폭 빈칸
						// Counting stops at the paragraph end mark, code 13.
						if (ProcessCharCtrl(one, out sz))
							return count;
						break;

					// 다음 8 WORD를 차지하는 확장 컨트롤
					case 1:			// 예약됨
					case 2:			// 구역, 단 정의
					case 3:			// 필드 시작
					case 11:		// 그리기 개체/표
					case 12:		// 예약됨
					case 14:		//
					case 15:		// 숨은 설명
					case 16:		// 머리말/꼬리말
					case 17:		// 각주/미주
					case 18:		// 자동번호
					case 21:		// 페이지 컨트롤
					case 22:		// 책갈피 혹은 찾아보기 표식
					case 23:		// 하이퍼링크
						++count;
						// A control code and the 7 words after it form one 8-word unit. Adding 7
						// here plus the loop increment skips all 8.
						i			+= 7;
						break;

					// 다음 8 WORD를 차지하는 인라인 컨트롤
					case '\x0004':	// 예약됨
					case '\x0009':	// 탭
					case 5:			// 글자 겹침
					case 6:			//
					case 7:			//
					case 8:			// 표/수식
					case 19:		// 변경 추적
					case 20:		// 숨은 제목 차례
						i			+= 7;
						break;
				}
			}

			return count;
		}

		/// <summary>
		/// 레인지 값을 통해 그 사이에 포함되어 있는 컨트롤 리스트를 가져온다.
		/// </summary>
		/// <param name="_range">글자 범위</param>
		/// <returns>그 글자사이에 포함되어 있는 컨트롤 리스트</returns>
		public List<HLControl> GetControl(Range _range)
		{
			// 문단의 텍스트가 없으면 리턴
			List<HLControl> lstCtrl	= new List<HLControl>();
			if(m_pbText == null)
				return lstCtrl;

			uint dwStart		= _range.Start;
			uint dwEnd			= _range.End;

			// The end is clamped to the character count, and an empty or reversed range returns an
			// empty list.
			if((long)dwEnd >= m_pbText.Length / 2)
				dwEnd			= (uint)(m_pbText.Length / 2);

			if(dwStart >= dwEnd)
				return lstCtrl;

			// Controls before the range are counted first so m_lstControl is read from the right
			// index.
			int nCtrl			= this.GetControlCount(0, dwStart);

			for (int i = (int)dwStart; i < dwEnd; i++)
			{
				char one	= BitConverter.ToChar(m_pbText, 2 * i);
				if (one > 31)
				{
					continue;
				}

				// 문단 텍스트 중 0 ~ 31 사이의 값이 텍스트로 나타난 표현 문자열
				string sz		= string.Empty;
				switch ((int)one)
				{
					// 다음 문자가 표현됨
					case 0:			//
					case 10:		//
					case 13:		// 문단 끝
					case 24:		// 하이픈
					case 25:		// 예약됨
					case 26:		// 예약됨
					case 27:		// 예약됨
					case 28:		// 예약됨
					case 29:		// 예약됨
					case 30:		// 묶음 빈칸
					case 31:		// 고정폭 빈칸
						if (ProcessCharCtrl(one, out sz)) return lstCtrl;
						break;

					// 다음 8 WORD를 차지하는 확장 컨트롤
					case 1:			// 예약됨
					case 2:			// 구역, 단 정의
					case 3:			// 필드 시작
					case 11:		// 그리기 개체/표
					case 12:		// 예약됨
					case 14:		//
					case 15:		// 숨은 설명
					case 16:		// 머리말/꼬리말
					case 17:		// 각주/미주
					case 18:		// 자동번호
					case 21:		// 페이지 컨트롤
					case 22:		// 책갈피 혹은 찾아보기 표식
					case 23:		// 하이퍼링크
						Control.HLControl ctrl = m_lstControl[nCtrl++];
						lstCtrl.Add(ctrl);
						i			+= 7;
						break;

					// 다음 8 WORD(다음 문자 내용)
					case '\x0004':	//			// 예약됨
						i				+= 7;
						break;



					// 다음 8 WORD(탭 정보 - 다음 문자 내용 참고)
					case '\x0009':	//			// 탭
						i				+= 7;
						break;



					// 다음 8 WORD를 차지하는 인라인 컨트롤
					case 5:			//			// 글자 겹침
					case 6:			//
					case 7:			//
					case 8:			//			// 표/수식
					case 19:		//			// 변경 추적
					case 20:		//			// 숨은 제목 차례
						i				+= 7;
						break;

					default:
						break;
				}
			}

			return lstCtrl;
		}

		/// <summary>
		/// CR(0x0d)까지 텍스트 문자열만을 출력한다. 이는 서식이 제외된 문자열이다.
		/// </summary>
		/// <returns>CR(0x0d)까지의 문자열만을 반환한다.</returns>
		public string GetTextOnly()
		{
			return this.GetTextOnly(0, uint.MaxValue);
		}

		/// <summary>
		/// 문단 텍스트로부터 주어진 위치에 글자만을 가져온다.
		/// [_dwStart, _dwEnd] 범위의 글자를 가져오려면 (_dwStart, _dwEnd + 1) 범위를 인자로 넘겨줘야 한다.
		/// </summary>
		/// <param name="_dwStart">문단 중 시작</param>
		/// <param name="_dwEnd">문단 중 끝</param>
		/// <returns>서식이 제외된 문자열</returns>
		public string GetTextOnly(uint _dwStart, uint _dwEnd)
		{
			// 문단의 텍스트가 없으면 리턴
			if (m_pbText == null)
				return string.Empty;

			// _dwEnd가 끝보다 클 경우 끝으로 보정
			if((long)_dwEnd >= m_pbText.Length/2)
				_dwEnd = (uint)(m_pbText.Length/2);

			if(_dwStart >= _dwEnd)
				return string.Empty;

			StringBuilder retval= new StringBuilder(m_pbText.Length / 2);
			string sz			= string.Empty;
			for (int i = (int)_dwStart; i < _dwEnd; i++)
			{
				char one		= BitConverter.ToChar(m_pbText, 2 * i);
				if (one > 31)
				{
					retval.Append(one);
					continue;
				}

				// 문단 텍스트 중 0 ~ 31 사이의 값이 텍스트로 나타난 표현 문자열
				switch ((int)one)
				{
					// 다음 문자가 표현됨
					case 0:			//
					case 10:		//
					case 13:		// 문단 끝
					case 24:		// 하이픈
					case 25:		// 예약됨
					case 26:		// 예약됨
					case 27:		// 예약됨
					case 28:		// 예약됨
					case 29:		// 예약됨
					case 30:		// 묶음 빈칸
					case 31:		// 고정폭 빈칸
						if (ProcessCharCtrl(one, out sz))
							return retval.ToString();
						retval.Append(sz);
						break;
					
					// 다음 8 WORD를 차지하는 확장 컨트롤
					case 1:			// 예약됨
					case 2:			// 구역, 단 정의
					case 3:			// 필드 시작
					case 11:		// 그리기 개체/표
					case 12:		// 예약됨
					case 14:		//
					case 15:		// 숨은 설명
					case 16:		// 머리말/꼬리말
					case 17:		// 각주/미주
					case 18:		// 자동번호
					case 21:		// 페이지 컨트롤
					case 22:		// 책갈피 혹은 찾아보기 표식
					case 23:		// 하이퍼링크
						// 무시하면 됨..
						i			+= 7;
						break;

					// 다음 8 WORD(탭 정보 - 다음 문자 내용 참고)
					case '\x0009':	//			// 탭
						// A tab's 8-word unit becomes one tab character.
						retval.Append("\t");
						i			+= 7;
						break;

					// 다음 8 WORD(다음 문자 내용)
					case '\x0004':	//			// 예약됨
						i			+= 7;
						break;

					// 다음 8 WORD를 차지하는 인라인 컨트롤
					case 5:			//			// 글자 겹침
					case 6:			//
					case 7:			//
					case 8:			//			// 표/수식
					case 19:		//			// 변경 추적
					case 20:		//			// 숨은 제목 차례
						i			+= 7;
						break;
				}
			}

			// return
			return retval.ToString();
		}

		/// <summary>
		/// 컨트롤문자를 조합하여 텍스트를 표시한다.
		/// </summary>
		/// <returns>컨트롤문자를 조합해 나타낸 텍스트</returns>
		public string GetTextWithControl()
		{
			return GetTextWithControl(0, uint.MaxValue);
		}

		/// <summary>
		/// 주어진 문단 텍스트 범위의 컨트롤문자를 조합하여 텍스트를 표시한다.
		/// </summary>
		/// <param name="_dwStart">문단 중 시작</param>
		/// <param name="_dwEnd">문단 중 끝</param>
		public string GetTextWithControl(uint _dwStart, uint _dwEnd)
		{
			StringBuilder sb	= new StringBuilder(GetTextWithFormat(_dwStart, _dwEnd));

			// Each "{i}" is replaced literally. "{1}" cannot match inside "{10}" because its
			// closing brace must follow the digit directly.
			for(int i = 0; i < m_lstControlText.Length; ++i)
				sb.Replace("{" + i + "}", m_lstControlText[i]);

			return sb.ToString();
		}

		/// <summary>
		/// 컨트롤 문자 심볼을 조합하여 텍스트를 표시한다.
		/// </summary>
		/// <returns>컨트롤문자 심볼을 조합한 텍스트</returns>
		public string GetTextWithControlSymbol()
		{
			return GetTextWithControlSymbol(0, uint.MaxValue);
		}

		/// <summary>
		/// 주어진 문단 텍스트 범위의 컨트롤문자 심볼을 조합하여 텍스트를 표시한다.
		/// </summary>
		/// <param name="_dwStart">문단 중 시작</param>
		/// <param name="_dwEnd">문단 중 끝</param>
		public string GetTextWithControlSymbol(uint _dwStart, uint _dwEnd)
		{
			StringBuilder sb	= new StringBuilder(GetTextWithFormat(_dwStart, _dwEnd));

			// Each "{n}" is replaced literally with m_lstControlSymbol[n], as in GetTextWithControl,
			// so braces in the text itself stay as they are.
			for(int i = 0; i < m_lstControlSymbol.Length; ++i)
				sb.Replace("{" + i + "}", m_lstControlSymbol[i]);

			return sb.ToString();
		}

		/// <summary>
		/// 텍스트와 컨트롤 문자 자리 서식({n})이 포함된 문자열을 표시한다.
		/// </summary>
		/// <param name="_dwStart">문단 중 시작</param>
		/// <param name="_dwEnd">문단 중 끝</param>
		public string GetTextWithFormat(uint _dwStart, uint _dwEnd)
		{
			// 문단의 텍스트가 없으면 리턴
			if (m_pbText == null)
				return string.Empty;

			// _dwEnd가 끝보다 클 경우 끝으로 보정
			if((long)_dwEnd >= m_pbText.Length/2)
				_dwEnd							= (uint)(m_pbText.Length/2);

			if(_dwStart >= _dwEnd)
				return string.Empty;

			string retval	= string.Empty;
			string sz		= string.Empty;

			// 콘트롤 개수 구하기
			int nCtrl		= GetControlCount(0, _dwStart);

			// Placeholder numbers start at the count of extended controls before _dwStart, so a
			// partial range uses the same "{n}" indices as the whole paragraph.
			for (int i = (int)_dwStart; i < (long)_dwEnd; i++)
			{
				char one		= BitConverter.ToChar(m_pbText, 2 * i);
				if (one > 31)
				{
					retval			+= one;
					continue;
				}

				// 문단 텍스트 중 0 ~ 31 사이의 값이 텍스트로 나타난 표현 문자열
				switch ((int)one)
				{
					// 다음 문자가 표현됨
					case 0:			//
					case 10:		//
					case 13:		// 문단 끝
					case 24:		// 하이픈
					case 25:		// 예약됨
					case 26:		// 예약됨
					case 27:		// 예약됨
					case 28:		// 예약됨
					case 29:		// 예약됨
					case 30:		// 묶음 빈칸
					case 31:		// 고정폭 빈칸
						if (ProcessCharCtrl(one, out sz)) return retval;
						retval			+= sz;
						break;
					
					// 다음 8 WORD를 차지하는 확장 컨트롤
					case 1:			// 예약됨
					case 2:			// 구역, 단 정의
					case 3:			// 필드 시작
					case 11:		// 그리기 개체/표
					case 12:		// 예약됨
					case 14:		//
					case 15:		// 숨은 설명
					case 16:		// 머리말/꼬리말
					case 17:		// 각주/미주
					case 18:		// 자동번호
					case 21:		// 페이지 컨트롤
					case 22:		// 책갈피 혹은 찾아보기 표식
					case 23:		// 하이퍼링크
						// 나중에 삽입되는 컨트롤 자리에 대한 정보를 남겨줘야 함.
						retval			+= "{" + nCtrl++ + "}";
						i				+= 7;
						break;

					// 다음 8 WORD(탭 정보 - 다음 문자 내용 참고)
					case '\x0009':	//			// 탭
						retval			+= '\x0009';
						i				+= 7;
						break;

					// 다음 8 WORD(다음 문자 내용)
					case '\x0004':	//			// 예약됨
						// 나중에 삽입되는 컨트롤 자리에 대한 정보를 남겨줘야 함.
						retval			+= "{" + nCtrl++ + "}";
						i				+= 7;
						break;

					// 다음 8 WORD를 차지하는 인라인 컨트롤
					case 5:			//			// 글자 겹침
					case 6:			//
					case 7:			//
					case 8:			//			// 표/수식
					case 19:		//			// 변경 추적
					case 20:		//			// 숨은 제목 차례
						i				+= 7;
						break;

					default:
						break;
				}
			}

			// return
			return retval;
		}

		/// <summary>
		/// 컨트롤 문자를 가져온다.
		/// </summary>
		/// <param name="_ctrl">컨트롤 문자(unicode)</param>
		/// <param name="_szText">컨트롤 문자 대응 텍스트 반환 인자</param>
		/// <returns>true : 문단 끝, false : 문자읽기 계속</returns>
		private bool ProcessCharCtrl(ushort _ctrl, out string _szText)
		{
			_szText			= string.Empty;

			// Only code 13 ends the paragraph. Code 10 becomes a newline, 24 a hyphen, and every
			// other code here gives an empty string.
			switch (_ctrl)
			{
				case '\n':
					_szText	= "\n";
					break;

				case '\x000d':	// 문단 끝
					return true;

				case '\x0018':
					_szText = "-";
					break;

				case '\x001e':	// 묶음 빈칸
				case '\x001f':	// 고정폭 빈칸
				default:
					break;
			}
			return false;
		}

		/// <summary>
		/// 문단 텍스트 개체를 탐색하여 컨트롤 문자 중 확장형 컨트롤 문자와 인라인 컨트롤 문자의 정보를 토대로
		/// 컨트롤 문자 위치 정보를 작성한다. 각 위치 정보에는 해당 컨트롤 문자가 확장형인지, 인라인인지
		/// 판별할 수 있는 정보와 컨트롤 문자 ID, 그리고 컨트롤 문자가 텍스트에서 차지하는 범위가
		/// 포함된다.
		/// </summary>
		/// <returns>컨트롤 문자 위치 정보의 리스트</returns>
		private List<ControlInfo> GetControlInfoInText()
		{
			if(m_pbText == null)
				return new List<ControlInfo>();

			int nStart			= 0;
			int nEnd			= m_pbText.Length / 2;

			List<ControlInfo> infos
								= new List<ControlInfo>();
			string sz			= string.Empty;

			for (int i = nStart; i < nEnd; i++)
			{
				char one		= BitConverter.ToChar(m_pbText, 2 * i);
				if (one > 31)
				{
					continue;
				}

				switch ((int)one)
				{
					// 다음 문자가 표현됨
					case 0:			//
					case 10:		//
					case 13:		// 문단 끝
					case 24:		// 하이픈
					case 25:		// 예약됨
					case 26:		// 예약됨
					case 27:		// 예약됨
					case 28:		// 예약됨
					case 29:		// 예약됨
					case 30:		// 묶음 빈칸
					case 31:		// 고정폭 빈칸
						if (ProcessCharCtrl(one, out sz))
							return infos;
						break;
					
					// 다음 8 WORD를 차지하는 확장 컨트롤
					case 1:			// 예약됨
					case 2:			// 구역, 단 정의
					case 3:			// 필드 시작
					case 11:		// 그리기 개체/표
					case 12:		// 예약됨
					case 14:		//
					case 15:		// 숨은 설명
					case 16:		// 머리말/꼬리말
					case 17:		// 각주/미주
					case 18:		// 자동번호
					case 21:		// 페이지 컨트롤
					case 22:		// 책갈피 혹은 찾아보기 표식
					case 23:		// 하이퍼링크
						// The control ID is the 32-bit value in the two words right after the
						// code. The range covers the whole 8-word unit, so a code at 3 gives [3,
						// 11).
						infos.Add(new ControlInfo(true, HLControl.GetID(BitConverter.ToUInt32(m_pbText, 2 * (i + 1))), new Range((uint)i, (uint)i + 8)));
						i			+= 7;
						break;

					// 다음 8 WORD
					case '\x0004':	//			// 예약됨
						// Code 4 is recorded the same way but with IsExtend false.
						infos.Add(new ControlInfo(false, HLControl.GetID(BitConverter.ToUInt32(m_pbText, 2 * (i + 1))), new Range((uint)i, (uint)i + 8)));
						i			+= 7;
						break;

					// 다음 8 WORD를 차지하는 인라인 컨트롤
					case 5:			//			// 글자 겹침
					case 6:			//
					case 7:			//
					case 8:			//			// 표/수식
					case 9:			// 탭
					case 19:		//			// 변경 추적
					case 20:		//			// 숨은 제목 차례
						i			+= 7;
						break;
				}
			}

			return infos;
		}

		/// <summary>
		/// 인자로 넘어온 텍스트가 이 문단 내에 존재하는 하이퍼링크 텍스트인지 판별한다.
		/// </summary>
		/// <param name="text">확인할 하이퍼링크 텍스트</param>
		/// <returns>주어진 텍스트가 하이퍼링크인지 여부</returns>
		public bool IsHyperlinkText(string text)
		{
			foreach (HLControl ctrl in m_lstControl)
			{
				if (!(ctrl is HLCtrlHyperlink))
					continue;

				HLCtrlHyperlink link = ctrl as HLCtrlHyperlink;

				if (link.Text == text)
					return true;
			}

			return false;
		}

		/// <summary>
		/// 기본적인 단어 단위로 텍스트를 구분하는 범위목록을 얻어온다.
		/// 무효화된 단어 분리를 위해 사용된다.
		/// 공백으로 단어를 구분한다.
		/// </summary>
		/// <returns>단어 단위로 구별된 범위 목록</returns>
		public Range[] GetWordRange()
		{
			// 리스트
			List<Range> lstRange	= new List<Range>();

			// 문단의 텍스트가 없으면 리턴
			if (m_pbText == null)
				return null;

			string strWord		= string.Empty;
			string sz			= string.Empty;

			uint dwStart		= 0;
			uint dwEnd			= (uint)(m_pbText.Length/2);

			uint dwStartOf		= 0;
			// Each space gets its own one-character range, and the word before it gets one if it
			// is non-empty. Example: "ab cd" followed by the end mark gives [0,2), [2,3), [3,5).
			for (uint i = dwStart; i < dwEnd; i++)
			{
				char one		= BitConverter.ToChar(m_pbText, 2 * (int)i);
				// 공백 체크
				if (one > 31)
				{
					// 공백일때 범위를 나눔
					if (one == ' ')
					{
						// 공백 전에 지금까지 들어있던 문자열에 대한 범위
						if(dwStartOf != i)
							lstRange.Add(new Range(dwStartOf, i));
						// 공백에 대한 범위
						lstRange.Add(new Range(i, i + 1));
						dwStartOf	= i + 1;
					}
					continue;
				}

				// 문단 텍스트 중 0 ~ 31 사이의 값이 텍스트로 나타난 표현 문자열
				switch ((int)one)
				{
					// 다음 문자가 표현됨
					case 0:			//
					case 10:		//
					case 13:		// 문단 끝
					case 24:		// 하이픈
					case 25:		// 예약됨
					case 26:		// 예약됨
					case 27:		// 예약됨
					case 28:		// 예약됨
					case 29:		// 예약됨
					case 30:		// 묶음 빈칸
					case 31:		// 고정폭 빈칸
						if(one == 24)
							Console.WriteLine("Hypen!!");
						// At the paragraph end mark, the pending word is closed.
						if (ProcessCharCtrl(one, out sz))
						{
							// 현재까지 들어있던 문자열에 대한 범위
							if(dwStartOf != i)
								lstRange.Add(new Range(dwStartOf, i));
						}
						if (sz == "\n")
						{
							// 현재까지 들어있던 문자열에 대한 범위
							if (dwStartOf != i)
								lstRange.Add(new Range(dwStartOf, i));
							// 캐리지 리턴에 대한 범위
							lstRange.Add(new Range(i, i + 1));
							dwStartOf	= i + 1;
						}
						break;
					
					// 다음 8 WORD를 차지하는 확장 컨트롤
					case 1:			// 예약됨
					case 2:			// 구역, 단 정의
					case 3:			// 필드 시작
					case 11:		// 그리기 개체/표
					case 12:		// 예약됨
					case 14:		//
					case 15:		// 숨은 설명
					case 16:		// 머리말/꼬리말
					case 17:		// 각주/미주
					case 18:		// 자동번호
					case 21:		// 페이지 컨트롤
					case 22:		// 책갈피 혹은 찾아보기 표식
					case 23:		// 하이퍼링크
						// 무시하면 됨..
						i			+= 7;
						break;

					// 다음 8 WORD(탭 정보 - 다음 문자 내용 참고)
					case '\x0009':	//			// 탭
						strWord		+= "\t";
						i			+= 7;
						break;

					// 다음 8 WORD(다음 문자 내용)
					case '\x0004':	//			// 예약됨
						i			+= 7;
						break;

					// 다음 8 WORD를 차지하는 인라인 컨트롤
					case 5:			//			// 글자 겹침
					case 6:			//
					case 7:			//
					case 8:			//			// 표/수식
					case 19:		//			// 변경 추적
					case 20:		//			// 숨은 제목 차례
						i			+= 7;
						break;
				}
			}
			// return
			return lstRange.ToArray();
		}

		/// <summary>
		/// 주어진 범위의 단어 분리 범위 목록을 돌려준다.
		/// 무효화된 단어 분리를 위해 사용된다.
		/// 특정 범위를 공백으로 단어를 구분한다.
		/// </summary>
		/// <param name="_dwStart">시작 위치</param>
		/// <param name="_dwEnd">끝 위치</param>
		/// <param name="_isSepRemove">구분기호는 지울 것인지</param>
		/// <returns>단어 단위로 구별된 범위 목록</returns>
		public Range[] GetWordRange(uint _dwStart, uint _dwEnd, bool _isSepRemove = false)
		{
			// 리스트
			List<Range> lstRange	= new List<Range>();

			// 문단의 텍스트가 없으면 리턴
			if (m_pbText == null)
				return null;

			string strWord		= string.Empty;
			string sz			= string.Empty;

			uint dwStart		= _dwStart;
			uint dwEnd			= _dwEnd;

			// Ranges start at _dwStart. With _isSepRemove, spaces produce no range of their own.
			uint dwStartOf		= _dwStart;
			for (uint i = dwStart; i < dwEnd; i++)
			{
				char one		= BitConverter.ToChar(m_pbText, 2 * (int)i);
				// 공백 체크
				if (one > 31)
				{
					// 공백일때 범위를 나눔
					if (one == ' ')
					{
						// 공백 전에 지금까지 들어있던 문자열에 대한 범위
						if(dwStartOf != i)
							lstRange.Add(new Range(dwStartOf, i));
						// 공백에 대한 범위
						if(!_isSepRemove)
							lstRange.Add(new Range(i, i + 1));

						dwStartOf	= i + 1;
					}
					continue;
				}

				// 문단 텍스트 중 0 ~ 31 사이의 값이 텍스트로 나타난 표현 문자열
				switch ((int)one)
				{
					// 다음 문자가 표현됨
					case 0:			//
					case 10:		//
					case 13:		// 문단 끝
					case 24:		// 하이픈
					case 25:		// 예약됨
					case 26:		// 예약됨
					case 27:		// 예약됨
					case 28:		// 예약됨
					case 29:		// 예약됨
					case 30:		// 묶음 빈칸
					case 31:		// 고정폭 빈칸
						if (ProcessCharCtrl(one, out sz))
						{
							// 현재까지 들어있던 문자열에 대한 범위
							if(dwStartOf != i)
								lstRange.Add(new Range(dwStartOf, i));
						}
						if (sz == "\n")
						{
							// 현재까지 들어있던 문자열에 대한 범위
							if (dwStartOf != i)
								lstRange.Add(new Range(dwStartOf, i));
							// 캐리지 리턴에 대한 범위
							if(!_isSepRemove)
								lstRange.Add(new Range(i, i + 1));

							dwStartOf	= i + 1;
						}
						break;
					
					// 다음 8 WORD를 차지하는 확장 컨트롤
					case 1:			// 예약됨
					case 2:			// 구역, 단 정의
					case 3:			// 필드 시작
					case 11:		// 그리기 개체/표
					case 12:		// 예약됨
					case 14:		//
					case 15:		// 숨은 설명
					case 16:		// 머리말/꼬리말
					case 17:		// 각주/미주
					case 18:		// 자동번호
					case 21:		// 페이지 컨트롤
					case 22:		// 책갈피 혹은 찾아보기 표식
					case 23:		// 하이퍼링크
						// 무시하면 됨..
						i			+= 7;
						break;

					// 다음 8 WORD(탭 정보 - 다음 문자 내용 참고)
					case '\x0009':	//			// 탭
						strWord		+= "\t";
						i			+= 7;
						break;

					// 다음 8 WORD(다음 문자 내용)
					case '\x0004':	//			// 예약됨
						i			+= 7;
						break;

					// 다음 8 WORD를 차지하는 인라인 컨트롤
					case 5:			//			// 글자 겹침
					case 6:			//
					case 7:			//
					case 8:			//			// 표/수식
					case 19:		//			// 변경 추적
					case 20:		//			// 숨은 제목 차례
						i			+= 7;
						break;
				}
			}
			// return
			return lstRange.ToArray();
		}

		/// <summary>
		/// 유효하지 않은 문자 정보를 가져온다.
		/// </summary>
		/// <param name="_dwStart">정보 시작 포인터</param>
		/// <param name="_dwEnd">정보 끝 포인터</param>
		/// <returns>유효하지않은정보 배열</returns>
		private byte[] GetInvalidChar(uint _dwStart, uint _dwEnd)
		{
			if (m_lstInvalidChar == null)
				return null;

			// _dwEnd가 배열의 길이보다 클 경우 보정
			if((long)_dwEnd >= m_lstInvalidChar.Length)
				_dwEnd							= (uint)m_lstInvalidChar.Length;

			if(_dwStart >= _dwEnd)
				return null;

			// 반환값 선언
			byte[] retval						= new byte[_dwEnd - _dwStart];
			Array.Copy(m_lstInvalidChar, _dwStart, retval, 0, _dwEnd - _dwStart);

			// return
			return retval;
		}

		/// <summary>
		/// 지정된 단어를 유효하지 않은 단어로 표시한다.
		/// </summary>
		/// <param name="_wordIndex">단어 단위 구분된 레인지 배열 인덱스</param>
		public void SetInvalidWord(int _wordIndex)
		{
			if (m_lstWordRange == null)
				return;

			if (_wordIndex < 0 || m_lstWordRange.Length <= _wordIndex)
				return;

			// Word indices refer to the ranges from the parameterless GetWordRange, stored at
			// construction. Their positions are characters, matching m_lstInvalidChar.
			for (uint i = m_lstWordRange[_wordIndex].Start; i < m_lstWordRange[_wordIndex].End; i++)
				m_lstInvalidChar[i]		= InvalidChar;
		}

		/// <summary>
		/// 지정된 단어를 유효한 단어로 표시한다.
		/// </summary>
		/// <param name="_wordIndex">단어 단위 구분된 레인지 배열 인덱스</param>
		public void SetValidWord(int _wordIndex)
		{
			if (m_lstWordRange == null)
				return;

			if (_wordIndex < 0 || m_lstWordRange.Length <= _wordIndex)
				return;

			for (uint i = m_lstWordRange[_wordIndex].Start; i < m_lstWordRange[_wordIndex].End; i++)
				m_lstInvalidChar[i]		= ValidChar;
		}

		/// <summary>
		/// 문단의 텍스트 Char 리스트
		/// </summary>
		/// <param name="_line">줄 정보</param>
		/// <returns>Char 리스트</returns>
		public List<CharOutput> GetCharRange(Range _line)
		{
			// 리스트
			List<CharOutput> retval	= new List<CharOutput>();

			// 문단의 텍스트가 없으면 리턴
			if (m_pbText == null)
				return null;

			string strWord		= string.Empty;
			string sz			= string.Empty;

			uint dwStart		= _line.Start;
			uint dwEnd			= _line.End;

			if((long)dwEnd >= m_pbText.Length/2)
				dwEnd			= (uint)(m_pbText.Length/2);

			int nCharShapeNow	= 0;

			// Picks the first shape whose end is at or past the line start, taking shapes to be in
			// ascending order.
			for (int i = 0; i < m_lstCharShape.Length; ++i)
			{
				if ((long)m_lstCharShape[i].Range.End >= dwStart)
				{
					nCharShapeNow = i;
					break;
				}
			}

			// The control index is counted from the paragraph start so that notes and automatic
			// numbers take their own control from m_lstControl.
			int nCtrlNow		= this.GetControlCount(0, dwStart);
			for (uint i = dwStart; i < dwEnd; i++)
			{
				// check shape
				if ((long)m_lstCharShape[nCharShapeNow].Range.End <= i)
					++nCharShapeNow;

				// 글자 모양
				ParaCharShape cs	= m_lstCharShape[nCharShapeNow];

				// The invalid flag comes from the spell-check map at this character position.
				bool fInvalid		= m_lstInvalidChar[i] == InvalidChar ? true : false;

				// load char
				char one			= BitConverter.ToChar(m_pbText, 2 * (int)i);
				if (one > 31)
				{
					retval.Add(new CharOutput(one.ToString(), cs, fInvalid));
					continue;
				}

				// 문단 텍스트 중 0 ~ 31 사이의 값이 텍스트로 나타난 표현 문자열
				switch ((int)one)
				{
					// 다음 문자가 표현됨
					case 0:			//
					case 10:		//
					case 13:		// 문단 끝
					case 24:		// 하이픈
					case 25:		// 예약됨
					case 26:		// 예약됨
					case 27:		// 예약됨
					case 28:		// 예약됨
					case 29:		// 예약됨
					case 30:		// 묶음 빈칸
					case 31:		// 고정폭 빈칸
						if (ProcessCharCtrl(one, out sz) || sz == "\n")
						{
							// The paragraph end and a line break become a "\r\n" entry that is
							// never marked invalid.
							retval.Add(new CharOutput("\r\n", cs, false));
							dwStart		= i + 1;
						}
						break;
					
					// 다음 8 WORD를 차지하는 확장 컨트롤
					case 1:			// 예약됨
					case 2:			// 구역, 단 정의
					case 3:			// 필드 시작
					case 11:		// 그리기 개체/표
					case 12:		// 예약됨
					case 14:		//
					case 15:		// 숨은 설명
					case 16:		// 머리말/꼬리말
						// 무시하면 됨..
						++nCtrlNow;
						// Extended controls with no visible output still advance nCtrlNow to keep
						// it in step with m_lstControl.
						i			+= 7;
						break;

					case 17:		// 각주/미주
						HLCtrlNote ctrlnote		= m_lstControl[nCtrlNow++] as HLCtrlNote;
						ParaCharShape cs1		= new ParaCharShape(cs.ID, cs.Range, cs.Shape);
						// A note is shown as its number, with a copy of the shape marked
						// superscript, so the run's own shape is left as it is.
						cs1.Shape.IsSuperscript	= true;
						retval.Add(new CharOutput(ctrlnote.NoteNumbering, cs1, fInvalid));
						i						+= 7;
						break;
					case 18:		// 자동번호
						HLCtrlAutoNumber ctrlanum		= m_lstControl[nCtrlNow++] as HLCtrlAutoNumber;
						ParaCharShape cs2				= new ParaCharShape(cs.ID, cs.Range, cs.Shape);
						// On a copy of the run's shape, superscript follows the control's
						// IsFootnoteSuperscript. The text is built from shape, number, user symbol,
						// prefix and postfix.
						cs2.Shape.IsSuperscript			= ctrlanum.IsFootnoteSuperscript;
						string szNumbering				= HLConstant.GET_NUMERING_SYMBOL(
																(byte)ctrlanum.NumberShape, 
																ctrlanum.Number,
																ctrlanum.UserSymbol,
																ctrlanum.Prefix,
																ctrlanum.Postfix
															);
						retval.Add(new CharOutput(szNumbering, cs2, fInvalid));
						i						+= 7;
						break;
					case 21:		// 페이지 컨트롤
					case 22:		// 책갈피 혹은 찾아보기 표식
					case 23:		// 하이퍼링크
						// 무시하면 됨..
						++nCtrlNow;
						i			+= 7;
						break;

					// 다음 8 WORD(탭 정보 - 다음 문자 내용 참고)
					case '\x0009':	//			// 탭
						retval.Add(new CharOutput("\t", m_lstCharShape[nCharShapeNow], fInvalid));
						i			+= 7;
						break;

					// 다음 8 WORD를 차지하는 인라인 컨트롤
					case 4:			// 예약됨
					case 5:			//			// 글자 겹침
					case 6:			//
					case 7:			//
					case 8:			//			// 표/수식
					case 19:		//			// 변경 추적
					case 20:		//			// 숨은 제목 차례
						i			+= 7;
						break;
				}
			}

			// return
			return retval;
		}
	}
}
