/*
 * Builds a picture shape from its nested picture record: a border line, four corner points, a crop
 * rectangle, inner margins, brightness, contrast, an effect byte and a binary-data ID. The ID
 * picks a BinaryData entry from the context. Its bytes, when present, are decoded with
 * System.Drawing into ImageSource, and the decoded size turns the right and bottom crop values
 * into distances from the image edges. Decoding failures are ignored, leaving ImageSource null and
 * the crop values as read.
 */
using System;
using System.Drawing;
using System.IO;

namespace MelvoVik.HwpLib
{
    public class PictureComponent : ShapeComponent
    {
        public new const string ID = "$pic";

        public BinaryData Image { get; private set; }

        public System.Drawing.Image ImageSource { get; private set; }

        /* 표 88 이미지를 크롭하는 경우, 크롭 영역 지정. src_Img 대비 */
        public int CropLeft { get; private set; }

        public int CropTop { get; private set; }

        public int CropRight { get; private set; }

        public int CropBottom { get; private set; }

        /* 표 88 본문과 이미지의 간격 조정 (inner_margin, 0~255) */
        public string InnerLeftMargin { get; private set; }

        public string InnerRightMargin { get; private set; }

        public string InnerTopMargin { get; private set; }

        public string InnerBottomMargin { get; private set; }

        public sbyte Brightness { get; private set; }

        public sbyte Contrast { get; private set; }

        public byte ImageEffect { get; private set; }

        public PictureComponent(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            HwpRecord subHwpRecord = _record.GetChild(0);
            HwpRecord subSubHwpRecord = subHwpRecord.GetChild(0);
            if (subSubHwpRecord.ID != TagID.HWPTAG_SHAPE_COMPONENT_PICTURE)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_PICTURE, subSubHwpRecord.ID);

            using var ms = new System.IO.MemoryStream(subSubHwpRecord.Data);
            using var br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode);
            Type = "그림";

            uint borderColor = br.ReadUInt32();
            int borderWidth = br.ReadInt32();
            uint borderProperty = br.ReadUInt32();
            // The border values come without an outline byte, so OutlineStyle is "보통".
            this.LineFormat = new LineFormat(borderColor, borderWidth, borderProperty);

            // All four X values come before all four Y values; reading them keeps the reader
            // aligned for the crop fields.
            int[] original_x = new int[4];
            int[] original_y = new int[4];
            for (int i = 0; i < 4; i++) original_x[i] = br.ReadInt32();
            for (int i = 0; i < 4; i++) original_y[i] = br.ReadInt32();

            this.CropLeft = br.ReadInt32();
            this.CropTop = br.ReadInt32();
            this.CropRight = br.ReadInt32();
            this.CropBottom = br.ReadInt32();
            this.InnerLeftMargin = Constants.PointTomm(br.ReadUInt16(), 2); // 이미지왼쪽 여백
            this.InnerRightMargin = Constants.PointTomm(br.ReadUInt16(), 2);    // 이미지오른쪽 여백
            this.InnerTopMargin = Constants.PointTomm(br.ReadUInt16(), 2);  // 이미지상단 여백
            this.InnerBottomMargin = Constants.PointTomm(br.ReadUInt16(), 2);   // 이미지하단 여백
            // Brightness and contrast are signed bytes, so they can be negative.
            this.Brightness = br.ReadSByte();
            this.Contrast = br.ReadSByte();
            this.ImageEffect = br.ReadByte();

            /* BinaryData에서 아이디로부터 찾아옴 */
            ushort binaryDataID = br.ReadUInt16();
            // Stored IDs start at 1, so ID 1 selects meta entry 0.
            this.Image = context.GetMeta<BinaryData>(binaryDataID - 1);

            var imageData = context.GetBinaryData(this.Image);

            // With no bytes, ImageSource stays null and CropRight and CropBottom keep their stored
            // values.
            if (imageData != null)
            {
                try
                {
                    var bin = new MemoryStream(imageData);
                    this.ImageSource = System.Drawing.Image.FromStream(bin);

                    var fullWidth = Constants.PixelToPoint(ImageSource.Size.Width);
                    var fullHeight = Constants.PixelToPoint(ImageSource.Size.Height);
                    // Both crop values end up between 0 and the full size in points. Example: a
                    // fullWidth of 60000 and a stored CropRight of 56000 give 4000; a stored 62000
                    // gives 0.
                    this.CropRight = Math.Min(Math.Max(0, fullWidth - CropRight), fullWidth);
                    this.CropBottom = Math.Min(Math.Max(0, fullHeight - CropBottom), fullHeight);
                }
                catch (Exception)
                {
                    /* Image로 만들어지지 않는 경우 패스 */
                }
            }
        }
        public override string ToString() { return "[그림]"; }
    }
}
