namespace MelvoVik.HwpLib
{
    using System.IO;
    using System.Text;
    using static MelvoVik.HwpLib.Constants;

    /// <summary>
    /// 스타일을 나타내는 클래스입니다.
    /// </summary>
    public class Style : HwpMeta
    {
        private const byte PROPERTY_STYLE_TYPE = 0x3;

        /// <summary>
        /// 로컬 문자열 이름.
        /// </summary>
        private string szLocalName;

        /// <summary>
        /// 영문 문자열 이름.
        /// </summary>
        private string szEnglishName;

        /// <summary>
        /// 속성.
        /// </summary>
        private byte bProperty;

        /// <summary>
        /// 다음 스타일의 ID.
        /// </summary>
        private byte bNextStyleID;

        /// <summary>
        /// 언어 ID.
        /// </summary>
        private short nLanguageID;

        /// <summary>
        /// 문단 모양의 ID.
        /// </summary>
        private ushort wParaShapeID;


        private ParaShape refParaShape;

        /// <summary>
        /// 글자 모양의 ID.
        /// </summary>
        private ushort wCharShapeID;

        private CharShape refCharShape;

        /// <summary>
        /// 로컬 문자열 이름을 반환합니다.
        /// </summary>
        public string LocalName { get => szLocalName; }

        /// <summary>
        /// 영문 문자열 이름을 반환합니다.
        /// </summary>
        public string EnglishName { get => szEnglishName; }

        /// <summary>
        /// 스타일 Type을 반환합니다.
        /// </summary>
        public string StyleType { get => Constants.STYLE_TYPE[this.bProperty & PROPERTY_STYLE_TYPE]; }

        /// <summary>
        /// 다음 스타일 ID.
        /// </summary>
        public byte NextStyleID { get => bNextStyleID; }

        public short LanguageID { get => nLanguageID; }

        /// <summary>
        /// 문단 모양의 ID 반환.
        /// </summary>
        public ushort ParaShapeID { get => wParaShapeID; }

        /// <summary>
        /// 글자 모양 ID 반환.
        /// </summary>
        public ushort CharShapeID { get => wCharShapeID; }

        /// <summary>
        /// 문단 모양 반환.
        /// </summary>
        public ParaShape ParaShape { get => refParaShape; }

        /// <summary>
        /// 글자 모양 반환.
        /// </summary>
        public CharShape CharShape { get => refCharShape; }

        public override string ToString()
        {
            return string.Format("Local name: {0}, English name: {1}, Property: {2}, Style Type: {3}, Next Style wID: {4}, " +
                                 "Language wID: {5}, ParaShape wID: {6}, CharShape wID: {7}",
                                 szLocalName,
                                 szEnglishName,
                                 bProperty.ToString(),
                                 StyleType.ToString(),
                                 bNextStyleID.ToString(),
                                 nLanguageID.ToString(),
                                 wParaShapeID.ToString(),
                                 wCharShapeID.ToString());
        }

        /// <summary>
        /// 스타일을 파싱합니다.
        /// </summary>
        /// <param name="context">HwpContext.</param>
        /// <param name="_record">스타일 레코드.</param>
        /// <returns>파싱된 Style 개체 반환.</returns>
        public static Style Parse(HwpContext context, HwpRecord _record)
        {
            using (MemoryStream ms = new(_record.Data))
            using (BinaryReader br = new(ms, Encoding.Unicode))
            {
                Style style = new();

                // 로컬 문자열 이름.
                ushort wLocalNameSize = br.ReadUInt16();
                byte[] dcpLocalName = br.ReadBytes(wLocalNameSize * 2);
                style.szLocalName = System.Text.Encoding.Unicode.GetString(dcpLocalName);
                // 영문 문자열 이름.
                ushort wEnglishNameSize = br.ReadUInt16();
                byte[] dcpEnglishName = br.ReadBytes(wEnglishNameSize * 2);
                style.szEnglishName = System.Text.Encoding.Unicode.GetString(dcpEnglishName);
                style.bProperty = br.ReadByte();
                style.bNextStyleID = br.ReadByte();
                // 언어 ID.
                style.nLanguageID = br.ReadInt16();
                // 문단 모양의 wID.
                style.wParaShapeID = br.ReadUInt16();
                // 글자모양의 wID.
                style.wCharShapeID = br.ReadUInt16();
                style.refParaShape = context.GetMeta<ParaShape>(style.wParaShapeID);
                style.refCharShape = context.GetMeta<CharShape>(style.wCharShapeID);

                return context.PushMeta(style);
            }
        }
    }
}
