/*
 * Independent extension helpers for the parser: string splitting and comparison, color and matrix
 * decoding, and Hanja normalization. Only SimilarRatio depends on another member, deriving its
 * ratio from LevenshteinDistance, and NormalizeHanjaCode reads the static HanjaTable, which is
 * built once for the type.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MelvoVik.HWP {
	public static class ExtensionMethods {
		/// <summary>
		/// With _isRemoveSep the separators are dropped along with empty entries. Otherwise the
		/// string is scanned left to right, and the result interleaves text and separators without
		/// ever holding an empty text token; e.g. "a,,b" with "," yields ["a", ",", ",", "b"].
		/// </summary>
		public static String[] Split(this String _string, Boolean _isRemoveSep, params String[] _sep) {
			if(_isRemoveSep) return _string.Split(_sep, StringSplitOptions.RemoveEmptyEntries);

			List<String> tokens = new List<String>();
			int last = 0;

			for (int i = 0; i < _string.Length; i++) {
				// Separators are tried in array order and the first match at i wins, so when one
				// separator is a prefix of another, the longer one must come first to be found.
				foreach (String sep in _sep) {
					if (i + sep.Length > _string.Length) continue;

					if (_string.Substring(i, sep.Length) == sep) {
						if (last == i) { //연속되는 구분자
							tokens.Add(sep);
							last = i + sep.Length;
							// Adding length - 1, plus the loop's own i++, resumes the scan just
							// past the separator, so matches never overlap.
							i += (sep.Length - 1);
							break;
						}
						tokens.Add(_string.Substring(last, i - last));
						tokens.Add(sep);
						last = i + sep.Length;
						i += (sep.Length - 1);
						break;
					}
				}
			}

			// Text after the last separator is added here; an empty input returns an empty array.
			if (last < _string.Length) tokens.Add(_string.Substring(last, _string.Length - last));

			return tokens.ToArray();
		}

		/// <summary>
		/// The low byte is red, followed by green and then blue, with the top byte as alpha; e.g.
		/// 0x00FF8000 gives "RGB(0,128,255)". Only 0xFFFFFFFF gives the no-color label, and alpha
		/// is otherwise ignored.
		/// </summary>
		public static string ToColorString(this UInt32 _value) {
			int blue, green, red, alpha;

			red = (byte)(_value & 0xFF);
			green = (byte)((_value >> 8) & 0xFF);
			blue = (byte)((_value >> 16) & 0xFF);
			alpha = (byte)((_value >> 24) & 0xFF);

			if (red == 0xFF && green == 0xFF && blue == 0xFF && alpha == 0xFF) {
				return "색 없음";
			} else {
				return string.Format("RGB({0},{1},{2})", red, green, blue);
			}
		}

		public static int LevenshteinDistance(this String s, String t) {
		    // Returns the Levenshtein distance between the given strings.
		    if (s == t) return 0;
		    if (s.Length == 0) return t.Length;
		    if (t.Length == 0) return s.Length;

		  	// Keeps only two rows of the edit table: v0 is the previous row and v1 the row being
		  	// filled. Column j holds the distance between the first i characters of s and the
		  	// first j characters of t.
		  	int[] v0 = new int[t.Length + 1];
		  	int[] v1 = new int[t.Length + 1];

		    for (int i = 0; i < v0.Length; i++) v0[i] = i;
		    for (int i = 0; i < s.Length; i++) {
			    v1[0] = i + 1;
		        for (int j = 0; j < t.Length; j++) {
		        	int cost = (s[i] == t[j]) ? 0 : 1;
		        	// Each cell takes the cheapest of an insertion, a deletion or a substitution,
		        	// and a substitution costs nothing when the characters match; e.g. "kitten"
		        	// and "sitting" end at 3.
		        	v1[j + 1] = Math.Min(v1[j] + 1, Math.Min(v0[j + 1] + 1, v0[j] + cost));
		        }
		        // Copying v1 into v0 makes the finished row the previous row for the next
		        // character of s.
		        for (int j = 0; j < v0.Length; j++) v0[j] = v1[j];
		    }
		    return v1[t.Length];
		}

		/// <summary>
		/// Returns 1 minus the distance over the longer length, a value in 0..1; e.g. "abc" against
		/// "abd" gives (3 - 1) / 3 ≈ 0.667. The both-empty check avoids dividing by zero, and a
		/// null dest gives 0.0.
		/// </summary>
		public static double SimilarRatio(this String src, String dest) {
			if (dest == null) return 0.0;

			if(src.Length == 0 && dest.Length == 0) return 1.0;

			int maxLength = Math.Max(src.Length, dest.Length);
			int editDistance = maxLength - LevenshteinDistance(src, dest);
			
			return (double) editDistance / (double) maxLength;
		}

		/// <summary>
		/// Reads six doubles stored as two rows of three and passes them in the order (M11, M12,
		/// M21, M22, OffsetX, OffsetY), so the third value of each row becomes the translation.
		/// </summary>
		public static System.Windows.Media.Matrix ReadMatrix(this System.IO.BinaryReader _br) {
			double v1 = _br.ReadDouble();
			double v2 = _br.ReadDouble();
			double v3 = _br.ReadDouble();
			double v4 = _br.ReadDouble();
			double v5 = _br.ReadDouble();
			double v6 = _br.ReadDouble();

			return new System.Windows.Media.Matrix(v1, v2, v4, v5, v3, v6);
		}

		/// <summary>
		/// Maps CJK compatibility ideographs from the U+F900 block to their unified ideographs;
		/// several compatibility code points share one target, such as U+F907 and U+F908.
		/// </summary>
		private static Dictionary<Char, Char> HanjaTable = new Dictionary<char, char>() { 
			{'\uF903', '賈'},{'\uFA09', '降'},{'\uFA0A', '見'},{'\uF901', '更'},{'\uF909', '契'},{'\uF905', '串'},{'\uFA0B', '廓'},{'\uF906', '句'},{'\uF900', '豈'},
			{'\uF90A', '金'},{'\uF95B', '拏'},{'\uF95D', '諾'},{'\uF90C', '奈'},{'\uF960', '怒'},{'\uF9FE', '茶'},{'\uF95E', '丹'},{'\uFA03', '糖'},{'\uFA04', '宅'},
			{'\uFA01', '度'},{'\uF95A', '讀'},{'\uFA05', '洞'},{'\uF964', '磻'},{'\uF966', '復'},{'\uFA07', '輻'},{'\uF967', '不'},{'\uF963', '北'},{'\uF970', '殺'},
			{'\uF9FA', '狀'},{'\uF96C', '塞'},{'\uF96A', '索'},{'\uF96D', '省'},{'\uF969', '數'},{'\uF973', '拾'},{'\uF9FC', '識'},{'\uF9FD', '什'},{'\uF9B9', '惡'},
			{'\uF974', '若'},{'\uF9E0', '易'},{'\uF96E', '葉'},{'\uF9C6', '阮'},{'\uF962', '異'},{'\uF99E', '咽'},{'\uF9FF', '刺'},{'\uF9FB', '炙'},{'\uFA00', '切'},
			{'\uF971', '辰'},{'\uF902', '車'},{'\uF96B', '參'},{'\uFA02', '拓'},{'\uF972', '沈'},{'\uF965', '便'},{'\uFA06', '暴'},{'\uF968', '泌'},{'\uFA08', '行'},
			{'\uF9AE', '瑩'},{'\uF904', '滑'},{'\uF9C5', '暈'},{'\uF981', '女'},{'\uF98E', '年'},{'\uF991', '撚'},{'\uF995', '秊'},{'\uF9A3', '念'},{'\uF9A4', '捻'},
			{'\uF9BD', '尿'},{'\uF9C8', '杻'},{'\uF9CF', '紐'},{'\uF9E3', '泥'},{'\uF9EB', '匿'},{'\uF9EC', '溺'},{'\uF90B', '喇'},{'\uF90D', '懶'},{'\uF90E', '癩'},
			{'\uF90F', '羅'},{'\uF910', '蘿'},{'\uF911', '螺'},{'\uF912', '裸'},{'\uF913', '邏'},{'\uF915', '洛'},{'\uF916', '烙'},{'\uF917', '珞'},{'\uF918', '落'},
			{'\uF919', '酪'},{'\uF91A', '駱'},{'\uF91B', '亂'},{'\uF91C', '卵'},{'\uF91D', '欄'},{'\uF91E', '爛'},{'\uF91F', '蘭'},{'\uF920', '鸞'},{'\uF921', '嵐'},
			{'\uF922', '濫'},{'\uF923', '藍'},{'\uF924', '襤'},{'\uF925', '拉'},{'\uF926', '臘'},{'\uF927', '蠟'},{'\uF928', '廊'},{'\uF929', '朗'},{'\uF92A', '浪'},
			{'\uF92B', '狼'},{'\uF92C', '郞'},{'\uF92D', '來'},{'\uF92E', '冷'},{'\uF975', '掠'},{'\uF976', '略'},{'\uF977', '亮'},{'\uF978', '兩'},{'\uF979', '凉'},
			{'\uF97A', '梁'},{'\uF97B', '糧'},{'\uF97C', '良'},{'\uF97D', '諒'},{'\uF97E', '量'},{'\uF97F', '勵'},{'\uF980', '呂'},{'\uF982', '廬'},{'\uF983', '旅'},
			{'\uF984', '濾'},{'\uF985', '礪'},{'\uF986', '閭'},{'\uF987', '驪'},{'\uF988', '麗'},{'\uF989', '黎'},{'\uF98A', '力'},{'\uF98B', '曆'},{'\uF98C', '歷'},
			{'\uF98D', '轢'},{'\uF98F', '憐'},{'\uF990', '戀'},{'\uF992', '漣'},{'\uF993', '煉'},{'\uF994', '璉'},{'\uF996', '練'},{'\uF997', '聯'},{'\uF999', '蓮'},
			{'\uF998', '輦'},{'\uF99A', '連'},{'\uF99B', '鍊'},{'\uF99C', '列'},{'\uF99D', '劣'},{'\uF99F', '烈'},{'\uF9A0', '裂'},{'\uF9A2', '廉'},{'\uF9A5', '殮'},
			{'\uF9A6', '簾'},{'\uF9A7', '獵'},{'\uF9A8', '令'},{'\uF9A9', '囹'},{'\uF9AB', '嶺'},{'\uF9AC', '怜'},{'\uF9AD', '玲'},{'\uF9AF', '羚'},{'\uF9B0', '聆'},
			{'\uF9B1', '鈴'},{'\uF9B2', '零'},{'\uF9B3', '靈'},{'\uF9B4', '領'},{'\uF9B5', '例'},{'\uF9B6', '禮'},{'\uF9B7', '醴'},{'\uF9B8', '隷'},{'\uF92F', '勞'},
			{'\uF930', '擄'},{'\uF931', '櫓'},{'\uF932', '爐'},{'\uF933', '盧'},{'\uF934', '老'},{'\uF935', '蘆'},{'\uF936', '虜'},{'\uF937', '路'},{'\uF938', '露'},
			{'\uF939', '魯'},{'\uF93A', '鷺'},{'\uF93B', '碌'},{'\uF93C', '祿'},{'\uF93D', '綠'},{'\uF93E', '菉'},{'\uF93F', '錄'},{'\uF940', '鹿'},{'\uF941', '論'},
			{'\uF942', '壟'},{'\uF943', '弄'},{'\uF944', '籠'},{'\uF945', '聾'},{'\uF946', '牢'},{'\uF947', '磊'},{'\uF948', '賂'},{'\uF949', '雷'},{'\uF9BA', '了'},
			{'\uF9BB', '僚'},{'\uF9BC', '寮'},{'\uF9BE', '料'},{'\uF9C0', '燎'},{'\uF9C1', '療'},{'\uF9C2', '蓼'},{'\uF9C3', '遼'},{'\uF9C4', '龍'},{'\uF94A', '壘'},
			{'\uF94B', '屢'},{'\uF94C', '樓'},{'\uF94D', '淚'},{'\uF94E', '漏'},{'\uF94F', '累'},{'\uF950', '縷'},{'\uF951', '陋'},{'\uF9C7', '劉'},{'\uF9C9', '柳'},
			{'\uF9CA', '流'},{'\uF9CB', '溜'},{'\uF9CC', '琉'},{'\uF9CD', '留'},{'\uF9CE', '硫'},{'\uF9D0', '類'},{'\uF9D1', '六'},{'\uF9D2', '戮'},{'\uF9D3', '陸'},
			{'\uF9D4', '倫'},{'\uF9D5', '崙'},{'\uF9D6', '淪'},{'\uF9D7', '輪'},{'\uF9D8', '律'},{'\uF9D9', '慄'},{'\uF9DA', '栗'},{'\uF9DC', '隆'},{'\uF952', '勒'},
			{'\uF953', '肋'},{'\uF954', '凜'},{'\uF955', '凌'},{'\uF956', '稜'},{'\uF957', '綾'},{'\uF958', '菱'},{'\uF959', '陵'},{'\uF9DD', '利'},{'\uF9DE', '吏'},
			{'\uF9DF', '履'},{'\uF9E1', '李'},{'\uF9E2', '梨'},{'\uF9E4', '理'},{'\uF9E5', '痢'},{'\uF9E6', '罹'},{'\uF9E7', '裏'},{'\uF9E8', '裡'},{'\uF9E9', '里'},
			{'\uF9EA', '離'},{'\uF9ED', '吝'},{'\uF9EE', '燐'},{'\uF9EF', '璘'},{'\uF9F0', '藺'},{'\uF9F1', '隣'},{'\uF9F2', '鱗'},{'\uF9F3', '麟'},{'\uF9F4', '林'},
			{'\uF9F5', '淋'},{'\uF9F6', '臨'},{'\uF9F7', '立'},{'\uF9F8', '笠'},{'\uF9F9', '粒'},{'\uF907', '龜'},{'\uF908', '龜'},{'\uF95F', '寧'},{'\uF9AA', '寧'},
			{'\uF96F', '說'},{'\uF9A1', '說'},{'\uF961', '率'},{'\uF9DB', '率'},{'\uF914', '樂'},{'\uF95C', '樂'},{'\uF9BF', '樂'},};
		
		/// <summary>
		/// Replaces characters one at a time in place and leaves any character that is absent from
		/// the table unchanged, so the length is preserved.
		/// </summary>
		public static String NormalizeHanjaCode(this String text) {
			StringBuilder sb = new StringBuilder(text);
			for (int i = 0; i < sb.Length; i++) {
				Char c = sb[i];
				if(HanjaTable.ContainsKey(c)) sb[i] = HanjaTable[c];
			}

			return sb.ToString();
		}
	}
}
