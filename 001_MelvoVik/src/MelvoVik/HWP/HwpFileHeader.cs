using System;
using System.IO;
using System.Text;
using MelvoVik.OfficeInterop;

namespace MelvoVik.HWP
{
    // 문서파일구조 - 4.2.1.FileHeader Record
    internal class HwpFileHeader
    {
        /// <summary>
        /// The first 17 bytes are read as ASCII and must equal this text exactly, or the
        /// constructor throws InvalidFileFormatException.
        /// </summary>
        private const string HWP_FILEHEADER_SIGNATURE = "HWP Document File";

        // 문서 파일 속성 값
        public const uint FLAG_IS_COMPRESSED = 0x01;        // bit 0 : HWPTAG_DOCUMENT_PROPERTIES 레코드 데이터를 압축해서 저장
        public const uint FLAG_HAS_PASSWORD = 0x02;         // bit 1 : 암호가 걸려 있는 문서(배포용 문서에는 이 비트가 지정되지 않도록 한다)
        public const uint FLAG_IS_DISTRIBUTED = 0x04;       // bit 2 : 배포용 문서
        public const uint FLAG_HAS_SCRIPT = 0x08;           // bit 3 : “script” 저장 여부
        public const uint FLAG_IS_DRM_DOCUMNET = 0x10;      // bit 4 : DRM 보안 문서 여부
        public const uint FLAG_HAS_XML_TEMPLATE = 0x20;     // bit 5 : “XMLTemplate” 저장 여부
        public const uint FLAG_HAS_HISTORY = 0x40;          // bit 6 : 문서 이력 관리 존재하는지 여부
        public const uint FLAG_HAS_SIGN = 0x80;             // bit 7 : 공인 인증서 서명 여부
        public const uint FLAG_IS_ENCODED_BY_SIGN = 0x100;  // bit 8 : 공인 인증서 암호화 여부
        public const uint FLAG_HAS_RESERVED_SIGN = 0x200;   // bit 9 : 예비 저장소 존재 여부
        public const uint FLAG_IS_SIGNED_DRM_DOCUMENT = 0x400; // bit 10 : 공인 인증서 DRM 보안 문서 여부
        public const uint FLAG_IS_CCL = 0x800; // bit 11 : CCL 문서 여부

        private uint m_dwVersion;
        private uint m_dwFlags;

        public HwpFileHeader(byte[] _refData)
        {
            // The buffer must hold at least 40 bytes, because the version is read at offset 32 and
            // the flags at offset 36.
            var strSignature = Encoding.ASCII.GetString(_refData, 0, 17);
            if (strSignature != HWP_FILEHEADER_SIGNATURE)
                throw new InvalidFileFormatException();
            // BitConverter uses the machine's byte order, so on little-endian hosts these read as
            // little-endian values.
            m_dwVersion = BitConverter.ToUInt32(_refData, 32);
            m_dwFlags = BitConverter.ToUInt32(_refData, 36);
        }

        // 버전정보
        public string Version { get { return string.Format("{0}.{1}.{2}.{3}", m_dwVersion >> 24, (m_dwVersion >> 16) & 0xff, (m_dwVersion >> 8) & 0xff, m_dwVersion & 0xff); } }
        public uint TotalVersion { get { return m_dwVersion; } }
        public uint MajorVersion { get { return m_dwVersion >> 24; } }
        public uint MinorVersion { get { return (m_dwVersion >> 16) & 0xff; } }

        // 현재 버전이 확인 가능한 버전이라면 true, 아닐 경우 false
        public bool IsCompatible { get { return MajorVersion >= 5; } }

        // 문서 파일 속성
        public bool IsCompressed { get { return Convert.ToBoolean(m_dwFlags & FLAG_IS_COMPRESSED); } }
        /// <summary>
        /// Convert.ToBoolean on a uint is true for any nonzero value, so each property is true
        /// exactly when its flag bit is set.
        /// </summary>
        public bool HasPassword { get { return Convert.ToBoolean(m_dwFlags & FLAG_HAS_PASSWORD); } }
        public bool IsDistributed { get { return Convert.ToBoolean(m_dwFlags & FLAG_IS_DISTRIBUTED); } }
        public bool HasScript { get { return Convert.ToBoolean(m_dwFlags & FLAG_HAS_SCRIPT); } }
        public bool IsDRMDocument { get { return Convert.ToBoolean(m_dwFlags & FLAG_IS_DRM_DOCUMNET); } }
        public bool HasXMLTemplate { get { return Convert.ToBoolean(m_dwFlags & FLAG_HAS_XML_TEMPLATE); } }
        public bool HasHistory { get { return Convert.ToBoolean(m_dwFlags & FLAG_HAS_HISTORY); } }
        public bool HasSign { get { return Convert.ToBoolean(m_dwFlags & FLAG_HAS_SIGN); } }
        public bool IsEncodedBySign { get { return Convert.ToBoolean(m_dwFlags & FLAG_IS_ENCODED_BY_SIGN); } }
        public bool HasReservedSign { get { return Convert.ToBoolean(m_dwFlags & FLAG_HAS_RESERVED_SIGN); } }
        public bool IsSignedDRMDocument { get { return Convert.ToBoolean(m_dwFlags & FLAG_IS_SIGNED_DRM_DOCUMENT); } }
        public bool IsCCL { get { return Convert.ToBoolean(m_dwFlags & FLAG_IS_CCL); } }
    }
}
