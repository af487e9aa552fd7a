/*
 * Parses colors and drawing effects from a binary stream. Each type reads its fields in a fixed
 * order, and HWPColor is nested inside the shadow and neon effects. A color reads a type code, the
 * fields for that color kind, a count, and then that many ColorEffect entries. RGB and CMYK unpack
 * single 32-bit values into bytes on access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace HwpLib
{
    /// <summary>
    /// Keeps the packed 32-bit value and extracts the channels when they are read. The top byte is
    /// ignored, so 0x00336699 gives R 0x33, G 0x66, B 0x99.
    /// </summary>
    public struct RGB
    {
        private UInt32 value;
        public Byte R { get => (Byte)((value & 0xFF0000) >> 16); }
        public Byte G { get => (Byte)((value & 0x00FF00) >> 8); }
        public Byte B { get => (Byte)(value & 0x0000FF); }

        public RGB(UInt32 xrgb)
        {
            this.value = xrgb;
        }
    }

    /// <summary>
    /// Each channel is one byte of the packed value, with C in the top byte and K in the bottom
    /// byte.
    /// </summary>
    public struct CMYK
    {
        UInt32 value;
        public Byte C { get => (Byte)((value & 0xFF00_0000) >> 24); }
        public Byte M { get => (Byte)((value & 0x00FF_0000) >> 16); }
        public Byte Y { get => (Byte)((value & 0x0000_FF00) >> 8); }
        public Byte K { get => (Byte)(value & 0x0000_00FF); }

        public CMYK(UInt32 cmyk)
        {
            this.value = cmyk;
        }
    }

    /// <summary>
    /// Only the fields of the kind named by Type are read. All the other properties keep their
    /// default zero values.
    /// </summary>
    public class HWPColor
    {
        public int Type { get; private set; }
        public RGB RGB { get; private set; }
        public CMYK CMYK { get; private set; }
        public Int32 SchemaType { get; private set; }
        public Int32 SystemType { get; private set; }
        public Int32 PresetType { get; private set; }
        public Single ScR { get; private set; }
        public Single ScG { get; private set; }
        public Single ScB { get; private set; }
        public Single H { get; private set; }
        public Single S { get; private set; }
        public Single L { get; private set; }
        public ColorEffect[] Effects { get; private set; }
        internal HWPColor(BinaryReader br)
        {
            Type = br.ReadInt32();
            // An unlisted type reads no color fields and goes straight to the effect count.
            switch (Type)
            {
                case 0://RGB
                    RGB = new RGB(br.ReadUInt32());
                    break;
                case 1://CMYK
                    CMYK = new CMYK(br.ReadUInt32());
                    break;
                case 2://SCHEMA
                    SchemaType = br.ReadInt32();
                    break;
                case 3://SYSTEM
                    SystemType = br.ReadInt32();
                    break;
                case 4://PRESET
                    PresetType = br.ReadInt32();
                    break;
                case 5://SCRGB
                    ScR = br.ReadSingle();
                    ScG = br.ReadSingle();
                    ScB = br.ReadSingle();
                    break;
                case 6://HSL
                    H = br.ReadSingle();
                    S = br.ReadSingle();
                    L = br.ReadSingle();
                    break;
            }
            // The effect count is read after the color fields for every type. A count of 0 gives
            // an empty Effects array.
            uint count = br.ReadUInt32();
            var effects = new List<ColorEffect>();
            for (uint i = 0; i < count; i++)
            {
                effects.Add(new ColorEffect(br));
            }
            Effects = effects.ToArray();
        }
    }
    public struct ColorEffect
    {
        public String Type { get; private set; }
        public Single Value { get; private set; }
        internal ColorEffect(BinaryReader br)
        {
            int index = br.ReadInt32();
            // The index is range-checked against the known names. An out-of-range index such as 99
            // becomes the name "UNKNOWN(99)" rather than throwing.
            if (index >= 0 && index < HLConstant.COLOREFFECT_TYPE.Length)
            {
                Type = HLConstant.COLOREFFECT_TYPE[index];
            }
            else
            {
                Type = $"UNKNOWN({index})";
            }
            // The value is read in both branches, so an unknown effect still consumes the same
            // number of bytes as a known one.
            Value = br.ReadSingle();
        }
    }
    /// <summary>
    /// Reads a fixed run of shadow fields and then a full nested color. That color ends with its
    /// own effect list, so the shadow's total length varies with it.
    /// </summary>
    public class ShadowEffect
    {
        public int Style { get; private set; }
        public Single Opacity { get; private set; }
        public Single Blur { get; private set; }
        public Single Direction { get; private set; }
        public Single Distance { get; private set; }
        public Int32 Alignment { get; private set; }
        public Single SkewX { get; private set; }
        public Single SkewY { get; private set; }
        public Single ScaleX { get; private set; }
        public Single ScaleY { get; private set; }
        public Int32 RotationWith { get; private set; }
        public HWPColor Color { get; private set; }
        internal ShadowEffect(BinaryReader br)
        {
            Style = br.ReadInt32();
            Opacity = br.ReadSingle();
            Blur = br.ReadSingle();
            Direction = br.ReadSingle();
            Distance = br.ReadSingle();
            Alignment = br.ReadInt32();
            SkewX = br.ReadSingle();
            SkewY = br.ReadSingle();
            ScaleX = br.ReadSingle();
            ScaleY = br.ReadSingle();
            RotationWith = br.ReadInt32();
            Color = new HWPColor(br);
        }
    }
    /// <summary>
    /// Reads the opacity and radius and then a nested color, which carries its own effect list.
    /// </summary>
    public class NeonEffect
    {
        public Single Opacity { get; private set; }
        public Single Radius { get; private set; }
        public HWPColor Color { get; private set; }
        internal NeonEffect(BinaryReader br)
        {
            Opacity = br.ReadSingle();
            Radius = br.ReadSingle();
            Color = new HWPColor(br);
        }
    }
    /// <summary>
    /// Its only payload is a single radius value.
    /// </summary>
    public class SoftEdgeEffect
    {
        public Single Radius { get; private set; }
        internal SoftEdgeEffect(BinaryReader br)
        {
            Radius = br.ReadSingle();
        }
    }
    /// <summary>
    /// Unlike the shadow and neon effects, a reflection reads a fixed run of numbers and has no
    /// nested color.
    /// </summary>
    public class ReflectionEffect
    {
        public int Style { get; private set; }
        public Single Radius { get; private set; }
        public Single Direction { get; private set; }
        public Single Distance { get; private set; }
        public Single SkewX { get; private set; }
        public Single SkewY { get; private set; }
        public Single ScaleX { get; private set; }
        public Single ScaleY { get; private set; }
        public Int32 RotationStyle { get; private set; }
        public Single StartOpacity { get; private set; }
        public Single StartPosition { get; private set; }
        public Single EndOpacity { get; private set; }
        public Single EndPosition { get; private set; }
        public Single OffsetDirection { get; private set; }
        internal ReflectionEffect(BinaryReader br)
        {
            Style = br.ReadInt32();
            Radius = br.ReadSingle();
            Direction = br.ReadSingle();
            Distance = br.ReadSingle();
            SkewX = br.ReadSingle();
            SkewY = br.ReadSingle();
            ScaleX = br.ReadSingle();
            ScaleY = br.ReadSingle();
            RotationStyle = br.ReadInt32();
            StartOpacity = br.ReadSingle();
            StartPosition = br.ReadSingle();
            EndOpacity = br.ReadSingle();
            EndPosition = br.ReadSingle();
            OffsetDirection = br.ReadSingle();
        }
    }
}
