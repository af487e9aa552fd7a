/*
 * Turns a line colour, width and 32-bit property word into readable labels: a colour string, width
 * in mm, line type, cap, arrow shapes and sizes, and arrow fill flags. One constructor takes the
 * three values directly; the other reads them, plus an outline byte, from a BinaryReader. Both
 * hand off to Read, which does all the decoding.
 */
using System.IO;

namespace MelvoVik.HwpLib
{
    public class LineFormat
    {
        /// <summary>
        /// Without an outline byte, Read uses 0, so OutlineStyle is "보통".
        /// </summary>
        public LineFormat(uint _color, int _width, uint _property)
        {
            this.Read(_color, _width, _property);
        }

        /// <summary>
        /// Consumes 13 bytes: colour, width, property and the outline byte.
        /// </summary>
        public LineFormat(HwpContext context, BinaryReader br)
        {
            uint color = br.ReadUInt32();
            int width = br.ReadInt32();
            uint property = br.ReadUInt32();
            byte outline = br.ReadByte();
            this.Read(color, width, property, outline);
        }

        public string LineColor { get; private set; }

        public string LineWidth { get; private set; }

        public string LineType { get; private set; }

        /* 선 끝 모양 */
        public string LineCapShape { get; private set; }

        public string ArrowStartShape { get; private set; }

        public string ArrowEndShape { get; private set; }

        public string ArrowStartSize { get; private set; }

        public string ArrowEndSize { get; private set; }

        /* 머리말/꼬리말 전용 */
        public string OutlineStyle { get; private set; }

        public bool IsStartArrowFill { get; private set; }

        public bool IsEndArrowFill { get; private set; }

        /// <summary>
        /// Bit layout: 0-5 line shape, 6-8 cap, 10-15 start arrow, 16-21 end arrow, 22-25 start
        /// size, 26-29 end size, 30 start fill, 31 end fill; bit 9 is not read. Table indexes out
        /// of range become "Unknown". Example: 0x00000401 gives shape 1, cap 0 and start arrow 1.
        /// </summary>
        private void Read(uint _color, int _width, uint _property, byte _outline = 0)
        {
            this.LineColor = _color.ToColorString();
            this.LineWidth = Constants.PointTomm(_width, 1);
            uint property = _property;
            uint line_shape = property & 0x3F;
            this.LineType = Constants.COMMON_LINE_SHAPE.Length <= (int)line_shape ? "Unknown" : Constants.COMMON_LINE_SHAPE[line_shape];
            uint line_cap = (property >> 6) & 0x7;
            this.LineCapShape = Constants.LINE_CAP.Length <= (int)line_cap ? "Unknown" : Constants.LINE_CAP[line_cap];
            uint startarrow = (property >> 10) & 0x3F;
            this.ArrowStartShape = Constants.LINE_ARROW_SHAPE.Length <= (int)startarrow ? "Unknown" : Constants.LINE_ARROW_SHAPE[startarrow];
            uint endarrow = (property >> 16) & 0x3F;
            this.ArrowEndShape = Constants.LINE_ARROW_SHAPE.Length <= (int)endarrow ? "Unknown" : Constants.LINE_ARROW_SHAPE[endarrow];
            uint startsize = (property >> 22) & 0xF;
            this.ArrowStartSize = Constants.LINE_ARROW_SIZE.Length <= (int)startsize ? "Unknown" : Constants.LINE_ARROW_SIZE[startsize];
            uint endsize = (property >> 26) & 0xF;
            this.ArrowEndSize = Constants.LINE_ARROW_SIZE.Length <= (int)endsize ? "Unknown" : Constants.LINE_ARROW_SIZE[endsize];
            // Outline values above 2 leave OutlineStyle null.
            switch (_outline)
            {
                case 0:
                    this.OutlineStyle = "보통";
                    break;
                case 1:
                    this.OutlineStyle = "바깥쪽";
                    break;
                case 2:
                    this.OutlineStyle = "안쪽";
                    break;
            }

            this.IsStartArrowFill = ((property >> 30) & 1) == 1;
            // Shifting the unsigned word right by 31 leaves only the top bit, so no mask is
            // needed.
            this.IsEndArrowFill = (property >> 31) == 1;
        }
    }
}
