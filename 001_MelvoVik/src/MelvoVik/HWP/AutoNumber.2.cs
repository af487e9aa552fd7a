using System.IO;
using System.Text;

namespace MelvoVik.HWP
{
	/// <summary>
	/// 자동번호 개체(atno)에 대한 정보를 담는 클래스
	/// </summary>
	public class AutoNumber : Control
	{
		public const string ID = "atno";						// 라이브러리 내부 ID 규칙
		public uint NumberType { get; private set; }		// 자동번호의 종류(쪽, 각주, 그림, 표)
		public string NumberShape { get; private set; }	// 번호 모양
		public bool IsFootnoteSuperscript { get; private set; }	// 각주/미주를 위첨자 형태로 넣을지 여부
		public ushort Number { get; private set; }		// 번호
		public char UserSymbol { get; private set; }	// 사용자 기호
		public char Prefix { get; private set; }		// 앞 장식 문자
		public char Postfix { get; private set; }		// 뒤 장식 문자

		public AutoNumber(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			MemoryStream m = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
			BinaryReader r = new BinaryReader(m, Encoding.Unicode);

			uint attr = r.ReadUInt32();
			Number = r.ReadUInt16();
			UserSymbol = r.ReadChar();
			Prefix = r.ReadChar();
			Postfix = r.ReadChar();

			NumberType = attr	& 0x0000000F;
			uint NumberFormat = attr >> 4 & 0x000000FF;
			switch (NumberFormat)
			{
				case 0x00000080:
					NumberShape = "4가지 문자 반복";
					break;
				case 0x00000081:
					NumberShape = "사용자 지정 문자 반복";
					break;
				default:
					NumberShape = Constants.NUMBERING_STYLE[NumberFormat];
					break;
			}
			IsFootnoteSuperscript = ((attr >> 12) & 0x00000001) == 0x00000001;

			r.Close();
		}
	}
}
