/*
 * Turns the hyperlink field command into readable address text. A regex takes the target and three
 * numbers from it. The first number picks the link kind, and for links inside a document the
 * second number picks what the link jumps to.
 */
using System;
using System.Text.RegularExpressions;

using HwpLib.HWP;


namespace HwpLib.Control
{
    /// <summary>
    /// 하이퍼링크 필드(HWPCTRL_HYPERLINK)
    /// "URL&amp;1;0;0;"		문서의 URL 하이퍼링크
    /// "문서 안의 책갈피:1;10"	문서 안에 북마크가 설정된 좌표로 이동한다.
    /// "문서 안의 제목:1;26"	문서 안에 개요로 설정된 좌표로 이동한다.
    /// </summary>
    public class HLCtrlHyperlink : HLCtrlFieldBegin
    {
        public String Address { get { return m_szAddress; } }

        ///////////////////////////////////////////////////////////////////////

        public HLCtrlHyperlink(HLParagraph _para, HwpRecord _record)
            : base(_para, _record)
        {
            // The greedy first group keeps any semicolons inside the target, so only the last
            // three numeric fields are split off. For example, "a;b;1;0;0;" gives the target
            // "a;b".
            Regex regex = new Regex(@"([\w\W]+);([0-9]+);([0-9]+);([0-9]+);", RegexOptions.IgnoreCase);
            Match match = regex.Match(m_szCommand);

            // A command that does not match is kept inside the error text rather than throwing.
            if (!match.Success)
            {
                m_szAddress = string.Format("파싱 오류({0})", m_szCommand);
                return;
            }

            string address = match.Groups[1].Value;
            int type1 = Convert.ToInt32(match.Groups[2].Value);
            int type2 = Convert.ToInt32(match.Groups[3].Value);
            switch (type1)
            {
                case 0/*URL*/:
                    if (string.IsNullOrEmpty(address))
                    {
                        m_szAddress = "문서의 처음";
                        return;
                    }

                    // A target with no '?' names only a document. Otherwise the part before '?' is
                    // the document and the part after it is the bookmark name.
                    string[] a = address.Split('?');
                    if (a.Length == 1)
                    {
                        m_szAddress = "'" + address + "' 문서의 처음";
                        return;
                    }
                    // With an empty document part, m_szAddress is still null here, so the appended
                    // text alone becomes the address.
                    if (!string.IsNullOrEmpty(a[0])) m_szAddress = "'" + a[0] + "'";

                    switch (type2)
                    {
                        case 0: m_szAddress += " 책갈피: " + a[1]; break;
                        case 1: m_szAddress += " 개요" + match.Groups[4].Value; break;
                        case 2: m_szAddress += " 표"; break;
                        case 3: m_szAddress += " 그림"; break;
                        case 4: m_szAddress += " 수식"; break;
                    }
                    break;
                case 1/*파일*/:
                case 2/*메일*/:
                case 3/*탬플릿*/:
                    m_szAddress = address;
                    break;
            }
        }

        ///////////////////////////////////////////////////////////////////////

        private String m_szAddress;
    }
}
