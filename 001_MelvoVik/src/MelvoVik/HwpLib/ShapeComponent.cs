/*
 * Parses a drawing object's shared SHAPE_COMPONENT record and dispatches to subclasses by its type
 * code. CreateFrom finds the first SHAPE_COMPONENT child, reads its type and constructs the
 * matching subclass, whose constructor first runs this one. Geometry, flips, rotation and matrices
 * are read in a fixed order, then line and fill formats only for the types that carry them.
 * Parameters from the control's own CTRL_DATA, and then from a CTRL_DATA under the shape record,
 * may set a drop cap and a hyperlink, and a following LIST_HEADER becomes the text box.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing.Drawing2D;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 그리기 개체를 DB화한 객체
    /// </summary>
    public class ShapeComponent : Component
    {
        public new const string ID = "gso ";

        /// <summary>
        /// These are type codes compared against ControlID: GroupID marks a group object, and
        /// DropCapID is assigned once a drop cap parameter is found.
        /// </summary>
        public const string GroupID = "$con";

        public const string DropCapID = "dropcap";

        public string Type { get; protected set; }

        public ushort LocalFileVersion { get; private set; }

        #region 틀 개체, 묶음 개체 공용

        /// <summary>
        /// 묶음 개체 안에서의 x좌표
        /// </summary>
        public int XOffsetInGroup { get; private set; }

        /// <summary>
        /// 묶음 개체 안에서의 y좌표
        /// </summary>
        public int YOffsetInGroup { get; private set; }

        public int GroupCount { get; private set; }

        #endregion

        public int InitialWidth { get; private set; }

        public int InitialHeight { get; private set; }

        public uint ShapeWidth { get; private set; }

        public uint ShapeHeight { get; private set; }

        public bool HorizonFlip { get; private set; }

        public bool VerticalFlip { get; private set; }

        /// <summary>
        /// HorizonFlip adds 1 and VerticalFlip adds 2, so with both set the sum is 3 and both flips
        /// are listed.
        /// </summary>
        public string Flip
        {
            get
            {
                switch ((HorizonFlip ? 0x01 : 0x00) + (VerticalFlip ? 0x02 : 0x00))
                {
                    case 0x01: return "좌우 대칭"; //左右對稱
                    case 0x02: return "상하 대칭"; //上下對称
                    case 0x03: return "좌우 대칭,상하 대칭";
                    default: return "없음";
                }
            }
        }

        public ushort Rotation { get; private set; }

        public int PivotX { get; private set; }

        public int PivotY { get; private set; }

        public Matrix TranslationMatrix { get; private set; }

        public Matrix[] RotationMatrix { get; private set; }

        public Matrix[] ScaleMatrix { get; private set; }

        public LineFormat LineFormat { get; protected set; }

        public FillFormat FillFormat { get; protected set; }

        public bool HasTextBox { get { return TextBox != null; } }

        public ListHeader TextBox { get; private set; }

        public bool IsDropCap { get; private set; }

        public string DropCapStyle { get; private set; }

        public Hyperlink Hyperlink { get; private set; }

        public string Text { get; protected set; } = "";

        /// <summary>
        /// The first child of _record must be SHAPE_COMPONENT, and its own children are what the
        /// CTRL_DATA and LIST_HEADER checks below consume.
        /// </summary>
        public ShapeComponent(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            HwpRecord record = _record.GetChild(0);
            if (record.ID != TagID.HWPTAG_SHAPE_COMPONENT)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT, record.ID);

            MemoryStream stream = new MemoryStream(record.Data);
            using (BinaryReader reader = new BinaryReader(stream, System.Text.Encoding.Unicode))
            {
                uint groupID = reader.ReadUInt32();
                uint instID = reader.ReadUInt32();
                // The group ID is turned into text the same way Control.GetID does, replacing the
                // ID set earlier with the shape type, such as "$rec".
                ControlID = System.Text.Encoding.ASCII.GetString(BitConverter.GetBytes(groupID).Reverse().ToArray());
                XOffsetInGroup = reader.ReadInt32();
                YOffsetInGroup = reader.ReadInt32();
                GroupCount = reader.ReadUInt16();
                LocalFileVersion = reader.ReadUInt16();
                InitialWidth = reader.ReadInt32();
                InitialHeight = reader.ReadInt32();
                ShapeWidth = reader.ReadUInt32();
                ShapeHeight = reader.ReadUInt32();

                // Bit 0 of the property word is the horizontal flip and bit 1 the vertical flip;
                // the other bits are not read here.
                uint property = reader.ReadUInt32(); //표 99
                HorizonFlip = (property & 1) == 1;
                VerticalFlip = (property & 2) == 2;

                Rotation = reader.ReadUInt16();
                PivotX = reader.ReadInt32();
                PivotY = reader.ReadInt32();

                // The stream holds one translation matrix followed by matrixCount scale/rotation
                // pairs, interleaved, so the two arrays are filled alternately; reading them apart
                // would misalign every later field.
                ushort matrixCount = reader.ReadUInt16();
                TranslationMatrix = reader.ReadMatrix();
                ScaleMatrix = new Matrix[matrixCount];
                RotationMatrix = new Matrix[matrixCount];
                for (int i = 0; i < matrixCount; ++i) {
                    ScaleMatrix[i] = reader.ReadMatrix();
                    RotationMatrix[i] = reader.ReadMatrix(); }

                bool existsLineFormat = false;
                bool existsFillFormat = false;

                // Line and fill formats follow the matrices in the same stream only for these
                // types, and must be read line first, then fill. Types without them get default
                // formats, so both properties are assigned in every case.
                switch (ControlID)
                {
                    case "$lin": //Line
                        existsLineFormat = true;
                        break;
                    case "$rec": //Rect
                    case "$ell": //Ellipse
                    case "$arc": //Arc
                    case "$pol": //Polygon
                    case "$cur": //Curve
                    case "$tat": //TextArt
                        existsLineFormat = true;
                        existsFillFormat = true;
                        break;
                    case "$pic": //Picture
                    case "$ole": //Ole
                        break;
                    case GroupID: //background
                        break;
                    default: //container
                        break;
                }

                if (existsLineFormat)
                    LineFormat = new LineFormat(context, reader);
                else
                    LineFormat = new LineFormat(0, 0, 0);

                if (existsFillFormat)
                    FillFormat = new FillFormat(context, reader);
                else
                    FillFormat = new FillFormat();
            }

            // Control-level parameters are applied first, so a hyperlink found later under the
            // shape record replaces one found here.
            ProcessControlData(context);

            // Children are consumed with Pop, so a subclass such as TextArtComponent that looks at
            // this record's first child afterwards sees only what remains.
            if (record.Count != 0)
            {
                if (record.GetChild(0).ID == TagID.HWPTAG_CTRL_DATA)
                {
                    ControlData param = new ControlData(record.Pop());
                    ProcessHyperlink(context, param.ParameterSet);
                }

                // Any CTRL_DATA child has been popped by now, so index 0 holds the next child. The
                // list header is followed by exactly ParagraphCount paragraph records, each popped
                // in turn.
                if (record.Count != 0 && record.GetChild(0).ID == TagID.HWPTAG_LIST_HEADER) //not _record.Childen[1]
                {
                    TextBox = new ListHeader(context, record.Pop(), ListHeader.ContainerType.TextBox);
                    for (int i = 0; i < TextBox.ParagraphCount; i++)
                    {
                        TextBox.Add(context, record.Pop());
                    }
                    // Text stays the empty string when there is no text box.
                    Text = TextBox.Text;
                }
            }
        }

        private void ProcessControlData(HwpContext context)
        {
            if (ParamSet == null) return;

            ProcessDropCap(ParamSet);
            ProcessHyperlink(context, ParamSet);
        }

        /// <summary>
        /// Reads the style from a nested parameter set. Values 0 to 3 map to names and other values
        /// leave DropCapStyle null, but the object is marked as a drop cap whenever the outer item
        /// exists. Setting ControlID to "dropcap" also makes ToString fall through to its default
        /// "[그래픽]".
        /// </summary>
        private void ProcessDropCap(HLParamSet _paramSet)
        {
            if (!ParamSet.Contains(12291)) return;  //order:61  name:"기본"

            HLParamItem hlParamItem = ParamSet[12291];
            HLParamSet dropCapParamSet = hlParamItem.Data as HLParamSet;

            HLParamItem item = dropCapParamSet[28673];
            switch ((uint)item.Data)
            {
                case 0: DropCapStyle = "없음"; break;
                case 1: DropCapStyle = "2줄차지"; break;
                case 2: DropCapStyle = "3줄차지"; break;
                case 3: DropCapStyle = "여백"; break;
            }

            ControlID = DropCapID;
            IsDropCap = true;
        }

        /// <summary>
        /// Looks in the nested hyperlink set for the command item first, and for the path item only
        /// if the command item is absent; the text is passed to Hyperlink's record-less
        /// constructor.
        /// </summary>
        private void ProcessHyperlink(HwpContext context, HLParamSet _paramSet)
        {
            if (_paramSet == null) return;

            if (!_paramSet.Contains(623)) return;  //order:2  name:"하이퍼링크"

            HLParamItem hlParamItem = _paramSet[623];
            HLParamSet hyperlinkParamSet = hlParamItem.Data as HLParamSet;
            if (hyperlinkParamSet.Contains(613)) //order:4  name:"Command"
            {
                HLParamItem item = hyperlinkParamSet[613];
                Hyperlink = new Hyperlink(context, item.Data as string);
            }
            else if (hyperlinkParamSet.Contains(24677)) //order:11  name:"Path"
            {
                HLParamItem item = hyperlinkParamSet[24677];
                Hyperlink = new Hyperlink(context, item.Data as string);
            }
        }

        /// <summary>
        /// Only a drop cap with a text box exposes text here; other shapes return the base empty
        /// string.
        /// </summary>
        public override string ControlText()
        {
            if (IsDropCap && HasTextBox)
                return TextBox.Text;
            else
                return base.ControlText();
        }

        public override string ToString()
        {
            switch (ControlID)
            {
                case "$lin": return "[직선]";
                case "$rec": return "[사각형]";
                case "$ell": return "[타원]";
                case "$arc": return "[호]";
                case "$pol": return "[다각형]";
                case "$cur": return "[곡선]";
                case GroupID: return "[묶음 개체]";
                default: return "[그래픽]";
            }
        }

        /// <summary>
        /// Only the first SHAPE_COMPONENT child is decoded, and only its leading type code is read;
        /// if there is none, the record is rejected. Group objects and unrecognized types both get
        /// a plain ShapeComponent.
        /// </summary>
        public static ShapeComponent CreateFrom(HwpContext context, HwpRecord _record)
        {
            string type = null;
            foreach (var rec in _record.Children)
            {
                if (rec.ID != TagID.HWPTAG_SHAPE_COMPONENT)
                    continue;

                using (MemoryStream stream = new MemoryStream(rec.Data))
                using (BinaryReader reader = new BinaryReader(stream, System.Text.Encoding.Unicode))
                {
                    uint groupID = reader.ReadUInt32();
                    uint instID = reader.ReadUInt32();
                    type = System.Text.Encoding.ASCII.GetString(BitConverter.GetBytes(groupID).Reverse().ToArray());
                }
                break;
            }

            if (type == null)
                throw new HWPInvalidOperationException("그리기 개체가 아닙니다.");

            switch (type)
            {
                case "$pic": return new PictureComponent(context, _record);
                case "$ole": return new OLEComponent(context, _record);
                case "$tat": return new TextArtComponent(context, _record);
                case "$rec": return new RectComponent(context, _record);
                case "$lin": return new LineComponent(context, _record);
                case "$ell": return new EllipseComponent(context, _record);
                case "$arc": return new ArcComponent(context, _record);
                case "$pol": return new PolygonComponent(context, _record);
                case "$cur": return new CurveComponent(context, _record);
                case GroupID: return new ShapeComponent(context, _record);
            }

            return new ShapeComponent(context, _record);
        }
    }
}
