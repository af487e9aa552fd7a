/*
 * Builds an equation component from its first child record, which must be an equation-edit record.
 * It reads a property word, a length-prefixed UTF-16 script, a base size formatted in points, a
 * color and a trailing offset, and stores the script with its whitespace collapsed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
	public class Equation : Component
	{
		public Equation(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			if (_record.Count == 0) throw new HWPInvalidOperationException("수식 개체지만 수식에 대한 정보가 없습니다.");

			HwpRecord childRecord = _record.GetChild(0);
			if (childRecord.ID != TagID.HWPTAG_EQEDIT) throw new HWPInvalidTagException(TagID.HWPTAG_EQEDIT, childRecord.ID);

			System.IO.MemoryStream ms = new System.IO.MemoryStream(childRecord.Data);
			System.IO.BinaryReader br = new System.IO.BinaryReader(ms);

			uint property = br.ReadUInt32();
			ushort count = br.ReadUInt16();
			// count is in UTF-16 code units, so the script occupies count * 2 bytes.
			byte[] scriptData = br.ReadBytes(count * 2);

			Script = GetNormalizedScript(Encoding.Unicode.GetString(scriptData));

			uint baseUnit = br.ReadUInt32();
			FontSize = string.Format("{0}pt", Constants.ChangeUnit(baseUnit, Constants.UnitType.pt));

			uint color = br.ReadUInt32();
			Color = color.ToColorString();

			short offset = br.ReadInt16();

			br.Close();
		}

		public const string ID = "eqed";

		public string Script { get; private set; }
		public string FontSize { get; private set; }
		public string Color { get; private set; }

		/// <summary>
		/// Splits on spaces and tabs only, drops the empty pieces and rejoins them with single
		/// spaces; e.g. "  a \t b  " becomes "a b", and all-blank input becomes an empty string.
		/// </summary>
		private static string GetNormalizedScript(string script) {
			string[] words = script.Split(new char[]{ ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			StringBuilder sb = new StringBuilder();
			foreach (string word in words) {
				sb.Append(word);
				sb.Append(' ');
			}

			if (sb.Length > 0) {
				sb.Remove(sb.Length - 1, 1);
			}

			return sb.ToString();
		}

		public override string ToString() { return "[수식]"; }
	}
}
