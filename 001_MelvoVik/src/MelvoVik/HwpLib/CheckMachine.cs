using Newtonsoft.Json;
using MelvoVik.CM2;
using MelvoVik.CM2.CheckModel;

namespace MelvoVik.HwpLib
{
    public class CheckMachine : IActionDelegate, ICheckMachine
    {
		public const string PROGRAM = "HWP5.0";

		/// <summary>
		/// 버전번호를 나타낸다.
		/// 
		/// 2015.02.04	5.0.3.4
		///				> 항목 중 일부가 검색되지 않으면, 오류를 발생시키던 기존의 형태로
		///				  되돌림. 검색 오류로 자동 평가 프로그램이 동작하면 그 결과값을
		///				  신뢰할 수가 없기 때문.
		///
		/// 2014.12.03	5.0.3.3
		///				> 개체 속성을 이전의 버전의 형태로 복구함.
		///				> 문단 확인 시 스타일 이름을 포함하도록 수정함.
		///	
		/// 2015.01.28	5.0.3.2
		///				> Table 방식의 자동 평가 항목 중, 일부의 항목이 검색되지 않을
		///				  때, 예외 처리하여 오답 안내 방식으로 결과를 남김.
		///				
		/// 2015.01.28	5.0.3.1
		///				> 파일 열기 방식에 MemoryStream을 사용하면 발생하는
		///				  메모리 효율성 문제를 해결하기 위해 파일 경로만 가지고
		///				  CompoundFile을 여는 방식으로 수정
		///				> 메모리 효율을 개선함.
		///				
		/// </summary>
		public string Version
		{
			get
			{
				return "5.0.3.4";
			}
		}

		public Document Source
        {
            get;
            private set;
        }

        public Document Target
        {
            get;
            private set;
        }

        #region 생성자
        public CheckMachine()
        {
        }
		#endregion

		#region 액션을 얻는다. - GetAction(string _action)
		private static Action.IHWPAction GetAction(string _action)
		{
			try
			{
				Action.IHWPAction action = System.Activator.CreateInstance(System.Type.GetType("MelvoVik.HwpLib.Action." + _action)) as Action.IHWPAction;
				return action;
			}
			catch
			{
				return null;
			}
		}
		#endregion

		#region Document 얻기 - Open(string _filepath)
		/// <summary>
		/// 파일을 Document 열어준다.
		/// </summary>
		public Document Open(string filepath) => Document.Open(filepath);
		#endregion

		#region IActionDelegate 인터페이스
		/// <summary>
		/// 테이블의 인자값을 점검하고, 적합하게 수정한다.
		/// </summary>
		/// <param name="_param"></param>
		private void ProcessParameter(Parameter _param)
        {
	
		}

		public IActionDelegate GetCheckMachine()
        {
            return this;
        }

        public void OnBeginOnePass(Parameter _param)
        {
			if (_param == null)
				throw new System.ArgumentNullException("_param");

			/// 테이블의 처리를 위해 점검하고, 적합하게 수정한다.
			ProcessParameter(_param);

			/// 이벤트를 발생시킨다.
			GatheringStarted?.Invoke(this, new System.EventArgs());
		}

        public void OnEndOnePass(DataFile _data)
        {
            GatheringCompleted?.Invoke(this, new DataEventArgs(_data));
        }

        public void OnBeginTwoPass(Parameter _param)
        {
            if (_param == null)
                throw new System.ArgumentNullException("_param");

            /// 원본 파일 읽기
            string szSource = _param.GetProperty("Source") as string;
            if (szSource == null) throw new System.ArgumentException("인자에 정답 파일을 나타내는 'Source' 속성이 없습니다.");
            this.Source = this.Open(szSource);

            /// 대상 파일 읽기
            string szTarget = _param.GetProperty("Target") as string;
            if (szTarget == null) throw new System.ArgumentException("인자에 정답 파일을 나타내는 'Target' 속성이 없습니다.");
            this.Target = this.Open(szTarget);

            /// 이벤트를 발생시킨다.
            CheckStarted?.Invoke(this, new System.EventArgs());
        }

        public void OnEndTwoPass(ResultFile _result)
        {
            CheckCompleted?.Invoke(this, new ResultEventArgs(_result));
        }

        public void OnError(string _json_error)
        {
        }

        public void OnBeginNode(CheckNode _node, float _progress)
        {
            CheckNodeStarted?.Invoke(this, new CheckEventArgs(_node, _progress));
        }

        public void OnEndNode(DataNode _data)
        {
            CheckNodeCompleted?.Invoke(this, new System.EventArgs());
        }

        public void OnEndNode(ResultNode _result)
        {
            CheckNodeCompleted?.Invoke(this, new System.EventArgs());
        }

        public event System.EventHandler GatheringStarted;

        public event System.EventHandler<DataEventArgs> GatheringCompleted;

        public event System.EventHandler CheckStarted;

        public event System.EventHandler<ResultEventArgs> CheckCompleted;

        public event System.EventHandler<CheckEventArgs> CheckNodeStarted;

        public event System.EventHandler CheckNodeCompleted;

        public bool Get(string _action, string _json_in_param, string _json_in_data, out string _json_out_data)
        {
            _json_out_data = null;
            return true;
        }

        public bool Run(string _action, string _json_in_params, string _json_in_data, out string _json_out_result)
        {
            _json_out_result = null;
            return true;
        }

        public bool Check(string _action, string _json_in_params, string _json_in_data, string _json_in_answer, out string _json_out_result)
        {
            _json_out_result = null;

            try
            {
                /// 액션을 얻는다.
                Action.IHWPAction action = GetAction(_action);
                if (action == null) throw new CheckErrorException(_action + " 항목을 찾지 못해 채점을 수행하지 못했습니다.");

                /// 채점을 수행한다.
                return action.Check(this.Source, this.Target, _json_in_params, _json_in_data, _json_in_answer, out _json_out_result);
            }
            catch (CheckInvalidException e)
            {
                _json_out_result = JsonConvert.SerializeObject(e.Get);
                return false;
            }
            catch (CheckErrorException e)
            {
                _json_out_result = JsonConvert.SerializeObject(e.Get);
                return false;
            }
        }

        public int CalculateScore(ResultNode _node)
        {
			/// 예전 방식 호환
			/// 
			/// '항목' 결과값을 완료된 결과로 옮겨준다.
			foreach (var result in _node.Results)
			{
				CheckList list = CheckList.FromJSON(result);

				foreach (var item in list.Children)
					_node.AddNode(item.CreateNode());
			}

			/// 채점 결과를 베이스로 점수를 계산한다.
			return _node.Score;
        }
        #endregion

        #region 정리(Destory) 기능 - Destroy()
        /// <summary>
        /// 모두 정리(정답파일, 제출파일)
        /// </summary>
        public void Destroy()
		{
			Source?.Dispose();
			Target?.Dispose();
			Source = null;
			Target = null;
		}
		#endregion

		#region 제출파일(_filename)로부터 Summary 정보를 얻는다. - GetSummary(string _filename)
		/// <summary>
		/// 해당 문서로부터 필요한 정보를 얻는다.
		/// </summary>
		public string GetSummary(string _filename)
		{
			using (Document doc = Document.Open(_filename))
			{
				return doc.Text;
			}
		}
		#endregion
	}
}
