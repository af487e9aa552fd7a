// Stand-in: the exceptions of MelvoVik.OfficeInterop (InvalidFileFormatException,
// TooLowVersionException, InvalidIndexException) that the documents of MelvoVik.HWP throw. The library
// that held them can't be had; written from those throws.
using System;

namespace MelvoVik.OfficeInterop
{
    /// <summary>The file is not a document of the expected format.</summary>
    public class InvalidFileFormatException : FormatException
    {
        public InvalidFileFormatException() : base("문서 파일의 형식이 올바르지 않습니다.")
        {
        }
    }

    /// <summary>The document's format version is older than the reader needs.</summary>
    public class TooLowVersionException : Exception
    {
        public TooLowVersionException(object document, Version fileVersion, Version requiredVersion)
            : base(string.Format("문서의 버전({0})이 필요한 버전({1})보다 낮습니다.", fileVersion, requiredVersion))
        {
        }
    }

    /// <summary>No entry of the document's tables has the index.</summary>
    public class InvalidIndexException : Exception
    {
        public InvalidIndexException(string index) : base(string.Format("{0}번 항목이 없습니다.", index))
        {
        }
    }
}
