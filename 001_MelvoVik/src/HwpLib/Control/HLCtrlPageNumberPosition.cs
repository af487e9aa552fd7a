/*
 * Reads a page-number control from the record after its first four bytes. It reads a property word
 * and then four UTF-16 characters. The number shape and the position are bit fields of that word,
 * mapped to display names through HLConstant tables.
 */
using System;
using System.Text;
using System.IO;

using HwpLib.HWP;

namespace HwpLib.Control
{
    /// <summary>
    /// 쪽 번호.
    /// </summary>
    public class HLCtrlPageNumberPosition : HLControl
    {
        /// <summary>
        /// The low byte is the number shape. NumberShapeName handles 0x80 and 0x81 separately and
        /// uses any other value as an index into NUMBERING_STYLE.
        /// </summary>
        public UInt32 NumberShape { get { return (m_dwProperty & 0xff); } }

        public string NumberShapeName
        {
            get
            {
                uint type = this.NumberShape;
                if (type == 0x80) return "4가지 문자 반복";
                else if (type == 0x81) return "사용자 지정 문자 반복";
                else return HLConstant.NUMBERING_STYLE[(int)this.NumberShape];
            }
        }

        /// <summary>
        /// Bits 8 to 11 hold the position. A property of 0x0512 gives shape 0x12 and position 5.
        /// </summary>
        public UInt32 Position { get { return ((m_dwProperty >> 8) & 0xf); } }

        public string PositionName { get { return HLConstant.PAGENUMBER_POSITION[(int)Position]; } }

        public Boolean IsAlwaysHyphen { get { return m_chAlwaysHyphen == '-'; } }

        ///////////////////////////////////////////////////////////////////////

        public HLCtrlPageNumberPosition(HLParagraph _para, HwpRecord _record)
            : base(_para, _record)
        {
            MemoryStream ms = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
            BinaryReader br = new BinaryReader(ms, Encoding.Unicode);

            m_dwProperty = br.ReadUInt32();

            m_chUserSymbol = br.ReadChar();
            m_chPrefix = br.ReadChar();
            m_chPostfix = br.ReadChar();
            m_chAlwaysHyphen = br.ReadChar();

            br.Close();
            ms.Close();
        }

        ///////////////////////////////////////////////////////////////////////

        private uint m_dwProperty;
        private char m_chUserSymbol;
        private char m_chPrefix;
        private char m_chPostfix;
        private char m_chAlwaysHyphen;
    }
}
