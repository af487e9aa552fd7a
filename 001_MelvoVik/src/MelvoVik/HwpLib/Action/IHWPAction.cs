/*
 * Check gets the model and user documents plus three JSON strings and must set _json_out_result on
 * every normal return.
 */
namespace MelvoVik.HwpLib.Action
{
    //모든 액션의 공통 인터페이스(Check()만 | 채점 프로그램에서 사용)
    internal interface IHWPAction
    {
        bool Check(
            Document _source
            , Document _target
            , string _json_in_param
            , string _json_in_data
            , string _json_in_answer
            , out string _json_out_result
        );
    }
}
