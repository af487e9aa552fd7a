/*
 * Wraps a control-data record: any tag other than HWPTAG_CTRL_DATA throws HWPInvalidTagException,
 * and otherwise HLParamSet parses ParameterSet from a UTF-16 reader over the bytes.
 */
using System.IO;
using System.Text;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
	public class ControlData
	{
		public HLParamSet ParameterSet { get; private set; }

		internal ControlData(HwpRecord _record)
		{
			if (_record.ID != TagID.HWPTAG_CTRL_DATA)
				throw new HWPInvalidTagException(TagID.HWPTAG_CTRL_DATA, _record.ID);

			MemoryStream stream = new MemoryStream(_record.Data);

			using (BinaryReader br = new BinaryReader(stream, Encoding.Unicode))
			{
				ParameterSet = new HLParamSet(br);
			}
		}
	}
}
