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
        private int m_count;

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
            m_machine.Destroy();
            Parameter param = new Parameter();
            param["Source"] = source.Save(Path.Combine(m_dir, "source" + ++m_count + ".hwp"));
            param["Target"] = target.Save(Path.Combine(m_dir, "target" + m_count + ".hwp"));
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

        /// <summary>Question 2 on page 1: the marker "2" and a 2×2 table with border fills 1 (no fill) and 2 (green).</summary>
        private static HwpWriter Question2(string[][] cells, ushort[][] fills)
        {
            HwpWriter w = Document().BorderFill().BorderFill(0x00FF00);
            w.Section0.Paragraph(0, 0, 0, 1, HwpWriter.Control(2, "secd") + "2").SectionDefine(1)
                .Paragraph(0, 0, 0, 0, HwpWriter.Control(11, "tbl ")).Table(1, cells, fills);
            return w;
        }

        [Fact]
        public void TableActionTakesThePointsOfAWrongCellFillButPassesOneWrongCell()
        {
            ushort[][] fills = { new ushort[] { 2, 2 }, new ushort[] { 1, 1 } };
            CheckList result = Check("TableAction",
                Question2(new[] { new[] { "품목", "수량" }, new[] { "사과", "10" } }, fills),
                Question2(new[] { new[] { "품목", "수량" }, new[] { "사과", "12" } }, new[] { new ushort[] { 2, 1 }, new ushort[] { 1, 1 } }));

            Assert.Equal(0, Score(result, "셀 배경"));
            Assert.Equal("10", result.Children.Single(c => c.Name == "입력").Items.Single().Expect);
            Assert.Equal(new[] { 5, 10, 0, 10, 5, 10, 5 }, result.Children.Select(c => c.Score));
        }

        /// <summary>Question 2 on page 1 with a chart (an OLE object kept in storage) or without.</summary>
        private static HwpWriter Chart(bool chart)
        {
            HwpWriter w = Document().BinaryItem(2, 1, "OLE");
            HwpWriter.Records r = w.Section0.Paragraph(0, 0, 0, 1, HwpWriter.Control(2, "secd") + "2").SectionDefine(1)
                .Paragraph(0, 0, 0, 0, chart ? HwpWriter.Control(11, "gso ") : "차트");
            if (chart)
                r.Shape(1, "$ole", 20000, 10000).Add(HwpWriter.Tag.SHAPE_COMPONENT_OLE, 3, Data(0u, 20000, 10000, (ushort)1, 0u, 0, 0u));
            return w;
        }

        [Fact]
        public void ChartActionReportsAMissingChartAsInvalid()
        {
            Assert.Empty(Check("ChartAction", Chart(true), Chart(true)).Items);

            CheckList result = Check("ChartAction", Chart(true), Chart(false), false);

            Assert.Equal("차트", result.Items.Single().Name);
        }

        /// <summary>Question 3 on page 2: the marker "3" and a paragraph "(1) [eq] (2) [eq]".</summary>
        private static HwpWriter Question3(string script1, string script2)
        {
            HwpWriter w = Document();
            w.Section0.Paragraph(0, 0, 0, 1, HwpWriter.Control(2, "secd") + "1").SectionDefine(1)
                .Paragraph(0, 0, 0, 4, "3")
                .Paragraph(0, 0, 0, 0, "(1) " + HwpWriter.Control(11, "eqed") + " (2) " + HwpWriter.Control(11, "eqed"))
                .Object(1, "eqed", 3000, 1000).Add(HwpWriter.Tag.EQEDIT, 2, Data(0u, script1, 1000u, 0u, (short)0))
                .Object(1, "eqed", 3000, 1000).Add(HwpWriter.Tag.EQEDIT, 2, Data(0u, script2, 1000u, 0u, (short)0));
            return w;
        }

        [Fact]
        public void EquationActionTakesThePointsOfAWrongEquation()
        {
            CheckList result = Check("EquationAction", Question3("a over b", "sqrt {x}"), Question3("a over b", "sqrt {y}"));

            Assert.Equal(new[] { 20, 0 }, result.Children.Select(c => c.Score));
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
