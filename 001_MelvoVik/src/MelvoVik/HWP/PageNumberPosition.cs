using System.IO;
using System.Text;

namespace MelvoVik.HWP
{
	public class PageNumberPosition : Control
	{
		public const string ID = "pgnp";

		public string NumberShape { get; private set; }
		public char UserSymbol { get; private set; }
		public char Prefix { get; private set; }
		public char Postfix { get; private set; }
		public string Position { get; private set; }
		public bool IsAlwaysHyphen { get; private set; }

		private byte NumberShapeIndex { get; set; }

		public PageNumberPosition(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			// The first 4 bytes of the record are the control ID and are skipped.
			MemoryStream stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
			using (BinaryReader br = new BinaryReader(stream, Encoding.Unicode))
			{
				uint field1 = br.ReadUInt32();

				// The low byte picks the number shape. 0x80 and 0x81 are repeat styles outside the
				// lookup table.
				NumberShapeIndex = (byte)(field1 & 0xFF);
				switch (NumberShapeIndex)
				{
					case 0x80:
						NumberShape = "4가지 문자 반복";
						break;
					case 0x81:
						NumberShape = "사용자 지정 문자 반복";
						break;
					default:
						// Indices past the table give "Unknown" instead of throwing.
						NumberShape = Constants.NUMBERING_STYLE.Length <= NumberShapeIndex ? "Unknown" : Constants.NUMBERING_STYLE[NumberShapeIndex];
						break;
				}
				// Bits 8 to 11 hold the position, so 0x0300 gives index 3.
				uint positionIndex = (field1 >> 8) & 0x0F;
				Position = Constants.PAGENUMBER_POSITION.Length <= positionIndex ? "Unknown" : Constants.PAGENUMBER_POSITION[positionIndex];
				UserSymbol = br.ReadChar();
				Prefix = br.ReadChar();
				Postfix = br.ReadChar();

				// A '-' in the fourth char means the number is wrapped in hyphens, so 7 becomes "-
				// 7 -".
				char c = br.ReadChar();
				IsAlwaysHyphen = (c == '-');
			}
		}

		public string GetPageNumber(int _number)
		{
			// The shape index, not the shape label, drives the formatting, so shapes 0x80 and 0x81
			// still pass their raw code.
			string body = Constants.GetNumberingSymbol(NumberShapeIndex, _number, UserSymbol);
			return (IsAlwaysHyphen) ? string.Format("- {0} -", body) : body;
		}
	}
}
