using System;
using System.Collections.Generic;

namespace MelvoVik
{
    /// <summary>
    /// 단어 배열 사이의 편집 스크립트를 구합니다.
    /// </summary>
    public static class Difference
    {
        public class EditScript
        {
        }

        public static EditScript[] Diff(string[] _from, string[] _to, out uint _usedMemory)
        {
            throw new NotImplementedException();
        }
    }

    public enum PatternType
    {
        Error, Sub, Add, SubSpace, AddSpace, InnerSub, InnerAdd,
        NoLeadingJaEum = Error, Ommission = Sub, Subscript = Add, OmittedSentence = SubSpace,
        Redundance = AddSpace, MissingBlock = InnerSub, BlockRedundance = InnerAdd
    }

    public class BasePattern
    {
        public PatternType Type { get; set; }
        public string AddValue { get; set; }
        public string RemoveValue { get; set; }
        public bool HasDivision { get { return DivisionList.Count > 0; } }
        public List<string> DivisionList { get; } = new List<string>();
        public bool HasInvalid { get { return InvalidList.Count > 0; } }
        public List<int> InvalidList { get; } = new List<int>();
        public int MinIndex { get; set; }
        public int MaxIndex { get; set; }
        public int Position { get; set; }
    }

    public static class Patternizer
    {
        public static IEnumerable<BasePattern> Patternize(string[] _model, string[] _answer, Difference.EditScript[] _script)
        {
            throw new NotImplementedException();
        }
    }
}
