/*
 * Extension helpers used while decoding records. They add array and matrix reads on top of
 * BinaryReader and give a readable form of packed color values. They also provide a character pass
 * that swaps lookalike CJK ideographs and middle-dot variants for one chosen form.
 */
using System.IO;

namespace MelvoVik.HwpLib
{
    public static class Extensions
    {
        public static sbyte[] ReadSBytes(this BinaryReader br, int count)
        {
            // Reads one signed byte at a time. BinaryReader throws EndOfStreamException if fewer
            // than count bytes remain, and a count of 0 gives an empty array.
            sbyte[] ret = new sbyte[count];
            for (int i = 0; i < count; i++)
            {
                ret[i] = br.ReadSByte();
            }

            return ret;
        }

        public static short[] ReadInt16Array(this BinaryReader br, int count)
        {
            // Each element is a little-endian 16-bit read, so count elements use 2 × count bytes.
            short[] ret = new short[count];
            for (int i = 0; i < count; i++)
            {
                ret[i] = br.ReadInt16();
            }

            return ret;
        }

        public static ushort[] ReadUInt16Array(this BinaryReader br, int count)
        {
            ushort[] ret = new ushort[count];
            for (int i = 0; i < count; i++)
            {
                ret[i] = br.ReadUInt16();
            }

            return ret;
        }

        public static System.Drawing.Drawing2D.Matrix ReadMatrix(this BinaryReader _br)
        {
            // The six doubles are stored row by row, with each row's translation last (m11, m12,
            // dx, m21, m22, dy). The Matrix constructor takes both translations at the end, so the
            // values are reordered before the call. Each value is narrowed from double to float.
            float m11 = (float)_br.ReadDouble();
            float m12 = (float)_br.ReadDouble();
            float dx = (float)_br.ReadDouble();
            float m21 = (float)_br.ReadDouble();
            float m22 = (float)_br.ReadDouble();
            float dy = (float)_br.ReadDouble();

            return new System.Drawing.Drawing2D.Matrix(m11, m12, m21, m22, dx, dy);
        }

        public static string ToColorString(this uint _value)
        {
            // A predefined name wins over the numeric form, even for the all-ones value.
            if (Constants.PREDEFINED_COLORS.ContainsKey(_value))
            {
                return Constants.PREDEFINED_COLORS[_value];
            }
            else
            {
                // Red is in the low byte, so 0x00FF8000 gives r 0, g 128 and b 255 and prints
                // (RGB: 0,128,255). Alpha is extracted but used only for the no-color check.
                int r = (byte)((_value >> 0x00) & 0xFF);
                int g = (byte)((_value >> 0x08) & 0xFF);
                int b = (byte)((_value >> 0x10) & 0xFF);
                int a = (byte)((_value >> 0x18) & 0xFF);
                // Only when every byte is 0xFF, that is 0xFFFFFFFF, is the value reported as no
                // color.
                if (r == 0xFF && g == 0xFF && b == 0xFF && a == 0xFF)
                {
                    return "색 없음";
                }
                return $"(RGB: {r},{g},{b})";
            }
        }

        /// <summary>
        /// Each key is replaced by the character paired with it. Keys are single UTF-16 characters,
        /// and most pairs are visually identical ideographs with different code points. The table
        /// is built once, when the class is first used.
        /// </summary>
        private static System.Collections.Generic.Dictionary<char, char> HanjaTable = new System.Collections.Generic.Dictionary<char, char>()
        {
            {'\uF903','賈'}, {'\uFA09','降'}, {'\uFA0A','見'}, {'\uF901','更'}, {'\uF909','契'}, {'\uF905','串'}, {'\uFA0B','廓'}, {'\uF906','句'}, {'\uF900','豈'}, {'\uF90A','金'},
            {'\uF95B','拏'}, {'\uF95D','諾'}, {'\uF90C','奈'}, {'\uF960','怒'}, {'\uF9FE','茶'}, {'\uF95E','丹'}, {'\uFA03','糖'}, {'\uFA04','宅'}, {'\uFA01','度'}, {'\uF95A','讀'}, {'\uFA05','洞'}, {'\uF964','磻'}, {'\uF966','復'}, {'\uFA07','輻'},
            {'\uF967','不'}, {'\uF963','北'},
            {'\uF970','殺'}, {'\uF9FA','狀'}, {'\uF96C','塞'}, {'\uF96A','索'}, {'\uF96D','省'}, {'\uF969','數'}, {'\uF973','拾'}, {'\uF9FC','識'},
            {'\uF9FD','什'},
            {'\uF9B9','惡'}, {'\uF974','若'}, {'\uF9E0','易'}, {'\uF96E','葉'}, {'\uF9C6','阮'}, {'\uF962','異'}, {'\uF99E','咽'}, {'\uF9FF','刺'}, {'\uF9FB','炙'}, {'\uFA00','切'}, {'\uF971','辰'},
            {'\uF902','車'}, {'\uF96B','參'},
            {'\uFA02','拓'}, {'\uF972','沈'}, {'\uF965','便'}, {'\uFA06','暴'}, {'\uF968','泌'},
            {'\uFA08','行'}, {'\uF9AE','瑩'}, {'\uF904','滑'}, {'\uF9C5','暈'},
            {'\uF981','女'},
            {'\uF98E','年'}, {'\uF991','撚'}, {'\uF995','秊'}, {'\uF9A3','念'}, {'\uF9A4','捻'},
            {'\uF9BD','尿'},
            {'\uF9C8','杻'}, {'\uF9CF','紐'},
            {'\uF9E3','泥'}, {'\uF9EB','匿'}, {'\uF9EC','溺'},
            {'\uF90B','喇'}, {'\uF90D','懶'}, {'\uF90E','癩'},
            {'\uF90F','羅'}, {'\uF910','蘿'}, {'\uF911','螺'}, {'\uF912','裸'}, {'\uF913','邏'},
            {'\uF915','洛'}, {'\uF916','烙'}, {'\uF917','珞'}, {'\uF918','落'}, {'\uF919','酪'}, {'\uF91A','駱'},
            {'\uF91B','亂'}, {'\uF91C','卵'},
            {'\uF91D','欄'}, {'\uF91E','爛'}, {'\uF91F','蘭'}, {'\uF920','鸞'},
            {'\uF921','嵐'},
            {'\uF922','濫'}, {'\uF923','藍'},
            {'\uF924','襤'},
            {'\uF925','拉'},
            {'\uF926','臘'}, {'\uF927','蠟'},
            {'\uF928','廊'}, {'\uF929','朗'}, {'\uF92A','浪'},
            {'\uF92B','狼'},
            {'\uF92C','郞'},
            {'\uF92D','來'},
            {'\uF92E','冷'},
            {'\uF975','掠'}, {'\uF976','略'},
            {'\uF977','亮'},
            {'\uF978','兩'}, {'\uF979','凉'}, {'\uF97A','梁'},
            {'\uF97B','糧'}, {'\uF97C','良'}, {'\uF97D','諒'}, {'\uF97E','量'},
            {'\uF97F','勵'}, {'\uF980','呂'}, {'\uF982','廬'},
            {'\uF983','旅'},
            {'\uF984','濾'}, {'\uF985','礪'},
            {'\uF986','閭'},
            {'\uF987','驪'}, {'\uF988','麗'},
            {'\uF989','黎'},
            {'\uF98A','力'},
            {'\uF98B','曆'}, {'\uF98C','歷'}, {'\uF98D','轢'},
            {'\uF98F','憐'}, {'\uF990','戀'}, {'\uF992','漣'}, {'\uF993','煉'}, {'\uF994','璉'}, {'\uF996','練'}, {'\uF997','聯'}, {'\uF999','蓮'}, {'\uF998','輦'}, {'\uF99A','連'}, {'\uF99B','鍊'},
            {'\uF99C','列'}, {'\uF99D','劣'}, {'\uF99F','烈'}, {'\uF9A0','裂'},
            {'\uF9A2','廉'}, {'\uF9A5','殮'}, {'\uF9A6','簾'}, {'\uF9A7','獵'},
            {'\uF9A8','令'},
            {'\uF9A9','囹'},
            {'\uF9AB','嶺'},
            {'\uF9AC','怜'}, {'\uF9AD','玲'}, {'\uF9AF','羚'}, {'\uF9B0','聆'}, {'\uF9B1','鈴'}, {'\uF9B2','零'}, {'\uF9B3','靈'}, {'\uF9B4','領'},
            {'\uF9B5','例'},
            {'\uF9B6','禮'}, {'\uF9B7','醴'}, {'\uF9B8','隷'},
            {'\uF92F','勞'},
            {'\uF930','擄'},
            {'\uF931','櫓'},
            {'\uF932','爐'}, {'\uF933','盧'},
            {'\uF934','老'},
            {'\uF935','蘆'},
            {'\uF936','虜'},
            {'\uF937','路'},
            {'\uF938','露'},
            {'\uF939','魯'},
            {'\uF93A','鷺'},
            {'\uF93B','碌'}, {'\uF93C','祿'}, {'\uF93D','綠'}, {'\uF93E','菉'}, {'\uF93F','錄'}, {'\uF940','鹿'},
            {'\uF941','論'},
            {'\uF942','壟'},
            {'\uF943','弄'},
            {'\uF944','籠'},
            {'\uF945','聾'},
            {'\uF946','牢'},
            {'\uF947','磊'},
            {'\uF948','賂'},
            {'\uF949','雷'},
            {'\uF9BA','了'},
            {'\uF9BB','僚'}, {'\uF9BC','寮'}, {'\uF9BE','料'},
            {'\uF9C0','燎'},
            {'\uF9C1','療'},
            {'\uF9C2','蓼'},
            {'\uF9C3','遼'},
            {'\uF9C4','龍'},
            {'\uF94A','壘'},
            {'\uF94B','屢'},
            {'\uF94C','樓'},
            {'\uF94D','淚'},
            {'\uF94E','漏'},
            {'\uF94F','累'},
            {'\uF950','縷'},
            {'\uF951','陋'},
            {'\uF9C7','劉'},
            {'\uF9C9','柳'},
            {'\uF9CA','流'},
            {'\uF9CB','溜'},
            {'\uF9CC','琉'},
            {'\uF9CD','留'},
            {'\uF9CE','硫'},
            {'\uF9D0','類'},
            {'\uF9D1','六'},
            {'\uF9D2','戮'},
            {'\uF9D3','陸'},
            {'\uF9D4','倫'},
            {'\uF9D5','崙'}, {'\uF9D6','淪'}, {'\uF9D7','輪'},
            {'\uF9D8','律'},
            {'\uF9D9','慄'}, {'\uF9DA','栗'},
            {'\uF9DC','隆'},
            {'\uF952','勒'},
            {'\uF953','肋'},
            {'\uF954','凜'},
            {'\uF955','凌'}, {'\uF956','稜'},
            {'\uF957','綾'},
            {'\uF958','菱'},
            {'\uF959','陵'},
            {'\uF9DD','利'},
            {'\uF9DE','吏'},
            {'\uF9DF','履'},
            {'\uF9E1','李'},
            {'\uF9E2','梨'},
            {'\uF9E4','理'}, {'\uF9E5','痢'}, {'\uF9E6','罹'}, {'\uF9E7','裏'}, {'\uF9E8','裡'}, {'\uF9E9','里'},
            {'\uF9EA','離'},
            {'\uF9ED','吝'},
            {'\uF9EE','燐'}, {'\uF9EF','璘'},
            {'\uF9F0','藺'},
            {'\uF9F1','隣'},
            {'\uF9F2','鱗'}, {'\uF9F3','麟'},
            {'\uF9F4','林'}, {'\uF9F5','淋'},
            {'\uF9F6','臨'},
            {'\uF9F7','立'}, {'\uF9F8','笠'}, {'\uF9F9','粒'},
            {'\uF907','龜'}, {'\uF908','龜'},
            {'\uF95F','寧'}, {'\uF9AA','寧'},
            {'\uF96F','說'}, {'\uF9A1','說'},
            {'\uF961','率'}, {'\uF9DB','率'},

            {'\uF914','樂'}, {'\uF95C','樂'}, {'\uF9BF','樂'}
        };

        /// <summary>
        /// Maps the two middle-dot lookalikes to a single middle dot, and is checked only for
        /// characters not found in HanjaTable.
        /// </summary>
        private static System.Collections.Generic.Dictionary<char, char> NormalizeTable = new System.Collections.Generic.Dictionary<char, char>()
        {
            {'‧','·'},  {'ㆍ','·'}
        };

        public static string NormalizeCharacter(this string text)
        {
            // Works on a copy and replaces characters in place. The length never changes, because
            // every mapping is one character to one character.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(text);

            for(int i = 0; i < sb.Length; ++i)
            {
                char ch = sb[i];

                // HanjaTable is checked first, so a character in both tables takes the HanjaTable
                // value, and characters in neither table are left as they are.
                if (HanjaTable.ContainsKey(ch))
                    sb[i] = HanjaTable[ch];
                else if (NormalizeTable.ContainsKey(ch))
                    sb[i] = NormalizeTable[ch];
            }

            return sb.ToString();
        }

        /// <summary>
        /// 두 문자열 사이의 레벤슈타인 거리를 계산
        /// </summary>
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
                v1[0] = i + 1;

                for (int j = 0; j < t.Length; j++)
                {
                    int cost = (s[i] == t[j]) ? 0 : 1;

                    v1[j + 1] = System.Math.Min(v1[j] + 1, System.Math.Min(v0[j + 1] + 1, v0[j] + cost));
                }

                for (int j = 0; j < v0.Length; j++)
                    v0[j] = v1[j];
            }

            return v1[t.Length];
        }

        /// <summary>
        /// 두 글자의 유사성 비율을 계산(1.0에 가까울 수록 유사도가 높음)
        /// </summary>
        public static double SimilarRatio(this string src, string dest)
        {
            if (dest == null)
                return 0.0;
            if (src.Length == 0 && dest.Length == 0)
                return 1.0;

            int len = System.Math.Max(src.Length, dest.Length);
            int d = len - src.LevenshteinDistance(dest);
            return (double)d / (double)len;
        }

        /// <summary>
        /// 구분 문자열을 남겨 두고 나눈다. ("^1.^2" → "^1", ".", "^2")
        /// </summary>
        public static string[] SplitWith(this string s, string[] separators)
        {
            var list = new System.Collections.Generic.List<string>();
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; )
            {
                string sep = System.Array.Find(separators, x => string.CompareOrdinal(s, i, x, 0, x.Length) == 0);
                if (sep == null)
                {
                    sb.Append(s[i++]);
                    continue;
                }

                if (sb.Length > 0)
                    list.Add(sb.ToString());
                sb.Clear();
                list.Add(sep);
                i += sep.Length;
            }

            if (sb.Length > 0)
                list.Add(sb.ToString());
            return list.ToArray();
        }
    }
}
