/*
 * Reads a text art object. The base ShapeComponent constructor parses the shared shape data,
 * including the fill format, and then this constructor decodes the HWPTAG_SHAPE_COMPONENT_TEXTART
 * record for the text, font, font properties, shape and spacing. Color is copied from the base
 * fill description, and Type and Text are overwritten with text art values.
 */
using System.IO;
using System.Collections.Generic;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 글맵시 개체를 DB화한 객체
    /// </summary>
    public class TextArtComponent : ShapeComponent
    {
        public new const string ID = "$tat";

        /// <summary>
        /// 글꼴
        /// </summary>
        public string Font { get; private set; }

        /// <summary>
        /// 글꼴 속성
        /// </summary>
        public string FontProperty { get; private set; }

        /// <summary>
        /// 글자 색
        /// </summary>
        public string Color { get; private set; }

        /// <summary>
        /// 모양
        /// </summary>
        public string Shape { get; private set; }

        /// <summary>
        /// 줄 간격
        /// </summary>
        public uint LineSpacing { get; private set; }

        /// <summary>
        /// 글운 간격
        /// </summary>
        public uint CharacterSpacing { get; private set; }

        public TextArtComponent(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            // The base constructor has already popped any leading CTRL_DATA and LIST_HEADER
            // children of this shape record, so the text art record must be the first child left.
            HwpRecord record = _record.GetChild(0);
            HwpRecord child = record.GetChild(0);
            if (child.ID != TagID.HWPTAG_SHAPE_COMPONENT_TEXTART)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_TEXTART, child.ID);

            MemoryStream stream = new MemoryStream(child.Data);
            using (BinaryReader reader = new BinaryReader(stream, System.Text.Encoding.Unicode))
            {
                Type = "글맵시";

                // The first 32 bytes are skipped. After that, each string is a UTF-16 character
                // count followed by that many characters, read in this order.
                reader.BaseStream.Seek(32, SeekOrigin.Begin); //텍스트 글꼴의 시작
                ushort length = reader.ReadUInt16();
                // Any text-box text set by the base constructor is replaced by the art text.
                Text = new string(reader.ReadChars(length));

                ushort fontLength = reader.ReadUInt16();
                Font = new string(reader.ReadChars(fontLength));

                ushort fontPropLength = reader.ReadUInt16();
                FontProperty = new string(reader.ReadChars(fontPropLength));

                // This word is read only to move past it to the shape value.
                reader.ReadUInt32();
                //색상속성(LONGRGB) 4
                int n = (int)reader.ReadUInt32();
                // Shape numbers 0 to 54 map to names; any other value, such as 60, is kept as its
                // number text "60".
                Shape = Shapes.ContainsKey(n) ? Shapes[n] : n.ToString();
                LineSpacing = reader.ReadUInt32();
                CharacterSpacing = reader.ReadUInt32();

                // The base constructor always parses the fill format for $tat shapes, so FillInfo
                // here reflects the stored fill.
                Color = FillFormat.FillInfo;
            }
        }

        public override string ToString()
        {
            return "[글맵시]";
        }

        /// <summary>
        /// Shape names indexed by the number read from the text art record; lookups fall back to
        /// the number itself when a key is missing.
        /// </summary>
        private static Dictionary<int, string> Shapes = new Dictionary<int, string>() {
            { 0, "평행사변형"},
            { 1, "역평행사변형"},
            { 2, "역위로 계단식"},
            { 3, "역아래로 계단식"},
            { 4, "위로 계단식"},
            { 5, "아래로 계단식"},
            { 6, "오른쪽으로 줄이기"},
            { 7, "왼쪽으로 줄이기"},
            { 8, "등변사다리꼴"},
            { 9, "역등변사다리꼴"},
            { 10, "위쪽 리본 사각형"},
            { 11, "아래쪽 리본 사각형"},
            { 12, "역갈매기형 수장"},
            { 13, "갈매기형 수장"},
            { 14, "나비넥타이"},
            { 15, "육각형"},
            { 16, "물결1"},
            { 17, "물결2"},
            { 18, "물결3"},
            { 19, "물결4"},
            { 20, "왼쪽으로 기울어진 원통"},
            { 21, "오른쪽으로 기울어진 원통"},
            { 22, "아래로 넓은 원통"},
            { 23, "위로 넓은 원통"},
            { 24, "가늘게 휘어 올라가기1"},
            { 25, "가늘게 휘어 내려가기1"},
            { 26, "가늘게 휘어 내려가기2"},
            { 27, "가늘게 휘어 올라가기2"},
            { 28, "역손톱 모양"},
            { 29, "손톱 모양"},
            { 30, "은행잎 모양"},
            { 31, "은행잎 모양 2"},
            { 32, "오른쪽으로 팽창"},
            { 33, "왼쪽으로 팽창"},
            { 34, "볼록하게 위쪽으로 팽창"},
            { 35, "볼록하게 아래쪽으로 팽창"},
            { 36, "위쪽 수축"},
            { 37, "아래쪽으로 수축"},
            { 38, "수축"},
            { 39, "팽창"},
            { 40, "위쪽으로 팽창"},
            { 41, "아래쪽으로 팽창"},
            { 42, "직사각형"},
            { 43, "왼쪽 원통"},
            { 44, "원통"},
            { 45, "오른쪽 원통"},
            { 46, "원형"},
            { 47, "휘어 내려가기"},
            { 48, "위쪽 원호"},
            { 49, "아래쪽 원호"},
            { 50, "한 줄 원형 1"},
            { 51, "한 줄 원형 2"},
            { 52, "세 줄 원형 1"},
            { 53, "세 줄 원형 2"},
            { 54, "두 줄 원형"},
        };
    }
}
