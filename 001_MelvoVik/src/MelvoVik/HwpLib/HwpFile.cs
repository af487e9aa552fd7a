/*
 * Opens an HWP 5.x compound file and loads its parts in order: FileHeader first, because its
 * version decides acceptance and its compression flag decides how DocInfo and each BodyText
 * section are decoded. Embedded binary items are fetched on demand from the BinData storage. A
 * file that cannot be opened in place is copied to a temporary file, which Close deletes; Close
 * acts once and Dispose calls it.
 */
using System;
using System.IO;
using OpenMcdf;

using ComponentAce.Compression.Libs.zlib;

namespace MelvoVik.HwpLib
{					
	/// <summary>
	/// HWP 파일 정보(v5.0 이상)
	/// </summary>
	public class HwpFile : IDisposable
	{
		private const string HWPSTREAM_FILEHEADER = "FileHeader";
		private const string HWPSTREAM_DOCINFO = "DocInfo";
		private const string HWPSTREAM_BINDATA = "BIN";
		private const string HWPSTORAGE_BODYTEXT = "BodyText";
		private const string HWPSTORAGE_BINDATA = "BinData";

		protected CompoundFile m_refSource;
		protected bool m_isTemporaryFile;
		protected string m_szTempFilename;
		protected bool m_isClosed = false;

		public string FilePath
		{
			get;
			private set;
		}

		public HwpFileHeader Header
		{
			get;
			private set;
		}

		public HwpDocInfo DocInfo
		{
			get;
			private set;
		}

		public HwpBodyText BodyText
		{
			get;
			private set;
		}

		public bool Closed
		{
			get => m_isClosed;
		}

		/// <summary>
		/// 스트림으로부터 읽기 작업
		/// </summary>
		/// <param Name="_stream">Stream 유형</param>
		public HwpFile(Stream _stream)
		{
			FilePath = String.Empty;
			m_refSource = new CompoundFile(_stream);
			Read();
		}

		/// <summary>
		/// 파일 경로로부터 읽기 작업
		/// </summary>
		/// <param Name="_szFilename">파일 경로</param>
		public HwpFile(string _szFilename)
		{
			FilePath = _szFilename;
			try
			{
				// On IOException the compound file is opened from a temporary copy instead; if
				// that fails too, the copy is deleted and the error rethrown.
				m_refSource = new CompoundFile(_szFilename);
			}
			catch (IOException)
			{
				m_isTemporaryFile = true;
				m_szTempFilename = Path.GetTempFileName();
				try
				{
					File.Copy(_szFilename, m_szTempFilename, true);
					m_refSource = new CompoundFile(m_szTempFilename);
				}
				catch
				{
					File.Delete(m_szTempFilename);
					m_isTemporaryFile = false;
					throw;
				}
			}
			try
			{
				// A failed read closes the compound file and removes any temporary copy before the
				// exception propagates.
				Read();
			}
			catch
			{
				Close();
				throw;
			}
		}

		void Read()
		{
			CFStream streamHeader = m_refSource.RootStorage.GetStream(HWPSTREAM_FILEHEADER);
			Header = new HwpFileHeader(streamHeader.GetData());

			/// 버전이 호환성이 있지 않다면 예외 처리
			if (Header.IsCompatible == false)
			{
				// Only major version 5 or later passes IsCompatible.
				throw new HWPUnavailableVersionException(new System.Version(Header.Version));
			}

			/// DocInfo 처리
			CFStream streamDocInfo = m_refSource.RootStorage.GetStream(HWPSTREAM_DOCINFO);
			DocInfo = new HwpDocInfo(GetStreamData(streamDocInfo, Header.IsCompressed));

			/// BodyText 처리
			CFStorage storageBodyText = m_refSource.RootStorage.GetStorage(HWPSTORAGE_BODYTEXT);
			BodyText = HwpBodyText.CreateFrom(storageBodyText, Header.IsCompressed);
		}

		// 지원 추가
		public byte[] GetBinaryData(int index, string ext)
		{
			try
			{
				CFStorage storageBinData = m_refSource.RootStorage.GetStorage(HWPSTORAGE_BINDATA);
				// Stream names are BIN plus a four-digit number and the extension, e.g. index 3
				// with "png" gives BIN0003.png; any failure returns null.
				string strWantedStream = HWPSTREAM_BINDATA + index.ToString("D04") + "." + ext;
				CFStream wantedStream = storageBinData.GetStream(strWantedStream);
				return GetStreamData(wantedStream, Header.IsCompressed);
			}
			catch (Exception)
			{
				return null;
			}
		}

		// 지원 추가
		public byte[] GetBinaryData(int id, string ext, string compressed)
		{
			try
			{
				CFStorage storageBinData = m_refSource.RootStorage.GetStorage(HWPSTORAGE_BINDATA);
				string strWantedStream = HWPSTREAM_BINDATA + id.ToString("D04") + "." + ext;
				CFStream wantedStream = storageBinData.GetStream(strWantedStream);

				// The first mode follows the header flag, the second forces inflation and the
				// third reads raw bytes; any other mode string returns null.
				switch (compressed)
				{
					case "스토리지에 따라":
						return GetStreamData(wantedStream, Header.IsCompressed);
					case "압축":
						return GetStreamData(wantedStream, true);
					case "비압축":
						return GetStreamData(wantedStream, false);
				}

				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public void Close()
		{
			// Makes repeated calls harmless, as when Dispose follows Close.
			if (m_isClosed)
				return;

			m_refSource.Close();

			if (m_isTemporaryFile)
			{
				File.Delete(m_szTempFilename);
				m_isTemporaryFile = false;
			}

			m_isClosed = true;
		}

		#region IDisposable Members

		public void Dispose()
		{
			this.Close();
		}

		#endregion

		public static byte[] GetStreamData(CFStream stream, bool compressed)
		{
			if (compressed == false)
			{
				return stream.GetData();
			}
			else
			{
				try
				{
					using (MemoryStream ms = new MemoryStream())
					{
						// Window bits of -15 select raw deflate data without a zlib header;
						// compressed bytes are fed in 2048-byte chunks and the inflated output
						// collects in ms.
						using (ZUncompressStream zip = new ZUncompressStream(ms, -15))
						{									
							using (MemoryStream childStream = new MemoryStream(stream.GetData()))
							{
								byte[] buffer = new byte[2048];
								int nLength = 0;
								while ((nLength = childStream.Read(buffer, 0, 2048)) > 0)
								{
									zip.Write(buffer, 0, nLength);
								}

								// Finish drains output the inflater still holds before ms is read.
								zip.Finish();
								return ms.ToArray();
							}
						}
					}
				}
				catch (Exception)
				{
					// Any decompression failure is reported as a damaged-file HWPException.
					throw new HWPException("한글 파일이 손상되어 파일을 읽을 수 없습니다.");
				}
			}
		}
	}
}
