/*
 * Builds an arc shape component from a shape record. It takes the first child of the record's
 * first child and throws HWPInvalidTagException unless that child carries the arc tag. It then
 * sets the Korean Type label.
 */
using System;
using System.IO;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
	public class ArcComponent : ShapeComponent
	{
		public const string ID = "$arc";

		public ArcComponent(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			HwpRecord component = _record.GetChild(0);
			HwpRecord child = component.GetChild(0);
			if (child.ID != TagID.HWPTAG_SHAPE_COMPONENT_ARC)
				throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_ARC, child.ID);

			MemoryStream stream = new MemoryStream(child.Data);
			using (new BinaryReader(stream))
			{
				Type = "호";
			}
		}

		public override string ToString()
		{
			return "[호]";
		}
	}
}
