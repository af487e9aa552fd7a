/*
 * Decodes one binary-data record from DocInfo into a BinaryData entry and registers it with the
 * context. Later readers fetch the entry by position and load its bytes through
 * HwpContext.GetBinaryData. Linked entries carry file paths, while embedded and storage entries
 * carry an ID and an extension.
 */
using System;
using System.IO;
using System.Text;

namespace MelvoVik.HwpLib
{
    public class BinaryData : HwpMeta
    {
        const ushort TYPE_LINK = 0;
        const ushort TYPE_EMBEDING = 1;
        const ushort TYPE_STORAGE = 2;
        const ushort TYPE_CHECK = 3;

        const ushort COMPRESS_DEFAULT = 0;
        const ushort COMPRESS_FORCE = 1 << 4;
        const ushort COMPRESS_NONE = 1 << 5;
        const ushort COMPRESS_CHECK = (1 << 4) + (1 << 5);

        public string Type { get; private set; }
        public string Compress { get; private set; }
        public string AbsolutePath { get; private set; }
        public string RelativePath { get; private set; }
        public string Extension { get; private set; }
        public bool IsEmbeding { get; private set; }

        public static BinaryData Parse(HwpContext context, HwpRecord record)
        {
            using (MemoryStream ms = new MemoryStream(record.Data))
            {
                using (BinaryReader br = new BinaryReader(ms, Encoding.Unicode))
                {
                    BinaryData data = new BinaryData();

                    // Bits 0-1 give the type and bits 4-5 the compression setting, so 0x0011 means
                    // type 1 with compression index 1.
                    ushort property = br.ReadUInt16();
                    data.Type = Constants.BINARY_TYPE[property & 0x3];
                    data.Compress = Constants.BINARY_COMPRESS[(property & (COMPRESS_CHECK)) >> 4];

                    ushort strLen = 0;
                    switch ((property & 0x3))
                    { // 링크, 임베딩, 저장소, 확인불필요 - 3개의 2진 데이터 유형 중 하나
                        case TYPE_LINK:
                            // Each string is a 16-bit character count followed by UTF-16 text, so
                            // it takes strLen × 2 bytes.
                            strLen = br.ReadUInt16();
                            if (strLen > 0)
                            {
                                var buffer = br.ReadBytes(strLen * 2);
                                data.AbsolutePath = Encoding.Unicode.GetString(buffer);
                                data.Extension = Path.GetExtension(data.AbsolutePath);
                            }

                            strLen = br.ReadUInt16();
                            if (strLen > 0)
                            {
                                var buffer = br.ReadBytes(strLen * 2);
                                data.RelativePath = Encoding.Unicode.GetString(buffer);
                                // When both paths are present, the extension comes from the
                                // relative path; Path.GetExtension keeps the leading dot.
                                data.Extension = Path.GetExtension(data.RelativePath);
                            }

                            data.IsEmbeding = false;
                            break;

                        case TYPE_EMBEDING:
                        case TYPE_STORAGE:
                        case TYPE_CHECK:
                            // PushMeta below overwrites ID with the entry's 1-based position in
                            // the BinaryData list.
                            data.ID = br.ReadUInt16();
                            strLen = br.ReadUInt16();
                            if (strLen > 0)
                            {
                                var buffer = br.ReadBytes(strLen * 2);
                                // The extension is taken as stored, without passing through
                                // Path.GetExtension.
                                data.Extension = Encoding.Unicode.GetString(buffer);
                            }

                            data.IsEmbeding = true;
                            break;
                    }

                    return context.PushMeta(data);
                }
            }
        }
    }
}
