/*
 * Holds the column layout of a section: a packed 16-bit property word, per-column spaces and
 * widths, and the shape, width and color of the separator line. One constructor builds a
 * single-column default without a record. The other reads the same fields from a record's data,
 * starting after its first four bytes. The getters decode the property word on each call and turn
 * raw bytes into display strings through HLConstant tables.
 */
using System;
using System.IO;

using HwpLib.HWP;

namespace HwpLib.Control
{
    public class HLCtrlColumnDefine : HLControl
    {
        #region 속성

        /// <summary>
        /// Packed flags: bits 0–1 column type, bits 2–9 column count, bits 10–11 direction, bit 12
        /// set when all columns share one width. For example 0x100C decodes to type 0, 3 columns,
        /// direction 0 and equal widths.
        /// </summary>
        private UInt16 m_wProperty;
        private UInt16 m_wCommonSpace;
        private UInt16 [] m_lstColumnSpace;
        private UInt16 [] m_lstColumnWidth;
        private UInt16 m_wPropertySub;
        private byte m_bLineShape;
        private byte m_bLineWidth;
        private UInt32 m_dwLineColor;

        public UInt16 CommonColumnSpace { get { return m_wCommonSpace; } }
        public UInt16 [] ColumnSpace { get { return m_lstColumnSpace; } }
        public UInt16 [] ColumnWidth { get { return m_lstColumnWidth; } }
        public string LineShape { get { return HLConstant.COMMON_LINE_SHAPE [m_bLineShape]; } }
        public byte LineShapeValue { get { return m_bLineShape; } }
        public string LineWidth { get { return HLConstant.COMMON_LINE_WIDTH [m_bLineWidth]; } }
        public byte LineWidthValue { get { return m_bLineWidth; } }
        public UInt32 LineColor { get { return m_dwLineColor; } }
        public string ColumnType { get { return HLConstant.COLUMN_TYPE[( m_wProperty & 0x0003 )]; } }
        public int ColumnCount { get { return ( ( m_wProperty & 0x03FC ) >> 2 ); } }
        public string ColumnDirection { get { return HLConstant.COLUMN_DIRECTION[ ( m_wProperty & 0x0C00 ) >> 10 ]; } }
        public bool IsColumnWidthEqual { get { return ( m_wProperty & 0x1000 ) == 0x1000; } }

        #endregion

        #region 생성자

        /// <summary>
        /// 단 설정을 생성합니다.
        /// </summary>
        /// <param name="_para">속해있는 문단입니다.</param>
        public HLCtrlColumnDefine( HLParagraph _para )
            : base( _para, "cold" )
        {
            UInt16 _type = ( UInt16 ) 0;		// 일반
            UInt16 _count = ( UInt16 ) 1;				// 1단

            UInt16 _direction = ( UInt16 ) 0;	// 왼쪽에서 오른쪽
            // With count 1 shifted into bits 2–9 and the equal-width bit set, the word comes to
            // 0x1004.
            m_wProperty = ( UInt16 ) ( _type | ( _count << 2 ) | ( _direction << 10 ) | ( ( UInt16 ) 0x1000 ) );	// 단 너비 동일

            m_lstColumnWidth = new UInt16 [1];
            m_lstColumnWidth [0] = 0;
            m_lstColumnSpace = new UInt16 [1];
            m_lstColumnSpace [0] = 0;

            m_wCommonSpace = 0;

            m_wPropertySub = 0;

            m_bLineShape = 0;
            m_bLineWidth = 0;

            m_dwLineColor = 0;
        }

        /// <summary>
        /// 단 설정을 생성합니다.
        /// </summary>
        /// <param name="_para">속해있는 문단입니다.</param>
        /// <param name="_record">사용할 코드입니다.</param>
        public HLCtrlColumnDefine( HLParagraph _para, HwpRecord _record )
            : base( _para, _record )
        {
            // Reading starts after the first four bytes of the record data, which this class does
            // not read itself.
            MemoryStream stream = new MemoryStream( _record.Data, 4, _record.Data.Length - 4 );
            BinaryReader reader = new BinaryReader( stream );
            m_wProperty = reader.ReadUInt16();
            // The count field is 8 bits wide, so it fits a byte, and both arrays get one slot per
            // column; a count of 0 gives empty arrays and the loops below do not run.
            byte cnt = ( byte ) ( ( m_wProperty & 0x03fc ) >> 2 );
            m_lstColumnWidth = new UInt16 [cnt];
            m_lstColumnSpace = new UInt16 [cnt];
            m_wCommonSpace = reader.ReadUInt16();

            if ( !( ( m_wProperty & 0x1000 ) == 0x1000 ) )
            {
                // Spaces and widths are interleaved in the data, space first, for every column but
                // the last. Each raw value is multiplied by 1.4709838585703305 and floored, so a
                // stored 100 becomes 147. With 3 columns this reads space0, width0, space1, width1
                // and then the last width below; the last space slot stays 0.
                for ( int i = 0; i < ( cnt - 1 ); i++ )
                {
                    m_lstColumnSpace [i] = ( UInt16 ) ( Math.Floor( reader.ReadUInt16() * 1.4709838585703305 ) );
                    m_lstColumnWidth [i] = ( UInt16 ) ( Math.Floor( reader.ReadUInt16() * 1.4709838585703305 ) );
                }

                if ( cnt > 0 )
                    m_lstColumnWidth [( cnt - 1 )] = ( UInt16 ) ( Math.Floor( reader.ReadUInt16() * 1.4709838585703305 ) );
            }
            else
            {
                // With equal widths only the gaps are filled from the common space, which is
                // copied without scaling; the width array keeps its zeros.
                for ( int i = 0; i < ( cnt - 1 ); i++ )
                    m_lstColumnSpace [i] = m_wCommonSpace;
            }

            // These fields follow the column lists, so where they sit in the data depends on how
            // many entries were read above.
            m_wPropertySub = reader.ReadUInt16();
            m_bLineShape = reader.ReadByte();
            m_bLineWidth = reader.ReadByte();
            m_dwLineColor = reader.ReadUInt32();

            reader.Close();
            stream.Close();
        }

        #endregion

        public override string ToString()
        {
            return "[단 정의]";
        }
    }
}
