/*
 * Pins three HwpLib string helpers: separator-keeping Split, SimilarRatio and NormalizeHanjaCode.
 */
using HwpLib;
using Xunit;

namespace Tests
{
    public class ExtensionMethodsTests
    {
        [Fact]
        public void SplitKeepsEachSeparatorAsAToken()
        {
            // With false, separators are tokens too and two adjacent CRLFs stay two tokens; with
            // true they are dropped, the trailing space included.
            Assert.Equal(new[] { "가", " ", "나", "\r\n", "\r\n", "다" }, "가 나\r\n\r\n다".Split(false, " ", "\t", "\r\n", "\n"));
            Assert.Equal(new[] { "가", "나", "다" }, "가 나\r\n다 ".Split(true, " ", "\r\n"));
        }

        [Theory]
        [InlineData("abcd", "abcd", 1.0)]
        [InlineData("abcd", "abce", 0.75)]
        [InlineData("abcd", "ab", 0.5)]
        public void SimilarRatioIsTheShareOfTheFirstStringKept(string src, string dest, double ratio)
        {
            // Compared to three decimals; "ab" keeps two of four characters of "abcd", hence 0.5.
            Assert.Equal(ratio, src.SimilarRatio(dest), 3);
        }

        [Fact]
        public void NormalizeHanjaCodeReplacesCompatibilityIdeographs()
        {
            // Compatibility code points become their unified forms; the space passes through.
            Assert.Equal("金樂 樂龜", "\uF90A\uF914 \uF95C\uF907".NormalizeHanjaCode());
        }
    }
}
