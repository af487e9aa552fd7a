// Stand-in: the outside grading host that loads a grading plug-in. It does the host's part and no
// more: creates the plug-in named on the command line, opens the model answer and the submission
// (OnBeginOnePass, OnBeginTwoPass with Source and Target), grades each question with its action
// (Check), totals the results (CalculateScore), prints them and lets the plug-in go (Destroy).
using System;
using System.Collections.Generic;
using System.IO;
using MelvoVik.CM2;

namespace GradingHost
{
    /// <summary>One plug-in as this host drives it, whichever host contract it implements.</summary>
    internal interface IPlugin
    {
        /// <summary>OnBeginOnePass and OnBeginTwoPass with the model answer (Source) and the submission (Target).</summary>
        void Begin(string source, string target);
        bool Check(string action, out string json);
        /// <summary>CalculateScore over the results the actions gave.</summary>
        int CalculateScore(IEnumerable<string> results, out int maxScore);
        void Destroy();
    }

    public static class Program
    {
        /// <summary>The questions of the exam, each graded by one action of the plug-in.</summary>
        private static readonly string[] s_actions = { "StyleAction", "TableAction", "ChartAction", "EquationAction", "ShapeAction", "DocumentAction" };

        /// <summary>Plug-ins by the name given on the command line.</summary>
        private static readonly Dictionary<string, Func<IPlugin>> s_plugins = new Dictionary<string, Func<IPlugin>>(StringComparer.OrdinalIgnoreCase)
        {
            { "CheckMachine", () => new CM2Plugin(new MelvoVik.HwpLib.CheckMachine()) },
            { "HWP", () => new CheckModelPlugin(new MelvoVik.HWP.HWP()) },
        };

        public static int Main(string[] args)
        {
            if (args.Length != 3 || !s_plugins.ContainsKey(args[0]))
            {
                Console.Error.WriteLine("usage: GradingHost.exe <plug-in: " + string.Join(", ", s_plugins.Keys) + "> <model answer.hwp> <submission.hwp>");
                return 2;
            }

            IPlugin plugin = s_plugins[args[0]]();
            try
            {
                try
                {
                    plugin.Begin(Path.GetFullPath(args[1]), Path.GetFullPath(args[2]));
                }
                catch (Exception e)
                {
                    // A document the plug-in refuses (not HWP, missing) ends the run, reported like a failed question.
                    Console.WriteLine("문서 열기: 오류 - {0}", e.Message);
                    return 1;
                }

                List<string> results = new List<string>();
                foreach (string action in s_actions)
                {
                    string json;
                    try
                    {
                        bool graded = plugin.Check(action, out json);
                        Console.WriteLine("{0}: {1}", action, graded ? "채점" : "채점하지 못함");
                    }
                    catch (Exception e)
                    {
                        // The plug-in hands on only its own two kinds of failure; any other leaves
                        // the question without a result.
                        Console.WriteLine("{0}: 오류 - {1}", action, e.Message);
                        continue;
                    }
                    // Both host contracts share the result's JSON form (MelvoVik.CheckCore).
                    Print(CheckList.FromJSON(json), "  ");
                    results.Add(json);
                }

                int maxScore;
                int score = plugin.CalculateScore(results, out maxScore);
                Console.WriteLine("합계: {0} / {1}", score, maxScore);
                return 0;
            }
            finally
            {
                plugin.Destroy();
            }
        }

        private static void Print(CheckList list, string indent)
        {
            if (list.Name != null)
                Console.WriteLine(list.MaxScore > 0 ? "{0}{1} {2}/{3}" : "{0}{1}", indent, list.Name, list.Score, list.MaxScore);
            foreach (var item in list.Items)
                Console.WriteLine("{0}  - {1}: 정답 '{2}', 제출 '{3}' ({4})", indent, item.Name, item.Expect, item.Value, item.Description);
            foreach (CheckList child in list.Children)
                Print(child, indent + "  ");
        }
    }
}
