/*
 * Wraps the parameter set stored in a CTRL_DATA record and decodes the record bytes with a UTF-16
 * reader; any other tag raises HWPInvalidTagException before anything is read.
 */
using System.IO;

namespace MelvoVik.HwpLib
{
    public class ControlData
    {
        /// <summary>
        /// 개체 속성
        /// </summary>
        public HLParamSet ParameterSet { get; private set; }

        internal ControlData(HwpRecord _record)
        {
            if (_record.ID != TagID.HWPTAG_CTRL_DATA)
                throw new HWPInvalidTagException(TagID.HWPTAG_CTRL_DATA, _record.ID);

            MemoryStream stream = new MemoryStream(_record.Data);
            using (BinaryReader reader = new BinaryReader(stream, System.Text.Encoding.Unicode))
            {
                ParameterSet = new HLParamSet(reader);
            }
        }
    }
}
