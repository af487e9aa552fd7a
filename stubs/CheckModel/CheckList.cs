// Stand-in: the older grading host's contract MelvoVik.CheckModel (CheckList, Difference, the
// exceptions, ICheckElement, CheckOperation, IPropertyProvider) that the plug-in MelvoVik.HWP.HWP and
// its actions call. The host itself can't be had; written from the plug-in's calls. Where its members
// agree with the newer contract MelvoVik.CM2 the code is that contract's (and MelvoVik.CheckCore's).
using System;
using MelvoVik.CheckCore;

namespace MelvoVik.CheckModel
{
    /// <summary>One graded category: findings, sub-categories, score out of MaxScore; JSON round-trip.</summary>
    public class CheckList : CheckListBase<CheckList, CM2.CheckModel.ResultNode>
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

        /// <summary>
        /// Adds a finding. proof marks a typing (proofreading) finding; the plug-in passes proof: true
        /// for text and leaves it out for formatting findings.
        /// </summary>
        public new void Add(string name, object expected, object actual, string message, bool proof = false)
        {
            base.Add(name, expected, actual, message, proof);
        }

        /// <summary>The result of checking a value that is missing.</summary>
        public static CheckList Null(string name, Type type)
        {
            CheckList list = new CheckList(name);
            list.Add(name, type.Name, null, "값이 없습니다.");
            return list;
        }

        /// <summary>The result of checking a value of another type than expected.</summary>
        public static CheckList InvalidType(string name, Type expected, Type actual)
        {
            CheckList list = new CheckList(name);
            list.Add(name, expected.Name, actual.Name, "값의 형식이 다릅니다.");
            return list;
        }
    }

    public static class Difference
    {
        /// <summary>
        /// Word diff of target against source; Score is the number of wrong words. The plug-in passes
        /// false as the flag everywhere, and what true would change can't be told from its calls: the
        /// flag is taken and the newer contract's diff is done.
        /// </summary>
        public static CheckList Diff(string source, string target, bool flag)
        {
            return WordDiff.Diff<CheckList, CM2.CheckModel.ResultNode>(source, target);
        }
    }

    /// <summary>Grading can't go on (the model answer lacks what the question needs).</summary>
    public class CheckErrorException : CM2.CheckErrorException
    {
        public CheckErrorException(string message) : base(message)
        {
        }
    }

    /// <summary>The submission lacks a structure the question needs.</summary>
    public class CheckInvalidException : CM2.CheckInvalidException
    {
        public CheckInvalidException(string name, string expected, string actual, string message)
            : base(name, expected, actual, message)
        {
        }
    }

    /// <summary>An argument the host passed has a value the plug-in doesn't know (e.g. an action name).</summary>
    public class InvalidArgumentException : ArgumentException
    {
        public InvalidArgumentException(string name, string value)
            : base(string.Format("'{0}'은(는) {1}에 쓸 수 없는 값입니다.", value, name), name)
        {
        }
    }

    /// <summary>How an element is checked against the model answer's.</summary>
    public enum CheckOperation
    {
        Equal
    }

    /// <summary>A document element that checks itself against the model answer's element.</summary>
    public interface ICheckElement
    {
        CheckList Check(CheckOperation operation, object value);
    }

    /// <summary>Gives the names to show for an object's properties.</summary>
    public interface IPropertyProvider
    {
        string GetPropertyName(string property);
    }
}
