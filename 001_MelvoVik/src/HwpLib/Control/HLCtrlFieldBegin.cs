using System.Text;
using System.IO;

using HwpLib.HWP;


namespace HwpLib.Control
{
    /// <summary>
    /// 필드 시작(한/글에서는 필드(건문서 작성에 기재된 "%")를 말하는데.. hwp 문서 내에서는 text 요소(target)을 감싸는 태그로 구성됨)
    /// </summary>
    public class HLCtrlFieldBegin : HLControl
    {
        public string Command { get { return m_szCommand; } }
        public string Text { get { return m_szText; } internal set { m_szText = value; } }

        ///////////////////////////////////////////////////////////////////////

        public HLCtrlFieldBegin(HLParagraph _para, HwpRecord _record)
            : base(_para, _record)
        {
            // Fields start at byte 4, since the first four bytes are skipped. A record shorter
            // than 4 bytes makes the MemoryStream constructor throw.
            MemoryStream ms = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
            // UTF-16 encoding means the length below counts characters, not bytes. A length of 5
            // consumes 10 bytes.
            BinaryReader br = new BinaryReader(ms, Encoding.Unicode);

            m_dwProperty = br.ReadUInt32();
            m_bEtcProperty = br.ReadByte();
            ushort length = br.ReadUInt16();
            // Subclasses parse m_szCommand in their own constructors. It is already set because
            // this base constructor runs first.
            m_szCommand = new string(br.ReadChars(length));

            // HLCtrlClick             :       &plusmn; '"파일이름":1;'
            // HLCtrlHyperlink         :      &plusmn; 'URL;1;0;0;'		문서의 URL 하이퍼링크
            // HLCtrlMemo              :       '필드시작;8;1600,0,2415,3021;8541628;모름'
            // HLCtrlPageHiding        :      &plusmn; '?`r?`r?`r표시? 하지 ?'
            // HLCtrlPageNumberPosition: <leafNode tagID="HWPTAG_CTRL_DATA" level="1" orgSize="10" size="10">1708316A100000004E002100</leafNode>
            // HLCtrlCharOverlap       : '합성?%m。' ~ '합성?。'
            // HLCtrlDutmalBegin       : '1;0;0;덧말?%t "｜가"콤마 "，다라"차례로 사용' 사용되는 다른 변수는 'CtrlID를 검사해서 덧말 관련 기능에서 확인하기 코드.hwpx' 참고...
            // HLCtrlHideBegin         :       ''
            // HLCtrlHyperlinkJump     :       '문서 안의 책갈피:1;10'				문서 안에 북마크가 설정된 좌표로 이동한다.
            //                                 '문서 안의 제목:1;26'					문서 안에 개요로 설정된 좌표로 이동한다.
            // HLCtrlMarkPen           :       '3;0;0'
            // HLCtrlAutoNum           :       '
            //                                  ; 선택자
            //                                  ; 래벨(0~9, 개요수준)
            //                                  ; 번호정보리스트DocInfo:1 ~ n
            //                                  ; 앞 수식기호
            //                                  ; 뒤 수식기호
            //                                  '
            //                                  '4^1)^2"1.1ㄱ.㉮"^10'	3단계 - i) - ㉮

            br.Close();
            ms.Close();
        }

        ///////////////////////////////////////////////////////////////////////

        protected uint m_dwProperty;
        protected byte m_bEtcProperty;
        protected string m_szCommand;
        protected string m_szText;
    }
}
