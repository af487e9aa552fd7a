/*
 * Builds the HwpRecord tree of the DocInfo bytes. Records holds the top-level records, and reading
 * stops at end of data or on a logged HLException.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace HwpLib.HWP
{
	/// <summary>
	/// 한글 문서의 DocInfo 스트림 전체 내용을 다루는 클래스
	/// </summary>
	internal class HwpDocInfo
	{
		protected List<HwpRecord> m_lstRecords = new List<HwpRecord>();
		
		#region 레코드의 계층 구조를 얻어내기 위한 프로퍼티
		public List<HwpRecord> Records
		{
			get { return m_lstRecords; }
		}
		#endregion
		
		#region HwpRecord를 파싱해 내기 위한 메소드들
		private void ReadFromBinaryReader(BinaryReader _br)
		{
			Stack<HwpRecord> temps = new Stack<HwpRecord>();
			try
			{
				while( true )
				{
					HwpRecord hwpRecord = new HwpRecord(_br);
					try
					{
						// Pops until the stack top has a smaller Level. With levels 0,1,2,1, the
						// last record pops the level-2 and level-1 entries and becomes a child of
						// the level-0 record. An empty stack makes Peek throw, which sends the
						// record to the top level.
						while (temps.Peek().Level >= hwpRecord.Level)
							temps.Pop();
						
						HwpRecord prevParent = temps.Peek();
						prevParent.AddChild(hwpRecord);
						temps.Push(hwpRecord);
					}
					catch (InvalidOperationException)
					{
						m_lstRecords.Add(hwpRecord);
						temps.Push(hwpRecord);
					}
				}
			}
			catch (HLException e)
			{
				HLLog.Log(e.Message);
			}
			catch (EndOfStreamException)
			{
				
			}
		}
		#endregion
	
		public HwpDocInfo(byte[] _pbData)
		{
			MemoryStream ms = new MemoryStream(_pbData);
			BinaryReader br = new BinaryReader(ms);
			
			ReadFromBinaryReader(br);
			
			br.Close();
			ms.Close();
		}
	}
}
