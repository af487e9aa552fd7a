// Stand-in: the outside grading host that loads a grading plug-in. It does the host's part and no
// more: creates the plug-in named on the command line, opens the model answer and the submission
// (OnBeginOnePass, OnBeginTwoPass with Source and Target), grades each question with its action
// (Check), totals the results (CalculateScore), prints them and lets the plug-in go (Destroy).
using System;
using System.Collections.Generic;
using System.IO;
using MelvoVik.CM2;
using MelvoVik.CM2.CheckModel;

namespace GradingHost
{
    public static class Program
    {
        /// <summary>The questions of the exam, each graded by one action of the plug-in.</summary>
        private static readonly string[] s_actions = { "StyleAction", "TableAction", "ChartAction", "EquationAction", "ShapeAction", "DocumentAction" };

        /// <summary>Plug-ins by the name given on the command line.</summary>
        private static readonly Dictionary<string, Func<ICheckMachine>> s_plugins = new Dictionary<string, Func<ICheckMachine>>(StringComparer.OrdinalIgnoreCase)
        {
            { "CheckMachine", () => new MelvoVik.HwpLib.CheckMachine() },
        };

        public static int Main(string[] args)
        {
            if (args.Length != 3 || !s_plugins.ContainsKey(args[0]))
            {
                Console.Error.WriteLine("usage: GradingHost.exe <plug-in: " + string.Join(", ", s_plugins.Keys) + "> <model answer.hwp> <submission.hwp>");
                return 2;
            }

            ICheckMachine machine = s_plugins[args[0]]();
            IActionDelegate engine = machine.GetCheckMachine();
            try
            {
                Parameter param = new Parameter();
                param["Source"] = Path.GetFullPath(args[1]);
                param["Target"] = Path.GetFullPath(args[2]);
                engine.OnBeginOnePass(param);
                engine.OnBeginTwoPass(param);

                ResultNode total = new ResultNode { Name = "합계" };
                foreach (string action in s_actions)
                {
                    string json;
                    bool graded = engine.Check(action, null, null, null, out json);
                    Console.WriteLine("{0}: {1}", action, graded ? "채점" : "채점하지 못함");
                    Print(CheckList.FromJSON(json), "  ");
                    total.Results.Add(json);
                }

                int score = machine.CalculateScore(total);
                Console.WriteLine("합계: {0} / {1}", score, total.MaxScore);
                return 0;
            }
            finally
            {
                machine.Destroy();
            }
        }

        private static void Print(CheckList list, string indent)
        {
            if (list.Name != null)
                Console.WriteLine("{0}{1} {2}/{3}", indent, list.Name, list.Score, list.MaxScore);
            foreach (var item in list.Items)
                Console.WriteLine("{0}  - {1}: 정답 '{2}', 제출 '{3}' ({4})", indent, item.Name, item.Expect, item.Value, item.Description);
            foreach (CheckList child in list.Children)
                Print(child, indent + "  ");
        }
    }
}
