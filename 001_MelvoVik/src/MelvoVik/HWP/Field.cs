/*
 * Base for field controls. Parsing skips the first four record bytes, then reads a 32-bit
 * property, one extra property byte, a 16-bit length and that many UTF-16 characters as Command.
 * Derived fields interpret Command, and the string-id constructor creates a field without a
 * record.
 */
using System.IO;
using System.Text;


namespace MelvoVik.HWP
{
	public class Field : Control
	{
		public string Command { get; internal set; }
		public string Text { get; internal set; }
		protected uint Property { get; private set; }
		protected byte EtcProperty { get; private set; }

		internal Paragraph StartParagraph { get; set; }
		internal int StartIndex { get; set; }

		internal Field(string _id)
			: base(_id)
		{
		}

		public Field(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			MemoryStream stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
			using (BinaryReader br = new BinaryReader(stream, Encoding.Unicode))
			{
				Property = br.ReadUInt32();
				EtcProperty = br.ReadByte();
				ushort len = br.ReadUInt16();
				Command = new string(br.ReadChars(len));
			}
		}
	}
}
