/*
 * Holds one list of paragraphs, plus the extra layout data that comes before it when the list is a
 * caption, a table cell or a text box. The constructor reads a paragraph count and a property
 * word, then the block chosen by ContainerType. Paragraphs are added afterwards through
 * AddParagraph. FinalizeParagraph must run after the last one: it stores a word count for each
 * paragraph and gathers their controls. SetInvalidWords, SetValidWords, FindParagraphByWordIndex
 * and FindControl all rely on that data, and they map list-wide word indexes to paragraphs by
 * summing those counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using HwpLib.HWP;

namespace HwpLib.Control
{
    /// <summary>
    /// 문단들의 목록을 나타내는 리스트 헤더.
    /// </summary>
    public class HLListHeader
    {
        /// <summary>
        /// Selects which extra block the constructor reads after the common header. Default reads
        /// no extra block.
        /// </summary>
        public enum ContainerType { Default = 0, Caption = 1, Cell = 2, Textbox = 3 }

        /// <summary>
        /// ParagraphCount returns this stored value, not the current size of m_lstParagraph.
        /// </summary>
        private ushort m_wParagraphCount;
        /// <summary>
        /// Bit fields: bits 0-2 hold the text direction, bits 3-4 the line feed and bits 21-22 the
        /// vertical alignment.
        /// </summary>
        private uint m_dwProperty;
        private List<HLParagraph> m_lstParagraph;


        // Caption
        protected uint m_dwCaptionProperty;
        protected uint m_dwCaptionWidth;
        protected ushort m_wCaptionSpace;
        protected uint m_dwCaptionTextWidth;

        // Cell(TableData)
        protected ushort m_wCellProperty;
        protected ushort m_wColumn;
        protected ushort m_wRow;
        protected ushort m_wColumnSpan;
        protected ushort m_wRowSpan;
        protected uint m_dwCellWidth;
        protected uint m_dwCellHeight;
        protected ushort m_wCellLeftMargin;
        protected ushort m_wCellRightMargin;
        protected ushort m_wCellTopMargin;
        protected ushort m_wCellBottomMargin;
        protected ushort m_wCellBorderFillID;
        /// <summary>
        /// Stays null when the border-fill ID is zero.
        /// </summary>
        protected BorderFill m_refCellBorderFill;

        // TextArt
        protected uint m_dwTextMaxWidth;

        // 낱말 갯수를 미리 계산해둔다.
        int[] m_lstWordCount;

        /// <summary>
        /// Which block is read after the common header depends only on _type, not on the record.
        /// </summary>
        public HLListHeader(HLParagraph _para, HwpRecord _record, ContainerType _type)
        {
            if (_record.ID != TagID.HWPTAG_LIST_HEADER)
                throw new HLInvalidTagException(TagID.HWPTAG_LIST_HEADER, _record.ID);

            m_refParagraph = _para;

            MemoryStream stream = new MemoryStream(_record.Data);
            BinaryReader br = new BinaryReader(stream);

            m_wParagraphCount = br.ReadUInt16();
            m_dwProperty = br.ReadUInt32();
            // This only reserves capacity; the list starts empty and fills through AddParagraph.
            m_lstParagraph = new List<HLParagraph>(m_wParagraphCount);

            switch (_type)
            {
                case ContainerType.Caption:
                    // Two bytes come before the caption fields and are skipped.
                    br.ReadUInt16(); // n aa
                    m_dwCaptionProperty = br.ReadUInt32(); // n caption_position
                    m_dwCaptionWidth = br.ReadUInt32();
                    m_wCaptionSpace = br.ReadUInt16(); // n caption_size
                    m_dwCaptionTextWidth = br.ReadUInt32();
                    break;
                case ContainerType.Cell:
                    m_wCellProperty = br.ReadUInt16();
                    m_wColumn = br.ReadUInt16();
                    m_wRow = br.ReadUInt16();
                    m_wColumnSpan = br.ReadUInt16();
                    m_wRowSpan = br.ReadUInt16();
                    m_dwCellWidth = br.ReadUInt32();
                    m_dwCellHeight = br.ReadUInt32();
                    m_wCellLeftMargin = br.ReadUInt16();
                    m_wCellRightMargin = br.ReadUInt16();
                    m_wCellTopMargin = br.ReadUInt16();
                    m_wCellBottomMargin = br.ReadUInt16();
                    m_wCellBorderFillID = br.ReadUInt16();
                    // Border-fill IDs are 1-based, so ID 3 fetches entry 2 from DocInfo.
                    if (m_wCellBorderFillID > 0)
                        m_refCellBorderFill = HLDocument.CurrentDocument.DocInfo.GetBorderFill(m_wCellBorderFillID - 1);
                    break;
                case ContainerType.Textbox:
                    // Text box margins are stored in the cell margin fields, and the Textbox
                    // properties read them back from there.
                    m_wCellLeftMargin = br.ReadUInt16(); // m_wTextboxLeftMargin
                    m_wCellRightMargin = br.ReadUInt16(); // m_wTextboxRightMargin
                    m_wCellTopMargin = br.ReadUInt16(); // m_wTextboxTopMargin
                    m_wCellBottomMargin = br.ReadUInt16(); // m_wTextboxBottomMargin
                    m_dwTextMaxWidth = br.ReadUInt32();
                    break;
            }

            br.Close();
            stream.Close();
        }

        /// <summary>
        /// 이 리스트에 포함되어있는 문단들의 개수를 반환한다.
        /// </summary>
        public int ParagraphCount { get { return m_wParagraphCount; } }

        /// <summary>
        /// 이 리스트에 포함되어있는 문단들을 반환한다.
        /// </summary>
        public List<HLParagraph> Paragraphs { get { return m_lstParagraph; } }

        /// <summary>
        /// 문서의 글쓰기 방향을 구한다.
        /// 항상 '가로'
        /// </summary>
        public String TextDirection { get { return HLConstant.SECTION_TEXT_DIRECTION[m_dwProperty & 0x7]; } }

        /// <summary>
        /// 줄나눔 방향(캡션)
        /// 0: 오른쪽 한 줄로(한 줄 표시) == NONE
        /// 1: 왼쪽 한 줄로(한 줄 표시)  == NONE
        /// 2: 오른쪽으배 (여러 줄 표시) == WORD
        /// 3: 왼쪽으로배(여러 줄 표시)  == CHAR
        /// //
        /// 정렬 방법(표/글상자)
        /// 0x00, 0x01: ??
        /// 0x02: 문단 왼쪽(글자) START
        /// 0x22: Left 정렬
        /// 0x42: Right 정렬.
        /// 0x52: 양쪽정렬
        /// 0x32: Center(수파)
        /// 0x82: Top(세파)
        /// 0xc2: Bottom(세파)
        /// 0xb2: Center(세파)
        /// //
        /// 세로 정렬(셀)
        /// 0: 위
        /// 1: 가운데
        /// 2: 아래
        /// </summary>
        public String LineFeed { get { return HLConstant.CONTAINER_LINE_FEED[(m_dwProperty >> 3) & 0x3]; } }

        public String VerticalAlign { get { return HLConstant.CONTAINER_VERTICAL_ALIGN[(m_dwProperty >> 21) & 0x3]; } }

        /// <summary>
        /// 이 컨테이너에 들어있는 텍스트의 낱말 수를 구한다.
        /// //
        /// 
        /// 낱말을 구하는 방법이 아주 교묘하게 구분이 필요하다;
        /// 1) 연속된 공백 구분
        /// 2) 영문의 형태소 구분
        /// </summary>
        public int WordCount
        {
            get
            {
                string text = this.GetText();
                // Empty entries are removed, so runs of whitespace count once. For example, "a
                // b\r\nc" gives 3.
                return text.Split(stSplitStrings, System.StringSplitOptions.RemoveEmptyEntries).Length;
            }
        }

        ///////////////////////////////////////////////////////////////////////
        // * Caption

        public uint CaptionWidth { get { return m_dwCaptionWidth; } }

        public ushort CaptionSpace { get { return m_wCaptionSpace; } }

        public uint CaptionTextWidth { get { return m_dwCaptionTextWidth; } }

        /// <summary>
        /// 캡션이 배치되는 방향
        /// 0x00: Left 왼쪽
        /// 0x01: Right 오른쪽
        /// 0x02: Top 위
        /// 0x03: Bottom 아래
        /// </summary>
        public String CaptionDirection
        {
            get
            {
                // The low two bits give the direction. Values 0 and 1 also append the vertical
                // alignment, while 2 and 3 return the direction alone.
                uint cpo = (m_dwCaptionProperty & 0x3);
                switch (cpo)
                {
                    case 0:
                    case 1:
                        return HLConstant.COMMON_DIRECTION[cpo] + " " + this.VerticalAlign;
                    default:
                        return HLConstant.COMMON_DIRECTION[cpo];
                }
            }
        }

        /// <summary>
        /// Bit 2 of the caption property word.
        /// </summary>
        public Boolean IsMarginInCaptionWidth { get { return ((m_dwCaptionProperty & 0x4) == 0x4); } }

        ///////////////////////////////////////////////////////////////////////
        // * Cell 영역


        public HLDocument Document { get { return m_refParagraph.Document; } }

        public ushort CellColumn { get { return m_wColumn; } }

        public ushort CellRow { get { return m_wRow; } }

        public ushort CellColumnSpan { get { return m_wColumnSpan; } }

        public ushort CellRowSpan { get { return m_wRowSpan; } }

        public uint CellWidth { get { return m_dwCellWidth; } }

        public uint CellHeight { get { return m_dwCellHeight; } }

        public ushort CellLeftMargin { get { return m_wCellLeftMargin; } }

        public ushort CellRightMargin { get { return m_wCellRightMargin; } }

        public ushort CellTopMargin { get { return m_wCellTopMargin; } }

        public ushort CellBottomMargin { get { return m_wCellBottomMargin; } }

        public ushort CellBorderFillID { get { return m_wCellBorderFillID; } }

        public BorderFill CellBorderFill { get { return m_refCellBorderFill; } }


        ///////////////////////////////////////////////////////////////////////
        // * Textbox 영역

        public ushort TextboxLeftMargin { get { return m_wCellLeftMargin; } }

        /// <summary>
        /// These properties read the same fields as the cell margins; they are filled only for a
        /// Textbox list.
        /// </summary>
        public ushort TextboxRightMargin { get { return m_wCellRightMargin; } }

        public ushort TextboxTopMargin { get { return m_wCellTopMargin; } }

        public ushort TextboxBottomMargin { get { return m_wCellBottomMargin; } }

        public uint TextboxMaxWidth { get { return m_dwTextMaxWidth; } }

        ///////////////////////////////////////////////////////////////////////

        public string GetText()
        {
            StringBuilder text = new StringBuilder();
            // Paragraphs are joined with CRLF, and the last one is appended outside the loop so
            // there is no trailing break. The list needs at least one paragraph, because Last
            // throws on an empty sequence.
            for (int i = 0; i < m_lstParagraph.Count - 1; i++)
                text.Append(m_lstParagraph[i].GetTextWithControl() + "\r\n");
            text.Append(m_lstParagraph.Last<HLParagraph>().GetTextWithControl());

            return text.ToString();
        }

        internal void FinalizeParagraph()
        {
            // The count array is rebuilt on each call, but controls are appended every time, so a
            // second call lists each control twice.
            m_lstWordCount = new int[m_lstParagraph.Count];

            for (int i = 0; i < m_lstParagraph.Count; i++)
            {
                //---
                string text = m_lstParagraph[i].GetTextOnly();
                // Each paragraph's count is the number of pieces plus one. These counts set the
                // word-index ranges that the lookup methods below use.
                int cnt_word = ExtensionMethods.Split(text, false, new string[] { " ", "\t", "\n" }).Length + 1;

                m_lstWordCount[i] = cnt_word;

                //---
                m_lstControl.AddRange(m_lstParagraph[i].Controls);
            }
        }

        /// <summary>
        /// 맞춤법 오류 표시
        /// </summary>
        /// <param name="_lstInvalid">낱말 오류 index 집합</param>
        public void SetInvalidWords(int[] _lstInvalid)
        {
            // Each list-wide index is turned into a paragraph-local index. With counts [3, 4],
            // index 5 passes paragraph 0 (next=3), falls in paragraph 1 (next=7) and becomes local
            // index 5-3=2.
            for (int i = 0; i < _lstInvalid.Length; i++)
            {
                int invalid = _lstInvalid[i];
                int curr = 0;
                int next = 0;
                // An index at or beyond the total word count matches no paragraph and is skipped.
                for (int j = 0; j < m_lstWordCount.Length; j++)
                {
                    next += m_lstWordCount[j];
                    if (invalid < next)
                    {
                        m_lstParagraph[j].SetInvalidWord(invalid - curr);
                        break;
                    }
                    curr = next;
                }
            }
        }

        /// <summary>
        /// (실제로 검사한) 맞춤법 오류 제거
        /// </summary>
        /// <param name="_lstValid">검사된 낱말</param>
        public void SetValidWords(int[] _lstValid)
        {
            // Uses the same range walk as SetInvalidWords, passing the local index to
            // SetValidWord.
            for (int i = 0; i < _lstValid.Length; i++)
            {
                int valid = _lstValid[i];
                int curr = 0;
                int next = 0;
                for (int j = 0; j < m_lstWordCount.Length; j++)
                {
                    next += m_lstWordCount[j];
                    if (valid < next)
                    {
                        m_lstParagraph[j].SetValidWord(valid - curr);
                        break;
                    }
                    curr = next;
                }
            }
        }

        /// <summary>
        /// 낱말의 위치(index)로 문단을 얻는다.
        /// </summary>
        /// <param name="_wordIndex">문서 전체에서 시작하는 낱말의 index, 찾지 못하면 null을 반환한다.</param>
        public HLParagraph FindParagraphByWordIndex(int _wordIndex)
        {
            // Returns the paragraph whose summed range contains the index, or null past the end.
            // FinalizeParagraph must have run first.
            int curr = 0;
            int next = 0;
            for (int j = 0; j < m_lstWordCount.Length; j++)
            {
                next += m_lstWordCount[j];
                if (_wordIndex < next)
                {
                    return m_lstParagraph[j];
                }
                curr = next;
            }

            return null;
        }

        public List<HLControl> FindControl(String _szID)
        {
            // Matches the exact ID, and only among controls gathered by FinalizeParagraph.
            return m_lstControl.FindAll(delegate(HLControl _ctrl) { return _ctrl.ID == _szID; });
        }

        public void AddParagraph(HwpRecord _record)
        {
            // The new paragraph uses the parent paragraph's document, not
            // HLDocument.CurrentDocument.
            HLParagraph paragraph = new HLParagraph(this.Document, _record);
            m_lstParagraph.Add(paragraph);
        }

        public HLParagraph GetParagraph(int _index)
        {
            // Throws ArgumentOutOfRangeException for an index outside the list.
            return m_lstParagraph[_index];
        }

        ///////////////////////////////////////////////////////////////////////

        private List<HLControl> m_lstControl = new List<HLControl>();

        /// <summary>
        /// The parent paragraph, used only to reach the document.
        /// </summary>
        private HLParagraph m_refParagraph = null;

        /// <summary>
        /// Separators shared by WordCount; with RemoveEmptyEntries, consecutive separators add no
        /// words.
        /// </summary>
        private static string[] stSplitStrings = new string[] { " ", "\t", "\r\n", "\n" };
    }
}
