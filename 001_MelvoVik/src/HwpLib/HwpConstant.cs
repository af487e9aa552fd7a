/*
 * Declares bit flags for cell border sides, where Right is 0x04 and Left is 0x08, and three
 * vertical alignment values.
 */
using System;

namespace HwpLib
{
    [Flags]
    public enum LineFlag : uint
    {
        None = 0,
        Top = 0x01,
        Bottom = 0x02,
        Left = 0x08,
        Right = 0x04,
    }

    public enum VerticalAlign
    {
        Top = 0,
        Center = 1,
        Bottom = 2,
    }
}
