namespace MelvoVik.HwpLib
{
    using System.IO;
    using System.Text;

    /// <summary>
    /// 문서에서 사용되는 이진 데이터, 글꼴, 테두리 관련의 정보를 가지고 있는 클래스입니다.
    /// </summary>
    public class IDMappings : HwpMeta
    {
        /// <summary>
        /// 문서에 사용된 이진 데이터의 개수를 반환합니다.
        /// BinData 스트림 (내장된 이진 데이터의 ID)
        /// </summary>
        public uint BinaryData { get; private set; }

        /// <summary>
        /// 문서에 사용된 한글 글꼴의 개수를 반환합니다.
        /// 한글 글꼴 (한글 글꼴 이름의 ID)
        /// </summary>
        public uint KoreanFont { get; private set; }

        /// <summary>
        /// 문서에 사용된 영문 글꼴의 개수를 반환합니다.
        /// 영어 글꼴 (영어 글꼴 이름의 ID)
        /// </summary>
        public uint EnglishFont { get; private set; }

        /// <summary>
        /// 문서에 사용된 한자 글꼴의 개수를 반환합니다.
        /// 한자 글꼴 (한자 글꼴 이름의 ID)
        /// </summary>
        public uint ChineseFont { get; private set; }

        /// <summary>
        /// 문서에 사용된 일본어 글꼴의 개수를 반환합니다.
        /// 일본어 글꼴 (일본어 글꼴 이름의 ID)
        /// </summary>
        public uint JapaneseFont { get; private set; }

        /// <summary>
        /// 문서에 사용된 기타 글꼴의 개수를 반환합니다.
        /// 기타 글꼴 (기타 글꼴 이름의 ID)
        /// </summary>
        public uint EtcFont { get; private set; }

        /// <summary>
        /// 문서에 사용된 기호 글꼴의 개수를 반환합니다.
        /// 기호 글꼴 (기호 글꼴 이름의 ID)
        /// </summary>
        public uint SymbolFont { get; private set; }

        /// <summary>
        /// 문서에 사용된 사용자 글꼴의 개수를 반환합니다.
        /// 사용자 글꼴 (사용자 글꼴 이름의 ID)
        /// </summary>
        public uint UserFont { get; private set; }

        /// <summary>
        /// 문서에 사용된 테두리 / 배경의 개수를 반환합니다.
        /// 테두리/배경 (테두리/배경 정보의 ID)
        /// </summary>
        public uint BorderFill { get; private set; }

        /// <summary>
        /// 문서에 사용된 글자 모양의 개수를 반환합니다.
        /// 글자 모양 (글자 모양 구조체의 ID)
        /// </summary>
        public uint CharShape { get; private set; }

        /// <summary>
        /// 문서에 사용된 탭 정의의 개수를 반환합니다.
        /// 탭 정의 (탭 정의 구조체의 ID)
        /// </summary>
        public uint TabDef { get; private set; }

        /// <summary>
        /// 문서에 사용된 번호 문단의 개수를 반환합니다.
        /// 번호 문단 (번호 문단 정보의 ID)
        /// </summary>
        public uint Numbering { get; private set; }

        /// <summary>
        /// 문서에 사용된 글머리표의 개수를 반환합니다.
        /// 글머리표 문단 (글머리표 문단 정보의 ID)
        /// </summary>
        public uint Bullet { get; private set; }

        /// <summary>
        /// 문서에 사용된 문단 모양의 개수를 반환합니다.
        /// 문단 모양 (문단 모양 구조체의 ID)
        /// </summary>
        public uint ParaShape { get; private set; }

        /// <summary>
        /// 문서에 사용된 스타일의 개수를 반환합니다.
        /// 스타일 (스타일 구조체의 ID)
        /// </summary>
        public uint Style { get; private set; }

        /// <summary>
        /// 5.0.2.1 버전 부터 추가된 필드입니다.
        /// </summary>
        public uint MemoShape { get; private set; }

        /// <summary>
        /// Parse IDMappings from data buffer.
        /// </summary>
        /// <param name="context">Context to be pushed informations.</param>
        /// <param name="_record">Record of IDMappings-field.</param>
        /// <returns> 파싱된 IDMappings 개체 반환. </returns>
        public static IDMappings Parse(HwpContext context, HwpRecord _record)
        {
            using (MemoryStream ms = new(_record.Data))
            using (BinaryReader br = new(ms, Encoding.Unicode))
            {
                uint uCount = _record.Size / 4;
                uint[] _arr = new uint[uCount];

                for (uint i = 0; i < uCount; i++)
                {
                    _arr[i] = br.ReadUInt32();
                }

                IDMappings idMappings = new();

                idMappings.BinaryData = _arr[0];         // BinData 스트림 (내장된 이진 데이터의 ID)
                idMappings.KoreanFont = _arr[1];         // 한글 글꼴 (한글 글꼴 이름의 ID)
                idMappings.EnglishFont = _arr[2];        // 영어 글꼴 (영어 글꼴 이름의 ID)
                idMappings.ChineseFont = _arr[3];        // 한자 글꼴 (한자 글꼴 이름의 ID)
                idMappings.JapaneseFont = _arr[4];       // 일본어 글꼴 (일본어 글꼴 이름의 ID)
                idMappings.EtcFont = _arr[5];            // 기타 글꼴 (기타 글꼴 이름의 ID)
                idMappings.SymbolFont = _arr[6];         // 기호 글꼴 (기호 글꼴 이름의 ID)
                idMappings.UserFont = _arr[7];           // 사용자 글꼴 (사용자 글꼴 이름의 ID)
                idMappings.BorderFill = _arr[8];         // 테두리/배경 (테두리/배경 정보의 ID)
                idMappings.CharShape = _arr[9];          // 글자 모양 (글자 모양 구조체의 ID)
                idMappings.TabDef = _arr[10];

                idMappings.Numbering = _arr[11];          // 문단 번호 (문단 번호 구조체의 ID)
                idMappings.Bullet = _arr[12];            // 글머리표 (글머리표 문단 정보의 ID)

                idMappings.ParaShape = _arr[13];         // 문단 모양 (문단 모양 구조체의 ID)
                idMappings.Style = _arr[14];             // 스타일 (스타일 구조체의 ID)
                idMappings.MemoShape = 16 <= uCount ? _arr[15] : 0;

                return context.PushMeta(idMappings);
            }
        }
    }
}
