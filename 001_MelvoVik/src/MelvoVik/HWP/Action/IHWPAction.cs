/*
 * Declares the scoring contract: an action compares the model and candidate documents and reports
 * its outcome as a JSON string.
 */
using System;

using MelvoVik.OfficeInterop;
using MelvoVik.HWP;

namespace MelvoVik.HWP.Action
{
    interface IHWPAction
    {
        // 점수 산출
        bool Check(Document _source, Document _target, string _json_in_params, string _json_in_data, string _json_in_answer, out string _json_out_result);
    }
}
