using System;
using System.Diagnostics;
using System.IO;

using HwpLib.HWP;

namespace HwpLib.Control
{
    /// <summary>
    /// 객체 요소의 그림 개체 : 그림 개체에 대한 정보를 가지고 있는 태그
    /// </summary>
    public class HLCtrlComponentPicture : HLControl
    {
        /// <summary>
        /// Fixed-order fields come first. After them come optional effect blocks, chosen by the
        /// effect flags.
        /// </summary>
        public HLCtrlComponentPicture(HLParagraph _para, HwpRecord _record)
            : base(_para, "$pic")
        {
            if (_record.ID != TagID.HWPTAG_SHAPE_COMPONENT_PICTURE)
                throw new HLInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_PICTURE, _record.ID);

            ////////////////////////////////////////////////////////////////////

            // 이 태그 뒤에 기능에 따라 선택적으로 사용되는 노드들이 붙는다. 이들 노드들도 각자 자신들의 쓰임에 맞게 기본적인 레이아웃 정보는 갖는다.
            try
            {
                // An IOException, including EndOfStreamException from a short record, is logged
                // and swallowed. Fields read before it keep their values, and the rest stay at
                // their defaults.
                using (MemoryStream ms = new MemoryStream(_record.Data))
                {
                    using (BinaryReader br = new BinaryReader(ms))
                    {
                        m_dwBorderColor = br.ReadUInt32();
                        m_nBorderWidth = br.ReadInt32();       // 개체 테두리의 굵기
                        m_dwBorderProperty = br.ReadUInt32();  // 개체 테두리의 속성 : 선의 종류(HLConstant.COMMON_LINE_SHAPE 참조)

                        // 개체의 ‘이미지’가 갖는 사각형의 좌표
                        m_pnX = new int[4];
                        m_pnY = new int[4];
                        // All four X coordinates come first, then all four Y coordinates.
                        for (int i = 0; i < 4; i++)
                            m_pnX[i] = br.ReadInt32();
                        for (int i = 0; i < 4; i++)
                            m_pnY[i] = br.ReadInt32();

                        m_nDropLeft = br.ReadInt32();
                        m_nDropTop = br.ReadInt32();               //자르기 좌표
                        m_nDropRight = br.ReadInt32();
                        m_nDropBottom = br.ReadInt32();

                        m_wInnerLeftMargin = br.ReadUInt16();
                        m_wInnerRightMargin = br.ReadUInt16();     // 그림의 안쪽 여백
                        m_wInnerTopMargin = br.ReadUInt16();
                        m_wInnerBottomMargin = br.ReadUInt16();

                        ////////////////////////////////////////////////////////
                        // 그림 정보
                        m_sbBrightness = br.ReadSByte();  // 밝기 /* -100 ~ 100 */
                        m_sbContrast = br.ReadSByte();  // 명암 /* -100 ~ 100 */
                        m_bImageEffect = br.ReadByte();  // 그림 효과 : 효과적용없음 (PictureEffect.NONE) | 회색조 (PictureEffect.GRAYSCALE) | 흑백(PictureEffect.BLACKWHITE) | 패턴 8*8 (PictureEffect.PATTERN8x8)
                        m_wBinaryID = br.ReadUInt16();  // BinData의 9.4.5(Binary Data) 컨트롤의 index = id - 1
                        // The id is 1-based. The subtraction is done in int, so id 0 becomes -1,
                        // not a large ushort.
                        m_refBinary = HLDocument.CurrentDocument.DocInfo.GetBinaryData(m_wBinaryID - 1);
                        ///////////
                        BorderOpacity = br.ReadSByte();  // 테두리 투명도 ? 테두리가 없을때 or 굵기가 0일때 '그림 뒷면'표시
                        InstanceID = br.ReadUInt32();  // 문서 내 고유하게 부여되는 개체의 ID

                        // Each effect constructor reads its own bytes from br. Blocks are present
                        // only when their bit is set, and they must be read in the order shadow,
                        // neon, soft edge, reflection. For example, 0x05 reads a shadow block,
                        // then a soft edge block.
                        uint effect = br.ReadUInt32();  // 특수 효과 속성 : 0x01:그림효과-그림자, 0x02:그림효과-네온, 0x04:그림효과-소프트엣지 0x08:그림효과-반사
                        if ((effect & 0x01) == 0x01) this.Shadow = new ShadowEffect(br);
                        if ((effect & 0x02) == 0x02) this.Neon = new NeonEffect(br);
                        if ((effect & 0x04) == 0x04) this.SoftEdge = new SoftEdgeEffect(br);
                        if ((effect & 0x08) == 0x08) this.Reflection = new ReflectionEffect(br);
                    }
                }
            }
            catch (IOException ex)
            {
                HLLog.Log(ex.Message);
                HLLog.Log(ex.StackTrace);
            }
        }

        /// <summary>문서 내 고유하게 부여되는 개체의 ID</summary>
        public UInt32 InstanceID { get; private set; }
        /// <summary>그림 정보</summary>
        public BinaryData ImageInfo { get { return m_refBinary; } }
        /// <summary>그림 개체의 왼쪽 여백. HWPUNIT단위</summary>
        public ushort InnerLeftMargin { get { return m_wInnerLeftMargin; } }
        /// <summary>그림 개체의 오른쪽 여백. HWPUNIT단위</summary>
        public ushort InnerRightMargin { get { return m_wInnerRightMargin; } }
        /// <summary>그림 개체의 위쪽 여백. HWPUNIT단위</summary>
        public ushort InnerTopMargin { get { return m_wInnerTopMargin; } }
        /// <summary>그림 개체의 아래쪽 여백. HWPUNIT단위</summary>
        public ushort InnerBottomMargin { get { return m_wInnerBottomMargin; } }
        /// <summary>개체의 테두리 색상</summary>
        public uint BorderColor { get { return m_dwBorderColor; } }
        /// <summary>개체의 테두리 굵기. HWPUNIT단위</summary>
        public int BorderWidth { get { return m_nBorderWidth; } }
        /// <summary>테두리 투명도 ? 테두리가 없을때 or 굵기가 0일때 '그림 뒷면'표시</summary>
        public sbyte BorderOpacity { get; private set; }
        /// <summary>개체 테두리의 선 종류</summary>
        public string LineType
        {
            get
            {
                // A 6-bit shape index beyond the table returns "미지정" instead of throwing.
                return ((m_dwBorderProperty & 0x3f) < HLConstant.COMMON_LINE_SHAPE.Length) ? HLConstant.COMMON_LINE_SHAPE[m_dwBorderProperty & 0x3f] : "미지정";
            }
        }
        /// <summary>개체의 선 끝 모양</summary>
        public string LineCapShape { get { return HLConstant.LINE_CAP[(m_dwBorderProperty >> 6) & 0x7]; } }
        /// <summary>개체의 시작 화살표 모양</summary>
        public string ArrowStartShape { get { return HLConstant.LINE_ARROW_SHAPE[(m_dwBorderProperty >> 10) & 0x3f]; } }
        /// <summary>개체의 끝 화살표 모양</summary>
        public string ArrowEndShape { get { return HLConstant.LINE_ARROW_SHAPE[(m_dwBorderProperty >> 16) & 0x3f]; } }
        /// <summary>개체의 시작 화살표 크기</summary>
        public string ArrowStartSize { get { return HLConstant.LINE_ARROW_SIZE[(m_dwBorderProperty >> 22) & 0xf]; } }
        /// <summary>개체의 끝 화살표 크기</summary>
        public string ArrowEndSize { get { return HLConstant.LINE_ARROW_SIZE[(m_dwBorderProperty >> 26) & 0xf]; } }
        /// <summary>개체의 시작 화살표가 도형의 안쪽을 색칠할 지를 나타낸다.</summary>
        public bool IsStartArrowFill { get { return ((m_dwBorderProperty >> 30) & 1) == 1; } }
        /// <summary>개체의 끝 화살표가 도형의 안쪽을 색칠할 지를 나타낸다.</summary>
        public bool IsEndArrowFill { get { return ((m_dwBorderProperty >> 31) & 1) == 1; } }
        /// <summary>그림 효과 중 그림자</summary>
        public ShadowEffect Shadow { get; private set; }
        /// <summary>그림 효과 중 네온 효과</summary>
        public NeonEffect Neon { get; private set; }
        /// <summary>그림 효과 중 가장자리를 부드럽게 하는 효과</summary>
        public SoftEdgeEffect SoftEdge { get; private set; }
        /// <summary>그림 효과 중 반사 효과</summary>
        public ReflectionEffect Reflection { get; private set; }

        //--------------------
        private int[] m_pnX;
        private int[] m_pnY;
        private int m_nDropLeft;
        private int m_nDropTop;
        private int m_nDropRight;
        private int m_nDropBottom;
        private ushort m_wInnerLeftMargin;
        private ushort m_wInnerRightMargin;
        private ushort m_wInnerTopMargin;
        private ushort m_wInnerBottomMargin;
        private uint m_dwBorderColor;
        private int m_nBorderWidth;
        /// <summary>
        /// Same bit layout as the OLE border property: bits 0-5 line shape, 6-8 cap, 10-15 and
        /// 16-21 arrows, 22-25 and 26-29 arrow sizes, 30-31 fill.
        /// </summary>
        private uint m_dwBorderProperty;
        private sbyte m_sbBrightness;
        private sbyte m_sbContrast;
        private byte m_bImageEffect;
        private ushort m_wBinaryID;
        private BinaryData m_refBinary;
    }
}
