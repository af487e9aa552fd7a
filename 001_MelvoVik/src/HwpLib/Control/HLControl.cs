/*
 * Base for controls that sit inside a paragraph: it keeps the owning paragraph, a four-character
 * ID taken from the control header record, and an optional parameter set. The record constructor
 * parses a leading CTRL_DATA child and removes it from the record, so subclass constructors that
 * read the record's children afterwards never see it. ControlText and RenderWithHtml return empty
 * strings here, and subclasses such as the auto number and shape controls override them.
 */
using System;
using System.Linq;
using System.Text;
using HwpLib.HWP;

namespace HwpLib.Control
{
    public class HLControl
    {
        #region Members
        protected string m_szID;
        protected HLParamSet m_refParamSet;
        #endregion

        #region Properties
        public string ID
        {
            get { return m_szID; }
        }
        public HLParagraph Paragraph
        {
            get { return m_refParagraph; }
        }
        public HLDocument Document
        {
            // Returns null when the control has no paragraph instead of throwing.
            get { return m_refParagraph == null ? null : m_refParagraph.Document; }
        }
        public string PrefixText { get; set; }
        public string PostfixText { get; set; }
        #endregion

        #region Constructor
        protected HLParagraph m_refParagraph = null;

        internal HLControl(HLParagraph _para, string _szID)
        {
            m_refParagraph = _para;
            m_szID = _szID;
            PrefixText = string.Empty;
            PostfixText = string.Empty;
        }

        internal HLControl(HLParagraph _para, HwpRecord _record)
            : this(_para, GetID(_record))
        {
            if (_record.Children.Length != 0 && _record.GetChild(0).ID == TagID.HWPTAG_CTRL_DATA)
            {
                HLCtrlData data = new HLCtrlData(_record.GetChild(0));
                m_refParamSet = data.ParameterSet;
                _record.RemoveChild(0);
            }
        }
        #endregion

        #region Methods
        public virtual string ControlText()
        {
            return string.Empty;
        }

        public virtual string RenderWithHtml()
        {
            return string.Empty;
        }

        public override string ToString()
        {
            return "[UNKNOWN(" + ID + ")]";
        }

        public static string GetID(HwpRecord _record)
        {
            // Only control header records carry an ID; any other record yields an empty string.
            if (_record.ID != TagID.HWPTAG_CTRL_HEADER) return string.Empty;

            // The first four data bytes come out in reverse order, because ToUInt32 and GetBytes
            // undo each other: bytes 0x61 0x62 0x63 0x64 give "dcba".
            uint temp = BitConverter.ToUInt32(_record.Data, 0);
            return GetID(temp);
        }

        public static string GetID(uint _data)
        {
            return Encoding.ASCII.GetString(BitConverter.GetBytes(_data).Reverse().ToArray());
        }
        #endregion
    }
}
