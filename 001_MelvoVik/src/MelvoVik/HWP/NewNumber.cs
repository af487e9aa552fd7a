using System;
using System.IO;
using System.Text;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
    /// <summary>
    /// 새번호/홀수로 나타내는 New Number
    /// <para>태그ID(TagID) 및 구조는 배포된 문서의 5.0.1.1버전의 한/글 문서 파일 형식 문서를 참고하여 작성하였습니다.</para>
    /// </summary>
    public class NewNumber : Control
    {
        /// <summary>
        /// New Number 개체 ID 상수
        /// </summary>
        public const string ID = "nwno";

        /// <summary>
        /// 각주 번호 모양
        /// 각주 번호 모양	표 141. 각주 번호모양 종류 참조
        /// </summary>
        public string NumberType { get; private set; }

        /// <summary>
        /// 새 번호/쪽번호, 컨트롤 문자 뒤에 나타나는 번호를
        /// 표 144에서와 같은 방법으로 표시한 값
        /// </summary>
        public UInt16 Number { get; private set; }

        /// <summary>
        /// New Number 개체 생성자
        /// </summary>
        /// <param name="_doc">한/글 문서</param>
        /// <param name="_version">문서 버전</param>
        /// <param name="_record">New Number Record</param>
        public NewNumber(Document _doc, UInt32 _version, HwpRecord _record)
            : base(_doc, _version, _record)
        {
            MemoryStream stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
            BinaryReader reader = new BinaryReader(stream, Encoding.Unicode);
            UInt32 prop = reader.ReadUInt32();
            NumberType = Constants.NEW_NUMBERING_TYPE[prop & 0x0f];
            Number = reader.ReadUInt16();
            reader.Close();
        }
    }
}
