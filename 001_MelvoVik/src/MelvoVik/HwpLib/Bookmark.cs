namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 책갈피 필드를 DB화한 객체
    /// </summary>
    public class Bookmark : Field
    {
        public new const string ID = "%bmk";

        /// <summary>
        /// 책갈피 이름
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 시작 글자 
        /// </summary>
        public string PrefixText { get; internal set; }

        /// <summary>
        /// 끝 글자 
        /// </summary>
        public string PostfixText { get; internal set; }

        public Bookmark(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            if (ParamSet != null)
            {
                HLParamItem item = ParamSet[0x4000];
                Name = (string)item.Data;
            }
        }

        public override string ToString()
        {
            return "[책갈피]";
        }
    }
}
