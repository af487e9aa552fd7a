/*
 * Lays out and draws one page of an HWP document. The constructor first creates the header, body
 * and footer list containers, because the next two steps place them. SetSectionDefine then turns
 * the section's page definition into the page size, the margin rectangles and the pixel positions
 * of those three areas. SetPageNumber rebuilds that base layout and shifts it for odd or even
 * pages when the binding type is "맞쪽" or "위쪽". Draw paints the background and border chosen for
 * the page's parity and then draws the three areas. Previous and next links are set only from
 * inside the assembly, and they chain pages in order.
 */
using HwpLib.Control;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace HwpLib
{
    /// <summary>
    /// HWP 문서의 페이지에 해당하는 객체
    /// 그려지는 페이지로서 Document, Paging 구조체를 대체하는 문서의 기본 단위
    /// </summary>
    public class HLPageContainer : HLContainer
    {
        #region Properties

        /// <summary>
        /// 이전 페이지에 대한 참조
        /// </summary>
        public HLPageContainer PreviousPage
        {
            get { return m_refPrevPage; }
            // The setter is internal, so only library code can link pages into the chain.
            internal set { m_refPrevPage = value; }
        }

        /// <summary>
        /// 다음 페이지에 대한 참조
        /// </summary>
        public HLPageContainer NextPage
        {
            get { return m_RefNextPage; }
            internal set { m_RefNextPage = value; }
        }

        /// <summary>
        /// 해당 페이지가 따르는 섹션 정의
        /// 새 페이지를 생성할 때는 HLCtrlSectionDefine.Replace() 메소드를 이용하십시오.
        /// </summary>
        public HLCtrlSectionDefine SectionDefine
        {
            // This is read-only here. The constructor stores the value that SetSectionDefine
            // returns, so it is null when the page was built without a definition.
            get { return m_refSectionDefine; }
        }

        /// <summary>
        /// 페이지의 머리말 객체
        /// </summary>
        public HLListContainer Header
        {
            get { return m_refHeader; }
        }

        /// <summary>
        /// 페이지의 몸통 객체
        /// </summary>
        public HLListContainer Body
        {
            get { return m_refBody; }
        }

        /// <summary>
        /// 페이지의 꼬리말 객체
        /// </summary>
        public HLListContainer Footer
        {
            get { return m_refFooter; }
        }

        /// <summary>
        /// 페이지 번호
        /// </summary>
        public int PageNumber
        {
            get { return m_nPageNumber; }
            // Setting the number reruns the whole page layout, because binding margins change
            // sides between odd and even pages.
            set { SetPageNumber(value); }
        }

        /// <summary>
        /// 배경-테두리 정보
        /// </summary>
        public HLCtrlSectionDefine.PageBorderFill PageBorderFill
        {
            get
            {
                // The number's parity picks the fill, and a fill whose IsUsing is false falls back
                // to the both-pages fill. For example, page 4 tries EvenPageBorderFill. Page -3
                // gives -3 % 2 == -1, so it counts as odd.
                var p = (PageNumber % 2 == 0) ? m_refSectionDefine.EvenPageBorderFill : m_refSectionDefine.OddPageBorderFill;
                return (p.IsUsing) ? p : m_refSectionDefine.BothPageBorderFill;
            }
        }

        /// <summary>
        /// 단 간격
        /// </summary>
        public int ColumnSpace
        {
            // The raw column space is cast to int before conversion, and the converted result is
            // truncated to int again.
            get { return (int)HLConstant.ChangeUnit((int)m_refSectionDefine.ColumnSpace, HLConstant.UnitType.px); }
        }

        /// <summary>
        /// 왼쪽 여백
        /// </summary>
        public Rect LeftMargin
        {
            get { return m_rectLeftMargin; }
        }

        /// <summary>
        /// 위쪽 여백
        /// </summary>
        public Rect TopMargin
        {
            get { return m_rectTopMargin; }
        }

        /// <summary>
        /// 오른쪽 여백
        /// </summary>
        public Rect RightMargin
        {
            get { return m_rectRightMargin; }
        }

        /// <summary>
        /// 아래쪽 여백
        /// </summary>
        public Rect BottomMargin
        {
            get { return m_rectBottomMargin; }
        }

        /// <summary>
        /// 제본 여백
        /// </summary>
        public Rect BindingMargin
        {
            get { return m_rectBindingMargin; }
        }
        #endregion

        #region 멤버 변수

        /// <summary>
        /// prev Pointer
        /// </summary>
        protected HLPageContainer m_refPrevPage = null;

        /// <summary>
        /// next page Pointer
        /// </summary>
        protected HLPageContainer m_RefNextPage = null;

        /// <summary>
        /// Holds the definition the whole layout is derived from. While it is null, SetPageNumber
        /// stops early and the margin rects keep their default zero-size values.
        /// </summary>
        protected HLCtrlSectionDefine m_refSectionDefine;
        protected HLListContainer m_refHeader;
        protected HLCtrlHeaderFooter m_refHeaderControl;
        protected HLListContainer m_refBody;
        protected HLListContainer m_refFooter;

        /// <summary>
        /// Footnotes are kept in the order AddFootNote registered them. Null entries and duplicates
        /// are not filtered.
        /// </summary>
        protected List<HLCtrlNote> m_lstFootNote = new List<HLCtrlNote>();
        protected int m_nPageNumber;
        /// <summary>
        /// These margin rectangles are in px page coordinates. SetSectionDefine sets their sizes
        /// and SetPageNumber moves them by parity.
        /// </summary>
        protected Rect m_rectLeftMargin, m_rectTopMargin, m_rectRightMargin, m_rectBottomMargin, m_rectBindingMargin;
        #endregion

        #region Initialization
        /// <summary>
        /// The section definition is optional. Without it, the page keeps a zero layout until a
        /// definition is applied.
        /// </summary>
        public HLPageContainer(HLDocument _doc, int _pageNumber, HLCtrlSectionDefine secd = null) : base(_doc)
        {
            IsPagingable = true; // Page Container는 페이징을 지원한다.

            // The three areas are added in the order header, body, footer, and they must exist
            // before SetSectionDefine assigns their Position and Size.
            m_refHeader = new HLListContainer(_doc);
            AddContainer(m_refHeader);
            m_refBody = new HLListContainer(_doc);
            AddContainer(m_refBody);
            m_refFooter = new HLListContainer(_doc);
            AddContainer(m_refFooter);

            // SetSectionDefine returns its argument, or null, so the field is set in the same step
            // that computes the layout.
            m_refSectionDefine = SetSectionDefine(secd);
            // This must run after the field above is set, because SetPageNumber reads
            // m_refSectionDefine to decide whether to apply parity shifts.
            SetPageNumber(_pageNumber);
        }
        #endregion

        #region Methods
        /// <summary>
        /// 각주를 파싱하여 해당 페이지에 포한된 각주로 등록한다.
        /// </summary>
        /// <param name="_footnote"></param>
        public void AddFootNote(HLCtrlNote _footnote)
        {
            // Appends the footnote without checking for null or an earlier copy.
            m_lstFootNote.Add(_footnote);
        }

        /// <summary>
        /// 새 페이지를 생성할 때 이전 페이지의 섹션 정의 정보를 덮어씌운다. 문서의 첫 페이지가 아니라면 이 함수를 꼭 호출해야 한다
        /// </summary>
        /// <param name="_secd"> 이 페이지가 따르는 섹션 정의 </param>
        protected HLCtrlSectionDefine SetSectionDefine(HLCtrlSectionDefine _secd)
        {
            // With no definition, the width, height, margins and area positions are left as they
            // are.
            if (_secd == null) return null;   // 섹션 정의가 주어지지 않았다.

            var pd = _secd.PageDefine;
            // The page size is stored in px and truncated to int. The rects below still use the
            // page definition's raw units until they are converted.
            m_nWidth = (int)HLConstant.ChangeUnit(pd.Width, HLConstant.UnitType.px);
            m_nHeight = (int)HLConstant.ChangeUnit(pd.Height, HLConstant.UnitType.px);
            Rect rect = new Rect(0, 0, pd.Width, pd.Height);
            // The content area is the page minus the four margins, in raw units. For example, a
            // width of 1000 with left and right margins of 100 each gives X 100 and Width 800.
            Rect whole = new Rect(pd.LeftMargin, pd.TopMargin, pd.Width - (pd.LeftMargin + pd.RightMargin), pd.Height - (pd.TopMargin + pd.BottomMargin));
            // Any other binding type skips this switch, so the binding, left and top margin rects
            // keep their previous values.
            switch (pd.BindingType)
            {
                case "한쪽":
                    // "한쪽" moves the content right by the binding margin. The binding strip sits
                    // at X 0 and the left margin follows it. With 10px binding and a 30px left
                    // margin, the left rect is X 10, Width 30.
                    whole.X += pd.BindingMargin;
                    whole.Width -= pd.BindingMargin;
                    m_rectBindingMargin = new Rect(0, 0, HLConstant.ChangeUnit(pd.BindingMargin, HLConstant.UnitType.px), m_nHeight);
                    m_rectLeftMargin = new Rect(m_rectBindingMargin.Width, 0, HLConstant.ChangeUnit(pd.LeftMargin, HLConstant.UnitType.px), m_nHeight);
                    m_rectTopMargin = new Rect(m_rectBindingMargin.Width, 0, m_nWidth - m_rectBindingMargin.Width, HLConstant.ChangeUnit(pd.TopMargin, HLConstant.UnitType.px));

                    break;
                case "맞쪽":
                    // 맞쪽
                    whole.Width -= pd.BindingMargin;
                    // "맞쪽" only narrows the content here. These rects all start at X 0, and
                    // SetPageNumber later moves them left or right by parity.
                    m_rectBindingMargin = new Rect(0, 0, HLConstant.ChangeUnit(pd.BindingMargin, HLConstant.UnitType.px), m_nHeight);
                    m_rectLeftMargin = new Rect(0, 0, HLConstant.ChangeUnit(pd.LeftMargin, HLConstant.UnitType.px), m_nHeight);
                    m_rectTopMargin = new Rect(0, 0, m_nWidth - m_rectBindingMargin.Width, HLConstant.ChangeUnit(pd.TopMargin, HLConstant.UnitType.px));
                    break;
                case "위쪽":
                    // 위쪽
                    whole.Height -= pd.BindingMargin;
                    // "위쪽" puts a full-width binding strip along the top and shortens the content
                    // height instead of its width.
                    m_rectBindingMargin = new Rect(0, 0, m_nWidth, HLConstant.ChangeUnit(pd.BindingMargin, HLConstant.UnitType.px));
                    m_rectLeftMargin = new Rect(0, 0, HLConstant.ChangeUnit(pd.LeftMargin, HLConstant.UnitType.px), m_nHeight - m_rectBindingMargin.Height);
                    m_rectTopMargin = new Rect(0, 0, m_nWidth, HLConstant.ChangeUnit(pd.TopMargin, HLConstant.UnitType.px));
                    break;
            }
            // 스펙 문서의 그림 9-17(쪽의 구성) 참조
            Rect head = new Rect(whole.X, whole.Y, whole.Width, pd.HeadMargin);
            // The footer hangs from the content area's bottom, and the body fills the space
            // between them. If whole.Y is 100, the height 800, the head 50 and the foot 40, then
            // the body spans Y 150 with height 710.
            Rect foot = new Rect(whole.X, whole.Bottom - pd.FootMargin, whole.Width, pd.FootMargin);
            Rect body = new Rect(whole.X, head.Bottom, whole.Width, whole.Height - (head.Height + foot.Height));

            // The header, footer and body areas are positioned in px page coordinates.
            // SetPageNumber's shift is added on top of these positions.
            m_refHeader.Position = new Point(HLConstant.ChangeUnit(head.X, HLConstant.UnitType.px), HLConstant.ChangeUnit(head.Y, HLConstant.UnitType.px));
            m_refHeader.Size = new Size(HLConstant.ChangeUnit(head.Width, HLConstant.UnitType.px), HLConstant.ChangeUnit(head.Height, HLConstant.UnitType.px));

            m_refFooter.Position = new Point(HLConstant.ChangeUnit(foot.X, HLConstant.UnitType.px), HLConstant.ChangeUnit(foot.Y, HLConstant.UnitType.px));
            m_refFooter.Size = new Size(HLConstant.ChangeUnit(foot.Width, HLConstant.UnitType.px), HLConstant.ChangeUnit(foot.Height, HLConstant.UnitType.px));

            m_refBody.Position = new Point(HLConstant.ChangeUnit(body.X, HLConstant.UnitType.px), HLConstant.ChangeUnit(body.Y, HLConstant.UnitType.px));
            m_refBody.Size = new Size(HLConstant.ChangeUnit(body.Width, HLConstant.UnitType.px), HLConstant.ChangeUnit(body.Height, HLConstant.UnitType.px));
            var right = HLConstant.ChangeUnit(pd.RightMargin, HLConstant.UnitType.px);
            var bottom = HLConstant.ChangeUnit(pd.BottomMargin, HLConstant.UnitType.px);
            // The right margin is anchored at the page's right edge. It borrows the left margin's
            // height, so in "위쪽" mode it also excludes the binding strip.
            m_rectRightMargin = new Rect(m_nWidth - right, 0, right, m_rectLeftMargin.Height);
            // The bottom margin sits at the page's bottom edge and takes its width from the top
            // margin rect.
            m_rectBottomMargin = new Rect(0, m_nHeight - bottom, m_rectTopMargin.Width, bottom);

            return _secd;
        }

        /// <summary>
        /// 페이지 번호
        /// </summary>
        /// <param name="_page"></param>
        protected void SetPageNumber(int _page)
        {
            // The number is stored even when there is no section definition to lay out.
            m_nPageNumber = _page;
            if (m_refSectionDefine == null) return;
            // Rebuilding the base layout first keeps shifts from adding up. Without it, setting
            // the number twice would move the areas by the binding margin twice.
            SetSectionDefine(m_refSectionDefine);

            // 스펙 문서의 그림 9-19 참조
            bool bEven = (_page % 2 == 0);
            // The binding margin is converted to px once and reused as both the shift amount and
            // the strip position.
            double bindigMarginPx = HLConstant.ChangeUnit(m_refSectionDefine.PageDefine.BindingMargin, HLConstant.UnitType.px);
            double xadjust = 0;
            double yadjust = 0;

            // Only "맞쪽" and "위쪽" move anything. Other binding types leave xadjust and yadjust at
            // 0, so the vector below does nothing.
            if (bEven)
            {
                switch (m_refSectionDefine.PageDefine.BindingType)
                {
                    case "맞쪽":
                        xadjust = -bindigMarginPx;
                        // On an even "맞쪽" page the binding strip goes to the right edge. With
                        // width 800 and 20px binding it sits at X 780, and the right margin ends
                        // where it starts.
                        m_rectBindingMargin.X = m_nWidth - bindigMarginPx;
                        m_rectLeftMargin.X = 0;
                        m_rectTopMargin.X = 0;
                        m_rectRightMargin.X = m_rectBindingMargin.X - m_rectRightMargin.Width;
                        m_rectBottomMargin.X = 0;
                        break;
                    case "위쪽":
                        yadjust = -bindigMarginPx;
                        // On an even "위쪽" page the binding strip moves to the bottom, and the
                        // bottom margin is placed just above it.
                        m_rectBindingMargin.Y = m_nHeight - bindigMarginPx;
                        m_rectLeftMargin.Y = 0;
                        m_rectTopMargin.Y = 0;
                        m_rectRightMargin.Y = 0;
                        m_rectBottomMargin.Y = m_rectBindingMargin.Y - m_rectBottomMargin.Height;
                        break;
                }
            }
            else
            {
                switch (m_refSectionDefine.PageDefine.BindingType)
                {
                    case "맞쪽":
                        // On an odd "맞쪽" page the binding stays at X 0. The left, top and bottom
                        // margins start after it, and the right margin sits at the page edge.
                        xadjust = bindigMarginPx;
                        m_rectBindingMargin.X = 0;
                        m_rectLeftMargin.X = bindigMarginPx;
                        m_rectTopMargin.X = bindigMarginPx;
                        m_rectRightMargin.X = m_nWidth - m_rectRightMargin.Width;
                        m_rectBottomMargin.X = bindigMarginPx;
                        break;
                    case "위쪽":
                        // On an odd "위쪽" page the binding stays at the top. The side and top
                        // margins start below it, and the bottom margin sits at the page edge.
                        yadjust = bindigMarginPx;
                        m_rectBindingMargin.Y = 0;
                        m_rectLeftMargin.Y = bindigMarginPx;
                        m_rectTopMargin.Y = bindigMarginPx;
                        m_rectRightMargin.Y = bindigMarginPx;
                        m_rectBottomMargin.Y = m_nHeight - m_rectBottomMargin.Height;
                        break;
                }
            }
            // One vector moves all three areas, so their positions relative to each other are
            // kept.
            var v = new Vector(xadjust, yadjust);
            m_refHeader.Position = Point.Add(m_refHeader.Position, v);
            m_refFooter.Position = Point.Add(m_refFooter.Position, v);
            m_refBody.Position = Point.Add(m_refBody.Position, v);
        }
        #endregion

        #region HLContainer's Methods
        /// <summary>
        /// HLPageContainer 를 그린다
        /// </summary>
        /// <param name="dc"></param>
        public override void Draw(DrawingContext dc)
        {
            var secd = SectionDefine;
            // The fill is resolved once from the page parity and reused for both the background
            // and the border.
            var pgf = PageBorderFill;
            // The background always covers the whole page bound, whatever base position the border
            // uses.
            HLRenderer.DrawBackground(dc, Bound, pgf.BorderFill);

            Rect bound = Rect.Empty;
            // "종이 기준" shrinks the page bound inward by the four spaces, and "쪽 기준" grows the body
            // bound outward by them. Any other value leaves the bound as Rect.Empty.
            switch (PageBorderFill.BasePosition)
            {
                case "종이 기준":
                    bound = Bound;
                    // Single spaces are cast to int before conversion, while the width and height
                    // use the converted sum of two spaces.
                    bound.X += HLConstant.ChangeUnit((int)PageBorderFill.LeftSpace, HLConstant.UnitType.px);
                    bound.Y += HLConstant.ChangeUnit((int)PageBorderFill.TopSpace, HLConstant.UnitType.px);
                    bound.Width -= HLConstant.ChangeUnit(PageBorderFill.LeftSpace + PageBorderFill.RightSpace, HLConstant.UnitType.px);
                    bound.Height -= HLConstant.ChangeUnit(PageBorderFill.TopSpace + PageBorderFill.BottomSpace, HLConstant.UnitType.px);
                    break;
                case "쪽 기준":
                    bound = Body.Bound;
                    bound.X -= HLConstant.ChangeUnit((int)PageBorderFill.LeftSpace, HLConstant.UnitType.px);
                    bound.Y -= HLConstant.ChangeUnit((int)PageBorderFill.TopSpace, HLConstant.UnitType.px);
                    bound.Width += HLConstant.ChangeUnit(PageBorderFill.LeftSpace + PageBorderFill.RightSpace, HLConstant.UnitType.px);
                    bound.Height += HLConstant.ChangeUnit(PageBorderFill.TopSpace + PageBorderFill.BottomSpace, HLConstant.UnitType.px);
                    break;
            }
            // The border is drawn after the background so that it lies on top of it.
            HLRenderer.DrawBorder(dc, bound, pgf.BorderFill);


            // Header와 Footer는 Page의 다른 부분에 영향을 미치지 않기 때문에 각자 레이아웃을 알아서 계산한다.
            if (m_refHeader != null) m_refHeader.Draw(dc);
            // The header and footer are checked for null. The body is not, since the constructor
            // always creates it.
            if (m_refFooter != null) m_refFooter.Draw(dc);
            // The body is drawn last, so its content is painted over the header and footer.
            m_refBody.Draw(dc);
        }
        #endregion
    }
}
