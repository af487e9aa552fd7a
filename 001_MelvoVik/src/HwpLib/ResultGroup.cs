using System.Collections.Generic;

namespace HwpLib
{
    /// <summary>
    /// 문서 분석 결과를 분류별로 나누어 보여주기 위해 분류별로 모은 자료구조
    /// • 분류는 범죄 명수, 문서 분석 결과 등으로 다양해질 수 있기 때문에 Category와 Tag를 이용해 결과를 나눈다.
    /// </summary>
    public class ResultGroup
    {
        #region Properties
        /// <summary>
        /// ResultGroup을 나타내는 문자열. 예를 들어 CrimeCount 라면 범죄명수 파일을 이용하여 분석한 결과의 그룹을 나타낸다.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Category가 같은 ResultGroup끼리 서로 구분하기 위한 문자열
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// 그룹 전체의 점수. 포함된 결과들의 점수가 더해진다.
        /// </summary>
        public int Score { get; set; }

        /// <summary>
        /// 실제로 결과를 표현하는 Result 들을 포함하는 리스트
        /// </summary>
        public List<Result> Results
        {
            get { return m_lstResult; }
        }

        /// <summary>
        /// 리스트가 비어있는지를 나타냄.
        /// </summary>
        public bool IsEmpty { get { return Results.Count == 0; } }

        #endregion

        #region 멤버 변수
        List<Result> m_lstResult = new List<Result>();
        #endregion

        #region ction
        public ResultGroup(string _category, int _score, string _tag = "")
        {
            Category = _category;
            Score = _score;
            Tag = _tag;
        }

        public ResultGroup(Result _result)
        {
            Category = _result.Category;
            AddResult(_result);
        }
        #endregion

        /// <summary>
        /// 결과를 추가하고 그 점수를 그룹 점수에 더한다.
        /// </summary>
        /// <param name="_result"></param>
        public void AddResult(Result _result)
        {
            m_lstResult.Add(_result);
            Score += _result.Score;
        }
    }
}
