using System;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 선의 위치를 결정합니다.
    /// </summary>
    [Flags]
    public enum LineFlag : uint
    {
        /// <summary>
        /// 아무 선도 가지지 않습니다.
        /// </summary>
        None = 0,
        /// <summary>
        /// 박스의 바깥 위쪽에 있는 선입니다.
        /// </summary>
        Top = 0x01,
        /// <summary>
        /// 박스의 바깥 아래쪽에 있는 선입니다.
        /// </summary>
        Bottom = 0x02,
        /// <summary>
        /// 박스의 바깥 왼쪽에 있는 선입니다.
        /// </summary>
        Left = 0x08,
        /// <summary>
        /// 박스의 바깥 오른쪽에 있는 선입니다.
        /// </summary>
        Right = 0x04
    };
}
