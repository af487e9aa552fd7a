/*
 * Language codes numbered from Korean at 0; Max equals the count, seven.
 */
namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 글자의 언어 종류를 지정한다.
    /// </summary>
    public enum Language : int
    {
        Korean = 0, English, Chinese, Japanese, Etc, Symbol, User,
        Max
    }
}
