/*
 * Builds an ellipse shape after confirming that the nested child record has the ellipse tag. It
 * then reads a fixed layout: a 32-bit attribute, a centre point, four further points, and a start
 * and end point, all as 32-bit integers. Only the Type label "타원" is kept.
 */
namespace MelvoVik.HwpLib
{
    public class EllipseComponent : ShapeComponent
    {
        public new const string ID = "$ell";

        public EllipseComponent(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            HwpRecord subHwpRecord = _record.GetChild(0);
            HwpRecord subSubHwpRecord = subHwpRecord.GetChild(0);
            if (subSubHwpRecord.ID != TagID.HWPTAG_SHAPE_COMPONENT_ELLIPSE)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_ELLIPSE, subSubHwpRecord.ID);

            using var ms = new System.IO.MemoryStream(subSubHwpRecord.Data);
            using var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode);
            Type = "타원";

            // 4 bytes of attribute plus 14 Int32 values make 60 bytes.
            uint attribute = br.ReadUInt32();
            int xCenter = br.ReadInt32();
            int yCenter = br.ReadInt32();
            int x1 = br.ReadInt32();
            int y1 = br.ReadInt32();
            int x2 = br.ReadInt32();
            int y2 = br.ReadInt32();
            int x3 = br.ReadInt32();
            int y3 = br.ReadInt32();
            int x4 = br.ReadInt32();
            int y4 = br.ReadInt32();
            int start1_x = br.ReadInt32();
            int start1_y = br.ReadInt32();
            int end1_x = br.ReadInt32();
            int end1_y = br.ReadInt32();
        }
        public override string ToString() { return "[타원]"; }
    }
}
