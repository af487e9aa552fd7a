/*
 * Builds a polygon shape after confirming that the nested child record has the polygon tag. It
 * then reads the points as a ushort count followed by all X values and then all Y values, each a
 * 32-bit integer. Only the Type label "다각형" is kept.
 */
namespace MelvoVik.HwpLib
{
    public class PolygonComponent : ShapeComponent
    {
        public new const string ID = "$pol";

        public PolygonComponent(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            HwpRecord subHwpRecord = _record.GetChild(0);
            HwpRecord subSubHwpRecord = subHwpRecord.GetChild(0);
            if (subSubHwpRecord.ID != TagID.HWPTAG_SHAPE_COMPONENT_POLYGON)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_POLYGON, subSubHwpRecord.ID);

            using var ms = new System.IO.MemoryStream(subSubHwpRecord.Data);
            using var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode);
            Type = "다각형";

            // Example: 3 points take 2 + 12 + 12 = 26 bytes.
            ushort numberOfXY = br.ReadUInt16();
            var x = new int[numberOfXY];
            var y = new int[numberOfXY];
            for (var i = 0; i < numberOfXY; i++) x[i] = br.ReadInt32();
            for (var i = 0; i < numberOfXY; i++) y[i] = br.ReadInt32();
        }

        public override string ToString() { return "[다각형]"; }
    }
}
