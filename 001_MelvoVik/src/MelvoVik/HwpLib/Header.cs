/*
 * Header control that registers itself as a page context, then sets the current Page's Header to
 * the header the context holds for that page number.
 */
namespace MelvoVik.HwpLib {
    public class Header : HeaderFooter {
        public const string ID = "head";

        public Header(HwpContext context, HwpRecord _record) : base(context, _record) {
            context.SetPageContext(this);
            Page page = context.GetContext<Page>();
            page.Header = context.GetPageContext<Header>(page.Number);
        }

        public override string ToString() {
            return $"[머리말({Page})]";
        }
    }
}
