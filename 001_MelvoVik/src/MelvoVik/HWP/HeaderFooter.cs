/*
 * Parses a header or footer control: ControlID picks the Korean Type label, and the low two
 * property bits index HEADFOOT_PAGE. When the record has children, child 0 is the list header and
 * the next ParagraphCount children become its paragraphs.
 */
using System;
using System.IO;

namespace MelvoVik.HWP
{
	public class HeaderFooter : Control
	{
		public const string HeaderID = "head";
		public const string FooterID = "foot";

		public string Type { get; private set; }
		public string Page { get; private set; }
		public ListHeader Container { get; private set; }

		public HeaderFooter(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			MemoryStream stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
			BinaryReader br = new BinaryReader(stream);

			uint property = br.ReadUInt32();
			Type = (ControlID == HeaderID) ? "머리말" : "꼬리말";
			
			Page = Constants.HEADFOOT_PAGE[(int)property & 0x03];

			if (_record.Count != 0)
			{
				Container = new ListHeader(_doc, _version, _record.GetChild(0), ListHeader.ContainerType.Default);
				// Paragraph records start at child index 1 because child 0 was the list header.
				for (int i = 0; i < Container.ParagraphCount; i++)
					Container.Add(_doc, _version, _record.GetChild(i + 1));
			}

			br.Close();
		}

		public override string ToString()
		{
			return "[" + Type + "(" + Page + ")]";
		}
	}
}
