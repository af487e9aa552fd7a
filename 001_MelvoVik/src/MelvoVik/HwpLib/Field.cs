using System.IO;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 필드의 처리에 사용되는 정보를 DB화 한 객체
    /// </summary>
    public class Field : Control
    {
        //Command[]에 Field의 요약 정보가 들어있는데 이걸 파싱하면 문서 정보 나옴. 개요, 요약, 문서 정보

        /// <summary>
        /// 필드 안에 들어있는 명령 문자열
        /// </summary>
        public string Command { get; internal set; }

        /// <summary>
        /// 필드가 삽입된 자리에 출력해야 하는 문자열
        /// </summary>
        public string Text { get; internal set; }

        #region TableOfContents

        /// <summary>
        /// ParameterSet으로 옮길 수 있음
        /// </summary>
        protected uint Property { get; private set; }
        /// <summary>
        /// ParameterSet으로 옮길 수 있음
        /// </summary>
        protected byte EtcProperty { get; private set; }

        #endregion

        #region Reference

        /// <summary>
        /// 참조 대상 문단
        /// </summary>
        internal Paragraph StartParagraph { get; set; }

        /// <summary>
        /// 참조 대상 텍스트 인덱스
        /// </summary>
        internal int StartIndex { get; set; }

        #endregion

        internal Field(string _id) : base(_id)
        {

        }

        public Field(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            MemoryStream stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
            using (BinaryReader reader = new BinaryReader(stream, System.Text.Encoding.Unicode))
            {
                Property = reader.ReadUInt32();

                EtcProperty = reader.ReadByte(); //문서위치 - 리소스 형식

                ushort command_len = reader.ReadUInt16();
                Command = new string(reader.ReadChars(command_len));
            }
        }
    }
}
