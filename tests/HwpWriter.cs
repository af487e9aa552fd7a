using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using OpenMcdf;

namespace Tests
{
    /// <summary>
    /// Writes small HWP 5.0 documents (OLE compound files) for the tests: FileHeader, DocInfo,
    /// BodyText/Section0..n and BinData streams, each a run of records.
    /// </summary>
    public class HwpWriter
    {
        public bool Compressed = true;
        public uint Version = 0x05000300;
        public readonly Records DocInfo = new Records();
        public readonly List<Records> Sections = new List<Records> { new Records() };
        public readonly Dictionary<string, byte[]> BinData = new Dictionary<string, byte[]>();

        public Records Section0 { get { return Sections[0]; } }

        public class Records
        {
            private readonly MemoryStream m_data = new MemoryStream();

            /// <summary>Adds one record: tag 10 bits, level 10 bits, size 12 bits (0xFFF: a 32-bit size follows).</summary>
            public Records Add(int tag, int level, byte[] data)
            {
                BinaryWriter w = new BinaryWriter(m_data);
                uint size = (uint)data.Length;
                w.Write((uint)tag | ((uint)level << 10) | ((size >= 0xFFF ? 0xFFFu : size) << 20));
                if (size >= 0xFFF)
                    w.Write(size);
                w.Write(data);
                return this;
            }

            public byte[] ToArray() { return m_data.ToArray(); }
        }

        /// <summary>Joins little-endian values into record data: byte, ushort, short, uint, int, string (WCHAR length + UTF-16), byte[].</summary>
        public static byte[] Data(params object[] values)
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            foreach (object v in values)
            {
                switch (v)
                {
                    case byte b: w.Write(b); break;
                    case ushort us: w.Write(us); break;
                    case short s: w.Write(s); break;
                    case uint u: w.Write(u); break;
                    case int i: w.Write(i); break;
                    case string str: w.Write((ushort)str.Length); w.Write(Encoding.Unicode.GetBytes(str)); break;
                    case byte[] bytes: w.Write(bytes); break;
                    default: throw new System.ArgumentException(v.GetType().Name);
                }
            }
            return m.ToArray();
        }

        public byte[] ToArray()
        {
            MemoryStream output = new MemoryStream();
            using (RootStorage root = RootStorage.Create(output, OpenMcdf.Version.V3, StorageModeFlags.LeaveOpen))
            {
                byte[] header = new byte[256];
                Encoding.ASCII.GetBytes("HWP Document File").CopyTo(header, 0);
                BitConverter(Version).CopyTo(header, 32);
                BitConverter(Compressed ? 1u : 0u).CopyTo(header, 36);
                Write(root, "FileHeader", header, false);
                Write(root, "DocInfo", DocInfo.ToArray(), Compressed);
                Storage body = root.CreateStorage("BodyText");
                for (int i = 0; i < Sections.Count; i++)
                    Write(body, "Section" + i, Sections[i].ToArray(), Compressed);
                if (BinData.Count > 0)
                {
                    Storage bin = root.CreateStorage("BinData");
                    foreach (KeyValuePair<string, byte[]> item in BinData)
                        Write(bin, item.Key, item.Value, Compressed);
                }
            }
            return output.ToArray();
        }

        public string Save(string path)
        {
            File.WriteAllBytes(path, ToArray());
            return path;
        }

        private static byte[] BitConverter(uint value) { return System.BitConverter.GetBytes(value); }

        private static void Write(Storage storage, string name, byte[] data, bool compressed)
        {
            if (compressed)
            {
                MemoryStream deflated = new MemoryStream();
                using (DeflateStream deflate = new DeflateStream(deflated, CompressionMode.Compress, true))
                    deflate.Write(data, 0, data.Length);
                data = deflated.ToArray();
            }
            using (CfbStream stream = storage.CreateStream(name))
                stream.Write(data, 0, data.Length);
        }
    }
}
