using System;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
    /// <summary>
    /// HWP 정보를 읽는 도중에 발생하는 오류
    /// </summary>
    public class HWPException : Exception
    {
        /// <summary>
        /// 인스턴스 생성
        /// </summary>
        public HWPException()
        {
        }

        /// <summary>
        /// 오류 설명 메시지를 이용하여 인스턴스 생성
        /// </summary>
        public HWPException(string message)
            : base(message)
        {
        }
    };

    /// <summary>
    /// 지원하지 않는 버전의 HWP 파일
    /// </summary>
    public class HWPUnavailableVersionException : HWPException
    {
        /// <summary>
        /// HWP 파일 버전으로부터 인스턴스 생성
        /// </summary>
        /// <param name="_file">HWP 파일 버전</param>
        public HWPUnavailableVersionException(Version _file)
            : base("호환되지 않는 버전입니다.")
        {
            // Keeps the version read from the file so callers can report which version was
            // refused.
            this.FileVersion = _file;
        }

        /// <summary>
        /// HWP 파일 버전
        /// </summary>
        public Version FileVersion
        {
            get;
            private set;
        }
    };


    /// <summary>
    /// 잘못된 스토리지 이름
    /// </summary>
    public class HWPInvalidStorageException : HWPException
    {
        /// <summary>
        /// 대상 스토리지 이름과 스토리지 이름으로부터 인스턴스 생성
        /// </summary>
        /// <param name="_src">대상 스토리지 이름</param>
        /// <param name="_dest">스토리지 이름</param>
        public HWPInvalidStorageException(string _src, string _dest)
            : base("개체(" + _src + ") 이름이 스토리지(" + _dest + ") 이름과 일치하지 않습니다.")
        {
        }
    };

    /// <summary>
    /// 잘못된 태그 이름
    /// </summary>
    public class HWPInvalidTagException : HWPException
    {
        /// <summary>
        /// 원하는 태그 이름과 레코드 태그 이름으로 부터 인스턴스 생성
        /// </summary>
        /// <param name="_src">원하는 태그 이름</param>
        /// <param name="_record">잘못된 레코드 태그 이름</param>
        public HWPInvalidTagException(TagID _src, TagID _record)
            : base("개체(" + _record + ") 태그가 " + _src + " 이 아닙니다.")
        {
        }
    };

    /// <summary>
    /// 레코드 정보 읽기 중 오류
    /// </summary>
    public class HWPRecordAlreadyHasException : HWPException
    {
        /// <summary>
        /// 레코드 정보로부터 인스턴스 생성
        /// </summary>
        /// <param name="_record">레코드 정보</param>
        public HWPRecordAlreadyHasException(string _record)
            : base("이미 자식 목록에 포함된 레코드입니다.\r\n레코드 정보: " + _record)
        {
        }
    };

    /// <summary>
    /// 부적절한 연산
    /// </summary>
    public class HWPInvalidOperationException : HWPException
    {
        /// <summary>
        /// 오류 설명 메시지로부터 인스턴스 생성
        /// </summary>
        /// <param name="_szMsg">오류 설명 메시지</param>
        public HWPInvalidOperationException(string _szMsg)
            : base(_szMsg)
        {
        }
    };

    /// <summary>
    /// 새 쪽이 생성되어야 함
    /// </summary>
    public class HWPNewPageException : HWPException
    {
        /// <summary>
        /// 인스턴스 생성
        /// </summary>
        public HWPNewPageException()
            : base("새 쪽을 생성해야 합니다.")
        {
        }
    };

    /// <summary>
    /// 새 구역이 생성되어야 함
    /// </summary>
    public class HWPNewSectionException : HWPException
    {
        /// <summary>
        /// 인스턴스 생성
        /// </summary>
        public HWPNewSectionException()
            : base("새 구역을 생성해야 합니다.")
        {
        }
    };
};
