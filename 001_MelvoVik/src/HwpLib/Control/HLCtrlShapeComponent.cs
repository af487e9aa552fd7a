/*
 * Reads a drawing object (line, rectangle, ellipse, arc, polygon, curve, picture, OLE or group)
 * from the shape component record, which must be the first child record held by the HLCtrlObject
 * base. The record's leading four bytes replace the control ID. That ID decides whether a line
 * block and a fill block follow the geometry and the transform matrices. Afterwards the parameter
 * set from the base constructor is probed for drop cap settings. The component record's own
 * children are then consumed in order: an optional control data record, an optional textbox list
 * header with its paragraphs, and then picture or OLE components.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using HwpLib.HWP;

using Matrix = System.Windows.Media.Matrix;

namespace HwpLib.Control
{
    public class HLCtrlShapeComponent : HLCtrlObject
    {
        #region Members
        protected int m_nXOffsetInGroup;
        protected int m_nYOffsetInGroup;
        protected ushort m_wGroupCount;

        protected ushort m_wLocalFileVersion;
        protected uint m_dwInitialWidth;
        protected uint m_dwInitialHeight;
        protected uint m_dwShapeWidth;
        protected uint m_dwShapeHeight;
        protected uint m_dwShapeProperty;
        protected ushort m_wRotationAngle;
        protected int m_nRotationX;
        protected int m_nRotationY;

        protected ushort m_wMatrixCount;
        protected string m_szDropCapStyle;
        /// <summary>
        /// Holds one translation matrix, then one scale and one rotation matrix per entry of the
        /// count read from the record, so the two arrays always have equal length.
        /// </summary>
        protected Matrix m_matTranslation;
        protected Matrix[] m_matScale;
        protected Matrix[] m_matRotation;

        /// <summary>
        /// Line fields are read only for line, rectangle, ellipse, arc, polygon and curve shapes;
        /// for other shapes they keep their default values.
        /// </summary>
        protected uint m_dwLineColor;
        protected int m_nLineWidth;
        protected uint m_dwLineProperty;
        protected byte m_bOutlineStyle;

        /// <summary>
        /// Fill fields are assigned only for the five closed shapes. For those shapes every fill
        /// struct is set, with zero-valued placeholders for the fill kinds that are not used.
        /// </summary>
        protected uint m_dwFillType;
        protected BorderFill.ColorFill m_stColorFill;
        protected BorderFill.GradientFill m_stGradientFill;
        protected BorderFill.ImageFill m_stImageFill;

        protected bool m_isDropCap = false;
        protected HLListHeader m_refListHeader = null;
        protected HLControl m_refObject = null;
        #endregion

        #region Properties
        /// <summary>
        /// Bit 0 adds 1 and bit 1 adds 2. Property 0x3 therefore selects the case naming both
        /// flips, and 0 selects the "none" label.
        /// </summary>
        public string Flip
        {
            get
            {
                switch (((m_dwShapeProperty & 1) == 1 ? 1 : 0)
                    + ((m_dwShapeProperty & 2) == 2 ? 2 : 0))
                {
                    case 1:
                        return "좌우 대칭";
                    case 2:
                        return "상하 대칭";
                    case 3:
                        return "좌우 대칭,상하 대칭";
                    default:
                        return "없음";
                }
            }
        }
        public ushort RotationAngle
        {
            get { return m_wRotationAngle; }
        }
        public Tuple<int, int> RotationAnchor
        {
            get { return new Tuple<int, int>(m_nRotationX, m_nRotationY); }
        }
        public uint LineColor
        {
            get
            {
                return m_dwLineColor;
            }
        }
        public string LineType
        {
            get
            {
                // The low six bits index the line shape table; an index past the table's end
                // yields "Unknown" instead of throwing.
                uint i = m_dwLineProperty & 0x3F;
                if (i >= HLConstant.COMMON_LINE_SHAPE.Length) return "Unknown";

                return HLConstant.COMMON_LINE_SHAPE[(int)m_dwLineProperty & 0x3F];
            }
        }
        public int LineWidth
        {
            get
            {
                return m_nLineWidth;
            }
        }
        public string LineCapShape
        {
            get
            {
                // Bits 6-8 hold the cap shape. For example, line property 0x1C5 gives cap index 7,
                // while LineType reads index 5 from the same word.
                uint i = (m_dwLineProperty >> 6) & 0x0007;
                if (i >= HLConstant.LINE_CAP.Length) return "Unknown";

                return HLConstant.LINE_CAP[i];
            }
        }
        public string ArrowStartShape
        {
            get
            {
                // Bits 10-15 give the start arrow shape, checked against the arrow table length.
                uint i = (m_dwLineProperty >> 10) & 0x3F;
                if (i >= HLConstant.LINE_ARROW_SHAPE.Length) return "Unknown";

                return HLConstant.LINE_ARROW_SHAPE[i];
            }
        }
        public string ArrowEndShape
        {
            get
            {
                // Bits 16-21 give the end arrow shape.
                uint i = (m_dwLineProperty >> 16) & 0x3F;
                if (i >= HLConstant.LINE_ARROW_SHAPE.Length) return "Unknown";

                return HLConstant.LINE_ARROW_SHAPE[i];
            }
        }
        public string ArrowStartSize
        {
            get
            {
                // Bits 22-25 give the start arrow size.
                uint i = (m_dwLineProperty >> 22) & 0x0F;
                if (i >= HLConstant.LINE_ARROW_SIZE.Length) return "Unknown";

                return HLConstant.LINE_ARROW_SIZE[i];
            }
        }
        public string ArrowEndSize
        {
            get
            {
                // Bits 26-29 give the end arrow size.
                uint i = (m_dwLineProperty >> 26) & 0x0F;
                if (i >= HLConstant.LINE_ARROW_SIZE.Length) return "Unknown";

                return HLConstant.LINE_ARROW_SIZE[i];
            }
        }
        public bool IsStartArrowFill
        {
            get
            {
                // Bit 30 flags a filled start arrow; bit 31, below, flags a filled end arrow.
                return ((m_dwLineProperty >> 30) & 0x01) == 1;
            }
        }
        public bool IsEndArrowFill
        {
            get
            {
                return ((m_dwLineProperty >> 31) & 0x01) == 1;
            }
        }
        public uint FillType
        {
            get { return m_dwFillType; }
        }
        /// <summary>
        /// Fill type bits are 0x01 for color, 0x02 for image and 0x04 for gradient; more than one
        /// can be set at once.
        /// </summary>
        public bool IsColorFillUsed
        {
            get
            {
                return ((m_dwFillType & 0x01) == 1);
            }
        }
        public bool IsGradientFillUsed
        {
            get
            {
                return ((m_dwFillType & 0x04) == 4);
            }
        }
        public bool IsImageFillUsed
        {
            get
            {
                return ((m_dwFillType & 0x02) == 2);
            }
        }
        public BorderFill.ColorFill ColorFill
        {
            get { return m_stColorFill; }
        }
        public BorderFill.GradientFill GradientFill
        {
            get { return m_stGradientFill; }
        }
        public BorderFill.ImageFill ImageFill
        {
            get { return m_stImageFill; }
        }
        /// <summary>
        /// When several fill kinds are set, image takes precedence over gradient and gradient over
        /// plain color, so fill type 0x07 reports the image fill.
        /// </summary>
        public string FillInfo
        {
            get
            {
                if (IsImageFillUsed) return "이미지 " + m_stImageFill.ToString();
                else if (IsGradientFillUsed) return "그라데이션 " + m_stGradientFill.ToString();
                else if (IsColorFillUsed) return m_stColorFill.ToString();
                else return "없음";
            }
        }
        public bool HasTextbox
        {
            get { return m_refListHeader != null; }
        }
        public HLListHeader Textbox
        {
            get { return m_refListHeader; }
        }
        public bool IsDropCap
        {
            get { return m_isDropCap; }
        }
        public string DropCapStyle
        {
            get { return m_szDropCapStyle; }
        }
        public HLControl Object
        {
            get { return m_refObject; }
        }
        #endregion

        #region Constructor
        public HLCtrlShapeComponent(HLParagraph _para, HwpRecord _record)
            : base(_para, _record)
        {
            MemoryStream stream;
            BinaryReader reader;

            // The first child record must be the shape component; any other tag makes construction
            // fail with a tag exception.
            HwpRecord record = m_lstChildren[0];
            if (record.ID != TagID.HWPTAG_SHAPE_COMPONENET) throw new HLInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENET, record.ID);

            stream = new MemoryStream(record.Data);
            reader = new BinaryReader(stream);

            uint temp = reader.ReadUInt32();
            uint temp2 = reader.ReadUInt32();

            // The component's own four-character ID, byte-reversed as in GetID, replaces the base
            // ID. It drives the layout switch below and the labels in ToString.
            m_szID = Encoding.ASCII.GetString(BitConverter.GetBytes(temp).Reverse().ToArray());
            m_nXOffsetInGroup = reader.ReadInt32();
            m_nYOffsetInGroup = reader.ReadInt32();
            m_wGroupCount = reader.ReadUInt16();
            m_wLocalFileVersion = reader.ReadUInt16();
            m_dwInitialWidth = reader.ReadUInt32();
            m_dwInitialHeight = reader.ReadUInt32();
            m_dwShapeWidth = reader.ReadUInt32();
            m_dwShapeHeight = reader.ReadUInt32();
            m_dwShapeProperty = reader.ReadUInt32();
            m_wRotationAngle = reader.ReadUInt16();
            m_nRotationX = reader.ReadInt32();
            m_nRotationY = reader.ReadInt32();

            // The ID decides which optional blocks follow the matrices. "$lin" has only a line
            // block, the five closed shapes have a line block and a fill block, and pictures, OLE
            // objects, groups and unknown IDs have neither.
            bool hasLine = false;
            bool isRectEllipseArcPolygonCurve = false;

            switch (m_szID)
            {
                case "$lin":
                    hasLine = true;
                    break;

                case "$rec":
                case "$ell":
                case "$arc":
                case "$pol":
                case "$cur":
                    hasLine = true;
                    isRectEllipseArcPolygonCurve = true;
                    break;

                case "$pic":
                case "$ole":
                    break;

                case "$con":
                    break;
            }
            // The matrix count follows the fixed header. Each entry contributes a scale matrix and
            // a rotation matrix, read interleaved in that order.
            ushort cnt = reader.ReadUInt16();
            m_matTranslation = reader.ReadMatrix();
            m_matScale = new Matrix[cnt];
            m_matRotation = new Matrix[cnt];
            for (int i = 0; i < cnt; i++)
            {
                m_matScale[i] = reader.ReadMatrix();
                m_matRotation[i] = reader.ReadMatrix();
            }
            if (hasLine)
            {
                m_dwLineColor = reader.ReadUInt32();
                m_nLineWidth = reader.ReadInt32();
                m_dwLineProperty = reader.ReadUInt32();
                m_bOutlineStyle = reader.ReadByte();
            }
            if (isRectEllipseArcPolygonCurve)
            {
                m_dwFillType = reader.ReadUInt32();

                // Fill sub-blocks are read in the order color, gradient, image, each only when its
                // flag bit is set, so this order must match the record for the reader to stay
                // aligned.
                if (IsColorFillUsed) m_stColorFill = new BorderFill.ColorFill(reader);
                else m_stColorFill = new BorderFill.ColorFill(0, 0, 0);

                if (IsGradientFillUsed) m_stGradientFill = new BorderFill.GradientFill(reader);
                else m_stGradientFill = new BorderFill.GradientFill(0, 0, 0, 0, 0);

                if (IsImageFillUsed)
                {
                    m_stImageFill = new BorderFill.ImageFill(reader);
                    // Image fill IDs count from one: ID 1 fetches binary item 0 from the current
                    // document's DocInfo.
                    m_stImageFill.Binary = HLDocument.CurrentDocument.DocInfo.GetBinaryData(m_stImageFill.ID - 1);
                }
                else m_stImageFill = new BorderFill.ImageFill(0, 0, 0, 0, 0);
            }

            reader.Close();
            stream.Close();

            // Drop cap data sits in a nested parameter set: key 12291 holds a sub-set, and key
            // 28673 in that sub-set gives the style 0-3. A missing key raises
            // KeyNotFoundException, which leaves the shape as a non-drop-cap. A style outside 0-3
            // leaves DropCapStyle null but still marks the shape as a drop cap.
            if (m_refParamSet != null)
            {
                try
                {
                    HLParamItem pi = m_refParamSet[12291];
                    HLParamSet subpset = pi.Data as HLParamSet;

                    HLParamItem subpi = subpset[28673];
                    switch ((uint)subpi.Data)
                    {
                        case 0:
                            m_szDropCapStyle = "없음";
                            break;

                        case 1:
                            m_szDropCapStyle = "2줄차지";
                            break;

                        case 2:
                            m_szDropCapStyle = "3줄차지";
                            break;

                        case 3:
                            m_szDropCapStyle = "여백";
                            break;
                    }
                    m_isDropCap = true;
                }
                catch (KeyNotFoundException) { }
            }

            // The remaining steps consume the component record's children from the front. Each
            // branch removes what it reads, so the record ends up with no children.
            if (record.Count == 0) return;

            int nPos = 0;

            // The base constructor checked only the outer record for control data, so control data
            // at this level is dropped here.
            if (record.GetChild(nPos).ID == TagID.HWPTAG_CTRL_DATA)
                record.RemoveChild(0);

            // A list header makes the shape a textbox. Exactly ParagraphCount paragraph records
            // follow it, and each is taken from the front and removed.
            if (record.Count > 0 && record.GetChild(nPos).ID == TagID.HWPTAG_LIST_HEADER)
            {
                m_refListHeader = new HLListHeader(m_refParagraph, record.GetChild(nPos++),
                    HLListHeader.ContainerType.Textbox);
                record.RemoveChild(0);

                for (int i = 0; i < m_refListHeader.ParagraphCount; i++)
                {
                    m_refListHeader.AddParagraph(record.GetChild(0));
                    record.RemoveChild(0);
                }
                m_refListHeader.FinalizeParagraph();
            }
            // Any remaining picture or OLE component becomes Object, with a later one replacing an
            // earlier one; children with any other tag are discarded.
            while (record.Count > 0)
            {
                var r = record.GetChild(0);
                switch (r.ID)
                {
                    case TagID.HWPTAG_SHAPE_COMPONENT_PICTURE:
                        m_refObject = new HLCtrlComponentPicture(m_refParagraph, r);
                        break;

                    case TagID.HWPTAG_SHAPE_COMPONENT_OLE:
                        m_refObject = new HLCtrlComponentOLE(m_refParagraph, r);
                        break;
                }
                record.RemoveChild(0);
            }
        }
        #endregion

        #region Methods
        public override string ControlText()
        {
            // Only a drop cap with a textbox contributes text, namely the textbox contents; every
            // other shape returns the base class's empty string.
            if (IsDropCap && HasTextbox)
            {
                return m_refListHeader.GetText();
            }
            return base.ControlText();
        }

        public override string ToString()
        {
            // Labels follow the same IDs as the constructor's switch; any other ID falls back to a
            // generic graphic label.
            switch (m_szID)
            {
                case "$lin":
                    return "[직선]";

                case "$rec":
                    return "[사각형]";

                case "$ell":
                    return "[타원]";

                case "$arc":
                    return "[호]";

                case "$pol":
                    return "[다각형]";

                case "$cur":
                    return "[곡선]";

                case "$pic":
                    return "[그림]";

                case "$ole":
                    return "[OLE]";

                case "$con":
                    return "[묶음개체]";

                default:
                    return "[그래픽]";
            }
        }
        #endregion
    }
}
