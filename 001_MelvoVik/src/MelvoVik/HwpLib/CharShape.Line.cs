/*
 * The other part of the partial CharShape: the underline's line shape as a label.
 */
namespace MelvoVik.HwpLib
{
    public partial class CharShape
    {
        /// <summary>
        /// 글자의 밑줄 선 모양을 반환.
        /// </summary>
        public string UnderlineShape
        {
            get { return Constants.COMMON_LINE_SHAPE[UnderlineShapeValue]; }
        }
    }
}
