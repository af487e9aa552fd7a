/*
 * Reads a ruby-text control: a main text, a sub text placed above, below or in the middle, a size,
 * a paragraph style and an alignment. ControlText exposes only the main text.
 */
using System.IO;
using System.Text;
using static MelvoVik.HwpLib.Constants;

namespace MelvoVik.HwpLib {
    public class Subtext : Control {
        public const string ID = "tdut";

        /// <summary>주 텍스트</summary>
        public string MainText { get; private set; }

        /// <summary>보조 텍스트</summary>
        public string SubText { get; private set; }

        /// <summary>위치</summary>
        public string Position { get; private set; }

        /// <summary>문단 스타일</summary>
        public string Style { get; private set; }

        /// <summary>정렬</summary>
        public string Align { get; private set; }

        public Subtext(HwpContext context, HwpRecord _record) : base(context, _record) {
            // The first four bytes are skipped. The reader is closed only at the end of the
            // constructor.
            var Stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
            var Reader = new BinaryReader(Stream, Encoding.Unicode);

            // Lengths count UTF-16 characters, so a length of 3 reads 6 bytes and decodes 3
            // characters.
            ushort MainTextLength = Reader.ReadUInt16(); //주 텍스트의 길이
            byte[] MainTextData = Reader.ReadBytes(MainTextLength * 2);
            MainText = Encoding.Unicode.GetString(MainTextData); //주 텍스트

            ushort SubTextLength = Reader.ReadUInt16(); //보조 텍스트의 길이
            byte[] SubTextData = Reader.ReadBytes(SubTextLength * 2);
            SubText = Encoding.Unicode.GetString(SubTextData); //보조 텍스트

            uint position = Reader.ReadUInt32(); //위치

            // Positions outside 0-2 leave Position null.
            switch (position) {
                case 0: Position = "위"; break;
                case 1: Position = "아래"; break;
                case 2: Position = "가운데"; break;
            }
            uint dSize = Reader.ReadUInt32(); //size
            uint dStyle = Reader.ReadUInt32(); //style
            int iStyle = (int)Reader.ReadUInt32(); //문단스타일의 ID
            // A style flag of 0 gives 없음. Otherwise the style ID is passed to GetMeta as read and
            // the style's LocalName is kept.
            Style = (dStyle == 0) ? "없음" : context.GetMeta<Style>(iStyle).LocalName;
            uint dAlign = Reader.ReadUInt32(); //정렬 방식

            // Alignment codes 0-5 map to labels; any other code leaves Align null.
            switch (dAlign) {
                case 0: Align = "양쪽 정렬" ; break;                
                case 1: Align = "왼쪽 정렬" ; break;
                case 2: Align = "오른쪽 정렬"; break;
                case 3: Align = "가운데 정렬"; break;
                case 4: Align = "배분 정렬"; break;
                case 5: Align = "나눔 정렬"; break;
            }

            Reader.Close();
        }

        /// <summary>
        /// Returns only the main text; the sub text is not included.
        /// </summary>
        public override string ControlText() {
            return MainText;
        }

        public override string ToString() {
            return "[덧말]";
        }
    }
}
