/*
 * Grades pairs of HWP files built with HwpWriter through CheckMachine, making the same calls as
 * the host. Open saves the model answer and the submission into a per-test temporary folder,
 * destroys the previous pass, then runs OnBeginOnePass and OnBeginTwoPass with Source and Target.
 * Check runs one action and parses its JSON result. Each question has its own builder (Question1
 * to Question5, Chart) that writes the marker, a section definition and the objects the action
 * looks at, with parameters that make the submission differ in one point. The asserts fix the
 * category scores that difference gives.
 */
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
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a folder of its own, and
        /// Dispose deletes it recursively with every file saved in it.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "cm2-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One machine serves every Open of a test; Open destroys it between passes instead of
        /// making a new one.
        /// </summary>
        private readonly CheckMachine m_machine = new CheckMachine();
        /// <summary>
        /// Numbers the saved files so that each Open within one test writes new file names.
        /// </summary>
        private int m_count;

        public CheckMachineTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            // Destroy also runs for tests that never called Open, such as
            // GetSummaryGivesTheTextPageByPage.
            m_machine.Destroy();
            Directory.Delete(m_dir, true);
        }

        private void Open(HwpWriter source, HwpWriter target)
        {
            // Each Check calls Open, so a test that checks twice destroys the first pass before
            // beginning the second.
            m_machine.Destroy();
            Parameter param = new Parameter();
            // ++m_count is evaluated before the target line, so source and target of one pass
            // share a number: source1.hwp goes with target1.hwp, then source2.hwp with
            // target2.hwp. Save returns the path it wrote, which becomes the parameter.
            param["Source"] = source.Save(Path.Combine(m_dir, "source" + ++m_count + ".hwp"));
            param["Target"] = target.Save(Path.Combine(m_dir, "target" + m_count + ".hwp"));
            // This is the order the host uses: the one-pass call comes first, then the two-pass
            // call with the same parameter set.
            m_machine.OnBeginOnePass(param);
            m_machine.OnBeginTwoPass(param);
        }

        private CheckList Check(string action, HwpWriter source, HwpWriter target, bool graded = true)
        {
            Open(source, target);
            string json;
            // graded is the expected return of Check: true when the question was graded, false for
            // an unknown action or a submission without the needed object. json is parsed in both
            // cases, because both return a result.
            Assert.Equal(graded, m_machine.Check(action, null, null, null, out json));
            return CheckList.FromJSON(json);
        }

        private static int Score(CheckList result, string category)
        {
            // Single throws unless exactly one child category has the name, so a renamed or
            // duplicated category fails the test here.
            return result.Children.Single(c => c.Name == category).Score;
        }

        /// <summary>Fonts 바탕/돋움, char shape 0 (바탕 10 pt), para shape 0, styles 바탕글 and 개요 1.</summary>
        private static HwpWriter Document()
        {
            // Char shape 0 and para shape 0 are what every paragraph below refers to. Both styles
            // point at them, so styles 0 (바탕글) and 1 (개요 1) differ only in name.
            return new HwpWriter().FaceName("바탕").FaceName("돋움").CharShape(0).ParaShape()
                .Style("바탕글", 0, 0).Style("개요 1", 0, 0);
        }

        /// <summary>
        /// Question 1 on page 1: the marker "1" and two paragraphs in styles 1 and style2. The first
        /// ends in a private-use character, which has its own language slot.
        /// </summary>
        private static HwpWriter Question1(byte style2, string text2)
        {
            HwpWriter w = Document();
            // The first paragraph holds the section definition control ahead of the marker text,
            // and SectionDefine(1) writes that control's record. The third argument of the two
            // following Paragraph calls is the style ID.
            w.Section0.Paragraph(0, 0, 0, 1, HwpWriter.Control(2, "secd") + "1").SectionDefine(1)
                .Paragraph(0, 0, 1, 0, "스타일을 적용하는 문단입니다.\uE000")
                .Paragraph(0, 0, style2, 0, text2);
            return w;
        }

        /// <summary>Question 2 on page 1: the marker "2" and a 2×2 table with border fills 1 (no fill) and 2 (green).</summary>
        private static HwpWriter Question2(string[][] cells, ushort[][] fills)
        {
            // BorderFill() becomes border fill 1 (no fill) and BorderFill(0x00FF00) border fill 2
            // (green); these are the IDs the fills arrays use.
            HwpWriter w = Document().BorderFill().BorderFill(0x00FF00);
            w.Section0.Paragraph(0, 0, 0, 1, HwpWriter.Control(2, "secd") + "2").SectionDefine(1)
                .Paragraph(0, 0, 0, 0, HwpWriter.Control(11, "tbl ")).Table(1, cells, fills);
            return w;
        }

        [Fact]
        public void TableActionTakesThePointsOfAWrongCellFillButPassesOneWrongCell()
        {
            // In the model the top row is green (2) and the bottom row unfilled (1). The
            // submission differs in two points: cell (0,1) is unfilled, and cell (1,1) reads 12
            // where the model has 10.
            ushort[][] fills = { new ushort[] { 2, 2 }, new ushort[] { 1, 1 } };
            CheckList result = Check("TableAction",
                Question2(new[] { new[] { "품목", "수량" }, new[] { "사과", "10" } }, fills),
                Question2(new[] { new[] { "품목", "수량" }, new[] { "사과", "12" } }, new[] { new ushort[] { 2, 1 }, new ushort[] { 1, 1 } }));

            // One wrong fill out of four cells takes all of the 셀 배경 points.
            Assert.Equal(0, Score(result, "셀 배경"));
            // The wrong number leaves a single finding in 입력, whose expected value is the model's
            // 10.
            Assert.Equal("10", result.Children.Single(c => c.Name == "입력").Items.Single().Expect);
            // The only 0 among the seven category scores is 셀 배경, so the wrong number costs no
            // points beyond its finding.
            Assert.Equal(new[] { 5, 10, 0, 10, 5, 10, 5 }, result.Children.Select(c => c.Score));
        }

        /// <summary>Question 2 on page 1 with a chart (an OLE object kept in storage) or without.</summary>
        private static HwpWriter Chart(bool chart)
        {
            // The OLE binary item is added in both versions, so the only difference between them
            // is the gso control and its shape records.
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
            // Two files with identical charts give a result with no findings at its top level.
            Assert.Empty(Check("ChartAction", Chart(true), Chart(true)).Items);

            // A missing chart makes Check return false, and the result carries one finding named
            // 차트.
            CheckList result = Check("ChartAction", Chart(true), Chart(false), false);

            Assert.Equal("차트", result.Items.Single().Name);
        }

        /// <summary>Question 3 on page 2: the marker "3" and a paragraph "(1) [eq] (2) [eq]".</summary>
        private static HwpWriter Question3(string script1, string script2)
        {
            HwpWriter w = Document();
            // The marker paragraph "3" follows the section definition. The two eqed controls in
            // the text are followed by two Object records in the same order, each carrying its own
            // EQEDIT script.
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
            // Only the second script differs (y for x): that equation scores 0, while the first
            // keeps its 20.
            CheckList result = Check("EquationAction", Question3("a over b", "sqrt {x}"), Question3("a over b", "sqrt {y}"));

            Assert.Equal(new[] { 20, 0 }, result.Children.Select(c => c.Score));
        }

        /// <summary>Question 3 with each equation in a paragraph of its own, after its label.</summary>
        private static HwpWriter Question3InTwoParagraphs(string label1, string script1, string label2, string script2)
        {
            HwpWriter w = Document();
            // Each label goes with its equation in a paragraph of its own, and each paragraph's
            // Object record comes right after it.
            w.Section0.Paragraph(0, 0, 0, 1, HwpWriter.Control(2, "secd") + "1").SectionDefine(1)
                .Paragraph(0, 0, 0, 4, "3")
                .Paragraph(0, 0, 0, 0, label1 + HwpWriter.Control(11, "eqed"))
                .Object(1, "eqed", 3000, 1000).Add(HwpWriter.Tag.EQEDIT, 2, Data(0u, script1, 1000u, 0u, (short)0))
                .Paragraph(0, 0, 0, 0, label2 + HwpWriter.Control(11, "eqed"))
                .Object(1, "eqed", 3000, 1000).Add(HwpWriter.Tag.EQEDIT, 2, Data(0u, script2, 1000u, 0u, (short)0));
            return w;
        }

        /// <summary>
        /// First case: leading spaces and the split into two paragraphs don't matter, and both
        /// equations score 20. Second case: the same scripts with their labels swapped and in
        /// reverse order both score 0. If equations were matched by label both would still match,
        /// so they are matched by their order on the page.
        /// </summary>
        [Theory]
        [InlineData("    (1) ", "a over b", "(2) ", "sqrt {x}", 20)]
        [InlineData("(2) ", "sqrt {x}", "(1) ", "a over b", 0)]
        public void EquationActionTakesTheOrderOfTheEquationsOnThePage(string label1, string script1, string label2, string script2, int score)
        {
            CheckList result = Check("EquationAction", Question3("a over b", "sqrt {x}"), Question3InTwoParagraphs(label1, script1, label2, script2));

            Assert.Equal(new[] { score, score }, result.Children.Select(c => c.Score));
        }

        /// <summary>
        /// Question 4 on page 2: after the marker "4", twelve rectangles (width, height, fill colour,
        /// text box text): the title, two backgrounds, three body boxes, three number boxes and three
        /// number decorations.
        /// </summary>
        private static HwpWriter Question4(uint decoration3)
        {
            HwpWriter w = Document();
            // One paragraph holds twelve gso controls, and the loop below writes twelve shapes in
            // the same order.
            HwpWriter.Records r = w.Section0.Paragraph(0, 0, 0, 1, HwpWriter.Control(2, "secd") + "1").SectionDefine(1)
                .Paragraph(0, 0, 0, 4, "4")
                .Paragraph(0, 0, 0, 0, string.Concat(Enumerable.Repeat(HwpWriter.Control(11, "gso "), 12)));
            object[][] shapes =
            {
                new object[] { 40000u, 8000u, 0xFFFF00u, "제목" },
                new object[] { 50000u, 30000u, 0x0000FFu, null }, new object[] { 45000u, 30000u, 0x00FF00u, null },
                new object[] { 30000u, 5000u, 0xFFFFFFu, "본문 하나" }, new object[] { 29000u, 5000u, 0xFFFFFFu, "본문 둘" },
                new object[] { 28000u, 5000u, 0xFFFFFFu, "본문 셋" },
                new object[] { 3000u, 3000u, 0xFFFFFFu, "1" }, new object[] { 2900u, 3000u, 0xFFFFFFu, "2" },
                new object[] { 2800u, 3000u, 0xFFFFFFu, "3" },
                new object[] { 3500u, 3500u, 0xFF0000u, null }, new object[] { 3400u, 3500u, 0x00FFFFu, null },
                new object[] { 3300u, 3500u, decoration3, null },
            };
            foreach (object[] shape in shapes)
            {
                // Only width, height and fill colour vary between the rectangles; the other values
                // of the shape data are the same for all twelve.
                r.Shape(1, "$rec", (uint)shape[0], (uint)shape[1], Data(0u, 0, 1u, (byte)0, 1u, (uint)shape[2], 0u, -1));
                // Rectangles with text get a paragraph list (their text box) before the rectangle
                // record; the two backgrounds and the three decorations have none.
                if (shape[3] != null)
                    r.ParagraphList(3, (string)shape[3]);
                r.Add(HwpWriter.Tag.SHAPE_COMPONENT_RECTANGLE, 3, new byte[33]);
            }
            return w;
        }

        [Fact]
        public void ShapeActionWantsANewColourForEachDecoration()
        {
            // The model's decorations are red, cyan and magenta. The submission's third is red
            // again, the colour of the first. That one repeat takes all of 번호 꾸미기, while the
            // categories together still add up to 105.
            CheckList result = Check("ShapeAction", Question4(0xFF00FFu), Question4(0xFF0000u));

            Assert.Equal(0, Score(result, "번호 꾸미기"));
            Assert.Equal(105, result.Children.Sum(c => c.Score));
        }

        /// <summary>
        /// The document on page 3: a title (20 pt) with a ruby text and a bookmark, two subtitles and
        /// an ending (14 pt), a body paragraph (10 pt) opening with a drop cap of the given style
        /// (1: two lines) and closing with a footnote if one is given, and a table with the page
        /// number position (shape 0x80, four characters repeated). subtitle2 is the para shape of
        /// the second subtitle, titleProperty the property of the title's char shape.
        /// </summary>
        private static HwpWriter Question5(ushort subtitle2 = 0, uint dropCap = 1, string footnote = null, uint titleProperty = 0)
        {
            // Char shape 1 is the 20 pt title (its property set by titleProperty) and char shape 2
            // is 14 pt, used by the paragraphs ending in 0, 1 and 0, 2. ParaShape(2 << 2) becomes
            // para shape 1, the one subtitle2 = 1 gives the second subtitle.
            HwpWriter w = Document().CharShape(0, 2000, titleProperty).CharShape(0, 1400).ParaShape(2 << 2).BorderFill();
            HwpWriter.Records r = w.Section0.Paragraph(0, 0, 0, 1, HwpWriter.Control(2, "secd") + "1").SectionDefine(1)
                .Paragraph(0, 0, 0, 4, "2")
                .Paragraph(0, 0, 0, 4, "가을 여행" + HwpWriter.Control(16, "tdut") + HwpWriter.Control(22, "bokm"), 0, 1)
                .Add(HwpWriter.Tag.CTRL_HEADER, 1, Data(Id("tdut"), "안내", "단풍 여행", 0u, 0u, 0u, 0u, 0u))
                .Add(HwpWriter.Tag.CTRL_HEADER, 1, Data(Id("bokm")))
                .Paragraph(0, 0, 0, 0, "1. 일정", 0, 2)
                .Paragraph(0, 0, 0, 0, HwpWriter.Control(11, "gso ") + "째 날은 바다를 보고 둘째 날은 산에 오릅니다."
                    + (footnote == null ? "" : HwpWriter.Control(17, "fn  ")));
            // The drop cap is a rectangle whose text box holds 첫, the body text's first character.
            // dropCap, the last value of the second Data, is 1 in the model;
            // DocumentActionScoresTheDropCapAfterComparingIt changes it to 2.
            r.Shape(1, "$rec", 2000, 2000, Data(0u, 0, 0u, (byte)0, 0u),
                    Data((ushort)0, 1, (ushort)12291, (ushort)0x8000, (ushort)0, 1, (ushort)28673, (ushort)8, dropCap))
                .ParagraphList(3, "첫").Add(HwpWriter.Tag.SHAPE_COMPONENT_RECTANGLE, 3, new byte[33]);
            if (footnote != null)
                r.Add(HwpWriter.Tag.CTRL_HEADER, 1, Data(Id("fn  "), (ushort)1, '\0', '\0', ')', (byte)0)).ParagraphList(2, footnote);
            r.Paragraph(0, subtitle2, 0, 0, "2. 비용", 0, 2)
                .Paragraph(0, 0, 0, 0, HwpWriter.Control(21, "pgnp") + HwpWriter.Control(11, "tbl "))
                .Add(HwpWriter.Tag.CTRL_HEADER, 1, Data(Id("pgnp"), 0x0280u, '\0', '\0', '\0', '-'))
                .Table(1, new[] { new[] { "교통", "숙박" }, new[] { "3만 원", "5만 원" } }, new[] { new ushort[] { 1, 1 }, new ushort[] { 1, 1 } })
                .Paragraph(0, 0, 0, 0, "즐거운 여행 되세요", 0, 2);
            return w;
        }

        [Fact]
        public void DocumentActionTakesThePointsOfAWronglyAlignedSubtitle()
        {
            // Only the second subtitle's para shape differs: 소제목 서식 drops to 0 and is the one zero
            // among the twelve category scores.
            CheckList result = Check("DocumentAction", Question5(), Question5(subtitle2: 1));

            Assert.Equal(0, Score(result, "소제목 서식"));
            Assert.Equal(new[] { 55, 5, 5, 20, 0, 15, 10, 15, 5, 10, 5, 5 }, result.Children.Select(c => c.Score));
        }

        [Fact]
        public void DocumentActionTakesThePointsOfATitleWithoutItsContinuousShadow()
        {
            // Only the model's title char shape has property 2 << 11. The submission's 0 costs all
            // of 제목 서식.
            CheckList result = Check("DocumentAction", Question5(titleProperty: 2u << 11), Question5());

            Assert.Equal(0, Score(result, "제목 서식"));
        }

        [Fact]
        public void DocumentActionScoresTheDropCapAfterComparingIt()
        {
            // A drop cap style of 2 against the model's 1 leaves the category at 0, with one
            // finding named 모양.
            CheckList dropCap = Check("DocumentAction", Question5(), Question5(dropCap: 2)).Children.Single(c => c.Name == "문단 첫 글자 장식");

            Assert.Equal(0, dropCap.Score);
            Assert.Equal("모양", dropCap.Items.Single().Name);
        }

        [Fact]
        public void DocumentActionCountsTheWordsOfAMissingFootnote()
        {
            // The model's footnote is missing from the submission: 각주 scores 0, and 입력 is left at
            // 50.
            CheckList result = Check("DocumentAction", Question5(footnote: "이 글의 사진은 모두 직접 찍은 것입니다."), Question5());

            Assert.Equal(0, Score(result, "각주"));
            Assert.Equal(50, Score(result, "입력"));
        }

        [Fact]
        public void StyleActionTakesThePointsOfAWrongStyleName()
        {
            // The second paragraph uses style 0 instead of 1, which costs all of 스타일 이름. Both
            // styles point at the same shapes, so 문단 모양, 글자 모양 and 입력 keep 10, 15 and 10.
            CheckList result = Check("StyleAction", Question1(1, "두 번째 문단입니다."), Question1(0, "두 번째 문단입니다."));

            Assert.Equal(0, Score(result, "스타일 이름"));
            Assert.Equal(10, Score(result, "문단 모양"));
            Assert.Equal(15, Score(result, "글자 모양"));
            Assert.Equal(10, Score(result, "입력"));
        }

        [Fact]
        public void UnknownActionIsNotGraded()
        {
            // An unknown action returns false but still gives a result, whose name begins with the
            // action name.
            CheckList result = Check("NoSuchAction", Question1(1, "둘"), Question1(1, "둘"), false);

            Assert.StartsWith("NoSuchAction", result.Name);
        }

        [Fact]
        public void OnBeginTwoPassWantsTheModelAnswer()
        {
            // The parameter set has a Target but no Source, and OnBeginOnePass is never called.
            Parameter param = new Parameter();
            param["Target"] = Question1(1, "둘").Save(Path.Combine(m_dir, "target.hwp"));

            Assert.Throws<ArgumentException>(() => m_machine.OnBeginTwoPass(param));
        }

        [Fact]
        public void CalculateScoreTotalsTheCategoriesOfEveryResult()
        {
            Open(Question1(1, "두 번째 문단입니다."), Question1(0, "두 번째 문단입니다."));
            // The chart question fails on this model answer; a chart found gives no result (null).
            string style, chart;
            m_machine.Check("StyleAction", null, null, null, out style);
            m_machine.Check("ChartAction", null, null, null, out chart);
            ResultNode node = new ResultNode();
            node.Results.Add(style);
            node.Results.Add(chart);
            node.Results.Add(null);

            // The total is StyleAction's 0 + 10 + 15 + 10 = 35, so the chart result and the null
            // add no points. CalculateScore also writes the maximum, 50, into node.MaxScore.
            Assert.Equal(35, m_machine.CalculateScore(node));
            Assert.Equal(50, node.MaxScore);
        }

        [Fact]
        public void GetSummaryGivesTheTextPageByPage()
        {
            // GetSummary reads the saved file with no Open, and so without either pass.
            string path = Question1(1, "둘").Save(Path.Combine(m_dir, "summary.hwp"));

            string nl = Environment.NewLine;
            // Each paragraph's text is on its own line. The section control is left out of the
            // marker line, and the private-use character is kept.
            Assert.Equal("1" + nl + "스타일을 적용하는 문단입니다.\uE000" + nl + "둘" + nl, m_machine.GetSummary(path));
        }
    }
}
