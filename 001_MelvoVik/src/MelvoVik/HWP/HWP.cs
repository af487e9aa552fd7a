using System;
using System.Linq;
using System.Reflection;
using System.Text;

using Newtonsoft.Json;

using MelvoVik.OfficeInterop;
using MelvoVik.CheckModel;
using MelvoVik.HWP;
using MelvoVik.HWP.Action;

namespace MelvoVik.HWP
{
    // HWP 검정 클래스
    public class HWP : IActionDelegate, ICheckMachine
    {
        #region Constant variables
        
        // 검정 엔진의 프로그램 이름
        public const string PROGRAM = "HWP5.0";

        #endregion

        #region Properties

        // 정답 문서
        public Document Source
        {
            get;
            private set;
        }

        // 응시자 문서
        public Document Target
        {
            get;
            private set;
        }
        
        #endregion

        #region Static methods

        // 액션을 읽어 IHWPAction 을 리턴한다.
        private static IHWPAction GetAction(string _action)
        {
            try {
                // The action name becomes a type name in the MelvoVik.HWP.Action namespace, e.g.
                // "StyleAction". Any failure, including an unknown name, gives null.
                IHWPAction action = Activator.CreateInstance(Type.GetType("MelvoVik.HWP.Action." + _action)) as IHWPAction;
                return action;
            }
            catch {
                return null;
            }
        }

        #endregion

        #region Public methods

        // 생성자
        public HWP()
        {
        }
        
        // 문서를 파일로 읽는다.
        public Document Open(string _filename)
        {
            return new Document(_filename);
        }

        #region IActionDelegate mthods

        // 액션 인자를 처리함.
        private void ProcessParameter(CheckModel.CheckModel.Parameter _param)
        {
            // 2010로 열린 파일 검정 여부 체크
            if (_param.ContainsKey("HWP2010Only")) {
                try {
                    // A missing key or a non-bool value leaves the flag false. The flag is static,
                    // so it holds for every later check in the process.
                    bool hwp2010Only = (bool)_param["HWP2010Only"];
                    CommonAction.IsHWP2010only = hwp2010Only;
                }
                catch {
                    CommonAction.IsHWP2010only = false;
                }
            }
            else {
                CommonAction.IsHWP2010only = false;
            }
        }
        
        // 1단계(데이터 수집) 시작.
        public void OnBeginOnePass(CheckModel.CheckModel.Parameter _param)
        {
            if (_param == null)
                throw new ArgumentNullException("_param");

            // 문제지 인자 처리
            ProcessParameter(_param);

            // 이벤트 발생
            if (GatheringStarted != null)
                GatheringStarted(this, new EventArgs());
        }

        // 1단계(데이터 수집) 완료.
        public void OnEndOnePass(CheckModel.DataFile _data)
        {
            // 이벤트 발생
            if (GatheringCompleted != null)
                GatheringCompleted(this, new DataEventArgs(_data));
        }
        
        // 2단계(답안 검정) 시작.
        public void OnBeginTwoPass(CheckModel.CheckModel.Parameter _param)
        {
            // 인자가 누기 값이면 예외 발생
            if (_param == null)
                throw new ArgumentNullException("_param");
            // Source(정답) 이라는 인자가 없으면 예외 발생
            string source = _param.GetProperty("Source") as string;
            // Both files are opened here, before any node check runs. A load failure throws out of
            // this method.
            if ( source == null )
                throw new ArgumentException("인자에 정답 파일을 나타내는 'Source' 속성이 없습니다.");
            // 파일 오픈
            Source = Open(source);
            // Target(응시자답안) 이라는 인자가 없으면 예외 발생
            string target = _param.GetProperty("Target") as string;
            if ( target == null )
                throw new ArgumentException("인자에 정답 파일을 나타내는 'Target' 속성이 없습니다.");
            // 파일 오픈
            Target = Open(target);

            // 이벤트 발생
            if (CheckStarted != null)
                CheckStarted(this, new EventArgs());
        }
        
        // 2단계(답안 검정) 완료.
        public void OnEndTwoPass(CheckModel.ResultFile _result)
        {
            // 이벤트 발생
            if (CheckCompleted != null)
                CheckCompleted(this, new ResultEventArgs(_result));
        }

        /// <summary>
        /// Errors from the host are ignored.
        /// </summary>
        public void OnError(string _json_error)
        {
            // 지원 안함
        }

        // 차점 검정 시작
        public void OnBeginNode(CheckModel.CheckNode _node, float _progress)
        {
            // 이벤트 발생
            if (CheckNodeStarted != null)
                CheckNodeStarted(this, new CheckEventArgs(_node, _progress));
        }
        
        // 데이터 수집 완료
        public void OnEndNode(CheckModel.DataNode _data)
        {
            // 이벤트 발생
            if (CheckNodeCompleted != null)
                CheckNodeCompleted(this, new EventArgs());
        }
        
        // 차점 검정 완료
        public void OnEndNode(CheckModel.ResultNode _result)
        {
            // 이벤트 발생
            if (CheckNodeCompleted != null)
                CheckNodeCompleted(this, new EventArgs());
        }

        // 엑션 실행
        public bool Get(string _action, string _json_in_param, string _json_in_data, out string _json_out_data)
        {
            // Get and Run do nothing and always report success; only Check does real work.
            _json_out_data = null;
            return true;
        }

        // 엑션 실행
        public bool Run(string _action, string _json_in_params, string _json_in_data, out string _json_out_result)
        {
            _json_out_result = null;
            return true;
        }
        
        // 차점 검정
        public bool Check(string _action, string _json_in_params, string _json_in_data, string _json_in_answer, out string _json_out_result)
        {
            _json_out_result = null;
            try {
                // An unknown action name is thrown as InvalidArgumentException and is not caught
                // by the two handlers below.
                IHWPAction action = GetAction(_action);
                if (action == null)
                    throw new InvalidArgumentException("action", _action);
                return action.Check(Source, Target, _json_in_params, _json_in_data, _json_in_answer, out _json_out_result);
            }
            catch (CheckInvalidException exception) {
                // Grading failures are serialized into the output JSON and reported as false,
                // instead of propagating.
                _json_out_result = JsonConvert.SerializeObject(exception.Get);
            }
            catch (CheckErrorException exception) {
                _json_out_result = JsonConvert.SerializeObject(exception.Get);
            }
            return false;
        }

        #endregion

        #region Event handlers

        // 데이터 획득 시작
        public event EventHandler GatheringStarted;
        
        // 데이터 획득 완료
        public event EventHandler<DataEventArgs> GatheringCompleted;

        // 채점 시작
        public event EventHandler CheckStarted;

        // 체점 완료
        public event EventHandler<ResultEventArgs> CheckCompleted;
        
        // 개별 노드 채점 시작
        public event EventHandler<CheckEventArgs> CheckNodeStarted;

        // 개별 노드 채점 완료
        public event EventHandler CheckNodeCompleted;

        #endregion

        #region ICheckMachine members

        // IActionDelegate 인스턴스를 얻음.
        public IActionDelegate GetCheckMachine()
        {
            return this;
        }

        // 검정 기능 정지
        public void Destroy()
        {
            // Only drops references; documents were already closed when they were loaded.
            Source = null;
            Target = null;
        }

        #endregion

        /// <summary>
        /// The text of each page is joined without separators, with one line break per page.
        /// </summary>
        public string GetSummary(string _filename)
        {
            StringBuilder builder = new StringBuilder();
            Document target = new Document(_filename);
            foreach ( var p in target.Pages ) {
                foreach ( var s in p.Paragraphs )
                    builder.Append(s.Text);
                builder.AppendLine();
            }
            return builder.ToString();
        }

        // 점수를 리턴한다.
        public Int32 CalculateScore(ResultNode _node)
        {
            // Each result string is a JSON CheckList whose children become nodes under _node; its
            // own root is not added. Score is read after all results are merged.
            foreach ( string json in _node.Results ) {
                // JSON 문자열로부터 CheckList 객체를 얻는다.
                CheckList check_list = CheckList.FromJSON(json);
                // CheckList 로 부터 결과 객체를 만든다.
                foreach ( CheckList cl in check_list.Children )
                    _node.AddNode(cl.CreateNode());
            }

            return _node.Score;
        }
        
        // 버전을 리턴한다.
        public String Version
        {
            get { return "5.0.3.4"; }
        }

        #endregion
    }
}
