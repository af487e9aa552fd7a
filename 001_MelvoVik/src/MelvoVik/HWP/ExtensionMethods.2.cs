using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;

namespace MelvoVik.HWP
{
	public static class ExtensionMethods
	{
		/// <summary>
		/// _string 문자열을 (참조하는 배열에 의해) 나눌 것인지 여부. 
		/// true면 string.Split과 동일하게 동작하나(빈 항목 제외), 
		/// false인 경우, _sep으로 배열화 된 문자열들 그 자체도 나누어진 배열에 포함됨
		/// 예) "".Split(false, " ") => () 		// 빈 문자열
		///	   " ".Split(false, " ") => (" ")
		///    " ".Split(true, " ") => ()
		///    "aa bb".Split(false, " ") => ("aa", " ", "bb")
		///    "aa bb ".Split(false, " ") => ("aa", " ", "bb", " ")
		///    "aa  bb".Split(false, " ") => ("aa", " ", " ", "bb")
		///    "aa bb".Split(true, " ") => ("aa", "bb")
		/// </summary>
		/// <param name="_string"></param>
		/// <param name="_isRemoveSep"></param>
		/// <param name="_sep"></param>
		/// <returns></returns>
		public static string[] Split(this string _string, bool _isRemoveSep, params string[] _sep)
		{
			if (_isRemoveSep)
				return _string.Split(_sep, StringSplitOptions.RemoveEmptyEntries);
			
			List<string> splitStr = new List<string>();
			int j = 0;
			
			for (int i = 0; i < _string.Length; i++)
				foreach (var item in _sep)
					if (i + item.Length <= _string.Length && _string.Substring(i, item.Length) == item) 
					{
						if (j == i)
						{
							splitStr.Add(item);
							j = i + item.Length;
							i += item.Length - 1;
							break;
						}

						splitStr.Add(_string.Substring(j, i - j));
						splitStr.Add(item);
						j = i + item.Length;
						i += item.Length - 1;
						break;
					}

			if (j < _string.Length)
				splitStr.Add(_string.Substring(j, _string.Length - j));

			return splitStr.ToArray();
		}

		public static string ToColorString(this uint _value)
		{
			int r = (byte)((_value & 0x000000FF));
			int g = (byte)((_value >> 8) & 0x000000FF);
			int b = (byte)((_value >> 16) & 0x000000FF);

			return string.Format("RGB({0},{1},{2})", r, g, b);
		}

		/// <summary>
		/// 두 문자열 사이의 레벤슈타인 거리를 계산
		/// http://codegolf.com/levenshtein-distance-optimizing-for-time-using-c
		/// </summary>
		/// <param name="s">The calling string (s.Method(t))</param>
		/// <param name="t">The string being compared and passed in as the parameter</param>
		/// <returns>The Levenshtein distance as an integer</returns>
		public static int LevenshteinDistance(this string s, string t)
		{
			if (s == t)
				return 0;
			if (s.Length == 0)
				return t.Length;
			if (t.Length == 0)
				return s.Length;

			int[] v0 = new int[t.Length + 1];
			int[] v1 = new int[t.Length + 1];

			for (int i = 0; i < v0.Length; i++)
			{
				v0[i] = i;
			}

			for (int i = 0; i < s.Length; i++)
			{
				// calculate v1 (current row distances) from the previous row v0
				// first element of v1 is A[i + 1][0]
				// edit distance is delete (i + 1) chars from s to match empty t
				v1[0] = i + 1;

				for (int j = 0; j < t.Length; j++)
				{
					int cost = (s[i] == t[j]) ? 0 : 1;

					// min of delete (v[j] + 1), insert (v1[j] + 1) and substitute (v[j] + cost)
					v1[j + 1] = Math.Min(v1[j] + 1, Math.Min(v0[j + 1] + 1, v0[j] + cost));
				}

				// copy v1 (current row) to v0 (previous row) for next iteration
				for (int j = 0; j < v0.Length; j++)
					v0[j] = v1[j];
			}

			return v1[t.Length];
		}

		/// <summary>
		/// 두 글자의 유사성 비율을 계산(1.0에 가까울 수록 유사도가 높음)
		/// </summary>
		/// <param name="src"></param>
		/// <param name="dest"></param>
		/// <returns></returns>
		public static double SimilarRatio(this string src, string dest)
		{
			if (dest == null)
				return 0.0;
			if (src.Length == 0 && dest.Length == 0)
				return 1.0;

			int len = Math.Max(src.Length, dest.Length);
			int d = len - src.LevenshteinDistance(dest);
			return (double)d / (double)len;
		}

		public static Matrix ReadMatrix(this BinaryReader _br)
		{
			double data1 = _br.ReadDouble();
			double data2 = _br.ReadDouble();
			double data3 = _br.ReadDouble();
			double data4 = _br.ReadDouble();
			double dx = _br.ReadDouble();
			double dy = _br.ReadDouble();

			return new Matrix(data1, data2, data4, dx, data3, dy);
		}


		/// <summary>
		/// 입력받은 문자열 내에 굴림체의 한자코드 값들을 정규화
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static string NormalizeHanjaCode(this string text)
		{
			StringBuilder sb = new StringBuilder(text);
			for (int i = 0; i < sb.Length; ++i)
			{
				char ch = sb[i];
				if (HanjaTable.ContainsKey(ch))
					sb[i] = HanjaTable[ch];
			}
			return sb.ToString();
		}


		private static Dictionary<char, char> HanjaTable = new Dictionary<char, char>()
		{
			{'賈', '賈'}, {'降', '降'}, {'見', '見'}, {'更', '更'}, {'契', '契'},
			{'串', '串'}, {'廓', '廓'}, {'句', '句'}, {'豈', '豈'}, {'金', '金'},
			{'拏', '拏'}, {'女', '女'}, {'年', '年'}, {'撚', '撚'}, {'秊', '秊'},
			{'念', '念'}, {'捻', '捻'}, {'怒', '怒'}, {'尿', '尿'}, {'杻', '杻'},
			{'泥', '泥'}, {'匿', '匿'}, {'茶', '茶'}, {'丹', '丹'}, {'糖', '糖'},
			{'宅', '宅'}, {'度', '度'}, {'讀', '讀'}, {'洞', '洞'}, {'洛', '洛'},
			{'烙', '烙'}, {'珞', '珞'}, {'懶', '懶'}, {'落', '落'}, {'酪', '酪'},
			{'駱', '駱'}, {'歷', '歷'}, {'柳', '柳'}, {'樂', '樂'}, {'樂', '樂'},
			{'樂', '樂'}, {'復', '復'}
		};
	}
}
