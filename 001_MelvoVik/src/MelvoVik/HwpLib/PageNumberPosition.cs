/*
 * Reads where and how page numbers are shown and attaches itself to the current Page as its
 * NumberPosition. GetPageNumber later formats numbers from the stored shape index, user symbol and
 * hyphen flag.
 */
using System.IO;
using System.Text;
using static MelvoVik.HwpLib.Constants;

namespace MelvoVik.HwpLib {
    public class PageNumberPosition : Control {
        public const string ID = "pgnp";

        /// <summary>번호 모양</summary>
        public string NumberShape { get; private set; }

        /// <summary>사용자 기호 (NumberShapeIndex == 81 일 경우에만 유효)</summary>
        public char UserSymbol { get; private set; }

        /// <summary>번호 앞 장식 문자</summary>
        public char Prefix { get; private set; }

        /// <summary>번호 뒤 장식 문자</summary>
        public char Postfix { get; private set; }

        /// <summary>번호 위치</summary>
        public string Position { get; private set; }

        /// <summary>항상 하이픈 표시 여부</summary>
        public bool IsAlwaysHyphen { get; private set; }

        private byte NumberShapeIndex { get; set; }

        public PageNumberPosition(HwpContext context, HwpRecord _record) : base(context, _record) {
            using (MemoryStream Stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4))
            using (BinaryReader Reader = new BinaryReader(Stream, Encoding.Unicode)) {
                uint Property = Reader.ReadUInt32();
                // The low byte is the shape index: 0x80 and 0x81 have fixed labels and any other value
                // is looked up in NUMBERING_STYLE. Bits 8-11 pick the position.
                NumberShapeIndex = (byte)(Property & 0xFF);
                switch (NumberShapeIndex) {
                    case 0x80:
                        NumberShape = "4가지 문자 반복";
                        break;
                    case 0x81:
                        NumberShape = "사용자 지정 문자 반복";
                        break;
                    default:
                        NumberShape = NUMBERING_STYLE[NumberShapeIndex];
                        break;
                }
                Position = PAGENUMBER_POSITION[(Property >> 8) & 0xF];

                UserSymbol = Reader.ReadChar();
                Prefix = Reader.ReadChar();
                Postfix = Reader.ReadChar();

                // Only a hyphen in the fourth character turns on the always-hyphen form; any other
                // character leaves it off.
                char Hyphen = Reader.ReadChar();
                IsAlwaysHyphen = Hyphen == '-';
            }

            Page page = context.GetContext<Page>();
            page.NumberPosition = this;
        }

        /// <summary>페이지 번호 얻기</summary>
        /// <param name="_number">페이지 번호</param>
        /// <returns>설정 정보로 포매팅된 페이지 번호</returns>
        public string GetPageNumber(int _number) {
            // The prefix and postfix are not passed here. With the hyphen flag set, if the symbol
            // routine returns "7" the result is "- 7 -".
            string number = GetNumberingSymbol(NumberShapeIndex, _number, UserSymbol);
            return IsAlwaysHyphen ? $"- {number} -" : number;
        }
        public override string ToString() {
            return "[쪽 번호]";
        }
    }
}
