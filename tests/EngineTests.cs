/*
 * Tests the text-grading engine from two directions. The theories split a model text and an answer
 * into word and separator tokens, diff them and turn the edit script into patterns. They then
 * check each pattern's type, added and removed text, invalid and division lists and position. Two
 * facts feed such patterns, or hand-built result items, to ScoreHtmlView.MakeDocument and look for
 * exact HTML fragments, so line breaks and indentation in the markup are part of what is asserted.
 */
using System.Linq;
using HwpLib;
using MelvoVik;
using Xunit;

namespace Tests
{
    public class EngineTests
    {
        /// <summary>
        /// Separator set shared by every test here; Split is called with false, so each space, tab
        /// and line break stays a token of its own and a paragraph break counts as a token in the
        /// index lists below.
        /// </summary>
        private static readonly string[] Spaces = { " ", "\t", "\r\n", "\n" };

        /// <summary>
        /// Diff receives the answer first and the model second, while Patternize receives the model
        /// first; the HTML test below uses the same order, and the edit count from Diff's out
        /// parameter is discarded.
        /// </summary>
        private static BasePattern[] Patterns(string model, string answer)
        {
            string[] src = model.Split(false, Spaces), dest = answer.Split(false, Spaces);
            return Patternizer.Patternize(src, dest, Difference.Diff(dest, src, out _)).ToArray();
        }

        /// <summary>
        /// Each row has exactly one mistake, so Assert.Single holds; add is model text the answer
        /// lacks, remove is text the answer has extra, invalid lists answer token indexes. Example,
        /// the Add row: answer tokens 가, space, 나, space, 다 have the extra 나 and its space at
        /// indexes 2 and 3, giving "2,3".
        /// </summary>
        [Theory]
        [InlineData("가 나 다", "가 너 다", PatternType.Error, "나", "너", "2", 1, "")]          // 오자
        [InlineData("가 나 다", "가 다", PatternType.Sub, "나 ", "", "", 1, "")]                  // 탈자
        [InlineData("가 다", "가 나 다", PatternType.Add, "", "나 ", "2,3", 1, "")]               // 첨자
        [InlineData("가 나", "가나", PatternType.SubSpace, "가 나", "가나", "0", -1, "")]         // 띄어쓰기 탈자
        [InlineData("가  나", "가 나", PatternType.SubSpace, " 나", "나", "2", 1, "")]            // 공백만 빠지면 이웃 단어와 묶음
        [InlineData("가나", "가 나", PatternType.AddSpace, "가나", "가 나", "0,1,2", -1, "")]     // 띄어쓰기 첨자
        [InlineData("가 나 다", "가 라", PatternType.InnerSub, "나 다", "라", "2", 1, "")]       // 문장 중간의 탈자
        [InlineData("가\r\n\r\n나", "가\r\n나", PatternType.Sub, "\r\n", "", "", 1, "I2")]        // 빠진 문단 나눔
        [InlineData("가\r\n나", "가\r\n\r\n나", PatternType.Add, "", "\r\n", "2", 1, "D2")]       // 더한 문단 나눔
        [InlineData("가\r\n나", "가 나", PatternType.Error, "\r\n", " ", "1", 0, "I1")]          // 문단 나눔 대신 공백
        public void OneMistakeGivesOnePattern(string model, string answer, PatternType type, string add, string remove,
            string invalid, int position, string division)
        {
            BasePattern p = Assert.Single(Patterns(model, answer));
            Assert.Equal(type, p.Type);
            Assert.Equal(add, p.AddValue);
            Assert.Equal(remove, p.RemoveValue);
            // Both lists are joined with commas, so an empty list compares equal to the empty
            // string in the rows that expect none.
            Assert.Equal(invalid, string.Join(",", p.InvalidList));
            Assert.Equal(position, p.Position);
            Assert.Equal(division, string.Join(",", p.DivisionList));
        }

        [Fact]
        public void SameTextGivesNoPattern()
        {
            // Identical token lists, paragraph break included, give a diff without edits and so no
            // pattern at all.
            Assert.Empty(Patterns("가 나\r\n다", "가 나\r\n다"));
        }

        [Fact]
        public void SpacesMissingOnBothSidesOfAWordDoNotBothClaimIt()
        {
            // The model's 나 has a space missing on each side; two SubSpace patterns must each hold
            // one of those spaces, and MinIndex above the other's MaxIndex requires disjoint
            // ranges with the later one listed first.
            BasePattern[] p = Patterns("가\r\n 나 \r\n다", "가\r\n나\r\n다");
            Assert.Equal(2, p.Length);
            Assert.All(p, _p => Assert.Equal(PatternType.SubSpace, _p.Type));
            Assert.Equal(new[] { 1, 1 }, p.Select(_p => _p.AddValue.Count(_c => _c == ' ')));
            Assert.True(p[0].MinIndex > p[1].MaxIndex);
        }

        /// <summary>
        /// Row 1 has two model gaps missing in the answer (가나, 다라), so the AddValue spaces sum to
        /// 2; in row 3 only the 다/라 gap differs, so a matching gap is not pulled into any pattern.
        /// </summary>
        [Theory]
        [InlineData("가 나 다 라", "가나 다라", PatternType.SubSpace, 2)]
        [InlineData("가나 다라", "가 나 다 라", PatternType.AddSpace, 2)]
        [InlineData("가 나 다 라", "가 나 다라", PatternType.SubSpace, 1)]
        public void SpacingPatternsHoldOnlyTheGapsThatDiffer(string model, string answer, PatternType type, int spaces)
        {
            BasePattern[] p = Patterns(model, answer);
            Assert.All(p, _p => Assert.Equal(type, _p.Type));
            // ScoreHtml.CheckWords처럼: 띄어쓰기 탈자는 AddValue의, 띄어쓰기 첨자는 RemoveValue의 공백을 셉니다.
            Assert.Equal(spaces, p.Sum(_p => (type == PatternType.SubSpace ? _p.AddValue : _p.RemoveValue).Count(_c => _c == ' ')));
        }

        [Fact]
        public void BaseInputViewMarksTheMistakesInTheAnswerText()
        {
            // ScoreHtml.CheckWords처럼: 답안 단어를 Data에, 패턴마다 항목 하나를 붙입니다.
            string[] src = "가 나 다 라 마 바 사 아".Split(false, Spaces), dest = "가 너 다 마 바사 아 자".Split(false, Spaces);
            // Data holds the answer tokens the view prints; each child carries its pattern in Data
            // and a deduction of -3, and the four mistakes (너, missing 라, missing space, extra 자)
            // give the -12 category score asserted below.
            ResultItem body = new ResultItem("기본 입력", 0) { Data = dest };
            foreach (BasePattern pattern in Patternizer.Patternize(src, dest, Difference.Diff(dest, src, out _)))
                body.AddItem(new ResultItem(pattern.Type.ToString(), ScoreHtml.ChangeStringToSymbol(pattern.AddValue),
                    ScoreHtml.ChangeStringToSymbol(pattern.RemoveValue), -3)).Data = pattern;

            string html = ScoreHtmlView.MakeDocument(new[] { body });

            // The error link shows the answer word with the model word in a span, omissions use ▽
            // for a missing space, and the extra word sits in a subscript span.
            Assert.Contains("<div class=input>\r\n가 <a class=\"error\" href=\"#\">너<span>나</span></a>\r\n 다 "
                + "<span class=omission>라▽</span>마 바<span class=omission>▽</span>사 아<span class=subscript>▽자</span></div>", html);
            Assert.Contains("<div class=categoryScore>-12</div>", html);
            Assert.Contains("<td class=answer>나</td><td class=user>너</td>", html);
        }

        [Fact]
        public void MakeDocumentDrawsLeafAndNestedCategories()
        {
            ResultItem paper = new ResultItem("편집 용지", 0);
            paper.AddItem(new ResultItem("용지 종류", "A4", "B5", -5));
            ResultItem border = new ResultItem("쪽 테두리", 0);
            // AddItem returns the item it added, so the chained call puts the leaf under the new 선
            // node, giving a nested category with a leaf heading.
            border.AddItem(new ResultItem("선", 0)).AddItem(new ResultItem("위쪽", "실선", "점선", -3));
            // The values hold & and <, which the last assertion requires escaped as &amp; and
            // &lt;.
            border.AddItem(new ResultItem("글자", 0)).AddItem(new ResultItem("내용", "R&D", "x<y", -1));

            // 표 has no children, and the document must leave it out.
            string html = ScoreHtmlView.MakeDocument(new[] { paper, border, new ResultItem("표", 0) });

            Assert.Contains("<div class=categoryName>편집 용지</div>\r\n       <div class=categoryScore>-5</div>", html);
            Assert.Contains("<tbody><tr><td class=name>용지 종류</td><td class=answer>A4</td><td class=user>B5</td><td class=score rowspan=1>-5</td></tr>", html);
            Assert.Contains("<div class=leafhead>\r\n       <div class=name>선</div>\r\n       <div class=score>-3</div>", html);
            Assert.DoesNotContain("categoryName>표<", html);
            Assert.Contains("<td class=answer>R&amp;D</td><td class=user>x&lt;y</td>", html);
        }
    }
}
