/*
 * Builds a minimal HWP file with two para shapes and checks the spacing text that HLDocInfo
 * produces for each one.
 */
using System.IO;
using HwpLib;
using HwpLib.HWP;
using Xunit;

namespace Tests
{
    /// <summary>The "줄 간격" line of the report: ParaShape.LineSpacingText of para shapes read by HLDocInfo.</summary>
    public class ParaShapeTests
    {
        /// <summary>
        /// Returns 42 bytes: property1, five int zeros, the spacing, three ushorts and eight zero
        /// bytes; StyleCheckTests uses it as well.
        /// </summary>
        internal static byte[] ParaShape(uint property1, int lineSpacing)
        {
            return HwpWriter.Data(property1, 0, 0, 0, 0, 0, lineSpacing, (ushort)0, (ushort)0, (ushort)0, new byte[8]);
        }

        [Fact]
        public void LineSpacingTextShowsTheFormattedSpacing()
        {
            HwpWriter w = new HwpWriter();
            // The ID_MAPPINGS data holds 16 counts; all are zero except the 14th, which is 2, the
            // para shape count.
            w.DocInfo.Add((int)TagID.HWPTAG_DOCUMENT_PROPERTIES, 0, new byte[26])
                     .Add((int)TagID.HWPTAG_ID_MAPPINGS, 0, HwpWriter.Data(new byte[52], 2u, new byte[8]))
                     .Add((int)TagID.HWPTAG_PARA_SHAPE, 1, ParaShape(0u, 160))
                     .Add((int)TagID.HWPTAG_PARA_SHAPE, 1, ParaShape(1u, 1600));
            w.Section0.Add((int)TagID.HWPTAG_PARA_HEADER, 0, new byte[22]);
            HwpFile file = new HwpFile(new MemoryStream(w.ToArray()));
            HLDocInfo info = new HLDocInfo(file.Header.TotalVersion, file.DocInfo);

            // Property 0 with 160 gives percent spacing, while bit 0 set with 1600 reads as
            // hundredths of a point, which gives 16 pt.
            Assert.Equal("글자에 따라: 160%", info.GetParaShape(0).LineSpacingText);
            Assert.Equal("고정 값: 16 pt", info.GetParaShape(1).LineSpacingText);
        }
    }
}
