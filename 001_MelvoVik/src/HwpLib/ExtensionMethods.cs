using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;

namespace HwpLib
{
	/// <summary>
	/// String splitting, similarity scoring, colour text, matrix reading and hanja normalization,
	/// all written as extension methods.
	/// </summary>
	public static class ExtensionMethods
	{
		/// <summary>
		/// With _isRemoveSep, separators and empty pieces are dropped. Otherwise each separator is
		/// kept as its own element, in order: "a,,b" split on "," gives "a", ",", ",", "b".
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
					// Separators are tried in the order given and the first match wins. A
					// separator that is a prefix of another must therefore come after it.
					foreach (string sep in _sep)
					{
						if (i + sep.Length <= _string.Length &&
							_string.Substring(i, sep.Length) == sep)
						{
							// A separator at the start, or right after another separator, adds no
							// empty piece.
							if (index == i)
							{
								lst.Add(sep);
								index = i + sep.Length;
								// Puts i on the separator's last character, so the loop increment
								// resumes just after it.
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

				// This is the text after the last separator. Nothing is added when the string ends
				// with a separator.
				if (index < _string.Length)
					lst.Add(_string.Substring(index, _string.Length - index));

				return lst.ToArray();
			}
		}

		/// <summary>
		/// Alpha is not part of the output.
		/// </summary>
		public static string ToColorString(this uint _value)
		{
			Color c = HLRenderer.ColorFromUInt32(_value);
			return string.Format("RGB({0},{1},{2})", c.R, c.G, c.B);
		}

		public static int LevenshteinDistance(this string s, string t)
		{
			// degenerate cases
			if (s == t) return 0;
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
					// Takes the cheapest of insertion, deletion and substitution. For example,
					// "kitten" to "sitting" gives 3.
					v1[j + 1] = Math.Min(v1[j] + 1, Math.Min(v0[j + 1] + 1, v0[j] + cost));
				}

				// copy v1 (current row) to v0 (previous row) for next iteration
				for (int j = 0; j < v0.Length; j++)
					v0[j] = v1[j];
			}

			// s is non-empty here, so the loop ran and v1 holds the last row.
			return v1[t.Length];
		}

		/// <summary>
		/// Divides by src.Length rather than by the longer length. "abcd" against "abce" gives (4 -
		/// 1) / 4 = 0.75. An empty src divides 0 by 0 and yields NaN.
		/// </summary>
		public static double SimilarRatio(this string src, string dest)
		{
			int max = Math.Max(src.Length, dest.Length);
			int distance = max - LevenshteinDistance(src, dest);
			return (double)distance / (double)src.Length;
		}

		/// <summary>
		/// Reads 48 bytes as six doubles in row order. The third value of each row is passed as
		/// OffsetX or OffsetY, which the Matrix constructor takes after the four linear terms.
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
			// Each char is replaced at most once, in place. The length never changes, and a
			// replacement is not looked up again.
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
		/// Keys must be distinct. The collection initializer calls Add, so a repeated key throws
		/// when the class is first used, and every method here then fails.
		/// </summary>
		static Dictionary<char, char> HanjaTable = new Dictionary<char, char>
		{
			{ '賈', '賈' },{ '降', '降' },{ '見', '見' },{ '更', '更' },{ '契', '契' },{ '串', '串' },
			{ '廓', '廓' },{ '句', '句' },{ '豈', '豈' },{ '金', '金' },{ '拏', '拏' },{ '諾', '諾' },
			{ '奈', '奈' },{ '怒', '怒' },{ '茶', '茶' },{ '丹', '丹' },{ '糖', '糖' },{ '宅', '宅' },
			{ '度', '度' },{ '讀', '讀' },{ '洞', '洞' },{ '磻', '磻' },{ '復', '復' },{ '輻', '輻' },
			{ '不', '不' },{ '北', '北' },{ '殺', '殺' },{ '狀', '狀' },{ '塞', '塞' },{ '索', '索' },
			{ '省', '省' },{ '數', '數' },{ '拾', '拾' },{ '識', '識' },{ '什', '什' },{ '惡', '惡' },
			{ '若', '若' },{ '易', '易' },{ '葉', '葉' },{ '阮', '阮' },{ '異', '異' },{ '咽', '咽' },
			{ '刺', '刺' },{ '炙', '炙' },{ '切', '切' },{ '辰', '辰' },{ '車', '車' },{ '參', '參' },
			{ '拓', '拓' },{ '沈', '沈' },{ '便', '便' },{ '暴', '暴' },{ '泌', '泌' },{ '行', '行' },
			{ '瑩', '瑩' },{ '滑', '滑' },{ '暈', '暈' },{ '女', '女' },{ '年', '年' },{ '撚', '撚' },
			{ '秊', '秊' },{ '念', '念' },{ '捻', '捻' },{ '尿', '尿' },{ '杻', '杻' },{ '紐', '紐' },
			{ '泥', '泥' },{ '匿', '匿' },{ '溺', '溺' },{ '喇', '喇' },{ '懶', '懶' },{ '癩', '癩' },
			{ '羅', '羅' },{ '蘿', '蘿' },{ '螺', '螺' },{ '裸', '裸' },{ '邏', '邏' },{ '洛', '洛' },
			{ '烙', '烙' },{ '珞', '珞' },{ '落', '落' },{ '酪', '酪' },{ '駱', '駱' },{ '亂', '亂' },
			{ '卵', '卵' },{ '欄', '欄' },{ '爛', '爛' },{ '蘭', '蘭' },{ '鸞', '鸞' },{ '嵐', '嵐' },
			{ '濫', '濫' },{ '藍', '藍' },{ '襤', '襤' },{ '拉', '拉' },{ '臘', '臘' },{ '蠟', '蠟' },
			{ '廊', '廊' },{ '朗', '朗' },{ '浪', '浪' },{ '狼', '狼' },{ '郎', '郞' },{ '來', '來' },
			{ '冷', '冷' },{ '掠', '掠' },{ '略', '略' },{ '亮', '亮' },{ '兩', '兩' },{ '凉', '凉' },
			{ '梁', '梁' },{ '糧', '糧' },{ '良', '良' },{ '諒', '諒' },{ '量', '量' },{ '勵', '勵' },
			{ '呂', '呂' },{ '廬', '廬' },{ '旅', '旅' },{ '濾', '濾' },{ '礪', '礪' },{ '閭', '閭' },
			{ '驪', '驪' },{ '麗', '麗' },{ '黎', '黎' },{ '力', '力' },{ '曆', '曆' },{ '歷', '歷' },
			{ '轢', '轢' },{ '憐', '憐' },{ '戀', '戀' },{ '漣', '漣' },{ '煉', '煉' },{ '璉', '璉' },
			{ '練', '練' },{ '聯', '聯' },{ '蓮', '蓮' },{ '輦', '輦' },{ '連', '連' },{ '鍊', '鍊' },
			{ '列', '列' },{ '劣', '劣' },{ '烈', '烈' },{ '裂', '裂' },{ '廉', '廉' },{ '殮', '殮' },
			{ '簾', '簾' },{ '獵', '獵' },{ '令', '令' },{ '囹', '囹' },{ '嶺', '嶺' },{ '怜', '怜' },
			{ '玲', '玲' },{ '羚', '羚' },{ '聆', '聆' },{ '鈴', '鈴' },{ '零', '零' },{ '靈', '靈' },
			{ '領', '領' },{ '例', '例' },{ '禮', '禮' },{ '醴', '醴' },{ '隸', '隷' },{ '勞', '勞' },
			{ '擄', '擄' },{ '櫓', '櫓' },{ '爐', '爐' },{ '盧', '盧' },{ '老', '老' },{ '蘆', '蘆' },
			{ '虜', '虜' },{ '路', '路' },{ '露', '露' },{ '魯', '魯' },{ '鷺', '鷺' },{ '碌', '碌' },
			{ '祿', '祿' },{ '綠', '綠' },{ '菉', '菉' },{ '錄', '錄' },{ '鹿', '鹿' },{ '論', '論' },
			{ '壟', '壟' },{ '弄', '弄' },{ '籠', '籠' },{ '聾', '聾' },{ '牢', '牢' },{ '磊', '磊' },
			{ '賂', '賂' },{ '雷', '雷' },{ '了', '了' },{ '僚', '僚' },{ '寮', '寮' },{ '料', '料' },
			{ '燎', '燎' },{ '療', '療' },{ '蓼', '蓼' },{ '遼', '遼' },{ '龍', '龍' },{ '壘', '壘' },
			{ '屢', '屢' },{ '樓', '樓' },{ '淚', '淚' },{ '漏', '漏' },{ '累', '累' },{ '縷', '縷' },
			{ '陋', '陋' },{ '劉', '劉' },{ '柳', '柳' },{ '流', '流' },{ '溜', '溜' },{ '琉', '琉' },
			{ '留', '留' },{ '硫', '硫' },{ '類', '類' },{ '六', '六' },{ '戮', '戮' },{ '陸', '陸' },
			{ '倫', '倫' },{ '崙', '崙' },{ '淪', '淪' },{ '輪', '輪' },{ '律', '律' },{ '慄', '慄' },
			{ '栗', '栗' },{ '隆', '隆' },{ '勒', '勒' },{ '肋', '肋' },{ '凜', '凜' },{ '凌', '凌' },
			{ '稜', '稜' },{ '綾', '綾' },{ '菱', '菱' },{ '陵', '陵' },{ '利', '利' },{ '吏', '吏' },
			{ '履', '履' },{ '李', '李' },{ '梨', '梨' },{ '理', '理' },{ '痢', '痢' },{ '罹', '罹' },
			{ '裏', '裏' },{ '裡', '裡' },{ '里', '里' },{ '離', '離' },{ '吝', '吝' },{ '燐', '燐' },
			{ '璘', '璘' },{ '藺', '藺' },{ '隣', '隣' },{ '鱗', '鱗' },{ '麟', '麟' },{ '林', '林' },
			{ '淋', '淋' },{ '臨', '臨' },{ '立', '立' },{ '笠', '笠' },{ '粒', '粒' },{ '龜', '龜' },
			{ '龜', '龜' },{ '寧', '寧' },{ '寧', '寧' },{ '說', '說' },{ '說', '說' },{ '率', '率' },
			{ '率', '率' },{ '樂', '樂' },{ '樂', '樂' },{ '樂', '樂' }
		};
		#endregion
	}
}
