/*
 * Builds a line shape after confirming that the nested child record has the line tag. It then
 * reads the start and end points as 32-bit integers, followed by a 16-bit direction flag, 18 bytes
 * in all. Only the Type label "선" is kept.
 */
namespace MelvoVik.HwpLib
{
    public class LineComponent : ShapeComponent
    {
        public new const string ID = "$lin";

        public string Radius { get; private set; }

        public LineComponent(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            HwpRecord subHwpRecord = _record.GetChild(0);
            HwpRecord subSubHwpRecord = subHwpRecord.GetChild(0);
            if (subSubHwpRecord.ID != TagID.HWPTAG_SHAPE_COMPONENT_LINE)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_LINE, subSubHwpRecord.ID);

            using var ms = new System.IO.MemoryStream(subSubHwpRecord.Data);
            using var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode);
            Type = "선";

            int startX = br.ReadInt32();
            int startY = br.ReadInt32();
            int endX = br.ReadInt32();
            int endY = br.ReadInt32();
            ushort counterClockwise = br.ReadUInt16();
        }

        public override string ToString() { return "[직선]"; }
    }
}
