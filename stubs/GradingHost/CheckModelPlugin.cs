// Stand-in host: drives a plug-in written for the older host contract MelvoVik.CheckModel (e.g. MelvoVik.HWP.HWP).
using System.Collections.Generic;
using MelvoVik.CheckModel;

namespace GradingHost
{
    internal class CheckModelPlugin : IPlugin
    {
        private readonly ICheckMachine m_machine;
        private readonly IActionDelegate m_engine;

        public CheckModelPlugin(ICheckMachine machine)
        {
            m_machine = machine;
            m_engine = machine.GetCheckMachine();
        }

        public void Begin(string source, string target)
        {
            MelvoVik.CheckModel.CheckModel.Parameter param = new MelvoVik.CheckModel.CheckModel.Parameter();
            param["Source"] = source;
            param["Target"] = target;
            m_engine.OnBeginOnePass(param);
            m_engine.OnBeginTwoPass(param);
        }

        public bool Check(string action, out string json)
        {
            return m_engine.Check(action, null, null, null, out json);
        }

        public int CalculateScore(IEnumerable<string> results, out int maxScore)
        {
            ResultNode total = new ResultNode { Name = "합계" };
            total.Results.AddRange(results);
            int score = m_machine.CalculateScore(total);
            maxScore = total.MaxScore;
            return score;
        }

        public void Destroy()
        {
            m_machine.Destroy();
        }
    }
}
