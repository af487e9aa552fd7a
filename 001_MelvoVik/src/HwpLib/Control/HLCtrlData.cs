/*
 * Wraps a control-data record as a parameter set: the constructor rejects any record whose tag is
 * not HWPTAG_CTRL_DATA, then passes a UTF-16 reader over the whole record data to HLParamSet.
 */
using System.IO;

using HwpLib.HWP;


namespace HwpLib.Control
{
    public class HLCtrlData
    {
        #region 속성

        public HLParamSet ParameterSet { get { return m_refParamSet; } }
        private HLParamSet m_refParamSet = null;

        #endregion

        internal HLCtrlData( HwpRecord _record )
        {
            if ( !( _record.ID == TagID.HWPTAG_CTRL_DATA ) )
                throw new HLInvalidTagException( TagID.HWPTAG_CTRL_DATA, _record.ID );

            MemoryStream stream = new MemoryStream( _record.Data );
            BinaryReader reader = new BinaryReader( stream, System.Text.Encoding.Unicode );

            m_refParamSet = new HLParamSet( reader );

            reader.Close();
            stream.Close();
        }
    }
}
