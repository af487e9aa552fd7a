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
        /// <summary>Writes DocInfo in the layout of ID_MAPPINGS (see MappedDocInfo), which MelvoVik.HWP reads.</summary>
        public bool IdMappings;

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

            /// <summary>
            /// Adds a paragraph: PARA_HEADER, PARA_TEXT (text and the paragraph end) and PARA_CHAR_SHAPE
            /// from (start, char shape ID) pairs, by default all of it in char shape 0. division: 0x01
            /// new section, 0x04 new page. Controls of the text follow as CTRL_HEADERs at level + 1.
            /// </summary>
            public Records Paragraph(int level, ushort paraShape, byte style, byte division, string text, params uint[] runs)
            {
                if (runs.Length == 0)
                    runs = new uint[] { 0, 0 };
                text += "\r";
                Add(Tag.PARA_HEADER, level, Data((uint)text.Length, 0u, paraShape, style, division, (ushort)(runs.Length / 2), (ushort)0, (ushort)0));
                Add(Tag.PARA_TEXT, level + 1, Encoding.Unicode.GetBytes(text));
                MemoryStream m = new MemoryStream();
                foreach (uint run in runs)
                    m.Write(System.BitConverter.GetBytes(run), 0, 4);
                return Add(Tag.PARA_CHAR_SHAPE, level + 1, m.ToArray());
            }

            /// <summary>A section definition (secd) with its six child records: A4 page, 30 mm margins.</summary>
            public Records SectionDefine(int level)
            {
                Add(Tag.CTRL_HEADER, level, Data(Id("secd"), new byte[26]));
                Add(Tag.PAGE_DEF, level + 1, Data(59528u, 84188u, 8504u, 8504u, 5668u, 4252u, 4252u, 4252u, 0u, 0u));
                Add(Tag.FOOTNOTE_SHAPE, level + 1, new byte[28]);
                Add(Tag.FOOTNOTE_SHAPE, level + 1, new byte[28]);
                for (int i = 0; i < 3; i++)
                    Add(Tag.PAGE_BORDER_FILL, level + 1, new byte[14]);
                return this;
            }

            /// <summary>
            /// The common object header (CTRL_HEADER) of a table, a drawing or an equation:
            /// control ID, property, offsets, size in HWPUNIT, z-order, margins, instance ID and an
            /// empty comment.
            /// </summary>
            public Records Object(int level, string id, uint width, uint height, uint property = 0)
            {
                return Add(Tag.CTRL_HEADER, level, Data(Id(id), property, 0, 0, width, height, 0, new byte[8], 0u, (ushort)0));
            }

            /// <summary>
            /// A table (tbl) whose cells hold the given texts row by row, each one paragraph in para
            /// shape 0 and char shape 0, with the cell's border fill ID (1-based) from borderFills.
            /// </summary>
            public Records Table(int level, string[][] cells, ushort[][] borderFills)
            {
                Object(level, "tbl ", 20000, 5000);
                MemoryStream rows = new MemoryStream();
                foreach (string[] row in cells)
                    rows.Write(System.BitConverter.GetBytes((ushort)1000), 0, 2);
                Add(Tag.TABLE, level + 1, Data(0u, (ushort)cells.Length, (ushort)cells[0].Length, (ushort)0, new byte[8], rows.ToArray(), (ushort)1));
                for (int r = 0; r < cells.Length; r++)
                {
                    for (int c = 0; c < cells[r].Length; c++)
                    {
                        Add(Tag.LIST_HEADER, level + 1, Data((ushort)1, 0u, (ushort)0, (ushort)c, (ushort)r, (ushort)1, (ushort)1, 5000u, 1000u, new byte[8], borderFills[r][c]));
                        Paragraph(level + 1, 0, 0, 0, cells[r][c]);
                    }
                }
                return this;
            }

            /// <summary>
            /// A drawing object (gso) of the given kind ("$rec", "$ole", "$pic", "$tat", ...): the
            /// object header and its SHAPE_COMPONENT (no rotation or scaling), which for kinds with
            /// lines and fills ends with lineFill; controlData is the object's parameter set, if any.
            /// The kind's own records follow at level + 2.
            /// </summary>
            public Records Shape(int level, string kind, uint width, uint height, byte[] lineFill = null, byte[] controlData = null)
            {
                Object(level, "gso ", width, height);
                if (controlData != null)
                    Add(Tag.CTRL_DATA, level + 1, controlData);
                return Add(Tag.SHAPE_COMPONENT, level + 1, Data(Id(kind), Id(kind), 0, 0, (ushort)0, (ushort)1, (int)width, (int)height, width, height,
                    0u, (ushort)0, 0, 0, (ushort)0, 1.0, 0.0, 0.0, 1.0, 0.0, 0.0, lineFill ?? new byte[0]));
            }
            /// <summary>
            /// A paragraph list (LIST_HEADER of a text box, a note, ...) holding one paragraph in para
            /// shape 0 and char shape 0.
            /// </summary>
            public Records ParagraphList(int level, string text)
            {
                Add(Tag.LIST_HEADER, level, Data((ushort)1, 0u, new byte[8], 0u));
                return Paragraph(level, 0, 0, 0, text);
            }
        }

        /// <summary>Record tags of the HWP 5.0 format that the helpers write.</summary>
        public static class Tag
        {
            public const int FACE_NAME = 0x13, BORDER_FILL = 0x14, CHAR_SHAPE = 0x15, PARA_SHAPE = 0x19, STYLE = 0x1A;
            public const int PARA_HEADER = 0x42, PARA_TEXT = 0x43, PARA_CHAR_SHAPE = 0x44, CTRL_HEADER = 0x47, LIST_HEADER = 0x48;
            public const int PAGE_DEF = 0x49, FOOTNOTE_SHAPE = 0x4A, PAGE_BORDER_FILL = 0x4B, SHAPE_COMPONENT = 0x4C, TABLE = 0x4D;
            public const int SHAPE_COMPONENT_RECTANGLE = 0x4F, SHAPE_COMPONENT_OLE = 0x54, SHAPE_COMPONENT_PICTURE = 0x55;
            public const int CTRL_DATA = 0x57, EQEDIT = 0x58, SHAPE_COMPONENT_TEXTART = 0x5A, BIN_DATA = 0x12;
            public const int DOCUMENT_PROPERTIES = 0x10, ID_MAPPINGS = 0x11, TAB_DEF = 0x16, NUMBERING = 0x17, BULLET = 0x18;
        }

        /// <summary>A control's four-letter ID as records hold it ("secd": 's' in the high byte).</summary>
        public static uint Id(string id)
        {
            return (uint)(id[0] << 24 | id[1] << 16 | id[2] << 8 | id[3]);
        }

        /// <summary>The eight WCHARs that stand for an extended control in paragraph text.</summary>
        public static string Control(int code, string id)
        {
            uint v = Id(id);
            return new string(new[] { (char)code, (char)(v & 0xFFFF), (char)(v >> 16), '\0', '\0', '\0', '\0', (char)code });
        }

        /// <summary>A binary data item: type 0 link, 1 embedded, 2 storage; stored as BIN000n.ext.</summary>
        public HwpWriter BinaryItem(ushort type, ushort id, string ext)
        {
            DocInfo.Add(Tag.BIN_DATA, 0, Data(type, id, ext));
            return this;
        }

        public HwpWriter FaceName(string face)
        {
            DocInfo.Add(Tag.FACE_NAME, 0, Data((byte)0, face));
            return this;
        }

        /// <summary>A char shape whose seven language slots use face; size in 1/100 pt.</summary>
        public HwpWriter CharShape(ushort face, int size = 1000, uint property = 0, uint color = 0)
        {
            DocInfo.Add(Tag.CHAR_SHAPE, 0, Data(new byte[] { (byte)face, 0, (byte)face, 0, (byte)face, 0, (byte)face, 0, (byte)face, 0, (byte)face, 0, (byte)face, 0 },
                new byte[] { 100, 100, 100, 100, 100, 100, 100 }, new byte[7], new byte[] { 100, 100, 100, 100, 100, 100, 100 }, new byte[7],
                size, property, (ushort)0, color, 0u, 0xFFFFFFFFu, 0u, (ushort)0, 0u));
            return this;
        }

        /// <summary>A para shape: property 1 (bits 2-4 align, 23-24 head type, 25-27 level), line spacing in %.</summary>
        public HwpWriter ParaShape(uint property1 = 0, int lineSpacing = 160, ushort numbering = 0)
        {
            DocInfo.Add(Tag.PARA_SHAPE, 0, Data(property1, 0, 0, 0, 0, 0, lineSpacing, (ushort)0, numbering, (ushort)0, new byte[8], 0u, 0u, 0));
            return this;
        }

        public HwpWriter Style(string name, ushort paraShape, ushort charShape)
        {
            DocInfo.Add(Tag.STYLE, 0, Data(name, "", (byte)0, (byte)0, (short)0, paraShape, charShape));
            return this;
        }

        /// <summary>Solid 0.1 mm borders; a colour fill when fill is given.</summary>
        public HwpWriter BorderFill(uint? fill = null)
        {
            byte[] line = { 1, 0, 0, 0, 0, 0 };
            DocInfo.Add(Tag.BORDER_FILL, 0, Data((ushort)0, line, line, line, line, new byte[6],
                fill == null ? Data(0u) : Data(1u, fill.Value, 0u, -1)));
            return this;
        }

        /// <summary>A tab definition without tabs.</summary>
        public HwpWriter TabDef()
        {
            DocInfo.Add(Tag.TAB_DEF, 0, Data(0u, 0));
            return this;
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
                    case double d: w.Write(d); break;
                    case char ch: w.Write((ushort)ch); break;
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
                Write(root, "DocInfo", IdMappings ? MappedDocInfo() : DocInfo.ToArray(), Compressed);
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

        /// <summary>
        /// DocInfo as a word processor writes it: DOCUMENT_PROPERTIES, ID_MAPPINGS with the count of
        /// each kind, then the DocInfo records one level below in the order of those counts (binary
        /// data, face names once for each of the seven language groups, border fills, char shapes,
        /// tab defs, numberings, bullets, para shapes, styles).
        /// </summary>
        private byte[] MappedDocInfo()
        {
            int[] slots = { Tag.BIN_DATA, Tag.FACE_NAME, Tag.FACE_NAME, Tag.FACE_NAME, Tag.FACE_NAME, Tag.FACE_NAME, Tag.FACE_NAME, Tag.FACE_NAME,
                Tag.BORDER_FILL, Tag.CHAR_SHAPE, Tag.TAB_DEF, Tag.NUMBERING, Tag.BULLET, Tag.PARA_SHAPE, Tag.STYLE };
            List<KeyValuePair<int, byte[]>> records = new List<KeyValuePair<int, byte[]>>();
            BinaryReader r = new BinaryReader(new MemoryStream(DocInfo.ToArray()));
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                uint header = r.ReadUInt32();
                uint size = header >> 20 == 0xFFF ? r.ReadUInt32() : header >> 20;
                records.Add(new KeyValuePair<int, byte[]>((int)(header & 0x3FF), r.ReadBytes((int)size)));
            }
            Records items = new Records();
            MemoryStream counts = new MemoryStream();
            for (int i = 0; i < 18; i++)
            {
                int n = 0;
                foreach (KeyValuePair<int, byte[]> record in records)
                    if (i < slots.Length && record.Key == slots[i] && ++n > 0)
                        items.Add(record.Key, 1, record.Value);
                counts.Write(System.BitConverter.GetBytes(n), 0, 4);
            }
            Records head = new Records().Add(Tag.DOCUMENT_PROPERTIES, 0, Data((ushort)1, (ushort)1, (ushort)1, (ushort)1, (ushort)1, (ushort)1, (ushort)1, 0u, 0u, 0u))
                .Add(Tag.ID_MAPPINGS, 0, counts.ToArray());
            return Data(head.ToArray(), items.ToArray());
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
