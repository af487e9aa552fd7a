using System;
using System.IO;

using MelvoVik.HWP;
using OpenMcdf;

namespace MelvoVik.HWP
{
    //////////////////////////////////////////////////////////////////////////
    /// HWP 파일 Reader
    /// 
    internal class HwpFile
    {
        /// <summary>
        /// 정보 스트림 항목 이름 "FileHeader"
        /// </summary>
        private const string HWPSTREAM_FILEHEADER = "FileHeader";

        /// <summary>
        /// 정보 스트림 항목 이름 "Docinfo"
        /// </summary>
        private const string HWPSTREAM_DOCINFO = "DocInfo";

        /// <summary>
        /// 정보 스트림 항목 이름 "Bindata"
        /// </summary>
        private const string HWPSTREAM_BINDATA = "BIN";

        /// <summary>
        /// 스토리지 이름 "BodyText"
        /// </summary>
        private const string HWPSTORAGE_BODYTEXT = "BodyText";

        /// <summary>
        /// 스토리지 이름 "BinData"
        /// </summary>
        private const string HWPSTORAGE_BINDATA = "BinData";

        /// <summary>
        /// 원본 파일
        /// </summary>
        protected CompoundFile m_refSource;

        /// <summary>
        /// 임시 파일 여부
        /// </summary>
        protected bool m_isTemporaryFile;

        /// <summary>
        /// 임시 파일 경로
        /// </summary>
        protected string m_szTempFilename;

        /// <summary>
        /// 파일 헤더
        /// </summary>
        public HwpFileHeader Header { get; private set; }
        /// <summary>
        /// 파일 정보
        /// </summary>
        public HwpDocInfo DocInfo { get; private set; }
        /// <summary>
        /// 본문 정보
        /// </summary>
        public HwpBodyText BodyText { get; private set; }

        /// <summary>
        /// 지정된 바이너리 데이터를 반환한다.
        /// </summary>
        /// <param name="_index">BinData 인덱스</param>
        /// <param name="_szExt">파일 확장자 문자열</param>
        /// <returns>BinData 아닌 경우 null</returns>
        public byte[] GetBinaryData(int _index, string _szExt)
        {
            try
            {
                CFStorage stgBindata = m_refSource.RootStorage.GetStorage(HWPSTORAGE_BINDATA);
                // Binary stream names are built as BIN plus the index padded to four digits, a dot
                // and the extension; for example index 3 with extension png gives BIN0003.png.
                string bindataEntry = HWPSTREAM_BINDATA + _index.ToString("D04") + "." + _szExt;
                CFStream stream = stgBindata.GetStream(bindataEntry);
                return GetStreamData(stream, Header.IsCompressed);
            }
            catch (Exception)
            {
                // Any failure, such as a missing storage or stream, is reported as null instead of
                // an exception.
                return null;
            }
        }

        /// <summary>
        /// 파일을 닫는다.
        /// </summary>
        public void Close()
        {
            m_refSource.Close();

            // The temporary copy is removed only after the compound file is closed, because the
            // open file still holds it.
            if (m_isTemporaryFile)
                File.Delete(m_szTempFilename);
        }


        /// <summary>
        /// OpenMcdf.CFStream으로부터 (필요하면 압축을 풀어) 스트림 데이터를 반환한다.
        /// </summary>
        /// <param name="_stream">OpenMcdf.CFStream 인스턴스</param>
        /// <param name="_isCompressed">압축 여부</param>
        /// <returns>스트림 데이터</returns>
        public static byte[] GetStreamData(CFStream _stream, bool _isCompressed)
        {
            // Uncompressed streams are returned as stored.
            if (!_isCompressed)
            {
                return _stream.GetData();
            }
            else
            {
                try
                {
                    // 스트림 정의
                    MemoryStream outStream = new MemoryStream();
                    // A negative window size selects raw deflate data without a zlib header, as
                    // these streams carry none.
                    ZUncompressStream uncompressStream = new ZUncompressStream(outStream, -15);
                    // 스트림을 읽으면서 복원하여 버퍼에 쓰기
                    MemoryStream streamBuff = new MemoryStream(_stream.GetData());
                    byte[] streamArray = new byte[2048];
                    int size;
                    // Feeds the compressed bytes through in 2048-byte chunks; the chunk size only
                    // affects speed.
                    while ((size = streamBuff.Read(streamArray, 0, 2048)) > 0)
                    {
                        uncompressStream.Write(streamArray, 0, size);
                    }
                    // 압축 완료 & 복원된 스트림 정보
                    uncompressStream.Finish();
                    return outStream.ToArray();
                }
                catch (Exception)
                {
                    // Any inflate error is reported as a damaged-file HWPException, and the
                    // original exception is dropped.
                    throw new HWPException("한글 파일이 손상되어 파일을 읽을 수 없습니다.");
                }
            }
        }

        /// <summary>
        /// HWP를 읽어들일 스트림
        /// </summary>
        /// <param name="_stream">전체정보가 포함된 스트림</param>
        public HwpFile(Stream _stream)
        {
            m_refSource = new CompoundFile(_stream);

            // FileHeader
            CFStream fileheader = m_refSource.RootStorage.GetStream(HWPSTREAM_FILEHEADER);
            Header = new HwpFileHeader(fileheader.GetData());
            // Version compatibility is checked before any other stream is read, so unsupported
            // files fail with HWPUnavailableVersionException.
            if (!Header.IsCompatible)
                throw new HWPUnavailableVersionException(new System.Version(Header.Version));

            // DocInfo
            CFStream docInfo = m_refSource.RootStorage.GetStream(HWPSTREAM_DOCINFO);
            DocInfo = new HwpDocInfo(GetStreamData(docInfo, Header.IsCompressed));

            // Body Text
            CFStorage bodyText = m_refSource.RootStorage.GetStorage(HWPSTORAGE_BODYTEXT);
            BodyText = new HwpBodyText(bodyText, Header.IsCompressed);
        }

        /// <summary>
        /// HWP를 읽어들일 파일 명으로부터 인스턴스 생성
        /// </summary>
        /// <param name="_szFilename">전체정보가 포함된 파일 명</param>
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
                // 파일을 열 수 없으면 임시 파일로 복사하여 연다.
                File.Copy(_szFilename, m_szTempFilename, true);
                m_refSource = new CompoundFile(m_szTempFilename);
                m_isTemporaryFile = true;
            }

            try
            {
                // FileHeader
                CFStream fileheader = m_refSource.RootStorage.GetStream(HWPSTREAM_FILEHEADER);
                Header = new HwpFileHeader(fileheader.GetData());
                if (!Header.IsCompatible)
                    throw new HWPUnavailableVersionException(new System.Version(Header.Version));

                // DocInfo
                CFStream docInfo = m_refSource.RootStorage.GetStream(HWPSTREAM_DOCINFO);
                DocInfo = new HwpDocInfo(GetStreamData(docInfo, Header.IsCompressed));

                // Body Text
                CFStorage bodyText = m_refSource.RootStorage.GetStorage(HWPSTORAGE_BODYTEXT);
                BodyText = new HwpBodyText(bodyText, Header.IsCompressed);
            }
            catch
            {
                Close();
                throw;
            }
        }
    }
}
