namespace HwpLib {
    /// <summary>
    /// 채점 결과 데이터 관리용 클래스의 트리 구조를 이차원 배열로 변환하기 위함
    /// </summary>
    public class Result {
        
        /// <summary>
        /// 항목
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// 이름
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 위치
        /// </summary>
        public string Position { get; set; }

        /// <summary>
        /// 원본 텍스트
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// 답안 텍스트
        /// </summary>
        public string Dest { get; set; }

        /// <summary>
        /// 내용 설명
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 점수
        /// </summary>
        public int Score { get; set; }

        /// <summary>
        /// 점수 텍스트
        /// </summary>
        public string ScoreText {
            // A zero score shows as an empty cell rather than "0", so unscored rows stay blank in
            // tables. Negative scores still print.
            get {
                return Score == 0 ? string.Empty : Score.ToString();
            }
        }

        /// <summary>
        /// These four index and count values are set only by the longer constructor. Rows built
        /// with the shorter one leave all four at zero.
        /// </summary>
        public int DestIndex { get; set; }

        public int DestCount { get; set; }

        public int SourceIndex { get; set; }

        public int SourceCount { get; set; }

        /// <summary>
        /// 새 결과 데이터를 생성합니다.
        /// </summary>
        /// <param name="_cat">항목</param>
        /// <param name="_name">이름</param>
        /// <param name="_pos">위치</param>
        /// <param name="_src">원본 텍스트</param>
        /// <param name="_dest">답안 텍스트</param>
        /// <param name="_desc">내용 설명</param>
        /// <param name="_score">점수</param>
        public Result(string _cat, string _name, string _pos, string _src, string _dest, string _desc, int _score) {
            // Values are stored exactly as given, with no null or range checks.
            Category = _cat;
            Name = _name;
            Position = _pos;
            Source = _src;
            Dest = _dest;
            Description = _desc;
            Score = _score;
        }

        /// <summary>
        /// 새 결과 데이터를 생성합니다.
        /// </summary>
        /// <param name="_cat">항목</param>
        /// <param name="_name">이름</param>
        /// <param name="_pos">위치</param>
        /// <param name="_src">원본 텍스트</param>
        /// <param name="_dest">답안 텍스트</param>
        /// <param name="_desc">내용 설명</param>
        /// <param name="_score">점수</param>
        /// <param name="_destIndex">DestIndex</param>
        /// <param name="_destCount">DestCount</param>
        /// <param name="_srcIndex">SrcIndex</param>
        /// <param name="_srcCount">SrcCount</param>
        public Result(string _cat, string _name, string _pos, string _src, string _dest, string _desc, int _score, int _destIndex, int _destCount, int _srcIndex, int _srcCount) : this(_cat, _name, _pos, _src, _dest, _desc, _score) {
            // The chained constructor assigns the seven shared values first, and only then are the
            // four index and count values set.
            DestIndex = _destIndex;
            DestCount = _destCount;
            SourceIndex = _srcIndex;
            SourceCount = _srcCount;
        }
    }
}
