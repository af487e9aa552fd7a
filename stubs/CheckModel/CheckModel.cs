// Stand-in: the older grading host's contract MelvoVik.CheckModel (the plug-in interfaces, the result
// node, the host's file/node handles, the event arguments) and MelvoVik.CheckModel.CheckModel (the
// parameter set) that MelvoVik.HWP.HWP implements and calls. Written from those calls; the types whose
// members agree with the newer contract MelvoVik.CM2.CheckModel derive from it.
using System;

namespace MelvoVik.CheckModel
{
    /// <summary>What the host asks of the grading engine that a plug-in hands it.</summary>
    public interface IActionDelegate
    {
        void OnBeginOnePass(CheckModel.Parameter _param);
        void OnEndOnePass(DataFile _data);
        void OnBeginTwoPass(CheckModel.Parameter _param);
        void OnEndTwoPass(ResultFile _result);
        void OnError(string _json_error);
        void OnBeginNode(CheckNode _node, float _progress);
        void OnEndNode(DataNode _data);
        void OnEndNode(ResultNode _result);

        event EventHandler GatheringStarted;
        event EventHandler<DataEventArgs> GatheringCompleted;
        event EventHandler CheckStarted;
        event EventHandler<ResultEventArgs> CheckCompleted;
        event EventHandler<CheckEventArgs> CheckNodeStarted;
        event EventHandler CheckNodeCompleted;

        bool Get(string _action, string _json_in_param, string _json_in_data, out string _json_out_data);
        bool Run(string _action, string _json_in_params, string _json_in_data, out string _json_out_result);
        bool Check(string _action, string _json_in_params, string _json_in_data, string _json_in_answer, out string _json_out_result);
    }

    /// <summary>The plug-in as the host loads it.</summary>
    public interface ICheckMachine
    {
        string Version { get; }
        IActionDelegate GetCheckMachine();
        int CalculateScore(ResultNode _node);
        string GetSummary(string _filename);
        void Destroy();
    }

    public class ResultNode : CM2.CheckModel.ResultNode
    {
    }

    /// <summary>The host's handles on its gathered data and results; the plug-in only passes them on.</summary>
    public class DataFile : CM2.CheckModel.DataFile
    {
    }

    public class ResultFile : CM2.CheckModel.ResultFile
    {
    }

    public class CheckNode : CM2.CheckModel.CheckNode
    {
    }

    public class DataNode : CM2.CheckModel.DataNode
    {
    }

    public class DataEventArgs : CM2.CheckModel.DataEventArgs
    {
        public DataEventArgs(DataFile data) : base(data)
        {
        }
    }

    public class ResultEventArgs : CM2.CheckModel.ResultEventArgs
    {
        public ResultEventArgs(ResultFile result) : base(result)
        {
        }
    }

    public class CheckEventArgs : CM2.CheckModel.CheckEventArgs
    {
        public CheckEventArgs(CheckNode node, float progress) : base(node, progress)
        {
        }
    }
}

namespace MelvoVik.CheckModel.CheckModel
{
    /// <summary>The host's named settings for a grading pass ("Source", "Target", "HWP2010Only").</summary>
    public class Parameter : CM2.CheckModel.Parameter
    {
    }
}
