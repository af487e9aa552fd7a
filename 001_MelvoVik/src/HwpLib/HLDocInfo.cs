using System;
using System.Collections.Generic;
using System.IO;

using HwpLib.HWP;

namespace HwpLib
{
	/// <summary>
	/// @brief HWP 문서 DocInfo 클래스
	/// </summary>
	public class HLDocInfo
	{
		/// <summary>
		/// @brief HWPTAG_DOCUMENT_PROPERTIES 값을 분석한 구조체
		/// </summary>
		public struct DocumentProperties
		{
			/// <summary>
			/// @brief 생성자
			/// </summary>
			/// <param name="_record">문서 속성 레코드</param>
			/// <exception cref="HLInvalidTagException">레코드 태그가 HWPTAG_DOCUMENT_PROPERTIES가 아닐 때</exception>
			public DocumentProperties(HwpRecord _record)
			{
				if (_record.ID != TagID.HWPTAG_BEGIN)
					throw new HLInvalidTagException(TagID.HWPTAG_BEGIN, _record.ID);
				MemoryStream memory = new MemoryStream(_record.Data);
				BinaryReader bReader = new BinaryReader(memory);
				wSection = bReader.ReadUInt16();
				wPage = bReader.ReadUInt16();
				wFootNote = bReader.ReadUInt16();
				wEndNote = bReader.ReadUInt16();
				wFigure = bReader.ReadUInt16();
				wTable = bReader.ReadUInt16();
				wEquation = bReader.ReadUInt16();
				dwListID = bReader.ReadUInt32();
				dwParaID = bReader.ReadUInt32();
				dwCaret = bReader.ReadUInt32();
				dwProperty = 0;
				if (_record.Size == 30)
					dwProperty = bReader.ReadUInt32();
				bReader.Close();
				memory.Close();
			}
			/// @brief 구역 개수를 반환
			public ushort SectionCount { get { return wSection; } }
			/// @brief 페이지 시작 번호 반환
			public ushort PageNumber { get { return wPage; } }
			/// @brief 각주 시작 번호 반환
			public ushort FootNoteNumber { get { return wFootNote; } }
			/// @brief 미주 시작 번호 반환
			public ushort EndNoteNumber { get { return wEndNote; } }
			/// @brief 그림 시작 번호 반환
			public ushort FigureNumber { get { return wFigure; } }
			/// @brief 표 시작 번호 반환
			public ushort TableNumber { get { return wTable; } }
			/// @brief 수식 시작 번호 반환
			public ushort EquationNumber { get { return wEquation; } }
			/// @brief 리스트 ID 반환
			public uint ListID { get { return dwListID; } }
			/// @brief 문단 ID 반환
			public uint ParagraphID { get { return dwParaID; } }
			/// @brief 문단 내에서의 캐럿 위치 반환
			public uint CaretPosition { get { return dwCaret; } }
			/// @brief 캐럿 속성(개체) 반환
			public uint CaretProperty { get { return dwProperty; } }
			/// @brief 문자열 확인
			public override string ToString()
			{
				return "구역 개수: " + wSection + ", " +
						"페이지 시작 번호: " + wPage + ", " +
						"각주 시작 번호: " + wFootNote + ", " +
						"미주 시작 번호: " + wEndNote + ", " +
						"그림 시작 번호: " + wFigure + ", " +
						"표 시작 번호: " + wTable + ", " +
						"수식 시작 번호: " + wEquation + ", " +
						"리스트 ID: " + dwListID + ", " +
						"문단 ID: " + dwParaID + ", " +
						"문단 내 캐럿 위치: " + dwCaret + ", " +
						"속성: " + dwProperty;
			}
			private ushort wSection;
			private ushort wPage;
			private ushort wFootNote;
			private ushort wEndNote;
			private ushort wFigure;
			private ushort wTable;
			private ushort wEquation;
			private uint dwListID;
			private uint dwParaID;
			private uint dwCaret;
			private uint dwProperty;
		}

		/// <summary>
		/// @brief HWPTAG_ID_MAPPINGS 값을 분석한 구조체
		/// </summary>
		public struct IDMappings
		{
			private const int IDBinaryData = 0;
			private const int IDKoreanFont = 1;
			private const int IDEnglishFont = 2;
			private const int IDChineseFont = 3;
			private const int IDJapanseFont = 4;
			private const int IDEtcFont = 5;
			private const int IDSymbolFont = 6;
			private const int IDUserFont = 7;
			private const int IDBorderFill = 8;
			private const int IDCharShape = 9;
			private const int IDTabDef = 10;
			private const int IDNumbering = 11;
			private const int IDBullet = 12;
			private const int IDParaShape = 13;
			private const int IDStyle = 14;
			private const int IDMemoShape = 15;
			private uint[] m_dwID;

			/// <summary>
			/// @brief 생성자
			/// </summary>
			/// <param name="_record">문서 속성 레코드</param>
			/// <exception cref="HLInvalidTagException">레코드 태그가 HWPTAG_ID_MAPPINGS가 아닐 때</exception>
			public IDMappings(HwpRecord _record)
			{
				if (_record.ID != TagID.HWPTAG_ID_MAPPINGS)
					throw new HLInvalidTagException(TagID.HWPTAG_ID_MAPPINGS, _record.ID);
				MemoryStream memory = new MemoryStream(_record.Data);
				BinaryReader bReader = new BinaryReader(memory);
				uint count = _record.Size / 4;
				m_dwID = new uint[count];
				for (uint i = 0; i < count; ++i)
					m_dwID[i] = bReader.ReadUInt32();
				bReader.Close();
				memory.Close();
			}
			/// @brief BinData 개수 반환
			public uint BinaryData { get { return m_dwID[IDBinaryData]; } }
			/// @brief 한글 글꼴 개수 반환
			public uint KoreanFont { get { return m_dwID[IDKoreanFont]; } }
			/// @brief 영어 글꼴 개수 반환
			public uint EnglishFont { get { return m_dwID[IDEnglishFont]; } }
			/// @brief 한자 글꼴 개수 반환
			public uint ChineseFont { get { return m_dwID[IDChineseFont]; } }
			/// @brief 일어 글꼴 개수 반환
			public uint JapaneseFont { get { return m_dwID[IDJapanseFont]; } }
			/// @brief 기타 글꼴 개수 반환
			public uint EtcFont { get { return m_dwID[IDEtcFont]; } }
			/// @brief 기호 글꼴 개수 반환
			public uint SymbolFont { get { return m_dwID[IDSymbolFont]; } }
			/// @brief 사용자 글꼴 개수 반환
			public uint UserFont { get { return m_dwID[IDUserFont]; } }
			/// @brief 테두리/배경 개수 반환
			public uint BorderFill { get { return m_dwID[IDBorderFill]; } }
			/// @brief 글자 모양 개수 반환
			public uint CharShape { get { return m_dwID[IDCharShape]; } }
			/// @brief 탭 정의 개수 반환
			public uint TabDef { get { return m_dwID[IDTabDef]; } }
			/// @brief 문단 번호 개수 반환
			public uint Numbering { get { return m_dwID[IDNumbering]; } }
			/// @brief 글머리표 개수 반환
			public uint Bullet { get { return m_dwID[IDBullet]; } }
			/// @brief 문단 모양 개수 반환
			public uint ParaShape { get { return m_dwID[IDParaShape]; } }
			/// @brief 스타일 개수 반환
			public uint Style { get { return m_dwID[IDStyle]; } }
			/// @brief 메모 모양 개수 반환
			public uint MemoShape { get { return (m_dwID.Length < 16) ? (uint)0 : m_dwID[IDMemoShape]; } }
			/// @brief 전체 스타일들의 문자열을 반환
			public override string ToString()
			{
				string retVal = "바이너리 데이터: " + m_dwID[IDBinaryData] + ", " +
								"한글 글꼴: " + m_dwID[IDKoreanFont] + ", " +
								"영어 글꼴: " + m_dwID[IDEnglishFont] + ", " +
								"한자 글꼴: " + m_dwID[IDChineseFont] + ", " +
								"일어 글꼴: " + m_dwID[IDJapanseFont] + ", " +
								"기타 글꼴: " + m_dwID[IDEtcFont] + ", " +
								"기호 글꼴: " + m_dwID[IDSymbolFont] + ", " +
								"사용자 글꼴: " + m_dwID[IDUserFont] + ", " +
								"테두리/배경: " + m_dwID[IDBorderFill] + ", " +
								"글자 모양: " + m_dwID[IDCharShape] + ", " +
								"탭 정의: " + m_dwID[IDTabDef] + ", " +
								"문단 번호: " + m_dwID[IDNumbering] + ", " +
								"글머리표: " + m_dwID[IDBullet] + ", " +
								"문단 모양: " + m_dwID[IDParaShape] + ", " +
								"스타일: " + m_dwID[IDStyle];
				if (m_dwID.Length >= 16)
					retVal += ", 메모 모양: " + m_dwID[IDMemoShape];
				if (m_dwID.Length >= 17)
				{
					for (int i = 16; i < m_dwID.Length; ++i)
						retVal += ", UNKNOWN" + (i - 15) + ": " + m_dwID[i];
				}
				return retVal;
			}
		}

		// HWP Revision 1.1 문서 정보

		/// <summary>
		/// @brief 문서의 속성
		/// </summary>
		public DocumentProperties DocumentProperty { get { return m_stDocumentProperties; } }

		/// <summary>
		/// @brief 바이너리 데이터 개수
		/// </summary>
		public int BinaryCount { get { return m_lstBinaryData.Count; } }

		/// <summary>
		/// @brief 테두리/배경 집합 개수
		/// </summary>
		public int BorderFillCount { get { return m_lstBorderFill.Count; } }

		/// <summary>
		/// @brief 글자 모양 집합 개수
		/// </summary>
		public int CharShapeCount { get { return m_lstCharShape.Count; } }

		/// <summary>
		/// @brief 탭 정의 집합 개수
		/// </summary>
		public int TabDefCount { get { return m_lstTabDef.Count; } }

		/// <summary>
		/// @brief 문단 번호 집합 개수
		/// </summary>
		public int NumberingCount { get { return m_lstNumbering.Count; } }

		/// <summary>
		/// @brief 글머리표 집합 개수
		/// </summary>
		public int BulletCount { get { return m_lstBullet.Count; } }

		/// <summary>
		/// @brief 문단 모양 집합 개수
		/// </summary>
		public int ParaShapeCount { get { return m_lstParaShape.Count; } }

		/// <summary>
		/// @brief 문서에 있는 스타일의 개수
		/// </summary>
		public int StyleCount { get { return m_lstStyle.Count; } }

		/// <summary>
		/// @brief 로딩 중인 문서 정보
		/// </summary>
		public static HLDocInfo CurrentDocInfo { get { return refCurrentDocInfo; } }

		/// <summary>
		/// @brief 생성자
		/// </summary>
		/// <param name="_dwVersion">파일 버전</param>
		/// <param name="_docInfo">DocInfo Raw 데이터</param>
		///
		/// @exception HLInvalidTagException 순서와 태그 아이디가 맞지 않을 때
		internal HLDocInfo(uint _dwVersion, HwpDocInfo _docInfo)
		{
			try
			{
				// HLShapeComponent 같은 클래스들은 로딩 과정에서 파일 버전이 필요하다.
				// 이 버전이 세팅되지 않았을 경우를 고려해서 임시로 HLDocInfo를 미리 대입한다.
				refCurrentDocInfo = this;
				m_dwVersion = _dwVersion;

				m_stDocumentProperties = new DocumentProperties(_docInfo.Records[0]);
				m_stIDMappings = new IDMappings(_docInfo.Records[1]);

				HwpRecord pDocInfoRoot = _docInfo.Records[1];
				int nID = 0;

				m_lstBinaryData = new List<BinaryData>(Math.Max((int)m_stIDMappings.BinaryData, 1));
				for (uint i = 0; i < m_stIDMappings.BinaryData; ++i)
					m_lstBinaryData.Add(new BinaryData(pDocInfoRoot.GetChild(nID++)));

				m_lstKoreanFont = new List<FaceName>(Math.Max((int)m_stIDMappings.KoreanFont, 1));
				for (uint i = 0; i < m_stIDMappings.KoreanFont; ++i)
					m_lstKoreanFont.Add(new FaceName(pDocInfoRoot.GetChild(nID++)));

				m_lstEnglishFont = new List<FaceName>(Math.Max((int)m_stIDMappings.EnglishFont, 1));
				for (uint i = 0; i < m_stIDMappings.EnglishFont; ++i)
					m_lstEnglishFont.Add(new FaceName(pDocInfoRoot.GetChild(nID++)));

				m_lstChineseFont = new List<FaceName>(Math.Max((int)m_stIDMappings.ChineseFont, 1));
				for (uint i = 0; i < m_stIDMappings.ChineseFont; ++i)
					m_lstChineseFont.Add(new FaceName(pDocInfoRoot.GetChild(nID++)));

				m_lstJapaneseFont = new List<FaceName>(Math.Max((int)m_stIDMappings.JapaneseFont, 1));
				for (uint i = 0; i < m_stIDMappings.JapaneseFont; ++i)
					m_lstJapaneseFont.Add(new FaceName(pDocInfoRoot.GetChild(nID++)));

				m_lstEtcFont = new List<FaceName>(Math.Max((int)m_stIDMappings.EtcFont, 1));
				for (uint i = 0; i < m_stIDMappings.EtcFont; ++i)
					m_lstEtcFont.Add(new FaceName(pDocInfoRoot.GetChild(nID++)));

				m_lstSymbolFont = new List<FaceName>(Math.Max((int)m_stIDMappings.SymbolFont, 1));
				for (uint i = 0; i < m_stIDMappings.SymbolFont; ++i)
					m_lstSymbolFont.Add(new FaceName(pDocInfoRoot.GetChild(nID++)));

				m_lstUserFont = new List<FaceName>(Math.Max((int)m_stIDMappings.UserFont, 1));
				for (uint i = 0; i < m_stIDMappings.UserFont; ++i)
					m_lstUserFont.Add(new FaceName(pDocInfoRoot.GetChild(nID++)));

				m_lstBorderFill = new List<BorderFill>(Math.Max((int)m_stIDMappings.BorderFill, 1));
				for (uint i = 0; i < m_stIDMappings.BorderFill; ++i)
					m_lstBorderFill.Add(new BorderFill(pDocInfoRoot.GetChild(nID++)));

				m_lstCharShape = new List<CharShape>(Math.Max((int)m_stIDMappings.CharShape, 1));
				for (uint i = 0; i < m_stIDMappings.CharShape; ++i)
					m_lstCharShape.Add(new CharShape(pDocInfoRoot.GetChild(nID++)));

				m_lstTabDef = new List<TabDef>(Math.Max((int)m_stIDMappings.TabDef, 1));
				for (uint i = 0; i < m_stIDMappings.TabDef; ++i)
					m_lstTabDef.Add(new TabDef(pDocInfoRoot.GetChild(nID++)));

				m_lstNumbering = new List<Numbering>(Math.Max((int)m_stIDMappings.Numbering, 1));
				m_lstNumbering.Add(Numbering.DefaultNumbering());
				for (uint i = 0; i < m_stIDMappings.Numbering; ++i)
					m_lstNumbering.Add(new Numbering(pDocInfoRoot.GetChild(nID++)));

				m_lstBullet = new List<Bullet>(Math.Max((int)m_stIDMappings.Bullet, 1));
				for (uint i = 0; i < m_stIDMappings.Bullet; ++i)
					m_lstBullet.Add(new Bullet(pDocInfoRoot.GetChild(nID++)));

				m_lstParaShape = new List<ParaShape>(Math.Max((int)m_stIDMappings.ParaShape, 1));
				for (uint i = 0; i < m_stIDMappings.ParaShape; ++i)
					m_lstParaShape.Add(new ParaShape(pDocInfoRoot.GetChild(nID++)));

				m_lstStyle = new List<Style>(Math.Max((int)m_stIDMappings.Style, 1));
				for (uint i = 0; i < m_stIDMappings.Style; ++i)
					m_lstStyle.Add(new Style(pDocInfoRoot.GetChild(nID++)));
			}
			catch (Exception e)
			{
				Console.WriteLine("문서 정보를 읽는 도중 오류가 발생했습니다.");
				Console.WriteLine(e.StackTrace);
				Console.WriteLine(e.Message);
				throw;
			}
			finally
			{
				refCurrentDocInfo = null;
			}
		}

		/// <summary>
		/// @brief 바이너리 데이터 포인터 반환
		/// </summary>
		/// <param name="_index">바이너리 데이터 인덱스</param>
		/// <returns>바이너리 데이터 포인터</returns>
		///
		/// @exception HLInvalidIndexException 인덱스가 잘못된 경우
		public BinaryData GetBinaryData(int _index)
		{
			if (_index < 0 || _index >= m_lstBinaryData.Count)
				throw new HLInvalidIndexException();
			return m_lstBinaryData[_index];
		}

		/// <summary>
		/// @brief 글꼴 데이터 반환
		/// </summary>
		/// <param name="_lang">언어 종류</param>
		/// <param name="_index">바이너리 데이터 인덱스</param>
		/// <returns>글꼴 데이터</returns>
		///
		/// @exception HLInvalidIndexException 인덱스가 잘못된 경우
		private delegate FaceName FaceNameDelegate(int _index);
		public FaceName GetFaceName(int _lang, int _index)
		{
			FaceNameDelegate[] fnGetFaceName =
			{
				new FaceNameDelegate(GetKoreanFaceName),	// 한글
				new FaceNameDelegate(GetEnglishFaceName),	// 영어
				new FaceNameDelegate(GetChineseFaceName),	// 한자
				new FaceNameDelegate(GetJapaneseFaceName),	// 일어
				new FaceNameDelegate(GetEtcFaceName),		// 기타
				new FaceNameDelegate(GetSymbolFaceName),	// 심벌
				new FaceNameDelegate(GetUserFaceName)		// 사용자
			};
			return fnGetFaceName[_lang](_index);
		}
		/// @brief 한글 글꼴 데이터 반환
		public FaceName GetKoreanFaceName(int _index)
		{
			if (_index < 0 || _index >= m_lstKoreanFont.Count)
				throw new HLInvalidIndexException();
			return m_lstKoreanFont[_index];
		}
		/// @brief 영어 글꼴 데이터 반환
		public FaceName GetEnglishFaceName(int _index)
		{
			if (_index < 0 || _index >= m_lstEnglishFont.Count)
				throw new HLInvalidIndexException();
			return m_lstEnglishFont[_index];
		}
		/// @brief 한자 글꼴 데이터 반환
		public FaceName GetChineseFaceName(int _index)
		{
			if (_index < 0 || _index >= m_lstChineseFont.Count)
				throw new HLInvalidIndexException();
			return m_lstChineseFont[_index];
		}
		/// @brief 일어 글꼴 데이터 반환
		public FaceName GetJapaneseFaceName(int _index)
		{
			if (_index < 0 || _index >= m_lstJapaneseFont.Count)
				throw new HLInvalidIndexException();
			return m_lstJapaneseFont[_index];
		}
		/// @brief 기타 글꼴 데이터 반환
		public FaceName GetEtcFaceName(int _index)
		{
			if (_index < 0 || _index >= m_lstEtcFont.Count)
				throw new HLInvalidIndexException();
			return m_lstEtcFont[_index];
		}
		/// @brief 기호 글꼴 데이터 반환
		public FaceName GetSymbolFaceName(int _index)
		{
			if (_index < 0 || _index >= m_lstSymbolFont.Count)
				throw new HLInvalidIndexException();
			return m_lstSymbolFont[_index];
		}
		/// @brief 사용자 글꼴 데이터 반환
		public FaceName GetUserFaceName(int _index)
		{
			if (_index < 0 || _index >= m_lstUserFont.Count)
				throw new HLInvalidIndexException();
			return m_lstUserFont[_index];
		}

		/// <summary>
		/// @brief 테두리/배경 집합 반환
		/// </summary>
		/// <param name="_index">테두리/배경 집합 인덱스</param>
		/// <returns>테두리/배경 집합</returns>
		///
		/// @exception HLInvalidIndexException 인덱스가 잘못된 경우
		public BorderFill GetBorderFill(int _index)
		{
			if (m_lstBorderFill.Count == 0)
				m_lstBorderFill.Add(new BorderFill());
			if (_index < 0 || _index >= m_lstBorderFill.Count)
				throw new HLInvalidIndexException();
			return m_lstBorderFill[_index];
		}

		/// <summary>
		/// @brief 글자 모양 집합 반환
		/// </summary>
		/// <param name="_index">글자 모양 집합 인덱스</param>
		/// <returns>글자 모양 집합</returns>
		///
		/// @exception HLInvalidIndexException 인덱스가 잘못된 경우
		public CharShape GetCharShape(int _index)
		{
			if (_index < 0 || _index >= m_lstCharShape.Count)
				throw new HLInvalidIndexException();
			return m_lstCharShape[_index];
		}

		/// <summary>
		/// @brief 탭 정의 집합 반환
		/// </summary>
		/// <param name="_index">탭 정의 집합 인덱스</param>
		/// <returns>탭 정의 집합</returns>
		///
		/// @exception HLInvalidIndexException 인덱스가 잘못된 경우
		public TabDef GetTabDef(int _index)
		{
			if (_index < 0 || _index >= m_lstTabDef.Count)
				throw new HLInvalidIndexException();
			return m_lstTabDef[_index];
		}

		/// <summary>
		/// @brief 문단 번호 집합 반환
		/// </summary>
		/// <param name="_index">문단 번호 집합 인덱스</param>
		/// <returns>문단 번호 집합</returns>
		///
		/// @exception HLInvalidIndexException 인덱스가 잘못된 경우
		public Numbering GetNumbering(int _index)
		{
			if (m_dwVersion < 0x05000200 && _index > 0)
				--_index;
			if (_index < 0 || _index >= m_lstNumbering.Count)
				throw new HLInvalidIndexException((uint)_index);
			return m_lstNumbering[_index];
		}

		/// <summary>
		/// @brief 글머리표 집합 반환
		/// </summary>
		/// <param name="_index">글머리표 집합 인덱스</param>
		/// <returns>글머리표 집합</returns>
		///
		/// @exception HLInvalidIndexException 인덱스가 잘못된 경우
		public Bullet GetBullet(int _index)
		{
			if (m_dwVersion >= 0x05000400 || (m_dwVersion <= 0x05000304 && _index > 0))
				--_index;
			if (_index < 0 || _index >= m_lstBullet.Count)
				throw new HLInvalidIndexException();
			return m_lstBullet[_index];
		}

		/// <summary>
		/// @brief 문단 모양 집합 반환
		/// </summary>
		/// <param name="_index">문단 모양 집합 인덱스</param>
		/// <returns>문단 모양 집합</returns>
		///
		/// @exception HLInvalidIndexException 인덱스가 잘못된 경우
		public ParaShape GetParaShape(int _index)
		{
			if (_index < 0 || _index >= m_lstParaShape.Count)
				throw new HLInvalidIndexException();
			return m_lstParaShape[_index];
		}

		/// <summary>
		/// @brief 스타일 집합 반환
		/// </summary>
		/// <param name="_index">스타일 집합 인덱스</param>
		/// <returns>스타일 집합</returns>
		///
		/// @exception HLInvalidIndexException 인덱스가 잘못된 경우
		public Style GetStyle(int _index)
		{
			if (_index < 0 || _index >= m_lstStyle.Count)
				throw new HLInvalidIndexException();
			return m_lstStyle[_index];
		}

		/// <summary>
		/// @brief 특정 스타일 소유 여부 반환
		/// </summary>
		/// <param name="name">스타일 이름</param>
		/// <returns>소유 여부</returns>
		///
		public bool HasStyle(string name)
		{
			foreach (Style style in m_lstStyle)
			{
				if (style.LocalName == name)
					return true;
			}
			return false;
		}

		/// <summary>
		/// @brief 특정 글자 모양 객체가 글자 스타일인지 확인
		/// </summary>
		/// <param name="wCharID">글자 모양 아이디</param>
		/// <returns>글자 스타일이면 스타일 번호, 아니면 -1</returns>
		///
		public int IsCharStyle(UInt16 wCharID)
		{
			for (int i = 0; i < m_lstStyle.Count; ++i)
			{
				Style style = m_lstStyle[i];
				if (style.CharShapeID == wCharID)
					return i;
			}
			return -1;
		}

		private static HLDocInfo refCurrentDocInfo = null;

		// HWP 파일 버전
		private uint m_dwVersion;

		// HWP Revision 1.1 문서 정보

		// 04, 문서 속성
		private DocumentProperties			m_stDocumentProperties;

		// 05, ID 매핑 헤더
		private IDMappings					m_stIDMappings;

		// 06, 바이너리 데이터
		private List<BinaryData>			m_lstBinaryData;

		// 07, 한글 글꼴 이름
		private List<FaceName>				m_lstKoreanFont;

		// 08, 영어 글꼴 이름
		private List<FaceName>				m_lstEnglishFont;

		// 09, 한자 글꼴 이름
		private List<FaceName>				m_lstChineseFont;

		// 10, 일어 글꼴 이름
		private List<FaceName>				m_lstJapaneseFont;

		// 11, 기타 글꼴 이름
		private List<FaceName>				m_lstEtcFont;

		// 12, 기호 글꼴 이름
		private List<FaceName>				m_lstSymbolFont;

		// 13, 사용자 글꼴 이름
		private List<FaceName>				m_lstUserFont;

		// 14, 테두리/배경
		private List<BorderFill>			m_lstBorderFill;

		// 15, 글자모양
		private List<CharShape>				m_lstCharShape;

		// 16, 탭 정의
		private List<TabDef>				m_lstTabDef;

		// 17, 문단 번호
		private List<Numbering>				m_lstNumbering;

		// 18, 글머리표
		private List<Bullet>				m_lstBullet;

		// 19, 문단 모양
		private List<ParaShape>				m_lstParaShape;

		// 20, 스타일
		private List<Style>					m_lstStyle;
	}
}
