/*
 * Defines the library's exception types, all deriving from HLException and each passing a fixed
 * Korean message to its base constructor. HLInvalidStorageException, HLInvalidTagException,
 * HLRecordAlreadyHasException and one HLInvalidIndexException constructor build that message from
 * their arguments. HLContainerFullException also carries an HLParaInfo whose four Can* flags it
 * clears. HLColumnFullException reuses both of its constructors unchanged.
 */
using System;
using HwpLib.HWP;

namespace HwpLib
{
	public class HLException : System.Exception
	{
		public HLException() { }
		public HLException(string message) : base(message) { }
	}

	public class HLInvalidFileException : HLException
	{
		public HLInvalidFileException() : base("한글 파일이 아닙니다.") { }
	}

	public class HLNotSupportedVersionException : HLException
	{
		public HLNotSupportedVersionException() : base("지원하지 않는 버전의 한글 파일입니다.") { }
	}

	public class HLInvalidStorageException : HLException
	{
		public HLInvalidStorageException(string _src, string _dest) : base("개체(" + _src + ") 이름이 스토리지(" + _dest + ") 이름과 일치하지 않습니다.") { }
	}

	public class HLInvalidTagException : HLException
	{
		/// <summary>
		/// The message names the record's actual tag first and the expected tag _src second.
		/// </summary>
		public HLInvalidTagException(TagID _src, TagID _record) : base("개체(" + _record.ToString() + ") 태그가 " + _src.ToString() + " 이 아닙니다.") { }
	}

	public class HLRecordAlreadyHasException : HLException
	{
		public HLRecordAlreadyHasException(string _record) : base("이미 자식 목록에 포함된 레코드입니다.\r\n레코드 정보: " + _record) { }
	}

	public class HLInvalidIndexException : HLException
	{
		public HLInvalidIndexException() : base("참조하려는 인덱스가 범위를 벗어났습니다.") { }
		/// <summary>
		/// Same message as the parameterless constructor, with the out-of-range index appended.
		/// </summary>
		public HLInvalidIndexException(uint _index) : base("참조하려는 인덱스가 범위를 벗어났습니다. 값: " + _index) { }
	}

	public class HLInvalidOperationException : HLException
	{
		public HLInvalidOperationException(string _szMsg) : base(_szMsg) { }
	}

	public class HLContainerFullException : HLException
	{
		/// <summary>
		/// Wraps the paragraph and range in a new HLParaInfo and clears CanNewSection,
		/// CanNextColumn, CanNewColumn and CanNewPage before exposing it as ParaInfo.
		/// </summary>
		public HLContainerFullException(HLParagraph _para, Range _range) : base("새 컨테이너가 필요합니다.")
		{
			HLParaInfo refPara = new HLParaInfo(_para, _range);
			refPara.CanNewSection = false;
			refPara.CanNextColumn = false;
			refPara.CanNewColumn = false;
			refPara.CanNewPage = false;

			ParaInfo = refPara;
		}

		/// <summary>
		/// Clears the same four flags on the given HLParaInfo before storing it, matching the other
		/// constructor.
		/// </summary>
		public HLContainerFullException(HLParaInfo _info) : base("새 컨테이너가 필요합니다.")
		{
			_info.CanNewSection = false;
			_info.CanNextColumn = false;
			_info.CanNewColumn = false;
			_info.CanNewPage = false;

			ParaInfo = _info;
		}

		/// <summary>
		/// Assigned only by the constructors, so a handler sees the info with every Can* flag
		/// already false.
		/// </summary>
		public HLParaInfo ParaInfo { get; private set; }
	}

	/// <summary>
	/// Adds nothing but its own type, so a caller can catch a full column apart from other
	/// HLContainerFullException cases.
	/// </summary>
	public class HLColumnFullException : HLContainerFullException
	{
		public HLColumnFullException(HLParagraph _para, Range _range) : base(_para, _range) {}

		public HLColumnFullException(HLParaInfo _info) : base(_info) { }
	}

	public class HLNewPageException : HLException
	{
		public HLNewPageException(): base("새 쪽을 생성해야 합니다.") { }
	}

	public class HLNewSectionException : HLException
	{
		public HLNewSectionException() : base("새 구역을 생성해야 합니다.") { }
	}
}
