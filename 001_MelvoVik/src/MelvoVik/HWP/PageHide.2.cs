/*
 * Reads a page-hiding control: after skipping the record's first four bytes, it takes one 16-bit
 * flag word and turns each of its six lowest bits into a hide flag.
 */
using System.IO;
using System.Text;

namespace MelvoVik.HWP
{
	public class PageHide : Control
	{
		public const string ID = "pghd";
		public bool Header { get; private set; }		// 머리말 감추기
		public bool Footer { get; private set; }		// 꼬리말 감추기
		public bool Background { get; private set; }	// 바탕쪽 감추기
		public bool Border { get; private set; }		// 테두리 감추기
		public bool Fill { get; private set; }			// 배경 감추기
		public bool NumberPosition { get; private set; }	// 쪽 번호 위치 감추기

		public PageHide(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			MemoryStream m = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
			using (BinaryReader r = new BinaryReader(m, Encoding.Unicode))
			{
				// For example, 0x21 sets Header (bit 0) and NumberPosition (bit 5); higher bits
				// are ignored and unset bits leave the property false.
				ushort bitFlag = r.ReadUInt16();
				if ((bitFlag & 0x01) == 1)
					Header = true;

				if ((bitFlag & 0x02) == 2)
					Footer = true;

				if ((bitFlag & 0x04) == 4)
					Background = true;

				if ((bitFlag & 0x08) == 8)
					Border = true;

				if ((bitFlag & 0x10) == 16)
					Fill = true;

				if ((bitFlag & 0x20) == 32)
					NumberPosition = true;
			}
		}
	}

}
