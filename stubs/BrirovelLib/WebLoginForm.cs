// Stand-in: BrirovelLib's sign-in (WebLoginForm.Certify, CertificationCancel), the genuine-product
// check the program runs before its main window takes documents. The real sign-in service can't be
// had, so this stand-in always refuses: Certify throws CertificationCancel and no caller gets a user
// id through it.
using System;
using System.Windows.Forms;

namespace BrirovelLib
{
    /// <summary>Thrown when sign-in does not succeed; the caller closes its window.</summary>
    public class CertificationCancel : Exception
    {
        public CertificationCancel(string message) : base(message) { }
    }

    public static class WebLoginForm
    {
        /// <summary>
        /// Would sign the user in for <paramref name="bookName"/> and return the user id. Always
        /// refuses here.
        /// </summary>
        public static string Certify(string bookName, string loginUrl, string logUrl, string[] programCodes,
                IWin32Window owner, bool autoLogin)
        {
            throw new CertificationCancel("정품 인증을 할 수 없습니다: 인증 서비스가 없습니다.");
        }
    }
}
