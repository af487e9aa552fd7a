using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.Linq;

namespace MelvoVik.HWP
{
    public class Page
    {
        public SectionDefine.PageDef PageDefine
        {
            get;
            private set;
        }

        public SectionDefine.PageBorderFill PageBorderFill
        {
            get;
            private set;
        }

        public HeaderFooter Header
        {
            get;
            private set;
        }

        public HeaderFooter Footer
        {
            get;
            private set;
        }

        public PageNumberPosition NumberPosition
        {
            get;
            private set;
        }

        public bool NumberVisible
        {
            get;
            private set;
        }

        public int Number
        {
            get;
            private set;
        }

        public List<Paragraph> Paragraphs
        {
            get;
            private set;
        }

        /// <summary>
        /// Flattens the controls of every paragraph in page order. It is recomputed on each
        /// enumeration and excluded from JSON.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<Control> Controls
        {
            get
            {
                foreach (Paragraph paragraph in Paragraphs)
                {
                    foreach (Control control in paragraph.Controls)
                    {
                        yield return control;
                    }
                }

                yield break;
            }
        }

        [JsonIgnore]
        public IEnumerable<ShapeComponent> Shapes
        {
            get
            {
                foreach (Control control in Controls)
                {
                    // Keeps only controls that are shape components and silently skips the rest.
                    ShapeComponent shape = control as ShapeComponent;

                    if (null == shape)
                        continue;

                    yield return shape;
                }

                yield break;
            }
        }

        [JsonIgnore]
        public string Text
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                foreach (Paragraph paragraph in Paragraphs)
                {
                    sb.AppendLine(paragraph.Text);
                }

                // AppendLine adds Environment.NewLine after every paragraph, so this drops the
                // trailing one ("\r\n" on Windows, "\n" under Mono). With no paragraphs the
                // length is 0 and nothing is removed.
                if (sb.Length >= Environment.NewLine.Length)
                    sb.Remove(sb.Length - Environment.NewLine.Length, Environment.NewLine.Length);

                return sb.ToString();
            }
        }

        [JsonIgnore]
        public Document Document
        {
            get;
            internal set;
        }
        
        [JsonIgnore]
        public Page Prev
        {
            get;
            internal set;
        }

        [JsonIgnore]
        public Page Next
        {
            get;
            internal set;
        }
        
        /// <summary>
        /// Pages start at number 1 with an empty paragraph list, so Paragraphs is never null after
        /// construction.
        /// </summary>
        public Page()
        {
            Number = 1;
            Paragraphs = new List<Paragraph>();
            return;
        }

        public Page(Document _doc, Page _prev)
            : this()
        {
            this.Document = _doc;

            if (null != _prev)
            {
                // Page-number placement carries over from the previous page. The number is shown
                // whenever a position is inherited, even if the previous page had hidden it.
                NumberPosition = _prev.NumberPosition;

                if (null != NumberPosition)
                    NumberVisible = true;

                // Numbering continues from the previous page, and a page with no predecessor keeps
                // the constructor default of 1. This also links both directions of the page chain.
                Number = (_prev.Number + 1);
                _prev.Next = this;
                Prev = _prev;
            }

            // 페이지 정의를 설정한다. 
            SectionDefine sd = this.Document.CurrentSection;

            this.PageDefine = sd.PageDefine;
            // Odd and even pages get separate border fills. A new page takes the fill matching its
            // number after it follows the previous page. For example, page 4 gets
            // EvenPageBorderFill.
            this.PageBorderFill = ((this.Number % 2) == 0) ? sd.EvenPageBorderFill : sd.OddPageBorderFill;
            
            return;
        }
        
        #region public Paragraph Find(string _text)
        /// <summary>
        /// 문단을 찾아서 반환한다.
        /// </summary> 
        /// <param name="_text"></param>
        /// <returns></returns>
        public Paragraph Find(string _text)
        {
            // Every paragraph's text is trimmed before matching, and the first paragraph that
            // matches is returned. Returns null when nothing matches.
            FindCondition[] condition = FindCondition.CreateFrom(_text);
            
            foreach (Paragraph paragraph in this.Paragraphs)
                if (FindCondition.IsCorrect(paragraph.Text.Trim(), condition))
                    return paragraph;

            return null;
        }
        #endregion
        #region public Paragraph Get(int _index)
        /// <summary>
        /// 쪽에 포함된 문단들 중 매개변수로 전달되는 인덱스에 해당하는 문단을
        /// 반환한다. 인덱스는 쪽 시작 부분을 0으로 시작하여 쪽에 포함되어
        /// 있는 문단의 개수만큼 순차적으로 증가한다.
        /// </summary>
        /// <param name="_index">
        /// 검색할 문단의 인덱스. 쪽의 시작부분을 0으로 정의한다.
        /// </param>
        /// <returns></returns>
        public Paragraph Get(int _index)
        {
            // An out-of-range index returns null instead of throwing.
            if ((_index < 0) || (_index >= this.Paragraphs.Count))
                return null;

            return this.Paragraphs[_index];
        }
        #endregion
        #region public void Add(Paragraph _paragraph)
        /// <summary>
        /// 문단을 추가한다.
        /// </summary>
        /// <param name="_paragraph"></param>
        public void Add(Paragraph _paragraph)
        {
            this.Paragraphs.Add(_paragraph);

            // 현재 페이지가 머리말을 추가하고 있지 않다면, 문단 내에 머리말 컨트롤의 존재
            // 여부를 확인해서 반영한다.
            HeaderFooter header = _paragraph.FindControl("head").LastOrDefault() as HeaderFooter;

            if ((null != header) && (null == this.Header))
                this.Header = header;

            // 현재 페이지가 꼬리말을 추가하고 있지 않다면, 문단 내에 꼬리말 컨트롤의 존재
            // 여부를 확인해서 반영한다.
            HeaderFooter footer = _paragraph.FindControl("foot").LastOrDefault() as HeaderFooter;

            if ((null != footer) && (null == this.Footer))
                this.Footer = footer;

            // 문단 내에 쪽 번호 표기 위치 컨트롤이 존재하는지 확인한 후에 존재한다면,
            // 페이지의 번호 표기 정보를 갱신한다.
            PageNumberPosition pnp = _paragraph.FindControl("pgnp").LastOrDefault() as PageNumberPosition;

            if (null != pnp)
            {
                this.NumberPosition = pnp;
                this.NumberVisible = true;
            }

            // 문단 내에 쪽 번호를 표기하지 않음 속성이 존재하는지 확인한 후, 존재한다면
            // 페이지의 번호 표기 정보를 갱신한다.
            foreach (Control control in _paragraph.FindControl("pghd"))
            {
                PageHide ph = control as PageHide;

                if (null == ph)
                    continue;

                // A hide control only shows the number if a position is known and the control does
                // not hide the position. Each PageHide in the paragraph overwrites the previous
                // result, so the last one decides.
                this.NumberVisible = ((null != NumberPosition) && (!ph.NumberPosition));
            }

            // 문단 내에 새 번호로 시작 컨트롤이 존재한다면, 해당 데이터를 가지고 와서
            // 쪽 번호, 각주 번호, 미주 번호, 그림 번호, 테이블 번호, 수식 번호와 같은
            // 것을 갱신한다.
            NewNumber nn = _paragraph.FindControl("nwno").LastOrDefault() as NewNumber;

            if (null != nn)
            {
                switch (nn.NumberType)
                {
                    case "쪽 번호":
                        SectionDefine sd = this.Document.CurrentSection;

                        this.Number = nn.Number;
                        // A page-number restart can change parity, so the border fill is chosen
                        // again. For example, restarting at 3 selects OddPageBorderFill.
                        this.PageBorderFill = ((this.Number % 2) != 0) ? sd.OddPageBorderFill : sd.EvenPageBorderFill;
                        break;
                    case "각주 번호":
                        // The remaining restart types reset document-wide counters rather than
                        // anything held by this page.
                        this.Document.FootNoteNumber = nn.Number;
                        break;
                    case "미주 번호":
                        this.Document.EndNoteNumber = nn.Number;
                        break;
                    case "그림 번호":
                        this.Document.FigureNumber = nn.Number;
                        break;
                    case "표 번호":
                        this.Document.TableNumber = nn.Number;
                        break;
                    case "수식 번호":
                        this.Document.EquationNumber = nn.Number;
                        break;
                }
            }

            return;
        }
        #endregion
        #region public void Remove(Paragraph _paragraph)
        /// <summary>
        /// 현재 쪽에 주어진 문단을 제거한다.
        /// </summary>
        /// <param name="_paragraph">제거할 대상 문단.</param>
        public void Remove(Paragraph _paragraph)
        {
            // Removing a paragraph that is not on this page does nothing. Header, footer and
            // numbering state set by Add are not rolled back.
            if (!this.Paragraphs.Contains(_paragraph))
                return;

            this.Paragraphs.Remove(_paragraph);
            return;
        }
        #endregion
        #region public void Remove(int _index)
        /// <summary>
        /// 현재 쪽에서 주어진 문단 인덱스에 해당하는 문단을 제거한다.
        /// </summary>
        /// <param name="_index">제거할 문단 색인.</param>
        public void Remove(int _index)
        {
            // An out-of-range index is ignored.
            if ((_index < 0) || (_index >= this.Paragraphs.Count))
                return;

            this.Paragraphs.RemoveAt(_index);
            return;
        }
        #endregion
        #region public IEnumerable<Paragraph> List(Paragraph _start = null)
        /// <summary>
        /// 현재 쪽에 포함되어 있는 문단들을 순차적으로 반환한다.
        /// </summary>
        /// <param name="_start">
        /// 시작 문단을 나타낸다.
        /// </param>
        /// <returns></returns>
        public IEnumerable<Paragraph> List(Paragraph _start = null)
        {
            // The start paragraph itself is excluded, and output begins with the paragraph after
            // it. A start paragraph not on the page yields nothing, while null yields every
            // paragraph.
            bool flag = (null == _start);

            foreach (Paragraph paragraph in this.Paragraphs)
            {
                if (flag)
                {
                    yield return paragraph;
                    continue;
                }

                if (paragraph == _start)
                    flag = true;
            }

            yield break;
        }
        #endregion
        #region public Control GetControl
        /// <summary>
        /// 문단에 포함된 컨트롤 중 원하는 식별자(필드 번호)가 발견되는 인덱스에
        /// 해당하는 컨틀로를 가지고 온다.
        /// </summary>
        /// <param name="_id">
        /// 원하는 필드 번호.
        /// </param>
        /// <param name="_index">
        /// 키에 해당하는 값이 여러 경우에 해당할 경우 순번을 지정 (기본 1이 
        /// 지정되어 있으며, 1에서부터 카운트된다.)
        /// </param>
        /// <returns></returns>
        public Control GetControl(string _id, int _index = 1)
        {
            // The index is 1-based: 1 is the first match. Values below 1, or above the number of
            // matches, return null.
            if (_index < 1)
                return null;

            // Materialises every match before indexing, so the whole page is scanned each time.
            List<Control> listControl = new List<Control>(this.FindControl(_id));

            if (_index > listControl.Count)
                return null;

            return listControl[_index - 1];
        }

        /// <summary>
        /// 문단에 포함된 컨트롤 중 원하는 식별자(필드 번호)가 발견되는 인덱스에
        /// 해당하는 컨틀로를 가지고 온다.
        /// </summary>
        /// <param name="_id">
        /// 원하는 필드 번호.
        /// </param>
        /// <param name="_start">
        /// 시작할 문단.
        /// </param>
        /// <param name="_end">
        /// 끝내는 문단. (이 인자를 생략한 경우에는 쪽 끝까지 문단을 검색한다.)
        /// </param>
        /// <param name="_index">
        /// 키에 해당하는 값이 여러 경우에 해당할 경우 순번을 지정 (기본 1이 
        /// 지정되어 있으며, 1에서부터 카운트된다.)
        /// </param>
        /// <returns></returns>
        public Control GetControl(string _id, Paragraph _start, Paragraph _end = null, int _index = 1)
        {
            if (_index < 1)
                return null;

            // Same 1-based rule, restricted to the range from _start to _end.
            List<Control> listControl = new List<Control>(this.FindControl(_id, _start, _end));

            if (_index > listControl.Count)
                return null;

            return listControl[_index - 1];
        }
        #endregion
        #region public IEnumerable<Control> FindControl(string _id)
        /// <summary>
        /// 문단을 검색하여 드로잉 오브젝트들을 순차적으로 반환한다.
        /// </summary>
        /// <param name="_id">
        /// 원하는 필드 번호.
        /// 필드의 번호에 대한 자세한 정보는 'LIST_ID.csv'를 확인 포멧 스펙의 30 문서를 확인해야 한다.
        /// </param>
        /// <returns>
        /// 색인 식별자가 번호에 해당하는 컨트롤들을 리턴한다.
        /// </returns>
        public IEnumerable<Control> FindControl(string _id)
        {
            // Yields matches in paragraph order, and within each paragraph in that paragraph's own
            // order.
            foreach (Paragraph paragraph in this.Paragraphs)
            {
                foreach (Control control in paragraph.FindControl(_id))
                {
                    yield return control;
                }
            }

            yield break;
        }
        #endregion
        #region public IEnumerable<Control> FindControl(string _id, Paragraph _start, Paragraph _end = null)
        /// <summary>
        /// 현재 쪽에서 주어진 범위 내에 존재하는 문단을 검색하여 해당 문단에 포함된 
        /// 컨트롤(드로잉 오브젝트) 들을 순차적으로 반환한다.
        /// </summary>
        /// <param name="_id">
        /// 원하는 필드 번호.
        /// 필드의 번호에 대한 자세한 정보는 'LIST_ID.csv'를 확인 포멧 스펙의 30 문서를 확인해야 한다.
        /// </param>
        /// <param name="_start">
        /// 시작할 대상 문단 객체. (null값을 전달하면 쪽의 첫 문단부터 검색한다.)
        /// </param>
        /// <param name="_end">
        /// 쪽 끝까지 검색하고 싶을 경우에는 null값을 전달한다. (기본값은 null)
        /// </param>
        /// <returns>
        /// 색인 식별자가 번호에 해당하는 컨트롤들을 리턴한다.
        /// </returns>
        public IEnumerable<Control> FindControl(string _id, Paragraph _start, Paragraph _end = null)
        {
            // 문단이 존재하지 않을 때는 뭔가 돌려줄 필요도 없고 의미도 없다.
            if (this.Paragraphs.Count == 0)
                yield break;

            // 시작 문단이 어디인지를 조사하고, 실제 쪽에 포함되어 있는지의 여부를
            // 확인.            
            if (null == _start)
                _start = this.Paragraphs[0];
            else if (!this.Paragraphs.Contains(_start))
                yield break;

            // 끝나는 문단이 어디인지를 조사하고, 실제 쪽에 포함되어 있는지의 여부를
            // 확인.            
            if (null == _end)
                _end = this.Paragraphs[this.Paragraphs.Count - 1];
            else if (!this.Paragraphs.Contains(_end))
                yield break;

            // Walks the paragraph chain through Next rather than the Paragraphs list, so the range
            // follows each paragraph's own links. The loop stops once the paragraph just visited
            // was _end, which makes _end itself inclusive. If _start lies after _end, the walk
            // runs until Next is null.
            for (Paragraph paragraph = _start; ((null != paragraph) && (paragraph.Prev != _end)); paragraph = paragraph.Next)
            {
                foreach (Control control in paragraph.FindControl(_id))
                {
                    yield return control;
                }
            }

            yield break;
        }
        #endregion
    }
}
