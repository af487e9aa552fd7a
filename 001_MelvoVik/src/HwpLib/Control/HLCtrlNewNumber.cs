/*
 * Reads a new-number control, which is a 32-bit property and a 16-bit number. It decodes the
 * property into a numbering kind and a number shape, each with a display string.
 */
using System;
using System.IO;

using HwpLib.HWP;

namespace HwpLib.Control
{
    public class HLCtrlNewNumber : HLControl
    {
        #region 속성

        private UInt32 m_dwProperty;
        private UInt16 m_wNumber;

        /// <summary>
        /// Bits 0–3 give the kind and bits 4–11 the shape. For example, a property of 0x813 yields
        /// kind 3 and shape 0x81.
        /// </summary>
        public UInt32 NumberType { get { return m_dwProperty & 0xF; } }
        public UInt32 NumberShape { get { return ( m_dwProperty >> 4 ) & 0xFF; } }
        public string NumberShapeString
        {
            get
            {
                UInt32 num = NumberShape;
                // Shapes 0x80 and 0x81 are answered before the table lookup, so only other values
                // index NUMBERING_STYLE.
                if ( num == 0x80 )
                    return "4가지 문자 반복";
                else if ( num == 0x81 )
                    return "사용자 지정 문자 반복";
                else
                    return HLConstant.NUMBERING_STYLE [NumberShape];
            }
        }
        public UInt16 Number { get { return m_wNumber; } }
        public string NumberString { get { return HLConstant.NEW_NUMBERING_TYPE [NumberType]; } }

        #endregion

        /// <summary>
        /// 새 번호 지정 컨트롤을 생성합니다.
        /// </summary>
        /// <param name="_para">속한 문단입니다.</param>
        /// <param name="_record">레코드에서 데이터를 읽어옵니다.</param>
        public HLCtrlNewNumber( HLParagraph _para, HwpRecord _record )
            : base( _para, _record )
        {
            // Parsing starts four bytes into the data; those bytes are not read here.
            MemoryStream stream = new MemoryStream( _record.Data, 4, _record.Data.Length - 4 );
            BinaryReader reader = new BinaryReader( stream, System.Text.Encoding.Unicode );

            m_dwProperty = reader.ReadUInt32();
            m_wNumber = reader.ReadUInt16();

            reader.Close();
            stream.Close();
        }
    }
}
