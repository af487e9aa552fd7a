using System;

using Newtonsoft.Json;

using MelvoVik.CheckModel;
using MelvoVik.HWP;

namespace MelvoVik.HWP.Action
{
    // 공통으로 쓰일 문자열 비교 클래스
    static class CommonAction
    {
        #region static method

        // 글자 모양의 글꼴 비교
        public static bool CheckCharFace(string source, string target)
        {
            // In 2010-only mode the face names must match, ignoring case. The return value is true
            // when they differ.
            if (IsHWP2010only) {
                return !source.Equals(target, StringComparison.CurrentCultureIgnoreCase);
            }
            else {
                // '함초롬바탕' 글꼴에서 '바탕' 으로 바꿔 사용 허용
                bool s = (source == "바탕" || source == "함초롬바탕");
                bool t = (target == "바탕" || target == "함초롬바탕");
                // 채점결과 ( 답안 글꼴 != 응시자 글꼴)
                // 답안 글꼴이 바탕 이고 응시자 글꼴이 바탕 또는 함초롬바탕인 경우만 제외
                bool checkResult = (s && !t) || (!s && source != target);
                return checkResult;
            }
        }

        /// <summary>
        /// Process-wide; it is set by HWP.ProcessParameter before each grading pass.
        /// </summary>
        public static bool IsHWP2010only = false;

        #endregion
    }
}
