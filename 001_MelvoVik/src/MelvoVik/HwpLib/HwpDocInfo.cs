/*
 * Parses the DocInfo stream into a forest of HwpRecord trees by level, reading records until the
 * stream ends.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace MelvoVik.HwpLib
{
	public class HwpDocInfo
	{
		protected List<HwpRecord> m_lstRecords = new List<HwpRecord>();

		public List<HwpRecord> Records
		{
			get
			{
				return m_lstRecords;
			}
		}

		public HwpDocInfo(byte[] _pbData)
		{
			using (MemoryStream ms = new MemoryStream(_pbData))
			{
				using (BinaryReader br = new BinaryReader(ms, Encoding.Unicode))
				{
					ReadFromBinaryReader(br);
				}
			}
		}

		private void ReadFromBinaryReader(BinaryReader br)
		{
			/// Stack을 이용한 Tree 복원
			Stack<HwpRecord> stack = new Stack<HwpRecord>();		

			try
			{
				while (true)
				{
					HwpRecord record = HwpRecord.CreateFrom(br);
					try
					{
						// Pops records at the same or a deeper level; if the stack empties, Peek
						// throws and the catch makes the record a root. Example: levels 0, 1, 1, 0
						// give one root with two children, then a second root.
						while (stack.Peek().Level >= record.Level)
						{
							stack.Pop();
						}
						HwpRecord parent = stack.Peek();
						parent.AddChild(record);
						stack.Push(record);
					}
					catch (InvalidOperationException)
					{
						/// 부모가 없는 원소는 리스트에 추가
						m_lstRecords.Add(record);
						stack.Push(record);
					}
				}
			}
			catch (EndOfStreamException)
			{
				return;
			}
		}
	}
}
