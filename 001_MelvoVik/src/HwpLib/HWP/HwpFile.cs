using System;
using OpenMcdf;
using System.IO;

namespace HwpLib.HWP
{
	/// <summary>
	/// HWP 파일(OLE Structured Storage)에서 한글 파일의 내용을 읽어낸다.
	/// </summary>
	internal class HwpFile
	{
		/// <summary>
		/// 한글 파일을 구성하는 스트림 이름들
		/// </summary>
		/// <description>한글 스트림 이름</description>
		private const string HWPSTREAM_FILEHEADER    = "FileHeader";
		private const string HWPSTREAM_DOCINFO       = "DocInfo";
		private const string HWPSTREAM_BINDATA       = "BIN";
		private const string HWPSTORAGE_BODYTEXT     = "BodyText";
		private const string HWPSTORAGE_BINDATA      = "BinData";
		
		protected CompoundFile m_refSource;
		protected HwpFileHeader m_refFileHeader;
		protected HwpDocInfo m_refDocInfo;
		protected HwpBodyText m_refBodyText;
		
		protected bool m_isTemporaryFile;
		protected string m_szTempFilename;
		
		#region 읽기 전용 프로퍼티
		public HwpFileHeader Header
		{
			get { return m_refFileHeader; }
		}
		
		public HwpDocInfo DocInfo
		{
			get { return m_refDocInfo; }
		}
		
		public HwpBodyText BodyText
		{
			get { return m_refBodyText; }
		}
		#endregion
		
		#region 바이너리 데이터를 직접 얻어내기 위한 메소드들
		/// <summary>
		/// HWP BinData 저장소에서 바이너리 데이터를 얻어낸다.
		/// </summary>
		/// <param name="_index">파일 고유 식별자</param>
		/// <param name="_szExt">파일 확장자</param>
		public byte[] GetBinaryData(int _index, string _szExt)
		{
			try
			{
				CFStorage binStorage = m_refSource.RootStorage.GetStorage(HWPSTORAGE_BINDATA);
				string szItemName = HWPSTREAM_BINDATA + _index.ToString("X4") + "." + _szExt;
				
				CFStream binStream = binStorage.GetStream(szItemName /* 예: "BIN0001.jpg" */);
				return GetStreamData(binStream, m_refFileHeader.IsCompressed);
			}
			catch (Exception)
			{
				return null;
			}
		}
		#endregion
		
		public void Close()
		{
			m_refSource.Close();
			
			if (m_isTemporaryFile)
				File.Delete(m_szTempFilename);
		}
		
		/// <summary>
		/// 한글 파일 Stream으로부터 데이터를 얻어낸다. 압축되어 있지 않으면 그대로 반환하며, 압축되어 있으면 압축 푼 데이터를 반환한다.
		/// </summary>
		/// <param name="_stream">한글 스트림</param>
		/// <returns>실제 데이터</returns>
		public static byte[] GetStreamData(CFStream _stream, bool _isCompressed)
		{
			if (!_isCompressed)
				return _stream.GetData();
			
			try
			{
				MemoryStream destination = new MemoryStream();
				ZUncompressStream uncompressed = new ZUncompressStream(destination, -15);
				MemoryStream source = new MemoryStream(_stream.GetData());
				
				byte[] tmp = new byte[2048];
				int readSize;
				while((readSize = source.Read(tmp, 0, 2048)) > 0)
				{
					uncompressed.Write(tmp, 0, readSize);
				}
				uncompressed.Finish();
				
				return destination.ToArray();
			}
			catch (Exception)
			{
				throw new HLException("한글 파일이 손상되어 파일을 읽을 수 없습니다.");
			}
		}
		
		/// <summary>
		/// 생성자. 한글 파일을 열어 파싱한다.
		/// </summary>
		/// <param name="_stream">파일 스트림</param>
		public HwpFile(Stream _stream)
		{
			m_refSource = new CompoundFile(_stream);
			
			CFStream fhStream = m_refSource.RootStorage.GetStream(HWPSTREAM_FILEHEADER);
			//fileheader: 256 bytes
			m_refFileHeader = new HwpFileHeader(fhStream.GetData());
			if (!m_refFileHeader.IsCompatible)
				throw new HLNotSupportedVersionException();
			
			CFStream diStream = m_refSource.RootStorage.GetStream(HWPSTREAM_DOCINFO);
			m_refDocInfo = new HwpDocInfo( GetStreamData(diStream, m_refFileHeader.IsCompressed) );
			
			CFStorage btStorage = m_refSource.RootStorage.GetStorage( HWPSTORAGE_BODYTEXT );
			m_refBodyText = new HwpBodyText(btStorage, m_refFileHeader.IsCompressed);
		}
		
		/// <summary>
		/// 생성자. 한글 파일을 경로로부터 파싱한다.
		/// </summary>
		/// <param name="_szFilename">파일 경로명</param>
		public HwpFile(string _szFilename)
		{
			m_isTemporaryFile = false;
			m_szTempFilename = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\hwplib" + Guid.NewGuid().ToString("N") + ".tmp";
			
			try
			{
				m_refSource = new CompoundFile(_szFilename);
			}
			catch (IOException)
			{
				//사용 중 수정이 허용되지 않는 문서이거나 인터넷에서 다운로드한 파일일 경우에 예외가 발생한다.
				File.Copy(_szFilename, m_szTempFilename, true);
				m_refSource = new CompoundFile(m_szTempFilename);
				m_isTemporaryFile = true;
			}
			
			try
			{
				CFStream fhStream = m_refSource.RootStorage.GetStream(HWPSTREAM_FILEHEADER);
				//fileheader: 256 bytes
				m_refFileHeader = new HwpFileHeader(fhStream.GetData());
				if (!m_refFileHeader.IsCompatible)
					throw new HLNotSupportedVersionException();
				
				CFStream diStream = m_refSource.RootStorage.GetStream(HWPSTREAM_DOCINFO);
				m_refDocInfo = new HwpDocInfo( GetStreamData(diStream, m_refFileHeader.IsCompressed) );
				
				CFStorage btStorage = m_refSource.RootStorage.GetStorage( HWPSTORAGE_BODYTEXT );
				m_refBodyText = new HwpBodyText(btStorage, m_refFileHeader.IsCompressed);
			}
			catch
			{
				Close();
				throw;
			}
		}
	}
}
