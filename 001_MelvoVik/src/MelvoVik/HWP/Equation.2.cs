using System;
using System.IO;
using System.Linq;
using System.Text;

namespace MelvoVik.HWP
{
	/// <summary>
	/// 수식 개체(eqed)에 대한 정보를 담는 클래스
	/// </summary>
	public class Equation : Component
	{
		/// <summary>
		/// 라이브러리 내 ID 규칙
		/// </summary>
		public const string ID = "eqed";

		/// <summary>
		/// 수식에 적혀있는 Script
		/// </summary>
		public string Script { get; private set; }
		
		/// <summary>
		/// 수식글자 크기
		/// </summary>
		public string FontSize { get; private set; }
		
		/// <summary>
		/// 수식 글자 색상
		/// </summary>
		public string Color { get; private set; }

		public Equation(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			if (_record.Count == 0)
				throw new HWPInvalidOperationException("수식 개체지만 수식에 대한 정보가 없습니다.");

			// 수식 EQEDIT 레코드 분석
			HwpRecord record = _record.GetChild(0);
			if (record.ID != TagID.HWPTAG_EQEDIT)
				throw new HWPInvalidTagException(TagID.HWPTAG_EQEDIT, record.ID);

			MemoryStream m = new MemoryStream(record.Data);
			BinaryReader r = new BinaryReader(m);

			uint attr = r.ReadUInt32();
			ushort scriptLength = r.ReadUInt16();
			byte[] rawScript = r.ReadBytes(scriptLength * 2);
			Script = GetNormalizedScript(Encoding.Unicode.GetString(rawScript));

			uint fontSize = r.ReadUInt32();
			FontSize = string.Format("{0}pt", Constants.ChangeUnit(fontSize, Constants.UnitType.pt));
			uint color = r.ReadUInt32();
			Color = color.ToColorString();
			short baseline = r.ReadInt16();
			
			r.Close();
		}

		public override string ToString()
		{
			return "[수식]";
		}

		/// <summary>
		/// 수식의 연속된 스페이스와 탭을 하나의 스페이스로 압축
		/// </summary>
		/// <param name="script"></param>
		/// <returns></returns>
		private static string GetNormalizedScript(string script)
		{
			string[] splits = script.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

			StringBuilder sb = new StringBuilder();
			foreach (var token in splits)
			{
				sb.Append(token);
				sb.Append(' ');
			}
			if (sb.Length > 0)
			{
				sb.Remove(sb.Length - 1, 1);
			}

			return sb.ToString();
		}
	}
}
