/*
 * Builds the page and paragraph model from HWP records, decoding each paragraph's text, character
 * and line layout, numbering or bullet head and embedded controls. A Paragraph is built from a
 * PARA_HEADER record and then reads its child records in a fixed order: text, char shapes, line
 * segments, range tags, then control headers. Those records are consumed in step with the control
 * codes found in the text. Paragraphs share numbering counters and an open-field stack through
 * HwpContext, so they must be built in document order. Pages chain to each other and collect
 * paragraphs, and callers search both for controls by ID.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// One page of the document: its section settings, header and footer, page-number setup and
    /// paragraphs, linked to the neighbouring pages through Prev and Next.
    /// </summary>
    public class Page
    {
        /// <summary>
        /// Raw header and footer for this page; the public Header and Footer properties return null
        /// instead of these whenever PageHide hides them.
        /// </summary>
        Header header = null;

        Footer footer = null;

        public SectionDefine SectionDefine { get; private set; }

        /// <summary>
        /// Reads through to SectionDefine, so it throws if the page was made with the parameterless
        /// constructor and SectionDefine was never set.
        /// </summary>
        public SectionDefine.PageDef PageDefine
        {
            get => SectionDefine.PageDefine;
        }

        /// <summary>
        /// Picks the border/fill by page parity: a specific odd or even setting wins unless it is
        /// marked IsDefault, in which case the shared BothPageBorderFill is used.
        /// </summary>
        public SectionDefine.PageBorderFill PageBorderFill
        {
            get
            {
                // Example: Number 4 is even, so EvenPageBorderFill is returned unless it
                // IsDefault, in which case BothPageBorderFill is returned; Number 3 takes the odd
                // branch.
                if (Number % 2 == 0)
                    return this.SectionDefine.EvenPageBorderFill.IsDefault ? this.SectionDefine.BothPageBorderFill : this.SectionDefine.EvenPageBorderFill;
                else
                    return this.SectionDefine.OddPageBorderFill.IsDefault ? this.SectionDefine.BothPageBorderFill : this.SectionDefine.OddPageBorderFill;
            }
        }

        /// <summary>
        /// Returns null when no header is assigned or when PageHide hides the header on this page;
        /// otherwise returns the stored header.
        /// </summary>
        public Header Header
        {
            get
            {
                if (header == null)
                    return null;
                else if (PageHide != null && PageHide.Header)
                    return null;

                return header;
            }
            set { header = value; }
        }

        /// <summary>
        /// Same hiding rule as Header, driven by PageHide.Footer.
        /// </summary>
        public Footer Footer
        {
            get
            {
                if (footer == null)
                    return null;
                else if (PageHide != null && PageHide.Footer)
                    return null;

                return footer;
            }
            set { footer = value; }
        }

        public PageNumberPosition NumberPosition { get; set; }

        public PageHide PageHide { get; set; }

        /// <summary>
        /// True only when a number position exists and PageHide does not hide the page number.
        /// </summary>
        public bool ShowNumber
        {
            get
            {
                if (NumberPosition == null)
                    return false;
                else if (PageHide != null && PageHide.NumberPosition)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// 1-based page number; the chaining constructor sets it to the previous page's number plus
        /// one.
        /// </summary>
        public int Number { get; set; }

        public List<Paragraph> Paragraphs { get; private set; }

        /// <summary>
        /// Joins the text of all paragraphs, one per line, in list order.
        /// </summary>
        public string Text
        {
            get
            {
                var sb = new StringBuilder();

                foreach (var para in Paragraphs)
                {
                    sb.AppendLine(para.Text);
                }

                // Drops the trailing line terminator (two characters on Windows, one under Mono),
                // so no separator follows the last paragraph.
                if (sb.Length >= Environment.NewLine.Length)
                    sb.Remove(sb.Length - Environment.NewLine.Length, Environment.NewLine.Length);

                return sb.ToString();
            }
        }

        public Document Document { get; internal set; }

        /// <summary>
        /// Set by the chaining constructor; a page made with the parameterless constructor has both
        /// links null until something else sets them.
        /// </summary>
        public Page Prev { get; internal set; }

        public Page Next { get; internal set; }

        /// <summary>
        /// Starts at page 1 with no paragraphs; the Debug.WriteLine call only runs in debug builds.
        /// </summary>
        public Page()
        {
            Debug.WriteLine("Page 생성");
            this.Number = 1;
            this.Paragraphs = new List<Paragraph>();
        }

        /// <summary>
        /// Creates the page that follows prev, taking the current SectionDefine from the context
        /// and linking both pages in each other's Prev/Next.
        /// </summary>
        public Page(HwpContext context, Page prev)
            : this()
        {
            SectionDefine = context.GetContext<SectionDefine>();

            if (prev != null)
            {
                // The page-number setup carries over from the previous page, so it stays in effect
                // until something assigns a new one.
                this.NumberPosition = prev.NumberPosition;
                this.Number = prev.Number + 1;
                prev.Next = this;
                this.Prev = prev;
            }

            // Header and footer are looked up by page number, so this must run after Number has
            // been set from prev; otherwise every page would look them up as page 1.
            this.Header = context.GetPageContext<Header>(Number);
            this.Footer = context.GetPageContext<Footer>(Number);
        }

        /// <summary>
        /// Out-of-range indexes, negative or past the end, give null instead of throwing.
        /// </summary>
        public Paragraph Get(int _index)
        {
            if ((_index < 0) || (_index >= Paragraphs.Count))
                return null;

            return Paragraphs[_index];
        }

        public void Add(Paragraph _paragraph)
        {
            Paragraphs.Add(_paragraph);
        }

        /// <summary>
        /// Searches each paragraph in order, including controls nested in headers, notes, tables
        /// and text boxes (see Paragraph.FindControl).
        /// </summary>
        public IEnumerable<Control> FindControl(string _id)
        {
            foreach (var para in Paragraphs)
            {
                foreach (var ctrl in para.FindControl(_id))
                    yield return ctrl;
            }
        }

        /// <summary>
        /// Limits the search to the paragraphs from _start to _end inclusive, walking the
        /// Paragraph.Next links; a null bound means the first or last paragraph, and a bound not on
        /// this page yields nothing.
        /// </summary>
        public IEnumerable<Control> FindControl(string _id, Paragraph _start, Paragraph _end = null)
        {
            if (Paragraphs.Count == 0)
                yield break;

            if (_start == null)
                _start = Paragraphs[0];
            else if (!Paragraphs.Contains(_start))
                yield break;

            if (_end == null)
                _end = Paragraphs[Paragraphs.Count - 1];
            else if (!Paragraphs.Contains(_end))
                yield break;

            var current = _start;

            // Stops once the paragraph just after _end is reached. Example: with A, B, C linked
            // and _end = B, A and B are searched and C stops the loop because C.Prev is B; a null
            // Next also ends the walk.
            while (current != null && current.Prev != _end)
            {
                foreach (var ctrl in current.FindControl(_id))
                    yield return ctrl;

                current = current.Next;
            }
        }

        /// <summary>
        /// Direct controls of every paragraph in order; unlike FindControl, this does not descend
        /// into tables, notes or text boxes.
        /// </summary>
        public IEnumerable<Control> Controls
        {
            get
            {
                foreach (var para in Paragraphs)
                {
                    foreach (var ctrl in para.Controls)
                        yield return ctrl;
                }
            }
        }

        /// <summary>
        /// Filters Controls by type, so only shapes sitting directly in the page's paragraphs are
        /// returned, not shapes inside tables or text boxes.
        /// </summary>
        public IEnumerable<ShapeComponent> Shapes
        {
            get
            {
                foreach (var ctrl in Controls)
                {
                    if (ctrl is ShapeComponent)
                        yield return (ShapeComponent)ctrl;
                }
            }
        }
    }

    /// <summary>
    /// One decoded paragraph: its head, shapes, line layout, plain text and controls, built from a
    /// PARA_HEADER record and its children and linked to neighbours through Prev and Next.
    /// </summary>
    public class Paragraph
    {
        #region Para Head

        /// <summary>
        /// Maps four-character control IDs, padded with spaces where shorter, to the type
        /// ReadControl creates. Every type here except ShapeComponent is built through a
        /// (HwpContext, HwpRecord) constructor. Several IDs share the plain Control or Field type,
        /// and an ID missing from this map makes ReadControl throw.
        /// </summary>
        private static Dictionary<string, Type> ControlMap = new Dictionary<string, Type>
        {
            { "secd", typeof(SectionDefine) },
            { "cold", typeof(ColumnDefine) },
            { "fn  ", typeof(FootNote) },
            { "en  ", typeof(EndNote) },
            { "tbl ", typeof(TableComponent) },
            { "eqed", typeof(Equation) },
            { "gso ", typeof(ShapeComponent) },
            { "atno", typeof(AutoNumber) },
            { "nwno", typeof(NewNumber) },
            { "pgct", typeof(Control) },
            { "pghd", typeof(PageHide) },
            { "pgnp", typeof(PageNumberPosition) },
            { "head", typeof(Header) },
            { "foot", typeof(Footer) },
            { "bokm", typeof(Anchor) },
            { "idxm", typeof(Control) },
            { "tcps", typeof(Control) },
            { "tdut", typeof(Subtext) },
            { "tcmt", typeof(Control) },
            { "%fmu", typeof(Formula) },
            { "%hlk", typeof(Hyperlink) },
            { "%clk", typeof(Clickset) },
            { "%dte", typeof(Field) },
            { "%ddt", typeof(Field) },
            { "%pat", typeof(Field) },
            { "%bmk", typeof(Bookmark) },
            { "%mmg", typeof(Field) },
            { "%xrf", typeof(Field) },
            { "%smr", typeof(Field) },
            { "%usr", typeof(Field) },
            { "%unk", typeof(Field) },
            { "%sig", typeof(Field) },
            { "%%*d", typeof(Field) },
            { "%%*a", typeof(Field) },
            { "%%*C", typeof(Field) },
            { "%%*S", typeof(Field) },
            { "%%*T", typeof(Field) },
            { "%%*P", typeof(Field) },
            { "%%*L", typeof(Field) },
            { "%%*c", typeof(Field) },
            { "%%*A", typeof(Field) },
            { "%%*i", typeof(Field) },
            { "%%*t", typeof(Field) },
            { "%%*r", typeof(Field) },
            { "%%*l", typeof(Field) },
            { "%%*n", typeof(Field) },
            { "%%*e", typeof(Field) },
            { "%spl", typeof(Field) },
            { "%%mr", typeof(Field) },
            { "%%me", typeof(Field) },
            { "%cpr", typeof(Field) },
        };

        #endregion

        /// <summary>
        /// Layout of one line of the paragraph: the range of text positions it covers plus
        /// position, size, spacing and flag values.
        /// </summary>
        public struct LineSegment
        {
            /// <summary>
            /// Text positions covered by this line; ReadLineSegment ends each range at the next
            /// line's start, and the last one at TextLength.
            /// </summary>
            public Range Range;
            public uint X;
            public uint Y;
            public uint Width;
            public uint Height1;
            public uint Height;
            public uint Height85;
            public uint LineSpace;
            public uint Flag;

            /// <summary>
            /// 문단 내용의 끝인가?
            /// </summary>
            public bool IsEndOfParagraph { get { return Range.End == uint.MaxValue; } }

            /// <summary>
            /// 줄의 첫 글자인가?
            /// </summary>
            public bool IsLineStart { get { return ((Flag & (uint)0x00020000) == 0x00020000); } }

            /// <summary>
            /// 줄의 마지막 글자인가?
            /// </summary>
            public bool IsLineEnd { get { return ((Flag & (uint)0x00040000) == 0x00040000); } }

            public LineSegment(Range _range, uint _x, uint _y, uint _width, uint _height1, uint _height2, uint _height85, uint _space, uint _flag)
            {
                this.Range = _range;
                this.X = _x;
                this.Y = _y;
                this.Width = _width;
                this.Height1 = _height1;
                this.Height = _height2;
                this.Height85 = _height85;
                this.LineSpace = _space;
                this.Flag = _flag;
            }

            /// <summary>
            /// Flag is printed in hexadecimal so its bits can be read directly.
            /// </summary>
            public override string ToString()
            {
                return string.Format("RANGE: {0} X: {1} Y: {2} WIDTH: {3} HEIGHT1: {4} HEIGHT2: {5} FLAG: {6}", Range.ToString(), X, Y, Width, Height1, Height, Flag.ToString("X"));
            }
        }

        /// <summary>
        /// A run of paragraph text drawn with one CharShape; CreateTextAndControls fills Text once
        /// it knows where the next run begins.
        /// </summary>
        public class ParaCharShape
        {
            /// <summary>
            /// 이 CharShape로 출력되는 텍스트
            /// </summary>
            /// <value>The text.</value>
            public string Text { get; internal set; }

            /// <summary>
            /// Resolved from the document's CharShape table by the ID stored in PARA_CHAR_SHAPE.
            /// </summary>
            public CharShape Shape { get; private set; }

            /// <summary>
            /// 이 글자모양의 시작하는 인덱스
            /// </summary>
            internal uint Index { get; private set; }

            /// <summary>
            /// Only ReadCharShape creates these, pairing each start position with its resolved
            /// shape.
            /// </summary>
            internal ParaCharShape(uint _index, CharShape _charshape)
            {
                Index = _index;
                Shape = _charshape;
            }
        }

        /// <summary>
        /// 컨트롤 값을 정리하여 short(WORD)형의 문단내 인덱스 구간을 가진다.
        /// </summary>
        public struct RangeTag
        {
            /// <summary>
            /// Packs an 8-bit tag in the top byte and 24 bits of data below it.
            /// </summary>
            private uint dwTag;            // extend: FLAG, data: DATA
            public Range Range;         // Extend 코드의 시작/끝 index

            /// <summary>
            /// Example: a packed value of 0x01ABCDEF gives Tag 0x01 and Data 0xABCDEF.
            /// </summary>
            public uint Tag { get { return dwTag >> 24; } }

            public uint Data { get { return dwTag & 0x00ffffff; } }

            public RangeTag(uint _tag, Range _range)
            {
                dwTag = _tag;
                Range = _range;
            }
        }

        protected struct ControlInfo
        {
            public bool IsExtend;
            public string ID;
            public Range Range;

            public ControlInfo(bool _isExtend, string _szID, Range _range)
            {
                IsExtend = _isExtend;
                ID = _szID;
                Range = _range;
            }
        }

        /// <summary>
        /// 문단의 구성 요소(char, control, inline)
        /// </summary>
        public struct CharOutput
        {
            /// <summary>
            /// 출력될 글자
            /// </summary>
            public string Char;

            /// <summary>
            /// 이 글자의 글자모양
            /// </summary>
            public ParaCharShape CharShape;

            /// <summary>
            /// 이 글자가 출력될 필요 없는 글자인가?
            /// </summary>
            public bool IsInvalid;

            public CharOutput(string _char, ParaCharShape _charshape, bool _isInvalid)
            {
                Char = _char;
                CharShape = _charshape;
                IsInvalid = _isInvalid;
            }
        }
        
        /// <summary>
        /// 문단의 Stream을 구성하는 Header 정보
        /// </summary>
        byte StyleID;
        /// <summary>
        /// Entry counts from PARA_HEADER; ReadCharShape, ReadRangeTag and ReadLineSegment size
        /// their arrays from these, so ReadHeader must run first.
        /// </summary>
        ushort CharShapeCount;
        ushort RangeTagCount;
        ushort LineCount;
        /// <summary>
        /// Set in the constructor from the PARA_TEXT byte array's length (0 when there is no text)
        /// before ReadLineSegment uses it to end the last line's range.
        /// </summary>
        int TextLength;

        // PARA_HEADER 정보 플래그
        private byte Flag { get; set; }
        /// <summary>
        /// 구역의 첫 문단인가?
        /// </summary>
        public bool IsNewSection { get { return ((Flag & Constants.PARA_DIVISION_SECTION_DEF) == Constants.PARA_DIVISION_SECTION_DEF); } }
        /// <summary>
        /// 페이지를 새로 시작하는 문단인가?
        /// </summary>
        public bool IsNewPage { get { return ((Flag & Constants.PARA_DIVISION_PAGE) == Constants.PARA_DIVISION_PAGE); } }
        /// <summary>
        /// 단정의를 새로 시작하는 문단인가?
        /// </summary>
        public bool IsNewColumnDefine { get { return ((Flag & Constants.PARA_DIVISION_COLUMN_DEF) == Constants.PARA_DIVISION_COLUMN_DEF); } }
        /// <summary>
        /// 단을 새로 시작하는 문단인가?
        /// </summary>
        public bool IsNewColumn { get { return ((Flag & Constants.PARA_DIVISION_COLUMN) == Constants.PARA_DIVISION_COLUMN); } }

        /// <summary>
        /// Text shown before the paragraph: a numbering string or bullet character followed by a
        /// space, or empty for other head types.
        /// </summary>
        public string ParaHead { get; private set; }
        public ParaShape ParaShape { get; private set; }
        public Numbering Numbering { get; private set; }
        public Numbering.Stage NumberingStage { get { return Numbering[ParaShape.Stage]; } }
        public Bullet Bullet { get; private set; }
        /// <summary>
        /// 문단의 스타일(문단의 모양 및 스타일)
        /// </summary>
        public Style Style { get; private set; }
        /// <summary>
        /// One entry per PARA_CHAR_SHAPE pair, in record order; each Text is filled by
        /// CreateTextAndControls.
        /// </summary>
        public ParaCharShape[] CharShapes { get; private set; }
        /// <summary>
        /// Never null after construction: without a PARA_LINE_SEG record it holds a single segment
        /// that spans the whole text.
        /// </summary>
        public LineSegment[] LineSegments { get; private set; }
        public RangeTag[] RangeTags { get; private set; }
        /// <summary>
        /// Decoded text with control placeholders inserted through ControlText, a tab for code 9,
        /// and line breaks or hyphens from char controls.
        /// </summary>
        public string Text { get; private set; }
        /// <summary>
        /// Controls in the order their codes appear in the text; each one knows its paragraph and
        /// its offset in Text.
        /// </summary>
        public List<Control> Controls { get; private set; }
        public int Index { get; internal set; }
        public Paragraph Prev { get; internal set; }
        public Paragraph Next { get; internal set; }

        public Paragraph()
        {
            Controls = new List<Control>();
        }

        /// <summary>
        /// Decodes a paragraph from a PARA_HEADER record; any other tag throws
        /// HWPInvalidTagException.
        /// </summary>
        internal Paragraph(HwpContext context, HwpRecord _record)
            : this()
        {
            if (_record.ID != TagID.HWPTAG_PARA_HEADER)
                throw new HWPInvalidTagException(TagID.HWPTAG_PARA_HEADER, _record.ID);

            // ReadHeader fills the counts and StyleID that the readers below depend on, so it must
            // come first.
            ReadHeader(context, _record.Data);
            // Child records come in a fixed order, each of them optional; a reader that finds a
            // different tag leaves the cursor in place so the next reader can test the same
            // record.
            var record = _record.GetChild(0);

            var text = ReadText(context, record);

            this.TextLength = text == null ? 0 : text.Length;

            if (text != null)
                record = record.Next;

            // ReadCharShape runs before ReadLineSegment, and TextLength is set before it, so the
            // last line range can end at TextLength.
            if (ReadCharShape(context, record))
                record = record.Next;

            if (ReadLineSegment(context, record))
                record = record.Next;

            if (ReadRangeTag(context, record))
                record = record.Next;

            // Whatever record remains after the range tag is the first control header, which
            // CreateTextAndControls consumes as it meets control codes.
            Text = CreateTextAndControls(context, text, record).NormalizeCharacter();

            // A page break flag starts a new page in the context unless the paragraph also starts
            // a section, where the section start takes over the break.
            if ((!IsNewSection) && IsNewPage)
                context.NewPage();
        }

        /// <summary>
        /// Looks only at this paragraph's direct controls, while GetControl and FindControl also
        /// search nested containers.
        /// </summary>
        public bool HasControl(string _id)
        {
            foreach (var ctrl in Controls)
            {
                if (ctrl.ControlID == _id)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// _index is 1-based over FindControl's results, nested ones included; 0, negatives and
        /// values above the match count return null. Example: with three matching controls, _index
        /// 2 returns the second and 4 returns null.
        /// </summary>
        public Control GetControl(string _id, int _index = 1)
        {
            if (_index < 1)
                return null;

            // Runs the whole lazy search up front so the index can be checked against the count.
            var list = new List<Control>(FindControl(_id));

            if (_index > list.Count)
                return null;

            return list[_index - 1];
        }

        /// <summary>
        /// Depth-first search: a matching control is yielded before its own contents, then the
        /// search descends into header containers, note containers, every table cell, a table
        /// caption if present, and a shape's text box.
        /// </summary>
        public IEnumerable<Control> FindControl(string _id)
        {
            foreach (var ctrl in Controls)
            {
                if (ctrl.ControlID == _id)
                    yield return ctrl;

                // The descent runs whether or not the control itself matched, so controls inside a
                // non-matching table or note are still found.
                switch (ctrl)
                {
                    case Header hf:
                        {
                            foreach (var subctrl in hf.Container.FindControl(_id))
                                yield return subctrl;
                            break;
                        }
                    case Note note:
                        {
                            foreach (var subctrl in note.Container.FindControl(_id))
                                yield return subctrl;
                            break;
                        }
                    case TableComponent table:
                        {
                            foreach (var lh in table.Cells)
                            {
                                foreach (var subctrl in lh.FindControl(_id))
                                    yield return subctrl;
                            }

                            if (table.HasCaption)
                            {
                                foreach (var subctrl in table.Caption.FindControl(_id))
                                    yield return subctrl;
                            }
                            break;
                        }

                    case ShapeComponent shape:
                        {
                            if (shape.TextBox != null)
                            {
                                foreach (var subctrl in shape.TextBox.FindControl(_id))
                                    yield return subctrl;
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Direct shape controls of this paragraph only; shapes inside tables or text boxes are not
        /// included.
        /// </summary>
        public IEnumerable<ShapeComponent> FindShapeComponent()
        {
            foreach (var ctrl in Controls)
                if (ctrl is ShapeComponent shape)
                    yield return shape;
        }

        /// <summary>
        /// Counts characters per language index from Constants.GetLanguage and returns the index
        /// with the highest count.
        /// </summary>
        public int GetMajorLanguage()
        {
            var count = new int[Constants.LANGUAGE_MAX];
            var text = this.Text;

            foreach (var ch in text)
            {
                var lang = Constants.GetLanguage(ch);
                // One slot per value GetLanguage can return, 0 to LANGUAGE_USER.
                count[lang]++;
            }

            int maxval = 0;
            int max = 0;
            // The strict comparison keeps the lower index on ties, and empty text returns 0.
            for (int n = 0; n < count.Length; n++)
            {
                if (count[n] > maxval)
                {
                    maxval = count[n];
                    max = n;
                }
            }

            return max;
        }

        /// <summary>
        /// 문단의 PARA_HEADER를 읽는다.
        /// </summary>
        /// <param name="_data">PARA_HEADER</param>
        private void ReadHeader(HwpContext context, byte[] _data)
        {
            // Reads the fixed PARA_HEADER fields in order: character count, char info, flags, para
            // shape ID, style ID, division flag and the three entry counts. It also resolves the
            // paragraph head, which updates numbering shared through the context.
            using (var ms = new System.IO.MemoryStream(_data))
            {
                using (var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode))
                {
                    // The first three fields are read only to advance the reader; Text and
                    // TextLength come from the child records instead.
                    var nchars = br.ReadUInt16();
                    var charinfo = br.ReadUInt16();
                    var flags = br.ReadUInt32();
                    var paraShape = br.ReadUInt16();

                    // The para shape must be resolved before the switch, because its HeadType
                    // decides which kind of head this paragraph gets.
                    ParaShape = context.GetMeta<ParaShape>(paraShape);

                    switch (ParaShape.HeadType)
                    {
                        case "개요 문단":
                            {
                                // The outline case always uses the document's numbering entry 0,
                                // while the numbered case uses the numbering attached to the para
                                // shape.
                                var numbering = context.GetMeta<Numbering>(0);
                                var stage = ParaShape.Stage;

                                // The head text is taken before the counter moves, so this
                                // paragraph shows the current number and the next paragraph at
                                // that stage gets the following one.
                                ParaHead = Constants.GetNumberingHead(numbering, stage) + " ";

                                // This changes a numbering object shared with other paragraphs, so
                                // building paragraphs out of document order would number them
                                // wrongly.
                                numbering.IncreaseNumbering(stage);

                                Numbering = numbering;
                                break;
                            }
                        case "번호 문단":
                            {
                                var numbering = ParaShape.Numbering;
                                var stage = ParaShape.Stage;

                                ParaHead = Constants.GetNumberingHead(numbering, stage) + " ";

                                numbering.IncreaseNumbering(stage);

                                Numbering = numbering;
                                break;
                            }
                        case "글머리표 문단":
                            {
                                var bullet = ParaShape.Bullet;
                                // A bullet paragraph with no bullet attached gets an empty head
                                // instead of throwing.
                                ParaHead = bullet == null ? "" : bullet.HeadCharacter + " ";
                                Bullet = bullet;
                                break;
                            }
                        default:
                            ParaHead = string.Empty;
                            break;
                    }

                    // The style ID may be replaced later by ReadCharShape when it is 0.
                    StyleID = br.ReadByte();
                    Style = context.GetMeta<Style>(StyleID);
                    Flag = br.ReadByte();

                    // These counts size the arrays in the later readers; they are not checked
                    // against the actual record lengths.
                    CharShapeCount = br.ReadUInt16();
                    RangeTagCount = br.ReadUInt16();
                    LineCount = br.ReadUInt16();
                }
            }
        }

        /// <summary>
        /// 문단의 PARA_TEXT 태그를 읽는다.
        /// </summary>
        /// <param name="_record">PARA_TEXT를 포함하는 레코드</param>
        /// <returns></returns>
        private byte[] ReadText(HwpContext context, HwpRecord _record)
        {
            // Returns null when the record is not PARA_TEXT, which tells the constructor that the
            // paragraph has no text and that the cursor must not advance.
            if (_record.ID != TagID.HWPTAG_PARA_TEXT)
                return null;

            return _record.Data;
        }

        /// <summary>
        /// 문단의 PARA_CHAR_SHAPE 태그를 읽는다.
        /// </summary>
        /// <param name="_record">PARA_CHAR_SHAPE 태그를 포함하는 레코드</param>
        /// <returns></returns>
        private bool ReadCharShape(HwpContext context, HwpRecord _record)
        {
            if (_record.ID != TagID.HWPTAG_PARA_CHAR_SHAPE)
                return false;

            // PARA_CHAR_SHAPE holds CharShapeCount pairs of 32-bit values: a start position and a
            // CharShape ID.
            CharShapes = new ParaCharShape[CharShapeCount];

            using (var ms = new System.IO.MemoryStream(_record.Data))
            {
                using (var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode))
                {
                    // pos has an extra slot so it can hold a uint.MaxValue end marker after the
                    // last start position.
                    var ids = new uint[CharShapeCount];
                    var pos = new uint[CharShapeCount + 1];
                    pos[CharShapeCount] = uint.MaxValue; // 반복문 처리를 쉽게 하기 위한 방안

                    for (int i = 0; i < CharShapeCount; i++)
                    {
                        pos[i] = br.ReadUInt32();
                        ids[i] = br.ReadUInt32();

                        // Shapes are resolved right away through the context's CharShape table, in
                        // record order.
                        CharShapes[i] = new ParaCharShape(pos[i], context.GetMeta<CharShape>((int)ids[i]));
                    }

                    // When the header named style 0, the style is replaced by the first style
                    // whose CharShapeID equals the first run's shape, if there is one.
                    if (StyleID == 0)
                    {
                        var pair = context.FindMeta<Style>(s => s.CharShapeID == ids[0]);
                        if (pair != null)
                        {
                            StyleID = (byte)pair.Item1;
                            Style = pair.Item2;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 문단의 PARA_LINE_SEG를 읽는다.
        /// </summary>
        /// <param name="_record">PARA_LINE_SEG를 포함하는 레코드</param>
        /// <returns></returns>
        private bool ReadLineSegment(HwpContext context, HwpRecord _record)
        {
            if (_record == null || _record.ID != TagID.HWPTAG_PARA_LINE_SEG)
            {
                // With no line-segment record, one segment with range 0 to 0xffff is used;
                // CreateTextAndControls clamps it to the character count, so the whole text is
                // treated as one line.
                LineSegments = new LineSegment[1];
                LineSegments[0] = new LineSegment(new Range(0, 0xffff), 0, 0, 0, 0, 0, 0, 0, 0);
                return false;
            }

            using (var ms = new System.IO.MemoryStream(_record.Data))
            {
                using (var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode))
                {
                    // Each entry is nine 32-bit values, 36 bytes, read in the order shown and then
                    // regrouped into LineSegment fields.
                    LineSegments = new LineSegment[LineCount];

                    var width = new uint[LineCount];
                    var height = new uint[LineCount];
                    var height1 = new uint[LineCount];
                    var height2 = new uint[LineCount];
                    var height85 = new uint[LineCount];
                    var space = new uint[LineCount];
                    var pos = new uint[LineCount];
                    var flag = new uint[LineCount];
                    var first = new uint[LineCount + 1];
                    var x = new uint[LineCount + 1];

                    // The extra slot closes the last line's range, since each line's end is the
                    // next line's start.
                    first[LineCount] = (uint)TextLength;

                    for (int i = 0; i < LineCount; i++)
                    {
                        first[i] = br.ReadUInt32();
                        pos[i] = br.ReadUInt32();
                        height2[i] = br.ReadUInt32();
                        height85[i] = br.ReadUInt32();
                        space[i] = br.ReadUInt32();
                        width[i] = br.ReadUInt32();
                        height[i] = br.ReadUInt32();
                        height1[i] = br.ReadUInt32();
                        x[i] = br.ReadUInt32();
                    }

                    // Example: with LineCount 2 and starts 0 and 40, the ranges are 0 to 40 and 40
                    // to TextLength.
                    for (int i = 0; i < LineCount; i++)
                    {
                        LineSegments[i] = new LineSegment(new Range(first[i], first[i + 1]), height[i], pos[i], height1[i], height2[i], height85[i], space[i], width[i], x[i]);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 문단의 PARA_RANGE_TAG를 읽는다.
        /// </summary>
        /// <param name="_record">PARA_RANGE_TAG를 포함하는 레코드</param>
        /// <returns></returns>
        private bool ReadRangeTag(HwpContext context, HwpRecord _record)
        {
            if (_record == null)
                return false;

            if (_record.ID != TagID.HWPTAG_PARA_RANGE_TAG)
                return false;

            using (var ms = new System.IO.MemoryStream(_record.Data))
            {
                using (var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode))
                {
                    // Each tag entry is 12 bytes: a 32-bit start, a 32-bit end and the packed tag
                    // value.
                    RangeTags = new RangeTag[RangeTagCount];

                    for (int i = 0; i < RangeTagCount; i++)
                    {
                        var start = br.ReadUInt32();
                        var end = br.ReadUInt32();
                        var tag = br.ReadUInt32();

                        RangeTags[i] = new RangeTag(tag, new Range(start, end));
                    }
                }
            }

            return true;
        }

        private Control ReadControl(HwpContext context, HwpRecord _ctrl)
        {
            // Control.GetID gives the control's four-character ID; a null or empty ID means the
            // record is not a usable control header.
            var nID = Control.GetID(_ctrl);

            if (string.IsNullOrEmpty(nID))
                throw new HWPInvalidTagException(TagID.HWPTAG_CTRL_HEADER, _ctrl.ID);

            // An ID missing from ControlMap throws instead of being skipped, so the whole
            // paragraph fails to load.
            if (!ControlMap.ContainsKey(nID))
                throw new HWPInvalidOperationException("생성할 수 있는 컨트롤 ID가 존재하지 않습니다.");

            // Shapes go through ShapeComponent.CreateFrom, which decides the concrete shape,
            // instead of the reflection path.
            if (nID == "gso ")
                return ShapeComponent.CreateFrom(context, _ctrl);

            var type = ControlMap[nID];
            // Reflection needs a public constructor taking (HwpContext, HwpRecord) on the mapped
            // type; without one Activator.CreateInstance throws.
            return Activator.CreateInstance(type, new object[] { context, _ctrl }) as Control;
        }

        /// <summary>
        /// 문단의 글자를 생성하고, 컨트롤을 읽는다. (char, control, inline)
        /// </summary>
        /// <param name="_text">PARA_TEXT</param>
        private string CreateTextAndControls(HwpContext context, byte[] _text, HwpRecord _first)
        {
            // With no PARA_TEXT, Text is empty and no controls are read, and CharShapes keep null
            // Text.
            if (_text == null)
                return string.Empty;

            HwpRecord control = _first;

            var sb = new StringBuilder();
            int nCurPara = 0;   // 현재 글자모양 리스트 인덱스
            int nNextPara = 1;  // 다음 글자모양 리스트 인덱스
            int nCurPos = 0;    // 문단 내용의 글자 index
            // PARA_TEXT is UTF-16, so the position count is half the byte length; line ranges and
            // char-shape indexes are in these units.
            int charCount = _text.Length / 2;

            // Text is walked line by line, and each position is visited once because consecutive
            // line ranges meet end to start.
            foreach (var line in LineSegments)
            {
                // Clamping keeps out-of-range line ends, such as 0xffff or the byte-based
                // TextLength, from reading past the text.
                var first = (int)Math.Min((long)line.Range.Start, (long)charCount);
                var last = (int)Math.Min((long)line.Range.End, (long)charCount);

                // At each position the current run may close: when i reaches the next shape's
                // start, everything appended since the last boundary becomes the current run's
                // Text.
                for (var i = first; i < last; i++)
                {
                    // 글자모양 계산
                    if (nNextPara < CharShapes.Length &&
                        i == CharShapes[nNextPara].Index)
                    {
                        var tmpText = sb.ToString();
                        CharShapes[nCurPara].Text = tmpText.Substring(nCurPos);
                        nCurPos = sb.Length;

                        nCurPara = nNextPara++;
                    }

                    // Reads the UTF-16 unit at position i, since each position takes two bytes.
                    char text = BitConverter.ToChar(_text, 2 * i);

                    // 문자
                    if (text > 0x001f)
                    {
                        // Any unit above 0x1F is ordinary text and is copied as is.
                        sb.Append(text);
                        continue;
                    }

                    // Units 0 to 0x1F are control codes: char controls take one position, while
                    // extended and inline controls take eight.
                    var code = (ushort)text;

                    switch (code)
                    {
                        case 0:  // 문단 사이에는 인라인(INLINE)이나 컨트롤(CONTROL)이 올 수 없다.
                        case 10: // 꼬리말/머리말에서 사용됨, 각주/미주 문단에는 올 수 없다.
                        case 13: // 한 문단은 하나 이상의 LF를 포함할 수 없다.
                        case 24: // CONTROL
                        case 25: // CONTROL
                        case 26: // CONTROL
                        case 27: // CONTROL
                        case 28: // CONTROL
                        case 29: // CONTROL
                        case 30:
                        case 31:
                            string text2;
                            // Only code 13, the paragraph break, returns true; every other char
                            // control maps to a string, possibly empty, and processing goes on.
                            if (ProcessCharCtrl(code, out text2))
                            {
                                // The current run gets its final text here, because returning
                                // early skips the closing step after the loop.
                                var str = sb.ToString();

                                if (nCurPara < CharShapes.Length)
                                    CharShapes[nCurPara].Text = str.Substring(nCurPos);

                                // Anything after the paragraph break is not decoded, so leftover
                                // control records stay unread.
                                return sb.ToString(); // A paragraph must end with linebreak
                            }

                            sb.Append(text2);
                            break;
                        case 1:  // 서로 다른 id의 구역나누기는 문단의 가장 첫파트에 존재하여야 한다. 예약된 확장컨트롤이지만, 실질적으로 쓰이지 않는다.
                        case 2:  // Section Define, Column Define
                        case 3:  // FIELD
                        case 11: // Table, Shape Object(gWM, gso_, eqEd)
                        case 12: // FIELD or BOOKMARK, HWPTAG_FIELD_TEXT를 바로 다음 타입에서 확인하고, 각각의 다른 처리를 한다.
                        case 14: // 사용 않는게 좋다.
                        case 15: // 사용 않는게 좋다.
                        case 16: // Subtext
                        case 17: // Page Number Control, Total Page Number Control
                        case 18: // FootNote, EndNote
                        case 21: // Auto Number
                        case 22: // New Number
                        case 23: // 개체
                            {
                                // Extended control codes and control header records must match one
                                // to one; a code with no record left throws.
                                if (control == null)
                                    throw new HWPInvalidOperationException("생성 할 컨트롤이 존재하지 않습니다.");

                                // Control records are consumed in the order their codes appear, so
                                // the Nth extended code gets the Nth control header.
                                var ctrl = ReadControl(context, control);
                                ctrl.Paragraph = this;
                                // The offset is the length of the decoded text so far, not the raw
                                // position i, because earlier controls may have produced strings
                                // of other lengths.
                                ctrl.OffsetInParagraph = sb.Length;
                                Controls.Add(ctrl);

                                // Fields stay open on the context's stack until a matching
                                // field-end code (4) sets their text, possibly in a later
                                // paragraph.
                                if (ctrl is Field)
                                {
                                    var field = ctrl as Field;
                                    field.StartParagraph = this;
                                    field.StartIndex = sb.Length;
                                    context.PushField((Field)field);
                                }

                                // Whatever ControlText returns stands in for the control in Text.
                                sb.Append(ctrl.ControlText());

                                // Advances to the control header the next extended code will use.
                                control = control.Next;

                                // num of words => 8 words
                                i += 7;
                            }
                            break;
                        case 4:  // 필드 끝, n words
                            {
                                // With no open field, or too few bytes left to hold the ID after
                                // the code, the marker is skipped over its eight positions.
                                if (context.IsFieldEmpty || 2 * (i + 1) + 4 > _text.Length)
                                {
                                    i += 7;

                                    break;
                                }

                                // The four bytes after the code hold the ID of the field being
                                // closed.
                                var id = Control.GetID(BitConverter.ToUInt32(_text, 2 * (i + 1)));
                                var stack = new Stack<Field>();
                                Field field = null;

                                // Pops until a field matches, ignoring the ID's first character,
                                // so a ControlID ending in the same last three characters counts
                                // as a match. Fields popped on the way are kept aside.
                                do
                                {
                                    var f = context.PopField();

                                    if (f.ControlID.EndsWith(id.Substring(1)))
                                    {
                                        field = f;
                                        break;
                                    }
                                    else
                                    {
                                        stack.Push(f);
                                    }
                                } while (!(context.IsFieldEmpty));

                                // Puts the skipped fields back in their original order so they
                                // stay open for later end markers.
                                while (stack.Count > 0)
                                {
                                    var f = stack.Pop();
                                    context.PushField(f);
                                }

                                // If no open field matches, the loop has emptied the stack and put
                                // everything back, and then the error is thrown.
                                if (field == null)
                                {
                                    throw new HWPInvalidOperationException(string.Format("필드의 끝({0})과 일치하는 필드가 존재하지 않습니다.", id));
                                }

                                var idxStart = field.StartIndex;
                                var startPara = field.StartParagraph;

                                var sb1 = new StringBuilder();

                                // A field that began in an earlier paragraph collects that
                                // paragraph's text from StartIndex, then whole following
                                // paragraphs, each ending in a line break, until it reaches this
                                // one through the Next links.
                                while (startPara != this && startPara != null)
                                {
                                    sb1.AppendLine(startPara.Text.Substring(idxStart));
                                    startPara = startPara.Next;
                                    idxStart = 0;
                                }

                                // Adds this paragraph's decoded text from idxStart, which is the
                                // field's own start when it began here and 0 otherwise.
                                sb1.Append(sb.ToString().Substring(idxStart, sb.Length - idxStart));

                                field.Text = sb1.ToString();

                                // num of words => 8 words
                                i += 7;
                            }
                            break;
                        case 9:// TAB
                            // A tab is written as one tab character but takes eight positions in
                            // the source.
                            sb.Append("\t");

                            // num of words => 8 words
                            i += 7;
                            break;

                        // Inline controls
                        case 5:  // 예약, 7 words
                        case 6:  // 예약, 7 words
                        case 7:  // 예약, 7  words
                        case 8:  // 예약, 7 words
                        case 19: // 예약, 7  words
                        case 20: // 예약, 7  words
                            // Reserved inline controls produce no text; i += 7 plus the loop's own
                            // step moves past eight positions in all.
                            i += 7;
                            break;
                    }
                }
            }

            // Reached when the text ends without a paragraph-break code.
            var s = sb.ToString();

            // The current run gets the rest of the text; the check guards paragraphs that have no
            // char-shape entries.
            if (nCurPara < CharShapes.Length)
                CharShapes[nCurPara].Text = s.Substring(nCurPos);

            return s;
        }

        /// <summary>
        /// Maps a one-position char control to replacement text; returns true only for 13, which
        /// ends the paragraph.
        /// </summary>
        private bool ProcessCharCtrl(UInt16 _ctrl, out string _text)
        {
            _text = string.Empty;

            switch (_ctrl)
            {
                // Code 10 becomes a newline inside the paragraph text.
                case 10:
                    _text = "\n";
                    break;
                // Code 13 leaves _text empty; the caller stops decoding instead of appending
                // anything.
                case 13:
                    return true;
                // Code 24 is written as a plain hyphen.
                case 24: // Hyphen
                    _text = "-";
                    break;
                // Codes 30 and 31 fall through to default with codes 0, 25 to 29 and any others,
                // and produce no text.
                case 30: // Nonbreaking Space
                case 31: // Fixed-width Space
                default:

                    break;

            }

            return false;
        }
    }
}
