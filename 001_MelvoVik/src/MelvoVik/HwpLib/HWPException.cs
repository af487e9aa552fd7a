/*
 * Defines the library's exception types, all derived from HWPException, so catching that base
 * handles any of them. Document.Open wraps most of them in FileLoadException but rethrows
 * HWPUnavailableVersionException unchanged.
 */
namespace MelvoVik.HwpLib
{
    public class HWPException : System.Exception
    {
        public HWPException()
        {
        }

        public HWPException(string message) : base(message)
        {
        }
    }

    public class HWPInvalidFileFormatException : HWPException
    {
        public HWPInvalidFileFormatException() : base("한글 파일이 아닙니다.")
        {
        }
    }

    public class HWPUnavailableVersionException : HWPException
    {
        /// <summary>
        /// Keeps the file's version so callers can report which version was rejected.
        /// </summary>
        public HWPUnavailableVersionException(System.Version _file) : base("호환되지 않는 버전입니다.")
        {
            this.FileVersion = _file;
        }

        public System.Version FileVersion { get; private set; }
    }

    public class HWPInvalidStorageException : HWPException
    {
        public HWPInvalidStorageException(string _src, string _dest) : base("개체(" + _src + ") 이름이 스토리지(" + _dest + ") 이름과 일치하지 않습니다.")
        {
        }
    }

    public class HWPInvalidTagException : HWPException
    {
        /// <summary>
        /// _src is the expected tag and _record is the tag found, and the message names the found
        /// tag first.
        /// </summary>
        public HWPInvalidTagException(TagID _src, TagID _record) : base("개체(" + _record.ToString() + ") 태그가 " + _src.ToString() + " 이 아닙니다.")
        {
        }
    }

    public class HWPRecordAlreadyHasException : HWPException
    {
        public HWPRecordAlreadyHasException(string _record) :
            base("이미 자식 목록에 포함된 레코드입니다.\r\n" +
                 "레코드 정보: " + _record)
        {
        }
    }

    public class HWPInvalidOperationException : HWPException
    {
        public HWPInvalidOperationException(string _szMsg) : base(_szMsg)
        {
        }
    }

    public class HWPNewPageException : HWPException
    {
        public HWPNewPageException() : base("새 쪽을 생성해야 합니다.")
        {
        }
    }
    public class HWPNewSectionException : HWPException
    {
        public HWPNewSectionException() : base("새 구역을 생성해야 합니다.")
        {
        }
    }
}
