/*
 * Builds one HwpSection per stream found directly under the BodyText storage, passing the stream's
 * bytes (inflated when compressed) to the section parser and naming the section after its stream.
 */
using System.Collections.Generic;

namespace HwpLib.HWP
{
	internal class HwpBodyText
	{
		protected const string StorageIdentifier = "BodyText";
		protected List<HwpSection> m_lstSection = new List<HwpSection>();
		
		public HwpSection[] Sections
		{
			get { return m_lstSection.ToArray(); }
		}
		
		public HwpBodyText(OpenMcdf.CFStorage _storage, bool _isCompressed)
		{
			// Any other storage is rejected before reading, so a wrong node fails with
			// HLInvalidStorageException instead of being parsed.
			if (_storage.Name != StorageIdentifier)
				throw new HLInvalidStorageException(_storage.Name, StorageIdentifier);
			
			foreach (OpenMcdf.CFItem item in _storage.GetEntries())
			{
				if (!item.IsStream) //스트림이 아니면 건너뛴다.
					continue;
				
				OpenMcdf.CFStream stream = _storage.GetStream(item.Name);
				HwpSection sectData = new HwpSection( HwpFile.GetStreamData(stream, _isCompressed) );
				sectData.Name = item.Name;
				
				m_lstSection.Add(sectData);
			}
		}
		
		public HwpSection GetSection(int _index)
		{
			return m_lstSection[_index];
		}
	}

}
