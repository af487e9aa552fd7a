/*
 * Holds the lookup tables and helpers the reader uses to turn stored codes into display text. Most
 * arrays are label tables indexed directly by a code read from a record, so their order is the
 * code order. NUMBERING_STYLE, NUMBERING_SYMBOL and the Roman rows feed GetNumberingSymbol, which
 * GetNumberingHead calls once per placeholder in a stage format. GetLanguage classifies a
 * character by code-point range, and ChangeUnit with its wrappers converts stored lengths, where
 * 7200 units make one inch.
 */
using System;
using System.Collections.Generic;

namespace MelvoVik.HwpLib
{
    public static class Constants
    {
        #region Constants
        /// <summary>
        /// These are the return values of GetLanguage; LANGUAGE_MAX equals the number of
        /// categories, one past the last value.
        /// </summary>
        public const int LANGUAGE_KOREAN = 0;
        public const int LANGUAGE_ENGLISH = 1;
        public const int LANGUAGE_CHINESE = 2;
        public const int LANGUAGE_JAPANESE = 3;
        public const int LANGUAGE_ETC = 4;
        public const int LANGUAGE_SYMBOL = 5;
        public const int LANGUAGE_USER = 6;
        public const int LANGUAGE_MAX = 7;

        public const byte LAYOUT_NONE = 0;
        public const byte LAYOUT_LEFT = 1;
        public const byte LAYOUT_RIGHT = 2;
        public const byte LAYOUT_BOTH = 3;
        public const byte LAYOUT_LARGE = 4;
        public const byte LAYOUT_FULL = 5;

        /// <summary>
        /// These are the same strings, in the same order, as the BINARY_TYPE entries.
        /// </summary>
        public const string BINARY_TYPE_LINK = "Link";
        public const string BINARY_TYPE_EMBEDING = "Embeding";
        public const string BINARY_TYPE_STORAGE = "Storage";

        /// <summary>
        /// BINARY_COMPRESS is built from these three in this order, so index 0 is
        /// storage-dependent, 1 is compressed and 2 is uncompressed.
        /// </summary>
        public const string BINARY_COMPRESS_STORAGE = "스토리지에 따라";
        public const string BINARY_COMPRESS_USE = "압축";
        public const string BINARY_COMPRESS_NO = "비압축";

        /// <summary>
        /// These become entries 1 to 3 of PARA_HEAD_TYPE, where index 0 is the none label.
        /// </summary>
        public const string PARA_HEAD_OUTLINE = "개요 문단";
        public const string PARA_HEAD_NUMBERING = "번호 문단";
        public const string PARA_HEAD_BULLET = "글머리표 문단";


        /// <summary>
        /// STYLE_TYPE puts the paragraph label at index 0 and the character label at index 1.
        /// </summary>
        public const string STYLE_PARASHAPE = "문단";
        public const string STYLE_CHARSHAPE = "글자";
        #endregion

        #region Enums
        /// <summary>
        /// Keys for looking up items in a control's parameter set; Anchor reads its name with
        /// BookmarkName.
        /// </summary>
        public enum ParameterID : ushort
        {
            CommandString = 0x0265,
            DrawCtrlHyperlink = 0x026F,
            DropCap = 0x3003,
            BookmarkName = 0x4000,
            Hyperlink = 0x6065,
            DropCapStyle = 0x7001
        }

        /// <summary>
        /// Type tags for parameter items: the scalar kinds run from 0x0001 to 0x0009, and the set,
        /// array and binary kinds all have the 0x8000 bit set.
        /// </summary>
        public enum ParameterItem : ushort
        {
            PIT_NULL = 0x0000,
            PIT_BSTR = 0x0001,
            PIT_I1 = 0x0002,
            PIT_I2 = 0x0003,
            PIT_I4 = 0x0004,
            PIT_I = 0x0005,
            PIT_UI1 = 0x0006,
            PIT_UI2 = 0x0007,
            PIT_UI4 = 0x0008,
            PIT_UI = 0x0009,
            PIT_SET = 0x8000,
            PIT_ARRAY = 0x8001,
            PIT_BINDATA = 0x8002
        }

        /// <summary>
        /// Target units for ChangeUnit; a value outside this list makes ChangeUnit return its input
        /// unchanged.
        /// </summary>
        public enum UnitType
        {
            pt = 0,
            mm = 1,
            cm = 2,
            inch = 3,
            pi = 4,
            px = 5,
            gp = 6
        }

        /// <summary>
        /// Values line up with HEADFOOT_PAGE, so (int)Pages.Even indexes the even-page label there.
        /// </summary>
        public enum Pages
        {
            Both = 0,
            Even = 1,
            Odd = 2
        }
        #endregion

        #region Declare  
        /// <summary>
        /// Display labels for numbering styles 0 to 16; the same index selects the matching table
        /// in NUMBERING_SYMBOL.
        /// </summary>
        public static string[] NUMBERING_STYLE =
        {
            "1, 2, 3",             // 1, 2, 3
            "①, ②, ③",          // ①, ②, ③
            "Ⅰ, Ⅱ, Ⅲ",          // Ⅰ, Ⅱ, Ⅲ
            "ⅰ, ⅱ, ⅲ",          // ⅰ, ⅱ, ⅲ
            "A, B, C",             // A, B, C
            "a, b, c",             // a, b, c
            "Ⓐ, Ⓑ, Ⓒ",          // Ⓐ, Ⓑ, Ⓒ
            "ⓐ, ⓑ, ⓒ",          // ⓐ, ⓑ, ⓒ
            "가, 나, 다",          // 가, 나, 다
            "㉮, ㉯, ㉰",          // ㉮, ㉯, ㉰
            "ㄱ, ㄴ, ㄷ",          // ㄱ, ㄴ, ㄷ
            "㉠, ㉡, ㉢",          // ㉠, ㉡, ㉢
            "일, 이, 삼",          // 일, 이, 삼
            "一, 二, 三",             // 一, 二, 三
            "㊀, ㊁, ㊂",          // ㊀, ㊁, ㊂
            "갑, 을, 병",             // 갑, 을, 병
            "甲, 乙, 丙"           // 甲, 乙, 丙
        };

        /// <summary>
        /// Per-style symbol tables, indexed by style. GetNumberingSymbol reads tables 1, 4–11 and
        /// 14–16 cyclically as number % length, so each of them holds the symbol for a full cycle
        /// at index 0; for example, table 4 gives 1 → 'A', 26 → 'Z' and 27 → 'A'. Tables 12 and 13
        /// hold the ten sign at index 0 and digits 1–9 after it. Tables 0, 2 and 3 are never read
        /// there, because those styles format the number directly or use the Roman rows.
        /// </summary>
        public static string[] NUMBERING_SYMBOL =
        {
            "0123456789",                                  // 1, 2, 3       #0
            "⑳①②③④⑤⑥⑦⑧⑨⑩⑪⑫⑬⑭⑮⑯⑰⑱⑲", // ①, ②, ③  #1
            "ⅠⅡⅢⅣⅤⅥⅦⅧⅨⅩ",                 // Ⅰ, Ⅱ, Ⅲ  #2
            "ⅰⅱⅲⅳⅴⅵⅶⅷⅸⅹ",                 // ⅰ, ⅱ, ⅲ  #3
            "ZABCDEFGHIJKLMNOPQRSTUVWXY",                  // A, B, C        #4
            "zabcdefghijklmnopqrstuvwxy",                  // a, b, c        #5
            "ⓏⒶⒷⒸⒹⒺⒻⒼⒽⒾⒿⓀⓁⓂⓃⓄⓅⓆⓇⓈⓉⓊⓋⓌⓍⓎ",         // Ⓐ, Ⓑ, Ⓒ #6
            "ⓩⓐⓑⓒⓓⓔⓕⓖⓗⓘⓙⓚⓛⓜⓝⓞⓟⓠⓡⓢⓣⓤⓥⓦⓧⓨ",         // ⓐ, ⓑ, ⓒ #7
            "히가나다라마바사아자차카타파하거너더러머버서어저처커터퍼허고노도로모보소오조초코토포호구누두루무부수우주추쿠투푸후그느드르므브스으즈츠크트프흐기니디리미비시이지치키티피", // 가, 나, 다 #8
            "㉻㉮㉯㉰㉱㉲㉳㉴㉵㉶㉷㉸㉹㉺", // ㉮, ㉯, ㉰  #9
            "ㅎㄱㄴㄷㄹㅁㅂㅅㅇㅈㅊㅋㅌㅍ",                 // ㄱ, ㄴ, ㄷ  #10
            "㉭㉠㉡㉢㉣㉤㉥㉦㉧㉨㉩㉪㉫㉬", // ㉠, ㉡, ㉢  #11
            "십일이삼사오육칠팔구",                                   // 일, 이, 삼  #12
            "十一二三四五六七八九",                                   // 一, 二, 三  #13
            "㊉㊀㊁㊂㊃㊄㊅㊆㊇㊈",                 // ㊀, ㊁, ㊂  #14
            "계갑을병정무기경신임",                                   // 갑, 을, 병  #15
            "癸甲乙丙丁戊己庚辛壬"                                    // 甲, 乙, 丙  #16
        };

        /// <summary>
        /// Row 0 holds units, row 1 tens and row 2 hundreds, each indexed by the decimal digit;
        /// column 0 is empty, so a zero digit adds nothing to the numeral.
        /// </summary>
        public static string[][] NUMBERING_ROMAN_UCASE =
        {
            new string[] {"", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX"},
            new string[] {"", "X", "XX", "XXX", "XL", "L", "LX", "LXX", "LXXX", "XC"},
            new string[] {"", "C", "CC", "CCC", "CD", "D", "DC", "DCC", "DCCC", "CM"}
        };

        /// <summary>
        /// Lower-case counterpart of NUMBERING_ROMAN_UCASE with the same row and column layout,
        /// read by style 3.
        /// </summary>
        public static string[][] NUMBERING_ROMAN_LCASE =
        {
            new string[] {"", "i", "ii", "iii", "iv", "v", "vi", "vii", "viii", "ix"},
            new string[] {"", "x", "xx", "xxx", "xl", "l", "lx", "lxx", "lxxx", "xc"},
            new string[] {"", "c", "cc", "ccc", "cd", "d", "dc", "dcc", "dccc", "cm"}
        };

        /// <summary>
        /// From here on, each array is a display-label table read with the stored code as index, so
        /// entries must stay in code order; a code past the end throws IndexOutOfRangeException.
        /// </summary>
        public static string[] COMMON_LINE_TYPE = { "없음", "아래쪽", "중간", "위쪽" };
        public static string[] COMMON_LINE_SHAPE =
        {
            "없음", "실선", "파선", "점선", "일점쇄선", "이점쇄선", "긴쇄선", "큰점선",
            "이중선", "가는선+굵은 이중선", "굵은선+가는 이중선", "가는선+굵은선+가는 삼중선",
            "물결", "물결 이중선", "두꺼운 3D", "광원반대 두꺼운3D", "단선3D", "광원반대 단선3D"
        };

        public static string[] COMMON_LINE_WIDTH =
        {
            "0.1 mm", "0.12 mm", "0.15 mm", "0.2 mm", "0.25 mm", "0.3 mm", "0.4 mm", "0.5 mm",
            "0.6 mm", "0.7 mm", "1.0 mm", "1.5 mm", "2.0 mm", "3.0 mm", "4.0 mm", "5.0 mm"
        };

        public static string[] LINE_CAP = { "Round", "Flat" };
        public static string[] LINE_ARROW_SHAPE =
        {
            "모양 없음", "화살 모양", "빈 화살 모양", "오목한 화살모양", "속이 빈 다이아몬드 모양", "속이 빈 원 모양",
            "속이 빈 사각 모양", "속이 채워진 다이아몬드 모양", "속이 채워진 원 모양", "속이 채워진 사각 모양"
        };

        public static string[] LINE_ARROW_SIZE = { "작은-작은", "작은-중간", "작은-큰", "중간-작은", "중간-중간", "중간-큰", "큰-작은", "큰-중간", "큰-큰" };
        public static string[] COMMON_BORDER_SHAPE = { "없음", "실선", "점선", "굵은 실선", "파선", "일점쇄선", "이점쇄선" };
        public static string[] COMMON_SHADOW_TYPE = { "없음", "비연속", "연속" };
        public static string[] FILL_TYPE = { "없음", "색", "그림", "색+그림", "그러데이션", "색+그러데이션", "그러데이션+그림", "색+그러데이션+그림" };
        public static string[] FILL_PATTERN_TYPE = { "없음", "-", "|", "\\", "/", "+", "X" };
        public static string[] FILL_GRADIENT_TYPE = { "없음", "줄무늬", "원형", "원뿔", "사각형" };
        public static string[] FILL_IMAGE_TYPE =
        {
            "바둑판식으로-모두", "바둑판식으로-가로/위", "바둑판식으로-가로/아래", "바둑판식으로-세로/왼쪽",
            "바둑판식으로-세로/오른쪽", "크기에 맞추어", "가운데로", "가운데 위로", "가운데 아래로",
            "왼쪽 가운데로", "왼쪽 위로", "왼쪽 아래로", "오른쪽 가운데로", "오른쪽 위로", "오른쪽 아래로", "원래 크기에 비례하여"
        };

        public static string[] FILL_IMAGE_EFFECT = { "원래 그림", "회색조", "흑백", "없음", "패턴8x8" };
        public static string[] COMMON_DIRECTION = { "왼쪽", "오른쪽", "위쪽", "아래쪽" };
        public static string[] BINARY_TYPE = { "Link", "Embeding", "Storage" };
        public static string[] BINARY_COMPRESS = { BINARY_COMPRESS_STORAGE, BINARY_COMPRESS_USE, BINARY_COMPRESS_NO };
        public static string[] TAB_TYPE = { "왼쪽", "오른쪽", "가운데", "소수점" };
        public static string[] EMPHASIS_TYPE = { "없음", "˙", "˚", "ˇ", "∼", "·", "ː", "\u00AD｀", "´", "＾", "-", "？", "．" };

        /// <summary>
        /// Indexed by the 4-bit mask formed from the PARA_DIVISION_* flags below: 0x01 section,
        /// 0x02 multi-column, 0x04 page and 0x08 column break. For example, 0x01 | 0x04 = 5 gives
        /// the section-plus-page label, and 15 gives the all-breaks label.
        /// </summary>
        public static string[] PARA_DIVISION_TYPE =
        {
            "없음", "구역 나누기", "다단 나누기", "구역 나누기|다단 나누기", "쪽 나누기", "구역 나누기|쪽 나누기", "다단 나누기|쪽 나누기",
            "구역 나누기|다단 나누기|쪽 나누기", "단 나누기", "구역 나누기|단 나누기", "다단 나누기|단 나누기",
            "구역 나누기|다단 나누기|단 나누기", "쪽 나누기|단 나누기", "구역 나누기|쪽 나누기|단 나누기",
            "다단 나누기|쪽 나누기|단 나누기", "모두 나누기"
        };

        /// <summary>
        /// Bit values that combine into the PARA_DIVISION_TYPE index.
        /// </summary>
        public static byte PARA_DIVISION_SECTION_DEF = 0x01;
        public static byte PARA_DIVISION_COLUMN_DEF = 0x02;
        public static byte PARA_DIVISION_PAGE = 0x04;
        public static byte PARA_DIVISION_COLUMN = 0x08;
        
        public static string[] PARA_ALIGN_TYPE = { "왼쪽", "가운데", "오른쪽" };
        public static string[] PARA_DISTANCE_TYPE = { "비율", "고정값" };
        public static string[] PARA_LINE_SPACING = { "글자에 따라", "고정 값", "여백만 지정", "최소" };
        public static string[] PARA_HORIZONTAL_ALIGN = { "양쪽 정렬", "왼쪽 정렬", "오른쪽 정렬", "가운데 정렬", "배분 정렬", "나눔 정렬" };
        public static string[] PARA_VERTICAL_ALIGN = { "글꼴", "위", "가운데", "아래" };
        public static string[] PARA_ENGLISH_LINEFEED = { "단어", "하이픈", "글자" };
        public static string[] PARA_KOREAN_LINEFEED = { "어절", "음절" };
        public static string[] PARA_HEAD_TYPE = { "없음", PARA_HEAD_OUTLINE, PARA_HEAD_NUMBERING, PARA_HEAD_BULLET };
        public static string[] STYLE_TYPE = { STYLE_PARASHAPE, STYLE_CHARSHAPE };
        public static string[] SECTION_TEXT_DIRECTION = { "가로", "세로" };
        public static string[] PAGEDEF_PAGE_DIRECTION = { "세로", "가로" };
        public static string[] PAGEDEF_BINDING_TYPE = { "한쪽", "맞쪽", "위쪽" };
        public static string[] FNSHAPE_LINE_LENGTH = { "5cm", "2cm", "단 너비의 1/3", "단 너비", "사용자" };
        public static string[] FNSHAPE_FOOTNOTE_POSITION = { "각 단마다 따로 배열", "통단으로 배열", "가작 오른쪽 단에 배열" };
        public static string[] FNSHAPE_ENDNOTE_POSITION = { "문서의 마지막", "구역의 마지막", "(미주가 아님)" };
        public static string[] FNSHAPE_NOTE_NUMBERING_METHOD = { "앞 구역에 이어서", "현재 구역부터 새로 시작", "쪽마다 새로 시작" };
        public static string[] PAGEBORDERFILL_BASE_POSITION = { "종이 기준", "쪽 기준" };
        public static string[] PAGEBORDERFILL_FILL_AREA = { "종이", "쪽", "테두리" };
        public static string[] COLUMN_TYPE = { "일반 다단", "배분 다단", "평행 다단" };
        public static string[] COLUMN_DIRECTION = { "왼쪽부터", "오른쪽부터", "맞쪽" };
        /// <summary>
        /// Ordered to match the Pages enum.
        /// </summary>
        public static string[] HEADFOOT_PAGE = { "양 쪽", "짝수 쪽", "홀수 쪽" };

        public static string[] OBJECT_HORIZONTAL_RELATIVE_TO = { "종이", "쪽", "단", "문단" };
        public static string[] OBJECT_VERTICAL_RELATIVE_TO = { "종이", "쪽", "문단" };
        public static string[] OBJECT_HORIZONTAL_POSITION = { "왼쪽", "가운데", "오른쪽", "안쪽", "바깥쪽" };
        public static string[] OBJECT_VERTICAL_POSITION = { "위", "가운데", "아래" };
        public static string[] OBJECT_WIDTH_RELATIVE_TO = { "종이에 따라", "쪽에 따라", "단에 따라", "문단에 따라", "고정 값" };
        public static string[] OBJECT_HEIGHT_RELATIVE_TO = { "종이에 따라", "쪽에 따라", "고정 값" };
        public static string[] OBJECT_TEXT_FLOAT = { "어울림", "자리차지", "글 뒤로", "글 앞으로" };
        public static string[] OBJECT_TEXT_POSITION = { "양쪽", "왼쪽", "오른쪽", "큰쪽" };
        public static string[] OBJECT_NUMBERING_TYPE = { "없음", "그림", "표", "식" };

        public static string[] PAGENUMBER_POSITION = 
        {
            "쪽 번호 없음", "왼쪽 위", "가운데 위", "오른쪽 위", "왼쪽 아래", "가운데 아래", "오른쪽 아래",
            "바깥쪽 위", "바깥쪽 아래", "안쪽 위", "안쪽 아래"
        };

        public static string[] NEW_NUMBERING_TYPE =
        {
            "쪽 번호", "각주 번호", "미주 번호", "그림 번호", "표 번호", "수식 번호"
        };

        public static string[] TABLE_DIVISION = { "나눔", "셀 단위로 나눔", "나누지 않음" };

        public static string[] CONTAINER_LINE_FEED = { "일반적인 줄바꿈", "자간을 조종하여 한 줄 유지", "내용에 따라 폭이 늘어남" };
        public static string[] CONTAINER_VERTICAL_ALIGN = { "위", "가운데", "아래" };

        /// <summary>
        /// Maps a packed colour value to a Korean palette label naming a base colour and a lighter
        /// or darker percentage. Lookup needs the exact key; the indexer throws
        /// KeyNotFoundException for an unlisted colour, so TryGetValue suits arbitrary input.
        /// </summary>
        public static Dictionary<uint, string> PREDEFINED_COLORS = new Dictionary<uint, string>()
        {
            { 16777215, "하양" },
            { 15921906, "하양, 5% 어둡게" },
            { 14277081, "하양, 15% 어둡게" },
            { 11776947, "하양, 30% 어둡게" },
            { 8421504, "하양, 50% 어둡게" },
            { 0, "검정" },
            { 855309, "검정, 5% 밝게" },
            { 2500134, "검정, 15% 밝게" },
            { 3355443, "검정, 30% 밝게" },
            { 6710886, "검정, 50% 밝게" },
            { 15132390, "검정, 90% 밝게" },
            { 14414842, "(RGB: 250,243,219)" },
            { 13036791, "(RGB: 250,243,219) 5% 어둡게" },
            { 11724276, "(RGB: 250,243,219) 10% 어둡게" },
            { 10346225, "(RGB: 250,243,219) 15% 어둡게" },
            { 9033967, "(RGB: 250,243,219) 20% 어둡게" },
            { 6277865, "(RGB: 250,243,219) 30% 어둡게" },
            { 3587299, "(RGB: 250,243,219) 40% 어둡게" },
            { 1943246, "(RGB: 250,243,219) 50% 어둡게" },
            { 1139836, "(RGB: 250,243,219) 70% 어둡게" },
            { 401705, "(RGB: 250,243,219) 90% 어둡게" },
            { 8666170, "(RGB: 58,60,132)" },
            { 16116201, "(RGB: 58,60,132) 90% 밝게" },
            { 15455187, "(RGB: 58,60,132) 80% 밝게" },
            { 14198694, "(RGB: 58,60,132) 60% 밝게" },
            { 12876922, "(RGB: 58,60,132) 40% 밝게" },
            { 11620429, "(RGB: 58,60,132) 20% 밝게" },
            { 7812660, "(RGB: 58,60,132) 10% 어둡게" },
            { 6040105, "(RGB: 58,60,132) 30% 어둡게" },
            { 4333085, "(RGB: 58,60,132) 50% 어둡게" },
            { 2626065, "(RGB: 58,60,132) 70% 어둡게" },
            { 14058081, "(RGB: 97,130,214)" },
            { 16511983, "(RGB: 97,130,214) 90% 밝게" },
            { 16246495, "(RGB: 97,130,214) 80% 밝게" },
            { 15715776, "(RGB: 97,130,214) 60% 밝게" },
            { 15119520, "(RGB: 97,130,214) 40% 밝게" },
            { 14588801, "(RGB: 97,130,214) 20% 밝게" },
            { 13659720, "(RGB: 97,130,214) 10% 어둡게" },
            { 11358509, "(RGB: 97,130,214) 30% 어둡게" },
            { 8075808, "(RGB: 97,130,214) 50% 어둡게" },
            { 4858643, "(RGB: 97,130,214) 70% 어둡게" },
            { 3835135, "(RGB: 255,132,58)" },
            { 15463423, "(RGB: 255,132,58) 90% 밝게" },
            { 14215167, "(RGB: 255,132,58) 80% 밝게" },
            { 11587327, "(RGB: 255,132,58) 60% 밝게" },
            { 9025279, "(RGB: 255,132,58) 40% 밝게" },
            { 6397183, "(RGB: 255,132,58) 20% 밝게" },
            { 1798399, "(RGB: 255,132,58) 10% 어둡게" },
            { 21211, "(RGB: 255,132,58) 30% 어둡게" },
            { 15261, "(RGB: 255,132,58) 50% 어둡게" },
            { 9054, "(RGB: 255,132,58) 70% 어둡게" },
            { 11711154, "(RGB: 178,178,178)" },
            { 16316664, "(RGB: 178,178,178) 90% 밝게" },
            { 15790320, "(RGB: 178,178,178) 80% 밝게" },
            { 14737632, "(RGB: 178,178,178) 60% 밝게" },
            { 13750737, "(RGB: 178,178,178) 40% 밝게" },
            { 12698049, "(RGB: 178,178,178) 20% 밝게" },
            { 10526880, "(RGB: 178,178,178) 10% 어둡게" },
            { 8224125, "(RGB: 178,178,178) 30% 어둡게" },
            { 5855577, "(RGB: 178,178,178) 50% 어둡게" },
            { 3487029, "(RGB: 178,178,178) 70% 어둡게" },
            { 55295, "(RGB: 255,215,0)" },
            { 15137535, "(RGB: 255,215,0) 90% 밝게" },
            { 13432831, "(RGB: 255,215,0) 80% 밝게" },
            { 10088447, "(RGB: 255,215,0) 60% 밝게" },
            { 6744063, "(RGB: 255,215,0) 40% 밝게" },
            { 3399679, "(RGB: 255,215,0) 20% 밝게" },
            { 49638, "(RGB: 255,215,0) 10% 어둡게" },
            { 38579, "(RGB: 255,215,0) 30% 어둡게" },
            { 27520, "(RGB: 255,215,0) 50% 어둡게" },
            { 16461, "(RGB: 255,215,0) 70% 어둡게" },
            { 7248680, "(RGB: 40,155,110)" },
            { 15858150, "(RGB: 40,155,110) 90% 밝게" },
            { 15004365, "(RGB: 40,155,110) 80% 밝게" },
            { 13165979, "(RGB: 40,155,110) 60% 밝게" },
            { 11393129, "(RGB: 40,155,110) 40% 밝게" },
            { 9554743, "(RGB: 40,155,110) 20% 밝게" },
            { 6523940, "(RGB: 40,155,110) 10% 어둡게" },
            { 5074204, "(RGB: 40,155,110) 30% 어둡게" },
            { 3624468, "(RGB: 40,155,110) 50% 어둡게" },
            { 2174732, "(RGB: 40,155,110) 70% 어둡게" },
            { 12278941, "(RGB: 157,92,187)" },
            { 16314357, "(RGB: 157,92,187) 90% 밝게" },
            { 15851243, "(RGB: 157,92,187) 80% 밝게" },
            { 14991064, "(RGB: 157,92,187) 60% 밝게" },
            { 14065092, "(RGB: 157,92,187) 40% 밝게" },
            { 13139377, "(RGB: 157,92,187) 20% 밝게" },
            { 11618961, "(RGB: 157,92,187) 10% 어둡게" },
            { 9058672, "(RGB: 157,92,187) 30% 어둡게" },
            { 6433104, "(RGB: 157,92,187) 50% 어둡게" },
            { 3873072, "(RGB: 157,92,187) 70% 어둡게" }
        };
        #endregion

        #region Static methods

        /// <summary>
        /// Builds the text for number _nNumber in style _bStyle, then wraps it in _prefix and
        /// _postfix, where '\0' means no decoration. Styles 0–16 pick a branch of the switch. Any
        /// higher style, such as AutoNumber's 0x80 and 0x81, repeats _chUserSymbol _nNumber times,
        /// so '*' with 3 gives "***"; a negative count there throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetNumberingSymbol(byte _bStyle, int _nNumber, char _chUserSymbol = '\0', char _prefix = '\0', char _postfix = '\0')
        {
            string str = string.Empty;

            if (_bStyle < NUMBERING_SYMBOL.Length)
            {
                switch (_bStyle)
                {
                    case 0: // 1, 2, 3
                        // Plain decimal through int-to-string conversion, so 12 gives "12".
                        str += _nNumber;
                        break;

                    case 2: // Ⅰ, Ⅱ, Ⅲ
                        {
                            // Only the last three digits are used, so 1004 comes out the same as
                            // 4. For example, 14 splits into 0, 1 and 4 and becomes "" + "X" +
                            // "IV" = "XIV", while 1000 gives an empty string and a negative number
                            // gives a negative index that throws.
                            int n = _nNumber % 1000;
                            int t3 = n / 100;
                            int t2 = (n / 10) % 10;
                            int t1 = n % 10;
                            str += Constants.NUMBERING_ROMAN_UCASE[2][t3];
                            str += Constants.NUMBERING_ROMAN_UCASE[1][t2];
                            str += Constants.NUMBERING_ROMAN_UCASE[0][t1];
                        }
                        break;

                    case 3: // ⅰ, ⅱ, ⅲ
                        {
                            // Uses the same digit split as the upper-case branch, so 9 gives "ix".
                            int n = _nNumber % 1000;
                            int t3 = n / 100;
                            int t2 = (n / 10) % 10;
                            int t1 = n % 10;
                            str += Constants.NUMBERING_ROMAN_LCASE[2][t3];
                            str += Constants.NUMBERING_ROMAN_LCASE[1][t2];
                            str += Constants.NUMBERING_ROMAN_LCASE[0][t1];
                        }
                        break;

                    case 12: // 일, 이, 삼
                    case 13: // 一, 二, 三
                        {
                            // Writes 0–99 as Korean or Chinese counters. A tens digit above 1 is
                            // written as the digit and then the ten sign, a tens digit of 1 as the
                            // ten sign alone, and then any non-zero unit digit follows. So 23 →
                            // "이십삼", 10 → "십", 0 → empty, and 123 is treated as 23.
                            int n = _nNumber % 100;
                            int t2 = n / 10;
                            int t1 = n % 10;
                            if (t2 > 1)
                                str += (NUMBERING_SYMBOL[_bStyle][t2].ToString() + NUMBERING_SYMBOL[_bStyle][0]);
                            else if (t2 == 1)
                                str += NUMBERING_SYMBOL[_bStyle][0];

                            if (t1 > 0)
                                str += NUMBERING_SYMBOL[_bStyle][t1];
                        }
                        break;

                    case 1: // ①, ②, ③
                    case 4: // A, B, C
                    case 5: // a, b, c
                    case 6: // Ⓐ, Ⓑ, Ⓒ
                    case 7: // ⓐ, ⓑ, ⓒ
                    case 8: // 가, 나, 다
                    case 9: // ㉮, ㉯, ㉰
                    case 10: // ㄱ, ㄴ, ㄷ
                    case 11: // ㉠, ㉡, ㉢
                    case 14: // ㊀, ㊁, ㊂
                    case 15: // 갑, 을, 병
                    case 16: // 甲, 乙, 丙
                        // Wraps past the end of the table instead of failing: style 1 has 20
                        // symbols, so 21 gives '①'. A negative number gives a negative index and
                        // throws.
                        str += NUMBERING_SYMBOL[_bStyle][_nNumber % NUMBERING_SYMBOL[_bStyle].Length];
                        break;
                }
            }
            else
            {
                str = new string(_chUserSymbol, _nNumber);
            }

            // Decorations are added after whichever branch ran, so '(' and ')' around style 0 with
            // 3 give "(3)".
            if (_prefix != '\0') str = _prefix + str;
            if (_postfix != '\0') str = str + _postfix;

            return str;
        }

        /// <summary>
        /// Expands the format string of stage _nStageIndex into its list head. Each ^1–^7 is
        /// replaced by the symbol for stage 0–6, using that stage's own NumberingIndex style and
        /// GetNumbering count. ^N becomes the chain of stages 0 to _nStageIndex, each followed by
        /// ".", and all other text is copied as it is.
        /// </summary>
        public static string GetNumberingHead(Numbering _numbering, int _nStageIndex)
        {
            Numbering.Stage stage = _numbering[_nStageIndex];
            // The switch compares whole pieces, so placeholders are only substituted when the
            // split returns them as separate elements.
            string[] strings = stage.Format.SplitWith(new string[] { "^1", "^2", "^3", "^4", "^5", "^6", "^7", "^N" });
            string head = string.Empty;
            foreach (var s in strings)
            {
                switch (s)
                {
                    case "^1":
                        // Here continue and break both move on to the next piece; the ^k cases
                        // differ only in the stage index.
                        head += GetNumberingSymbol(_numbering[0].NumberingIndex, _numbering.GetNumbering(0)); continue;
                    case "^2":
                        head += GetNumberingSymbol(_numbering[1].NumberingIndex, _numbering.GetNumbering(1)); continue;
                    case "^3":
                        head += GetNumberingSymbol(_numbering[2].NumberingIndex, _numbering.GetNumbering(2)); continue;
                    case "^4":
                        head += GetNumberingSymbol(_numbering[3].NumberingIndex, _numbering.GetNumbering(3)); continue;
                    case "^5":
                        head += GetNumberingSymbol(_numbering[4].NumberingIndex, _numbering.GetNumbering(4)); continue;
                    case "^6":
                        head += GetNumberingSymbol(_numbering[5].NumberingIndex, _numbering.GetNumbering(5)); continue;
                    case "^7":
                        head += GetNumberingSymbol(_numbering[6].NumberingIndex, _numbering.GetNumbering(6)); continue;
                    case "^N":
                        // At stage 2, with digit styles and counts 1, 2 and 3, the chain is
                        // "1.2.3.", trailing dot included.
                        for (int i = 0; i <= _nStageIndex; i++) 
                        {
                            head += GetNumberingSymbol(_numbering[i].NumberingIndex, _numbering.GetNumbering(i)) + "."; 
                        }
                        break;
                    default: 
                        head += s; 
                        break;
                }
            }
            
            return head;
        }

        /// <summary>
        /// Classifies a UTF-16 char by fixed code-point ranges checked in order, so earlier tests
        /// win where ranges overlap. 0x1100–0x11FF lies inside the later 0x0250–0x1FFF test but
        /// returns LANGUAGE_KOREAN, and 0x1E00–0x1EFF returns LANGUAGE_ENGLISH. A char that matches
        /// no range, including a surrogate half, falls through to LANGUAGE_KOREAN.
        /// </summary>
        public static int GetLanguage(this char _char)
        {
            if (_char >= 0x1100 && _char <= 0x11FF) return LANGUAGE_KOREAN;
            if (_char >= 0x3130 && _char <= 0x318F) return LANGUAGE_KOREAN;
            if (_char >= 0xA960 && _char <= 0xD7FF) return LANGUAGE_KOREAN;

            if (_char >= 0x0000 && _char <= 0x024F) return LANGUAGE_ENGLISH;
            if (_char >= 0x1E00 && _char <= 0x1EFF) return LANGUAGE_ENGLISH;

            if (_char >= 0x3400 && _char <= 0x4DBF) return LANGUAGE_CHINESE;
            if (_char >= 0x4E00 && _char <= 0x9FFF) return LANGUAGE_CHINESE;
            if (_char >= 0xF900 && _char <= 0xFAFF) return LANGUAGE_CHINESE;

            if (_char >= 0x3040 && _char <= 0x312F) return LANGUAGE_JAPANESE;

            if (_char >= 0x0250 && _char <= 0x1FFF) return LANGUAGE_ETC;

            if (_char >= 0x2000 && _char <= 0x2E7F) return LANGUAGE_SYMBOL;
            
            if (_char >= 0xE000 && _char <= 0xF8FF) return LANGUAGE_USER;

            return LANGUAGE_KOREAN;
        }

        /// <summary>
        /// The int and UInt32 overloads widen to Double and share one conversion.
        /// </summary>
        public static Double ChangeUnit(int _value, UnitType _unit)
        {
            return ChangeUnit((Double)_value, _unit);
        }
        public static Double ChangeUnit(UInt32 _value, UnitType _unit)
        {
            return ChangeUnit((Double)_value, _unit);
        }
        /// <summary>
        /// Converts a stored length in units where 100 make a point and 7200 make an inch. For
        /// example, 7200 gives 72 pt, about 25.4 mm, 2.5 cm (rounded to one decimal) and 1 inch; px
        /// divides by 75 and rounds to a whole number, so 7200 gives 96. The pt and mm results are
        /// not rounded, and an undefined UnitType returns the value unchanged.
        /// </summary>
        public static Double ChangeUnit(Double _value, UnitType _unit)
        {
            switch (_unit)
            {
                case UnitType.pt:
                    return _value / 100;
                case UnitType.mm:
                    return _value * 0.00352777777;
                case UnitType.cm:
                    return Math.Round(_value * 0.0003528, 1);
                case UnitType.inch:
                    return Math.Round(_value / 7200, 4);
                case UnitType.pi:
                    return Math.Round(_value * 0.2362, 2);
                case UnitType.px:
                    return (int)Math.Round(_value * 0.01333333333, 0);
                case UnitType.gp:
                    return Math.Round(_value * 4.0158, 2);
            }

            return _value;
        }
        /// <summary>
        /// Rounds the mm value to _round decimals and appends " mm", so 7200 gives "25". ToString
        /// uses the current culture's decimal separator.
        /// </summary>
        public static string PointTomm(Double _value, int _round = 0)
        {
            return Math.Round(ChangeUnit(_value, UnitType.mm), _round).ToString() + " mm";
        }
        /// <summary>
        /// Math.Round rounds halves to even here, so 1050 (10.5 pt) gives "10 pt" and 1150 gives
        /// "12 pt".
        /// </summary>
        public static string PointTopt(int _value, int _round = 0)
        {
            return Math.Round(ChangeUnit(_value, UnitType.pt), _round).ToString() + " pt";
        }
        /// <summary>
        /// Reverses ChangeUnit's px branch: 96 pixels give 7200 units, which ChangeUnit with px
        /// turns back into 96. In an unchecked context, inputs above int.MaxValue / 75 wrap around.
        /// </summary>
        public static int PixelToPoint(int _value)
        {
            // Pixel = (Point / 75)
            return (_value * 75);
        }
        #endregion
    }
}
