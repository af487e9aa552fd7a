/*
 * Holds the fixed codes and lookup tables used when reading and displaying a word-processor
 * document model, and the helpers that turn stored numbers into text. Most string arrays are
 * display names indexed by a raw stored value, so an entry's position is its meaning, and
 * inserting or reordering entries changes every label after it. GET_NUMBERING_HEAD expands a
 * numbering level's format string by calling GET_NUMERING_SYMBOL for each level token, and that
 * method reads NUMBERING_SYMBOL and the two Roman digit tables. GetLanguage sorts a character into
 * one of the LANGUAGE_ codes, and ChangeUnit converts stored lengths, where 100 equals one point,
 * into display units.
 */
using System;

namespace HwpLib
{
    /// <summary>
    /// 한/글 라이브러리의 상수 값을 유지한다.
    /// </summary>
    public static class HLConstant
    {
        #region 상수정의

        // 언어 종류
        public const int LANGUAGE_KOREAN = 0;
        /// <summary>
        /// Language codes 0 to 6 are the values GetLanguage returns; Korean is 0, which is also
        /// what GetLanguage returns for a character in none of its ranges.
        /// </summary>
        public const int LANGUAGE_ENGLISH = 1;
        public const int LANGUAGE_CHINESE = 2;
        public const int LANGUAGE_JAPANESE = 3;
        public const int LANGUAGE_ETC = 4;
        public const int LANGUAGE_SYMBOL = 5;
        public const int LANGUAGE_USER = 6;

        // 장평 종류
        public const byte LAYOUT_NONE = 0;
        /// <summary>
        /// Layout kinds are bytes, unlike the int language codes, running from LAYOUT_NONE at 0 to
        /// LAYOUT_FULL at 5.
        /// </summary>
        public const byte LAYOUT_LEFT = 1;
        public const byte LAYOUT_RIGHT = 2;
        public const byte LAYOUT_BOTH = 3;
        public const byte LAYOUT_LARGE = 4;
        public const byte LAYOUT_FULL = 5;

        // 쪽 적용 종류
        public enum Pages
        {
            /// <summary>
            /// The member order matches the HEADFOOT_PAGE labels, so Both, Even and Odd cast to 0,
            /// 1 and 2 index those labels directly.
            /// </summary>
            Both,
            Even,
            Odd
        }

        // 문단 머리 종류
        public const string PARA_HEAD_OUTLINE = "개요 문단";
        /// <summary>
        /// These three texts equal the PARA_HEAD_TYPE entries at positions 1 to 3, so changing one
        /// without the other makes them differ.
        /// </summary>
        public const string PARA_HEAD_NUMBERING = "번호 문단";
        public const string PARA_HEAD_BULLET = "글머리표 문단";

        // 매개 변수 셋트의 ID 코드
        public enum ParameterID : ushort
        {
            /// <summary>
            /// Parameter set IDs are explicit 16-bit values, so the hex value, not the member
            /// order, identifies each set.
            /// </summary>
            DropCap = 0x3003,
            BookmarkName = 0x4000,
            DropCapStyle = 0x7001
        }

        // 매개 변수 셋트 ID를 구성하는 Item의 ID 코드
        public enum ParameterItem : ushort
        {
            /// <summary>
            /// PIT_NULL through PIT_UI take the implicit values 0 to 9 for the scalar item types.
            /// </summary>
            PIT_NULL,
            PIT_BSTR,
            PIT_I1,
            PIT_I2,
            PIT_I4,
            PIT_I,
            PIT_UI1,
            PIT_UI2,
            PIT_UI4,
            PIT_UI,
            /// <summary>
            /// Setting PIT_SET to 0x8000 restarts the count, so PIT_ARRAY is 0x8001 and PIT_BINDATA
            /// is 0x8002; these compound kinds have the top bit set, and inserting a member between
            /// them shifts the ones after it.
            /// </summary>
            PIT_SET = 0x8000,
            PIT_ARRAY,
            PIT_BINDATA
        }

        /// <summary>
        /// 번호 모양 string
        /// </summary>
        public static string[] NUMBERING_STYLE = {
            "1, 2, 3", "①, ②, ③", "Ⅰ, Ⅱ, Ⅲ", "ⅰ, ⅱ, ⅲ", "A, B, C", "a, b, c",
            "Ⓐ, Ⓑ, Ⓒ", "ⓐ, ⓑ, ⓒ", "가, 나, 다", "㉮, ㉯, ㉰", "ㄱ, ㄴ, ㄷ", "㉠, ㉡, ㉢",
            "일, 이, 삼", "一, 二, 三", "㊀, ㊁, ㊂", "갑, 을, 병", "甲, 乙, 丙"
        };

        /// <summary>
        /// 번호 모양 Symbol
        /// </summary>
        public static string[] NUMBERING_SYMBOL = { 
            "0123456789", "⑳①②③④⑤⑥⑦⑧⑨⑩⑪⑫⑬⑭⑮⑯⑰⑱⑲", "ⅠⅡⅢⅣⅤⅥⅦⅧⅨⅩ", "ⅰⅱⅲⅳⅴⅵⅶⅷⅸⅹ", "ZABCDEFGHIJKLMNOPQRSTUVWXY", "zabcdefghijklmnopqrstuvwxy", 
            "ⓏⒶⒷⒸⒹⒺⒻⒼⒽⒾⒿⓀⓁⓂⓃⓄⓅⓆⓇⓈⓉⓊⓋⓌⓍⓎ",
            "ⓩⓐⓑⓒⓓⓔⓕⓖⓗⓘⓙⓚⓛⓜⓝⓞⓟⓠⓡⓢⓣⓤⓥⓦⓧⓨ", 
            "히가나다라마바사아자차카타파하거너더러머버서어저처커터퍼허고노도로모보소오조초코토포호구누두루무부수우주추쿠투푸후그느드르므브스으즈츠크트프흐기니디리미비시이지치키티피", 
            "㉻㉮㉯㉰㉱㉲㉳㉴㉵㉶㉷㉸㉹㉺", "ㅎㄱㄴㄷㄹㅁㅂㅅㅇㅈㅊㅋㅌㅍ", 
            "㉭㉠㉡㉢㉣㉤㉥㉦㉧㉨㉩㉪㉫㉬", "십일이삼사오육칠팔구", "十一二三四五六七八九",
            "㊉㊀㊁㊂㊃㊄㊅㊆㊇㊈", "계갑을병정무기경신임", "癸甲乙丙丁戊己庚辛壬"
        };

        /// <summary>
        /// 로마자 번호 모양 대문자
        /// </summary>
        public static string[][] NUMBERING_ROMAN_UCASE = { 
            new[]{"", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX"}, 
            new[] {"", "X", "XX", "XXX", "XL", "L", "LX", "LXX", "LXXX", "XC"}, 
            new[] {"", "C", "CC", "CCC", "CD", "D", "DC", "DCC", "DCCC", "CM"}
        };

        /// <summary>
        /// 로마자 번호 모양 소문자
        /// </summary>
        public static string[][] NUMBERING_ROMAN_LCASE = { 
            new[] {"", "i", "ii", "iii", "iv", "v", "vi", "vii", "viii", "ix"}, 
            new[] {"", "x", "xx", "xxx", "xl", "l", "lx", "lxx", "lxxx", "xc"}, 
            new[] {"", "c", "cc", "ccc", "cd", "d", "dc", "dcc", "dccc", "cm"}
        };

        /// <summary>
        /// 선 종류 문자열
        /// </summary>
        public static string[] COMMON_LINE_TYPE = {"없음", "아래쪽", "중간", "위쪽"};

        /// <summary>
        /// 선 모양 문자열
        /// </summary>
        public static string[] COMMON_LINE_SHAPE = {
                                                       "없음", "실선", "파선", "점선", "일점쇄선", "이점쇄선", "긴쇄선", "큰점선", "이중선", "가는선+굵은 이중선",
                                                       "굵은선+가는 이중선", "가는선+굵은선+가는 삼중선", "물결", "물결 이중선", "두꺼운 3D", "광원반대 두꺼운3D", "단선3D",
                                                       "광원반대 단선3D"
                                                   };

        /// <summary>
        /// 선 굵기 문자열
        /// </summary>
        public static string[] COMMON_LINE_WIDTH = {
                                                       "0.1 mm", "0.12 mm", "0.15 mm", "0.2 mm", "0.25 mm", "0.3 mm", "0.4 mm", "0.5 mm", "0.6 mm", "0.7 mm", "1.0 mm",
                                                       "1.5 mm", "2.0 mm", "3.0 mm", "4.0 mm", "5.0 mm"
                                                   };

        /// <summary>
        /// 라인 캡 문자열
        /// </summary>
        public static string[] LINE_CAP = {"Round", "Flat"};

        /// <summary>
        /// 라인 끝모양 문자열
        /// </summary>
        public static string[] LINE_ARROW_SHAPE = {
                                                      "모양 없음", "화살 모양", "빈 화살 모양", "오목한 화살모양", "속이 빈 다이아몬드 모양", "속이 빈 원 모양",
                                                      "속이 빈 사각 모양", "속이 채워진 다이아몬드 모양", "속이 채워진 원 모양", "속이 채워진 사각 모양"
                                                  };

        /// <summary>
        /// 라인 끝 크기 문자열
        /// </summary>
        public static string[] LINE_ARROW_SIZE = { "작은-작은", "작은-중간", "작은-큰", "중간-작은", "중간-중간", "중간-큰", "큰-작은", "큰-중간", "큰-큰" };

        /// <summary>
        /// 테두리 종류 문자열
        /// </summary>
        public static string[] COMMON_BORDER_SHAPE = {"없음", "실선", "점선", "굵은 실선", "파선", "일점쇄선", "이점쇄선"};

        /// <summary>
        /// 그림자 종류 문자열
        /// </summary>
        public static string[] COMMON_SHADOW_TYPE = {"없음", "비연속", "연속"};

        /// <summary>
        /// 채우기 종류
        /// </summary>
        public static string[] FILL_TYPE = {
                                               "없음", "색", "그림", "색+그림", "그러데이션", "색+그러데이션", "그러데이션+그림", "색+그러데이션+그림"
                                           };

        /// <summary>
        /// 무늬 종류
        /// </summary>
        public static string[] FILL_PATTERN_TYPE = {"없음", "-", "|", "\\", "/", "+", "X"};

        /// <summary>
        /// 그러데이션 종류
        /// </summary>
        public static string[] FILL_GRADIENT_TYPE = {"없음", "줄무늬", "원형", "원뿔", "사각형"};

        /// <summary>
        /// 이미지 표시 방법
        /// </summary>
        public static string[] FILL_IMAGE_TYPE = {
                                                     "바둑판식으로-모두", "바둑판식으로-가로/위", "바둑판식으로-가로/아래", "바둑판식으로-세로/왼쪽", "바둑판식으로-세로/오른쪽", "크기에 맞추어",
                                                     "가운데로", "가운데 위로", "가운데 아래로", "왼쪽 가운데로", "왼쪽 위로", "왼쪽 아래로", "오른쪽 가운데로", "오른쪽 위로", "오른쪽 아래로",
                                                     "원래 크기에 비례하여"
                                                 };

        /// <summary>
        /// 이미지 효과
        /// </summary>
        public static string[] FILL_IMAGE_EFFECT = { "원래 그림", "회색조", "흑백", "없음", "패턴8x8"};

        /// <summary>
        /// 기준 방향
        /// </summary>
        public static string[] COMMON_DIRECTION = {"왼쪽", "오른쪽", "위쪽", "아래쪽"};

        /// <summary>
        /// 데이터 유형
        /// </summary>
        public static string[] BINARY_TYPE = {"Link", "Embeding", "Storage"};

        /// <summary>
        /// 데이터 압축 방식
        /// </summary>
        public static string[] BINARY_COMPRESS = {"스토리지에 따라", "압축", "비압축"};

        /// <summary>
        /// 탭 종류
        /// </summary>
        public static string[] TAB_TYPE = {"왼쪽", "오른쪽", "가운데", "소수점"};

        /// <summary>
        /// 강조점 종류
        /// </summary>
        public static string[] EMPHASIS_TYPE = {
                                                   "없음", "˙", "˚", "ˇ", "∼", "·", "ː", "\u00aD｀", "´", "＾", "-", "？", "．"
                                               };

        /// <summary>
        /// 문단 나누기 종류
        /// </summary>
        public static string[] PARA_DIVISION_TYPE = {
                                                       "없음", "구역 나누기", "다단 나누기", "구역 나누기|다단 나누기", "쪽 나누기", "구역 나누기|쪽 나누기",
                                                       "다단 나누기|쪽 나누기", "구역 나누기|다단 나누기|쪽 나누기", "단 나누기", "구역 나누기|단 나누기", "다단 나누기|단 나누기",
                                                       "구역 나누기|다단 나누기|단 나누기", "쪽 나누기|단 나누기", "구역 나누기|쪽 나누기|단 나누기", "다단 나누기|쪽 나누기|단 나누기", "모두 나누기"
                                                   };

        /// <summary>
        /// 종류 - 구역 나누기
        /// </summary>
        public static byte PARA_DIVISION_SECTION_DEF = 0x01;
        /// <summary>
        /// 종류 - 다단 나누기
        /// </summary>
        public static byte PARA_DIVISION_COLUMN_DEF = 0x02;
        /// <summary>
        /// 종류 - 쪽 나누기
        /// </summary>
        public static byte PARA_DIVISION_PAGE = 0x04;
        /// <summary>
        /// 종류 - 단 나누기
        /// </summary>
        public static byte PARA_DIVISION_COLUMN = 0x08;

        /// <summary>
        /// 문단 정렬 방식
        /// </summary>
        public static string[] PARA_ALIGN_TYPE = {"왼쪽", "가운데", "오른쪽"};

        /// <summary>
        /// 간격 종류
        /// </summary>
        public static string[] PARA_DISTANCE_TYPE = {"비율", "고정값"};

        /// <summary>
        /// 줄 간격 종류
        /// </summary>
        public static string[] PARA_LINE_SPACING = {"글자에 따라", "고정 값", "여백만 지정", "최소"};

        /// <summary>
        /// 문단 정렬 방식
        /// </summary>
        public static string[] PARA_HORIZONTAL_ALIGN = {"양쪽 정렬", "왼쪽 정렬", "오른쪽 정렬", "가운데 정렬", "배분 정렬", "나눔 정렬"};

        /// <summary>
        /// 문단 세로 정렬 방식
        /// </summary>
        public static string[] PARA_VERTICAL_ALIGN = {"글꼴", "위", "가운데", "아래"};

        /// <summary>
        /// 영어 줄 나눔 기준
        /// </summary>
        public static string[] PARA_ENGLISH_LINEFEED = {"단어", "하이픈", "글자"};

        /// <summary>
        /// 한글 줄 나눔 기준
        /// </summary>
        public static string[] PARA_KOREAN_LINEFEED = {"어절", "음절"};

        /// <summary>
        /// 문단 머리 종류
        /// </summary>
        public static string[] PARA_HEAD_TYPE = {"없음", "개요 문단", "번호 문단", "글머리표 문단"};

        /// <summary>
        /// 종류 - 스타일 종류
        /// </summary>
        public static string[] STYLE_TYPE = {"문단", "글자"};

        /// <summary>
        /// 텍스트 방향
        /// </summary>
        public static string[] SECTION_TEXT_DIRECTION = {"가로", "세로"};

        /// <summary>
        /// 쪽 방향
        /// </summary>
        public static string[] PAGEDEF_PAGE_DIRECTION = {"세로", "가로"};

        /// <summary>
        /// 제본
        /// </summary>
        public static string[] PAGEDEF_BINDING_TYPE = {"한쪽", "맞쪽", "위쪽"};

        /// <summary>
        /// 구분선 길이
        /// </summary>
        public static string[] FNSHAPE_LINE_LENGTH = {"5cm", "2cm", "단 너비의 1/3", "단 너비", "사용자"};

        /// <summary>
        /// 각주 위치
        /// </summary>
        public static string[] FNSHAPE_FOOTNOTE_POSITION = {"각 단마다 따로 배열", "통단으로 배열", "가작 오른쪽 단에 배열"};

        /// <summary>
        /// 미주 위치
        /// </summary>
        public static string[] FNSHAPE_ENDNOTE_POSITION = {"문서의 마지막", "구역의 마지막", "(미주가 아님)"};

        /// <summary>
        /// 번호 매기기
        /// </summary>
        public static string[] FNSHAPE_NOTE_NUMBERING_METHOD = {"앞 구역에 이어서", "현재 구역부터 새로 시작", "쪽마다 새로 시작"};

        /// <summary>
        /// 기준 위치
        /// </summary>
        public static string[] PAGEBORDERFILL_BASE_POSITION = {"종이 기준", "쪽 기준"};

        /// <summary>
        /// 채울 영역
        /// </summary>
        public static string[] PAGEBORDERFILL_FILL_AREA = {"종이", "쪽", "테두리"};

        /// <summary>
        /// 다단 종류
        /// </summary>
        public static string[] COLUMN_TYPE = {"일반 다단", "배분 다단", "평행 다단"};

        /// <summary>
        /// 단 방향
        /// </summary>
        public static string[] COLUMN_DIRECTION = {"왼쪽부터", "오른쪽부터", "맞쪽"};

        /// <summary>
        /// 적용 쪽
        /// </summary>
        public static string[] HEADFOOT_PAGE = {"양 쪽", "짝수 쪽", "홀수 쪽"};

        /// <summary>
        /// 가로 기준 위치
        /// </summary>
        public static string[] OBJECT_HORIZONTAL_RELATIVE_TO = {"종이", "쪽", "단", "문단"};

        /// <summary>
        /// 세로 기준 위치
        /// </summary>
        public static string[] OBJECT_VERTICAL_RELATIVE_TO = { "종이", "쪽", "문단" };

        /// <summary>
        /// 가로 위치
        /// </summary>
        public static string[] OBJECT_HORIZONTAL_POSITION = {"왼쪽", "가운데", "오른쪽", "안쪽", "바깥쪽"};

        /// <summary>
        /// 세로 위치
        /// </summary>
        public static string[] OBJECT_VERTICAL_POSITION = {"위", "가운데", "아래"};
        
        /// <summary>
        /// 폭 기준
        /// </summary>
        public static string[] OBJECT_WIDTH_RELATIVE_TO = {"종이에 따라", "쪽에 따라", "단에 따라", "문단에 따라", "고정 값"};

        /// <summary>
        /// 높이 기준
        /// </summary>
        public static string[] OBJECT_HEIGHT_RELATIVE_TO = { "종이에 따라", "쪽에 따라", "고정 값" };

        /// <summary>
        /// 글자처럼 취급
        /// </summary>
        public static string[] OBJECT_TEXT_FLOAT = {"어울림", "자리차지", "글 뒤로", "글 앞으로"};

        /// <summary>
        /// 글과의 배치
        /// </summary>
        public static string[] OBJECT_TEXT_POSITION = { "양쪽", "왼쪽", "오른쪽", "큰쪽" };

        /// <summary>
        /// 개체 종류
        /// </summary>
        public static string[] OBJECT_NUMBERING_TYPE = {"없음", "그림", "표", "식"};

        /// <summary>
        /// 쪽 번호 위치
        /// </summary>
        public static string[] PAGENUMBER_POSITION = {
                                                         "쪽 번호 없음", "왼쪽 위", "가운데 위", "오른쪽 위", "왼쪽 아래", "가운데 아래", "오른쪽 아래", "바깥쪽 위",
                                                         "바깥쪽 아래", "안쪽 위", "안쪽 아래"
                                                     };

        /// <summary>
        /// 새 번호 종류
        /// </summary>
        public static string[] NEW_NUMBERING_TYPE ={"쪽 번호", "각주 번호", "미주 번호", "그림 번호", "표 번호", "수식 번호"};

        /// <summary>
        /// 표 나눔
        /// </summary>
        public static string[] TABLE_DIVISION = { "나눔", "셀 단위로 나눔", "나누지 않음" };

        /// <summary>
        /// 글줄 나눔
        /// </summary>
        public static string[] CONTAINER_LINE_FEED = {"일반적인 줄바꿈", "자간을 조종하여 한 줄 유지", "내용에 따라 폭이 늘어남"};

        /// <summary>
        /// 글상자 세로 정렬
        /// </summary>
        public static string[] CONTAINER_VERTICAL_ALIGN = { "위", "가운데", "아래" };

        /// <summary>
        /// 색상 변화 타입
        /// </summary>
        public static string[] COLOREFFECT_TYPE = {
                                                      "alpha", "alpha_mod", "alpha_off", "red", "red_mod", "red_off", "green", "green_mod", "green_off", "blue", "blue_mod", "blue_off",
                                                      "hue", "hue_mod", "hue_off", "sat", "sat_mod", "sat_off", "lum", "lum_mod", "lum_off", "shade", "tint", "gray",
                                                      "comp", "gamma", "inv_gamma", "inv"
                                                  };

        /// <summary>
        /// These are the target units for ChangeUnit; the explicit values 0 to 6 fix what each
        /// integer cast to UnitType means.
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

        #endregion

        /// <summary>
        /// 표, 개요, 머릿말 등에서 사용할 번호를 번호 양식에 따라 변환한다.
        /// </summary>
        /// <param name="_bStyle">번호 양식</param>
        /// <param name="_nNumber">실제 번호</param>
        /// <param name="_chUserSymbol">User 번호일 경우의 문자(사용하지 않는다면 \0.)</param>
        /// <param name="_prefix">앞에 붙는 문자</param>
        /// <param name="_postfix">뒤에 붙는 문자</param>
        /// <returns>번호 양식으로 바꾼 번호.</returns>
        public static string GET_NUMERING_SYMBOL(byte _bStyle, int _nNumber, char _chUserSymbol = '\0', char _prefix = '\0', char _postfix = '\0')
        {
            string strNumber = string.Empty;

            // Styles 0 to 16 are the built-in ones, one per NUMBERING_SYMBOL entry, and that array
            // runs parallel to the 17 NUMBERING_STYLE labels; any higher style byte goes to the
            // user-symbol branch below.
            if (_bStyle < NUMBERING_SYMBOL.Length)
            {
                switch (_bStyle)
                {
                    // This is plain decimal; the digit string at NUMBERING_SYMBOL[0] only counts
                    // toward the length check above.
                    case 0: // 1, 2, 3
                        strNumber += _nNumber.ToString();
                        break;
                    case 2: // Ⅰ,Ⅱ,Ⅲ,...
                    {
                        // Roman numerals cover only the last three decimal digits: for 1994, extra
                        // is 994, hundred 9, tens 9 and ones 4, giving CM + XC + IV = CMXCIV. A
                        // multiple of 1000, including 0, gives an empty string because index 0 of
                        // every table row is empty.
                        int extra   = _nNumber % 1000;
                        int hundred = extra / 100;
                        int tens    = (extra / 10) % 10;
                        int ones    = extra % 10;

                        strNumber += NUMBERING_ROMAN_UCASE[2][hundred];
                        strNumber += NUMBERING_ROMAN_UCASE[1][tens];
                        strNumber += NUMBERING_ROMAN_UCASE[0][ones];

                        break;
                    }
                    case 3: // ⅰ,ⅱ,ⅲ,...
                    {
                        // This uses the same digit split as style 2 with the lowercase rows, so 14
                        // gives "" + x + iv = xiv.
                        int extra   = _nNumber % 1000;
                        int hundred = extra / 100;
                        int tens    = (extra / 10) % 10;
                        int ones    = extra % 10;

                        strNumber += NUMBERING_ROMAN_LCASE[2][hundred];
                        strNumber += NUMBERING_ROMAN_LCASE[1][tens];
                        strNumber += NUMBERING_ROMAN_LCASE[0][ones];

                        break;
                    }
                    case 12:
                    case 13: // 일, 이, 삼
                    {
                        // Only the last two digits are written. Index 0 of the symbol string holds
                        // the ten sign and indexes 1 to 9 hold the digits, so 0 and 100 both give
                        // an empty string.
                        int extra = _nNumber % 100;
                        int tens = extra / 10;
                        int ones = extra % 10;

                        // If tens is above one, its digit goes before the ten sign: 25 gives the
                        // digit at 2, then the ten sign, then the digit at 5. If tens is exactly
                        // one, the ten sign is written alone, so 10 and 13 carry no leading one.
                        if (tens > 1)      strNumber += NUMBERING_SYMBOL[_bStyle][tens].ToString() + NUMBERING_SYMBOL[_bStyle][0];
                        else if (tens == 1) strNumber += NUMBERING_SYMBOL[_bStyle][0];

                        // A zero ones digit adds nothing, so 20 ends with the ten sign.
                        if (ones > 0)       strNumber += NUMBERING_SYMBOL[_bStyle][ones];

                        break;
                    }
                    // Cyclic styles pick the character at the number modulo the string length.
                    // Each of these strings keeps its last symbol at index 0, so a number equal to
                    // the length maps to it. Style 4 has 26 letters: 1 gives A, 26 gives Z (26 mod
                    // 26 = 0), and 27 wraps back to A.
                    case 1:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 14:
                    case 15:
                    case 16:
                        strNumber += NUMBERING_SYMBOL[_bStyle][_nNumber % NUMBERING_SYMBOL[_bStyle].Length].ToString();
                        break;
                }
            }
            else
            {
                // A user style repeats _chUserSymbol _nNumber times, so 3 with '*' gives ***. With
                // the default '\0' the result is that many null characters, and 0 gives an empty
                // string.
                strNumber = new string(_chUserSymbol, _nNumber);
            }

            // '\0' means no prefix or postfix, so only a non-null character is attached: prefix
            // '(' and postfix ')' around 3 in style 0 give (3).
            if (_prefix != '\0')    strNumber = _prefix.ToString() + strNumber;
            if (_postfix != '\0')   strNumber = strNumber + _postfix.ToString();

            return strNumber;
        }

        /// <summary>
        /// 각각의 문단의 번호 문단를 리턴한다.
        /// </summary>
        /// <param name="_numbering">번호 문단 모양 정보</param>
        /// <param name="_nStageIndex">개요 수준</param>
        public static string GET_NUMBERING_HEAD(Numbering _numbering, int _nStageIndex)
        {
            // Only the requested level's format string is read, but the tokens inside it can refer
            // to any of levels 0 to 6.
            Numbering.Stage stage = _numbering[_nStageIndex];
            // The switch below matches whole tokens such as ^1, so it relies on this Split
            // overload returning the tokens as their own pieces, alongside the literal text
            // between them.
            string[] vsNumbering = stage.Format.Split(false, "^1", "^2", "^3", "^4", "^5", "^6", "^7", "^N");
            string strResult = string.Empty;
            foreach(string s in vsNumbering)
            {
                switch(s)
                {
                    // ^1 to ^7 insert the count of level 0 to 6 in that level's own NumberingIndex
                    // style, whichever level is being formatted. For example, format ^1.^2 with
                    // counts 3 and 2 in styles 0 and 2 gives 3.II.
                    case "^1":
                        strResult += GET_NUMERING_SYMBOL(_numbering[0].NumberingIndex, _numbering.GetNumbering(0));
                        break;
                    case "^2":
                        strResult += GET_NUMERING_SYMBOL(_numbering[1].NumberingIndex, _numbering.GetNumbering(1));
                        break;
                    case "^3":
                        strResult += GET_NUMERING_SYMBOL(_numbering[2].NumberingIndex, _numbering.GetNumbering(2));
                        break;
                    case "^4":
                        strResult += GET_NUMERING_SYMBOL(_numbering[3].NumberingIndex, _numbering.GetNumbering(3));
                        break;
                    case "^5":
                        strResult += GET_NUMERING_SYMBOL(_numbering[4].NumberingIndex, _numbering.GetNumbering(4));
                        break;
                    case "^6":
                        strResult += GET_NUMERING_SYMBOL(_numbering[5].NumberingIndex, _numbering.GetNumbering(5));
                        break;
                    case "^7":
                        strResult += GET_NUMERING_SYMBOL(_numbering[6].NumberingIndex, _numbering.GetNumbering(6));
                        break;
                    case "^N":
                        // ^N writes every level from 0 through the current one, each followed by a
                        // period, so at level 2 with decimal counts 1, 2 and 3 it gives 1.2.3.
                        for (int nStage = 0; nStage <= _nStageIndex; nStage++)
                            strResult += GET_NUMERING_SYMBOL(_numbering[nStage].NumberingIndex, _numbering.GetNumbering(nStage)) + ".";
                        break;
                    default:
                        // Any piece that is not a token is copied unchanged, keeping the literal
                        // text of the format.
                        strResult += s;
                        break;
                }
            }
            return strResult;
        }

        /// <summary>
        /// Char의 언어를 구하는 메서드
        /// </summary>
        public static int GetLanguage(this char _char)
        {
			// Ranges are tested in order and the first match wins. This matters because the
			// LANGUAGE_ETC range 0x0250 to 0x1FFF contains Hangul Jamo at 0x1100 to 0x11FF and
			// Latin Extended Additional at 0x1E00 to 0x1EFF, and the earlier checks catch those as
			// Korean and English. The 0xA960 to 0xD7FF range takes in the Hangul syllables, so
			// 0xAC00 is Korean.
			if(_char >= 0x1100 && _char <= 0x11ff) return LANGUAGE_KOREAN; // HANGUL JAMO
			else if(_char >= 0x3130 && _char <= 0x318f) return LANGUAGE_KOREAN; // HANGUL COMPATIBILITY JAMO
			else if(_char >= 0xa960 && _char <= 0xd7ff) return LANGUAGE_KOREAN; // HANGUL JAMO EXTENDED-A
			else if(_char >= 0x0000 && _char <= 0x024f) return LANGUAGE_ENGLISH; // LATIN
			else if(_char >= 0x1e00 && _char <= 0x1eff) return LANGUAGE_ENGLISH; // LATIN EXTENDED ADDITIONAL
			else if(_char >= 0x3400 && _char <= 0x4dbf) return LANGUAGE_CHINESE; // CJK UNIFIED
			else if(_char >= 0x4e00 && _char <= 0x9fff) return LANGUAGE_CHINESE; // CJK UNIFIED
			else if(_char >= 0xf900 && _char <= 0xfaff) return LANGUAGE_CHINESE; // CJK COMPATIBILITY
			else if(_char >= 0x3040 && _char <= 0x312f) return LANGUAGE_JAPANESE; // HIRAGANA
			else if(_char >= 0x0250 && _char <= 0x1fff) return LANGUAGE_ETC; // LATIN EXTENDED-B
			else if(_char >= 0x2000 && _char <= 0x2e7f) return LANGUAGE_SYMBOL; // GENERAL PUNCTUATION
			else if(_char >= 0xe000 && _char <= 0xf8ff) return LANGUAGE_USER; // PRIVATE USE AREA

            // Characters in none of the ranges fall back to Korean. These include 0x2E80 to
            // 0x303F, the surrogate halves 0xD800 to 0xDFFF, and everything from 0xFB00 up, such
            // as the full-width forms.
            return LANGUAGE_KOREAN;
        }

        /// <summary>
        /// 단위 변환.
        /// </summary>
        public static double ChangeUnit(int _value, UnitType _unit)
        {
            // Integer inputs are widened to double and passed to the double overload, so all three
            // overloads give the same result for the same value.
            return ChangeUnit((double) _value, _unit);
        }

        public static double ChangeUnit(uint _value, UnitType _unit)
        {
            return ChangeUnit((double) _value, _unit);
        }

        /// <summary>
        /// The input is in a length unit where 100 is one point, so one inch (72 pt) is 7200, as
        /// the inch case shows. Tracing 7200 through the cases gives pt 72, mm about 25.4 (not
        /// rounded), cm 2.5, inch 1 and px 96.
        /// </summary>
        public static double ChangeUnit(double _value, UnitType _unit)
        {
            switch(_unit)
            {
                case UnitType.pt:
                    // 100 = 1pt
                    return _value / 100.0;
                case UnitType.mm:
                    return _value * 0.003527777777;
                case UnitType.cm:
                    // Centimetres keep one decimal, so 1000 gives 0.3528, returned as 0.4, and any
                    // input below about 142 returns 0.
                    return Math.Round(_value * 0.0003528, 1);
                case UnitType.inch:
                    // Inches keep four decimals, so 1000 gives 0.13888…, returned as 0.1389.
                    return Math.Round(_value / 7200.0, 4);
                case UnitType.pi:
                    // For pi and gp the factor is applied as written and the result kept to two
                    // decimals, so 1000 gives 236.2 and 4015.8 respectively.
                    return Math.Round(_value * 0.2362, 2);
                case UnitType.px:
                    // Pixels are rounded to a whole number, cast to int and widened back to
                    // double, so 1000 gives 13.33, returned as 13. Math.Round rounds an exact .5
                    // to the even neighbour by default.
                    return (int)Math.Round(_value * 0.0133333, 0);
                case UnitType.gp:
                    return Math.Round(_value * 4.0158, 2);
            }

            // A UnitType value outside the listed members comes back unchanged in the raw unit.
            return _value;
        }
    }
}
