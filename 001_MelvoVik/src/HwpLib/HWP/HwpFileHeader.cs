using System;
using System.Text;

namespace HwpLib.HWP
{
	/// <summary>
	/// FileHeader 스트림의 정보를 저장하고 있는다. 스트림 정보는 256바이트 고정이다.
	/// </summary>
	internal class HwpFileHeader
	{
		private const string HWP_FILEHEADER_SIGNATURE = "HWP Document File"; /* 총 17바이트 */
		
		/// <summary>
		/// 압축 여부 표시 플래그 값 (비트 연산식으로 판단하면 됨)
		/// </summary>
		public const uint FLAG_IS_COMPRESSED = 0x00000001;
		public const uint FLAG_HAS_PASSWORD  = 0x00000002;
		public const uint FLAG_IS_DISTRIBUTED = 0x00000004;
		public const uint FLAG_HAS_SCRIPT  = 0x00000008;
		public const uint FLAG_IS_DRM_DOCUMNET  = 0x00000010;
		public const uint FLAG_HAS_XML_TEMPLATE  = 0x00000020;
		public const uint FLAG_HAS_HISTORY  = 0x00000040;
		public const uint FLAG_HAS_SIGN  = 0x00000080;
		public const uint FLAG_IS_ENCODED_BY_SIGN  = 0x00000100;
		public const uint FLAG_HAS_RESERVED_SIGN  = 0x00000200;
		public const uint FLAG_IS_SIGNED_DRM_DOCUMENT  = 0x00000400;
		public const uint FLAG_IS_CCL  = 0x00000800;
		
		private uint m_dwVersion;
		private uint m_dwFlags;
		
		/// <summary>
		/// HWP 버전을 반환합니다.
		/// </summary>
		public string Version
		{
			get { return (m_dwVersion >> 24) + "." + ((m_dwVersion >> 16) & 0xFF)
					   + "." + ((m_dwVersion >> 8) & 0xFF) + "." + (m_dwVersion & 0xFF); }
		}
		
		/// <summary>
		/// HWP 버전을 반환합니다(숫자).
		/// </summary>
		public uint TotalVersion
		{
			get { return m_dwVersion; }
		}
		
		/// <summary>
		/// Major 버전을 반환합니다.
		/// </summary>
		public uint MajorVersion
		{
			get { return m_dwVersion >> 24; }
		}
		
		/// <summary>
		/// Minor 버전을 반환합니다.
		/// </summary>
		public uint MinorVersion
		{
			get { return (m_dwVersion >> 16) & 0xFF; }
		}
		
		/// <summary>
		/// 5.x 버전으로 만들어진 경우 참을 리턴합니다.
		/// </summary>
		public bool IsCompatible
		{
			get { uint v = (m_dwVersion >> 16); return (v >= 0x0500 && v < 0x0600); }
		}
		
		/// <summary>
		/// 레코드가 zlib 포맷으로 압축되어 있는 경우 참을 리턴합니다.
		/// </summary>
		public bool IsCompressed
		{
			get { return Convert.ToBoolean(m_dwFlags & FLAG_IS_COMPRESSED); }
		}
		
		public bool HasPassword
		{
			get { return Convert.ToBoolean(m_dwFlags & FLAG_HAS_PASSWORD); }
		}
		
		public bool IsDistributed
		{
			get { return Convert.ToBoolean(m_dwFlags & FLAG_IS_DISTRIBUTED); }
		}
		
		public bool HasScript
		{
			get { return Convert.ToBoolean(m_dwFlags & FLAG_HAS_SCRIPT); }
		}
		
		public bool IsDRMDocument
		{
			get { return Convert.ToBoolean(m_dwFlags & FLAG_IS_DRM_DOCUMNET); }
		}
		
		public bool HasXMLTemplate
		{
			get { return Convert.ToBoolean(m_dwFlags & FLAG_HAS_XML_TEMPLATE); }
		}
		
		public bool HasHistory
		{
			get { return Convert.ToBoolean(m_dwFlags & FLAG_HAS_HISTORY); }
		}
		
		public bool HasSign
		{
			get { return Convert.ToBoolean(m_dwFlags & FLAG_HAS_SIGN); }
		}
		
		public bool IsEncodedBySign
		{
			get { return Convert.ToBoolean(m_dwFlags & FLAG_IS_ENCODED_BY_SIGN); }
		}
		
		public bool HasReservedSign
		{
			get { return Convert.ToBoolean(m_dwFlags & FLAG_HAS_RESERVED_SIGN); }
		}
		
		public bool IsSignedDRMDocument
		{
			get { return Convert.ToBoolean(m_dwFlags & FLAG_IS_SIGNED_DRM_DOCUMENT); }
		}
		
		public bool IsCCL
		{
			get { return Convert.ToBoolean(m_dwFlags & FLAG_IS_CCL); }
		}
		
		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="_refData">HWP 파일 헤더</param>
		public HwpFileHeader(byte[] _refData)
		{
			string szSignature = Encoding.ASCII.GetString(_refData, 0, 17);
			if (szSignature != HWP_FILEHEADER_SIGNATURE)
				throw new HLInvalidFileException();
			
			m_dwVersion = BitConverter.ToUInt32(_refData, 32);
			m_dwFlags = BitConverter.ToUInt32(_refData, 36);
		}
	}
}
