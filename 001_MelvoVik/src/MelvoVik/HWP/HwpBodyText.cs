using System.Collections.Generic;

using MelvoVik.HWP;
using OpenMcdf;

namespace MelvoVik.HWP
{
    /// <summary>
    /// HWP 본문(BodyText) 객체
    /// </summary>
    class HwpBodyText
    {
        /// <summary>
        /// 스토리지 이름
        /// </summary>
        protected const string StorageIdentifier = "BodyText";

        /// <summary>
        /// 구역
        /// </summary>
        protected List<HwpSection> m_lstSection = new List<HwpSection>();

        /// <summary>
        /// 구역 정보
        /// </summary>
        public HwpSection[] Sections
        {
            get
            {
                return m_lstSection.ToArray();
            }
        }

        /// <summary>
        /// 본문(BodyText) 스트림으로부터 인스턴스 생성
        /// </summary>
        /// <param name="_storage">본문 정보 스토리지</param>
        /// <param name="_isCompressed">압축 여부</param>
        public HwpBodyText(CFStorage _storage, bool _isCompressed)
        {
            // Only the storage named BodyText is accepted; any other name raises
            // HWPInvalidStorageException.
            if (_storage.Name != StorageIdentifier)
                throw new HWPInvalidStorageException(_storage.Name, StorageIdentifier);

            // 하위 개체 확인
            foreach (CFItem item in _storage.GetEntries())
            {
                // Nested storages are skipped; each stream directly under BodyText becomes one
                // section.
                if (!item.IsStream)
                    continue;

                // 파일 개체 읽기
                CFStream stream = _storage.GetStream(item.Name);
                HwpSection section = new HwpSection(HwpFile.GetStreamData(stream, _isCompressed));
                section.Name = item.Name;
                // Sections are kept in the order the storage enumerates its entries, which is not
                // necessarily numeric order of the stream names.
                m_lstSection.Add(section);
            }
        }

        /// <summary>
        /// 지정된 인덱스에 위치한 본문 정보 구역을 반환한다.
        /// </summary>
        /// <param name="_index">인덱스</param>
        /// <returns>본문 정보 구역</returns>
        public HwpSection GetSection(int _index)
        {
            return m_lstSection[_index];
        }
    }
}
