using System;

namespace HwpLib {
    /// <summary>
    /// 채점 예외 클래스입니다.
    /// </summary>
    public class ScoreException : Exception {

        /// <summary>
        /// 채점 중 오류가 발생한 이름
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 채점 중 오류가 발생한 파일 경로
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// 예외객체를 생성합니다.
        /// </summary>
        /// <param name="name">채점 중 오류가 발생한 이름</param>
        /// <param name="filepath">채점 중 오류가 발생한 파일 경로</param>
        /// <param name="innerException">오류 상세정보</param>
        public ScoreException(string name, string filepath, Exception innerException)
            : base(name + " 항목 채점 중 오류 발생", innerException) {
            // The message joins the item name with a fixed suffix. Name and FilePath keep the raw
            // values so handlers need not parse the message.
            Name = name;
            FilePath = filepath;
        }
    }
}
