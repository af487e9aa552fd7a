using System;
using System.IO;
using System.Linq;
using MelvoVik.CM2;
using MelvoVik.CM2.CheckModel;
using MelvoVik.HwpLib;
using Xunit;
using static Tests.HwpWriter;

namespace Tests
{
    /// <summary>
    /// The grading plug-in as the host drives it: a model answer and a submission written with
    /// HwpWriter, OnBeginOnePass, OnBeginTwoPass with Source and Target, then Check per action.
    /// </summary>
    public class CheckMachineTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "cm2-" + Guid.NewGuid().ToString("N"));
        private readonly CheckMachine m_machine = new CheckMachine();

        public CheckMachineTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            m_machine.Destroy();
            Directory.Delete(m_dir, true);
        }

        private Parameter Open(HwpWriter source, HwpWriter target)
        {
            Parameter param = new Parameter();
            param["Source"] = source.Save(Path.Combine(m_dir, "source.hwp"));
            param["Target"] = target.Save(Path.Combine(m_dir, "target.hwp"));
            m_machine.OnBeginOnePass(param);
            m_machine.OnBeginTwoPass(param);
            return param;
        }

        private CheckList Check(string action, HwpWriter source, HwpWriter target, bool graded = true)
        {
            Open(source, target);
            string json;
            Assert.Equal(graded, m_machine.Check(action, null, null, null, out json));
            File.WriteAllText("/tmp/cm2-" + action + ".json", json ?? "null");
            return CheckList.FromJSON(json);
        }

        private static int Score(CheckList result, string category)
        {
            return result.Children.Single(c => c.Name == category).Score;
        }

        /// <summary>Fonts 바탕/돋움, char shape 0 (바탕 10 pt), para shape 0, styles 바탕글 and 개요 1.</summary>
        private static HwpWriter Document()
        {
            return new HwpWriter().FaceName("바탕").FaceName("돋움").CharShape(0).ParaShape()
                .Style("바탕글", 0, 0).Style("개요 1", 0, 0);
        }

        /// <summary>Question 1 on page 1: the marker "1" and two paragraphs in the given styles.</summary>
        private static HwpWriter Question1(byte style2, string text2)
        {
            HwpWriter w = Document();
            w.Section0.Paragraph(0, 0, 0, 1, HwpWriter.Control(2, "secd") + "1").SectionDefine(1)
                .Paragraph(0, 0, 1, 0, "스타일을 적용하는 문단입니다.")
                .Paragraph(0, 0, style2, 0, text2);
            return w;
        }

        [Fact]
        public void StyleActionTakesThePointsOfAWrongStyleName()
        {
            CheckList result = Check("StyleAction", Question1(1, "두 번째 문단입니다."), Question1(0, "두 번째 문단입니다."));

            Assert.Equal(0, Score(result, "스타일 이름"));
            Assert.Equal(10, Score(result, "문단 모양"));
            Assert.Equal(15, Score(result, "글자 모양"));
            Assert.Equal(10, Score(result, "입력"));
        }
    }
}
