using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using HwpLib.Control;
using HwpLib.HWP;

namespace HwpLib
{
	/// <summary>
	/// @brief HWP 문서 저장 클래스
	/// </summary>
	public class HLDocument
	{
		/// <summary>
		/// @brief 생성자 (파일 스트림을 통하여 주어진 데이터로부터 로딩)
		/// </summary>
		/// <param name="_stream">파일 스트림</param>
		/// <param name="_szFilename">파일 이름(경로)</param>
		public HLDocument(Stream _stream, string _szFilename)
		{
			HwpFile pFile = null;
			try
			{
				m_szFilename = _szFilename;
				m_szFullPath = "Stream: " + m_szFilename;

				// 해당 파일의 CFStorage 데이터를 로딩
				pFile = new HwpFile(_stream);
				m_stFileHeader = pFile.Header;

				refCurrentDocument = this;

				// 순서대로 DocInfo, 문서 데이터 로딩
				LoadDocInfo(pFile);
				LoadDocument(pFile);
				LoadWordData();
				LoadBinaryData(pFile);

				refCurrentDocument = null;
			}
			catch (OpenMcdf.CFFileFormatException)
			{
				m_refException = new HLInvalidFileException();
			}
			catch (Exception e)
			{
				m_refException = e;
			}
			finally
			{
				// CFStorage 해제
				if (pFile != null)
					pFile.Close();
			}
		}
		/// <summary>
		/// @brief 생성자 (해당 경로의 파일로부터 로딩)
		/// </summary>
		/// <param name="_szFilename">문서 파일 경로(절대 경로)</param>
		public HLDocument(string _szFilename)
		{
			HwpFile pFile = null;
			try
			{
				m_szFilename = Path.GetFileName(_szFilename);
				m_szFullPath = _szFilename;

				// 해당 파일의 CFStorage 데이터를 로딩
				pFile = new HwpFile(_szFilename);
				m_stFileHeader = pFile.Header;

				refCurrentDocument = this;

				// 순서대로 DocInfo, 문서 데이터 로딩
				LoadDocInfo(pFile);
				LoadDocument(pFile);
				LoadWordData();
				LoadBinaryData(pFile);

				refCurrentDocument = null;
			}
			catch (OpenMcdf.CFFileFormatException)
			{
				m_refException = new HLInvalidFileException();
			}
			catch (Exception e)
			{
				m_refException = e;
			}
			finally
			{
				// CFStorage 해제
				if (pFile != null)
					pFile.Close();
			}
		}
		/// <summary>
		/// @brief DocInfo 데이터를 읽는다.
		/// </summary>
		/// <param name="_file">읽어올 파일</param>
		private void LoadDocInfo(HwpFile _file)
		{
			m_refDocInfo = new HLDocInfo(_file.Header.TotalVersion, _file.DocInfo);
		}

		/// <summary>
		/// @brief 문서 데이터를 읽는다.
		/// </summary>
		/// <param name="_file">읽어올 파일</param>
		private void LoadDocument(HwpFile _file)
		{
			HLParagraph pPrevPara = null;
			int paraNumber = 0;
			foreach (HwpSection section in _file.BodyText.Sections)
			{
				foreach (HwpRecord paragraph in section.Paragraphs)
				{
					HLParagraph pPara = new HLParagraph(this, paragraph);
					pPara.Index = paraNumber++;

					if (pPrevPara != null)
						pPrevPara.NextParagraph = pPara;
					pPara.PreviousParagraph = pPrevPara;

					pPrevPara = pPara;

					m_lstParagraph.Add(pPara);

					if (pPara.IsNewColumnDefine)
					{
						List<HLControl> lstControl = pPara.FindControl("cold");
						if (lstControl.Count == 0)
						{
							// new column 을 가지고 있는데 컨트롤로 데이터가 없다는 것은 오류!
							HLLog.Log("다단 정의가 있다고 표시되는데, 다단 컨트롤이 없다.");
						}
						else
						{
							HLCtrlColumnDefine columnDefine = (lstControl[0] as HLCtrlColumnDefine);
							AddNewColumn(columnDefine);
						}
					}
				}
			}
		}
		/// <summary>
		/// @brief 단어 개수 데이터 로딩 (최적화)
		/// </summary>
		private void LoadWordData()
		{
			m_lstWordCount = new int[m_lstParagraph.Count];
			for (int i = 0; i < m_lstParagraph.Count; ++i)
			{
				String text = m_lstParagraph[i].GetTextOnly();
				int wordCount = (text.Split(false, new String[] { " ", "\t", "\n" }).Length) + 1;
				m_lstWordCount[i] = wordCount;
			}
		}
		/// <summary>
		/// @brief 바이너리 데이터 읽기
		/// </summary>
		/// <param name="_file">읽어올 파일</param>
		private void LoadBinaryData(HwpFile _file)
		{
			for (int i = 0; i < m_refDocInfo.BinaryCount; ++i)
			{
				BinaryData binData = m_refDocInfo.GetBinaryData(i);
				switch (binData.Type)
				{
				case "Link":
					// 외부 바이너리 데이터일 경우(Linking)
					try
					{
						FileStream fileStream = new FileStream(binData.AbsolutePath, FileMode.Open, FileAccess.Read);
						BinaryReader binReader = new BinaryReader(fileStream);

						long lLen = fileStream.Length;
						byte[] data = binReader.ReadBytes((int)lLen);
						m_lstBinary.Add(binData.ID, data);

						binReader.Close();
						fileStream.Close();
					}
					catch (IOException)
					{
						m_lstBinary.Add(binData.ID, null);
					}
					catch (UnauthorizedAccessException)
					{
						m_lstBinary.Add(binData.ID, null);
					}
					break;
				case "Embeding":
				case "Storage":
					// 내부 바이너리 데이터일 경우(Embeding, Storage)
					byte[] data2 = _file.GetBinaryData(binData.ID, binData.Extension);
					m_lstBinary.Add(binData.ID, data2);
					break;
				}
			}
		}


		/// <summary>
		/// @brief 문서 전체 텍스트 추출
		/// </summary>
		/// <returns>문서 전체 텍스트</returns>
		public string GetText()
		{
			StringBuilder docString = new StringBuilder();
			for (int i = 0; i < m_lstParagraph.Count - 1; ++i)
				docString.Append(m_lstParagraph[i].GetTextWithControl() + "\r\n");
			docString.Append(m_lstParagraph.Last().GetTextWithControl());
			return docString.ToString().NormalizeHanjaCode();
		}
		/// <summary>
		/// @brief 문서 전체 텍스트를 단락별로 추출하여 리스트로 반환
		/// </summary>
		/// <returns>문서 전체 텍스트 리스트</returns>
		public string[] GetTextToList()
		{
			string[] docStringList = new string[m_lstParagraph.Count];
			for (int i = 0; i < m_lstParagraph.Count; i++)
			{
				docStringList[i] = m_lstParagraph[i].GetTextWithControl();
			}

			return docStringList;
		}

		/// <summary>
		/// @brief 단어 인덱스에 해당하는 단락 반환
		/// </summary>
		/// <param name="_wordIndex">문서 내 단어 인덱스</param>
		/// <returns>해당 단락(paragraph)</returns>
		public HLParagraph FindParagraphByWordIndex(int _wordIndex)
		{
			int wordCount = 0;
			for (int i = 0; i < m_lstWordCount.Length; ++i)
			{
				wordCount += m_lstWordCount[i];
				if (_wordIndex < wordCount)
				{
					return m_lstParagraph[i];
				}
			}

			return null;
		}
		/// <summary>
		/// @brief 문서에서 잘못된 단어 설정
		/// </summary>
		/// <param name="_lstInvalid">잘못된 단어 리스트</param>
		public void SetInvalidWords(int[] _lstInvalid)
		{
			for (int i = 0; i < _lstInvalid.Length; ++i)
			{
				int iWordIndex = _lstInvalid[i];
				int wordCount = 0;
				int prevCount = 0;
				for (int j = 0; j < m_lstWordCount.Length; ++j)
				{
					wordCount += m_lstWordCount[j];
					if (iWordIndex < wordCount)
					{
						m_lstParagraph[j].SetInvalidWord(iWordIndex - prevCount);
						break;
					}
					prevCount = wordCount;
				}
			}
		}
		/// <summary>
		/// @brief 문서에서 잘못된 단어 해제
		/// </summary>
		/// <param name="_lstValid">번복된 단어 리스트</param>
		public void SetValidWords(int[] _lstValid)
		{
			for (int i = 0; i < _lstValid.Length; ++i)
			{
				int iWordIndex = _lstValid[i];
				int wordCount = 0;
				int prevCount = 0;
				for (int j = 0; j < m_lstWordCount.Length; ++j)
				{
					wordCount += m_lstWordCount[j];
					if (iWordIndex < wordCount)
					{
						m_lstParagraph[j].SetValidWord(iWordIndex - prevCount);
						break;
					}
					prevCount = wordCount;
				}
			}
		}




		//====================
		//    문서 ID 데이터
		//====================
		/// <summary>
		/// @brief 문서의 컨트롤 추가
		/// </summary>
		/// <param name="_control">추가할 컨트롤</param>
		internal void AddControl(HLControl _control)
		{
			m_lstControl.Add(_control);
		}
		/// <summary>
		/// @brief 문서에서 해당 ID를 가진 컨트롤들을 찾는다.
		/// </summary>
		/// <param name="_szID">해당 컨트롤의 ID</param>
		/// <returns>검색한 컨트롤들</returns>
		public List<HLControl> FindControl(string _szID)
		{
			return m_lstControl.FindAll(delegate(HLControl _ctrl)
										{
											return _ctrl.ID == _szID;
										});
		}
		/// <summary>
		/// @brief 문서에서 해당 ID를 가진 컨트롤들을 찾는다.
		/// </summary>
		/// <param name="_szID">해당 컨트롤의 ID</param>
		/// <returns>검사한 컨트롤들</returns>
		public List<T> FindControl<T>(string _szID) where T : class
		{
			return m_lstControl.FindAll(delegate(HLControl ctrl) { return ctrl.ID == _szID; })
							.Select(c => c as T)
							.Where(c => c != null)
							.ToList();
		}
		/// <summary>
		/// @brief 문서의 바이너리 데이터 반환
		/// </summary>
		/// <param name="_id">바이너리 데이터 아이디</param>
		/// <returns>바이너리 데이터</returns>
		public byte[] GetBinary(ushort _id)
		{
			if (m_lstBinary.ContainsKey(_id))
				return m_lstBinary[_id];
			return null;
		}



		//=============================
		//    문서 저장을 위한 데이터  
		//=============================
		/// <summary>
		///  현재 페이지 추가
		/// </summary>
		/// <param name="secd">구역 정의 컨트롤</param>
		internal void AddNewSection(HLCtrlSectionDefine secd)
		{
			HLPageContainer preLastPageContainer = this.LastPage;
			HLPageContainer newPageContainer = new HLPageContainer(this,
				(preLastPageContainer == null) ? 1 : preLastPageContainer.PageNumber + 1,
				secd);

			newPageContainer.PreviousPage = preLastPageContainer;
			if (preLastPageContainer != null)
				preLastPageContainer.NextPage = newPageContainer;
			this.m_lstPage.Add(newPageContainer);

			if (preLastPageContainer != null)
				newPageContainer.Body.AddColumn(preLastPageContainer.Body.LastColumnDefine);

			m_refCurrentPage = newPageContainer;

			PopContainer();
			PushContainer(m_refCurrentPage.Body);
		}

		/// <summary>
		/// 단 나누기
		/// </summary>
		internal void AddNewColumn(HLCtrlColumnDefine cold)
		{
			HLListContainer bodyContainer = TopContainer();
			bodyContainer.AddColumn(cold);
		}

		/// <summary>
		/// 현재 단에서 다음 단으로 넘어가기
		/// </summary>
		internal void NextColumn()
		{
			HLListContainer column = TopContainer();
			HLColumnContainer cur = column.CurrentContainer;
			if (cur == null)
				return;

			if (cur.IsNextColumnable)
				cur.CurrentColumn++;
			else
			{
				HLPageContainer page = column.Root as HLPageContainer;
				if (page.NextPage != null)
				{
					m_refCurrentPage = page.NextPage;
					m_refCurrentPage.Body.CurrentContainer.CurrentColumn = 0;
					this.PopContainer();
					this.PushContainer(m_refCurrentPage.Body);
				}
				else
					AddNewPage();
			}
		}

		/// <summary>
		/// 현재 페이지 추가
		/// </summary>
		internal void AddNewPage()
		{
			HLPageContainer preLastPageContainer = this.LastPage;
			HLPageContainer newPageContainer = new HLPageContainer(this, preLastPageContainer.PageNumber + 1, preLastPageContainer.SectionDefine);
			newPageContainer.PreviousPage = preLastPageContainer;
			preLastPageContainer.NextPage = newPageContainer;
			this.m_lstPage.Add(newPageContainer);

			newPageContainer.Body.AddColumn(preLastPageContainer.Body.LastColumnDefine);

			m_refCurrentPage = newPageContainer;

			PopContainer();
			PushContainer(m_refCurrentPage.Body);
		}

		/// <summary>
		/// 스택 위의 container 반환(peek)
		/// </summary>
		/// <returns>stack-top container</returns>
		internal HLListContainer TopContainer()
		{
			return m_stackContainer.Peek();
		}

		/// <summary>
		/// 스택에 container 삽입
		/// </summary>
		/// <param name="container">삽입할 container</param>
		internal void PushContainer(HLListContainer container)
		{
			m_stackContainer.Push(container);
		}

		/// <summary>
		/// 스택에서 container 반환(pop)
		/// </summary>
		/// <returns>뺄 container</returns>
		internal HLListContainer PopContainer()
		{
			if (m_stackContainer.Count == 0)
				return null;
			return m_stackContainer.Pop();
		}

		/// <summary>
		/// 문서의 파일 이름
		/// </summary>
		public string Filename { get { return m_szFilename; } }
		/// <summary>
		/// 문서의 전체 경로
		/// </summary>
		public string FullPath { get { return m_szFullPath; } }

		/// <summary>
		/// 문서의 버전
		/// </summary>
		public string Version { get { return m_stFileHeader.Version; } }

		/// <summary>
		/// 문서 암호 여부
		/// </summary>
		public bool HasPassword { get { return m_stFileHeader.HasPassword; } }


		/// <summary>
		/// 문서의 문서 정보
		/// </summary>
		public HLDocInfo DocInfo { get { return m_refDocInfo; } }

		/// <summary>
		///  문서의 단락
		/// </summary>
		public List<HLParagraph> Paragraphs { get { return m_lstParagraph; } }

		/// <summary>
		/// 문서의 페이지 컨테이너들
		/// </summary>
		public List<HLPageContainer> Pages { get { return m_lstPage; } }

		/// <summary>
		/// 현재 길이의 페이지 컨테이너
		/// </summary>
		internal HLPageContainer CurrentPage { get { return m_refCurrentPage; } }

		/// <summary>
		/// 마지막 페이지 컨테이너
		/// </summary>
		internal HLPageContainer LastPage { get { return m_lstPage.Count > 0 ? m_lstPage.Last() : null; } }

		/// <summary>
		/// 문서 정보 반환
		/// </summary>
		/// <returns>문서 정보</returns>
		public override string ToString()
		{
			return m_szFilename;
		}

		/// <summary>
		/// 예외 발생 여부
		/// </summary>
		public bool HasException { get { return m_refException != null; } }

		/// <summary>
		/// 예외 정보
		/// </summary>
		public Exception Exception { get { return m_refException; } }



		private List<HLParagraph>			m_lstParagraph = new List<HLParagraph>();
		private List<HLControl>				m_lstControl = new List<HLControl>();


		private HLPageContainer							m_refCurrentPage = null;
		private List<HLPageContainer>					m_lstPage = new List<HLPageContainer>();
		private Stack<HLListContainer>					m_stackContainer = new Stack<HLListContainer>();
		private List<HLColumnContainer>					m_columnContainer = new List<HLColumnContainer>();


		private Dictionary<ushort, byte[]>				m_lstBinary = new Dictionary<ushort, byte[]>();
		private Exception								m_refException = null;
		private String									m_szFilename;
		private String									m_szFullPath;

		private HwpFileHeader							m_stFileHeader;
		private HLDocInfo								m_refDocInfo;
		private int[]									m_lstWordCount;

		private static HLDocument refCurrentDocument = null;
		internal static HLDocument CurrentDocument { get { return refCurrentDocument; } }
	}
}
