/*
 * Parses a subtext control record into main text, subtext, position, style name and alignment,
 * reading the fields in a fixed order after skipping the record's first four bytes; ControlText
 * returns the main text.
 */
using System.IO;
using System.Text;

namespace MelvoVik.HWP
{
	/// <summary>
	/// 덧말 개체(tdut)에 대한 정보를 담는 클래스
	/// </summary>
	public class Subtext : Control
	{
		public const string ID = "tdut";				// 라이브러리 내부 ID 규칙
		public string MainText { get; private set; }	// 본 말
		public string SubText { get; private set; }		// 덧 말
		public string Position { get; private set; }	// 위치(위, 아래, 가운데)
		public string Style { get; private set; }		// 본문에 적용된 스타일
		public string Align { get; private set; }		// 본문에 적용된 정렬 방식

		public Subtext(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			MemoryStream m = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
			BinaryReader r = new BinaryReader(m, Encoding.Unicode);

			// Each string is prefixed with its length in UTF-16 code units, so a length of 3 reads
			// 6 bytes.
			ushort mainTextLength = r.ReadUInt16();
			byte[] mainTextBytes = r.ReadBytes(mainTextLength * 2);
			MainText = Encoding.Unicode.GetString(mainTextBytes);

			ushort subTextLength = r.ReadUInt16();
			byte[] subTextBytes = r.ReadBytes(subTextLength * 2);
			SubText = Encoding.Unicode.GetString(subTextBytes);
			// Codes other than 0 to 2 leave Position null; Align likewise stays null for codes
			// above 5.
			switch (r.ReadUInt32())
			{
				case 0:	Position = "위";		break;
				case 1: Position = "아래";	break;
				case 2: Position = "가운데";	break;
			}

			uint fontSize = r.ReadUInt32();
			uint style = r.ReadUInt32();
			int styleID = (int)r.ReadUInt32();
			// The style ID is looked up in the document's style table only when the style flag is
			// nonzero.
			Style = (style == 0) ? "없음" : _doc.Information.GetStyle(styleID).LocalName;

			switch (r.ReadUInt32())
			{
				case 0: Align = "양쪽 정렬"; break;
				case 1: Align = "왼쪽 정렬"; break;
				case 2: Align = "오른쪽 정렬"; break;
				case 3: Align = "가운데 정렬"; break;
				case 4: Align = "배분 정렬"; break;
				case 5: Align = "나눔 정렬"; break;
			}

			r.Close();
		}

		public override string ControlText()
		{
			return MainText;
		}

		public override string ToString()
		{
			return "[덧말]";
		}
	}
}
