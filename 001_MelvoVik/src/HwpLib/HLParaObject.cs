using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace HwpLib
{
    /// <summary>
    ///  PARA_TEXT를 그리기 위한 객체. 그리기에 필요한 모든 정보를 가지고 있기 때문에 문서를 다시 파싱할 필요없이
    /// • 여러 줄에 걸쳐 표시되는 문단의 각 줄
    /// • 컨트롤 문자로 구분된 문단의 각 부분(ex: 2개의 표가 중간에 껴 있는 문단)
    /// </summary>
    public class HLParaObject : HLObject
    {
        #region Properties
        /// <summary>
        /// 이 객체를 제공한 시조 문단에 대한 레퍼런스
        /// </summary>
        public HLParagraph Paragraph
        {
            get { return m_refParagraph; }
        }

        /// <summary>
        /// 이 객체가 포함된 객체
        /// </summary>
        public HLContainer Container
        {
            get { return m_refContainer; }
        }

        /// <summary>
        /// 다음 PARA_TEXT에 해당하는 문단
        /// </summary>
        public HLParaObject Next
        {
            get { return m_refNext; }
            internal set { if (value != null) value.m_refPrev = this; m_refNext = value; }
        }

        /// <summary>
        /// 이 객체에 포함된 TEXT_LINES
        /// </summary>
        public List<HLTextline> Textlines
        {
            get { return m_lstText; }
        }

        /// <summary>
        /// 좌우 및 상하 여백을 제외한 사각형
        /// </summary>
        public Rect BoundWithMargin
        {
            get { return new Rect(m_nX + m_nLeftMargin, m_nY + m_nTopSpacing, Math.Max(m_nWidth - (m_nLeftMargin + m_nRightMargin), 0), Math.Max(m_nHeight - (m_nTopSpacing + m_nBottomSpacing), 0)); }
        }
        #endregion

        #region 멤버 변수
        protected HLParagraph m_refParagraph = null;
        protected HLContainer m_refContainer = null;
        protected HLParaObject m_refPrev = null;
        protected HLParaObject m_refNext = null;
        protected List<HLTextline> m_lstText = new List<HLTextline>();
        protected int m_nLeftMargin, m_nRightMargin, m_nTopSpacing, m_nBottomSpacing;
        #endregion

        #region Initialization

        public HLParaObject(HLDocument _doc, HLParagraph _para, HLContainer _container, Point _location) : base(_doc)
        {
            m_refParagraph = _para;
            m_refContainer = _container;
            Position = _location;
            m_nWidth = (int)m_refContainer.Size.Width;
            m_nHeight = 0;
            m_nLeftMargin = (int)HLConstant.ChangeUnit(m_refParagraph.ParaShape.LeftMargin, HLConstant.UnitType.px);
            m_nRightMargin = (int)HLConstant.ChangeUnit(m_refParagraph.ParaShape.RightMargin, HLConstant.UnitType.px);
            m_nTopSpacing = (int)HLConstant.ChangeUnit(m_refParagraph.ParaShape.TopSpacing, HLConstant.UnitType.px);
            m_nBottomSpacing = (int)HLConstant.ChangeUnit(m_refParagraph.ParaShape.BottomSpacing, HLConstant.UnitType.px);
        }

        /// <summary>
        /// 지정한 위치에 객체 배치
        /// </summary>
        internal void Layout()
        {
            Rect outerBound = BoundWithMargin;

            Point start = outerBound.TopLeft;
        }
        #endregion

        #region 텍스트 처리
        static char[] PrefixChar = { '$', '\\', '(', '[', '{', '<', '‘', '“' };
        static char[] PostfixChar = { '.', '!', '%', '~', '?', ')', ']', '}', '>', '’', '”' };

        /// <summary>
        /// PARA_TEXT의 원시 문자열 배열로부터 컨트롤 문자별 정보를 변환하여 제공
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<CharInfo> ParseText()
        {
            byte[] text = m_refParagraph.Text;
            if (text == null) yield break;

            uint length = (uint)(text.Length / 2);
            HLParagraph.ParaCharShape[] shapes = m_refParagraph.CharShapes;
            int shapeIndex = 0;
            int controlIndex = 0;

            for (int i = 0; i < length; i++)
            {
                if (shapes[shapeIndex].Range.End == i) shapeIndex++;
                CharShape shape = shapes[shapeIndex].Shape;
                uint offset = (uint)(2 * i);
                char ch = BitConverter.ToChar(text, (int)offset);
                if (ch > 31) continue;

                switch ((int)ch)
                {
                    case 13:
                        // 문단 끝
                        yield return new CharInfo(CharInfo.Commands.End, shape, ch, offset);
                        yield break;
                    case 11:
                    case 16:
                    case 17:
                    case 18:
                        // 확장 컨트롤
                        yield return new CharInfo(CharInfo.Commands.Control, shape, ch, offset, controlIndex++);
                        i += 7;
                        break;
                    case 24:
                    case 30:
                    case 31:
                        HLLog.Log("경고: 지원하지 않는 단일 글자가 사용됐습니다.");
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 12:
                    case 14:
                    case 15:
                        controlIndex++;
                        i += 7;
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 19:
                    case 20:
                        // 인라인 컨트롤
                        i += 7;
                        break;
                }
            }
        }
        #endregion

        #region HLObject's Methods
        public override void Draw(System.Windows.Media.DrawingContext dc)
        {
           
        }
        #endregion

        #region Inner Classes
        internal struct CharInfo
        {
            internal enum Commands { Character, Control, NewLine, End }
            public Commands Command;            // 명령 종류
            public CharShape Shape;             // 이 글자의 글자모양
            public char Character;              // 문자. 명령에 따라 용도가 다름
            public uint Offset;                 // PARA_TEXT 배열에서 이 글자가 시작된 오프셋
            public int LanguageID;                 // 언어종류 (0: 한글, 1: 영문, 2: 한자, 3: 일어, 4: 기타, 5:기호, 6: 사용자)
            public int ControlIndex;            // 이 문단에서 이 컨트롤의 순번
            public CharInfo(Commands _cmd, CharShape _shape, char _char, uint _offset, int _ctrlIndex = 0)
            {
                this.Command = _cmd; this.Shape = _shape; this.Character = _char; this.Offset = _offset;
                this.LanguageID = HLConstant.GetLanguage(_char); this.ControlIndex = _ctrlIndex;
            }
        }
        #endregion
    }
}
