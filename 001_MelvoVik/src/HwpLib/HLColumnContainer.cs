using System;
using System.Runtime.Serialization.Formatters.Binary;  
using System.Windows;
using HwpLib.Control;

namespace HwpLib
{
    /// <summary>
    /// 문서의 다단 컨테이너 클래스
    /// WorkContainer를 포인터로 사용한다.
    /// </summary>
    public class HLColumnContainer : HLContainer
    {
        protected HwpLib.Control.HLCtrlColumnDefine     m_refColumnDefine;          // 다단 정보 포인터
        protected int                                   m_nCurrentColumn = 0;    // 현재 다단 계산 중

        /// <summary>
        /// 다단 정보를 반환한다.
        /// </summary>
        public HwpLib.Control.HLCtrlColumnDefine ColumnDefine
        {
            get { return m_refColumnDefine; }
        }
        /// <summary>
        /// 현재 다단 컨테이너를 반환한다.
        /// 이 컨테이너에 글을 저장하면 된다.
        /// </summary>
        internal HLContainer CurrentContainer
        {
            // m_nCurrentColumn must stay below the number of columns created, or this indexer
            // throws.
            get { return m_lstContainer[m_nCurrentColumn]; }
        }
        /// <summary>
        /// 현재 다단 번호를 접근한다.
        /// </summary>
        internal int CurrentColumn
        {
            get { return m_nCurrentColumn; }
            set { m_nCurrentColumn = value; }
        }
        /// <summary>
        /// 다음 다단이 추가될 수 있는지를 나타낸다.
        /// </summary>
        internal bool IsNextColumnable
        {
            // This needs a column definition; when the constructor gets a null one,
            // m_refColumnDefine stays null.
            get { return m_nCurrentColumn + 1 < m_refColumnDefine.ColumnCount; }
        }

        /// <summary>
        /// 다단 컨테이너 클래스 생성자
        /// </summary>
        /// <param name="_doc">소속된 문서 포인터</param>
        /// <param name="_cold">연결될 컬럼 정보 포인터</param>
        /// <param name="_parent">부모 컨테이너</param>
        public HLColumnContainer(HLDocument _doc, HLContainer _parent, HwpLib.Control.HLCtrlColumnDefine _cold)
            : base(_doc)
        {
            // The parent is required because the column width is taken from it.
            if (_parent == null)
                throw new HLInvalidOperationException("다단 컨테이너는 생성 시점에서 부모 컨테이너가 필요합니다.");

            // 부모 컨테이너가 리스트 컨테이너라면 마진을 고려한다.
            HLListContainer listcontainer = _parent as HLListContainer;
            Rect pmargin = new Rect();
            if (listcontainer != null)
                pmargin = listcontainer.InnerMargin;

            // 넓이는 부모 컨테이너의 넓이로 한다.
            m_nWidth = (int)(_parent.Size.Width - (pmargin.X + pmargin.Width));
            // 높이는 1다단에서 처리를 시작한다.
            m_nHeight = 0;

            // null 체크
            if (_cold == null)
                return;

            m_refColumnDefine = _cold;

            // 다단의 간격을 계산
            double width_between_columns = HLConstant.ChangeUnit((int)_cold.CommonColumnSpace, HLConstant.UnitType.px);
            // 너비가 다같을 경우에 계산
            double width_each = System.Math.Round((m_nWidth - (width_between_columns * (_cold.ColumnCount - 1))) / (double)_cold.ColumnCount, 0);
            double offset_x = 0;

            // 다단을 만든다.
            for (int i = 0; i < _cold.ColumnCount; ++i)
            {
                HLContainer newContainer = new HLContainer(m_refDocument);
                newContainer.Position = new Point(offset_x, 0);
                // Each column starts with zero height. With unequal widths, ColumnWidth and
                // ColumnSpace must each have ColumnCount entries.
                newContainer.Size = new Size(_cold.IsColumnWidthEqual ? width_each : HLConstant.ChangeUnit((int)_cold.ColumnWidth[i], HLConstant.UnitType.px), 0);

                // Calls the base method because this class's override always throws.
                base.AddContainer(newContainer);

                // Offsets accumulate width plus gap: with the numbers above, the columns start at
                // 0, 207 and 414.
                offset_x += newContainer.Size.Width + (_cold.IsColumnWidthEqual ? width_between_columns : HLConstant.ChangeUnit((int)_cold.ColumnSpace[i], HLConstant.UnitType.px));
            }
        }

        #region 오버라이드
        public override void AddContainer(HLContainer _container)
        {
            // Columns are created only by the constructor, so the list always matches the column
            // definition.
            throw new HLInvalidOperationException("다단 컨테이너에는 임의로 컨테이너를 추가할 수 없습니다.");
        }
        #endregion

        /// <summary>
        /// 임의의 컬럼 컨테이너를 반환
        /// </summary>
        /// <param name="_column">컬럼 번호</param>
        /// <returns>해당 컬럼 컨테이너 포인터</returns>
        public HLContainer GetColumn(int _column)
        {
            return m_lstContainer[_column];
        }
        /// <summary>
        /// 임의의 컬럼 컨테이너의 위치를 반환
        /// </summary>
        /// <param name="_column">컬럼 번호</param>
        /// <returns>해당 컬럼 컨테이너의 위치</returns>
        public Point GetPosition(int _column)
        {
            return m_lstContainer[_column].Position;
        }

        /// <summary>
        /// 임의의 컬럼 컨테이너의 크기를 반환
        /// </summary>
        /// <param name="_column">컬럼 번호</param>
        /// <returns>해당 컬럼 컨테이너의 크기</returns>
        public Size GetSize(int _column)
        {
            return m_lstContainer[_column].Size;
        }

        /// <summary>
        /// 임의의 컬럼 컨테이너의 겹치는 영역 사각형을 반환
        /// </summary>
        /// <param name="_column">컬럼 번호</param>
        /// <returns>해당 컬럼 컨테이너의 겹치는 영역</returns>
        public Rect GetBound(int _column)
        {
            return m_lstContainer[_column].Bound;
        }

        /// <summary>
        /// 다단 컨테이너의 높이를 다시 계산한다.
        /// </summary>
        internal void Resize()
        {
            double height = 0;
            for (int i = 0; i < m_refColumnDefine.ColumnCount; ++i)
                height = System.Math.Max(height, GetSize(i).Height);
            // The height is the rounded height of the tallest column: 100, 120 and 90 give 120.
            this.m_nHeight = (int)System.Math.Round(height, 0);
        }
    }
}
