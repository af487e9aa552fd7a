/*
 * Extension helpers for string splitting that can keep separators, formatting a packed colour as
 * RGB text, edit distance and a similarity ratio built on it, reading a 2D affine matrix from a
 * binary stream, and replacing compatibility Hanja code points with their unified forms. The
 * methods are independent except that SimilarRatio calls LevenshteinDistance and
 * NormalizeHanjaCode reads the static HanjaTable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;

namespace HwpLib
{
	public static class ExtensionMethods
	{
		/// <summary>
		/// When _isRemoveSep is true, the result has no separators and no empty entries. When it is
		/// false, the pieces between separators are kept and each separator appears as its own
		/// entry, so "a,,b" with "," gives "a", ",", ",", "b".
		/// </summary>
		public static string[] Split(this string _string, bool _isRemoveSep, params string[] _sep)
		{
			if (_isRemoveSep)
				return _string.Split(_sep, StringSplitOptions.RemoveEmptyEntries);
			else
			{
				List<string> lst = new List<string>();
				int index = 0;
				for (int i = 0; i < _string.Length; i++)
				{
					// Separators are tried in array order, and the first one that matches at
					// position i wins, so a longer separator must be listed before a shorter one
					// that is its prefix (for example "\r\n" before "\r").
					foreach (string sep in _sep)
					{
						if (i + sep.Length <= _string.Length &&
							_string.Substring(i, sep.Length) == sep)
						{
							// No text lies between the previous split point and this separator (at
							// the start, or with adjacent separators), so only the separator is
							// added and no empty string appears.
							if (index == i)
							{
								lst.Add(sep);
								index = i + sep.Length;
								// Together with the loop's own i++, this moves i to the first
								// character after the separator, so a match is not scanned again
								// from its middle.
								i += sep.Length - 1;
								break;
							}

							lst.Add(_string.Substring(index, i - index));
							lst.Add(sep);
							index = i + sep.Length;
							i += sep.Length - 1;
							break;
						}
					}
				}

				// This adds the text after the last separator. An empty input string gives an
				// empty array.
				if (index < _string.Length)
					lst.Add(_string.Substring(index, _string.Length - index));

				return lst.ToArray();
			}
		}

		/// <summary>
		/// The colour is unpacked by HLRenderer.ColorFromUInt32. Only the red, green and blue
		/// channels are written, as "RGB(r,g,b)", and any alpha is dropped.
		/// </summary>
		public static string ToColorString(this uint _value)
		{
			Color c = HLRenderer.ColorFromUInt32(_value);
			return string.Format("RGB({0},{1},{2})", c.R, c.G, c.B);
		}

		/// <summary>
		/// This is the two-row dynamic-programming form of edit distance, so memory is O(t.Length).
		/// For example, "kitten" and "sitting" give 3.
		/// </summary>
		public static int LevenshteinDistance(this string s, string t)
		{
			// degenerate cases
			if (s == t) return 0;
			// An empty s needs t.Length insertions, and an empty t needs s.Length deletions.
			if (s.Length == 0) return t.Length;
			if (t.Length == 0) return s.Length;

			// create two work vectors of integer distances
			int[] v0 = new int[t.Length + 1];
			int[] v1 = new int[t.Length + 1];

			// initialize v0 (the previous row of distances)
			// this row is A[0][i]: edit distance for an empty s
			// the distance is just the number of characters to delete from t
			for (int i = 0; i < v0.Length; i++)
				v0[i] = i;

			for (int i = 0; i < s.Length; i++)
			{
				// calculate v1 (current row distances) from the previous row v0

				// first element of v1 is A[i+1][0]
				//   edit distance is delete (i+1) chars from s to match empty t
				v1[0] = i + 1;

				// use formula to fill in the rest of the row
				for (int j = 0; j < t.Length; j++)
				{
					int cost = (s[i] == t[j]) ? 0 : 1;
					// The three candidates are insertion (v1[j]+1), deletion (v0[j+1]+1) and
					// substitution or match (v0[j]+cost), and the cheapest one is kept.
					v1[j + 1] = Math.Min(v1[j] + 1, Math.Min(v0[j + 1] + 1, v0[j] + cost));
				}

				// copy v1 (current row) to v0 (previous row) for next iteration
				for (int j = 0; j < v0.Length; j++)
					v0[j] = v1[j];
			}

			// s is non-empty here, so the loop ran at least once and v1 holds the final row. Its
			// last cell is the full distance.
			return v1[t.Length];
		}

		/// <summary>
		/// The result is the number of positions that need no edit, divided by the length of src
		/// rather than by the longer string. For "abcd" against "abce", max is 4 and the distance
		/// is 1, giving 3/4 = 0.75. An empty src divides 0.0 by 0.0 and yields NaN.
		/// </summary>
		public static double SimilarRatio(this string src, string dest)
		{
			int max = Math.Max(src.Length, dest.Length);
			int distance = max - LevenshteinDistance(src, dest);
			return (double)distance / (double)src.Length;
		}

		/// <summary>
		/// This reads six doubles (48 bytes) in row order. The third value of each row becomes the
		/// OffsetX or OffsetY translation of the WPF Matrix, while the first two values of each row
		/// fill M11, M12, M21 and M22.
		/// </summary>
		public static Matrix ReadMatrix(this BinaryReader _br)
		{
			double elem11 = _br.ReadDouble();
			double elem12 = _br.ReadDouble();
			double elem13 = _br.ReadDouble();
			double elem21 = _br.ReadDouble();
			double elem22 = _br.ReadDouble();
			double elem23 = _br.ReadDouble();
			return new Matrix(elem11, elem12, elem21, elem22, elem13, elem23);
		}

		#region 한자 코드 -> 한자

		/// <summary>
		/// 호환용 코드로 되어 있는 한자를 정상 한자로 변경, 
		/// 꼭 그렇지는 않아도 될 듯. 변환해서 사용할 때와 호환 한자로 
		/// 표시되는 곳이 있을 때 검색으로 찾기 힘들어질 가능성이 존재.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static string NormalizeHanjaCode(this string text)
		{
			// Replacement is done one UTF-16 char at a time. Characters that are not in HanjaTable
			// are left as they are, so the output always has the same length as the input.
			StringBuilder sb = new StringBuilder(text);
			for (int i = 0; i < sb.Length; i++)
			{
				char ch = sb[i];
				if (HanjaTable.ContainsKey(ch))
					sb[i] = HanjaTable[ch];
			}

			return sb.ToString();
		}

		/// <summary>
		/// This maps compatibility ideograph code points to unified characters. Some targets appear
		/// under more than one key (龜, 寧, 說, 率 and 樂 do), so normalised text cannot be mapped back
		/// to its original code points.
		/// </summary>
		static Dictionary<char, char> HanjaTable = new Dictionary<char, char>
		{
			{ '\uF903', '賈' },{ '\uFA09', '降' },{ '\uFA0A', '見' },{ '\uF901', '更' },{ '\uF909', '契' },{ '\uF905', '串' },
			{ '\uFA0B', '廓' },{ '\uF906', '句' },{ '\uF900', '豈' },{ '\uF90A', '金' },{ '\uF95B', '拏' },{ '\uF95D', '諾' },
			{ '\uF90C', '奈' },{ '\uF960', '怒' },{ '\uF9FE', '茶' },{ '\uF95E', '丹' },{ '\uFA03', '糖' },{ '\uFA04', '宅' },
			{ '\uFA01', '度' },{ '\uF95A', '讀' },{ '\uFA05', '洞' },{ '\uF964', '磻' },{ '\uF966', '復' },{ '\uFA07', '輻' },
			{ '\uF967', '不' },{ '\uF963', '北' },{ '\uF970', '殺' },{ '\uF9FA', '狀' },{ '\uF96C', '塞' },{ '\uF96A', '索' },
			{ '\uF96D', '省' },{ '\uF969', '數' },{ '\uF973', '拾' },{ '\uF9FC', '識' },{ '\uF9FD', '什' },{ '\uF9B9', '惡' },
			{ '\uF974', '若' },{ '\uF9E0', '易' },{ '\uF96E', '葉' },{ '\uF9C6', '阮' },{ '\uF962', '異' },{ '\uF99E', '咽' },
			{ '\uF9FF', '刺' },{ '\uF9FB', '炙' },{ '\uFA00', '切' },{ '\uF971', '辰' },{ '\uF902', '車' },{ '\uF96B', '參' },
			{ '\uFA02', '拓' },{ '\uF972', '沈' },{ '\uF965', '便' },{ '\uFA06', '暴' },{ '\uF968', '泌' },{ '\uFA08', '行' },
			{ '\uF9AE', '瑩' },{ '\uF904', '滑' },{ '\uF9C5', '暈' },{ '\uF981', '女' },{ '\uF98E', '年' },{ '\uF991', '撚' },
			{ '\uF995', '秊' },{ '\uF9A3', '念' },{ '\uF9A4', '捻' },{ '\uF9BD', '尿' },{ '\uF9C8', '杻' },{ '\uF9CF', '紐' },
			{ '\uF9E3', '泥' },{ '\uF9EB', '匿' },{ '\uF9EC', '溺' },{ '\uF90B', '喇' },{ '\uF90D', '懶' },{ '\uF90E', '癩' },
			{ '\uF90F', '羅' },{ '\uF910', '蘿' },{ '\uF911', '螺' },{ '\uF912', '裸' },{ '\uF913', '邏' },{ '\uF915', '洛' },
			{ '\uF916', '烙' },{ '\uF917', '珞' },{ '\uF918', '落' },{ '\uF919', '酪' },{ '\uF91A', '駱' },{ '\uF91B', '亂' },
			{ '\uF91C', '卵' },{ '\uF91D', '欄' },{ '\uF91E', '爛' },{ '\uF91F', '蘭' },{ '\uF920', '鸞' },{ '\uF921', '嵐' },
			{ '\uF922', '濫' },{ '\uF923', '藍' },{ '\uF924', '襤' },{ '\uF925', '拉' },{ '\uF926', '臘' },{ '\uF927', '蠟' },
			{ '\uF928', '廊' },{ '\uF929', '朗' },{ '\uF92A', '浪' },{ '\uF92B', '狼' },{ '\uF92C', '郞' },{ '\uF92D', '來' },
			{ '\uF92E', '冷' },{ '\uF975', '掠' },{ '\uF976', '略' },{ '\uF977', '亮' },{ '\uF978', '兩' },{ '\uF979', '凉' },
			{ '\uF97A', '梁' },{ '\uF97B', '糧' },{ '\uF97C', '良' },{ '\uF97D', '諒' },{ '\uF97E', '量' },{ '\uF97F', '勵' },
			{ '\uF980', '呂' },{ '\uF982', '廬' },{ '\uF983', '旅' },{ '\uF984', '濾' },{ '\uF985', '礪' },{ '\uF986', '閭' },
			{ '\uF987', '驪' },{ '\uF988', '麗' },{ '\uF989', '黎' },{ '\uF98A', '力' },{ '\uF98B', '曆' },{ '\uF98C', '歷' },
			{ '\uF98D', '轢' },{ '\uF98F', '憐' },{ '\uF990', '戀' },{ '\uF992', '漣' },{ '\uF993', '煉' },{ '\uF994', '璉' },
			{ '\uF996', '練' },{ '\uF997', '聯' },{ '\uF999', '蓮' },{ '\uF998', '輦' },{ '\uF99A', '連' },{ '\uF99B', '鍊' },
			{ '\uF99C', '列' },{ '\uF99D', '劣' },{ '\uF99F', '烈' },{ '\uF9A0', '裂' },{ '\uF9A2', '廉' },{ '\uF9A5', '殮' },
			{ '\uF9A6', '簾' },{ '\uF9A7', '獵' },{ '\uF9A8', '令' },{ '\uF9A9', '囹' },{ '\uF9AB', '嶺' },{ '\uF9AC', '怜' },
			{ '\uF9AD', '玲' },{ '\uF9AF', '羚' },{ '\uF9B0', '聆' },{ '\uF9B1', '鈴' },{ '\uF9B2', '零' },{ '\uF9B3', '靈' },
			{ '\uF9B4', '領' },{ '\uF9B5', '例' },{ '\uF9B6', '禮' },{ '\uF9B7', '醴' },{ '\uF9B8', '隷' },{ '\uF92F', '勞' },
			{ '\uF930', '擄' },{ '\uF931', '櫓' },{ '\uF932', '爐' },{ '\uF933', '盧' },{ '\uF934', '老' },{ '\uF935', '蘆' },
			{ '\uF936', '虜' },{ '\uF937', '路' },{ '\uF938', '露' },{ '\uF939', '魯' },{ '\uF93A', '鷺' },{ '\uF93B', '碌' },
			{ '\uF93C', '祿' },{ '\uF93D', '綠' },{ '\uF93E', '菉' },{ '\uF93F', '錄' },{ '\uF940', '鹿' },{ '\uF941', '論' },
			{ '\uF942', '壟' },{ '\uF943', '弄' },{ '\uF944', '籠' },{ '\uF945', '聾' },{ '\uF946', '牢' },{ '\uF947', '磊' },
			{ '\uF948', '賂' },{ '\uF949', '雷' },{ '\uF9BA', '了' },{ '\uF9BB', '僚' },{ '\uF9BC', '寮' },{ '\uF9BE', '料' },
			{ '\uF9C0', '燎' },{ '\uF9C1', '療' },{ '\uF9C2', '蓼' },{ '\uF9C3', '遼' },{ '\uF9C4', '龍' },{ '\uF94A', '壘' },
			{ '\uF94B', '屢' },{ '\uF94C', '樓' },{ '\uF94D', '淚' },{ '\uF94E', '漏' },{ '\uF94F', '累' },{ '\uF950', '縷' },
			{ '\uF951', '陋' },{ '\uF9C7', '劉' },{ '\uF9C9', '柳' },{ '\uF9CA', '流' },{ '\uF9CB', '溜' },{ '\uF9CC', '琉' },
			{ '\uF9CD', '留' },{ '\uF9CE', '硫' },{ '\uF9D0', '類' },{ '\uF9D1', '六' },{ '\uF9D2', '戮' },{ '\uF9D3', '陸' },
			{ '\uF9D4', '倫' },{ '\uF9D5', '崙' },{ '\uF9D6', '淪' },{ '\uF9D7', '輪' },{ '\uF9D8', '律' },{ '\uF9D9', '慄' },
			{ '\uF9DA', '栗' },{ '\uF9DC', '隆' },{ '\uF952', '勒' },{ '\uF953', '肋' },{ '\uF954', '凜' },{ '\uF955', '凌' },
			{ '\uF956', '稜' },{ '\uF957', '綾' },{ '\uF958', '菱' },{ '\uF959', '陵' },{ '\uF9DD', '利' },{ '\uF9DE', '吏' },
			{ '\uF9DF', '履' },{ '\uF9E1', '李' },{ '\uF9E2', '梨' },{ '\uF9E4', '理' },{ '\uF9E5', '痢' },{ '\uF9E6', '罹' },
			{ '\uF9E7', '裏' },{ '\uF9E8', '裡' },{ '\uF9E9', '里' },{ '\uF9EA', '離' },{ '\uF9ED', '吝' },{ '\uF9EE', '燐' },
			{ '\uF9EF', '璘' },{ '\uF9F0', '藺' },{ '\uF9F1', '隣' },{ '\uF9F2', '鱗' },{ '\uF9F3', '麟' },{ '\uF9F4', '林' },
			{ '\uF9F5', '淋' },{ '\uF9F6', '臨' },{ '\uF9F7', '立' },{ '\uF9F8', '笠' },{ '\uF9F9', '粒' },{ '\uF907', '龜' },
			{ '\uF908', '龜' },{ '\uF95F', '寧' },{ '\uF9AA', '寧' },{ '\uF96F', '說' },{ '\uF9A1', '說' },{ '\uF961', '率' },
			{ '\uF9DB', '率' },{ '\uF914', '樂' },{ '\uF95C', '樂' },{ '\uF9BF', '樂' }
		};
		#endregion
	}
}
