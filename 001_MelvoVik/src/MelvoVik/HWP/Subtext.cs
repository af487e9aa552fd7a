/*
 * Parses a control record that holds a main text with a sub text. After four skipped bytes it
 * reads two length-prefixed UTF-16 strings, a position code, an alignment method, a style override
 * flag with a style ID, and an alignment code, and turns the codes into Korean labels.
 */
using System.Text;

namespace MelvoVik.HWP
{
	public class Subtext : Control
	{
		public Subtext(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream(_record.Data, 4, _record.Data.Length - 4);
			System.IO.BinaryReader br = new System.IO.BinaryReader(ms, Encoding.Unicode);

			// Lengths count UTF-16 code units, hence the doubled byte counts.
			ushort maintextLength = br.ReadUInt16();
			byte[] maintextData = br.ReadBytes(maintextLength * 2);
			MainText = Encoding.Unicode.GetString(maintextData);

			ushort subtextLength = br.ReadUInt16();
			byte[] subtextData = br.ReadBytes(subtextLength * 2);
			SubText = Encoding.Unicode.GetString(subtextData);

			uint position = br.ReadUInt32();
			// A code other than 0–2 leaves Position null, as a code above 5 does for Align.
			switch (position) {
				case 0: Position = "위"; break;
				case 1: Position = "아래"; break;
				case 2: Position = "가운데"; break;
			}
			uint alignMethod = br.ReadUInt32();
			uint overrideStyle = br.ReadUInt32();
			int styleID = (int)br.ReadUInt32();
			// A zero flag gives the 없음 label; only a non-zero flag looks up the style ID through
			// the document's information.
			Style = (overrideStyle == 0x0000) ? "없음" : _doc.Information.GetStyle(styleID).LocalName;

			switch(br.ReadUInt32()) {
				case 0: Align = "양쪽 정렬"; break;
				case 1: Align = "왼쪽 정렬"; break;
				case 2: Align = "오른쪽 정렬"; break;
				case 3: Align = "가운데 정렬"; break;
				case 4: Align = "배분 정렬"; break;	
				case 5: Align = "나눔 정렬"; break;
			}

			br.Close();
		}

		public const string ID = "tdut";

		public string MainText { get; private set; }
		public string SubText { get; private set; }
		public string Position { get; private set; }
		public string Style { get; private set; }
		public string Align { get; private set; }

		public override string ControlText() { return MainText; }
		public override string ToString() { return "[덧말]"; }
	}
}
