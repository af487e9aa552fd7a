using System.Text;

namespace MelvoVik.HWP
{
	public class PageHide : Control
	{
		public PageHide(Document _doc, uint _version, HwpRecord _record)
			:	base(_doc, _version, _record)
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream(_record.Data, 4, _record.Data.Length - 4);
			using (System.IO.BinaryReader br = new System.IO.BinaryReader(ms, Encoding.Unicode)) {
				ushort nHide = br.ReadUInt16();
				if ((nHide & 0x0001) == 1) Header = true;
				if ((nHide & 0x0002) == 2) Footer = true;
				if ((nHide & 0x0004) == 4) Background = true;
				if ((nHide & 0x0008) == 8) Border = true;
				if ((nHide & 0x0010) == 16) Fill = true;
				if ((nHide & 0x0020) == 32) NumberPosition = true;
			}
		}

		public const string ID = "pghd";

		/// <summary>
		/// True면 머리말(이 구역) 감추기
		/// </summary>
		public bool Header { get; private set; }
		/// <summary>
		/// True면 꼬리말(이 구역) 감추기
		/// </summary>
		public bool Footer { get; private set; }
		/// <summary>
		/// True면 바탕쪽(이 구역) 감추기
		/// </summary>
		public bool Background { get; private set; }
		/// <summary>
		/// True면 테두리(이 구역) 감추기
		/// </summary>
		public bool Border { get; private set; }
		/// <summary>
		/// True면 배경(이 구역) 감추기
		/// </summary>
		public bool Fill { get; private set; }
		/// <summary>
		/// True면 쪽 번호 위치(이 구역) 감추기
		/// </summary>
		public bool NumberPosition { get; private set; }
	}
}
