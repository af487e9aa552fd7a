/*
 * Builds an embedded or linked object shape from its nested OLE record. The record holds a
 * property word (draw-aspect flags, a moniker bit, a baseline and an object kind), then the
 * extent, a binary-data reference and border line values. The reference picks a BinaryData entry
 * and its bytes from the context, and Export can write those bytes out. The entry's Type string
 * sets the shape's Type label.
 */
using System;
using System.IO;

namespace MelvoVik.HwpLib
{
    public class OLEComponent : ShapeComponent
    {
        /// <summary>
        /// Flag values combine, so one aspect byte can name several aspects at once.
        /// </summary>
        [Flags]
        public enum DrawAspsectFlag
        {
            Content = 1,
            Thumbnail = 2,
            Icon = 4,
            DocPrint = 8
        }

        public new const string ID = "$ole";

        public DrawAspsectFlag DrawAspect { get; private set; }

        public bool Moniker { get; private set; }

        public int Baseline { get; private set; }

        public string OLEType { get; private set; }

        public int ExtentWidth { get; private set; }

        public int ExtentHeight { get; private set; }

        public BinaryData OLE { get; private set; }

        public byte[] Data { get; private set; }

        public OLEComponent(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            HwpRecord subHwpRecord = _record.GetChild(0);
            HwpRecord subSubHwpRecord = subHwpRecord.GetChild(0);
            if (subSubHwpRecord.ID != TagID.HWPTAG_SHAPE_COMPONENT_OLE)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_OLE, subSubHwpRecord.ID);

            using var ms = new MemoryStream(subSubHwpRecord.Data);
            using var br = new BinaryReader(ms, System.Text.Encoding.Unicode);

            uint property = br.ReadUInt32();
            // Bits 0-7 hold the aspect, bit 8 the moniker, bits 9-15 the baseline and bits 16-31
            // the kind.
            DrawAspect = (DrawAspsectFlag)(int)(property & 255);
            Moniker = (property & 256) == 256;
            int _Baseline = ((int)property & 65024) >> 9;
            // A stored baseline of 0 means 85; any other stored value is one more than the result,
            // so 51 gives 50.
            if (_Baseline == 0) Baseline = 85;
            else Baseline = _Baseline - 1;
            uint _OLEType = property >> 16;
            switch (_OLEType)
            {
                case 0:
                    OLEType = "Unknown";
                    break;
                case 1:
                    OLEType = "Embeded";
                    break;
                case 2:
                    OLEType = "Link";
                    break;
                case 3:
                    OLEType = "Static";
                    break;
                case 4:
                    OLEType = "Equation";
                    break;
                default:
                    // Kinds above 4 are shown as their number in parentheses, such as "(7)".
                    OLEType = $"({_OLEType})";
                    break;
            }
            ExtentWidth = br.ReadInt32();
            ExtentHeight = br.ReadInt32();
            var binaryDataID = br.ReadUInt16();

            // Stored IDs start at 1, so ID 1 selects meta entry 0.
            OLE = context.GetMeta<BinaryData>(binaryDataID - 1);
            Data = context.GetBinaryData(OLE);

            /* OLE의 타입으로 개체임을 구분 */
            switch (OLE.Type)
            {
                case "Link":
                    Type = "링크";
                    break;
                case "Embeding":
                    Type = "포함";
                    break;
                case "Storage":
                    Type = "차트";
                    break;
            }

            uint lineColor = br.ReadUInt32();
            int lineWidth = br.ReadInt32();
            uint lineProperty = br.ReadUInt32();
            // Built from the three values alone, so OutlineStyle is "보통".
            this.LineFormat = new LineFormat(lineColor, lineWidth, lineProperty);
        }

        /// <summary>
        /// File.WriteAllBytes creates or overwrites _filename with Data unchanged.
        /// </summary>
        public void Export(string _filename)
        {
            File.WriteAllBytes(_filename, Data);
        }

        public override string ToString() { return "[OLE]"; }
    }
}
