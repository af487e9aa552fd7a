/*
 * Describes a fill made of up to three parts: colour, gradient and image. Bits in a leading 32-bit
 * type word flag each part, and the parts are read from a shared BinaryReader in that fixed order.
 * Parts that are not flagged get zeroed placeholders. FillInfo summarises the fill, with image
 * taking precedence over gradient and gradient over colour.
 */
using System.IO;

namespace MelvoVik.HwpLib
{
    public class FillFormat
    {
        public FillFormat()
        {
            FillType = 0;
            ColorFill = new BorderFill.ColorFill(0, 0, 0);
            GradientFill = new BorderFill.GradientFill(0, 0, 0, 0, 0);
            ImageFill = new BorderFill.ImageFill(0, 0, 0, 0, 0);
            IsColorFillUsed = false;
            IsGradientFillUsed = false;
            IsImageFillUsed = false;

            FillInfo = "없음";
        }

        /// <summary>
        /// The reader must sit on the type word; on return it sits after the last flagged part, so
        /// the caller can keep reading from the same stream.
        /// </summary>
        public FillFormat(HwpContext context, BinaryReader br)
        {
            this.FillType = br.ReadUInt32();
            // Bit value 1 means colour, 4 gradient and 2 image, but the reading order stays
            // colour, gradient, image whatever the bits are.
            this.IsColorFillUsed = (this.FillType & 1) == 1;
            this.IsGradientFillUsed = (this.FillType & 4) == 4;
            this.IsImageFillUsed = (this.FillType & 2) == 2;
            if (this.IsColorFillUsed) this.ColorFill = new BorderFill.ColorFill(br);
            else this.ColorFill = new BorderFill.ColorFill(0, 0, 0);
            if (this.IsGradientFillUsed) this.GradientFill = new BorderFill.GradientFill(br);
            else this.GradientFill = new BorderFill.GradientFill(0, 0, 0, 0, 0);
            if (this.IsImageFillUsed)
            {
                this.ImageFill = new BorderFill.ImageFill(br);
                // The value is copied out, given its Binary and assigned back, so the change
                // reaches the property even if ImageFill is a value type. ID 1 selects meta entry
                // 0.
                BorderFill.ImageFill _ImageFill = this.ImageFill;
                _ImageFill.Binary = context.GetMeta<BinaryData>(this.ImageFill.ID - 1);
                this.ImageFill = _ImageFill;
            }
            else this.ImageFill = new BorderFill.ImageFill(0, 0, 0, 0, 0);

            // Example: type 5 sets colour and gradient, so FillInfo is "그라데이션" plus the gradient
            // text.
            if (this.IsImageFillUsed) this.FillInfo = "이미지 " + this.ImageFill.ToString();
            else if (this.IsGradientFillUsed) this.FillInfo = "그라데이션 " + this.GradientFill.ToString();
            else if (this.IsColorFillUsed) this.FillInfo = this.ColorFill.ToString();
            else this.FillInfo = "없음";
        }

        public uint FillType { get; private set; }

        public bool IsColorFillUsed { get; private set; }

        public bool IsGradientFillUsed { get; private set; }

        public bool IsImageFillUsed { get; private set; }

        public BorderFill.ColorFill ColorFill { get; private set; }

        public BorderFill.GradientFill GradientFill { get; private set; }

        public BorderFill.ImageFill ImageFill { get; private set; }

        public string FillInfo { get; private set; }
    }
}
