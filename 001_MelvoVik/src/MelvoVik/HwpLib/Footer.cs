/*
 * Footer control that registers itself as a page context, then sets the current Page's Footer to
 * the footer the context holds for that page number.
 */
namespace MelvoVik.HwpLib {
    public class Footer : HeaderFooter {
        public const string ID = "foot";

        public Footer(HwpContext context, HwpRecord _record) : base(context, _record) {
            context.SetPageContext(this);
            Page page = context.GetContext<Page>();
            page.Footer = context.GetPageContext<Footer>(page.Number);
        }

        public override string ToString() {
            return $"[꼬리말({Page})]";
        }
    }
}
