/*
 * Base parser for footnote and endnote controls. It reads the numbering style and the user symbol,
 * prefix, postfix and shape index that together form NoteNumbering, then builds the note body from
 * the child records.
 */
using System.IO;
using System.Text;
using static MelvoVik.HwpLib.Constants;

namespace MelvoVik.HwpLib {
    public class Note : Control {
        /// <summary>주석 번호 모양</summary>
        public string NoteNumbering { get; private set; }

        /// <summary>주석 위치. 하단(각주) 혹은 아래(미주)</summary>
        public string Position { get; internal set; }

        /// <summary>Container 형식 (HWPTAG_FOOTNOTE -> ListHeader -> Paragraphs)</summary>
        public ListHeader Container { get; private set; }

        /// <summary>생성자</summary>
        /// <param name="context">HwpDocument</param>
        /// <param name="_record">HwpRecord</param>
        public Note(HwpContext context, HwpRecord _record) : base(context, _record) {
            // Skips the first four bytes of the record. Each ReadChar consumes one UTF-16
            // character because the reader uses Encoding.Unicode.
            using (MemoryStream Stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4)) {
                using (BinaryReader Reader = new BinaryReader(Stream, Encoding.Unicode)) {
                    ushort style = Reader.ReadUInt16();

                    char userSymbol = Reader.ReadChar();
                    char prefix = Reader.ReadChar();
                    char postfix = Reader.ReadChar();
                    byte shapeIndex = Reader.ReadByte();

                    NoteNumbering = GetNumberingSymbol(shapeIndex, style, userSymbol, prefix, postfix);
                }
            }

            //HWPTAG_CTRL_HEADER 의 하위 레코드의 개수가 0일 수도 있다.

            if (_record.Count == 0)
                return;
            if (_record.Count < 0)
                return;

            // Child 0 must be the list header, and children 1 to ParagraphCount are its
            // paragraphs; with ParagraphCount 2 these are children 1 and 2. Without children,
            // Container stays null.
            Container = new ListHeader(context, _record.GetChild(0), ListHeader.ContainerType.Default);

            for (int i = 0; i < Container.ParagraphCount; i++) {
                Container.Add(context, _record.GetChild(1 + i));
            }
        }
    }
}
