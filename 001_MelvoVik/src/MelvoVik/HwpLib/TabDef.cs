namespace MelvoVik.HwpLib
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using static MelvoVik.HwpLib.Constants;

    /// <summary>
    /// 탭 정의 클래스입니다.
    /// </summary>
    public class TabDef : HwpMeta
    {
        private uint dwProperty;
        private int nCount;
        private List<TabInfo> lstTabInfo;

        /// <summary>
        /// 속성을 반환합니다.
        /// </summary>
        public uint Property
        {
            get { return dwProperty; }
        }

        /// <summary>
        /// 탭 개수를 반환합니다.
        /// </summary>
        public int Count
        {
            get { return nCount; }
        }

        /// <summary>
        /// 문단 왼쪽 끝의 자동 탭 조정 여부입니다.
        /// </summary>
        public bool IsAutoTabAtLeftInParagraph
        {
            get { return (dwProperty & 0x01) == 0x01; }
        }

        /// <summary>
        /// 문단 오른쪽 끝의 자동 탭 조정 여부입니다.
        /// </summary>
        public bool IsAutoTabAtRightInParagraph
        {
            get { return (dwProperty & 0x02) == 0x02; }
        }

        /// <summary>
        /// 탭 정보와 채움 종류의 배열을 반환합니다.
        /// </summary>
        public TabInfo[] TabInformations
        {
            get { return lstTabInfo.ToArray(); }
        }

        public override string ToString()
        {
            string strRet = string.Format("Is auto tab at left in paragraph: {0}, Is auto tab at right in paragraph: {1}, Count: {2}",
                IsAutoTabAtLeftInParagraph, IsAutoTabAtRightInParagraph, Count);

            foreach (TabInfo info in lstTabInfo)
                strRet += ", " + info.ToString();

            return strRet;
        }

        /// <summary>
        /// 탭 정의를 파싱합니다.
        /// </summary>
        /// <param name="context">HwpContext.</param>
        /// <param name="_record">탭 정의 레코드.</param>
        /// <returns>파싱된 TabDef 개체 반환.</returns>
        public static TabDef Parse(HwpContext context, HwpRecord _record)
        {
            using (MemoryStream ms = new(_record.Data))
            using (BinaryReader br = new(ms, Encoding.Unicode))
            {
                var tabDef = new TabDef();

                tabDef.dwProperty = br.ReadUInt32();
                tabDef.nCount = br.ReadInt32();
                // 각 탭 정보는 8바이트이므로 남은 데이터 크기를 넘는 용량은 잡지 않습니다.
                long nMaxCount = (br.BaseStream.Length - br.BaseStream.Position) / 8;
                int nCapacity = (int)Math.Min(tabDef.nCount, nMaxCount);
                tabDef.lstTabInfo = new List<TabInfo>(nCapacity > 0 ? nCapacity : 1);
                for (int i = 0; i < tabDef.nCount; i++)
                {
                    var tabInfo = new TabInfo(br);
                    tabDef.lstTabInfo.Add(tabInfo);
                }

                return context.PushMeta(tabDef);
            }
        }

        /// <summary>
        /// 탭 정보 구조체입니다.
        /// </summary>
        public struct TabInfo
        {
            /// <summary>
            /// 탭의 위치
            /// </summary>
            private int nTabPosition;
            /// <summary>
            /// 탭 종류(왼쪽, 오른쪽, 가운데, 소수점)
            /// </summary>
            private byte bTabType;
            /// <summary>
            /// 채움 종류
            /// </summary>
            private byte bFillType;

            public TabInfo(int _nTabPosition, byte _bTabType, byte _bFillType)
            {
                nTabPosition = _nTabPosition;
                bTabType = _bTabType;
                bFillType = _bFillType;
            }

            /// <summary>
            /// 리더를 통해 TabInfo 정보를 읽습니다.
            /// </summary>
            /// <param name="_br">BinaryReader</param>
            public TabInfo(BinaryReader _br)
            {
                nTabPosition = _br.ReadInt32();
                bTabType = _br.ReadByte();
                bFillType = _br.ReadByte();
                _br.ReadBytes(2);
            }

            /// <summary>
            /// 탭의 위치를 반환합니다.
            /// </summary>
            public int TabPosition
            {
                get
                {
                    return nTabPosition;
                }
            }

            /// <summary>
            /// 탭 종류(왼쪽, 오른쪽, 가운데, 소수점)를 반환합니다.
            /// </summary>
            public string TabType
            {
                get
                {
                    return Constants.TAB_TYPE[bTabType];
                }
            }

            /// <summary>
            /// 채움 종류를 반환합니다.
            /// </summary>
            public string FillType
            {
                get
                {
                    return Constants.COMMON_LINE_SHAPE[bFillType];
                }
            }

            public override string ToString()
            {
                return string.Format("탭의 위치: {0}, 탭의 종류: {1}, 채움 종류: {2}", TabPosition, TabType, FillType);
            }
        }
    }
}
