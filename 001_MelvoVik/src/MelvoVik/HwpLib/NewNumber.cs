/*
 * Reads a new-numbering control and resets the matching counter: either the page number of the
 * current Page or the context's footnote, endnote, figure, table or equation number. The first
 * four bytes of the record are skipped. Bits 0-3 of the property pick the type label and the next
 * 16 bits give the number.
 */
using System.IO;
using System.Text;
using static MelvoVik.HwpLib.Constants;

namespace MelvoVik.HwpLib {
    /// <summary>새 번호 지정</summary>
    public class NewNumber : Control {
        public const string ID = "nwno";

        /// <summary>번호 정의 유형 (쪽, 각주, 미주, 그림, 표, 수식)</summary>
        public string NumberType { get; private set; }

        /// <summary>새 번호에 지정할 번호</summary>
        public ushort Number { get; private set; }

        /// <summary>생성자</summary>
        /// <param name="context">HwpDocument</param>
        /// <param name="_record">HwpRecord</param>
        public NewNumber(HwpContext context, HwpRecord _record) : base(context, _record) {
            using (MemoryStream Stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4))
            using (BinaryReader Reader = new BinaryReader(Stream, Encoding.Unicode)) {
                uint Property = Reader.ReadUInt32();
                NumberType = NEW_NUMBERING_TYPE[Property & 0xF];
                Number = Reader.ReadUInt16();
            }

            Page page = context.GetContext<Page>();

            // Matching is by the label text taken from NEW_NUMBERING_TYPE, so a label outside
            // these six leaves every counter unchanged. Only the page case touches the Page
            // fetched above.
            switch (NumberType) {
                case "쪽 번호":
                    page.Number = Number;
                    break;
                case "각주 번호":
                    context.FootNoteNumber = Number;
                    break;
                case "미주 번호":
                    context.EndNoteNumber = Number;
                    break;
                case "그림 번호":
                    context.FigureNumber = Number;
                    break;
                case "표 번호":
                    context.TableNumber = Number;
                    break;
                case "수식 번호":
                    context.EquationNumber = Number;
                    break;
            }
        }

        public override string ToString() {
            return "[새 번호]";
        }
    }
}
