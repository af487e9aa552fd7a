/*
 * Wraps a control whose name comes from item 16384 of the parameter set the base class prepared.
 * Its prefix and postfix texts start empty and are filled in later through the internal setters.
 */
using HwpLib.HWP;

namespace HwpLib.Control
{
    /// <summary>
    /// 주석.  제목 주석(HWPCTRL_TITLE_MARK), 숨은 설명(HWPCTRL_HIDDEN_COMMENT), 메모(HWPCTRL_MEMO)에 대응.
    /// </summary>
    public class HLCtrlAnchor : HLControl
    {
        public string Name { get { return m_szName; } }

        public string PrefixText { get { return m_szPrefixText; } internal set { m_szPrefixText = value; } }

        public string PostfixText { get { return m_szPostfixText; } internal set { m_szPostfixText = value; } }

        ///////////////////////////////////////////////////////////////////////

        public HLCtrlAnchor(HLParagraph _para, HwpRecord _record)
            : base(_para, _record)
        {
            // The parameter set may be absent, and then Name stays the empty string.
            if (m_refParamSet != null)
            {
                HLParamItem param = m_refParamSet[16384];
                m_szName = (string)param.Data;
            }
        }

        private string m_szName = string.Empty;
        private string m_szPrefixText = string.Empty;
        private string m_szPostfixText = string.Empty;
    }
}
