/*
 * Drives the grading plug-in HWP end to end. Each test builds a model answer and a submission with
 * HwpWriter, saves both in its own temporary folder and passes the paths as Source and Target
 * through OnBeginOnePass and then OnBeginTwoPass. It then calls Check with an action name and
 * parses the returned JSON into a CheckList whose category scores and items are asserted. xUnit
 * creates a new instance per test, so each test has its own folder and plug-in, and Dispose
 * destroys the plug-in before deleting the folder.
 */
using System;
using System.IO;
using System.Linq;
using MelvoVik.CheckModel;
using MelvoVik.HWP;
using Xunit;
using static Tests.HwpWriter;

// Mono now and then fails to load DotNetZip when two test classes first inflate a document at the
// same moment (BadImageFormatException "Method has zero rva" in zlib.ZStream, every later inflate of
// the run failing too); the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The older grading plug-in MelvoVik.HWP.HWP as the host drives it through the older contract
    /// (MelvoVik.CheckModel): a model answer and a submission written with HwpWriter,
    /// OnBeginOnePass, OnBeginTwoPass with Source and Target, then Check per action.
    /// </summary>
    public class HwpPluginTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps test instances from sharing a folder.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "hwp-" + Guid.NewGuid().ToString("N"));
        private readonly HWP m_machine = new HWP();
        /// <summary>
        /// Numbers the saved files, so source, target and any later pair in the same test get
        /// distinct names.
        /// </summary>
        private int m_count;

        public HwpPluginTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            // Destroy runs first, then the folder is removed recursively with every saved
            // document.
            m_machine.Destroy();
            Directory.Delete(m_dir, true);
        }

        private string Save(HwpWriter document)
        {
            // Prefix increment, so the first file is doc1.hwp; the string Save returns is what
            // goes into Source or Target.
            return document.Save(Path.Combine(m_dir, "doc" + ++m_count + ".hwp"));
        }

        /// <summary>
        /// Both passes run with one parameter set, in this order, before any Check here;
        /// HWP2010Only stays false unless a test asks otherwise.
        /// </summary>
        private void Open(HwpWriter source, HwpWriter target, bool hwp2010Only = false)
        {
            MelvoVik.CheckModel.CheckModel.Parameter param = new MelvoVik.CheckModel.CheckModel.Parameter();
            param["Source"] = Save(source);
            param["Target"] = Save(target);
            param["HWP2010Only"] = hwp2010Only;
            m_machine.OnBeginOnePass(param);
            m_machine.OnBeginTwoPass(param);
        }

        /// <summary>
        /// The boolean tells whether the action graded; tests expect false when the submission
        /// lacks what the action looks for, and the JSON can be null, as in the chart test.
        /// </summary>
        private string Check(string action, bool graded = true)
        {
            string json;
            Assert.Equal(graded, m_machine.Check(action, null, null, null, out json));
            return json;
        }

        private CheckList Check(string action, HwpWriter source, HwpWriter target, bool graded = true)
        {
            Open(source, target);
            return CheckList.FromJSON(Check(action, graded));
        }

        private static int Score(CheckList result, string category)
        {
            // Single fails the test unless exactly one category has the name.
            return result.Children.Single(c => c.Name == category).Score;
        }

        /// <summary>Fonts 바탕/돋움/함초롬바탕, char shapes 0 (바탕) and 1 (함초롬바탕), para shape 0, styles 바탕글 and 개요 1.</summary>
        private static HwpWriter Document(ushort styleCharShape = 0)
        {
            // Call order fixes the IDs: CharShape's argument is a face index, so shape 1 uses face
            // 2, 함초롬바탕; 개요 1 takes styleCharShape as its char shape.
            return new HwpWriter { IdMappings = true }.FaceName("바탕").FaceName("돋움").FaceName("함초롬바탕").CharShape(0).CharShape(2).TabDef().ParaShape()
                .Style("바탕글", 0, 0).Style("개요 1", 0, styleCharShape);
        }

        /// <summary>Question 1 on page 1: the marker "1" and two paragraphs, the second in style style2.</summary>
        private static HwpWriter Question1(byte style2, string text2, ushort styleCharShape = 0)
        {
            HwpWriter w = Document(styleCharShape);
            // The first paragraph carries a section-definition control before the marker;
            // Paragraph's third argument is the style, so the first body paragraph uses 개요 1 and
            // the second uses style2.
            w.Section0.Paragraph(0, 0, 0, 1, Control(2, "secd") + "1").SectionDefine(1)
                .Paragraph(0, 0, 1, 0, "스타일을 적용하는 문단입니다.")
                .Paragraph(0, 0, style2, 0, text2);
            return w;
        }

        [Fact]
        public void StyleActionTakesThePointsOfAWrongStyleName()
        {
            // U+E000, a private-use character, counts in the user language slot.
            CheckList result = Check("StyleAction", Question1(1, "두 번째 문단입니다.\uE000"), Question1(0, "두 번째 문단입니다.\uE000"));

            // With the submission's second paragraph in 바탕글 instead of 개요 1, only the first of
            // four categories scores 0; the others keep 10, 15 and 10.
            Assert.Equal(new[] { 0, 10, 15, 10 }, result.Children.Select(c => c.Score));
        }

        [Theory]
        [InlineData(false, 15)]
        [InlineData(true, 0)]
        public void HWP2010OnlyTellsHamchoromBatangFromBatang(bool hwp2010Only, int score)
        {
            // The submission's 개요 1 uses char shape 1 (함초롬바탕) where the model uses 0 (바탕); without
            // HWP2010Only 글자 모양 keeps its 15 points, with it they are lost.
            Open(Question1(1, "두 번째 문단입니다."), Question1(1, "두 번째 문단입니다.", 1), hwp2010Only);

            Assert.Equal(score, Score(CheckList.FromJSON(Check("StyleAction")), "글자 모양"));
        }

        /// <summary>Question 2 on page 1: the marker "2" and a 2×2 table with border fills 1 (no fill) and 2 (green), or only text.</summary>
        private static HwpWriter Question2(string[][] cells, ushort[][] fills, bool table = true)
        {
            // Border fill IDs follow call order: 1 has no fill, 2 is green.
            HwpWriter w = Document().BorderFill().BorderFill(0x00FF00);
            HwpWriter.Records r = w.Section0.Paragraph(0, 0, 0, 1, Control(2, "secd") + "2").SectionDefine(1);
            if (table)
                r.Paragraph(0, 0, 0, 0, Control(11, "tbl ")).Table(1, cells, fills);
            else
                r.Paragraph(0, 0, 0, 0, "표");
            return w;
        }

        /// <summary>
        /// First row green (2), second row unfilled (1).
        /// </summary>
        private static readonly ushort[][] s_fills = { new ushort[] { 2, 2 }, new ushort[] { 1, 1 } };
        private static readonly string[][] s_cells = { new[] { "품목", "수량" }, new[] { "사과", "10" } };

        [Fact]
        public void TableActionTakesThePointsOfAWrongCellFillButPassesOneWrongCell()
        {
            // The submission changes 10 to 12 and the second header cell's fill from 2 to 1; 입력
            // lists the wrong cell's expected 10, and of the seven categories only the third
            // scores 0.
            CheckList result = Check("TableAction", Question2(s_cells, s_fills),
                Question2(new[] { new[] { "품목", "수량" }, new[] { "사과", "12" } }, new[] { new ushort[] { 2, 1 }, new ushort[] { 1, 1 } }));

            Assert.Equal("10", result.Children.Single(c => c.Name == "입력").Items.Single().Expect);
            Assert.Equal(new[] { 5, 10, 0, 10, 5, 10, 5 }, result.Children.Select(c => c.Score));
        }

        [Fact]
        public void TableActionReportsAMissingTableAsInvalid()
        {
            // Without a table the action does not grade, and the single item names the missing 표.
            CheckList result = Check("TableAction", Question2(s_cells, s_fills), Question2(s_cells, s_fills, false), false);

            Assert.Equal("표", result.Items.Single().Name);
        }

        /// <summary>Question 2 on page 1 with a chart (an OLE object kept in storage, compressed) or without.</summary>
        private static HwpWriter Chart(bool chart)
        {
            // The binary item is declared in both variants, so only the gso control and its shape
            // and OLE records tell them apart.
            HwpWriter w = Document().BinaryItem(0x12, 1, "OLE");
            HwpWriter.Records r = w.Section0.Paragraph(0, 0, 0, 1, Control(2, "secd") + "2").SectionDefine(1)
                .Paragraph(0, 0, 0, 0, chart ? Control(11, "gso ") : "차트");
            if (chart)
                r.Shape(1, "$ole", 20000, 10000).Add(Tag.SHAPE_COMPONENT_OLE, 3, Data(0u, 20000, 10000, (ushort)1, 0u, 0, 0u));
            return w;
        }

        [Fact]
        public void ChartActionOnlyLooksForTheChart()
        {
            // When both documents hold the chart the action grades and returns no JSON; when the
            // submission lacks it, it does not grade and names the missing 차트.
            Open(Chart(true), Chart(true));
            Assert.Null(Check("ChartAction"));

            CheckList result = Check("ChartAction", Chart(true), Chart(false), false);

            Assert.Equal("차트", result.Items.Single().Name);
        }

        /// <summary>Question 3 on page 2: the marker "3" and a paragraph "(1) [eq] (2) [eq]".</summary>
        private static HwpWriter Question3(string script1, string script2)
        {
            HwpWriter w = Document();
            // Each eqed control in the text is followed by one Object with its EQEDIT script, in
            // the same order.
            w.Section0.Paragraph(0, 0, 0, 1, Control(2, "secd") + "1").SectionDefine(1)
                .Paragraph(0, 0, 0, 4, "3")
                .Paragraph(0, 0, 0, 0, "(1) " + Control(11, "eqed") + " (2) " + Control(11, "eqed"))
                .Object(1, "eqed", 3000, 1000).Add(Tag.EQEDIT, 2, Data(0u, script1, 1000u, 0u, (short)0))
                .Object(1, "eqed", 3000, 1000).Add(Tag.EQEDIT, 2, Data(0u, script2, 1000u, 0u, (short)0));
            return w;
        }

        [Fact]
        public void EquationActionTakesThePointsOfAWrongEquation()
        {
            CheckList result = Check("EquationAction", Question3("a over b", "sqrt {x}"), Question3("a over b", "sqrt {y}"));

            // The first equation matches and keeps 20; the second differs only in x against y and
            // scores 0.
            Assert.Equal(new[] { 20, 0 }, result.Children.Select(c => c.Score));
        }

        /// <summary>Question 3 with each equation in a paragraph of its own, after its label.</summary>
        private static HwpWriter Question3InTwoParagraphs(string label1, string script1, string label2, string script2)
        {
            HwpWriter w = Document();
            w.Section0.Paragraph(0, 0, 0, 1, Control(2, "secd") + "1").SectionDefine(1)
                .Paragraph(0, 0, 0, 4, "3")
                .Paragraph(0, 0, 0, 0, label1 + Control(11, "eqed"))
                .Object(1, "eqed", 3000, 1000).Add(Tag.EQEDIT, 2, Data(0u, script1, 1000u, 0u, (short)0))
                .Paragraph(0, 0, 0, 0, label2 + Control(11, "eqed"))
                .Object(1, "eqed", 3000, 1000).Add(Tag.EQEDIT, 2, Data(0u, script2, 1000u, 0u, (short)0));
            return w;
        }

        [Theory]
        [InlineData("    (1) ", "a over b", "(2) ", "sqrt {x}", 20)]
        [InlineData("(2) ", "sqrt {x}", "(1) ", "a over b", 0)]
        public void EquationActionTakesTheOrderOfTheEquationsOnThePage(string label1, string script1, string label2, string script2, int score)
        {
            // The model keeps both equations in one paragraph, the submission splits them; row 1,
            // with leading spaces in a label, still earns 20 for each, while row 2 swaps their
            // order and loses both.
            CheckList result = Check("EquationAction", Question3("a over b", "sqrt {x}"), Question3InTwoParagraphs(label1, script1, label2, script2));

            Assert.Equal(new[] { score, score }, result.Children.Select(c => c.Score));
        }

        /// <summary>
        /// Question 4 on page 3: a title with 덧말 and 책갈피 (14 pt), 소제목, body text, 표 제목 and a
        /// table, then 하단 제목 (13 pt) unless left out; titleProperty is the property of the title's
        /// char shape.
        /// </summary>
        private static HwpWriter Question4(bool lastTitle, uint titleProperty = 0)
        {
            // The new char shapes get IDs 2 (14 pt, with titleProperty as its property) and 3 (13
            // pt); the paragraphs below pick them by their last argument.
            HwpWriter w = Document().CharShape(0, 1400, titleProperty).CharShape(0, 1300).BorderFill().BorderFill(0x00FF00);
            HwpWriter.Records r = w.Section0.Paragraph(0, 0, 0, 1, Control(2, "secd") + "1").SectionDefine(1)
                .Paragraph(0, 0, 0, 4, "2")
                .Paragraph(0, 0, 0, 4, "문서 " + Control(23, "tdut") + Control(22, "bokm"), 0, 2)
                .Add(Tag.CTRL_HEADER, 1, Data(Id("tdut"), "작성", "덧말", 0u, 0u, 0u, 0u, 0u))
                .Add(Tag.CTRL_HEADER, 1, Data(Id("bokm")))
                .Paragraph(0, 0, 0, 0, "소제목입니다", 0, 3)
                .Paragraph(0, 0, 0, 0, "본문 문장입니다.")
                .Paragraph(0, 0, 0, 0, "표 제목입니다", 0, 3)
                .Paragraph(0, 0, 0, 0, Control(11, "tbl ")).Table(1, s_cells, s_fills);
            if (lastTitle)
                r.Paragraph(0, 0, 0, 0, "하단 제목입니다", 0, 3);
            return w;
        }

        [Fact]
        public void DocumentActionTakesThePointsOfAMissingBottomTitleAndListsItsText()
        {
            // Leaving out the bottom title zeroes 하단 제목 서식, leaves 제목 서식 at 20, and the 하단 제목
            // child of 입력 lists the model's missing text.
            CheckList result = Check("DocumentAction", Question4(true), Question4(false));

            Assert.Equal(0, Score(result, "하단 제목 서식"));
            Assert.Equal(20, Score(result, "제목 서식"));
            Assert.Equal("하단 제목입니다", result.Children.Single(c => c.Name == "입력").Children.Single(c => c.Name == "하단 제목").Items.Single().Expect);
        }

        [Fact]
        public void DocumentActionTakesThePointsOfATitleWithoutItsContinuousShadow()
        {
            // The model's title char shape has property 2u << 11 (0x1000), the submission's 0, and
            // that difference alone drops 제목 서식 to 0.
            CheckList result = Check("DocumentAction", Question4(true, 2u << 11), Question4(true));

            Assert.Equal(0, Score(result, "제목 서식"));
        }

        [Fact]
        public void AnActionItDoesNotHaveIsAnInvalidArgument()
        {
            string json;
            // HWP has no ShapeAction, so Check throws InvalidArgumentException instead of
            // returning a grade.
            Assert.Throws<InvalidArgumentException>(() => m_machine.Check("ShapeAction", null, null, null, out json));
        }

        [Fact]
        public void CalculateScoreTotalsTheCategoriesOfEveryResult()
        {
            Open(Question1(1, "두 번째 문단입니다."), Question1(0, "두 번째 문단입니다."));
            // The node's null result counts for nothing: 35 is the sum of 0, 10, 15 and 10 from
            // the style result, and 50 its category maxima, one category losing 15.
            ResultNode node = new ResultNode();
            node.Results.Add(Check("StyleAction"));
            node.Results.Add(null);

            Assert.Equal(35, m_machine.CalculateScore(node));
            Assert.Equal(50, node.MaxScore);
        }

        [Fact]
        public void GetSummaryGivesTheTextPageByPage()
        {
            // The page-2 marker "3" runs straight into the equation paragraph, whose equations
            // leave only their surrounding spaces; each page ends with Environment.NewLine.
            Assert.Equal("1" + Environment.NewLine + "3(1)  (2) " + Environment.NewLine,
                m_machine.GetSummary(Save(Question3("a over b", "sqrt {x}"))));
        }
    }
}
