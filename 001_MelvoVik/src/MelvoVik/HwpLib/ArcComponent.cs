/*
 * Builds an arc shape from a shape record whose first child's first child must carry the arc tag;
 * any other tag throws HWPInvalidTagException with the expected and found IDs. Only the Type label
 * "호" is set.
 */
namespace MelvoVik.HwpLib
{
    public class ArcComponent : ShapeComponent
    {
        public new const string ID = "$arc";

        public ArcComponent(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            HwpRecord subHwpRecord = _record.GetChild(0);
            HwpRecord subSubHwpRecord = subHwpRecord.GetChild(0);
            if (subSubHwpRecord.ID != TagID.HWPTAG_SHAPE_COMPONENT_ARC)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_ARC, subSubHwpRecord.ID);

            using var ms = new System.IO.MemoryStream(subSubHwpRecord.Data);
            using var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode);

            Type = "호";
        }

        public override string ToString() { return "[호]"; }
    }
}
