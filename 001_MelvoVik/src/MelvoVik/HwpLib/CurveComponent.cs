/*
 * Builds a curve shape after checking that the nested child record carries the curve tag. It then
 * reads the point list: a ushort count, all X values, all Y values, and one segment-type byte for
 * each gap between neighbouring points. Only the Type label "곡선" is kept.
 */
namespace MelvoVik.HwpLib
{
    public class CurveComponent : ShapeComponent
    {
        public new const string ID = "$cur";

        public CurveComponent(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            HwpRecord subHwpRecord = _record.GetChild(0);
            HwpRecord subSubHwpRecord = subHwpRecord.GetChild(0);
            if (subSubHwpRecord.ID != TagID.HWPTAG_SHAPE_COMPONENT_CURVE)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_CURVE, subSubHwpRecord.ID);

            using var ms = new System.IO.MemoryStream(subSubHwpRecord.Data);
            using var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode);
            Type = "곡선";

            ushort numberOfXY = br.ReadUInt16();
            var x = new int[numberOfXY];
            var y = new int[numberOfXY];
            for (var i = 0; i < numberOfXY; i++) x[i] = br.ReadInt32();
            for (var i = 0; i < numberOfXY; i++) y[i] = br.ReadInt32();

            // There is one segment between each pair of neighbouring points, so 4 points give 3
            // type bytes.
            var drawSegmentType = new byte[numberOfXY - 1];
            for (var i = 0; i < numberOfXY - 1; i++) drawSegmentType[i] = br.ReadByte();
        }

        public override string ToString() { return "[곡선]"; }
    }
}
