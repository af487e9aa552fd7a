/*
 * Parses one binary-data record from an HWP document into a small read-only description. The
 * constructor accepts only a record tagged HWPTAG_BIN_DATA and reads a 16-bit property word whose
 * low two bits pick the layout of the rest. Link entries carry two UTF-16 paths, and the other
 * kinds carry a numeric ID and a file extension. The properties expose these values, turning the
 * type and compression bits into strings through HLConstant lookup tables, and ToString formats
 * them.
 */
using System;
using System.IO;

using HwpLib.HWP;

namespace HwpLib
{
    public class BinaryData
    {
        private const ushort TYPE_LINK = 0x00;
        private const ushort TYPE_EMBEDING = 0x01;
        private const ushort TYPE_STORAGE = 0x02;
        private const ushort TYPE_CHECK = 0x03;

        private const ushort COMPRESS_DEFAULT = 0x0000;
        private const ushort COMPRESS_FORCE = 0x0010;
        private const ushort COMPRESS_NONE = 0x0020;
        private const ushort COMPRESS_CHECK = 0x0030;

        private ushort wProperty;
        private string szLinkAbsPath;
        private string szLinkRelativePath;   // 링크가 상대 경로인 경우
        private ushort wBinaryID;
        private string szExtension;

        #region 프로퍼티
        /// <summary>
        /// The low two bits index the type table, so the index is 0 to 3; for example, wProperty
        /// 0x0021 gives index 1.
        /// </summary>
        public string Type { get { return HLConstant.BINARY_TYPE[wProperty & 0x0003]; } }
        /// <summary>
        /// Bits 4 and 5 are shifted down to give an index of 0 to 3; for example, wProperty 0x0021
        /// gives (0x0020 &gt;&gt; 4) = 2.
        /// </summary>
        public string Compress { get { return HLConstant.BINARY_COMPRESS[(wProperty & 0x0030) >> 4]; } }
        public string AbsolutePath { get { return szLinkAbsPath; } }
        public string RelativePath { get { return szLinkRelativePath; } }
        public ushort ID { get { return wBinaryID; } }
        public string Extension { get { return szExtension; } }
        #endregion

        #region 생성자
        public BinaryData(HwpRecord _record)
        {
            // Rejects any other record kind before reading, so the byte layout below is only
            // applied to binary-data records.
            if (_record.ID != HWP.TagID.HWPTAG_BIN_DATA)
                throw new HLInvalidTagException(HWP.TagID.HWPTAG_BIN_DATA, _record.ID);

            var ms = new MemoryStream(_record.Data);
            var br = new BinaryReader(ms);
            ushort sz = 0;
            // Every field starts empty or zero, so the fields a branch does not read stay non-null
            // for the properties and ToString.
            szLinkAbsPath = string.Empty;
            szLinkRelativePath = string.Empty;
            wBinaryID = 0x0000;
            szExtension = string.Empty;
            wProperty = br.ReadUInt16();
            switch (wProperty & 0x0003)
            {
                case TYPE_LINK:
                    // Each string is preceded by its length in UTF-16 code units, so twice that
                    // many bytes are read; a length of 0 leaves the path empty.
                    sz = br.ReadUInt16();
                    if (sz > 0)
                    {
                        var buf = br.ReadBytes(sz * 2);
                        szLinkAbsPath = System.Text.Encoding.Unicode.GetString(buf);
                    }
                    sz = br.ReadUInt16();
                    if (sz > 0)
                    {
                        var buf = br.ReadBytes(sz * 2);
                        szLinkRelativePath = System.Text.Encoding.Unicode.GetString(buf);
                    }
                    break;
                case TYPE_EMBEDING:
                case TYPE_STORAGE:
                case TYPE_CHECK:
                    // Non-link kinds share one layout: a 16-bit ID, then a length-prefixed UTF-16
                    // extension.
                    wBinaryID = br.ReadUInt16();
                    sz = br.ReadUInt16();
                    if (sz > 0)
                    {
                        var buf = br.ReadBytes(sz * 2);
                        szExtension = System.Text.Encoding.Unicode.GetString(buf);
                    }
                    break;
            }
            br.Close();
            ms.Close();
        }
        #endregion

        #region 개체 메소드
        /// <summary>
        /// Matches the string from the Type lookup; any type string other than these three leaves
        /// msg empty, and an empty string is returned.
        /// </summary>
        public override string ToString()
        {
            string msg = string.Empty;

            switch (Type)
            {
                case "Link":
                    msg = "BinData Type: Link" + "\t" + "Data: { ";
                    // The relative path comes first, and a comma separates it from the absolute
                    // path only when both are present.
                    if (!string.IsNullOrEmpty(szLinkRelativePath))
                        msg += szLinkRelativePath;
                    if (!string.IsNullOrEmpty(szLinkAbsPath))
                        msg += (!string.IsNullOrEmpty(szLinkRelativePath) ? ", " : "") + szLinkAbsPath;
                    msg += " }";
                    break;
                case "Storage":
                    msg = "BinData Type: Storage" + "\t" + "Data: { ID: " + wBinaryID + ",  \"" + szExtension + "\" }";
                    break;
                case "Embeding":
                    msg = "BinData Type: Embeding" + "\t" + "Data: { ID: " + wBinaryID + ", \"" + szExtension + "\" }";
                    break;
            }
            return msg;
        }
        #endregion
    }
}
