// Stand-in: the grading host's word diff (Difference.Diff of both contracts), shared by them.
// DiffPlex compares the two texts word by word (words split at white space); each changed run of
// words becomes one finding, and the list's Score is the number of wrong words.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using DiffPlex;
using DiffPlex.Model;

namespace MelvoVik.CheckCore
{
    public static class WordDiff
    {
        private class WordChunker : IChunker
        {
            private static readonly char[] s_space = { ' ', '\t', '\r', '\n' };

            public IReadOnlyList<string> Chunk(string text)
            {
                return text.Split(s_space, System.StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>
        /// Compares value against expect. A changed run counts as many wrong words as the longer of
        /// its two sides (a replaced word 1, a missing or extra word 1 each). Description shows the
        /// submitted text with missing words in &lt;del&gt; and extra words in &lt;ins&gt;.
        /// </summary>
        public static TList Diff<TList, TNode>(string expect, string value)
            where TList : CheckListBase<TList, TNode>, new()
            where TNode : ResultNodeBase<TNode>, new()
        {
            DiffResult diff = Differ.Instance.CreateDiffs(expect ?? "", value ?? "", false, false, new WordChunker());
            TList list = new TList { Name = "입력" };
            StringBuilder html = new StringBuilder("<p class='diff'>");
            int next = 0;
            foreach (DiffBlock block in diff.DiffBlocks)
            {
                for (; next < block.InsertStartB; next++)
                    html.Append(WebUtility.HtmlEncode(diff.PiecesNew[next])).Append(' ');

                string missing = string.Join(" ", diff.PiecesOld.Skip(block.DeleteStartA).Take(block.DeleteCountA));
                string extra = string.Join(" ", diff.PiecesNew.Skip(block.InsertStartB).Take(block.InsertCountB));
                if (missing.Length > 0)
                    html.Append("<del>").Append(WebUtility.HtmlEncode(missing)).Append("</del> ");
                if (extra.Length > 0)
                    html.Append("<ins>").Append(WebUtility.HtmlEncode(extra)).Append("</ins> ");
                next = block.InsertStartB + block.InsertCountB;

                list.Add("입력", missing.Length > 0 ? missing : null, extra.Length > 0 ? extra : null, "정답과 다릅니다.", true);
                list.Score += System.Math.Max(block.DeleteCountA, block.InsertCountB);
            }
            for (; next < diff.PiecesNew.Count; next++)
                html.Append(WebUtility.HtmlEncode(diff.PiecesNew[next])).Append(' ');
            list.Description = html.ToString().TrimEnd() + "</p>";
            return list;
        }
    }
}
