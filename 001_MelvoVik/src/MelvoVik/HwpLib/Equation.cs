/*
 * Builds an equation object from the first child record, which must be HWPTAG_EQEDIT. It reads, in
 * order, a property word, a length-prefixed UTF-16 script, a font size, a color and a line mode.
 * The script is whitespace-normalized, the size is converted to points and given a "pt" suffix,
 * and the color is turned into a string.
 */
using System.IO;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 수식 개체를 DB화한 객체
    /// </summary>
    public class Equation : Component
    {
        public new const string ID = "eqed";

        /// <summary>
        /// 수식
        /// </summary>
        public string Script { get; private set; }

        /// <summary>
        /// 글자크기
        /// </summary>
        public string FontSize { get; private set; }

        /// <summary>
        /// 글자색
        /// </summary>
        public string Color { get; private set; }

        public Equation(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            if (_record.Count == 0)
                throw new HWPInvalidOperationException("수식 개체지만 수식에 대한 정보가 없습니다.");

            HwpRecord record = _record.GetChild(0);
            if (record.ID != TagID.HWPTAG_EQEDIT)
                throw new HWPInvalidTagException(TagID.HWPTAG_EQEDIT, record.ID);

            using (MemoryStream stream = new MemoryStream(record.Data))
            using (BinaryReader reader = new BinaryReader(stream, System.Text.Encoding.Unicode))
            {
                uint property = reader.ReadUInt32(); //id

                // The length counts UTF-16 characters, so twice as many bytes are read.
                ushort scriptLength = reader.ReadUInt16();
                byte[] scriptBuffer = reader.ReadBytes(scriptLength * 2);
                Script = GetNormalizedScript(System.Text.Encoding.Unicode.GetString(scriptBuffer));

                uint fontSize = reader.ReadUInt32(); //fontsize - hwpunit
                FontSize = string.Format("{0}pt", Constants.ChangeUnit(fontSize, Constants.UnitType.pt));

                uint color = reader.ReadUInt32();
                Color = color.ToColorString();

                short lineMode = reader.ReadInt16();
            }
        }

        public override string ToString()
        {
            return "[수식]";
        }

        /// <summary>
        /// Collapses runs of spaces and tabs into single spaces and drops leading and trailing
        /// ones, so "  a \t over  b " becomes "a over b". Other whitespace, such as newlines, stays
        /// inside the pieces.
        /// </summary>
        private static string GetNormalizedScript(string script)
        {
            string[] parts = script.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            foreach (string part in parts)
            {
                builder.Append(part);
                builder.Append(' ');
            }
            if (builder.Length > 0)
            {
                builder.Remove(builder.Length - 1, 1);
            }

            return builder.ToString();
        }
    }
}
