/*
 * Reads a header or footer control: a property word saying which pages it applies to and, when the
 * record has children, the paragraphs of its content.
 */
using System;
using System.IO;

using HwpLib.HWP;

namespace HwpLib.Control
{
    public class HLCtrlHeaderFooter : HLControl
    {
        #region 속성

        private UInt32 m_dwProperty;

        private HLListHeader m_refContainer;

        /// <summary>
        /// The control ID decides the label, so any ID other than "head" reports as a footer.
        /// </summary>
        public string Type { get { return ( ID == "head" ) ? "머리말" : "꼬리말"; } }

        public string Page { get { return HLConstant.HEADFOOT_PAGE[( ( UInt32 ) ( m_dwProperty & 0x00000003 ) )]; } }

        public HLListHeader Container { get { return m_refContainer; } }

        #endregion

        /// <summary>
        /// 머리말/꼬리말을 초기화합니다.
        /// </summary>
        /// <param name="_para">속한 문단입니다.</param>
        /// <param name="_record">레코드의 내용을 읽어옵니다.</param>
        public HLCtrlHeaderFooter( HLParagraph _para, HwpRecord _record )
            : base( _para, _record )
        {
            MemoryStream stream = new MemoryStream( _record.Data, 4, _record.Data.Length - 4 );
            BinaryReader reader = new BinaryReader( stream );

            m_dwProperty = reader.ReadUInt32();

            // Child 0 is the list header that gives the paragraph count; children 1 through that
            // count are each added in order, and FinalizeParagraph runs only after all of them. A
            // record without children leaves Container null.
            if ( _record.Count != 0 )
            {
                m_refContainer = new HLListHeader( m_refParagraph, _record.GetChild( 0 ), HLListHeader.ContainerType.Default );
                for ( int i = 0; i < ( int ) m_refContainer.ParagraphCount; i++ )
                    m_refContainer.AddParagraph( _record.GetChild( i + 1 ) );

                m_refContainer.FinalizeParagraph();
            }

            reader.Close();
            stream.Close();
        }
        public override String ToString()
        {
            return "[" + Type + "(" + this.Page + ")]";
        }
    }
}
