/*
 * Parses a tab-definition record: a property word, an entry count, and that many 8-byte tab
 * entries. Each entry holds a 32-bit position, a type byte, a fill byte and two padding bytes. The
 * nested TabInfo reads one entry and decodes its type and fill through the HLConstant tables. The
 * two low bits of the property word mark automatic tabs at the paragraph's left and right ends.
 */
using System;
using System.IO;
using System.Collections.Generic;

using HwpLib.HWP;

namespace HwpLib
{
	public class TabDef
	{
		private uint dwProperty;
		private Int32 nCount;
		private List<TabInfo> lstTabInfo;

		public TabDef(HwpRecord _record)
		{
			if(_record.ID != TagID.HWPTAG_TAB_DEF)
				throw new HLInvalidTagException(TagID.HWPTAG_TAB_DEF, _record.ID);

			MemoryStream memStm = new MemoryStream(_record.Data);
			BinaryReader br = new BinaryReader(memStm);

			this.dwProperty = br.ReadUInt32();
			this.nCount = br.ReadInt32();

			// Each tab entry occupies 8 bytes in the record.
			int nCapacity = (int)Math.Min(this.nCount, (memStm.Length - memStm.Position) / 8);
			// The requested count is capped by the remaining bytes divided by 8, with a minimum of
			// 1. For example, a count of 3 with 24 bytes left gives capacity 3, and a negative
			// count gives capacity 1 and no loop iterations.
			this.lstTabInfo = new List<TabInfo>(nCapacity > 0 ? nCapacity : 1);
			// The loop still runs nCount times, so a record shorter than nCount × 8 bytes makes
			// BinaryReader throw EndOfStreamException.
			for(int i = 0; i < this.nCount; i++)
			{
				TabInfo tabInfo = new TabInfo(br);
				this.lstTabInfo.Add(tabInfo);
			}

			br.Close();
			memStm.Close();
		}

		public uint Property
		{
			get
			{
				return this.dwProperty;
			}
		}

		public int Count
		{
			get
			{
				return this.nCount;
			}
		}

		public bool IsAutoTabAtLeftInParagraph
		{
			get
			{
				// Bit 0 marks an automatic tab at the left edge of the paragraph, and bit 1 marks
				// one at the right edge.
				return(this.dwProperty & 0x1) == 0x1;
			}
		}

		public bool IsAutoTabAtRightInParagraph
		{
			get
			{
				return(this.dwProperty & 0x2) == 0x2;
			}
		}

		public TabInfo[] TabInformations
		{
			get
			{
				// ToArray returns a new array on each call, so changing it leaves the stored list
				// unchanged.
				return this.lstTabInfo.ToArray();
			}
		}

		public override string ToString()
		{
            string strTemp = string.Format("Is auto tab at left in paragraph: {0}, Is auto tab at right in paragraph: {1}, Count: {2}", this.IsAutoTabAtLeftInParagraph, this.IsAutoTabAtRightInParagraph, this.Count);
			foreach(TabInfo tab in this.lstTabInfo)
				strTemp += ", " + tab.ToString();

			return strTemp;
		}

		public struct TabInfo
		{
			private Int32 nTabPosition;
			private byte bTabType;
			private byte bFillType;

			public TabInfo(Int32 _nTabPosition, byte _bTabType, byte _bFillType)
			{
				this.nTabPosition = _nTabPosition;
				this.bTabType = _bTabType;
				this.bFillType = _bFillType;
			}
			/// <summary>
			/// Each entry consumes exactly 8 bytes, which keeps the reader aligned with the next
			/// entry and matches the 8 used for the capacity cap.
			/// </summary>
			public TabInfo(BinaryReader _br)
			{
				this.nTabPosition = _br.ReadInt32();
				this.bTabType = _br.ReadByte();
				this.bFillType = _br.ReadByte();

				// Skip 2 byte
				_br.ReadBytes(2);
			}
			public Int32 TabPosition
			{
				get
				{
					return this.nTabPosition;
				}
			}
			public string TabType
			{
				get
				{
					// The raw type byte indexes TAB_TYPE directly, and the fill byte indexes
					// COMMON_LINE_SHAPE.
					return HLConstant.TAB_TYPE[this.bTabType];
				}
			}
			public string FillType
			{
				get
				{
					return HLConstant.COMMON_LINE_SHAPE[this.bFillType];
				}
			}
			public override string ToString()
			{
				return string.Format("탭의 위치: {0}, 탭의 종류: {1}, 채움 종류: {2}", this.TabPosition, this.TabType, this.FillType);
			}
		}
	}
}
