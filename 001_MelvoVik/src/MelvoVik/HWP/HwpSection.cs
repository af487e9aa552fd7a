/*
 * Turns a section's raw record bytes into a list of paragraph trees. Records are read one after
 * another until the data runs out. A stack holds the chain of open ancestors, and each record's
 * level decides which of them becomes its parent. Top-level records must be paragraph headers.
 */
using System.Collections.Generic;
using System.IO;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
    // 문서 데이터는 모두 압축이 적용되어 있음(레코드를 조합해서 구현)
    internal class HwpSection
    {
        protected List<HwpRecord> m_lstParagraph = new List<HwpRecord>();
        public string Name { get { return m_szName; } set { m_szName = value; } }

        protected string m_szName;

        public HwpRecord[] Paragraphs { get { return m_lstParagraph.ToArray(); } }

        public HwpSection(byte[] _pbData)
        {
            var ms = new MemoryStream(_pbData);
            var br = new BinaryReader(ms);
            ReadFromBinaryReader(br);
            br.Close();
            ms.Close();
        }

        private void ReadFromBinaryReader(BinaryReader _br)
        {
            var recordStack = new Stack<HwpRecord>();

            try
            {
                while (true)
                {
                    var record = new HwpRecord(_br);
                    // Pops every open record at the same or a deeper level. Example: levels
                    // 0,1,2,1,0 for records A to E make B a child of A, C a child of B, D a second
                    // child of A, and E a new paragraph.
                    while (recordStack.Count > 0 && recordStack.Peek().Level >= record.Level)
                        recordStack.Pop();
                    if (recordStack.Count == 0)
                    {
                        // With the stack empty the record starts a new paragraph, so any other tag
                        // here stops parsing.
                        if (record.ID != TagID.HWPTAG_PARA_HEADER)
                            throw new HWPInvalidTagException(TagID.HWPTAG_PARA_HEADER, record.ID);
                        // LEVEL 0의 레코드는 HWPTAG_PARA_HEADER
                        m_lstParagraph.Add(record);
                        recordStack.Push(record);
                    }
                    else
                    {
                        var record0 = recordStack.Peek();
                        record0.AddChild(record);
                        recordStack.Push(record);
                    }
                }
            }
            catch (HWPException _hwpex)
            {
                // A format error is logged and parsing stops, keeping the paragraphs read so far;
                // reaching the end of the data ends the loop normally.
                HLLog.Log(_hwpex.Message);
            }
            catch (EndOfStreamException)
            {
            }
        }
    }
}
