namespace MelvoVik.HwpLib
{
    using System.IO;
    using System.Text;

    /// <summary>
    /// 문서의 속성 클래스입니다.
    /// </summary>
    public class DocumentProperties : HwpMeta
    {
        /// <summary>
        /// 구역의 개수를 반환합니다.
        /// </summary>
        public ushort Section { get; private set; }

        /// <summary>
        /// 문서의 쪽 번호의 시작 번호를 반환합니다.
        /// </summary>
        public ushort Page { get; private set; }

        /// <summary>
        /// 문서의 각주 시작 번호를 반환합니다.
        /// </summary>
        public ushort FootNote { get; private set; }

        /// <summary>
        /// 문서의 미주 시작 번호를 반환합니다.
        /// </summary>
        public ushort EndNote { get; private set; }

        /// <summary>
        /// 문서의 그림 글번호 시작 번호를 반환합니다.
        /// </summary>
        public ushort Figure { get; private set; }

        /// <summary>
        /// 문서의 표 글번호 시작 번호를 반환합니다.
        /// </summary>
        public ushort Table { get; private set; }

        /// <summary>
        /// 문서의 수식 글번호 시작 번호를 반환합니다.
        /// </summary>
        public ushort Equation { get; private set; }

        /// <summary>
        /// 캐럿의 리스트 ID를 반환합니다.
        /// </summary>
        public uint ListID { get; private set; }

        /// <summary>
        /// 문서의 위치를 반환합니다.
        /// </summary>
        public uint ParaID { get; private set; }

        /// <summary>
        /// 캐럿의 위치를 반환합니다.
        /// </summary>
        public uint Caret { get; private set; }

        /// <summary>
        /// HWP 5.0.3.0 부터 추가된 속성입니다.
        /// </summary>
        public uint Property { get; private set; }

        /// <summary>
        /// 문서 속성을 파싱합니다.
        /// </summary>
        /// <param name="context">HwpContext.</param>
        /// <param name="_record">문서의 속성 레코드.</param>
        /// <returns>파싱된 DocumentProperties 개체 반환.</returns>
        public static DocumentProperties Parse(HwpContext context, HwpRecord _record)
        {
            using (MemoryStream ms = new(_record.Data))
            using (BinaryReader br = new BinaryReader(ms, Encoding.Unicode))
            {
                DocumentProperties documentProperties = new();

                documentProperties.Section = br.ReadUInt16();
                documentProperties.Page = br.ReadUInt16();
                documentProperties.FootNote = br.ReadUInt16();
                documentProperties.EndNote = br.ReadUInt16();
                documentProperties.Figure = br.ReadUInt16();
                documentProperties.Table = br.ReadUInt16();
                documentProperties.Equation = br.ReadUInt16();
                documentProperties.ListID = br.ReadUInt32();
                documentProperties.ParaID = br.ReadUInt32();
                documentProperties.Caret = br.ReadUInt32();
                documentProperties.Property = 0;

                if (_record.Size == 30)
                {
                    documentProperties.Property = br.ReadUInt32();
                }

                return context.PushMeta(documentProperties);
            }
        }

        /// <summary>
        /// 문서 속성을 HwpContext에서 가져옵니다.
        /// </summary>
        /// <param name="context">HwpContext.</param>
        /// <returns>문서의 속성.</returns>
        public static DocumentProperties Of(HwpContext context)
        {
            return context.GetMeta<DocumentProperties>(0);
        }
    }
}
