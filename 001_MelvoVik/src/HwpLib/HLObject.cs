/*
 * Base node of the layout tree: an integer rectangle positioned relative to its parent, with
 * ZOrder, a layout style byte and an overlap flag. Tree properties give the world position, the
 * root, the ancestor directly below the root and the depth by walking Parent links. CreateObject
 * converts a table or drawing control's size and position settings into a positioned HLObject. It
 * measures against the paper (root), the page (Second, or the container's grandparent), the column
 * (the container) or the paragraph rectangle.
 */
using System;

using System.Windows;

using HwpLib.Control;

namespace HwpLib
{
    public class HLObject
    {
        protected int m_nX;
        protected int m_nY;
        protected int m_nWidth;
        protected int m_nHeight;
        protected int m_nZOrder;
        protected byte m_bLayoutStyle;
        protected bool m_isOverlappable;
        protected HLObject m_refParent;

        #region 프로퍼티
        public Point Position { get { return new Point(m_nX, m_nY); } set { m_nX = (int)value.X; m_nY = (int)value.Y; } }
        public Size Size { get { return new Size(m_nWidth, m_nHeight); } set { m_nWidth = (int)value.Width; m_nHeight = (int)value.Height; } }
        public Rect Bound { get { return new Rect(m_nX, m_nY, m_nWidth, m_nHeight); } }
        /// <summary>
        /// The root is treated as the origin whatever its own position; for example, root, then a
        /// child at (10,20), then a grandchild at (5,5) puts the grandchild at (15,25).
        /// </summary>
        public Point PositionToWorld { get { return (m_refParent == null ? new Point(0, 0) : m_refParent.PositionToWorld + (Vector)Position); } }
        public Rect BoundToWorld { get { var _pos = PositionToWorld; return new Rect(_pos.X, _pos.Y, m_nWidth, m_nHeight); } }

        public int ZOrder { get { return m_nZOrder; } }
        public byte LayoutStyle { get { return m_bLayoutStyle; } }
        public bool IsOverlappable { get { return m_isOverlappable; } }
        public HLObject Parent { get { return m_refParent; } set { m_refParent = value; } }
        public HLObject Root { get { return (m_refParent == null ? this : m_refParent.Root); } }
        /// <summary>
        /// Returns null for the root, the object itself when its parent is the root, and otherwise
        /// the ancestor directly below the root; for root → page → column, the column's Second is
        /// the page.
        /// </summary>
        public HLObject Second { get { return (m_refParent == null ? null : (m_refParent.Parent == null ? this : m_refParent.Second)); } }

        public int Depth { get { return (m_refParent == null ? 0 : m_refParent.Depth + 1); } }
        public HLDocument Document { get { return m_refDocument; } }
        protected HLDocument m_refDocument = null;
        #endregion

        #region 생성자
        internal HLObject(HLDocument _doc)
        {
            m_refDocument = _doc;
        }
        #endregion

        #region 메소드
        public virtual void Draw(System.Windows.Media.DrawingContext dc)
        {
        }

        internal static HLObject CreateObject(HLDocument _doc, HLContainer _container, Rect _para, HLCtrlObject _obj)
        {
            HLObject _pObj = new HLObject(_doc);

            // 부모 컨테이너들 속성
            HLObject _rootCont = _container.Root;
            // The page-level reference is the container's grandparent for paragraph-limited
            // objects, otherwise the ancestor below the root.
            HLObject _secondCont = (_obj.IsLimitYOffsetAtParagraph ? _container.Parent.Parent : _container.Second);

            // Relative sizes scale the chosen reference size by Width / 100; for example, a column
            // width of 400 with Width 50 gives 200.
            double _dwW_M = _obj.Width / 100d;
            double _dwH_M = _obj.Height / 100d;

            // margin
            int _nMarginW = (int)HLConstant.ChangeUnit(_obj.LeftMargin + _obj.RightMargin, HLConstant.UnitType.px);
            int _nMarginH = (int)HLConstant.ChangeUnit(_obj.TopMargin + _obj.BottomMargin, HLConstant.UnitType.px);
            switch (_obj.WidthRelativeTo)
            {
                case "종이에 따라":
                    _pObj.m_nWidth = (int)Math.Round(_rootCont.m_nWidth * _dwW_M, 0);
                    break;
                case "쪽에 따라":
                    _pObj.m_nWidth = (int)Math.Round(_secondCont.m_nWidth * _dwW_M, 0);
                    break;
                case "단에 따라":
                    _pObj.m_nWidth = (int)Math.Round(_container.m_nWidth * _dwW_M, 0);
                    break;
                case "문단에 따라":
                    _pObj.m_nWidth = (int)Math.Round(_para.Width * _dwW_M, 0);
                    break;
                case "고정 값":
                    _pObj.m_nWidth = (int)HLConstant.ChangeUnit(_obj.Width, HLConstant.UnitType.px);
                    break;
            }
            switch (_obj.HeightRelativeTo)
            {
                case "종이에 따라":
                    _pObj.m_nHeight = (int)Math.Round(_rootCont.m_nHeight * _dwH_M, 0);
                    break;
                case "쪽에 따라":
                    _pObj.m_nHeight = (int)Math.Round(_secondCont.m_nHeight * _dwH_M, 0);
                    break;
                case "고정 값":
                    _pObj.m_nHeight = (int)HLConstant.ChangeUnit(_obj.Height, HLConstant.UnitType.px);
                    break;
            }
            // Margins are added after the size is computed, so in every mode the object's
            // rectangle includes its outer margins.
            _pObj.m_nWidth += _nMarginW;
            _pObj.m_nHeight += _nMarginH;

            int _nOffsetX = (int)HLConstant.ChangeUnit(_obj.XOffset, HLConstant.UnitType.px);
            int _nOffsetY = (int)HLConstant.ChangeUnit(_obj.YOffset, HLConstant.UnitType.px);
            int _nLoosX = 0;
            int _nLoosY = 0;
            int _nWidth = 0;
            int _nHeight = 0;
            // When the page-level reference sits at depth 3, paper-relative X uses no offset and
            // takes that container's width instead of the root's.
            bool _isSecondDepth3 = _secondCont.Depth == 3;

            // X 좌표
            switch (_obj.HorizontalRelativeTo)
            {
                case "종이":
                    _nLoosX = (_isSecondDepth3 ? 0 : _secondCont.m_nX); // 쪽에 따를 때는 zero
                    _nWidth = (_isSecondDepth3 ? _secondCont.m_nWidth : _rootCont.m_nWidth);
                    break;
                case "쪽":
                    _nWidth = _secondCont.m_nWidth;
                    break;
                case "단":
                    // The reference's own position is subtracted as a negative offset, so the
                    // object ends up in this container's coordinates. For example, a column X of
                    // 30, a paragraph X of 10 and XOffset 5 with left alignment give 5 + 40 = 45.
                    _nLoosX = -_container.m_nX;
                    _nWidth = _container.m_nWidth;
                    break;
                case "문단":
                    _nLoosX = -(_container.m_nX + (int)_para.X);
                    _nWidth = (int)_para.Width;
                    break;
            }
            switch (_obj.HorizontalPosition)
            {
                case "왼쪽":
                case "안쪽":
                    _pObj.m_nX = _nOffsetX - _nLoosX;
                    break;
                case "가운데":
                    // Centres the object within the reference width; for example, width 400 and
                    // object width 100 with no offset give 150.
                    _pObj.m_nX = (_nWidth - _pObj.m_nWidth) / 2 + _nOffsetX - _nLoosX;
                    break;
                case "오른쪽":
                case "바깥쪽":
                    // Right alignment measures the offset inward from the reference's right edge.
                    _pObj.m_nX = _nWidth - _pObj.m_nWidth - _nOffsetX - _nLoosX;
                    break;
            }

            // Y 좌표
            switch (_obj.VerticalRelativeTo)
            {
                case "종이":
                    _nLoosY = _secondCont.m_nY;
                    _nHeight = _rootCont.m_nHeight;
                    break;
                case "쪽":
                    _nHeight = _secondCont.m_nHeight;
                    break;
                // A paragraph reference uses a height of 0, so centre and bottom alignment are
                // measured from the paragraph's top.
                case "문단":
                    _nLoosY = -(_container.m_nY + (int)_para.Y);
                    _nHeight = 0;
                    break;
            }
            switch (_obj.VerticalPosition)
            {
                case "위":
                    _pObj.m_nY = _nOffsetY - _nLoosY;
                    break;
                case "가운데":
                    _pObj.m_nY = (_nHeight - _pObj.m_nHeight) / 2 + _nOffsetY - _nLoosY;
                    break;
                case "아래":
                    _pObj.m_nY = _nHeight - _pObj.m_nHeight - _nOffsetY - _nLoosY;
                    break;
            }

            _pObj.m_nZOrder = _obj.ZOrder;
            // Only "어울림" looks at TextPosition; a text position that matches no case leaves the
            // style at its default of 0.
            switch (_obj.TextFloat)
            {
                case "어울림":
                    switch (_obj.TextPosition)
                    {
                        case "양쪽":
                            _pObj.m_bLayoutStyle = (byte)HLLayoutStyle.BOTH;
                            break;
                        case "왼쪽":
                            _pObj.m_bLayoutStyle = (byte)HLLayoutStyle.LEFT;
                            break;
                        case "오른쪽":
                            _pObj.m_bLayoutStyle = (byte)HLLayoutStyle.RIGHT;
                            break;
                        case "큰쪽":
                            _pObj.m_bLayoutStyle = (byte)HLLayoutStyle.BIGGER;
                            break;
                    }
                    break;
                default:
                    _pObj.m_bLayoutStyle = (byte)HLLayoutStyle.NORMAL;
                    break;
                case "자리차지":
                    _pObj.m_bLayoutStyle = (byte)HLLayoutStyle.OCCPY;
                    break;
            }
            _pObj.m_isOverlappable = _obj.CanOverwrap;
            return _pObj;
        }
        #endregion
    }
}
