using System;
using System.Collections.Generic;
using System.IO;

using MelvoVik.HWP;
using OpenMcdf;

namespace MelvoVik.HWP
{
    /// <summary>
    /// HWP 문서 정보(DocInfo) 객체
    /// </summary>
    class HwpDocInfo
    {
        /// <summary>
        /// 문서 정보 레코드
        /// </summary>
        protected List<HwpRecord> m_lstRecords = new List<HwpRecord>();

        /// <summary>
        /// 문서 정보 레코드를 반환한다.
        /// </summary>
        public List<HwpRecord> Records
        {
            get
            {
                return m_lstRecords;
            }
        }

        /// <summary>
        /// 문서 정보 스트림으로부터 인스턴스 생성
        /// </summary>
        /// <param name="_pbData">문서 정보 스트림 데이터</param>
        public HwpDocInfo(byte[] _pbData)
        {
            MemoryStream buffer = new MemoryStream(_pbData);
            BinaryReader reader = new BinaryReader(buffer);
            ReadFromBinaryReader(reader);
            reader.Close();
            buffer.Close();
        }

        /// <summary>
        /// Binary를 읽고 레코드들을 생성
        /// </summary>
        /// <param name="_br">BinaryReader</param>
        private void ReadFromBinaryReader(BinaryReader _br)
        {
            // Stack of open records used to rebuild the tree from the flat sequence, where each
            // record carries its nesting level.
            Stack<HwpRecord> buffer = new Stack<HwpRecord>();
            try
            {
                while (true)
                {
                    // 레코드를 읽는다.
                    HwpRecord record = new HwpRecord(_br);
                    // When every stacked record has been popped, Peek throws
                    // InvalidOperationException and the record is taken as a new top-level record.
                    try
                    {

                        // 스택에 최상단에 위치한 레코드부터 현재 레코드 level과 비교한다.
                        while (record.Level <= buffer.Peek().Level)
                        {
                            // 만약 최상단에 레코드의 level이 같거나 아래라면 팝시킨다.
                            buffer.Pop();
                        }

                        // 레코드의 레벨이 다시 증가될 때(톱레벨로 돌아올 때) 까지 아래 항목에 자식 항목으로 넣어준다.
                        HwpRecord parent = buffer.Peek();
                        // The record becomes a child of the nearest stacked record with a lower
                        // level, then is pushed so that deeper records can attach to it.
                        parent.AddChild(record);
                        buffer.Push(record);
                    }
                    catch (InvalidOperationException)
                    {
                        // 스텍에 최상단이 없을 경우, 예외처리를 통해서 최상위 레벨의 항목에 추가시킨다.
                        m_lstRecords.Add(record);
                        buffer.Push(record);
                    }
                }
            }
            catch (HWPException exception)
            {
                // 필요 이상으로 데이타를 읽으려고 했을 때의 에러 메시지 출력
                HLLog.Log(exception.Message);
            }
            catch (EndOfStreamException) { }            // 계산 수식에 의해서 스트림 정보를 사용하는 부분이 있기 때문에 해당 방법을 이용
            // 한 레코드를 다 읽으면 End-Of-Stream 예외가 발생한다.
        }
    }
}
