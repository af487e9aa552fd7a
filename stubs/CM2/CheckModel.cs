// Stand-in: the grading host's contract MelvoVik.CM2.CheckModel (the plug-in interfaces, the
// parameter set, the result node, the host's file/node handles and event arguments) that
// MelvoVik.HwpLib.CheckMachine implements and calls. Written from those calls; the shared parts
// come from MelvoVik.CheckCore.
using System;
using MelvoVik.CheckCore;

namespace MelvoVik.CM2.CheckModel
{
    /// <summary>What the host asks of the grading engine that a plug-in hands it.</summary>
    public interface IActionDelegate
    {
        void OnBeginOnePass(Parameter _param);
        void OnEndOnePass(DataFile _data);
        void OnBeginTwoPass(Parameter _param);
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

    public class Parameter : ParameterBase
    {
    }

    public class ResultNode : ResultNodeBase<ResultNode>
    {
    }

    /// <summary>The host's handles on its gathered data and results; the plug-in only passes them on.</summary>
    public class DataFile
    {
    }

    public class ResultFile
    {
    }

    public class CheckNode
    {
    }

    public class DataNode
    {
    }

    public class DataEventArgs : EventArgs
    {
        public DataEventArgs(DataFile data)
        {
            Data = data;
        }

        public DataFile Data { get; }
    }

    public class ResultEventArgs : EventArgs
    {
        public ResultEventArgs(ResultFile result)
        {
            Result = result;
        }

        public ResultFile Result { get; }
    }

    public class CheckEventArgs : EventArgs
    {
        public CheckEventArgs(CheckNode node, float progress)
        {
            Node = node;
            Progress = progress;
        }

        public CheckNode Node { get; }
        public float Progress { get; }
    }
}
