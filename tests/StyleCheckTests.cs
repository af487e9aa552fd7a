using System.IO;
using HwpLib;
using HwpLib.HWP;
using Xunit;

namespace Tests
{
    /// <summary>The "스타일" check of the report: ScoreHtmlParagraphs.CheckStyle on styles read by HLDocInfo.</summary>
    public class StyleCheckTests
    {
        /// <summary>A 74-byte char shape: face 0 in every language slot, the given width, 10 pt, the given property.</summary>
        private static byte[] CharShape(byte width, uint property)
        {
            return HwpWriter.Data(new byte[14], new byte[] { width, width, width, width, width, width, width }, new byte[7],
                new byte[] { 100, 100, 100, 100, 100, 100, 100 }, new byte[7], 1000, property, new byte[2], new byte[16], (ushort)0, 0u);
        }

        private static HLDocInfo DocInfo()
        {
            HwpWriter w = new HwpWriter();
            w.DocInfo.Add((int)TagID.HWPTAG_DOCUMENT_PROPERTIES, 0, new byte[26])
                     .Add((int)TagID.HWPTAG_ID_MAPPINGS, 0, HwpWriter.Data(0u, 1u, 1u, 1u, 1u, 1u, 1u, 1u, 0u, 3u, 0u, 0u, 0u, 1u, 3u, 0u));
            for (int i = 0; i < 7; i++)
                w.DocInfo.Add((int)TagID.HWPTAG_FACE_NAME, 1, HwpWriter.Data((byte)0, "바탕"));
            w.DocInfo.Add((int)TagID.HWPTAG_CHAR_SHAPE, 1, CharShape(100, 0u))
                     .Add((int)TagID.HWPTAG_CHAR_SHAPE, 1, CharShape(90, 0u))
                     .Add((int)TagID.HWPTAG_CHAR_SHAPE, 1, CharShape(100, 2u))
                     .Add((int)TagID.HWPTAG_PARA_SHAPE, 1, ParaShapeTests.ParaShape(0u, 160));
            for (ushort i = 0; i < 3; i++)
                w.DocInfo.Add((int)TagID.HWPTAG_STYLE, 1, HwpWriter.Data("제목", "", (byte)0, (byte)0, (short)0, (ushort)0, i));
            w.Section0.Add((int)TagID.HWPTAG_PARA_HEADER, 0, new byte[22]);
            HwpFile file = new HwpFile(new MemoryStream(w.ToArray()));
            return new HLDocInfo(file.Header.TotalVersion, file.DocInfo);
        }

        [Fact]
        public void CheckStyleTakesTheHeaderCharPropertiesAndCountsFindingsUnderAnExistingName()
        {
            HLDocInfo info = DocInfo();

            // Width is no header property: a style that differs only there passes.
            ResultItem style = new ResultItem(ScoreHtmlParagraphs.ITEM_STYLE, 0);
            Assert.True(ScoreHtmlParagraphs.CheckStyle(style, info.GetStyle(0), info.GetStyle(1)));
            Assert.True(style.IsLeaf);

            // Bold is. The difference fails the style also when its name child holds a name penalty.
            style = new ResultItem(ScoreHtmlParagraphs.ITEM_STYLE, 0);
            ScoreHtmlParagraphs.GetChildResultItem(style, "제목").AddItem(new ResultItem("스타일 이름", "제목", "개요", -3));
            Assert.False(ScoreHtmlParagraphs.CheckStyle(style, info.GetStyle(0), info.GetStyle(2)));
            Assert.Equal(-6, style.Score);
        }
    }
}
