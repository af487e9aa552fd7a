/*
 * Builds a rectangle shape after confirming that the nested child record has the rectangle tag,
 * then reads a corner-rounding byte and four corner points. The rounding byte sets both Radius and
 * Type: 0, 20 and 50 have their own labels, and any other value is shown as a percentage.
 */
namespace MelvoVik.HwpLib
{
    public class RectComponent : ShapeComponent
    {
        /// <summary>
        /// new hides the ID inherited from ShapeComponent, so each shape class exposes its own ID.
        /// </summary>
        public new const string ID = "$rec";

        public string Radius { get; private set; }

        public RectComponent(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            HwpRecord subHwpRecord = _record.GetChild(0);
            HwpRecord subSubHwpRecord = subHwpRecord.GetChild(0);
            if (subSubHwpRecord.ID != TagID.HWPTAG_SHAPE_COMPONENT_RECTANGLE)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_RECTANGLE, subSubHwpRecord.ID);

            using var ms = new System.IO.MemoryStream(subSubHwpRecord.Data);
            using var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode);

            byte roundType = br.ReadByte();
            // Example: 35 gives Radius "곡률 35%" and Type "곡률이 지정된 사각형".
            switch (roundType)
            {
                case 0:
                    this.Radius = "직각";
                    this.Type = "사각형";
                    break;
                case 20:
                    this.Radius = "둥근 모양";
                    this.Type = "모서리가 둥근 사각형";
                    break;
                case 50:
                    this.Radius = "반원";
                    this.Type = "반원 사각형";
                    break;
                default:
                    this.Radius = $"곡률 {roundType}%";
                    this.Type = "곡률이 지정된 사각형";
                    break;
            }

            // All four X values are read before the four Y values.
            int[] original_x = new int[4];
            int[] original_y = new int[4];
            for (int i = 0; i < 4; i++) original_x[i] = br.ReadInt32();
            for (int i = 0; i < 4; i++) original_y[i] = br.ReadInt32();
        }
        public override string ToString() { return "[사각형]"; }
    }
}
