// Stand-in: the grading host's contract MelvoVik.CM2 (CheckList, Difference, CheckErrorException,
// CheckInvalidException) that the plug-in MelvoVik.HwpLib.CheckMachine and its actions call. The
// host itself can't be had; these are written from the plug-in's calls on the shared MelvoVik.CheckCore.
using MelvoVik.CheckCore;
using MelvoVik.CM2.CheckModel;

namespace MelvoVik.CM2
{
    /// <summary>One graded category: findings, sub-categories, score out of MaxScore; JSON round-trip.</summary>
    public class CheckList : CheckListBase<CheckList, ResultNode>
    {
        public CheckList()
        {
        }

        public CheckList(string name)
        {
            Name = name;
        }

        public CheckList(string name, int maxScore)
        {
            Name = name;
            MaxScore = maxScore;
        }
    }

    public static class Difference
    {
        /// <summary>Word diff of value against expect; Score is the number of wrong words.</summary>
        public static CheckList Diff(string expect, string value)
        {
            return WordDiff.Diff<CheckList, ResultNode>(expect, value);
        }
    }

    /// <summary>Grading can't go on (the model answer lacks what the question needs, unknown action).</summary>
    public class CheckErrorException : System.Exception
    {
        public CheckErrorException(string message) : base(message)
        {
        }

        /// <summary>The result to hand the host: an empty list named by the message.</summary>
        public object Get
        {
            get { return new CheckList(Message); }
        }
    }

    /// <summary>The submission lacks a structure the question needs.</summary>
    public class CheckInvalidException : System.Exception
    {
        private readonly string m_item;
        private readonly string m_expect;
        private readonly string m_value;

        public CheckInvalidException(string item, string expect, string value, string message) : base(message)
        {
            m_item = item;
            m_expect = expect;
            m_value = value;
        }

        /// <summary>The result to hand the host: a list named by the message, holding the finding.</summary>
        public object Get
        {
            get
            {
                CheckList list = new CheckList(Message);
                list.Add(m_item, m_expect, m_value, Message, false);
                return list;
            }
        }
    }
}
