/*
 * Takes the first non-empty piece of the inherited field command, split on "??" and ";", as the
 * formula. The text before the first '=', '(' or ')' in it becomes the function name.
 */
using System;

using HwpLib.HWP;

namespace HwpLib.Control
{
    public class HLCtrlFormula : HLCtrlFieldBegin
    {
        public string Formula { get { return m_szFormula; } }

        public string Function { get { return m_szFunction; } }

        ///////////////////////////////////////////////////////////////////////

        public HLCtrlFormula(HLParagraph _para, HwpRecord _record)
            : base(_para, _record)
        {
            string[] split = m_szCommand.Split(new string[] { "??", ";" }, StringSplitOptions.RemoveEmptyEntries);
            m_szFormula = split[0];
            // Empty entries are dropped, so a leading '=' is skipped: "=SUM(A1)" yields the
            // function "SUM".
            string[] split2 = m_szFormula.Split(new char[] { '=', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
            m_szFunction = split2[0];
        }

        ///////////////////////////////////////////////////////////////////////

        private string m_szFormula;
        private string m_szFunction;
    }
}
