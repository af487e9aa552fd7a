/*
 * Reads one tagged record from a binary stream and links records into a tree. A parent keeps its
 * children in order, and each child also points to its previous and next sibling. The 32-bit
 * header packs the tag in bits 0-9, the level in bits 10-19 and the size in bits 20-31. A size
 * field of 0xfff means the real size follows as a separate 32-bit value. HwpSection builds the
 * tree from the levels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
    // Hwp 파일 내 바이너리 데이터는 TLV 구조로 되어 있다
    // TAG ID : 10bit
    // LEVEL : 10bit
    // SIZE : 12bit
    public class HwpRecord
    {
        /// <summary>
        /// Example: header 0x01400442 gives tag 0x42, level 1 and size 20.
        /// </summary>
        public TagID ID { get { return (TagID)(m_dwHeader & 0x3ff); } }
        public uint Level { get { return (m_dwHeader >> 10) & 0x3ff; } }
        public uint Size { get { return m_dwSize; } }	// 0xfff 이상이면 BinaryReader.ReadUInt32 로 읽는다
        public byte[] Data { get { return m_pbData; } }

        /// <summary>
        /// Returns a new array on each call, so changing the array does not change the children.
        /// </summary>
        public HwpRecord[] Children { get { return m_lstChild.ToArray(); } }
        public int Count { get { return m_lstChild.Count; } }

        public HwpRecord Prev { get; set; }
        public HwpRecord Next { get; set; }

        protected uint m_dwHeader;
        protected uint m_dwSize;
        protected byte[] m_pbData;
        protected List<HwpRecord> m_lstChild = new List<HwpRecord>();

        public HwpRecord[] GetChildren(int _begin, int _count) { return m_lstChild.GetRange(_begin, _count).ToArray(); }

        /// <summary>
        /// Removes and returns the first child, or returns null when there is none; unlike
        /// RemoveChild, it leaves the Prev and Next links as they are.
        /// </summary>
        public HwpRecord Pop()
        {
            if (m_lstChild.Count == 0)
                return null;

            var tmp = m_lstChild[0];
            m_lstChild.RemoveAt(0);
            return tmp;
        }

        public HwpRecord GetChild(int _index)
        {
            if (_index < 0 || _index >= m_lstChild.Count)
                return null;

            return m_lstChild[_index];
        }

        /// <summary>
        /// Adding the same record instance twice is ignored; otherwise the new record is linked
        /// after the current last child before being appended.
        /// </summary>
        public void AddChild(HwpRecord _record)
        {
            if (m_lstChild.Contains(_record))
                return;

            if (m_lstChild.Count > 0)
            {
                var lastChild = m_lstChild[m_lstChild.Count - 1];
                lastChild.Next = _record;
                _record.Prev = lastChild;
            }
            m_lstChild.Add(_record);
        }

        /// <summary>
        /// Joins the record's neighbours to each other and clears its own links, so the sibling
        /// chain stays unbroken.
        /// </summary>
        public void RemoveChild(HwpRecord _record)
        {
            if (_record.Prev != null)
                _record.Prev.Next = _record.Next;
            if (_record.Next != null)
                _record.Next.Prev = _record.Prev;
            _record.Next = null;
            _record.Prev = null;
            m_lstChild.Remove(_record);
        }

        public void RemoveChild(int _index)
        {
            var record = m_lstChild[_index];
            RemoveChild(record);
        }

        public HwpRecord(Stream _stream)
        {
            ReadFromStream(_stream);
        }

        public HwpRecord(BinaryReader _br)
        {
            ReadFromBinaryReader(_br);
        }

        private void ReadFromStream(Stream _stream)
        {
            var br = new BinaryReader(_stream);

            ReadFromBinaryReader(br);
        }

        private void ReadFromBinaryReader(BinaryReader _br)
        {
            // On a seekable stream, the size check before ReadBytes rejects an oversized length
            // without allocating. The length check afterwards catches short reads on streams that
            // cannot seek. Both throw EndOfStreamException, which HwpSection treats as the end of
            // the data.
            m_dwHeader = _br.ReadUInt32();
            m_dwSize = (m_dwHeader >> 20) & 0xfff;
            if (m_dwSize == 0xfff) m_dwSize = _br.ReadUInt32();
            var stream = _br.BaseStream;
            if (stream.CanSeek && m_dwSize > stream.Length - stream.Position)
                throw new EndOfStreamException();
            m_pbData = _br.ReadBytes((int)m_dwSize);
            if (m_pbData.Length < m_dwSize) throw new EndOfStreamException();
        }

        public override string ToString()
        {
            return string.Format("TAG: {0}, SIZE: {1}, DATA: {2}", ID, Size, BitConverter.ToString(m_pbData));
        }
    }
}
