/*
 * Reads a hide-on-page control from a 16-bit flag field that follows the record's first four
 * bytes. It then attaches itself to the current Page, replacing any earlier one on that page.
 */
using System.IO;
using System.Text;

namespace MelvoVik.HwpLib {
    public class PageHide : Control {
        public const string ID = "pghd";

        /// <summary>머리말 감추기</summary>
        public bool Header { get; private set; } = false;

        /// <summary>꼬리말 감추기</summary>
        public bool Footer { get; private set; } = false;

        /// <summary>배경 그림 감추기</summary>
        public bool Background { get; private set; } = false;

        /// <summary>테두리 감추기</summary>
        public bool Border { get; private set; } = false;

        /// <summary>동봉 무늬 감추기</summary>
        public bool Fill { get; private set; } = false;

        /// <summary>쪽 번호 위치 감추기</summary>
        public bool NumberPosition { get; private set; } = false;

        public PageHide(HwpContext context, HwpRecord _record) : base(context, _record) {
            using (MemoryStream Stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4))
            using (BinaryReader Reader = new BinaryReader(Stream, Encoding.Unicode)) {
                // Bits 0-5 each hide one item and higher bits are ignored. For example, 0x0003
                // hides only the header and footer.
                ushort dwProperty = Reader.ReadUInt16();
                if ((dwProperty & 0x0001) == 0x0001) Header = true;
                if ((dwProperty & 0x0002) == 0x0002) Footer = true;
                if ((dwProperty & 0x0004) == 0x0004) Background = true;
                if ((dwProperty & 0x0008) == 0x0008) Border = true;
                if ((dwProperty & 0x0010) == 0x0010) Fill = true;
                if ((dwProperty & 0x0020) == 0x0020) NumberPosition = true;
            }

            // Flags that are not set keep their false defaults, and this assignment makes the
            // control the Page's PageHide.
            Page page = context.GetContext<Page>();
            page.PageHide = this;
        }
    }
}
