using System;
using System.Text;
using System.IO;

namespace MelvoVik.HWP
{
    /// <summary>
    /// 주석(각주, 미주) 클래스
    /// </summary>
    public class Note : Control
    {
        /// <summary>
        /// 각주 개체 ID 상수
        /// </summary>
        public const string FootnoteID = "fn  ";

        /// <summary>
        /// 미주 개체 ID 상수
        /// </summary>
        public const string EndnoteID = "en  ";

        /// <summary>
        /// 각주 번호
        /// </summary>
        public string NoteNumbering { get; private set; }

        /// <summary>
        /// 각주, 미주 포지션
        /// </summary>
        public string Position { get; internal set; }

        /// <summary>
        /// 각주, 미주 컨테이너
        /// </summary>
        public ListHeader Container { get; private set; }

        /// <summary>
        /// 주석 생성자
        /// </summary>
        /// <param name="_doc">한/글 문서</param>
        /// <param name="_version">문서 버전</param>
        /// <param name="_record">Note Record</param>
        public Note(Document _doc, UInt32 _version, HwpRecord _record)
            : base(_doc, _version, _record)
        {
            MemoryStream stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
            BinaryReader reader = new BinaryReader(stream, Encoding.Unicode);

            UInt16 styleID = reader.ReadUInt16();
            char front_symbol = reader.ReadChar();
            char end_symbol = reader.ReadChar();
            char cProperty2 = reader.ReadChar();
            byte numberType = reader.ReadByte();

            string note_number = string.Empty;
            if (end_symbol != 0)
                note_number += end_symbol.ToString();
            note_number += Constants.GetNumberingSymbol(numberType, styleID, front_symbol, '\0', '\0');
            if (cProperty2 != 0)
                note_number += cProperty2.ToString();
            NoteNumbering = note_number;

            reader.Close();

            // 문단 리스트 저장
            if (_record.Count == 0) return;
            if (_record.Count >= 0)
            {
                Container = new ListHeader(_doc, _version, _record.GetChild(0), ListHeader.ContainerType.Default);
                for (int i = 0; i < Container.ParagraphCount; i++)
                    Container.Add(_doc, _version, _record.GetChild(1 + i));
            }
        }

        #region ToString

        /// <summary>
        /// 주석(각주, 미주) 출력
        /// </summary>
        /// <returns>주석(각주, 미주) 출력 문자열</returns>
        public override string ToString()
        {
            if (ControlID == FootnoteID)
                return "[각주:" + NoteNumbering + "]";
            return "[미주:" + NoteNumbering + "]";
        }

        #endregion
    }
}
