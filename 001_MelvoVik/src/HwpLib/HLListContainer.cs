/*
 * Holds the columns of a section, extended one HLColumnContainer at a time. The generic
 * AddContainer is blocked, so columns enter only through the constructor or AddColumn. AddColumn
 * sizes each new column to the list and, when a previous column exists, resizes that column and
 * stacks the new one below it. The gap between them comes from the root page container's
 * ColumnSpace.
 */
using System.Linq;
using System.Windows;

using HwpLib.Control;
using HwpLib.HWP;

namespace HwpLib
{
    public class HLListContainer : HLContainer
    {
        protected Rect m_rectInnerMargin = new Rect(0, 0, 0, 0);

        #region 프로퍼티
        /// <summary>
        /// Returns null when no column exists yet; otherwise the last column, which is where new
        /// content goes.
        /// </summary>
        public HLColumnContainer CurrentContainer { get { return m_lstContainer.Count > 0 ? m_lstContainer.Last() as HLColumnContainer : null; } }
        public Rect InnerMargin { get { return m_rectInnerMargin; } protected set { m_rectInnerMargin = value; } }
        public HLCtrlColumnDefine LastColumnDefine { 
            get {
                if (m_lstContainer.Count == 0)
                    return null;
                var last = m_lstContainer.Last() as HLColumnContainer;
                return last.ColumnDefine; } }
        #endregion

        #region 생성자
        public HLListContainer(HLDocument _doc) : base(_doc)
        {
        }
        public HLListContainer(HLDocument _doc, HLCtrlColumnDefine _cold) : base(_doc)
        {
            // A null column definition leaves the list empty, so CurrentContainer and
            // LastColumnDefine return null until AddColumn is called.
            if (_cold == null)
                return;
            m_lstContainer.Add(new HLColumnContainer(m_refDocument, this, _cold));
        }
        #endregion

        #region 헤더
        public override void AddContainer(HLContainer _container)
        {
            throw new HLInvalidOperationException("리스트 컨테이너는 임의로 컨테이너를 추가할 수 없습니다.");
        }

        public void AddColumn(HLCtrlColumnDefine cold)
        {
            HLColumnContainer col = new HLColumnContainer(m_refDocument, this, cold);
            col.Size = Size;
            if (m_lstContainer.Count > 0)
            {
                // Stacking needs the page's column spacing, so a root that is not a page container
                // throws; the first column skips this check.
                var pCont = Root as HLPageContainer;
                if (pCont == null)
                    throw new HLInvalidOperationException("루트 컨테이너가 페이지 컨테이너가 아닙니다.");

                var lastCol = m_lstContainer.Last() as HLColumnContainer;
                lastCol.Resize();
                // The new column starts at the bottom-left corner of the resized previous column,
                // moved down by ColumnSpace.
                col.Position = Point.Add(lastCol.Bound.BottomLeft, new Vector(0, pCont.ColumnSpace));
            }
            // Calls the base method directly because this class's override always throws; the base
            // call also sets the column's Parent to this list.
            base.AddContainer(col);
        }
        #endregion
    }
}
