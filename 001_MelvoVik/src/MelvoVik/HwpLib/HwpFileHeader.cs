using System;
using System.Text;

namespace MelvoVik.HwpLib
{
	/// <summary>
	/// HWP 파일 형식 헤더
	/// </summary>
	public class HwpFileHeader
	{
		private const string HWP_FILEHEADER_SIGNATURE = "HWP Document File";

		// n = 0 	문서 압축 여부
		public const uint FLAG_IS_COMPRESSED = 0x00000001;

		// n = 1 	암호 설정 여부
		public const uint FLAG_HAS_PASSWORD = 0x00000002;

		// n = 2 	배포용 문서 여부
		public const uint FLAG_IS_DISTRIBUTED = 0x00000004;

		// n = 3 	스크립트 저장 여부
		public const uint FLAG_HAS_SCRIPT = 0x00000008;

		// n = 4 	DRM 보안 문서 여부
		public const uint FLAG_IS_DRM_DOCUMNET = 0x00000010;

		// n = 5 	XMLTemplate 정보 저장 여부
		public const uint FLAG_HAS_XML_TEMPLATE = 0x00000020;

		// n = 6 	문서 이력 관리 저장 여부
		public const uint FLAG_HAS_HISTORY = 0x00000040;

		// n = 7 	전자 서명 정보 저장 여부
		public const uint FLAG_HAS_SIGN = 0x00000080;

		// n = 8 	공인 인증서 암호화 여부
		public const uint FLAG_IS_ENCODED_BY_SIGN = 0x000000100;

		// n = 9 	전자 서명 예비 저장 여부
		public const uint FLAG_HAS_RESERVED_SIGN = 0x000000200;

		// n = 10 	공인 인증서 DRM 보안 문서 여부
		public const uint FLAG_IS_SIGNED_DRM_DOCUMENT = 0x000000400;

		// n = 11 	CCL 문서 여부
		public const uint FLAG_IS_CCL = 0x000000800;

		private uint m_dwVersion;
		private uint m_dwFlags;

		public string Version
		{
			get
			{
				return String.Concat((m_dwVersion >> 24).ToString(), ".", ((m_dwVersion >> 16) & 0xFF).ToString(), ".",
				                     ((m_dwVersion >> 8) & 0xFF).ToString(), ".", (m_dwVersion & 0xFF).ToString());
			}
		}

		public uint TotalVersion
		{
			get
			{
				return m_dwVersion;
			}
		}

		public uint MajorVersion
		{
			get
			{
				return m_dwVersion >> 24;
			}
		}

		public uint MinorVersion
		{
			get
			{
				return ((m_dwVersion >> 16) & 0xFF);
			}
		}

		public bool IsCompatible
		{
			get
			{
				return MajorVersion >= 5;
			}
		}

		public bool IsCompressed
		{
			get
			{
				return Convert.ToBoolean(m_dwFlags & FLAG_IS_COMPRESSED);
			}
		}

		public bool HasPassword
		{
			get
			{
				return Convert.ToBoolean(m_dwFlags & FLAG_HAS_PASSWORD);
			}
		}

		public bool IsDistributed
		{
			get
			{
				return Convert.ToBoolean(m_dwFlags & FLAG_IS_DISTRIBUTED);
			}
		}

		public bool HasScript
		{
			get
			{
				return Convert.ToBoolean(m_dwFlags & FLAG_HAS_SCRIPT);
			}
		}

		public bool IsDRMDocument
		{
			get
			{
				return Convert.ToBoolean(m_dwFlags & FLAG_IS_DRM_DOCUMNET);
			}
		}

		public bool HasXMLTemplate
		{
			get
			{
				return Convert.ToBoolean(m_dwFlags & FLAG_HAS_XML_TEMPLATE);
			}
		}

		public bool HasHistory
		{
			get
			{
				return Convert.ToBoolean(m_dwFlags & FLAG_HAS_HISTORY);
			}
		}

		public bool HasSign
		{
			get
			{
				return Convert.ToBoolean(m_dwFlags & FLAG_HAS_SIGN);
			}
		}
	
		public bool IsEncodedBySign
		{
			get
			{
				return Convert.ToBoolean(m_dwFlags & FLAG_IS_ENCODED_BY_SIGN);
			}
		}

		public bool HasReservedSign
		{
			get
			{
				return Convert.ToBoolean(m_dwFlags & FLAG_HAS_RESERVED_SIGN);
			}
		}

		public bool IsSignedDRMDocument
		{
			get
			{
				return Convert.ToBoolean(m_dwFlags & FLAG_IS_SIGNED_DRM_DOCUMENT);
			}
		}

		public bool IsCCL
		{
			get
			{
				return Convert.ToBoolean(m_dwFlags & FLAG_IS_CCL);
			} 
		}

		public HwpFileHeader(byte[] _refData)
		{
			/// 시그니처 읽기
			string strSignature = Encoding.ASCII.GetString(_refData, 0, 17);
			if (strSignature != HWP_FILEHEADER_SIGNATURE)
				throw new HWPException();
			m_dwVersion = BitConverter.ToUInt32(_refData, 32);
			m_dwFlags = BitConverter.ToUInt32(_refData, 36);
		}
	}
}
