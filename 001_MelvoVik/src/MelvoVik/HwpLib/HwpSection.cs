/*
 * Rebuilds one BodyText section from its record stream into paragraph trees, using a stack of open
 * records ordered by level.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace MelvoVik.HwpLib
{
	public class HwpSection
	{
		public string Name
		{
			get;
			set;
		}

		public HwpRecord[] Paragraphs
		{
			get;
			private set;
		}

		public static HwpSection CreateFrom(byte[] data)
		{
			using (MemoryStream ms = new MemoryStream(data))
			{
				using (BinaryReader br = new BinaryReader(ms, Encoding.Unicode))
				{
					Stack<HwpRecord> stack = new Stack<HwpRecord>();
					List<HwpRecord> root_children = new List<HwpRecord>();

					// Reading stops at the first EndOfStreamException, including one thrown for a
					// truncated trailing record, so partial data is dropped without error.
					try
					{
						while (true)
						{
							HwpRecord record = HwpRecord.CreateFrom(br);
							
							while(stack.Count > 0 && stack.Peek().Level >= record.Level)
							{
								stack.Pop();
							}

							if (stack.Count == 0)
							{
								// A record with no open parent must be a paragraph header;
								// anything else aborts with HWPInvalidTagException.
								if (record.ID != TagID.HWPTAG_PARA_HEADER)
								{
									throw new HWPInvalidTagException(TagID.HWPTAG_PARA_HEADER, record.ID);
								}

								root_children.Add(record);
								stack.Push(record);
							}
							else
							{
								HwpRecord parent = stack.Peek();
								parent.AddChild(record);
								stack.Push(record);
							}
						}
					}
					catch (EndOfStreamException)
					{
					}

					// Name stays empty here; HwpBodyText sets it from the stream name.
					return new HwpSection
					{
						Name = string.Empty,
						Paragraphs = root_children.ToArray(),
					};
				}
			}
		}
	}
}
