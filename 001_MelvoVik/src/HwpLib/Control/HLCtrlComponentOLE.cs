using System.IO;

using HwpLib.HWP;

namespace HwpLib.Control
{
    /// <summary>
    /// 객체 요소의 OLE 개체 태그 : 로드된 OLE 개체에 대한 속성
    /// </summary>
    public class HLCtrlComponentOLE : HLControl
    {
        /// <summary>
        /// Fields are read in record order: property, extent, binary id, border color, width and
        /// border property. Moving any read shifts every field after it.
        /// </summary>
        public HLCtrlComponentOLE(HLParagraph _para, HwpRecord _record)
            : base(_para, "$ole")
        {
            if (_record.ID != TagID.HWPTAG_SHAPE_COMPONENT_OLE)
                throw new HLInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT_OLE, _record.ID);

            ////////////////////////////////////////////////////////////////////

            MemoryStream stream = new MemoryStream(_record.Data);
            BinaryReader br = new BinaryReader(stream);

            m_dwProperty = br.ReadUInt32();
            m_nExtentWidth = br.ReadInt32();
            m_nExtentHeight = br.ReadInt32();
            m_wBinaryID = br.ReadUInt16();
            // Binary ids are 1-based: id 1 is entry 0 in the document's binary data list. This
            // relies on HLDocument.CurrentDocument being the document now loading.
            m_refBinData = HLDocument.CurrentDocument.DocInfo.GetBinaryData((int)m_wBinaryID - 1);
            m_dwBorderColor = br.ReadUInt32();
            m_nBorderWidth = br.ReadInt32();
            m_dwBorderProperty = br.ReadUInt32();

            br.Close();
            stream.Close();
        }

        /// <summary>OLE 개체의 폭. HWPUNIT 단위</summary>
        public int ExtentWidth { get { return m_nExtentWidth; } }
        /// <summary>OLE 개체의 높이. HWPUNIT 단위</summary>
        public int ExtentHeight { get { return m_nExtentHeight; } }
        public BinaryData BinaryData { get { return m_refBinData; } }
        /// <summary>개체의 테두리 색상</summary>
        public uint BorderColor { get { return m_dwBorderColor; } }
        /// <summary>개체의 테두리 굵기. HWPUNIT단위</summary>
        public int BorderWidth { get { return m_nBorderWidth; } }
        /// <summary>개체 테두리의 선 종류</summary>
        public string LineType { get { return ((m_dwBorderProperty & 0x3f) < HLConstant.COMMON_LINE_SHAPE.Length) ? HLConstant.COMMON_LINE_SHAPE[m_dwBorderProperty & 0x3f] : "미지정"; } }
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

        ////////////////////////////////////////////////////////////////////////

        private uint m_dwProperty;
        private int m_nExtentWidth;
        private int m_nExtentHeight;
        private ushort m_wBinaryID;
        private BinaryData m_refBinData;
        private uint m_dwBorderColor;
        private int m_nBorderWidth;
        /// <summary>
        /// Border property bits: 0-5 line shape, 6-8 cap, 10-15 start arrow, 16-21 end arrow, 22-25
        /// start size, 26-29 end size, 30 and 31 arrow fill. For example, 0x441 gives line shape 1,
        /// cap 1 and start arrow 1.
        /// </summary>
        private uint m_dwBorderProperty;
    }
}
