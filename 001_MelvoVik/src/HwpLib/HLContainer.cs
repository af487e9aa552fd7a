/*
 * Lays out and draws a tree of page-like regions. Each container holds child containers, three
 * lists of floating objects kept in ascending ZOrder (behind text, normal, in front of text) and a
 * list of exclusion rectangles that text must avoid. LayoutParagraph walks a paragraph's UTF-16
 * text one character at a time. LayoutCharacter places each character against the container width
 * and the exclusion rectangles. Embedded table and drawing controls go through
 * LayoutControlObject, which builds them with HLObject.CreateObject. AddBoundObject then files
 * each object in an ancestor container and adds an exclusion rectangle, so only characters laid
 * out after an object is placed flow around it. Draw renders background, border, the three object
 * lists and the children, in that order, inside a translation to the container's position.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using HwpLib.Control;
using HwpLib.HWP;

namespace HwpLib
{
    public class HLContainer : HLObject
    {
        /// <summary>
        /// Result flags of LayoutCharacter; they can be OR-ed, so a result of 3 means both a
        /// sideways move and a line break.
        /// </summary>
        protected const uint SplitCharacter = 1u;
        protected const uint SplitLine = 2u;

        protected List<HLContainer> m_lstContainer = new List<HLContainer>();
        protected List<HLObject> m_lstObjectAtBack = new List<HLObject>();
        protected List<HLObject> m_lstObjectAtFront = new List<HLObject>();
        protected List<HLObject> m_lstObject = new List<HLObject>();
        /// <summary>
        /// Exclusion rectangles in this container's coordinates, kept sorted by Y and then by X by
        /// AddBound.
        /// </summary>
        protected List<Rect> m_lstBound = new List<Rect>();
        protected List<HLTextline> m_lstTextline = new List<HLTextline>();
        protected VerticalAlign m_eVerticalAlign = VerticalAlign.Top;
        protected bool m_isPagingable = false;

        private int m_nPrevX = -1;
        private int m_nMaximumY = -1;
        private HLContainer m_refPrevContainer = null;
        private HLContainer m_refNextContainer = null;

        #region 프로퍼티
        public List<HLContainer> Containers { get { return m_lstContainer; } }
        public List<HLObject> ObjectsAtBack { get { return m_lstObjectAtBack; } }
        public List<HLObject> ObjectsAtFront { get { return m_lstObjectAtFront; } }
        public List<HLObject> Objects { get { return m_lstObject; } }

        public virtual BorderFill BorderFill { get { return null; } }

        public virtual bool IsClipping { get { return false; } }
        /// <summary>
        /// True only when this container's own flag is set and, going up through every parent, each
        /// parent container reports true as well.
        /// </summary>
        public virtual bool IsPagingable { get { return (m_refParent == null ? m_isPagingable : (m_isPagingable && (m_refParent as HLContainer).IsPagingable)); } set { m_isPagingable = value; } }

        public VerticalAlign VerticalAlign { get { return m_eVerticalAlign; } }

        internal HLContainer PrevContainer { get { return m_refPrevContainer; } set { m_refPrevContainer = value; } }
        internal HLContainer NextContainer { get { return m_refNextContainer; } set { m_refNextContainer = value; } }
        #endregion

        #region 생성자
        public HLContainer(HLDocument _doc) : base(_doc)
        {

        }
        #endregion

        #region 컨테이너 관련 메소드
        public virtual void AddContainer(HLContainer _container)
        {
            m_lstContainer.Add(_container);
            _container.Parent = this;
        }

        /// <summary>
        /// Keeps the list in ascending ZOrder by scanning from the end for the last entry with a
        /// smaller ZOrder; for example, inserting ZOrder 3 into [1,3,3] gives [1,new 3,3,3], so a
        /// newcomer goes before existing equal entries.
        /// </summary>
        public virtual void AddObjectAtBack(HLObject _object)
        {
            for (int i = m_lstObjectAtBack.Count - 1; i >= 0; i--)
                if (_object.ZOrder > m_lstObjectAtBack[i].ZOrder) {
                    m_lstObjectAtBack.Insert(i + 1, _object);
                    _object.Parent = this;
                    return;
                }
            m_lstObjectAtBack.Insert(0, _object);
            _object.Parent = this;
        }

        public virtual void AddObjectAtFront(HLObject _object)
        {
            for (int i = m_lstObjectAtFront.Count - 1; i >= 0; i--)
                if (_object.ZOrder > m_lstObjectAtFront[i].ZOrder) {
                    m_lstObjectAtFront.Insert(i + 1, _object);
                    _object.Parent = this;
                    return;
                }
            m_lstObjectAtFront.Insert(0, _object);
            _object.Parent = this;
        }

        /// <summary>
        /// Uses the same ZOrder insertion as the back and front lists, so Draw paints this list
        /// from lowest to highest ZOrder.
        /// </summary>
        public virtual void AddObject(HLObject _object)
        {
            for (int i = m_lstObject.Count - 1; i >= 0; i--)
                if (_object.ZOrder > m_lstObject[i].ZOrder) {
                    m_lstObject.Insert(i + 1, _object);
                    _object.Parent = this;
                    return;
                }
            m_lstObject.Insert(0, _object);
            _object.Parent = this;
        }

        /// <summary>
        /// Inserts before the first rectangle that starts lower, or at the same Y but further left.
        /// If a rectangle met earlier in the scan already contains the new one, it is dropped; for
        /// example, (5,20,10,10) is skipped when (0,10,50,50) is present.
        /// </summary>
        protected void AddBound(Rect _rect)
        {
            for (int i = 0; i < m_lstBound.Count; i++)
            {
                if (_rect.Y < m_lstBound[i].Y || (_rect.Y == m_lstBound[i].Y && _rect.X < m_lstBound[i].X))
                {
                    m_lstBound.Insert(i, _rect);
                    return;
                }
                else if (m_lstBound[i].Contains(_rect))
                    return;
            }
            m_lstBound.Add(_rect);
        }

        protected void AddTextline(HLTextline _textline)
        {
            m_lstTextline.Add(_textline);
        }
        #endregion

        #region 배치 관련 메소드
        public void LayoutParagraph(HLParagraph _para, Rect _rectPara)
        {
            // The text is raw UTF-16 bytes, so the loop runs over Length / 2 code units and
            // decodes each one with BitConverter.ToChar.
            byte[] aChar = _para.Text;
            var aCharShape = _para.CharShapes;
            var _pshapePara = _para.ParaShape;
            Rect rectPara = _rectPara;

            int nIndex = 0;
            // The indent is halved before conversion to pixels, and each wrapped line starts at
            // the paragraph X plus this value.
            int nIndentOutdnet = (int)HLConstant.ChangeUnit(_pshapePara.IndentOutdent / 2, HLConstant.UnitType.px);
            var bIsFirstLine = nIndentOutdnet > 0;
            int nTemp = 0;
            Point ptTemp = new Point(rectPara.X, rectPara.Y);
            int nRight = 0;
            int nBottom = 0;
            // A large negative sentinel, so the first character's line spacing always wins the
            // Math.Max below; it is reset to the sentinel whenever a line breaks.
            int nLineSpacing = -0x4000;
            bool isLineBreak = true;
            int nControlIndex = 0;
            int nCharShapeIndex = 0;
            for (int i = 0; i < aChar.Length / 2; i++)
            {
                // Moves to the next character-shape run once the index reaches the current run's
                // End, which is exclusive.
                if (aCharShape[nCharShapeIndex].Range.End == i)
                    nCharShapeIndex++;
                Rect rectChar = Rect.Empty;
                uint dwResult = 0;

                char wch = BitConverter.ToChar(aChar, i * 2);
                // Code units of 32 and above are printable; lower values are control codes handled
                // in the switch.
                if (wch >= (ushort)32)
                {
                    if ((dwResult = LayoutCharacter(_para, _rectPara, nIndentOutdnet, wch, ptTemp, aCharShape[nCharShapeIndex].Shape, out rectChar, out nTemp)) != 0)
                    {
                        if (nIndex < i)
                        {
                            nIndex = i;
                        }
                        // A moved character still advances the pen by its own width.
                        double advance = Math.Round(rectChar.Width * (1 + (double)aCharShape[nCharShapeIndex].Shape.FaceSBL[HLConstant.GetLanguage(wch)] / 100), 0);
                        // Only a pure sideways move (result exactly 1) lands here; a result with
                        // the SplitLine bit set is handled by the next block, which also clears
                        // the per-line right, bottom and spacing.
                        if (dwResult == SplitCharacter)
                        {
                            isLineBreak = false;
                            ptTemp.X = rectChar.X + advance;
                            ptTemp.Y = rectChar.Y;
                        }
                        if ((dwResult & SplitLine) == SplitLine)
                        {
                            isLineBreak = true;
                            ptTemp.X = rectChar.X + advance;
                            ptTemp.Y = rectChar.Y;
                            nRight = 0;
                            nBottom = 0;
                            nLineSpacing = -0x4000;
                            nTemp++;
                        }
                    }
                    else
                    {
                        int nLanguage = HLConstant.GetLanguage(wch);

                        // The pen advances by the width scaled by the language's spacing
                        // percentage and rounded; for example, width 20 with FaceSBL -10 advances
                        // 18.
                        ptTemp.X += Math.Round(rectChar.Width * (1 + (double)aCharShape[nCharShapeIndex].Shape.FaceSBL[nLanguage] / 100), 0);
                        nRight = (int)rectChar.Right;
                        nBottom = (int)Math.Max(nBottom, rectChar.Height);
                        nLineSpacing = Math.Max(nLineSpacing, nTemp);
                    }
                }
                else
                {
                    switch (wch)
                    {
                        case '\t':
                            // These codes occupy eight code units in the text, so seven extra
                            // units are skipped here in addition to the loop's own increment.
                            i += 7;
                            break;
                        case '\n':
                            break;
                        case '\r':
                            break;
                        case '\u0018':
                            break;
                        case '\u001e':
                            break;
                        case '\u001f':
                            break;
                        case '\u000b':
                            {
                                // An object control is laid out in place and consumes the next
                                // entry of _para.Controls; an entry that is not an HLCtrlObject
                                // reaches LayoutControlObject as null and throws there.
                                LayoutControlObject(_para.Controls[nControlIndex++] as HLCtrlObject, _rectPara);
                                i += 7;
                                break;
                            }
                        case '\u0010':
                            nControlIndex++;
                            i += 7;
                            break;
                        case '\u0011':
                            nControlIndex++;
                            i += 7;
                            break;
                        case '\u0012':
                            nControlIndex++;
                            i += 7;
                            break;
                        // Single-unit codes with no control entry: nothing is skipped or counted.
                        case '\0':
                        case '\u0019':
                        case '\u001a':
                        case '\u001b':
                        case '\u001c':
                        case '\u001d':
                            break;
                        case '\u0001':
                        case '\u0002':
                        case '\u0003':
                        case '\u000c':
                        case '\u000e':
                        case '\u000f':
                            nControlIndex++;
                            i += 7;
                            break;
                        case '\u0004':
                        case '\u0005':
                        case '\u0006':
                        case '\u0007':
                        case '\u0008':
                        case '\u0013':
                        case '\u0014':
                            // Eight-unit codes that have no entry in the control list, so only the
                            // text index moves.
                            i += 7;
                            break;
                        case '\u0015':
                        case '\u0016':
                        case '\u0017':
                            nControlIndex++;
                            i += 7;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Measures one character with the given shape and finds where it can sit, starting from
        /// _start. The character's rectangle comes back in _charset and the computed line spacing
        /// in _linespacing. The return value is 0 when the character fits in place, or holds the
        /// SplitCharacter and/or SplitLine flags when it had to move.
        /// </summary>
        internal uint LayoutCharacter(HLParagraph _para, Rect _rect, int _indentOutdnet, char _char, Point _start, CharShape _shape, out Rect _charset, out int _linespacing)
        {
            var _para_shape = _para.ParaShape;
            int nLanguage = HLConstant.GetLanguage(_char);  // 한글(fkr), 영문(f), ...
            var tf = HLRenderer.GetTypeface(_shape, nLanguage);

            // 폰트의 크기
            int nFontSize = (int)HLConstant.ChangeUnit(_shape.FaceSize, HLConstant.UnitType.px);
            var _text = new FormattedText(_char.ToString(), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tf, nFontSize, Brushes.Black);
            Rect rc = new Rect(_start, new Size(0, 0));
            // A space is given half the font size as its width instead of its measured width;
            // every width is then multiplied by the language's scale and width factors.
            rc.Width = ((_char != ' ' ? _text.Width : (int)HLConstant.ChangeUnit(_shape.FaceSize / 2, HLConstant.UnitType.px)) * _shape.FaceScale[nLanguage] * _shape.FaceWidth[nLanguage]);
            // The height is the rounded measured text height when the paragraph fits line height
            // to the face, otherwise the font size in pixels.
            rc.Height = (_para_shape.IsLineHeightFitFace ? Math.Round(_text.Height, 0) : nFontSize);

            // 줄 간격
            int nLineSpacing = 0;
            switch (_para.ParaShape.LineSpacingType)
            {
                case "글자에 따라":
                    // Percentage mode: for example, a height of 20 with LineSpacing 160 gives 32.
                    nLineSpacing = (int)Math.Round(rc.Height * ((double)_para_shape.LineSpacing / 100), 0);
                    break;
                case "고정 값":
                    // Fixed mode gives the converted value minus the character height, so it can
                    // be negative for tall characters.
                    nLineSpacing = (int)HLConstant.ChangeUnit(_para_shape.LineSpacing, HLConstant.UnitType.px) - (int)rc.Height;
                    break;
                case "여백만 지정":
                    nLineSpacing = (int)HLConstant.ChangeUnit(_para_shape.LineSpacing, HLConstant.UnitType.px);
                    break;
                case "최소":
                    // Minimum mode gives the shortfall between the converted value and the height,
                    // clamped at 0.
                    nLineSpacing = (int)Math.Max(HLConstant.ChangeUnit(_para_shape.LineSpacing, HLConstant.UnitType.px) - rc.Height, 0);
                    break;
            }
            _linespacing = nLineSpacing;

            // 기존 Bound 에 캐릭터를 표시할 수 있는지 계산
            uint result = 0;
            // Bounds are visited in Y-then-X order, and each move changes rc before the next bound
            // is tested, so a character can be pushed past several exclusions in a row.
            for (int i = 0; i < m_lstBound.Count; i++)
            {
                if (!rc.IntersectsWith(m_lstBound[i]))
                    continue;
                // If the character still fits to the right of the bound, within the container
                // width, it moves just past the bound. Otherwise it wraps to the indented line
                // start and goes below both the bound and the current line.
                if (m_lstBound[i].Right + rc.Width < m_nWidth)
                {
                    rc.X = m_lstBound[i].Right;
                    result |= SplitCharacter;
                }
                else
                {
                    rc.X = _rect.X + _indentOutdnet;
                    rc.Y = (int)Math.Max(m_lstBound[i].Bottom, rc.Bottom + nLineSpacing);
                    result |= SplitLine;
                }
            }
            // A final width check overrides any earlier flags: a character whose right edge
            // reaches the container width wraps, and the result becomes SplitLine alone.
            if (rc.Right >= m_nWidth) // 벗어날 경우
            {
                rc.X = _rect.X + _indentOutdnet;
                rc.Y = rc.Bottom + nLineSpacing;
                result = SplitLine;
            }

            _charset = rc;
            return result;
        }

        internal void LayoutControlObject(HLCtrlObject _object, Rect _para)
        {
            // A null reaches here when the caller's cast finds a control that is not an
            // HLCtrlObject.
            if (_object == null)
                throw new HLInvalidOperationException("배치하려는 개체가 표 또는 그리기 개체가 아닙니다.");

            switch (_object.ID)
            {
                // Control IDs are four-character codes, so the trailing space is part of the
                // match; "eqed" and unknown IDs are laid out as nothing.
                case "tbl ":
                    HLCtrlTable _tbl = _object as HLCtrlTable;
                    if (_tbl == null)
                        throw new HLInvalidOperationException("개체가 표가 아닙니다.");

                    AddBoundObject(HLObject.CreateObject(m_refDocument, this, _para, _tbl), _object.IsLimitYOffsetAtParagraph);
                    break;
                case "gso ":// 개체
                    var _gso = _object as HLCtrlShapeComponent;
                    if (_gso == null)
                        throw new HLInvalidOperationException("개체가 그리기 개체가 아닙니다.");

                    AddBoundObject(HLObject.CreateObject(m_refDocument, this, _para, _gso), _object.IsLimitYOffsetAtParagraph);
                    break;
                case "eqed":// 수식
                    break;
            }
        }

        /// <summary>
        /// Files the object in an ancestor container: the one just below the root when _isInMain is
        /// true, otherwise this container's grandparent. A non-container target throws. If the
        /// object overlaps this container, an exclusion rectangle chosen by the object's layout
        /// style is added.
        /// </summary>
        internal void AddBoundObject(HLObject _obj, bool _isInMain)
        {
            var cont = (_isInMain ? Second : Parent.Parent) as HLContainer;
            if (cont == null)
                throw new HLInvalidOperationException("차상위 개체가 컨테이너가 아닙니다.");

            cont.AddObject(_obj);
            var rect = Bound;
            if (rect.IntersectsWith(_obj.Bound))
            {
                // x and y are the object's position relative to this container, with x clamped at
                // 0; nremain is the gap between the object's right edge and the container's right
                // edge.
                int x = Math.Max((int)_obj.Position.X - m_nX, 0);
                int y = (int)_obj.Position.Y - m_nY;
                int nremain = (int)(rect.Right - _obj.Bound.Right);
                switch (_obj.LayoutStyle)
                {
                    case 3: // 모두 배제
                        AddBound(new Rect(x, y, _obj.Size.Width, _obj.Size.Height));
                        break;
                    case 1: // 왼쪽으로
                        // Excludes from the object's left edge to the container's right edge, so
                        // text stays only to the left.
                        AddBound(new Rect(x, y, m_nWidth - x, _obj.Size.Height));
                        break;
                    case 2: // 오른쪽으로
                        // Excludes from the container's left edge up to the object's right edge,
                        // so text stays only to the right.
                        AddBound(new Rect(0, y, m_nWidth - nremain, _obj.Size.Height));
                        break;
                    case 4: // 큰 쪽으로
                        // Keeps the wider free side. For example, with width 500, x 100 and
                        // nremain 250, the right side wins and the bound is (0, y, 250, h). When
                        // neither side has room, the whole width is excluded.
                        if (x > 0 && x >= nremain) // 왼쪽
                            AddBound(new Rect(x, y, m_nWidth - x, _obj.Size.Height));
                        else if (nremain > 0 && nremain > x) // 오른쪽
                            AddBound(new Rect(0, y, m_nWidth - nremain, _obj.Size.Height));
                        else // 양쪽
                            AddBound(new Rect(0, y, m_nWidth, _obj.Size.Height));
                        break;
                    case 5: // 자리차지
                        // The object takes its whole band of rows, so no text sits beside it.
                        AddBound(new Rect(0, y, m_nWidth, _obj.Size.Height));
                        break;
                }
            }
        }
        #endregion

        public override void Draw(DrawingContext dc)
        {
            // The clip is pushed before the translation, so it uses Bound in the parent's
            // coordinates; the two Pop calls below undo them in reverse order.
            if (IsClipping)
                dc.PushClip(new RectangleGeometry(Bound));
            dc.PushTransform(new TranslateTransform(m_nX, m_nY));

            // 배경
            HLRenderer.DrawBackground(dc, Bound, BorderFill);

            // 테두리
            HLRenderer.DrawBorder(dc, Bound, BorderFill);

            // 그림
            foreach (var _obj in m_lstObjectAtBack)
                _obj.Draw(dc);

            // 개체 등
            foreach (var _obj in m_lstObject)
                _obj.Draw(dc);

            // 글 앞 개체
            foreach (var _obj in m_lstObjectAtFront)
                _obj.Draw(dc);

            // Child containers are drawn last, over this container's objects, and all of them stay
            // inside the translation pushed above.
            foreach (HLContainer _cont in m_lstContainer)
                _cont.Draw(dc);

            dc.Pop();

            if (IsClipping)
                dc.Pop();
        }
    }
}
