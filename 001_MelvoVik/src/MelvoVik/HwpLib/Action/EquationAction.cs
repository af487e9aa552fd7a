/*
 * Scores question 3 on page 2 by comparing equation scripts. It reads the two answer equations
 * that follow the question paragraph. It finds the student's equations anywhere on that page,
 * using the "(1)" and "(2)" text to their left. The result is a two-part checklist worth 20 points
 * per part, returned as JSON. A reversed pair ends the check early with both parts at zero;
 * otherwise each part scores 0 as soon as it has any entry.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using MelvoVik.CM2;
using MelvoVik.HwpLib;

namespace MelvoVik.HwpLib.Action
{
    public class EquationAction : IHWPAction
    {
        private static string[] Params =
        {
        };

        public static string[] Parameters()
        {
            return Params;
        }

        public static Type TargetObject(ActionParam _param)
        {
            return default;
        }

        public bool Check(Document _source, Document _target, string _json_in_param, string _json_in_data, string _json_in_answer, out string _json_out_result)
        {
            _json_out_result = null;

            // Every answer-document lookup must succeed before grading starts; any gap is an error
            // in the answer file and aborts with CheckErrorException instead of producing a score.
            Page source_page = _source.GetPage(2);
            if (source_page == null)
                throw new CheckErrorException("정답 문서에 2 페이지가 없습니다.");

            Paragraph source_root = source_page.Find("3||3.");
            if (source_root == null)
                throw new CheckErrorException("정답 문서에 3번 문제 번호가 없습니다.");

            // The first and second "eqed" controls relative to source_root are the expected
            // equations; only their Script text is compared later.
            var source_eq1 = source_page.GetControl("eqed", source_root, null, 1) as Equation;
            if (source_eq1 == null)
                throw new CheckErrorException("정답 문서에 첫번째 수식이 없습니다.");

            var source_eq2 = source_page.GetControl("eqed", source_root, null, 2) as Equation;
            if (source_eq2 == null)
                throw new CheckErrorException("정답 문서에 두번째 수식이 없습니다.");


            Page target_page = _target.GetPage(2);
            if (target_page == null)
                throw new CheckInvalidException("페이지 2", "있음", null, "사용자 문서에 2 페이지가 없습니다.");

            Paragraph target_root = target_page.Find("3||3.");
            if (target_root == null)
                throw new CheckInvalidException("문제 번호", source_root.Text, null, "3번 문제 번호가 없습니다.");


            var checkList = new CheckList("수식 작성");
            var EQ1CHECKLIST = checkList.AddChild(new CheckList("수식 1", 20));
            var EQ2CHECKLIST = checkList.AddChild(new CheckList("수식 2", 20));

            // Every equation on the student's page is considered, not only those under question 3,
            // and each one's label comes from the text to the left of the control.
            var list = target_page.FindControl("eqed").ToList();
            Equation target_eq1 = null;
            Equation target_eq2 = null;
            foreach (var item in list)
            {
                var leftTxt = item.LeftText;

                // The "(2)" test runs first, so left text holding both labels, such as "(1) x
                // (2)", fills target_eq2; the null checks keep only the first match for each
                // label.
                if (leftTxt.Contains("(2)") && target_eq2 == null)
                    target_eq2 = item as Equation;
                else if (leftTxt.Contains("(1)") && target_eq1 == null)
                    target_eq1 = item as Equation;
            }


            if (target_eq1 != null && target_eq2 != null)
            {
                // (1) coming after (2) in the page's equation list means reversed order; both parts
                // get one entry and score 0, and the method returns without comparing scripts.
                if (list.IndexOf(target_eq1) > list.IndexOf(target_eq2))
                {
                    var errTxt = "수식의 순서가 정답과 다릅니다.";
                    EQ1CHECKLIST.Add("수식", "(1) {수식} (2) {수식}", "(2) {수식} (1) {수식}", errTxt, false);
                    EQ2CHECKLIST.Add("수식", "(1) {수식} (2) {수식}", "(2) {수식} (1) {수식}", errTxt, false);
                    EQ1CHECKLIST.Score = 0;
                    EQ2CHECKLIST.Score = 0;

                    _json_out_result = JsonConvert.SerializeObject(checkList);
                    return true;
                }
            }


            //수식 1
            if (target_eq1 == null)
            {
                // With no "(1)" match, the equation counts as written but unlabelled when the page
                // has equations and no "(2)" match either, or exactly two equations; otherwise,
                // e.g. one equation labelled only "(2)", it counts as absent.
                if (list.Count >= 1 && target_eq2 == null)
                    EQ1CHECKLIST.Add("수식", "(1) {수식}", "{수식}", "수식을 작성했지만 번호를 입력하지 않았거나 잘못 입력했습니다.", false);
                else if (list.Count == 2)
                    EQ1CHECKLIST.Add("수식", "(1) {수식}", "{수식}", "수식을 작성했지만 번호를 입력하지 않았거나 잘못 입력했습니다.", false);
                else
                    EQ1CHECKLIST.Add("수식", source_eq1.Script, null, "수식이 없습니다.", false);
            }
            else
            {
                // errChecklist is the same object as EQ1CHECKLIST, so HasData sees the mismatch
                // just added and the part gets 0 or its MaxScore of 20.
                var errChecklist = EQ1CHECKLIST;
                if (source_eq1.Script != target_eq1.Script)
                    errChecklist.Add("수식", source_eq1.Script, target_eq1.Script, "정답과 다릅니다.", true);
                EQ1CHECKLIST.Score = errChecklist.HasData ? 0 : EQ1CHECKLIST.MaxScore;
            }
                

            //수식 2
            if (target_eq2 == null)
            {
                if (list.Count == 2)
                    EQ2CHECKLIST.Add("수식", "(2) {수식}", "{수식}", "수식을 작성했지만 번호를 입력하지 않았거나 잘못 입력했습니다.", false);
                else
                    EQ2CHECKLIST.Add("수식", source_eq2.Script, null, "수식이 없습니다.", false);
            }
            else
            {
                var errChecklist = EQ2CHECKLIST;
                if (source_eq2.Script != target_eq2.Script)
                    errChecklist.Add("수식", source_eq2.Script, target_eq2.Script, "정답과 다릅니다.", true);
                EQ2CHECKLIST.Score = errChecklist.HasData ? 0 : EQ2CHECKLIST.MaxScore;
            }

            _json_out_result = JsonConvert.SerializeObject(checkList);
            return true;
        }



        #region Check Functions
        #endregion
    }
}
