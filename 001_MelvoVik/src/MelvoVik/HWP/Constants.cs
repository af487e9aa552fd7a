/*
 * Holds shared lookup data and helpers for the HWP document code: integer codes for languages,
 * layouts and parameter IDs, plus Korean display-name tables that are indexed by the numeric value
 * stored for each document property. The numbering helpers chain together. GetNumberingHead
 * expands a level's format string by calling GetNumberingSymbol once for each placeholder, and
 * that method draws on the NUMBERING_SYMBOL and Roman tables. The ChangeUnit overloads and the
 * string helpers built on them turn stored lengths into other units. FindCondition parses a search
 * pattern with ||, && and ! into conditions, which are then evaluated in order against a string.
 */
using System;
using System.Collections.Generic;

namespace MelvoVik.HWP
{
  public static class Constants
  {
    /// <summary>
    /// Language slot codes are returned by GetLanguage; LANGUAGE_MAX is one past the last slot, 6.
    /// </summary>
    public const int LANGUAGE_KOREAN   = 0;
    public const int LANGUAGE_ENGLISH  = 1;
    public const int LANGUAGE_CHINESE  = 2;
    public const int LANGUAGE_JAPANESE = 3;
    public const int LANGUAGE_ETC      = 4;
    public const int LANGUAGE_SYMBOL   = 5;
    public const int LANGUAGE_USER     = 6;
    public const int LANGUAGE_MAX      = 7;

    public enum ParameterID : ushort
    {
      CommandString   = 0x265,
      DrawCtrlHyperlink = 0x26f,
      DropCap           = 0x3003,
      BookmarkName      = 0x4000,
      Hyperlink         = 0x6065,
      DropCapStyle      = 0x7001
    }

    public enum ParameterItem : ushort
    {
      PIT_NULL     = 0x0000,
      PIT_BSTR     = 0x0001, PIT_I1    = 0x0002, PIT_I2 = 0x0003,
      PIT_I4       = 0x0004, PIT_I     = 0x0005, PIT_UI1 = 0x0006,
      PIT_UI2      = 0x0007, PIT_UI4   = 0x0008, PIT_UI = 0x0009,
      PIT_SET      = 0x8000, PIT_ARRAY = 0x8001, PIT_BINDATA = 0x8002
    }

    public enum Pages
    {
      Both = 0,
      Even = 1,
      Odd  = 2
    }

    /// <summary>
    /// Layout codes 0 to 5; nothing in this file reads them.
    /// </summary>
    public const byte LAYOUT_NONE  = 0;
    public const byte LAYOUT_LEFT  = 1;
    public const byte LAYOUT_RIGHT = 2;
    public const byte LAYOUT_BOTH  = 3;
    public const byte LAYOUT_LARGE = 4;
    public const byte LAYOUT_FULL  = 5;

    /// <summary>
    /// These three labels are also entries 1 to 3 of PARA_HEAD_TYPE, so both refer to the same
    /// strings.
    /// </summary>
    public const string PARA_HEAD_OUTLINE   = "개요 문단";
    public const string PARA_HEAD_NUMBERING = "번호 문단";
    public const string PARA_HEAD_BULLET    = "글머리표 문단";

    public enum UnitType
    {
      pt, mm, cm, inch, pi, px, gp
    }

    /// <summary>
    /// Display names for the 17 numbering styles; entry i matches NUMBERING_SYMBOL[i], and the same
    /// style byte indexes both.
    /// </summary>
    public static string[] NUMBERING_STYLE = 
    {
      "1, 2, 3", "①, ②, ③", "Ⅰ, Ⅱ, Ⅲ",
      "ⅰ, ⅱ, ⅲ", "A, B, C", "a, b, c",
      "Ⓐ, Ⓑ, Ⓒ", "ⓐ, ⓑ, ⓒ", "가, 나, 다",
      "㉮, ㉯, ㉰", "ㄱ, ㄴ, ㄷ", "㉠, ㉡, ㉢",
      "일, 이, 삼", "一, 二, 三", "㊀, ㊁, ㊂",
      "갑, 을, 병", "甲, 乙, 丙"
    };
    /// <summary>
    /// Each string is a character sequence that GetNumberingSymbol indexes by number modulo its
    /// length, so the character for the wrap-around value comes first; for "ZABC...Y", 1 gives 'A'
    /// and 26 gives 'Z' because 26 % 26 is 0.
    /// </summary>
    public static string[] NUMBERING_SYMBOL =
    {
      "0123456789",
      "⑳①②③④⑤⑥⑦⑧⑨⑩⑪⑫⑬⑭⑮⑯⑰⑱⑲",
      "ⅠⅡⅢⅣⅤⅥⅦⅧⅨⅩ",
      "ⅰⅱⅲⅳⅴⅵⅶⅷⅸⅹ",
      "ZABCDEFGHIJKLMNOPQRSTUVWXY",
      "zabcdefghijklmnopqrstuvwxy",
      "ⓏⒶⒷⒸⒹⒺⒻⒼⒽⒾⒿⓀⓁⓂⓃⓄⓅⓆⓇⓈⓉⓊⓋⓌⓍⓎ",
      "ⓩⓐⓑⓒⓓⓔⓕⓖⓗⓘⓙⓚⓛⓜⓝⓞⓟⓠⓡⓢⓣⓤⓥⓦⓧⓨ",
      "히가나다라마바사아자차카타파하거너더러머버서어저처커터퍼허고노도로모보소오조초코토포호구누두루무부수우주추쿠투푸후그느드르므브스으즈츠크트프흐기니디리미비시이지치키티피",
      "㉻㉮㉯㉰㉱㉲㉳㉴㉵㉶㉷㉸㉹㉺",
      "ㅎㄱㄴㄷㄹㅁㅂㅅㅇㅈㅊㅋㅌㅍ",
      "㉭㉠㉡㉢㉣㉤㉥㉦㉧㉨㉩㉪㉫㉬",
      "십일이삼사오육칠팔구",
      "十一二三四五六七八九",
      "㊉㊀㊁㊂㊃㊄㊅㊆㊇㊈",
      "계갑을병정무기경신임",
      "癸甲乙丙丁戊己庚辛壬"
    };

    //  1 - 1, 10, 100 | 2 - 2, 20, 200 | 3 - 3, 30 , 300
    public static string[][] NUMBERING_ROMAN_UCASE =
    {
      new string[]{"", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX"},
      new string[]{"", "X", "XX", "XXX", "XL", "L", "LX", "LXX", "LXXX", "XC"},
      new string[]{"", "C", "CC", "CCC", "CD", "D", "DC", "DCC", "DCCC", "CM"}
    };
    /// <summary>
    /// Row 0 holds units, row 1 tens and row 2 hundreds, and the column is the digit, so 0 maps to
    /// an empty string in every row.
    /// </summary>
    public static string[][] NUMBERING_ROMAN_LCASE =
    {
      new string[]{"", "i", "ii", "iii", "iv", "v", "vi", "vii", "viii", "ix"},
      new string[]{"", "x", "xx", "xxx", "xl", "l", "lx", "lxx", "lxxx", "xc"},
      new string[]{"", "c", "cc", "ccc", "cd", "d", "dc", "dcc", "dccc", "cm"}
    };

    // 개체 공통
    public static string[] COMMON_LINE_TYPE =
    {
      "없음", "아래쪽", "중간", "위쪽"
    };
    public static string[] COMMON_LINE_SHAPE =
    {
      "없음", 
      "실선", "파선", "점선", "일점쇄선", "이점쇄선", "긴쇄선", "큰점선",
      "이중선", "가는선+굵은 이중선", "굵은선+가는 이중선", "가는선+굵은선+가는 삼중선",
      "물결", "물결 이중선",
      "두꺼운 3D", "광원반대 두꺼운3D", "단선3D", "광원반대 단선3D"
    };
    public static string[] COMMON_LINE_WIDTH = 
    {
      "0.1 mm", "0.12 mm", "0.15 mm", "0.2 mm", 
      "0.25 mm", "0.3 mm", "0.4 mm", "0.5 mm", 
      "0.6 mm", "0.7 mm", "1.0 mm", "1.5 mm",
      "2.0 mm", "3.0 mm", "4.0 mm", "5.0 mm"
    };

    public static string[] LINE_CAP =
    {
      "Round", "Flat"
    };
    public static string[] LINE_ARROW_SHAPE =
    {
      "모양 없음", 
      "화살 모양", "빈 화살 모양", "오목한 화살모양", 
      "속이 빈 다이아몬드 모양", "속이 빈 원 모양", "속이 빈 사각 모양",
      "속이 채워진 다이아몬드 모양", "속이 채워진 원 모양", "속이 채워진 사각 모양"
    };
    public static string[] LINE_ARROW_SIZE =
    {
      "작은-작은", "작은-중간", "작은-큰",
      "중간-작은", "중간-중간", "중간-큰",
      "큰-작은", "큰-중간", "큰-큰"
    };

    public static string[] COMMON_BORDER_SHAPE = 
    {
      "없음", "실선", "점선", "굵은 실선", "파선", "일점쇄선", "이점쇄선"
    };

    public static string[] COMMON_SHADOW_TYPE =
    {
      "없음", "비연속", "연속"
    };

    public static string[] FILL_TYPE =
    {
      "없음", "색", "그림", "색+그림", 
      "그러데이션", "색+그러데이션", "그러데이션+그림", "색+그러데이션+그림"
    };

    public static string[] FILL_PATTERN_TYPE =
    {
      "없음", "-", "|", "\\", "/", "+", "X"
    };

    public static string[] FILL_GRADIENT_TYPE =
    {
      "없음", "줄무늬", "원형", "원뿔", "사각형"
    };

    public static string[] FILL_IMAGE_TYPE =
    {
      "바둑판식으로-모두",
      "바둑판식으로-가로/위",
      "바둑판식으로-가로/아래",
      "바둑판식으로-세로/왼쪽",
      "바둑판식으로-세로/오른쪽",
      "크기에 맞추어",
      "가운데로",
      "가운데 위로",
      "가운데 아래로",
      "왼쪽 가운데로",
      "왼쪽 위로",
      "왼쪽 아래로",
      "오른쪽 가운데로",
      "오른쪽 위로",
      "오른쪽 아래로",
      "원래 크기에 비례하여"
    };

    public static string[] FILL_IMAGE_EFFECT =
    {
      "원래 그림", "회색조", "흑백", "없음", "패턴8x8"
    };

    public static string[] COMMON_DIRECTION =
    {
      "왼쪽", "오른쪽", "위쪽", "아래쪽" //부호있는 값 상하좌우 
    };

    // 문서 정보
    public static string[] BINARY_TYPE =
    {
      "Link", "Embeding", "Storage"
    };

    public static string[] BINARY_COMPRESS =
    {
      "스토리지에 따라", "압축", "비압축"
    };

    // 문단 정보
    public static string[] TAB_TYPE =
    {
      "왼쪽", "오른쪽", "가운데", "소수점"
    };
    public static string[] EMPHASIS_TYPE = 
    {
      "없음", "˙", "˚", "ˇ", "∼", "·", "ː", "\u00AD｀", "´", "＾", "-", "？", "．"
    };
    /// <summary>
    /// Indexed by the OR of the PARA_DIVISION_* flags below; for example SECTION_DEF | PAGE is
    /// 0x05, which selects entry 5, and all four flags give 15.
    /// </summary>
    public static string[] PARA_DIVISION_TYPE =
    {
      "없음", "구역 나누기", "다단 나누기", "구역 나누기|다단 나누기",
      "쪽 나누기", "구역 나누기|쪽 나누기", "다단 나누기|쪽 나누기", "구역 나누기|다단 나누기|쪽 나누기",
      "단 나누기", "구역 나누기|단 나누기", "다단 나누기|단 나누기", "구역 나누기|다단 나누기|단 나누기",
      "쪽 나누기|단 나누기", "구역 나누기|쪽 나누기|단 나누기", "다단 나누기|쪽 나누기|단 나누기", "모두 나누기"
    };
    /// <summary>
    /// Bit flags whose combined value indexes PARA_DIVISION_TYPE.
    /// </summary>
    public static byte PARA_DIVISION_SECTION_DEF = 0x01;
    public static byte PARA_DIVISION_COLUMN_DEF  = 0x02;
    public static byte PARA_DIVISION_PAGE        = 0x04;
    public static byte PARA_DIVISION_COLUMN      = 0x08;
    public static string[] PARA_ALIGN_TYPE =
    {
      "왼쪽", "가운데", "오른쪽"
    };
    public static string[] PARA_DISTANCE_TYPE =
    {
      "비율", "고정값"
    };
    public static string[] PARA_LINE_SPACING =
    {
      "글자에 따라", "고정 값", "여백만 지정", "최소"
    };
    public static string[] PARA_HORIZONTAL_ALIGN =
    {
      "양쪽 정렬", "왼쪽 정렬", "오른쪽 정렬", "가운데 정렬", "배분 정렬", "나눔 정렬"
    };
    public static string[] PARA_VERTICAL_ALIGN =
    {
      "글꼴", "위", "가운데", "아래"
    };
    public static string[] PARA_ENGLISH_LINEFEED =
    {
      "단어", "하이픈", "글자"
    };
    public static string[] PARA_KOREAN_LINEFEED =
    {
      "어절", "음절"
    };

    /// <summary>
    /// Index 0 means no head; the other entries reuse the PARA_HEAD_* constants.
    /// </summary>
    public static string[] PARA_HEAD_TYPE =
    {
      "없음", PARA_HEAD_OUTLINE, PARA_HEAD_NUMBERING, PARA_HEAD_BULLET
    };

    // 스타일
    public static string[] STYLE_TYPE =
    {
      "문단", "글자"
    };

    // 구역 정리
    public static string[] SECTION_TEXT_DIRECTION =
    {
      "가로", "세로"
    };

    // 용지 설정
    public static string[] PAGEDEF_PAGE_DIRECTION =
    {
      "세로", "가로"
    };
    public static string[] PAGEDEF_BINDING_TYPE =
    {
      "한쪽", "맞쪽", "위쪽"
    };

    // 각주/미주 모양
    public static string[] FNSHAPE_LINE_LENGTH =
    {
      "5cm", "2cm", "단 너비의 1/3", "단 너비", "사용자"
    };
    public static string[] FNSHAPE_FOOTNOTE_POSITION =
    {
      "각 단마다 따로 배열", "통단으로 배열", "가작 오른쪽 단에 배열"
    };
    public static string[] FNSHAPE_ENDNOTE_POSITION =
    {
      "문서의 마지막", "구역의 마지막", "(미주가 아님)"
    };
    public static string[] FNSHAPE_NOTE_NUMBERING_METHOD =
    {
      "앞 구역에 이어서", "현재 구역부터 새로 시작", "쪽마다 새로 시작"
    };

    // 쪽 테두리 배경
    public static string[] PAGEBORDERFILL_BASE_POSITION =
    {
      "종이 기준", "쪽 기준"
    };
    public static string[] PAGEBORDERFILL_FILL_AREA =
    {
      "종이", "쪽", "테두리"
    };

    // 단 정의 
    public static string[] COLUMN_TYPE =
    {
      "일반 다단", "배분 다단", "평행 다단"
    };
    public static string[] COLUMN_DIRECTION =
    {
      "왼쪽부터", "오른쪽부터", "맞쪽"
    };

    // 머리말, 꼬리말
    public static string[] HEADFOOT_PAGE =
    {
      "양 쪽", "짝수 쪽", "홀수 쪽"
    };

    // 개체 일반
    public static string[] OBJECT_HORIZONTAL_RELATIVE_TO =
    {
      "종이", "쪽", "단", "문단"
    };
    public static string[] OBJECT_VERTICAL_RELATIVE_TO =
    {
      "종이", "쪽", "문단"
    };
    public static string[] OBJECT_HORIZONTAL_POSITION =
    {
      "왼쪽", "가운데", "오른쪽",
      "안쪽", "바깥쪽"
    };
    public static string[] OBJECT_VERTICAL_POSITION =
    {
      "위", "가운데", "아래"
    };
    public static string[] OBJECT_WIDTH_RELATIVE_TO =
    {
      "종이에 따라", "쪽에 따라", "단에 따라", "문단에 따라", "고정 값"
    };
    public static string[] OBJECT_HEIGHT_RELATIVE_TO =
    {
      "종이에 따라", "쪽에 따라", "고정 값"
    };
    public static string[] OBJECT_TEXT_FLOAT =
    {
      "어울림", "자리차지", "글 앞으로", "글 뒤로"
    };
    public static string[] OBJECT_TEXT_POSITION =
    {
      "양쪽", "왼쪽", "오른쪽", "큰쪽"
    };
    public static string[] OBJECT_NUMBERING_TYPE =
    {
      "없음", "그림", "표", "식"
    };

    // 번호 위치
    public static string[] PAGENUMBER_POSITION =
    {
      "쪽 번호 없음",
      "왼쪽 위", "가운데 위", "오른쪽 위",
      "왼쪽 아래", "가운데 아래", "오른쪽 아래",
      "바깥쪽 위", "바깥쪽 아래", "안쪽 위", "안쪽 아래"
    };

    // 번호 새로
    public static string[] NEW_NUMBERING_TYPE =
    {
      "쪽 번호", "각주 번호", "미주 번호", "그림 번호",
      "표 번호", "수식 번호" 
    };
    
    // 표
    public static string[] TABLE_DIVISION =
    {
      "나눔", "셀 단위로 나눔", "나누지 않음"
    };

    // 글 상자
    public static string[] CONTAINER_LINE_FEED =
    {
      "일반적인 줄바꿈", "자간을 조종하여 한 줄 유지", "내용에 따라 폭이 늘어남"
    };
    public static string[] CONTAINER_VERTICAL_ALIGN =
    {
      "위", "가운데", "아래"
    };

    // 번호 문자열 얻음
    public static string GetNumberingSymbol(
      byte   _bStyle, int _nNumber, char _chUserSymbol = '\0', 
      char   _prefix = '\0', char _postfix = '\0')
    {
      // A style at or beyond the symbol table length counts as a user style and gets the repeated
      // user character instead.
      string numSymbol = string.Empty;
      if (_bStyle < NUMBERING_SYMBOL.Length)
      {
        switch (_bStyle)
        {
          case 0:
            numSymbol += _nNumber.ToString(); break;
          // Upper-case Roman numerals only cover 1 to 999 because the number is first taken modulo
          // 1000; 1994 becomes 994, which gives "CM" + "XC" + "IV" = "CMXCIV", and 1000 gives an
          // empty string.
          case 2:
            int dig0 = _nNumber % 1000;
            int dig10 = dig0 / 100;
            int dig20 = (dig0 / 10) % 10;
            int dig30 = dig0 % 10;
            numSymbol += NUMBERING_ROMAN_UCASE[2][dig10];
            numSymbol += NUMBERING_ROMAN_UCASE[1][dig20];
            numSymbol += NUMBERING_ROMAN_UCASE[0][dig30];
            break;
          case 3:
            int dig1 = _nNumber % 1000;
            int dig11 = dig1 / 100;
            int dig21 = (dig1 / 10) % 10;
            int dig31 = dig1 % 10;
            numSymbol += NUMBERING_ROMAN_LCASE[2][dig11];
            numSymbol += NUMBERING_ROMAN_LCASE[1][dig21];
            numSymbol += NUMBERING_ROMAN_LCASE[0][dig31];
            break;
          // Styles 12 and 13 spell the number the way native numerals are written: character 0
          // acts as the ten marker, tens above 1 are prefixed by their digit, and a tens digit of
          // 1 gives the marker alone. So 25 gives chars[2] + chars[0] + chars[5], 10 gives
          // chars[0], and 100 gives an empty string, since only number % 100 is used.
          case 12:
          case 13:
            int dig = _nNumber % 100;
            int dig1_ = dig / 10;
            int dig2_ = dig % 10;
            if (dig1_ > 1)
              numSymbol += (NUMBERING_SYMBOL[_bStyle][dig1_].ToString() + NUMBERING_SYMBOL[_bStyle][0]);
            else if (dig1_ == 1)
              numSymbol += NUMBERING_SYMBOL[_bStyle][0].ToString();
            if (dig2_ > 0)
              numSymbol += NUMBERING_SYMBOL[_bStyle][dig2_];
            break;
          // Cyclic styles pick one character by number modulo the sequence length, so the
          // numbering wraps after the last symbol.
          case 1:
          case 4: case 5: case 6: case 7:
          case 8: case 9: case 10: case 11:
          case 14: case 15: case 16:
            numSymbol += NUMBERING_SYMBOL[_bStyle][(_nNumber % NUMBERING_SYMBOL[_bStyle].Length)];
            break;
        }
      }
      else
      {
        // User style repeats the given character once per count, so 3 with '*' gives "***".
        numSymbol = new string(_chUserSymbol, _nNumber);
      }

      // A '\0' prefix or postfix means none is added.
      if (_prefix  != '\0') numSymbol = _prefix.ToString() + numSymbol;
      if (_postfix != '\0') numSymbol += _postfix;

      return numSymbol;
    }
    /// <summary>
    /// Builds the visible heading for one numbering level. The level's Format is split around the
    /// placeholder tokens, and each resulting element is handled on its own: an element that
    /// exactly equals ^1 to ^7 is replaced by that level's symbol, drawn from
    /// _numbering[k].NumberingIndex and the current count in GetNumbering(k), and any other element
    /// is copied unchanged.
    /// </summary>
    public static string GetNumberingHead(Numbering _numbering, int _nStageIndex)
    {
      Numbering.Stage stage = _numbering[_nStageIndex];
      // ^1.^2.^3.^N.
      string[] splitBuild = (stage.Format).Split(false, new string[]{ "^1" , "^2" , "^3" , "^4" , "^5" , "^6" , "^7" , "^N"});
      // 1.2.3.
      string formatBuild = string.Empty;

      foreach (string elem in splitBuild)
      {
        switch (elem)
        {
          case "^1": formatBuild += Constants.GetNumberingSymbol(_numbering[0].NumberingIndex, _numbering.GetNumbering(0)); break;
          case "^2": formatBuild += Constants.GetNumberingSymbol(_numbering[1].NumberingIndex, _numbering.GetNumbering(1)); break;
          case "^3": formatBuild += Constants.GetNumberingSymbol(_numbering[2].NumberingIndex, _numbering.GetNumbering(2)); break;
          case "^4": formatBuild += Constants.GetNumberingSymbol(_numbering[3].NumberingIndex, _numbering.GetNumbering(3)); break;
          case "^5": formatBuild += Constants.GetNumberingSymbol(_numbering[4].NumberingIndex, _numbering.GetNumbering(4)); break;
          case "^6": formatBuild += Constants.GetNumberingSymbol(_numbering[5].NumberingIndex, _numbering.GetNumbering(5)); break;
          case "^7": formatBuild += Constants.GetNumberingSymbol(_numbering[6].NumberingIndex, _numbering.GetNumbering(6)); break;
          // ^N expands to every level from 0 through the requested one, each followed by a dot. At
          // stage index 2 with decimal counts 3, 1 and 4, that gives "3.1.4.".
          case "^N": for (int j = 0; j <= _nStageIndex; j++) formatBuild += Constants.GetNumberingSymbol(_numbering[j].NumberingIndex, _numbering.GetNumbering(j)) + "."; break;
          default: formatBuild += elem; break;
        }
      }

      return formatBuild;
    }

    /// <summary>
    /// Extension method that maps a UTF-16 char to a language slot by code-point range. Ranges are
    /// tested in order, so the Hangul Jamo range 0x1100 to 0x11FF and the Latin range 0x1E00 to
    /// 0x1EFF are caught before the wider ETC range 0x0250 to 0x1FFF that contains them.
    /// </summary>
    public static int GetLanguage(this char _char)
    {
      if (_char >= 0x1100 && _char <= 0x11ff)
        return LANGUAGE_KOREAN;
      else if (_char >= 0x3130 && _char <= 0x318f)
        return LANGUAGE_KOREAN;
      else if (_char >= 0xa960 && _char <= 0xd7ff)
        return LANGUAGE_KOREAN;
      else if (_char >= 0x0000 && _char <= 0x024f)
        return LANGUAGE_ENGLISH;
      else if (_char >= 0x1e00 && _char <= 0x1eff)
        return LANGUAGE_ENGLISH;
      else if (_char >= 0x3400 && _char <= 0x4DBF)
        return LANGUAGE_CHINESE;
      else if (_char >= 0x4E00 && _char <= 0x9FFF)
        return LANGUAGE_CHINESE;
      else if (_char >= 0xF900 && _char <= 0xfaff)
        return LANGUAGE_CHINESE;
      else if (_char >= 0x3040 && _char <= 0x312f)
        return LANGUAGE_JAPANESE;
      else if (_char >= 0x0250 && _char <= 0x1FFF)
        return LANGUAGE_ETC;
      else if (_char >= 0x2000 && _char <= 0x2E7F)
        return LANGUAGE_SYMBOL;
      else if (_char >= 0xE000 && _char <= 0xF8FF)
        return LANGUAGE_USER;

      // Any char outside every listed range, such as fullwidth forms at 0xFF01 and above, falls
      // back to the Korean slot.
      return LANGUAGE_KOREAN;
    }

    #region Static Function
    public static double ChangeUnit(int _value, UnitType _unit)
    {
      return ChangeUnit((double)_value, _unit);
    }
    public static double ChangeUnit(uint _value, UnitType _unit)
    {
      return ChangeUnit((double)_value, _unit);
    }
    /// <summary>
    /// The input is in units where 100 make a point and 7200 make an inch; each case scales from
    /// that. For example 7200 gives 72 pt, about 25.4 mm, 2.5 cm after rounding to one decimal, 1
    /// inch, and 96 px. An unlisted unit returns the value unchanged.
    /// </summary>
    public static double ChangeUnit(double _value, UnitType _unit)
    {
      switch (_unit)
      {
        case UnitType.pt:    return (_value / 100.0);
        case UnitType.mm:    return (_value * 0.00352777777);
        case UnitType.cm:    return Math.Round(_value * 0.0003528, 1);
        case UnitType.inch:  return Math.Round(_value / 7200.0, 4);
        case UnitType.pi:    return Math.Round(_value * 0.2362, 2);
        // Pixels are rounded to a whole number and truncated to int before being widened back to
        // double.
        case UnitType.px:    return (int)Math.Round(_value * 0.01333333333, 0);
        case UnitType.gp:    return Math.Round(_value * 4.0158, 2);
        default:             return _value;
      }
    }
    /// <summary>
    /// Rounds the millimetre value to _round decimals and appends the unit. With the default of 0,
    /// 7200 gives 25.3999... rounded to "25 mm", and the number is formatted by the current
    /// culture.
    /// </summary>
    public static string PointTomm(double _value, int _round = 0)
    {
      return Math.Round(ChangeUnit(_value, UnitType.mm), _round) + " mm";
    }
    /// <summary>
    /// 1000 gives "10 pt"; _round decimals are kept.
    /// </summary>
    public static string PointTopt(int _value, int _round = 0)
    {
      return Math.Round(ChangeUnit(_value, UnitType.pt), _round) + " pt";
    }
    /// <summary>
    /// The inverse of the pixel case in ChangeUnit: one pixel is 75 of the same units, because 7200
    /// / 96 = 75.
    /// </summary>
    public static int PixelToPoint(int _value)
    {
      return _value * 75;
    }
    #endregion
  }

  /// <summary>
  /// One term of a search pattern. Its Case bits record the wildcards: bit 0 is set for a leading
  /// '*' and gives a suffix match, and bit 1 is set for a trailing '*' and gives a prefix match.
  /// The wildcards are stripped from Value in the constructor.
  /// </summary>
  internal class FindCondition
  {
    public int Case { get; set; } // 00-[Value], 01-*[Value], 10-[Value]*, 11-*[Value]*
    public bool And { get; set; }
    public bool Not { get; set; }
    public string Value { get; set; }

    #region Constructor
    public FindCondition(string _value, bool _not, bool _and)
    {
      Case = (_value.StartsWith("*") ? 0x01 : 0x00) + (_value.EndsWith("*") ? 0x02 : 0x00);
      Value = _value;
      
      switch (Case)
      {
        case 0x01: Value = Value.Substring(1); break;
        case 0x02: Value = Value.Substring(0, Value.Length - 1); break;
        // A lone "*" sets both bits but leaves nothing between them, so Value becomes empty.
        // IndexOf with an empty string returns 0, which makes this term match every input.
        case 0x03: Value = (Value.Length > 1) ? Value.Substring(1, Value.Length - 2) : string.Empty; break;
      }

      Not = _not;
      And = _and;
    }
    #endregion

    #region Public Function
    /// <summary>
    /// Tests _value case-insensitively under the current culture, applies Not, then folds the
    /// result into _prev with And or Or. Terms are folded strictly left to right with no
    /// precedence, so "x || y &amp;&amp; z" means (x || y) &amp;&amp; z.
    /// </summary>
    public bool Satisfy(string _value, bool _prev)
    {
      bool cur = false;

      switch (Case)
      {
        case 0x01: cur = _value.EndsWith(Value, StringComparison.CurrentCultureIgnoreCase); break;
        case 0x02: cur = _value.StartsWith(Value, StringComparison.CurrentCultureIgnoreCase); break;
        case 0x03: cur = _value.IndexOf(Value, StringComparison.CurrentCultureIgnoreCase) >= 0; break;
        default: cur = _value.Equals(Value, StringComparison.CurrentCultureIgnoreCase); break;
      }

      cur = (Not) ? (!cur) : (cur);
      // The first term from CreateFrom always has And false, so with _prev starting false its own
      // result passes through unchanged.
      cur = (And) ? (_prev && cur) : (_prev || cur);

      return cur;
    }
    /// <summary>
    /// Splits the pattern on "||" and "&amp;&amp;", scanning two characters at a time. Each trimmed
    /// segment becomes a condition, and a leading "!" marks it as negated. Each condition stores
    /// the operator that preceded it, not the one after it: "a* &amp;&amp; !b" yields ("a", suffix,
    /// And false) then ("b", Not, And true).
    /// </summary>
    public static FindCondition[] CreateFrom(string _value)
    {
      List<FindCondition> conditions = new List<FindCondition>();

      int prevIndex = 0;
      int currIndex = 0;

      bool and = false;

      // The loop stops one short of the end so that Substring(currIndex, 2) stays within the
      // string.
      while (currIndex < _value.Length - 1)
      {
        string shortcut = _value.Substring(currIndex, 2);

        if (shortcut == "||" || shortcut == "&&") // OR, AND 인 경우
        {
          int length = (currIndex - prevIndex);
          // An empty segment, such as the one before a leading "||", adds nothing and leaves the
          // pending operator unchanged; the operator is simply skipped.
          if (length > 0)
          {
            string extract = _value.Substring(prevIndex, currIndex - prevIndex).Trim();

            if (extract.StartsWith("!") && extract.Length >= 2) // NOT 인 경우
              conditions.Add(new FindCondition(extract.Substring(1), true, and));
            else
              conditions.Add(new FindCondition(extract, false, and));

            // The operator is recorded only after the condition before it has been added, so it
            // applies to the next segment.
            and = (shortcut == "&&");
            prevIndex = currIndex = currIndex + 2;
          }
          else
            prevIndex = currIndex = currIndex + 2;
        }
        else
          currIndex++;
      }

      // Whatever follows the last operator is the final segment; an empty pattern produces no
      // conditions.
      int endSecIndex = _value.Length - prevIndex;
      if (endSecIndex > 0)
      {
        string extract = _value.Substring(prevIndex, endSecIndex).Trim();
        // A lone "!" is shorter than 2 characters, so it is kept as a literal value rather than
        // treated as negation.
        if (extract.StartsWith("!") && extract.Length >= 2) // NOT 인 경우
          conditions.Add(new FindCondition(extract.Substring(1), true, and));
        else
          conditions.Add(new FindCondition(extract, false, and));
      }

      return conditions.ToArray();
    }
    /// <summary>
    /// Folds the conditions in array order from a starting value of false; an empty array returns
    /// false.
    /// </summary>
    public static bool IsCorrect(string _value, FindCondition[] _conditions)
    {
      bool cur = false;
      bool prev = false;

      foreach (FindCondition cond in _conditions)
      {
        cur = cond.Satisfy(_value, prev);
        prev = cur;
      }

      return cur;
    }
    #endregion
  }

  // ShapeComponent 의 매개변수 집합에서 쓰는 ID (값은 Constants.ParameterID)
  public enum ParamIDOfParameterSetID : ushort
  {
    /// <summary>
    /// Members take their values from Constants.ParameterID so both enums carry the same numeric
    /// IDs.
    /// </summary>
    PST_DROPCAP = Constants.ParameterID.DropCap,
    PST_CMD     = Constants.ParameterID.DrawCtrlHyperlink
  }

  public enum ParamIDOfDropCap : ushort
  {
    pidDropCapStyle = Constants.ParameterID.DropCapStyle
  }

  public enum ParamIDOfClickHere : ushort
  {
    Command   = Constants.ParameterID.CommandString,
    HyperText = Constants.ParameterID.Hyperlink
  }

  // 문단 첫 글자 장식 모양
  public enum DropCap : uint
  {
    /// <summary>
    /// Values run 0 to 3 in declaration order.
    /// </summary>
    DROPCAPSTYLE_NONE, DROPCAPSTYLE_DOUBLELINE, DROPCAPSTYLE_TRIPLELINE, DROPCAPSTYLE_MARGIN
  }
}
