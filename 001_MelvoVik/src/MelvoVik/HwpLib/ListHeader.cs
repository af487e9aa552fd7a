/*
 * Parses a list-header record, the shared head of a paragraph list inside a note, caption, cell or
 * text box, and then collects the paragraphs that follow it. The record constructor reads the
 * paragraph count and the common property bits, then the trailing fields chosen by ContainerType.
 * It leaves Paragraphs empty, so the caller must call Add once for each following paragraph
 * record, in order. Add chains the paragraphs through Prev and Next, and the range search walks
 * that chain. Text, Font and ParagraphFormat are derived from the collected paragraphs, and
 * GetControl and FindControl search the controls inside them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using static MelvoVik.HwpLib.Constants;

namespace MelvoVik.HwpLib {
    public class ListHeader {
        /// <summary>문단 개수</summary>
        public int ParagraphCount { get; private set; }

        /// <summary>문단 (Paragraph 의 List)</summary>
        public List<Paragraph> Paragraphs { get; private set; }

        /// <summary>글자 방향 (가로, 세로)</summary>
        public string TextDirection { get; private set; }

        /// <summary>줄바꿈 (일반, 단어, 문자)</summary>
        public string LineFeed { get; private set; }

        /// <summary>세로 정렬 (위, 가운데, 아래)</summary>
        public string VerticalAlign { get; private set; }

        /// <summary>왼쪽 여백 mm 단위 정수</summary>
        public ushort LeftMargin { get; private set; }

        /// <summary>오른쪽 여백 mm 단위 정수</summary>
        public ushort RightMargin { get; private set; }

        /// <summary>위 여백 mm 단위 정수</summary>
        public ushort TopMargin { get; private set; }

        /// <summary>아래 여백 mm 단위 정수</summary>
        public ushort BottomMargin { get; private set; }

        /// <summary>
        /// These are set only for ContainerType.Caption: the three sizes are strings from
        /// PointTomm, the direction is a label built from the interval bits, and the flag is bit 2
        /// of the interval.
        /// </summary>
        public string CaptionWidth { get; private set; }
        public string CaptionSpace { get; private set; }
        public string CaptionTextWidth { get; private set; }
        public string CaptionDirection { get; private set; }
        public bool IsMarginInCaptionWidth { get; private set; }

        /// <summary>셀 주소 (열)</summary>
        public ushort Column { get; private set; }

        /// <summary>셀 주소 (행)</summary>
        public ushort Row { get; private set; }

        /// <summary>열 방향 병합 수</summary>
        public ushort ColumnSpan { get; private set; }

        /// <summary>행 방향 병합 수</summary>
        public ushort RowSpan { get; private set; }

        /// <summary>셀 너비</summary>
        public uint CellWidth { get; private set; }

        /// <summary>셀 높이</summary>
        public uint CellHeight { get; private set; }

        /// <summary>셀 배경을 가진 BorderFill</summary>
        public BorderFill CellBorderFill { get; private set; }

        /// <summary>다른 셀과 병합 여부</summary>
        public bool IsMerged { get; internal set; }

        /// <summary>글상자의 최대 길이</summary>
        public uint MaxWidth { get; private set; }

        /// <summary>텍스트</summary>
        public string Text {
            // Joins the paragraph texts one per line. Each AppendLine adds a terminator, and the
            // last one is removed, so an empty list gives an empty string.
            get {
                StringBuilder buf = new StringBuilder();
                foreach (var paragraph in Paragraphs)
                    buf.AppendLine(paragraph.Text);
                if (buf.Length >= Environment.NewLine.Length)
                    buf.Remove(buf.Length - Environment.NewLine.Length, Environment.NewLine.Length);
                return buf.ToString();
            }
        }

        /// <summary>서식</summary>
        public CharShape Font {
            // Returns the shape of the first character-shape run of the first paragraph. It
            // returns null when there is no paragraph or that paragraph has no runs, and later
            // runs are ignored.
            get {
                if (Paragraphs.Count == 0)
                    return null;

                Paragraph.ParaCharShape[] paraCharShapes = Paragraphs[0].CharShapes;
                if (paraCharShapes.Length == 0)
                    return null;

                return paraCharShapes[0].Shape;
            }
        }

        /// <summary>문단 서식</summary>
        public ParaShape ParagraphFormat {
            get {
                if (Paragraphs.Count == 0)
                    return null;
                return Paragraphs[0].ParaShape;
            }
        }

        /// <summary>기존 ListHeader 의 값을 복사하는 생성자.</summary>
        /// <param name="obj">기존 ListHeader</param>
        public ListHeader(ListHeader obj) {
            // Copies every field. The paragraph list is new, so adding to it leaves the source
            // untouched, but it holds the same Paragraph objects, and their Prev and Next links
            // still point into the source chain.
            ParagraphCount = obj.ParagraphCount;
            Paragraphs = new List<Paragraph>(obj.Paragraphs);
            TextDirection = obj.TextDirection;
            LineFeed = obj.LineFeed;
            VerticalAlign = obj.VerticalAlign;
            LeftMargin = obj.LeftMargin;
            RightMargin = obj.RightMargin;
            TopMargin = obj.TopMargin;
            BottomMargin = obj.BottomMargin;
            CaptionWidth = obj.CaptionWidth;
            CaptionSpace = obj.CaptionSpace;
            CaptionTextWidth = obj.CaptionTextWidth;
            CaptionDirection = obj.CaptionDirection;
            IsMarginInCaptionWidth = obj.IsMarginInCaptionWidth;
            Column = obj.Column;
            Row = obj.Row;
            ColumnSpan = obj.ColumnSpan;
            RowSpan = obj.RowSpan;
            CellWidth = obj.CellWidth;
            CellHeight = obj.CellHeight;
            CellBorderFill = obj.CellBorderFill;
            IsMerged = obj.IsMerged;
            MaxWidth = obj.MaxWidth;
        }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="context">HwpDocument</param>
        /// <param name="_record">HwpRecord</param>
        /// <param name="_type">Container의 종류</param>
        public ListHeader(HwpContext context, HwpRecord _record, ContainerType _type) {
            // Only a list-header record is accepted; any other tag ID raises
            // HWPInvalidTagException before anything is read.
            if (_record.ID != TagID.HWPTAG_LIST_HEADER)
                throw new HWPInvalidTagException(TagID.HWPTAG_LIST_HEADER, _record.ID);

            using (MemoryStream stream = new MemoryStream(_record.Data))
            using (BinaryReader Reader = new BinaryReader(stream, Encoding.Unicode)) {
                ParagraphCount = Reader.ReadUInt16();
                uint dwProperty = Reader.ReadUInt32();
                // This sets capacity only: the list starts empty and Add fills it, so
                // ParagraphCount is the expected count, not the current one.
                Paragraphs = new List<Paragraph>(ParagraphCount);

                // Bits 0-2 pick the text direction, bits 3-4 the line feed and bits 21-22 the
                // vertical alignment. For example, 0x00200009 gives index 1 for all three.
                TextDirection = SECTION_TEXT_DIRECTION[dwProperty & 0x7];
                LineFeed = CONTAINER_LINE_FEED[(dwProperty >> 3) & 0x3];
                VerticalAlign = CONTAINER_VERTICAL_ALIGN[(dwProperty >> 21) & 0x3];

                // The remaining bytes depend on the container kind, and Default reads nothing
                // more.
                switch (_type) {
                    case ContainerType.Caption:
                        // Two bytes are skipped before the caption interval field.
                        Reader.ReadUInt16();
                        uint dwInterval = Reader.ReadUInt32();
                        CaptionWidth = PointTomm(Reader.ReadUInt32(), 2);
                        CaptionSpace = PointTomm(Reader.ReadUInt16(), 2);
                        CaptionTextWidth = PointTomm(Reader.ReadUInt32(), 2);

                        // The low two bits of the interval pick the direction. For 0 and 1 the
                        // vertical alignment label is appended after a space; for 2 and 3 the
                        // direction label stands alone.
                        uint dir = dwInterval & 0x3;
                        switch (dir) {

                            case 0:
                                CaptionDirection = COMMON_DIRECTION[dir] + " " + VerticalAlign;
                                break;
                            case 1:
                                CaptionDirection = COMMON_DIRECTION[dir] + " " + VerticalAlign;
                                break;
                            default:
                                CaptionDirection = COMMON_DIRECTION[dir];
                                break;
                        }

                        IsMarginInCaptionWidth = ((dwInterval & 4) == 4);
                        break;

                    case ContainerType.Cell:
                        // The first two bytes are read and not used; the cell address and spans
                        // follow.
                        ushort Unknown = Reader.ReadUInt16();
                        Column = Reader.ReadUInt16();
                        Row = Reader.ReadUInt16();
                        ColumnSpan = Reader.ReadUInt16();
                        RowSpan = Reader.ReadUInt16();

                        CellWidth = Reader.ReadUInt32();
                        CellHeight = Reader.ReadUInt32();

                        // Cell margins are kept as read, with no unit conversion, unlike the
                        // caption sizes.
                        LeftMargin = Reader.ReadUInt16();
                        RightMargin = Reader.ReadUInt16();
                        TopMargin = Reader.ReadUInt16();
                        BottomMargin = Reader.ReadUInt16();

                        // Border-fill IDs are one-based and 0 means none. An ID of 0 leaves
                        // CellBorderFill null, while 3 looks up GetMeta<BorderFill>(2).
                        ushort bfId = Reader.ReadUInt16();
                        if (bfId > 0)
                            CellBorderFill = context.GetMeta<BorderFill>(bfId - 1);
                        break;

                    // Text boxes carry margins and a maximum width but no cell address.
                    case ContainerType.TextBox:
                        LeftMargin = Reader.ReadUInt16();
                        RightMargin = Reader.ReadUInt16();
                        TopMargin = Reader.ReadUInt16();
                        BottomMargin = Reader.ReadUInt16();
                        MaxWidth = Reader.ReadUInt32();
                        break;
                }
            }
        }

        /// <summary>Paragraph 추가</summary>
        /// <param name="context">Document</param>
        /// <param name="_record">Paragraph</param>
        public void Add(HwpContext context, HwpRecord _record) {
            // Builds the paragraph from its record, then links it after the current last paragraph
            // so the range search can walk Next.
            Paragraph paragraph = new Paragraph(context, _record);
            if (Paragraphs.Count != 0) {
                Paragraph previous = Paragraphs[Paragraphs.Count - 1];
                previous.Next = paragraph;
                paragraph.Prev = previous;
            }
            Paragraphs.Add(paragraph);
            // Index is one-based, so the first paragraph added gets 1, whereas Get takes a
            // zero-based position.
            paragraph.Index = Paragraphs.Count;
        }

        /// <summary>Paragraph 얻기</summary>
        /// <param name="_index">문단번호</param>
        /// <returns>Paragraph</returns>
        public Paragraph Get(int _index) {
            // Out-of-range positions, including negative ones, return null rather than throwing.
            if (_index < 0 || Paragraphs.Count <= _index)
                return null;
            return Paragraphs[_index];
        }

        /// <summary>_index 번째 Control 을 반환.</summary>
        /// <param name="_id">컨트롤 ID</param>
        /// <param name="_index">인덱스 (1~)</param>
        /// <returns>컨트롤</returns>
        public Control GetControl(string _id, int _index = 1) {
            if (_index < 1)
                return null;
            // The one-based _index counts matches across all paragraphs in order. With three
            // matches, 3 returns the last one and 4 returns null.
            List<Control> list = new List<Control>(FindControl(_id));
            if (_index > list.Count)
                return null;
            return list[_index - 1];
        }

        /// <summary>_start, _end 사이에 있는 _index 번째 Control 을 반환</summary>
        /// <param name="_id">컨트롤 ID</param>
        /// <param name="_start">시작 문단</param>
        /// <param name="_end">종료 문단</param>
        /// <param name="_index">인덱스 (1~)</param>
        /// <returns>컨트롤</returns>
        public Control GetControl(string _id, Paragraph _start, Paragraph _end = null, int _index = 1) {
            if (_index < 1)
                return null;
            // Uses the same one-based counting, limited to the paragraphs from _start to _end.
            List<Control> list = new List<Control>(FindControl(_id, _start, _end));
            if (_index > list.Count)
                return null;
            return list[_index - 1];
        }

        /// <summary>_id 와 일치하는 모든 컨트롤을 반환한다.</summary>
        /// <param name="_id">컨트롤 ID</param>
        /// <returns></returns>
        public IEnumerable<Control> FindControl(string _id) {
            foreach (var para in Paragraphs)
                foreach (var ctrl in para.FindControl(_id))
                    yield return ctrl;
        }

        /// <summary>
        /// Works like FindControl(_id) but yields only matches that are also of type T.
        /// </summary>
        public IEnumerable<T> FindControl<T>(string _id) where T : Control {
            foreach (var para in Paragraphs)
                foreach (var ctrl in para.FindControl(_id))
                    if (ctrl is T companion)
                        yield return companion;
        }

        /// <summary>_start 부터 _end 까지 _id와 일치하는 모든 컨트롤을 반환한다.</summary>
        /// <param name="_id">컨트롤 ID</param>
        /// <param name="_start">시작 문단</param>
        /// <param name="_end">종료 문단</param>
        /// <returns></returns>
        public IEnumerable<Control> FindControl(string _id, Paragraph _start, Paragraph _end = null) {
            // An empty list yields nothing.
            if (Paragraphs.Count == 0)
                yield break;

            // A null bound means the first or last paragraph. A bound that is not in this list
            // ends the search with no results.
            if (_start == null)
                _start = Paragraphs[0];
            else if (!Paragraphs.Contains(_start))
                yield break;

            if (_end == null)
                _end = Paragraphs[Paragraphs.Count - 1];
            else if (!Paragraphs.Contains(_end))
                yield break;

            Paragraph para = _start;
            // Stops at the paragraph whose Prev is _end, so _end itself is included. When _start
            // equals _end, exactly one paragraph is searched.
            while (para != null && para.Prev != _end) {
                foreach (var ctrl in para.FindControl(_id))
                    yield return ctrl;
                para = para.Next;
            }
        }
        /// <summary>
        /// Chooses which trailing fields the record constructor reads.
        /// </summary>
        public enum ContainerType {
            Default = 0x0,
            Caption = 0x1,
            Cell = 0x2,
            TextBox = 0x3
        }
    }
    
}
