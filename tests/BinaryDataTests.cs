using System.IO;
using HwpLib;
using HwpLib.HWP;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The binary data job of HLDocument.LoadBinaryData: a HWPTAG_BIN_DATA record read by HLDocInfo,
    /// then its stream fetched from the BinData storage by ID and extension.
    /// </summary>
    public class BinaryDataTests
    {
        private static readonly byte[] Picture = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };

        /// <summary>One embedded picture, the tenth (ID 10), with the "compress" flag (0x0010).</summary>
        private static HwpFile TenthPicture(out BinaryData binData)
        {
            HwpWriter w = new HwpWriter();
            w.DocInfo.Add((int)TagID.HWPTAG_DOCUMENT_PROPERTIES, 0, new byte[26])
                     .Add((int)TagID.HWPTAG_ID_MAPPINGS, 0, HwpWriter.Data(1u, new byte[60]))
                     .Add((int)TagID.HWPTAG_BIN_DATA, 1, HwpWriter.Data((ushort)0x0011, (ushort)10, "png"));
            w.Section0.Add((int)TagID.HWPTAG_PARA_HEADER, 0, new byte[22]);
            w.BinData["BIN000A.png"] = Picture;
            HwpFile file = new HwpFile(new MemoryStream(w.ToArray()));
            binData = new HLDocInfo(file.Header.TotalVersion, file.DocInfo).GetBinaryData(0);
            return file;
        }

        [Fact]
        public void TenthPictureIsFoundUnderItsHexadecimalStreamName()
        {
            HwpFile file = TenthPicture(out BinaryData binData);

            Assert.Equal(Picture, file.GetBinaryData(binData.ID, binData.Extension));
        }

        [Fact]
        public void CompressionFlagIsReadFromBits4And5()
        {
            TenthPicture(out BinaryData binData);

            Assert.Equal("Embeding", binData.Type);
            Assert.Equal("압축", binData.Compress);
        }
    }
}
