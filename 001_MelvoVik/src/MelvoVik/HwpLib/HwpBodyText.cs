/*
 * Builds the body text of an HWP file from its BodyText storage: each direct child stream is
 * decoded, decompressed when the header says so, into an HwpSection named after that stream.
 */
using OpenMcdf;
using System.Collections.Generic;

namespace MelvoVik.HwpLib
{
	public class HwpBodyText
	{
		protected const string StorageIdentifier = "BodyText";

		public HwpSection[] Sections
		{
			get;
			private set;
		}

		public static HwpBodyText CreateFrom(CFStorage storage, bool compressed)
		{
			if (storage.Name != StorageIdentifier)
				throw new HWPInvalidStorageException(storage.Name, StorageIdentifier);

			List<HwpSection> sections = new List<HwpSection>();
			storage.VisitEntries((CFItem item) =>
			{
				if (item.IsStream)
				{
					CFStream stream = storage.GetStream(item.Name);
					HwpSection section = HwpSection.CreateFrom(HwpFile.GetStreamData(stream, compressed));
					section.Name = item.Name;
					sections.Add(section);
				}
			}, false);

			return new HwpBodyText
			{
				Sections = sections.ToArray(),
			};
		}
	}
}
