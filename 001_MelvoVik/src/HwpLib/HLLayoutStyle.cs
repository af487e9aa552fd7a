/*
 * Names how an object and body text are laid out, with each member taking its byte value from
 * HLConstant.
 */
namespace HwpLib
{
    /// <summary>
    /// 개체와 본문의 배치 방식 (HLConstant.LAYOUT_*)
    /// </summary>
    public enum HLLayoutStyle : byte
    {
        /// <summary>
        /// Every LAYOUT constant must fit in a byte, or the enum won't compile.
        /// </summary>
        NORMAL = HLConstant.LAYOUT_NONE,
        LEFT = HLConstant.LAYOUT_LEFT,
        RIGHT = HLConstant.LAYOUT_RIGHT,
        BOTH = HLConstant.LAYOUT_BOTH,
        BIGGER = HLConstant.LAYOUT_LARGE,
        OCCPY = HLConstant.LAYOUT_FULL
    }
}
