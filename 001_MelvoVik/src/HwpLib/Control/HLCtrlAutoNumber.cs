/*
 * Parses an automatic numbering control from its header record. After the four-byte control ID, it
 * reads a property word, the current number and three UTF-16 characters: the user symbol, the
 * prefix and the postfix. The properties split the property word into bit fields, and ControlText
 * passes the shape, number and characters to HLConstant to build the displayed number text.
 */
using System.IO;
using System.Text;
using HwpLib.HWP;

namespace HwpLib.Control
{
    public class HLCtrlAutoNumber : HLControl
    {
        #region Members
        private uint m_dwProperty;
        private ushort m_wNumber;
        private char m_chUser;
        private char m_chPrefix;
        private char m_chPostfix;
        #endregion

        #region Properties
        /// <summary>
        /// Bits 0-3 give the type, bits 4-11 the shape and bit 12 the superscript flag. For
        /// example, property 0x1023 gives type 3, shape 2 and superscript true.
        /// </summary>
        public uint NumberType
        {
            get { return m_dwProperty & 0x0F; }
        }
        public uint NumberShape
        {
            get { return (m_dwProperty >> 4) & 0xFF; }
        }
        public bool IsFootnoteSuperscript
        {
            get { return ((m_dwProperty >> 12) & 0x01) == 1; }
        }
        public string NumberShapeString
        {
            get
            {
                uint i = NumberShape;
                // Shapes 0x80 and 0x81 are named here directly; any other shape value indexes
                // NUMBERING_STYLE.
                if (i == 0x80) return "4가지 문자 반복";
                else if (i == 0x81) return "사용자 지정 문자 반복";
                else return HLConstant.NUMBERING_STYLE[NumberShape];
            }
        }
        public ushort Number
        {
            get { return m_wNumber; }
        }
        public char UserSymbol
        {
            get { return m_chUser; }
        }
        public char Prefix
        {
            get { return m_chPrefix; }
        }
        public char Postfix
        {
            get { return m_chPostfix; }
        }
        #endregion

        #region Constructor
        public HLCtrlAutoNumber(HLParagraph _para, HwpRecord _record)
            : base(_para, _record)
        {
            // Offset 4 skips the control ID, which the base constructor has already read.
            MemoryStream stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
            BinaryReader reader = new BinaryReader(stream, Encoding.Unicode);

            m_dwProperty = reader.ReadUInt32();
            m_wNumber = reader.ReadUInt16();
            m_chUser = reader.ReadChar();
            m_chPrefix = reader.ReadChar();
            m_chPostfix = reader.ReadChar();

            reader.Close();
            stream.Close();
        }
        #endregion

        #region Methods
        public override string ControlText()
        {
            return HLConstant.GET_NUMERING_SYMBOL((byte)NumberShape, 
                Number, UserSymbol, Prefix, Postfix);
        }
        #endregion
    }
}
