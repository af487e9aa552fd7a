/*
 * Decodes an auto-number record into its fields and display text. The constructor reads the packed
 * attribute and number fields, unpacks them, and builds Text through Constants.GetNumberingSymbol;
 * ControlText returns that text.
 */
using System.IO;

namespace MelvoVik.HwpLib
{
    public class AutoNumber : Control
    {
        new public const string ID = "atno";

        public uint NumberType { get; private set; }
        public string NumberShape { get; private set; }
        public bool IsFootnoteSuperscript { get; private set; }
        public ushort Number { get; private set; }
        public char UserSymbol { get; private set; }
        public char Prefix { get; private set; }
        public char Postfix { get; private set; }
        public string Text { get; private set; }

        public AutoNumber(HwpContext context, HwpRecord _record)
            : base(context, _record)
        {
            // The first four bytes are skipped. The rest must hold 12 bytes (a 4-byte attribute, a
            // 2-byte number and three UTF-16 chars), or a read throws EndOfStreamException.
            using (MemoryStream ms = new MemoryStream(_record.Data, 4, _record.Data.Length - 4))
            using (BinaryReader br = new BinaryReader(ms, System.Text.Encoding.Unicode))
            {
                uint attr = br.ReadUInt32();            // 자동 번호 종류(UINT) (16401)
                Number = br.ReadUInt16();               // Number
                UserSymbol = br.ReadChar();             // 사용자 기호
                Prefix = br.ReadChar();                 // 앞 장식 문자
                Postfix = br.ReadChar();                // 뒤 장식 문자
                
                // Bits 0–3 give the type, bits 4–11 the style and bit 12 the superscript flag; for
                // example, attr 0x1023 gives type 3, style 2 and superscript true.
                NumberType = (attr & 0x0F);
                byte numberingStyle = (byte)((attr >> 4) & 0xFF);

                // Styles 0x80 and 0x81 are above 16, so GetNumberingSymbol repeats UserSymbol
                // Number times for them instead of using a symbol table.
                switch (numberingStyle)
                {
                    case 0x80:
                        NumberShape = "4가지 문자 반복";
                        break;
                    case 0x81:
                        NumberShape = "사용자 지정 문자 반복";
                        break;
                    default:
                        NumberShape = numberingStyle < Constants.NUMBERING_STYLE.Length
                            ? Constants.NUMBERING_STYLE[numberingStyle]
                            : string.Empty;
                        break;
                }
                IsFootnoteSuperscript = ((attr >> 12) & 0x0001) == 1;

                Text = Constants.GetNumberingSymbol(numberingStyle, Number, UserSymbol, Prefix, Postfix);
            }
        }
        public override string ControlText()
        {
            return Text;
        }

        public override string ToString()
        {
            return "[자동번호]";
        }
    }
}
