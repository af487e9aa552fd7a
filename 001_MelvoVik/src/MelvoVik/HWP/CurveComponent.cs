/*
 * Parses a curve shape component. It checks that the first child of the first child record has the
 * curve tag, sets the Korean Type label and reads the point and segment data.
 */
using System;
using System.IO;
using TagID = MelvoVik.HwpLib.TagID;


namespace MelvoVik.HWP
{
	public class CurveComponent : ShapeComponent
	{
		public const string ID = "$cur";

		public CurveComponent(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			HwpRecord component = _record.GetChild(0);
			HwpRecord child = component.GetChild(0);
			if (child.ID != TagID.HWPTAG_SHAPE_COMPONENT_CURVE)
				throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_CURVE, child.ID);

			MemoryStream stream = new MemoryStream(child.Data);
			using (BinaryReader br = new BinaryReader(stream))
			{
				Type = "곡선";

				// The layout is a 16-bit point count, then all X values, then all Y values, then
				// one segment-type byte for each gap between points.
				ushort count = br.ReadUInt16();
				int[] pointX = new int[count], pointY = new int[count];
				byte[] segmentType;
				for (int i = 0; i < count; i++) pointX[i] = br.ReadInt32();
				for (int i = 0; i < count; i++) pointY[i] = br.ReadInt32();
				// With n points there are n - 1 segments; the guard keeps a count of 0 from
				// producing a negative array size, and the loop below then runs zero times.
				segmentType = new byte[count > 0 ? count - 1 : 0];
				for (int i = 0; i < count - 1; i++) segmentType[i] = br.ReadByte();
			}
		}

		public override string ToString()
		{
			return "[곡선]";
		}
	}
}
