using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using MelvoVik.HWP;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
    /// <summary>
    /// 문서 정보
    /// </summary>
    public class DocumentInfo
    {
        /// <summary>
        /// 문서 속성 구조정보
        /// </summary>
        public struct DocumentProperties
        {
            private UInt16 wSection;
            private UInt16 wPage;
            private UInt16 wFootNote;
            private UInt16 wEndNote;
            private UInt16 wFigure;
            private UInt16 wTable;
            private UInt16 wEquation;

            private UInt32 dwListID;
            private UInt32 dwParaID;
            private UInt32 dwCaret;
            private UInt32 dwProperty;

            /// <summary>
            /// HwpRecord로 부터 인스턴스 생성
            /// </summary>
            /// <param name="_record">문서 속성 HwpRecord</param>
            public DocumentProperties(HwpRecord _record)
            {
                // The first record of the document info stream must be the document-properties
                // record; any other tag is rejected before reading, so the field layout below is
                // never applied to the wrong record.
                if (_record.ID != TagID.HWPTAG_BEGIN)
                    throw new HWPInvalidTagException(TagID.HWPTAG_BEGIN, _record.ID);

                // Fields are read in the fixed on-disk order: seven 16-bit numbers then three
                // 32-bit numbers, 26 bytes in all; a shorter record ends the read with an
                // end-of-stream exception.
                MemoryStream buffer = new MemoryStream(_record.Data);
                BinaryReader reader = new BinaryReader(buffer);
                wSection = reader.ReadUInt16();
                wPage = reader.ReadUInt16();
                wFootNote = reader.ReadUInt16();
                wEndNote = reader.ReadUInt16();
                wFigure = reader.ReadUInt16();
                wTable = reader.ReadUInt16();
                wEquation = reader.ReadUInt16();
                dwListID = reader.ReadUInt32();
                dwParaID = reader.ReadUInt32();
                dwCaret = reader.ReadUInt32();

                // The trailing 32-bit property field exists only when the record is exactly 30
                // bytes (26 plus 4); any other size leaves it at zero.
                dwProperty = 0;
                if (_record.Size == 30)
                    dwProperty = reader.ReadUInt32();

                // Closing the reader also closes the underlying stream; the extra close of the
                // buffer is harmless.
                reader.Close();
                buffer.Close();
            }

            /// <summary>
            /// 구역(Section) 개수
            /// </summary>
            public UInt16 SectionCount { get { return wSection; } }
            /// <summary>
            /// 시작 쪽 번호
            /// </summary>
            public UInt16 PageNumber { get { return wPage; } }
            /// <summary>
            /// 각주 시작 번호
            /// </summary>
            public UInt16 FootNoteNumber { get { return wFootNote; } }
            /// <summary>
            /// 미주 시작 번호
            /// </summary>
            public UInt16 EndNoteNumber { get { return wEndNote; } }
            /// <summary>
            /// 그림 시작 번호
            /// </summary>
            public UInt16 FigureNumber { get { return wFigure; } }
            /// <summary>
            /// 표 시작 번호
            /// </summary>
            public UInt16 TableNumber { get { return wTable; } }
            /// <summary>
            /// 수식 시작 번호
            /// </summary>
            public UInt16 EquationNumber { get { return wEquation; } }

            /// <summary>
            /// 리스트 wID
            /// </summary>
            public UInt32 ListID { get { return dwListID; } }
            /// <summary>
            /// 문단 wID
            /// </summary>
            public UInt32 ParagraphID { get { return dwParaID; } }
            /// <summary>
            /// 문단내 캐럿 위치
            /// </summary>
            public UInt32 CaretPosition { get { return dwCaret; } }

            /// <summary>
            /// 문서 속성
            /// </summary>
            public UInt32 CaretProperty { get { return dwProperty; } }

            /// <summary>
            /// 문서 정보를 문자열로 반환한다.
            /// </summary>
            /// <returns>문서 정보 문자열</returns>
            public override string ToString()
            {
                return String.Format("구역 개수: {0}, 페이지 시작 번호: {1}, 각주 시작 번호: {2}, 미주 시작 번호: {3}, 그림 시작 번호: {4}, 표 시작 번호: {5}, 수식 시작 번호: {6}, 리스트 wID: {7}, 문단 wID: {8}, 문단 내 캐럿 위치: {9}, 속성: {10}", wSection, wPage, wFootNote, wEndNote, wFigure, wTable, wEquation, dwListID, dwParaID, dwCaret, dwProperty);
            }
        };


        /// <summary>
        /// ID 매핑 개수 구조정보
        /// </summary>
        public struct IDMappings
        {
            /// <summary>
            /// Positions of each count inside the ID mappings record; the order of these indices
            /// must match the order in which the constructor consumes child records.
            /// </summary>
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

            /// <summary>
            /// Holds one count per 32-bit word of the record, so its length depends on the record
            /// size and may be shorter or longer than sixteen.
            /// </summary>
            private UInt32[] m_dwID;

            /// <summary>
            /// HwpRecord로 부터 인스턴스 생성
            /// </summary>
            /// <param name="_record">ID 매핑 개수 HwpRecord</param>
            public IDMappings(HwpRecord _record)
                : this()
            {
                if (_record.ID != TagID.HWPTAG_ID_MAPPINGS)
                    throw new HWPInvalidTagException(TagID.HWPTAG_ID_MAPPINGS, _record.ID);

                MemoryStream buffer = new MemoryStream(_record.Data);
                BinaryReader reader = new BinaryReader(buffer);
                // Integer division drops any trailing bytes that do not fill a whole 32-bit word;
                // for example a 66-byte record yields 16 counts.
                uint i, count = _record.Size / sizeof(uint);
                m_dwID = new uint[count];
                for (i = 0; i < count; i++)
                    m_dwID[i] = reader.ReadUInt32();
                reader.Close();
                buffer.Close();
            }

            /// <summary>
            /// 바이너리 데이터 ID 매핑 개수
            /// </summary>
            public UInt32 BinaryData { get { return m_dwID[IDBinaryData]; } }
            /// <summary>
            /// 한글 글꼴 ID 매핑 개수
            /// </summary>
            public UInt32 KoreanFont { get { return m_dwID[IDKoreanFont]; } }
            /// <summary>
            /// 영어 글꼴 ID 매핑 개수
            /// </summary>
            public UInt32 EnglishFont { get { return m_dwID[IDEnglishFont]; } }
            /// <summary>
            /// 한자 글꼴 ID 매핑 개수
            /// </summary>
            public UInt32 ChineseFont { get { return m_dwID[IDChineseFont]; } }
            /// <summary>
            /// 일어 글꼴 ID 매핑 개수
            /// </summary>
            public UInt32 JapaneseFont { get { return m_dwID[IDJapanseFont]; } }
            /// <summary>
            /// 기타 글꼴 ID 매핑 개수
            /// </summary>
            public UInt32 EtcFont { get { return m_dwID[IDEtcFont]; } }
            /// <summary>
            /// 기호 글꼴 ID 매핑 개수
            /// </summary>
            public UInt32 SymbolFont { get { return m_dwID[IDSymbolFont]; } }
            /// <summary>
            /// 사용자 글꼴 ID 매핑 개수
            /// </summary>
            public UInt32 UserFont { get { return m_dwID[IDUserFont]; } }
            /// <summary>
            /// 테두리 배경 ID 매핑 개수
            /// </summary>
            public UInt32 BorderFill { get { return m_dwID[IDBorderFill]; } }
            /// <summary>
            /// 글자 모양 ID 매핑 개수
            /// </summary>
            public UInt32 CharShape { get { return m_dwID[IDCharShape]; } }
            /// <summary>
            /// 탭 정의 ID 매핑 개수
            /// </summary>
            public UInt32 TabDef { get { return m_dwID[IDTabDef]; } }
            /// <summary>
            /// 문단 번호 ID 매핑 개수
            /// </summary>
            public UInt32 Numbering { get { return m_dwID[IDNumbering]; } }
            /// <summary>
            /// 글머리표 ID 매핑 개수
            /// </summary>
            public UInt32 Bullet { get { return m_dwID[IDBullet]; } }
            /// <summary>
            /// 문단 모양 ID 매핑 개수
            /// </summary>
            public UInt32 ParaShape { get { return m_dwID[IDParaShape]; } }
            /// <summary>
            /// 스타일 ID 매핑 개수
            /// </summary>
            public UInt32 Style { get { return m_dwID[IDStyle]; } }
            /// <summary>
            /// 메모모양
            /// </summary>
            public UInt32 MemoShape { get { return (m_dwID.Length < 16 ? 0 : m_dwID[IDMemoShape]); } }

            /// <summary>
            /// ID 매핑 개수를 문자열로 반환
            /// </summary>
            /// <returns>ID 매핑 개수 문자열</returns>
            public override string ToString()
            {
                string str = "바이너리 데이터: " +
                    m_dwID[IDBinaryData] + ", 한글 글꼴: " +
                    m_dwID[IDKoreanFont] + ", 영어 글꼴: " +
                    m_dwID[IDEnglishFont] + ", 한자 글꼴: " +
                    m_dwID[IDChineseFont] + ", 일어 글꼴: " +
                    m_dwID[IDJapanseFont] + ", 기타 글꼴: " +
                    m_dwID[IDEtcFont] + ", 기호 글꼴: " +
                    m_dwID[IDSymbolFont] + ", 사용자 글꼴: " +
                    m_dwID[IDUserFont] + ", 테두리/배경: " +
                    m_dwID[IDBorderFill] + ", 글자 모양: " +
                    m_dwID[IDCharShape] + ", 탭 정의: " +
                    m_dwID[IDTabDef] + ", 문단 번호: " +
                    m_dwID[IDNumbering] + ", 글머리표: " +
                    m_dwID[IDBullet] + ", 문단 모양: " +
                    m_dwID[IDParaShape] + ", 스타일: " +
                    m_dwID[IDStyle];

                // Memo shape is the sixteenth entry and exists only in records of 64 bytes or
                // more.
                if (m_dwID.Length >= 16)
                    str += ", 메모 모양: " + m_dwID[IDMemoShape];

                if (m_dwID.Length >= 17)
                {
                    // Any counts past the memo shape are listed as numbered unknowns starting at
                    // 1, so index 16 prints as UNKNOWN1.
                    for (int i = 16; i < m_dwID.Length; i++)
                        str += ", UNKNOWN" + (i - IDMemoShape) + ": " + m_dwID[i];
                }

                return str;
            }
        };


        /// <summary>
        /// FaceName 조회에 대한 대리자
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>FaceName</returns>
        private delegate FaceName FaceNameDelegate(int _index);


        /// <summary>
        /// HWP 버전
        /// </summary>
        private UInt32 m_dwVersion;

        /// <summary>
        /// 문서 속성 구조정보
        /// </summary>
        private DocumentInfo.DocumentProperties m_stDocumentProperties;

        /// <summary>
        /// ID 매핑 개수 구조정보
        /// </summary>
        private DocumentInfo.IDMappings m_stIDMappings;

        /// <summary>
        /// 바이너리 데이터
        /// </summary>
        private List<BinaryData> m_lstBinaryData;

        /// <summary>
        /// 한글 글꼴
        /// </summary>
        private List<FaceName> m_lstKoreanFont;

        /// <summary>
        /// 영어 글꼴
        /// </summary>
        private List<FaceName> m_lstEnglishFont;

        /// <summary>
        /// 한자 글꼴
        /// </summary>
        private List<FaceName> m_lstChineseFont;

        /// <summary>
        /// 일어 글꼴
        /// </summary>
        private List<FaceName> m_lstJapaneseFont;

        /// <summary>
        /// 기타 글꼴
        /// </summary>
        private List<FaceName> m_lstEtcFont;

        /// <summary>
        /// 기호 글꼴
        /// </summary>
        private List<FaceName> m_lstSymbolFont;

        /// <summary>
        /// 사용자 글꼴
        /// </summary>
        private List<FaceName> m_lstUserFont;

        /// <summary>
        /// 테두리/배경
        /// </summary>
        private List<BorderFill> m_lstBorderFill;

        /// <summary>
        /// 글자 모양
        /// </summary>
        private List<CharShape> m_lstCharShape;

        /// <summary>
        /// 탭 정의
        /// </summary>
        private List<TabDef> m_lstTabDef;

        /// <summary>
        /// 문단 번호
        /// </summary>
        private List<Numbering> m_lstNumbering;

        /// <summary>
        /// 글머리표
        /// </summary>
        private List<Bullet> m_lstBullet;

        /// <summary>
        /// 문단 모양
        /// </summary>
        private List<ParaShape> m_lstParaShape;

        /// <summary>
        /// 스타일
        /// </summary>
        private List<Style> m_lstStyle;

        /// <summary>
        /// 문서 속성 구조정보
        /// </summary>
        public DocumentInfo.DocumentProperties DocumentProperty { get { return m_stDocumentProperties; } }

        /// <summary>
        /// 바이너리 데이터 개수
        /// </summary>
        public int BinaryCount { get { return m_lstBinaryData.Count; } }

        /// <summary>
        /// 테두리/배경 개수
        /// </summary>
        public int BorderFillCount { get { return m_lstBorderFill.Count; } }

        /// <summary>
        /// 글자 모양 개수
        /// </summary>
        public int CharShapeCount { get { return m_lstCharShape.Count; } }

        /// <summary>
        /// 탭 정의 개수
        /// </summary>
        public int TabDefCount { get { return m_lstTabDef.Count; } }

        /// <summary>
        /// 문단 번호 개수
        /// </summary>
        public int NumberingCount { get { return m_lstNumbering.Count; } }

        /// <summary>
        /// 글머리표 개수
        /// </summary>
        public int BulletCount { get { return m_lstBullet.Count; } }

        /// <summary>
        /// 문단 모양 개수
        /// </summary>
        public int ParaShapeCount { get { return m_lstParaShape.Count; } }

        /// <summary>
        /// 스타일 개수
        /// </summary>
        public int StyleCount { get { return m_lstStyle.Count; } }

        /// <summary>
        /// HwpDocInfo로부터 인스턴스 생성
        /// </summary>
        /// <param name="_version">HWP 버전</param>
        /// <param name="_docInfo">파일 정보 HwpDocInfo</param>
        internal DocumentInfo(UInt32 _version, HwpDocInfo _docInfo)
        {
            // Any failure while building the tables is rewrapped as a FileLoadException, so
            // callers see one exception type with the cause as its inner exception.
            try
            {
                m_dwVersion = _version;

                // Relies on the document-properties and ID mappings records being the first two
                // top-level records; a file with fewer than two throws here.
                m_stDocumentProperties = new DocumentProperties(_docInfo.Records[0]);
                m_stIDMappings = new IDMappings(_docInfo.Records[1]);

                // Every table below is filled from the children of the ID mappings record in one
                // running sequence, so mapIndex must advance across all tables in this exact
                // order: binary data, seven font groups, border fills, char shapes, tab defs,
                // numbering, bullets, para shapes, styles.
                HwpRecord idMapping = _docInfo.Records[1];
                // A count larger than the children actually present makes GetChild fail for the
                // missing index and aborts the whole load.
                int mapIndex = 0;

                // 바이너리 데이터 개수만큼 바이너리 데이터를 채운다.
                m_lstBinaryData = new List<BinaryData>(InitialCapacity(m_stIDMappings.BinaryData, idMapping));
                for (uint i = 0; i < m_stIDMappings.BinaryData; i++)
                    m_lstBinaryData.Add(new BinaryData(this, _version, idMapping.GetChild(mapIndex++)));

                // 한글 FaceName 개수만큼 FaceName 리스트를 채운다.
                m_lstKoreanFont = new List<FaceName>(InitialCapacity(m_stIDMappings.KoreanFont, idMapping));
                for (uint i = 0; i < m_stIDMappings.KoreanFont; i++)
                    m_lstKoreanFont.Add(new FaceName(this, _version, idMapping.GetChild(mapIndex++)));

                // 영문 FaceName 개수만큼 FaceName 리스트를 채운다.
                m_lstEnglishFont = new List<FaceName>(InitialCapacity(m_stIDMappings.EnglishFont, idMapping));
                for (uint i = 0; i < m_stIDMappings.EnglishFont; i++)
                    m_lstEnglishFont.Add(new FaceName(this, _version, idMapping.GetChild(mapIndex++)));

                // 한자 FaceName 개수만큼 FaceName 리스트를 채운다.
                m_lstChineseFont = new List<FaceName>(InitialCapacity(m_stIDMappings.ChineseFont, idMapping));
                for (uint i = 0; i < m_stIDMappings.ChineseFont; i++)
                    m_lstChineseFont.Add(new FaceName(this, _version, idMapping.GetChild(mapIndex++)));

                // 일어 FaceName 개수만큼 FaceName 리스트를 채운다.
                m_lstJapaneseFont = new List<FaceName>(InitialCapacity(m_stIDMappings.JapaneseFont, idMapping));
                for (uint i = 0; i < m_stIDMappings.JapaneseFont; i++)
                    m_lstJapaneseFont.Add(new FaceName(this, _version, idMapping.GetChild(mapIndex++)));

                // 기타 FaceName 개수만큼 FaceName 리스트를 채운다.
                m_lstEtcFont = new List<FaceName>(InitialCapacity(m_stIDMappings.EtcFont, idMapping));
                for (uint i = 0; i < m_stIDMappings.EtcFont; i++)
                    m_lstEtcFont.Add(new FaceName(this, _version, idMapping.GetChild(mapIndex++)));

                // 기호 FaceName 개수만큼 FaceName 리스트를 채운다.
                m_lstSymbolFont = new List<FaceName>(InitialCapacity(m_stIDMappings.SymbolFont, idMapping));
                for (uint i = 0; i < m_stIDMappings.SymbolFont; i++)
                    m_lstSymbolFont.Add(new FaceName(this, _version, idMapping.GetChild(mapIndex++)));

                // 사용자 FaceName 개수만큼 FaceName 리스트를 채운다.
                m_lstUserFont = new List<FaceName>(InitialCapacity(m_stIDMappings.UserFont, idMapping));
                for (uint i = 0; i < m_stIDMappings.UserFont; i++)
                    m_lstUserFont.Add(new FaceName(this, _version, idMapping.GetChild(mapIndex++)));

                // 테두리배경 개수만큼 테두리배경 리스트를 채운다.
                m_lstBorderFill = new List<BorderFill>(InitialCapacity(m_stIDMappings.BorderFill, idMapping));
                for (uint i = 0; i < m_stIDMappings.BorderFill; i++)
                    m_lstBorderFill.Add(new BorderFill(this, _version, idMapping.GetChild(mapIndex++)));

                // 글자모양 개수만큼 글자모양 리스트를 채운다.
                m_lstCharShape = new List<CharShape>(InitialCapacity(m_stIDMappings.CharShape, idMapping));
                for (uint i = 0; i < m_stIDMappings.CharShape; i++)
                    m_lstCharShape.Add(new CharShape(this, _version, idMapping.GetChild(mapIndex++)));

                // 탭정의 개수만큼 탭정의 리스트를 채운다.
                m_lstTabDef = new List<TabDef>(InitialCapacity(m_stIDMappings.TabDef, idMapping));
                for (uint i = 0; i < m_stIDMappings.TabDef; i++)
                    m_lstTabDef.Add(new TabDef(idMapping.GetChild(mapIndex++)));

                // 문단번호 개수만큼 문단번호 리스트를 채운다.
                m_lstNumbering = new List<Numbering>(InitialCapacity(m_stIDMappings.Numbering, idMapping));
                // A default numbering is inserted at position 0 before the file's entries, so file
                // numbering n is stored at list index n+1; GetNumbering relies on this offset.
                m_lstNumbering.Add(Numbering.DefaultNumbering());
                for (uint i = 0; i < m_stIDMappings.Numbering; i++)
                    m_lstNumbering.Add(new Numbering(this, _version, idMapping.GetChild(mapIndex++)));

                // 글머리표 개수만큼 글머리표 리스트를 채운다.
                m_lstBullet = new List<Bullet>(InitialCapacity(m_stIDMappings.Bullet, idMapping));
                for (uint i = 0; i < m_stIDMappings.Bullet; i++)
                    m_lstBullet.Add(new Bullet(this, _version, idMapping.GetChild(mapIndex++)));

                // 문단모양 개수만큼 문단모양 리스트를 채운다.
                m_lstParaShape = new List<ParaShape>(InitialCapacity(m_stIDMappings.ParaShape, idMapping));
                for (uint i = 0; i < m_stIDMappings.ParaShape; i++)
                    m_lstParaShape.Add(new ParaShape(this, _version, idMapping.GetChild(mapIndex++)));

                // 스타일 개수만큼 스타일 리스트를 채운다.
                m_lstStyle = new List<Style>(InitialCapacity(m_stIDMappings.Style, idMapping));
                for (uint i = 0; i < m_stIDMappings.Style; i++)
                    m_lstStyle.Add(new Style(this, _version, idMapping.GetChild(mapIndex++)));
            }
            catch (Exception e)
            {
                throw new FileLoadException("문서 정보를 읽는 중에 오류가 발생했습니다.", e);
            }
        }

        /// <summary>
        /// 항목 개수와 실제 자식 레코드 개수 중 작은 값으로 리스트 초기 용량을 계산한다.
        /// </summary>
        /// <param name="_count">항목 개수</param>
        /// <param name="_record">자식 레코드를 가진 HwpRecord</param>
        /// <returns>초기 용량</returns>
        private static int InitialCapacity(uint _count, HwpRecord _record)
        {
            // Clamps a negative child count to zero before it is compared with the declared count.
            uint available = _record.Count > 0 ? (uint)_record.Count : 0u;
            // Capacity is the smaller of the declared count and the children present, but at least
            // 1; for example a declared count of 500 with 12 children gives 12, and 0 with 0 gives
            // 1.
            return (int)Math.Max(Math.Min(_count, available), 1u);
        }

        /// <summary>
        /// 바이너리 데이터 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>바이너리 데이터 정보</returns>
        public BinaryData GetBinaryData(int _index)
        {
            if (_index < 0 || _index >= m_lstBinaryData.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstBinaryData[_index];
        }

        /// <summary>
        /// 글꼴 정보를 반환한다.
        /// </summary>
        /// <param name="_lang">언어</param>
        /// <param name="_index">인덱스</param>
        /// <returns>글꼴 정보</returns>
        public FaceName GetFaceName(int _lang, int _index)
        {
            // The language argument selects a table in this order: 0 Korean, 1 English, 2 Chinese,
            // 3 Japanese, 4 other, 5 symbol, 6 user; a value outside 0 to 6 throws an index
            // exception from the array rather than InvalidIndexException.
            FaceNameDelegate[] delFaceName = { new FaceNameDelegate(GetKoreanFaceName),
                                                 new FaceNameDelegate(GetEnglishFaceName),
                                                 new FaceNameDelegate(GetChineseFaceName), 
                                                 new FaceNameDelegate(GetJapaneseFaceName), 
                                                 new FaceNameDelegate(GetEtcFaceName), 
                                                 new FaceNameDelegate(GetSymbolFaceName),
                                                 new FaceNameDelegate(GetUserFaceName) };

            return delFaceName[_lang](_index);
        }

        /// <summary>
        /// 한글 글꼴 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>한글 글꼴 정보</returns>
        public FaceName GetKoreanFaceName(int _index)
        {
            if (_index < 0 || _index >= m_lstKoreanFont.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstKoreanFont[_index];
        }

        /// <summary>
        /// 영어 글꼴 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>영어 글꼴 정보</returns>
        public FaceName GetEnglishFaceName(int _index)
        {
            if (_index < 0 || _index >= m_lstEnglishFont.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstEnglishFont[_index];
        }

        /// <summary>
        /// 한자 글꼴 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>한자 글꼴 정보</returns>
        public FaceName GetChineseFaceName(int _index)
        {
            if (_index < 0 || _index >= m_lstChineseFont.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstChineseFont[_index];
        }

        /// <summary>
        /// 일어 글꼴 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>일어 글꼴 정보</returns>
        public FaceName GetJapaneseFaceName(int _index)
        {
            if (_index < 0 || _index >= m_lstJapaneseFont.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstJapaneseFont[_index];
        }

        /// <summary>
        /// 기타 글꼴 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>기타 글꼴 정보</returns>
        public FaceName GetEtcFaceName(int _index)
        {
            if (_index < 0 || _index >= m_lstEtcFont.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstEtcFont[_index];
        }

        /// <summary>
        /// 기호 글꼴 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>기호 글꼴 정보</returns>
        public FaceName GetSymbolFaceName(int _index)
        {
            if (_index < 0 || _index >= m_lstSymbolFont.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstSymbolFont[_index];
        }

        /// <summary>
        /// 사용자 글꼴 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>사용자 글꼴 정보</returns>
        public FaceName GetUserFaceName(int _index)
        {
            if (_index < 0 || _index >= m_lstUserFont.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstUserFont[_index];
        }

        /// <summary>
        /// 테두리 배경 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>테두리 배경 정보</returns>
        public BorderFill GetBorderFill(int _index)
        {
            // Unlike the other lookups, -1 is accepted and maps to the empty border fill; other
            // negative values pass this check and fail at the list access.
            if (_index >= m_lstBorderFill.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            if (_index == -1)
                return BorderFill.Empty;

            return m_lstBorderFill[_index];
        }

        /// <summary>
        /// 글자 모양 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>글자 모양 정보</returns>
        public CharShape GetCharShape(int _index)
        {
            if (_index < 0 || _index >= m_lstCharShape.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstCharShape[_index];
        }

        /// <summary>
        /// 탭 정의 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>탭 정의 정보</returns>
        public TabDef GetTabDef(int _index)
        {
            if (_index < 0 || _index >= m_lstTabDef.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstTabDef[_index];
        }

        /// <summary>
        /// 문단 번호 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>문단 번호 정보</returns>
        public Numbering GetNumbering(int _index)
        {
            // For files older than version 0x05000200 a positive index is shifted down by one
            // before lookup into the list that begins with the default numbering; index 0 is not
            // shifted.
            if (m_dwVersion < 0x05000200u && _index > 0)
                _index--;

            if (_index < 0 || _index >= m_lstNumbering.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstNumbering[_index];
        }

        /// <summary>
        /// 글머리표 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>글머리표 정보</returns>
        public Bullet GetBullet(int _index)
        {
            // Bullet indices are shifted down by one for versions 0x05000400 and later (even index
            // 0, which then becomes -1), and for versions up to 0x05000304 when the index is
            // positive; versions in between are used as given.
            if (m_dwVersion >= 0x05000400u || (m_dwVersion <= 0x05000304u && _index > 0))
                _index--;

            // Out-of-range bullet lookups return null rather than throwing, so callers must check
            // for null.
            if (_index < 0 || _index >= m_lstBullet.Count)
                return null;

            return m_lstBullet[_index];
        }

        /// <summary>
        /// 문단 모양 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>문단 모양 정보</returns>
        public ParaShape GetParaShape(int _index)
        {
            if (_index < 0 || _index >= m_lstParaShape.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstParaShape[_index];
        }

        /// <summary>
        /// 스타일 정보를 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>스타일 정보</returns>
        public Style GetStyle(int _index)
        {
            if (_index < 0 || _index >= m_lstStyle.Count)
                throw new MelvoVik.OfficeInterop.InvalidIndexException(_index.ToString() as string);

            return m_lstStyle[_index];
        }

        /// <summary>
        /// 스타일 있는지 체크
        /// </summary>
        public bool HasStyle(string name)
        {
            // Compares by exact, case-sensitive local name and stops at the first match.
            foreach (var o in m_lstStyle)
                if (o.LocalName == name)
                    return true;
            return false;
        }

        /// <summary>
        /// 스타일 아이디 리턴
        /// </summary>
        public int IsCharStyle(UInt16 wCharID)
        {
            // Returns the index of the first style whose char shape ID matches, or -1 when none
            // does.
            for (int i = 0; i < m_lstStyle.Count; ++i)
            {
                var style = m_lstStyle[i];
                if (style.CharShapeID == wCharID)
                    return i;
            }
            return -1;
        }
    };
};
