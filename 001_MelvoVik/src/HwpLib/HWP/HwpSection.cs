/*
 * Parses one decompressed section stream into a record tree. Each record nests under the nearest
 * earlier record of lower Level, and records with no such parent must be paragraph headers; these
 * become the entries of Paragraphs.
 */
using System.Collections.Generic;
using System.IO;

namespace HwpLib.HWP
{
	internal class HwpSection
	{
		protected List<HwpRecord> m_lstParagraph = new List<HwpRecord>();
		protected string m_szName;
		
		#region 읽기 전용 프로퍼티
		public string Name
		{
			get { return m_szName; }
			set { m_szName = value; }
		}
		
		public HwpRecord[] Paragraphs
		{
			get { return m_lstParagraph.ToArray(); }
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
						// Popping stops at the nearest record with a smaller Level. When the stack
						// empties, Peek throws InvalidOperationException and the record is handled
						// as a new top-level paragraph.
						while (temps.Peek().Level >= hwpRecord.Level)
							temps.Pop();
						
						HwpRecord prevParent = temps.Peek();
						prevParent.AddChild(hwpRecord);
						temps.Push(hwpRecord);
					}
					catch (System.InvalidOperationException)
					{
						// A top-level record of another tag raises HLInvalidTagException. The
						// outer handler logs it, which ends parsing and keeps the paragraphs read
						// so far.
						if (hwpRecord.ID != TagID.HWPTAG_PARA_HEADER)
							throw new HLInvalidTagException(TagID.HWPTAG_PARA_HEADER, hwpRecord.ID);
						
						m_lstParagraph.Add(hwpRecord);
						temps.Push(hwpRecord);
					}
				}
			}
			catch (HLException e)
			{
				//일단 표시하고 넘기기...
				HLLog.Log(e.Message);
			}
			catch (EndOfStreamException)
			{
				//파일의 EOF
			}
		}
		#endregion
		
		public HwpSection(byte[] _pbData)
		{
			MemoryStream ms = new MemoryStream(_pbData);
			BinaryReader br = new BinaryReader(ms);
			
			ReadFromBinaryReader(br);
			
			br.Close();
			ms.Close();
		}
	}
}
