/*
 * Gives each control an ID decoded from the first four bytes of its header record. When the
 * header's first child is a CTRL_DATA record, the constructor pops it and parses it into ParamSet
 * for subclasses to read. LeftText and RightText split the owning paragraph's text at
 * OffsetInParagraph, which is set through the internal properties.
 */
using System;
using System.Linq;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 베이스가 되는 컨트롤
    /// </summary>
    public class Control
    {
        /// <summary>
        /// 컨트롤 ID
        /// </summary>
        public string ControlID { get; protected set; }

        protected HLParamSet ParamSet { get; set; }

        //Line의 String을 앞으로 가져오는 function. ex) Line의 LeftString을 얻을 수 있다.
        public string LeftText {
            // With Paragraph.Text "abcdef" and OffsetInParagraph 2, LeftText is "ab" and RightText
            // is "cdef"; with no paragraph both are empty.
            get {
                if (this.Paragraph == null) return string.Empty;
                if (OffsetInParagraph == 0) return string.Empty;
                return this.Paragraph.Text.Substring(0, OffsetInParagraph); }
        }
        //Line의 String을 뒤로 가져오는 function. ex) Line의 RightString을 얻을 수 있다.
        public string RightText {
            get {
                if (this.Paragraph == null) return string.Empty;
                return this.Paragraph.Text.Substring(OffsetInParagraph); }
        }

        internal Paragraph Paragraph { get; set; }
        internal int OffsetInParagraph { get; set; }

        internal Control(string _szID)
        {
            ControlID = _szID;
        }

        public Control(HwpContext context, HwpRecord _record) : this(GetID(_record))
        {
            // Pop removes the CTRL_DATA child, so subclass constructors that inspect _record
            // afterwards see the following children first.
            if (_record.Count > 0 && _record.GetChild(0).ID == TagID.HWPTAG_CTRL_DATA)
            {
                ControlData param = new ControlData(_record.Pop());
                ParamSet = param.ParameterSet;
            }
        }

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
            return "[UNKNOWN(" + ControlID + ")]";
        }

        public static string GetID(HwpRecord _record)
        {
            if (_record.ID != TagID.HWPTAG_CTRL_HEADER)
                return string.Empty;

            uint ctrl_id = System.BitConverter.ToUInt32(_record.Data, 0);
            return GetID(ctrl_id);
        }

        /// <summary>
        /// The bytes of the little-endian uint are reversed before ASCII decoding, so 0x74626C20
        /// yields "tbl ".
        /// </summary>
        public static string GetID(uint _data)
        {
            return System.Text.Encoding.ASCII.GetString(BitConverter.GetBytes(_data).Reverse().ToArray());
        }
    }
}
