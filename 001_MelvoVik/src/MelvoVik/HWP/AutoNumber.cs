/*
 * Parses an auto-number control record: after skipping the first four bytes of the record data it
 * reads a 32-bit property word, a 16-bit number and three UTF-16 characters, then splits the
 * property word into the number type, a shape label and a superscript flag.
 */
using System.Text;

namespace MelvoVik.HWP
{
	public class AutoNumber : Control
	{
		public AutoNumber(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream(_record.Data, 4, _record.Data.Length - 4);
			System.IO.BinaryReader br = new System.IO.BinaryReader(ms, Encoding.Unicode);

			uint property = br.ReadUInt32();
			Number = br.ReadUInt16(); //8
			UserSymbol = br.ReadChar();	//A
			Prefix = br.ReadChar();	//C
			Postfix = br.ReadChar();	//E

			// Bits 0–3 give the type, bits 4–11 the shape and bit 12 the superscript flag; e.g.
			// 0x1025 gives type 5, shape 2 and superscript true. Shapes 128 and 129 get fixed
			// labels, and any other shape indexes Constants.NUMBERING_STYLE.
			NumberType = property & 0x0000000F;
			uint numberShape = (property >> 4) & 0x000000FF;
			switch (numberShape) {
				case 128: NumberShape = "4가지 문자 반복"; break;
				case 129: NumberShape = "사용자 지정 문자 반복"; break;
				default: NumberShape = Constants.NUMBERING_STYLE[numberShape]; break;
			}
			IsFootnoteSuperscript = ((property >> 12) & 0x00000001) == 1;

			br.Close();
		}

		public const string ID = "atno";

		public uint NumberType { get; private set; }

		public string NumberShape { get; private set; }

		/// <summary>
		/// 각주/미주/꼬리말에 사용할 때 위 첨자로 만들지를 지정한다. (미주/꼬리말은 예약)
		/// </summary>
		public bool IsFootnoteSuperscript { get; private set; }

		public ushort Number { get; private set; }

		/// <summary>
		/// 사용자 기호
		/// </summary>
		public char UserSymbol { get; private set; }

		/// <summary>
		/// 앞 장식 문자
		/// </summary>
		public char Prefix { get; private set; }

		/// <summary>
		/// 뒤 장식 문자
		/// </summary>
		public char Postfix { get; private set; }

		public override string ToString() { return "[자동번호]"; }
	}
}
