// Stand-in: the outside grading host that loads a grading plug-in. It does the host's part and no
// more: creates the plug-in named on the command line, opens the model answer and the submission
// (OnBeginOnePass, OnBeginTwoPass with Source and Target), grades each question with its action
// (Check), totals the results (CalculateScore), prints them and lets the plug-in go (Destroy).
// CheckMachine is called through the contract MelvoVik.CM2, HWP through the older MelvoVik.CheckModel.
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

        /// <summary>The older plug-in's actions: it has no ShapeAction.</summary>
        private static readonly string[] s_olderActions = { "StyleAction", "TableAction", "ChartAction", "EquationAction", "DocumentAction" };

        /// <summary>Plug-ins by the name given on the command line, each graded through its contract.</summary>
        private static readonly Dictionary<string, Func<string, string, int>> s_plugins = new Dictionary<string, Func<string, string, int>>(StringComparer.OrdinalIgnoreCase)
        {
            { "CheckMachine", (source, target) => Grade(new MelvoVik.HwpLib.CheckMachine(), source, target) },
            { "HWP", (source, target) => Grade(new MelvoVik.HWP.HWP(), source, target) },
        };

        /// <summary>IActionDelegate.Check, the same in both contracts.</summary>
        private delegate bool CheckAction(string action, string jsonParams, string jsonData, string jsonAnswer, out string json);

        public static int Main(string[] args)
        {
            if (args.Length != 3 || !s_plugins.ContainsKey(args[0]))
            {
                Console.Error.WriteLine("usage: GradingHost.exe <plug-in: " + string.Join(", ", s_plugins.Keys) + "> <model answer.hwp> <submission.hwp>");
                return 2;
            }
            return s_plugins[args[0]](Path.GetFullPath(args[1]), Path.GetFullPath(args[2]));
        }

        /// <summary>A plug-in of the contract MelvoVik.CM2.</summary>
        private static int Grade(ICheckMachine machine, string source, string target)
        {
            IActionDelegate engine = machine.GetCheckMachine();
            try
            {
                Parameter param = new Parameter();
                param["Source"] = source;
                param["Target"] = target;
                engine.OnBeginOnePass(param);
                engine.OnBeginTwoPass(param);

                ResultNode total = new ResultNode { Name = "합계" };
                CheckAll(s_actions, engine.Check, total);
                return PrintTotal(machine.CalculateScore(total), total);
            }
            finally
            {
                machine.Destroy();
            }
        }

        /// <summary>A plug-in of the older contract MelvoVik.CheckModel.</summary>
        private static int Grade(MelvoVik.CheckModel.ICheckMachine machine, string source, string target)
        {
            MelvoVik.CheckModel.IActionDelegate engine = machine.GetCheckMachine();
            try
            {
                MelvoVik.CheckModel.CheckModel.Parameter param = new MelvoVik.CheckModel.CheckModel.Parameter();
                param["Source"] = source;
                param["Target"] = target;
                engine.OnBeginOnePass(param);
                engine.OnBeginTwoPass(param);

                MelvoVik.CheckModel.ResultNode total = new MelvoVik.CheckModel.ResultNode { Name = "합계" };
                CheckAll(s_olderActions, engine.Check, total);
                return PrintTotal(machine.CalculateScore(total), total);
            }
            finally
            {
                machine.Destroy();
            }
        }

        /// <summary>Grades each question, prints its result and hands the result to the total.</summary>
        private static void CheckAll(string[] actions, CheckAction check, ResultNode total)
        {
            foreach (string action in actions)
            {
                string json;
                bool graded = check(action, null, null, null, out json);
                Console.WriteLine("{0}: {1}", action, graded ? "채점" : "채점하지 못함");
                // Both contracts write the JSON of the same MelvoVik.CheckCore list.
                Print(CheckList.FromJSON(json), "  ");
                total.Results.Add(json);
            }
        }

        private static int PrintTotal(int score, ResultNode total)
        {
            Console.WriteLine("합계: {0} / {1}", score, total.MaxScore);
            return 0;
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
