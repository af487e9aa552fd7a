/*
 * Reads a footnote or endnote control: its number, a user symbol, an optional prefix and postfix,
 * a numbering style and, when the record has children, the note's own paragraphs. NoteNumbering
 * joins prefix, symbol and postfix into the label that ToString prints, tagged as a footnote or an
 * endnote by the control ID.
 */
using System;
using System.IO;

using HwpLib.HWP;

namespace HwpLib.Control
{
    public class HLCtrlNote : HLControl
    {
        #region 속성

        private UInt16 m_wNumber;
        private Char m_chUserSymbol;
        private Char m_chPrefix;
        private Char m_chPostfix;
        private Byte m_bNumberingStyle;
        private String m_szPosition;

        private HLListHeader m_refContainer;

        /// <summary>
        /// A NUL prefix or postfix is left out; otherwise each one wraps whatever
        /// GET_NUMERING_SYMBOL returns for the style, number and user symbol.
        /// </summary>
        public string NoteNumbering
        {
            get
            {
                string strResult = string.Empty;
                if ( m_chPrefix != '\0' )
                    strResult += m_chPrefix.ToString();

                strResult += HLConstant.GET_NUMERING_SYMBOL( m_bNumberingStyle, m_wNumber, m_chUserSymbol );

                if ( m_chPostfix != '\0' )
                    strResult += m_chPostfix.ToString();

                return strResult;
            }

        }

        public String Position { get { return m_szPosition; } internal set { m_szPosition = value; } }
        public HLListHeader Container { get { return m_refContainer; } }

        #endregion

        public HLCtrlNote( HLParagraph _para, HwpRecord _record )
            : base( _para, _record )
        {
            MemoryStream stream = new MemoryStream( _record.Data, 4, _record.Data.Length - 4 );
            BinaryReader reader = new BinaryReader( stream, System.Text.Encoding.Unicode );

            m_wNumber = reader.ReadUInt16();
            // The reader uses UTF-16, so each of these characters takes two bytes of the record.
            m_chUserSymbol = reader.ReadChar();
            m_chPrefix = reader.ReadChar();
            m_chPostfix = reader.ReadChar();
            m_bNumberingStyle = reader.ReadByte();

            string n = string.Empty;
            if ( m_bNumberingStyle == 0x81 ) // 사용자 정의
                n = new string( m_chUserSymbol, m_wNumber );
            else if ( m_bNumberingStyle < HLConstant.NUMBERING_SYMBOL.Length
                && HLConstant.NUMBERING_SYMBOL [m_bNumberingStyle].Length > 0 )
            {
                int i = m_wNumber % HLConstant.NUMBERING_SYMBOL [m_bNumberingStyle].Length;
                n += HLConstant.NUMBERING_SYMBOL [m_bNumberingStyle][i].ToString();
            }

            reader.Close();
            stream.Close();

            // With no child records the note has no content and Container stays null. Otherwise
            // child 0 is the list header and the paragraph records follow it in order.
            if ( _record.Count == 0 )
                return;

            if ( !( _record.Count < 0 ) )
            {
                m_refContainer = new HLListHeader( m_refParagraph, _record.GetChild( 0 ), HLListHeader.ContainerType.Default );
                for ( int i = 0; i < m_refContainer.ParagraphCount; i++ )
                    m_refContainer.AddParagraph( _record.GetChild( 1 + i ) );

                m_refContainer.FinalizeParagraph();
            }
        }

        public override String ToString()
        {
            // Only the ID "fn  ", with two trailing spaces, counts as a footnote; every other ID
            // prints as an endnote.
            return ID == "fn  " ? "[각주:" + NoteNumbering + "]" : "[미주:" + NoteNumbering + "]";
        }
    }
}
