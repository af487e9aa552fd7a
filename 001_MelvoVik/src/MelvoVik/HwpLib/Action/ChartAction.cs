/*
 * Grades whether the learner's document has a chart at the second question on page 1. It runs the
 * same three lookups on the answer document first, then on the learner's: page 1, a paragraph
 * matching the question-number pattern, then an "$ole" control. A miss in the answer document
 * throws CheckErrorException. A miss in the learner's document throws CheckInvalidException
 * carrying the item, the expected value and a null actual value. A pass returns true with a null
 * result.
 */
using System;

namespace MelvoVik.HwpLib.Action
{
    public class ChartAction : IHWPAction
    {
        /// <summary>
        /// Empty, so this action takes no settings.
        /// </summary>
        private static string[] Params = new string[0];

        public static string[] Parameters()
        {
            return Params;
        }

        public static Type TargetObject(ActionParam _param)
        {
            return null;
        }

        public bool Check(
            Document _source
            , Document _target
            , string _json_in_param
            , string _json_in_data
            , string _json_in_answer
            , out string _json_out_result
            )
        {
            _json_out_result = null;
            Page source_page = _source.GetPage(1);
            if (source_page == null)
                throw new CM2.CheckErrorException("정답 문서에 1 페이지가 없습니다.");

            Paragraph source_par_qnum = source_page.Find("2||2.");
            if (source_par_qnum == null)
                throw new CM2.CheckErrorException("정답 문서에 2번 문제 번호가 없습니다.");

            // The question paragraph is passed along with the control name, and the as-cast turns
            // a control of another type into null, so that case also counts as no chart.
            OLEComponent source_ole = source_page.GetControl("$ole", source_par_qnum) as OLEComponent;
            if (source_ole == null)
                throw new CM2.CheckErrorException("정답 문서에 차트가 없습니다.");

            Page target_page = _target.GetPage(1);
            if (target_page == null)
                throw new CM2.CheckInvalidException("페이지 1", "있음", null, "사용자 문서에 1 페이지가 없습니다.");

            Paragraph target_par_qnum = target_page.Find("2||2.");
            if (target_par_qnum == null)
                throw new CM2.CheckInvalidException("문제 번호", source_par_qnum.Text, null, "1번 문제 번호가 없습니다.");

            OLEComponent target_ole = target_page.GetControl("$ole", target_par_qnum) as OLEComponent;
            if (target_ole == null)
                throw new CM2.CheckInvalidException("차트", "있음", null, "사용자 문서에 차트가 없습니다.");

            _json_out_result = null;
            return true;
        }
    }
}
