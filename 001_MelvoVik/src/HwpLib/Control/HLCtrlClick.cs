/*
 * Pulls a format text out of the colon-separated field command inherited from HLCtrlFieldBegin. It
 * finds the Direction entry, reads its declared length and rebuilds the value from the pieces that
 * follow.
 */
using System;

using HwpLib.HWP;


namespace HwpLib.Control
{
    public class HLCtrlClick : HLCtrlFieldBegin
    {
        public string Format { get { return m_szFormat; } }

        public string Position { get; set; }

        ///////////////////////////////////////////////////////////////////////

        public HLCtrlClick(HLParagraph _para, HwpRecord _record)
            : base(_para, _record)
        {
            // 필드시작;41; "Format:Wstring:10:안내문 출력방향?Direction:WString:12:가로입니다.;Option:UInteger:4:0;"
            string[] sz = m_szCommand.Split(':');
            int i = 0;
            foreach (string split in sz)
            {
                // Index i+3 must exist, which is the first piece of the value after the type and
                // length entries.
                if (split == "Direction" && sz.Length > i + 3)
                {
                    int n = Convert.ToInt32(sz[i + 2]);

                    int nIndex = i + 3;
                    // The split removed every colon, so each piece gets a colon back until the
                    // declared length is reached, and then the text is cut to length. For
                    // "Direction:WString:5:a:b:c", n is 5. The text builds as "a:", then "a:b:",
                    // then "a:b:c:", and is cut to "a:b:c".
                    while (m_szFormat.Length < n && sz.Length > nIndex)
                    {
                        m_szFormat += sz[nIndex++] + ":";
                    }

                    if (m_szFormat.Length > n)
                    {
                        m_szFormat = m_szFormat.Substring(0, n);
                    }
                    break;
                }
                i++;
            }
        }

        ///////////////////////////////////////////////////////////////////////

        private string m_szFormat = string.Empty;
    }
}
