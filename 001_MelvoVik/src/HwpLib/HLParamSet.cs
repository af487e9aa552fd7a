/*
 * Keeps a set of parameter items keyed by their 16-bit ID. The set is built either empty with a
 * given ID or straight from a binary stream, and a later item with the same ID replaces the
 * earlier one.
 */
using System.IO;
using System.Collections.Generic;

namespace HwpLib
{
	/// <summary>
	/// 특정 객체를 표현하기 위하여 사용하는 파라미터 셋이다.
	/// (예) 그리기 객체 요소의 경우, '직선', '선 모양', '선 색' 등을 표현하기 위하여 파라미터 셋을 사용한다.
	/// </summary>
    public class HLParamSet
    {
        private Dictionary<ushort, HLParamItem> m_lstItem = new Dictionary<ushort, HLParamItem>();

        public ushort ID { get; private set; }
        public int Count { get { return m_lstItem.Count; } }
        /// <summary>
        /// The lookup goes straight to the Dictionary, so an ID that is not present throws
        /// KeyNotFoundException.
        /// </summary>
        public HLParamItem this[ushort _id] { get { return m_lstItem[_id]; } }

        public HLParamSet(ushort _id) { ID = _id; }
        /// <summary>
        /// Reads the set ID, then a 32-bit item count, then that many items. Duplicate IDs in the
        /// stream collapse to the last one, so Count can be smaller than the stored count.
        /// </summary>
        internal HLParamSet(BinaryReader _br)
        {
            this.ID = _br.ReadUInt16();

            int nCount = _br.ReadInt32();
            for (int i = 0; i < nCount; i++)
            {
                AddItem(new HLParamItem(_br));
            }
        }

        public void AddItem(ushort _id, HLConstant.ParameterItem _type, object _data)
        {
            if (m_lstItem.ContainsKey(_id))
                m_lstItem[_id] = new HLParamItem(_id, _type, _data);
            else
                m_lstItem.Add(_id, new HLParamItem(_id, _type, _data));
        }
        public void AddItem(HLParamItem _item)
        {
            if (m_lstItem.ContainsKey(_item.ID))
                m_lstItem[_item.ID] = _item;
            else
                m_lstItem.Add(_item.ID, _item);
        }
    }
}
