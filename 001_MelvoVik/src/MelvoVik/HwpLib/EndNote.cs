/*
 * Endnote control keyed by its space-padded four-character ID. All parsing comes from Note, and
 * ToString shows the note number inside an endnote label.
 */
namespace MelvoVik.HwpLib {
    /// <summary>미주</summary>
    public class EndNote : Note {
        public const string ID = "en  ";

        /// <summary>생성자</summary>
        /// <param name="context">HwpDocument</param>
        /// <param name="_record">HwpRecord</param>
        public EndNote(HwpContext context, HwpRecord _record) : base(context, _record) {
        }
        public override string ToString() {
            return $"[미주:{NoteNumbering}]";
        }
    }
}
