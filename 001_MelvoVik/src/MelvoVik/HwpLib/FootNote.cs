/*
 * Footnote control keyed by its space-padded ID. All parsing is inherited from Note, and only the
 * label differs.
 */
namespace MelvoVik.HwpLib {
    /// <summary>각주</summary>
    public class FootNote : Note {
        public const string ID = "fn  ";
        public FootNote(HwpContext context, HwpRecord _record) : base(context, _record) {
        }

        public override string ToString() {
            return $"[각주:{NoteNumbering}]";
        }
    }
}
