/*
 * Parses the type-specific payload of drawing objects in an HWP document: OLE objects, pictures,
 * text art, rectangles, lines, ellipses and polygons. Each constructor lets the ShapeComponent
 * base handle the record first. It then takes the first child of the first child and checks that
 * its tag matches the expected shape tag, throwing HWPInvalidTagException with the expected and
 * actual tags if it does not. It then reads that child's bytes with a BinaryReader in a fixed
 * order, so each field's offset depends on every read before it. OLE and picture objects also
 * resolve a binary-data id through _doc.Information and fetch the matching bytes from the current
 * file.
 */
using System;
using System.Drawing;
using System.IO;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
    /// <summary>
    /// Holds the extent of an OLE object and its raw embedded bytes, and Export writes those bytes
    /// out unchanged.
    /// </summary>
    public class OLEComponent : ShapeComponent
    {
        /// <summary>
        /// A four-character control tag, like the ID constants of the other shape classes below.
        /// </summary>
        public const string ID = "$ole";

        public int ExtentWidth { get; private set; }
        public int ExtentHeight { get; private set; }

        public BinaryData OLE { get; private set; }
        public byte[] Data { get; private set; }


        public OLEComponent(Document _doc, uint _version, HwpRecord _record) : base(_doc, _version, _record) {
            // Both GetChild calls use index 0, so the payload must be the first child of the first
            // child, and the tag check below rejects anything else.
            var container           = _record.GetChild(0);
            var ole                 = container.GetChild(0);
            if (ole.ID != TagID.HWPTAG_SHAPE_COMPONENT_OLE)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_OLE, ole.ID);

            // Payload layout: a 32-bit property word, width and height as signed 32-bit values, a
            // 16-bit binary-data id, then the outline color, thickness and property, 26 bytes in
            // all.
            var stm = new MemoryStream(ole.Data);
            using (var reader = new BinaryReader(stm)) {
                Type = "차트";
                uint property   = reader.ReadUInt32();
                ExtentWidth     = reader.ReadInt32();
                ExtentHeight    = reader.ReadInt32();
                ushort id       = reader.ReadUInt16();
                // The stored id is reduced by one before the lookup (a stored 3 is passed as 2),
                // and that entry's ID and Extension then select the bytes in the current file.
                OLE             = _doc.Information.GetBinaryData(id - 1);
                Data            = _doc.CurrentFile.GetBinaryData(OLE.ID, OLE.Extension);

                // 4 바이트 Line Color
                uint lc = reader.ReadUInt32();
                // 4 바이트 Line Thickness
                int lt  = reader.ReadInt32();
                // 4 바이트 LineProperty
                uint lp = reader.ReadUInt32();
                // Here the outline fields come after the binary-data id, whereas PictureComponent
                // reads them at the very start of its payload.
                this.LineFormat = new LineFormat(lc, lt, lp);
            }
        }

        /// <summary>
        /// Writes Data as is and replaces any existing file, and a null Data makes
        /// File.WriteAllBytes throw ArgumentNullException.
        /// </summary>
        public void Export(string _filename) {
            File.WriteAllBytes(_filename, Data);
        }

        public override string ToString() {
            return "[OLE]";
        }
    }

    /// <summary>
    /// Reads a picture shape: its outline, crop box, inner margins, tone settings and the image
    /// itself, which is decoded into a System.Drawing.Image when its bytes can be read.
    /// </summary>
    public class PictureComponent : ShapeComponent
    {
        public const string ID = "$pic";

        public BinaryData Image { get; private set; }
        public Image ImageSource { get; private set; }

        public int CropLeft { get; private set; }
        public int CropTop { get; private set; }
        public int CropRight { get; private set; }
        public int CropBottom { get; private set; }

        public string InnerLeftMargin { get; private set; }
        public string InnerRightMargin { get; private set; }
        public string InnerTopMargin { get; private set; }
        public string InnerBottomMargin { get; private set; }

        public sbyte Brightness { get; private set; }
        public sbyte Contrast { get; private set; }
        public byte ImageEffect { get; private set; }

        public PictureComponent(Document _doc, uint _version, HwpRecord _record) : base(_doc, _version, _record) {
            var container = _record.GetChild(0);
            var pic = container.GetChild(0);
            if (pic.ID != TagID.HWPTAG_SHAPE_COMPONENT_PICTURE)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_PICTURE, pic.ID);

            var stm = new MemoryStream(pic.Data);
            using (var reader = new BinaryReader(stm)) {
                Type = "그림";
                // Unlike the OLE payload, the outline's color, thickness and property open this
                // payload.
                uint lineColor = reader.ReadUInt32();
                int lineThick = reader.ReadInt32();
                uint lineProp = reader.ReadUInt32();

                this.LineFormat = new LineFormat(lineColor, lineThick, lineProp);

                // 테두리 정보를 읽고, 그 다음 Original Size 를 읽고
                int[] border = new int[4];
                int[] original = new int[4];

                // The border block and the original-size block are four signed 32-bit values each,
                // 32 bytes that must be consumed before the crop fields.
                for (int i = 0; i < 4; i++)
                    border[i] = reader.ReadInt32();

                for (int i = 0; i < 4; i++)
                    original[i] = reader.ReadInt32();

                // The crop values are kept exactly as stored, and CropRight and CropBottom are
                // rewritten below only when the image decodes.
                CropLeft   = reader.ReadInt32();
                CropTop    = reader.ReadInt32();
                CropRight  = reader.ReadInt32();
                CropBottom = reader.ReadInt32();

                // Each margin is an unsigned 16-bit value turned into a string by
                // Constants.PointTomm with an argument of 2.
                InnerLeftMargin = Constants.PointTomm(reader.ReadUInt16(), 2);
                InnerRightMargin = Constants.PointTomm(reader.ReadUInt16(), 2);
                InnerTopMargin = Constants.PointTomm(reader.ReadUInt16(), 2);
                InnerBottomMargin = Constants.PointTomm(reader.ReadUInt16(), 2);

                // 밝기, 명암
                Brightness = reader.ReadSByte();
                Contrast = reader.ReadSByte();

                // 이미지 효과ㅏ
                ImageEffect = reader.ReadByte();

                // Same adjustment as in OLEComponent: the stored id minus one selects the
                // binary-data entry.
                ushort imgID = reader.ReadUInt16();                        
                Image = _doc.Information.GetBinaryData(imgID - 1);

                var data = _doc.CurrentFile.GetBinaryData(Image.ID, Image.Extension);
                // With no bytes, ImageSource stays null and all four crop values keep what was
                // read from the payload.
                if (data != null) {
                    try {
                        // The stream stays open for the lifetime of the image.
                        var imgstm = new MemoryStream(data);
                        ImageSource = System.Drawing.Image.FromStream(imgstm);
                        // The decoded pixel width and height go through Constants.PixelToPoint
                        // before they are compared with the crop values.
                        int cropWidth = Constants.PixelToPoint(ImageSource.Size.Width),
                            cropHeight = Constants.PixelToPoint(ImageSource.Size.Height);
                        // Right and bottom become the size minus the stored value, clamped to the
                        // range 0 to the size. With cropWidth 1000, a stored 200 gives 800, 1200
                        // gives 0 and -100 gives 1000.
                        CropRight = Math.Min(Math.Max(cropWidth - CropRight, 0), cropWidth);
                        CropBottom = Math.Min(Math.Max(cropHeight - CropBottom, 0), cropHeight);
                    }
                    catch (Exception ex) {
                        HLLog.Log(ex.Message);
                        HLLog.Log(ex.StackTrace);
                    }
                }
            }

            
        }


        public override string ToString() {
            return "[그림]";
        }
    }

    /// <summary>
    /// Reads text art: the text, the font name, a font property string, a shape name and the line
    /// and character spacing.
    /// </summary>
    public class TextArtComponent : ShapeComponent
    {
        public const string ID = "$tat";

        public string Font { get; private set; }
        public string FontProperty { get; private set; }
        public string Color { get; private set; }
        public string Shape { get; private set; } // TextArtShape;
        public uint LineSpacing { get; private set; }
        public uint CharacterSpacing { get; private set; } 

        /// <summary>
        /// Maps shape numbers 0 through 54 to display names, and any number outside that set is
        /// shown as its decimal digits.
        /// </summary>
        static System.Collections.Generic.Dictionary<int, string> Shapes =
	        new System.Collections.Generic.Dictionary<int, string>()
	        {
	            {0, "평행사변형"},
			    {1, "역평행사변형"},
			    {2, "역위로 계단식"},
			    {3, "역아래로 계단식"},
                {4, "위로 계단식"},
                {5, "아래로 계단식"},
                {6, "오른쪽으로 줄이기"},
                {7, "왼쪽으로 줄이기"},
                {8, "등변사다리꼴"},
                {9, "역등변사다리꼴"},
                {10, "위쪽 리본 사각형"},
                {11, "아래쪽 리본 사각형"},
                {12, "역갈매기형 수장"},
                {13, "갈매기형 수장"},
                {14, "나비넥타이"},
                {15, "육각형"},
                {16, "물결1"},
                {17, "물결2"},
                {18, "물결3"},
                {19, "물결4"},
                {20, "왼쪽으로 기울어진 원통"},
                {21, "오른쪽으로 기울어진 원통"},
                {22, "아래로 넓은 원통"},
                {23, "위로 넓은 원통"},
                {24, "가늘게 휘어 올라가기1"},
                {25, "가늘게 휘어 내려가기1"},
                {26, "가늘게 휘어 내려가기2"},
                {27, "가늘게 휘어 올라가기2"},
                {28, "역손톱 모양"},
                {29, "손톱 모양"},
                {30, "은행잎 모양"},
                {31, "은행잎 모양 2"},
                {32, "오른쪽으로 팽창"},
                {33, "왼쪽으로 팽창"},
                {34, "볼록하게 위쪽으로 팽창"},
                {35, "볼록하게 아래쪽으로 팽창"},
                {36, "위쪽 수축"},
                {37, "아래쪽으로 수축"},
                {38, "수축"},
                {39, "팽창"},
                {40, "위쪽으로 팽창"},
                {41, "아래쪽으로 팽창"},
                {42, "직사각형"},
                {43, "왼쪽 원통"},
                {44, "원통"},
                {45, "오른쪽 원통"},
                {46, "원형"},
                {47, "휘어 내려가기"},
                {48, "위쪽 원호"},
                {49, "아래쪽 원호"},
                {50, "한 줄 원형 1"},
                {51, "한 줄 원형 2"},
                {52, "세 줄 원형 1"},
                {53, "세 줄 원형 2"},
                {54, "두 줄 원형"}
            };


        public TextArtComponent(Document _doc, uint _version, HwpRecord _record) : base(_doc, _version, _record) {
            var container = _record.GetChild(0);
            var tat = container.GetChild(0);
            if (tat.ID != TagID.HWPTAG_SHAPE_COMPONENT_TEXTART)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_TEXTART, tat.ID);

            var stm = new MemoryStream(tat.Data);            
            // With Unicode encoding, ReadChars consumes UTF-16 code units, so a count of 5 reads
            // 10 bytes for ordinary characters.
            using (var reader = new BinaryReader(stm, System.Text.Encoding.Unicode)) {
                Type = "글맵시";
                // Moves to offset 32 by position instead of reading the bytes before it, so the
                // string fields always start there.
                reader.BaseStream.Seek(32, SeekOrigin.Begin);
                // Each string is a 16-bit character count followed by that many characters, and a
                // count of 0 yields an empty string.
                ushort len = reader.ReadUInt16();
                this.Text = new string(reader.ReadChars(len));

                ushort len2 = reader.ReadUInt16();
                this.Font = new string(reader.ReadChars(len2));

                ushort len3 = reader.ReadUInt16();
                this.FontProperty = new string(reader.ReadChars(len3));

                // Two 32-bit values follow the strings, and the second one selects the entry in
                // Shapes.
                uint shape = reader.ReadUInt32();
                int shapeNum = (int)reader.ReadUInt32();

                // For example, 4 yields the name stored under key 4, while 60 yields the string
                // "60".
                this.Shape = Shapes.ContainsKey(shapeNum) ? Shapes[shapeNum] : shapeNum.ToString();
                this.LineSpacing = reader.ReadUInt32();
                this.CharacterSpacing = reader.ReadUInt32();

                // Color comes from the inherited FillFormat's FillInfo, not from this payload.
                this.Color = this.FillFormat.FillInfo;
            }
        }

        public override string ToString() {
            return "[글맵시]";
        }
    }

    /// <summary>
    /// Reads a rectangle's corner ratio byte and turns it into both the Radius text and the Type
    /// label.
    /// </summary>
    public class RectComponent : ShapeComponent
    {
        public const string ID = "$rec";

        /// <summary>
        /// 사각형 곡률
        /// </summary>
        public string Radius { get; private set; }

        public RectComponent(Document _doc, uint _version, HwpRecord _record) : base(_doc, _version, _record) {
            var container = _record.GetChild(0);
            var rect = container.GetChild(0);
            if (rect.ID != TagID.HWPTAG_SHAPE_COMPONENT_RECTANGLE)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_RECTANGLE, rect.ID);

            var stm = new MemoryStream(rect.Data);
            using (var reader = new BinaryReader(stm)) {
                // The ratio is a single byte from 0 to 255, and only 0, 20 and 50 get named
                // labels.
                byte ratio = reader.ReadByte();

                switch (ratio) {
                    case 0:
                        Radius = "직각";
                        this.Type = "사각형";
                        break;
                    case 20:
                        Radius = "둥근 모양";
                        this.Type = "모서리가 둥근 사각형";
                        break;
                    case 50:
                        Radius = "반원";
                        this.Type = "반원 사각형";
                        break;
                    // Any other ratio is shown as a percentage, so a byte of 35 gives a Radius
                    // text ending in 35%.
                    default:
                        Radius = string.Format("곡률 {0}%", ratio);
                        this.Type = "곡률이 지정된 사각형";
                        break;
                }

                // Four x values and then four y values follow, 32 bytes stored as two separate
                // runs rather than as x/y pairs.
                int[] x0 = new int[4];
                for (int i = 0; i < 4; i++)
                    x0[i] = reader.ReadInt32();
                
                int[] y0 = new int[4];
                for (int i = 0; i < 4; i++)
                    y0[i] = reader.ReadInt32();
            }
        }

        public override string ToString() {
            return "[사각형]";
        }
    }

    public class LineComponent : ShapeComponent
    {
        public const string ID = "$lin";

        public string Radius { get; private set; }

        public LineComponent(Document _doc, uint _version, HwpRecord _record) : base(_doc, _version, _record) {
            var container = _record.GetChild(0);
            var linShape = container.GetChild(0);
            if (linShape.ID != TagID.HWPTAG_SHAPE_COMPONENT_LINE)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_LINE, linShape.ID);

            var stm = new MemoryStream(linShape.Data);
            // Payload: the start and end points as four signed 32-bit values, then a 16-bit
            // attribute, 18 bytes in all.
            using (var reader = new BinaryReader(stm)) {
                Type = "선";
                int x0 = reader.ReadInt32();
                int y0 = reader.ReadInt32();
                int x1 = reader.ReadInt32();
                int y1 = reader.ReadInt32();
                ushort attr = reader.ReadUInt16();
            }
        }

        public override string ToString() {
            return "[직선]";
        }
    }

    public class EllipseComponent : ShapeComponent
    {
        public const string ID = "$ell";

        public EllipseComponent(Document _doc, uint _version, HwpRecord _record) : base(_doc, _version, _record) {
            var container = _record.GetChild(0);
            var ell = container.GetChild(0);
            if (ell.ID != TagID.HWPTAG_SHAPE_COMPONENT_ELLIPSE)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_ELLIPSE, ell.ID);

            var stm = new MemoryStream(ell.Data);
            // Payload: a 32-bit attribute word followed by seven x/y pairs of signed 32-bit
            // values, 60 bytes in all. A shorter payload makes BinaryReader throw
            // EndOfStreamException.
            using (var reader = new BinaryReader(stm)) {
                Type = "타원";
                uint attr = reader.ReadUInt32();
                int x0 = reader.ReadInt32();
                int y0 = reader.ReadInt32();
                int x1 = reader.ReadInt32();
                int y1 = reader.ReadInt32();
                int x2 = reader.ReadInt32();
                int y2 = reader.ReadInt32();
                int x3 = reader.ReadInt32();
                int y3 = reader.ReadInt32();
                int x4 = reader.ReadInt32();
                int y4 = reader.ReadInt32();
                int x5 = reader.ReadInt32();
                int y5 = reader.ReadInt32();
                int x6 = reader.ReadInt32();
                int y6 = reader.ReadInt32();
            }
        }


        public override string ToString() {
            return "[타원]";
        }
    }


    public class PolygonComponent : ShapeComponent
    {
        public const string ID = "$pol";

        public PolygonComponent(Document _doc, uint _version, HwpRecord _record) : base(_doc, _version, _record) {
            var container = _record.GetChild(0);
            var pol = container.GetChild(0);
            if (pol.ID != TagID.HWPTAG_SHAPE_COMPONENT_POLYGON)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_POLYGON, pol.ID);

            var stm = new MemoryStream(pol.Data);
            using (var reader = new BinaryReader(stm)) {
                Type = "다각형";
                // The point count is an unsigned 16-bit value, so there are at most 65535 points,
                // and a count of 0 gives empty arrays and reads nothing more.
                ushort count = reader.ReadUInt16();
                int[] xs = new int[count];
                int[] ys = new int[count];

                // All x values come before all y values, so point i is (xs[i], ys[i]). With a
                // count of 3, the payload holds 2 + 12 + 12 = 26 bytes.
                for (int i = 0; i < count; i++)
                    xs[i] = reader.ReadInt32();

                for (int i = 0; i < count; i++)
                    ys[i] = reader.ReadInt32();
            }
        }


        public override string ToString() {
            return "[다각형]";
        }
    }
}
