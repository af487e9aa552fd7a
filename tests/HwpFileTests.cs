/*
 * Builds a tiny document with HwpWriter, one DocInfo record and a Section0 holding a paragraph
 * header with a child text record. The theory reads it back through HwpFile, compressed and plain,
 * checking the header flag, record IDs, nesting and size. The fact feeds bytes that form no
 * compound file and expects OpenMcdf's format exception.
 */
using System.IO;
using System.Text;
using HwpLib;
using HwpLib.HWP;
using Xunit;

namespace Tests
{
    public class HwpFileTests
    {
        private static HwpWriter Document(bool compressed)
        {
            HwpWriter w = new HwpWriter { Compressed = compressed };
            w.DocInfo.Add((int)TagID.HWPTAG_DOCUMENT_PROPERTIES, 0, new byte[26]);
            // The text record has level 1, so it reads back as a child of the level-0 header;
            // "가나\r" is three UTF-16 code units, the 6 bytes the Size check expects.
            w.Section0.Add((int)TagID.HWPTAG_PARA_HEADER, 0, new byte[22])
                      .Add((int)TagID.HWPTAG_PARA_TEXT, 1, System.Text.Encoding.Unicode.GetBytes("가나\r"));
            return w;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ReadsRecordsOfCompressedAndPlainFiles(bool compressed)
        {
            // ToArray keeps the whole file in memory, so no temporary file is involved.
            HwpFile file = new HwpFile(new MemoryStream(Document(compressed).ToArray()));

            Assert.Equal(compressed, file.Header.IsCompressed);
            Assert.Equal(TagID.HWPTAG_DOCUMENT_PROPERTIES, file.DocInfo.Records[0].ID);
            HwpSection section = file.BodyText.GetSection(0);
            Assert.Equal("Section0", section.Name);
            Assert.Equal(TagID.HWPTAG_PARA_HEADER, section.Paragraphs[0].ID);
            Assert.Equal(TagID.HWPTAG_PARA_TEXT, section.Paragraphs[0].GetChild(0).ID);
            Assert.Equal(6u, section.Paragraphs[0].GetChild(0).Size);
        }

        [Fact]
        public void FileThatIsNoCompoundFileIsRefused()
        {
            // Neither 1024 zero bytes nor a short ASCII text is accepted.
            Assert.Throws<OpenMcdf.CFFileFormatException>(() => new HwpFile(new MemoryStream(new byte[1024])));
            Assert.Throws<OpenMcdf.CFFileFormatException>(() => new HwpFile(new MemoryStream(Encoding.ASCII.GetBytes("hello\n"))));
        }
    }
}
