/*
 * Reads one parameter item from a binary stream: a 16-bit ID, a 16-bit type code, then a payload
 * whose layout depends on the type. Set and array payloads are parsed recursively as HLParamSet
 * objects. The reader is left just after the payload. The public constructor instead builds an
 * item from given values without validating them.
 */
using System.IO;

namespace HwpLib
{
    /// <summary>
    /// 파라미터 아이템 객체
    /// </summary>
    public class HLParamItem
    {
        #region Properties

        /// <summary>
        /// ID
        /// </summary>
        public ushort ID { get; private set; }

        /// <summary>
        /// 파라미터 타입
        /// </summary>
        public HLConstant.ParameterItem Type { get; private set; }

        /// <summary>
        /// Data
        /// </summary>
        public object Data { get; private set; }

        #endregion

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="_id">ID</param>
        /// <param name="_type">파라미터 타입</param>
        /// <param name="_data">Data</param>
        public HLParamItem(ushort _id, HLConstant.ParameterItem _type, object _data)
        {
            // The values are stored as given, with no check that Data matches Type.
            ID = _id;
            Type = _type;
            Data = _data;
        }

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="_br">BinaryReader</param>
        internal HLParamItem(BinaryReader _br)
        {
            // The ID is read before the type, and both take two bytes from the stream.
            ID = _br.ReadUInt16();
            Type = (HLConstant.ParameterItem)_br.ReadUInt16();

            // A type not listed here reads no payload and leaves Data null.
            switch (Type)
            {
                case HLConstant.ParameterItem.PIT_NULL:
                    // A null item still consumes four bytes and stores them as its Data.
                    Data = _br.ReadUInt32();
                    break;
                case HLConstant.ParameterItem.PIT_BSTR:
                    // The length counts characters, and ReadChars decodes them with the reader's
                    // own encoding.
                    var len = _br.ReadUInt16();
                    var s = new string(_br.ReadChars(len));
                    Data = s;
                    break;
                case HLConstant.ParameterItem.PIT_I1:
                    // Every integer type reads four bytes and then narrows them, keeping the low
                    // bits. For example, 0x000000FF read as PIT_I1 becomes -1.
                    Data = (sbyte)_br.ReadUInt32();
                    break;
                case HLConstant.ParameterItem.PIT_I2:
                    Data = (short)_br.ReadUInt32();
                    break;
                case HLConstant.ParameterItem.PIT_I4:
                    Data = (int)_br.ReadUInt32();
                    break;
                case HLConstant.ParameterItem.PIT_I:
                    Data = (int)_br.ReadUInt32();
                    break;
                case HLConstant.ParameterItem.PIT_UI1:
                    Data = (byte)_br.ReadUInt32();
                    break;
                case HLConstant.ParameterItem.PIT_UI2:
                    Data = (ushort)_br.ReadUInt32();
                    break;
                case HLConstant.ParameterItem.PIT_UI4:
                    Data = _br.ReadUInt32();
                    break;
                case HLConstant.ParameterItem.PIT_UI:
                    Data = _br.ReadUInt32();
                    break;
                case HLConstant.ParameterItem.PIT_SET:
                    Data = new HLParamSet(_br);
                    break;
                case HLConstant.ParameterItem.PIT_ARRAY:
                    // The count is a signed 16-bit value. A negative count makes the array
                    // allocation throw.
                    short count = _br.ReadInt16();
                    HLParamSet[] arrays = new HLParamSet[count];
                    for (int i = 0; i < count; i++) arrays[i] = new HLParamSet(_br);
                    Data = arrays;
                    break;
                case HLConstant.ParameterItem.PIT_BINDATA:
                    // The binary-data item stores only a 16-bit value.
                    Data = _br.ReadUInt16();
                    break;
            }
        }
    }
}
