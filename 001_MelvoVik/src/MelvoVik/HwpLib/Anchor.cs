/*
 * Reads a bookmark control: after the base constructor runs, Name is taken from the parameter
 * set's BookmarkName item when ParamSet is non-null, and otherwise stays null.
 */
namespace MelvoVik.HwpLib
{
    public class Anchor : Control
    {
        new public const string ID = "bokm";

        public string Name { get; private set; }

        public string PrefixText { get; internal set; }
        public string PostfixText { get; internal set; }


        public Anchor(HwpContext context, HwpRecord _record)
            : base(context, _record)
        {
            if (ParamSet != null)
            {
                HLParamItem item = ParamSet[(ushort)Constants.ParameterID.BookmarkName];
                Name = (string)item.Data;
            }
        }
    }
}
