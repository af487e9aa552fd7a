namespace MelvoVik.HWP.Action
{
    using MelvoVik.CheckModel;
    using Newtonsoft.Json;
    using System;
    using System.Linq;

    /// <summary>
    /// 수식 입력 페이지의 체크를 수행한다.
    /// </summary>
    public class EquationAction : IHWPAction
    {
        private static string[] Params = new string[0];

        /// <summary>
        /// 이 액션에서 수행할 체크 파라미터의 목록을 반환한다.
        /// </summary>
        /// <returns>체크 파라미터의 목록을 반환한다.</returns>
        public static string[] Parameters()
        {
            return Params;
        }

        /// <summary>
        /// 체크 파라미터에 해당하는 메서드를 실행시키기 위한 대상이 되는 객체의 형식을 반환한다.
        /// </summary>
        /// <param name="_param">체크 파라미터</param>
        /// <returns>체크 파라미터에 해당 하는 메서드를 수행하기 위한 대상이 되는 객체의 형식을 반환한다.</returns>
        public static Type TargetObject(ActionParam _param)
        {
            return null;
        }

        /// <summary>
        /// 인스턴스가 주어진 체크 파라미터에 해당하는 체크를 수행한 후 그 결과를 반환한다.
        /// </summary>
        /// <param name="_source">정답 문서</param>
        /// <param name="_target">체크할 문서</param>
        /// <param name="_json_in_param">체크 파라미터에 대한 파라미터</param>
        /// <param name="_json_in_data">체크할 때 사용할 데이터</param>
        /// <param name="_json_in_answer">체크할 때 사용할 정답</param>
        /// <param name="_json_out_result">체크 결과가 기록되는 변수</param>
        /// <returns>체크 결과의 성공 여부를 반환한다.</returns>
        public bool Check(Document _source, Document _target, string _json_in_param, string _json_in_data, string _json_in_answer, out string _json_out_result)
        {
            _json_out_result = null;

            // Equations are looked up on page 2 under question 3, unlike the table and chart
            // actions.
            var src_page = _source.GetPage(2);
            if (src_page == null)
                throw new CheckErrorException("정답 문서에 2 페이지가 없습니다.");

            var src_anchor = src_page.Find(@"3||3.");
            if (src_anchor == null)
                throw new CheckErrorException("정답 문서에 3번 문제 번호가 없습니다.");

            // The answer document must hold two equations after the anchor; item picks the first
            // and second.
            var src_eq1 = src_page.GetControl("eqed", _start: src_anchor, _index: 1) as Equation;
            if (src_eq1 == null)
                throw new CheckErrorException("정답 문서에 첫번째 수식이 없습니다.");
                        
            var src_eq2 = src_page.GetControl("eqed", _start: src_anchor, _index: 2) as Equation;
            if (src_eq2 == null)
                throw new CheckErrorException("정답 문서에 두번째 수식이 없습니다.");
            
            var target_page = _target.GetPage(2);
            if (target_page == null)
                throw new CheckInvalidException("페이지 2", "있음", null, "사용자 문서에 2 페이지가 없습니다.");

            var target_anchor = target_page.Find(@"3||3.");
            if (target_anchor == null)
                throw new CheckInvalidException("문제 번호", src_anchor.Text, null, "3번 문제 번호가 없습니다.");

            var result = new CheckList("수식 작성");
            var eq1_score = result.AddChild(new CheckList("수식 1", 20));
            var eq2_score = result.AddChild(new CheckList("수식 2", 20));

            // The examinee's equations are collected from the whole page, not from the question-3
            // anchor, and matched by the "(1)"/"(2)" labels in their paragraph text.
            var eq_list = target_page.FindControl("eqed").ToList();
            Equation eq1_target = null;
            Equation eq2_target = null;
            foreach (var eq in eq_list)
            {
                string anchor_text = eq.LeftOnParagraph;
                // "(2)" is tested first, so a paragraph that holds both labels is taken as
                // equation 2; only the first match of each label is kept.
                if (anchor_text.Contains("(2)") && eq2_target == null)
                {
                    eq2_target = eq as Equation;
                    continue;
                }

                if (anchor_text.Contains("(1)") && eq1_target == null)
                {
                    eq1_target = eq as Equation;
                    continue;
                }
            }

            // When both are found but (1) comes after (2) in the page's equation list, both get
            // zero and the content is not compared.
            if (eq1_target != null && eq2_target != null 
                && eq_list.IndexOf(eq1_target) > eq_list.IndexOf(eq2_target))
            {
                eq1_score.Add("수식", "(1) {수식} (2) {수식}", "(2) {수식} (1) {수식}", "수식의 순서가 정답과 다릅니다.");
                eq2_score.Add("수식", "(1) {수식} (2) {수식}", "(2) {수식} (1) {수식}", "수식의 순서가 정답과 다릅니다.");
                eq1_score.Score = 0;
                eq2_score.Score = 0;
            }
            else
            {
                if (eq1_target == null)
                {
                    // An unlabelled equation with no (2) match is reported as a numbering mistake
                    // rather than missing.
                    if (eq_list.Count >= 1
                        && eq2_target == null)
                    {
                        eq1_score.Add("수식", "(1) {수식}", "{수식}", "수식을 작성했지만 번호를 입력하지 않았거나 잘못 입력했습니다.");
                    }
                    else if(eq_list.Count == 2)
                    {
                        eq1_score.Add("수식", "(1) {수식}", "{수식}", "수식을 작성했지만 번호를 입력하지 않았거나 잘못 입력했습니다.");
                    }
                    else
                    {
                        eq1_score.Add("수식", src_eq1.Script, null, "수식이 없습니다.");
                    }
                }
                else
                {
                    CheckList chk_formula_eq1 = eq1_score;
                    if (src_eq1.Script != eq1_target.Script)
                        chk_formula_eq1.Add("수식", src_eq1.Script, eq1_target.Script, "정답과 다릅니다.", proof: true);

                    // Any added entry zeroes this equation's 20 points.
                    eq1_score.Score = chk_formula_eq1.HasData ? 0 : eq1_score.MaxScore;
                }

                if (eq2_target == null)
                {
                    if(eq_list.Count == 2)
                    {
                        eq2_score.Add("수식", "(2) {수식}", "{수식}", "수식을 작성했지만 번호를 입력하지 않았거나 잘못 입력했습니다.");
                    }
                    else
                    {
                        eq2_score.Add("수식", src_eq2.Script, null, "수식이 없습니다.");
                    }
                }
                else
                {
                    CheckList chk_formula_eq2 = eq2_score;
                    if (src_eq2.Script != eq2_target.Script)
                        chk_formula_eq2.Add("수식", src_eq2.Script, eq2_target.Script, "정답과 다릅니다.", proof: true);

                    eq2_score.Score = chk_formula_eq2.HasData ? 0 : eq2_score.MaxScore;
                }
            }

            _json_out_result = JsonConvert.SerializeObject(result);

            return true;
        }
    }
}
