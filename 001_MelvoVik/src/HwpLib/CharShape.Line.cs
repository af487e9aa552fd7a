namespace HwpLib
{
    public partial struct CharShape
    {
        /// <summary>
        /// 밑줄 모양 문자열을 반환합니다.
        /// </summary>
        public string UnderlineShape
        {
            get { return HLConstant.COMMON_LINE_SHAPE[this.UnderlineShapeValue]; }
        }

        /// <summary>
        /// 외곽선 모양 문자열을 반환합니다.
        /// </summary>
        public string StrokeShape
        {
            get { return HLConstant.COMMON_LINE_SHAPE[this.StrokeShapeValue]; }
        }
    }
}
