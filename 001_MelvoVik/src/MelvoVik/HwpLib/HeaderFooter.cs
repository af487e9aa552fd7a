using System.IO;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 머리말/꼬리말를 DB화한 객체
    /// </summary>
    public class HeaderFooter : Control
    {
        /// <summary>
        /// 머리말/꼬리말의 표시 페이지
        /// </summary>
        public string Page { get; private set; }

        /// <summary>
        /// 머리말/꼬리말의 컨테이너
        /// </summary>
        public ListHeader Container { get; private set; }

        public HeaderFooter(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            MemoryStream stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
            using (BinaryReader reader = new BinaryReader(stream, System.Text.Encoding.Unicode))
            {
                uint property = reader.ReadUInt32(); //list-header & control-header의 참조 테이블(ctrl_id, align) 참조
                Page = Constants.HEADFOOT_PAGE[property & 0x03];
                if (_record.Count == 0) return; //속성 항목의 데이터가 양호하지 않아 리소스에 출력되고 있지 않았음 - 5.5.2.1 머리말/꼬리말 자료구조를 참조

                Container = new ListHeader(context, _record.GetChild(0), ListHeader.ContainerType.Default);
                for (int i = 0; i < Container.ParagraphCount; i++)
                {
                    Container.Add(context, _record.GetChild(i + 1));
                }
            }
        }
    }
}
