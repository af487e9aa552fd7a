namespace MelvoVik.HWP.Action
{
    using MelvoVik.CheckModel;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// 차트 입력 페이지의 체크를 수행한다.
    /// </summary>
    public class ChartAction : IHWPAction
    {
        /// <summary>
        /// Empty list: this action takes no check parameters.
        /// </summary>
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

            // Same page and anchor lookup as the table check, with the OLE control after the
            // anchor taken as the chart.
            var src_page = _source.GetPage(1);
            if (src_page == null)
                throw new CheckErrorException("정답 문서에 1 페이지가 없습니다.");

            var src_anchor = src_page.Find(@"2||2.");
            if (src_anchor == null)
                throw new CheckErrorException("정답 문서에 2번 문제 번호가 없습니다.");

            var src_chart = src_page.GetControl("$ole", _start: src_anchor) as OLEComponent;
            if (src_chart == null)
                throw new CheckErrorException("정답 문서에 차트가 없습니다.");
            
            var target_page = _target.GetPage(1);
            if (target_page == null)
                throw new CheckInvalidException("페이지 1", "있음", null, "사용자 문서에 1 페이지가 없습니다.");

            var target_anchor= target_page.Find(@"2||2.");
            if (target_anchor == null)
                throw new CheckInvalidException("문제 번호", src_anchor.Text, null, "1번 문제 번호가 없습니다.");

            var target_chart = target_page.GetControl("$ole", _start: target_anchor) as OLEComponent;
            if (target_chart == null)
                throw new CheckInvalidException("차트", "있음", null, "사용자 문서에 차트가 없습니다.");

            // Only the chart's presence is checked: every failure throws, and on success no result
            // JSON is produced and null is returned.
            _json_out_result = null;

            return true;
        }
    }
}
