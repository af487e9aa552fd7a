using System;
using System.Collections.Generic;
using System.Linq;

namespace MelvoVik
{
    /// <summary>
    /// 입력 실수의 종류. 뒤의 이름들은 ScoreHtmlView가 쓰는 같은 종류의 다른 이름입니다.
    /// </summary>
    public enum PatternType
    {
        Error, Sub, Add, SubSpace, AddSpace, InnerSub, InnerAdd,
        NoLeadingJaEum = Error, Ommission = Sub, Subscript = Add, OmittedSentence = SubSpace,
        Redundance = AddSpace, MissingBlock = InnerSub, BlockRedundance = InnerAdd
    }

    /// <summary>
    /// 편집 한 덩어리에서 찾은 입력 실수. AddValue는 모범 답안 쪽, RemoveValue는 답안 쪽 문자열입니다.
    /// 인덱스는 모두 구분자를 포함한 단어 배열의 인덱스입니다.
    /// </summary>
    public class BasePattern
    {
        public PatternType Type { get; set; }
        public string AddValue { get; set; }
        public string RemoveValue { get; set; }
        /// <summary>"I(모범 답안 단어 인덱스)": 답안에 없는 문단 나눔, "D(답안 단어 인덱스)": 답안에 더 있는 문단 나눔</summary>
        public bool HasDivision { get { return DivisionList.Count > 0; } }
        public List<string> DivisionList { get; } = new List<string>();
        /// <summary>틀린 답안 단어의 인덱스 (MinIndex부터 MaxIndex까지)</summary>
        public bool HasInvalid { get { return InvalidList.Count > 0; } }
        public List<int> InvalidList { get; } = new List<int>();
        public int MinIndex { get; set; }
        public int MaxIndex { get; set; }
        /// <summary>탈자가 들어갈 자리 앞의 답안 단어 인덱스 (맨 앞이면 -1)</summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// 편집 스크립트를 입력 실수(오자, 탈자, 첨자, 띄어쓰기)로 분류합니다.
    /// </summary>
    public static class Patternizer
    {
        private const string SPACE = " ", PARAGRAPH = "\r\n";

        /// <summary>
        /// _script는 Difference.Diff(_answer, _model)의 결과여야 합니다. 답안의 뒤쪽 실수부터 돌려줍니다.
        /// </summary>
        public static IEnumerable<BasePattern> Patternize(string[] _model, string[] _answer, Difference.EditScript[] _script)
        {
            List<BasePattern> patterns = new List<BasePattern>();
            int limit = _answer.Length;     // 뒤쪽 패턴이 이미 차지한 답안 단어의 시작
            foreach (Difference.EditScript edit in _script.SelectMany(_edit => SplitSpacing(_model, _answer, _edit)).OrderByDescending(_edit => _edit.FromIndex))
            {
                BasePattern pattern = MakePattern(_model, _answer, edit, limit);
                patterns.Add(pattern);
                limit = pattern.Type == PatternType.Sub ? pattern.Position + 1 : pattern.MinIndex;
            }
            return patterns;
        }

        private static BasePattern MakePattern(string[] _model, string[] _answer, Difference.EditScript _edit, int _limit)
        {
            int from = _edit.FromIndex, fromCount = _edit.FromCount, to = _edit.ToIndex, toCount = _edit.ToCount;
            BasePattern pattern = new BasePattern();
            for (int i = to; i < to + toCount; i++)
                if (_model[i] == PARAGRAPH)
                    pattern.DivisionList.Add("I" + i);
            for (int i = from; i < from + fromCount; i++)
                if (_answer[i] == PARAGRAPH)
                    pattern.DivisionList.Add("D" + i);

            string[] removed = _answer.Skip(from).Take(fromCount).ToArray(),
                added = _model.Skip(to).Take(toCount).ToArray();
            int removedWords = removed.Count(IsWord), addedWords = added.Count(IsWord),
                removedSpaces = removed.Count(_word => _word == SPACE), addedSpaces = added.Count(_word => _word == SPACE);

            if (IsSpacingOnly(removed, added))
            {
                // 띄어쓰기만 다릅니다. 없는 공백만 빠졌으면 이웃한 답안 단어를 함께 묶어 화면에서 바꿀 자리를 만듭니다.
                pattern.Type = addedSpaces > removedSpaces ? PatternType.SubSpace : PatternType.AddSpace;
                if (fromCount == 0)
                {
                    int anchor = FindAnchor(_answer, from, _limit);
                    if (anchor == from - 1)
                    {
                        from--;
                        to--;
                    }
                    if (anchor >= 0)
                    {
                        fromCount = 1;
                        toCount++;
                    }
                }
            }
            else if (fromCount == 0 || (removedWords == 0 && addedWords > 0))
                pattern.Type = PatternType.Sub;         // 단어(또는 문단 나눔)가 통째로 빠졌습니다.
            else if (toCount == 0 || (addedWords == 0 && removedWords > 0))
                pattern.Type = PatternType.Add;         // 단어(또는 문단 나눔)가 통째로 더 있습니다.
            else if (removedWords == addedWords)
                pattern.Type = PatternType.Error;       // 같은 수의 단어(또는 구분자)가 다르게 입력됐습니다.
            else
                pattern.Type = removedWords < addedWords ? PatternType.InnerSub : PatternType.InnerAdd;   // 단어 안팎에서 단어가 빠지거나 더해졌습니다.

            pattern.AddValue = string.Concat(_model.Skip(to).Take(toCount));
            pattern.RemoveValue = string.Concat(_answer.Skip(from).Take(fromCount));
            pattern.MinIndex = from;
            pattern.MaxIndex = from + fromCount - 1;
            pattern.Position = from - 1;
            // 탈자는 답안 단어를 바꾸지 않고 Position 뒤에 끼워 넣어 보여 줍니다.
            if (pattern.Type != PatternType.Sub)
                pattern.InvalidList.AddRange(Enumerable.Range(from, fromCount));
            return pattern;
        }

        /// <summary>
        /// 띄어쓰기만 다른 덩어리를 양쪽의 공백 수가 같은 단어 경계에서 나누고, 그 같은 공백은 뺍니다.
        /// 조각마다 다른 띄어쓰기만 남으므로 빠지거나 더한 공백만 셉니다. 양쪽이 같은 조각은 버립니다.
        /// </summary>
        private static IEnumerable<Difference.EditScript> SplitSpacing(string[] _model, string[] _answer, Difference.EditScript _edit)
        {
            int from = _edit.FromIndex, to = _edit.ToIndex, fromEnd = from + _edit.FromCount, toEnd = to + _edit.ToCount;
            if (!IsSpacingOnly(_answer.Skip(from).Take(_edit.FromCount).ToArray(), _model.Skip(to).Take(_edit.ToCount).ToArray()))
            {
                yield return _edit;
                yield break;
            }
            Dictionary<int, int[]> answerGaps = Gaps(_answer, from, fromEnd), modelGaps = Gaps(_model, to, toEnd);
            foreach (int offset in answerGaps.Keys.OrderBy(_offset => _offset))
            {
                int[] answerGap = answerGaps[offset], modelGap;
                if (!modelGaps.TryGetValue(offset, out modelGap) || answerGap[1] - answerGap[0] != modelGap[1] - modelGap[0])
                    continue;
                if (!_answer.Skip(from).Take(answerGap[0] - from).SequenceEqual(_model.Skip(to).Take(modelGap[0] - to)))
                    yield return new Difference.EditScript(from, answerGap[0] - from, to, modelGap[0] - to);
                from = answerGap[1];
                to = modelGap[1];
            }
            if (!_answer.Skip(from).Take(fromEnd - from).SequenceEqual(_model.Skip(to).Take(toEnd - to)))
                yield return new Difference.EditScript(from, fromEnd - from, to, toEnd - to);
        }

        /// <summary>
        /// [_begin, _end)의 단어 경계: 공백을 뺀 글자 위치마다 그 자리에 있는 공백들의 [시작, 끝) 인덱스.
        /// </summary>
        private static Dictionary<int, int[]> Gaps(string[] _words, int _begin, int _end)
        {
            Dictionary<int, int[]> gaps = new Dictionary<int, int[]>();
            int offset = 0, run = _begin;
            for (int i = _begin; i < _end; i++)
            {
                if (_words[i] == SPACE)
                    continue;
                gaps[offset] = new[] { run, i };
                offset += _words[i].Length;
                run = i + 1;
            }
            gaps[offset] = new[] { run, _end };
            return gaps;
        }

        /// <summary>
        /// 공백 수만 다르고 공백이 아닌 단어와 구분자는 같은지.
        /// </summary>
        private static bool IsSpacingOnly(string[] _removed, string[] _added)
        {
            return _removed.Count(_word => _word == SPACE) != _added.Count(_word => _word == SPACE)
                && string.Concat(_removed.Where(_word => _word != SPACE)) == string.Concat(_added.Where(_word => _word != SPACE));
        }

        /// <summary>
        /// _index 자리에 공백만 빠졌을 때 함께 묶을 이웃 답안 단어: 앞뒤의 단어, 없으면 공백이 아닌 구분자, 그것도 없으면 -1.
        /// 뒤쪽 단어는 _limit 앞에 있어야 합니다. (뒤쪽 패턴이 차지하지 않은 단어)
        /// </summary>
        private static int FindAnchor(string[] _answer, int _index, int _limit)
        {
            if (_index > 0 && IsWord(_answer[_index - 1])) return _index - 1;
            if (_index < _limit && IsWord(_answer[_index])) return _index;
            if (_index > 0 && _answer[_index - 1] != SPACE) return _index - 1;
            if (_index < _limit && _answer[_index] != SPACE) return _index;
            return -1;
        }

        private static bool IsWord(string _word)
        {
            return Array.IndexOf(Difference.SEPARATORS, _word) < 0;
        }
    }
}
