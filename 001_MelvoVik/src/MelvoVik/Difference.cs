using System;
using System.Collections.Generic;
using System.Linq;

namespace MelvoVik
{
    /// <summary>
    /// 단어 배열 사이의 편집 스크립트를 구합니다.
    /// </summary>
    public static class Difference
    {
        /// <summary>
        /// 한 덩어리의 편집: _from[FromIndex, FromIndex + FromCount)를 _to[ToIndex, ToIndex + ToCount)로 바꿉니다.
        /// 덩어리 앞뒤의 단어는 양쪽이 같습니다.
        /// </summary>
        public class EditScript
        {
            public int FromIndex { get; }
            public int FromCount { get; }
            public int ToIndex { get; }
            public int ToCount { get; }

            public EditScript(int _fromIndex, int _fromCount, int _toIndex, int _toCount)
            {
                FromIndex = _fromIndex;
                FromCount = _fromCount;
                ToIndex = _toIndex;
                ToCount = _toCount;
            }
        }

        internal static readonly string[] SEPARATORS = { " ", "\t", "\r\n", "\n" };     // 호출부의 Split 구분자

        /// <summary>
        /// _from을 _to로 바꾸는 편집을 FromIndex 오름차순의 덩어리로 돌려줍니다.
        /// 구분자(공백, 탭, 줄 바꿈)도 단어로 들어 있는 배열이지만, 맞추기는 구분자가 아닌 단어끼리 해서
        /// 공백이 단어 맞추기를 흐트러뜨리지 않게 합니다. 맞춘 단어 사이의 구간은 앞뒤의 같은 구분자를 뺀 나머지가 한 덩어리입니다.
        /// </summary>
        /// <param name="_usedMemory">차분 경로 기록에 쓴 메모리의 양 (byte)</param>
        public static EditScript[] Diff(string[] _from, string[] _to, out uint _usedMemory)
        {
            int[] fromWords = WordIndices(_from), toWords = WordIndices(_to);
            long bytes;
            int[] match = Match(fromWords.Select(_i => _from[_i]).ToArray(), toWords.Select(_i => _to[_i]).ToArray(), out bytes);
            _usedMemory = (uint)Math.Min(bytes, uint.MaxValue);

            List<EditScript> script = new List<EditScript>();
            int fromEnd = -1, toEnd = -1;
            for (int i = 0; i <= fromWords.Length; i++)
            {
                if (i < fromWords.Length && match[i] < 0)
                    continue;
                int fromNext = i < fromWords.Length ? fromWords[i] : _from.Length,
                    toNext = i < fromWords.Length ? toWords[match[i]] : _to.Length;
                int fs = fromEnd + 1, ts = toEnd + 1, fe = fromNext, te = toNext;
                while (fs < fe && ts < te && _from[fs] == _to[ts])
                {
                    fs++;
                    ts++;
                }
                while (fe > fs && te > ts && _from[fe - 1] == _to[te - 1])
                {
                    fe--;
                    te--;
                }
                if (fs < fe || ts < te)
                    script.Add(new EditScript(fs, fe - fs, ts, te - ts));
                fromEnd = fromNext;
                toEnd = toNext;
            }
            return script.ToArray();
        }

        private static int[] WordIndices(string[] _words)
        {
            return Enumerable.Range(0, _words.Length).Where(_i => Array.IndexOf(SEPARATORS, _words[_i]) < 0).ToArray();
        }

        /// <summary>
        /// 최장 공통 부분열(Myers O(ND))로 _a의 각 단어에 맞춘 _b의 인덱스를 구합니다. 맞춘 것이 없으면 -1입니다.
        /// </summary>
        private static int[] Match(string[] _a, string[] _b, out long _bytes)
        {
            int[] match = Enumerable.Repeat(-1, _a.Length).ToArray();
            // 공통 머리와 꼬리는 바로 맞춥니다.
            int head = 0, n = _a.Length, m = _b.Length;
            while (head < n && head < m && _a[head] == _b[head])
            {
                match[head] = head;
                head++;
            }
            while (n > head && m > head && _a[n - 1] == _b[m - 1])
            {
                match[n - 1] = m - 1;
                n--;
                m--;
            }
            n -= head;
            m -= head;

            // v[k + ofs]: 대각선 k(= x - y)에서 가장 멀리 간 x. trace[d]는 d번째 단계 후의 v[-d..d]입니다.
            int max = n + m, ofs = max + 1;
            int[] v = new int[2 * max + 3];
            List<int[]> trace = new List<int[]>();
            _bytes = v.Length * sizeof(int);
            for (int d = 0; d <= max; d++)
            {
                bool done = false;
                for (int k = -d; k <= d && !done; k += 2)
                {
                    int x = (k == -d || (k != d && v[k - 1 + ofs] < v[k + 1 + ofs])) ? v[k + 1 + ofs] : v[k - 1 + ofs] + 1;
                    int y = x - k;
                    while (x < n && y < m && _a[head + x] == _b[head + y])
                    {
                        x++;
                        y++;
                    }
                    v[k + ofs] = x;
                    done = x >= n && y >= m;
                }
                int[] row = new int[2 * d + 1];
                Array.Copy(v, ofs - d, row, 0, row.Length);
                trace.Add(row);
                _bytes += row.Length * sizeof(int);
                if (done)
                    break;
            }

            // 끝에서부터 경로를 되짚으며 대각선(같은 단어)을 맞춥니다.
            int cx = n, cy = m;
            for (int d = trace.Count - 1; d >= 0; d--)
            {
                int k = cx - cy, sx = 0;
                if (d > 0)
                {
                    int[] prev = trace[d - 1];
                    bool down = k == -d || (k != d && prev[k - 1 + d - 1] < prev[k + 1 + d - 1]);
                    int pk = down ? k + 1 : k - 1;
                    sx = prev[pk + d - 1] + (down ? 0 : 1);
                    for (int x = sx; x < cx; x++)
                        match[head + x] = head + x - k;
                    cx = sx - (down ? 0 : 1);
                    cy = cx - pk;
                }
                else
                {
                    for (int x = 0; x < cx; x++)
                        match[head + x] = head + x;
                }
            }
            return match;
        }
    }
}
