/*
 * Holds a multi-column layout, either with defaults (one column, equal widths) or parsed from a
 * record. The packed m_wProperty word feeds ColumnType, ColumnCount, ColumnDirection and
 * IsColumnWidthEqual: bits 0-1 are the type, bits 2-9 the count, bits 10-11 the direction and bit
 * 12 the equal-width flag. The parser reads fields strictly in record order, so everything after
 * the per-column block depends on how many values that block consumed.
 */
using System;
using System.IO;


namespace MelvoVik.HWP
{
	public class ColumnDefine : Control
	{
		public const string ID = "cold";

		private ushort m_wProperty;
		private ushort m_wCommonSpace;
		private ushort[] m_lstColumnSpace;
		private ushort[] m_lstColumnWidth;
		private ushort m_wPropertySub;
		private byte m_bLineShape;
		private byte m_bLineWidth;
		private uint m_dwLineColor;

		/// <summary>
		/// 단 간격
		/// </summary>
		public ushort CommonColumnSpace
		{
			get { return m_wCommonSpace; }
		}

		/// <summary>
		/// 각 단 간격
		/// </summary>
		public ushort[] ColumnSpace
		{
			get { return m_lstColumnSpace; }
		}

		/// <summary>
		/// 각 단 폭
		/// </summary>
		public ushort[] ColumnWidth
		{
			get { return m_lstColumnWidth; }
		}

		/// <summary>
		/// 단 구분선의 종류
		/// </summary>
		public string LineShape
		{
			// An index past the end of the lookup table yields "Unknown" instead of throwing;
			// LineWidth below works the same way.
			get { return Constants.COMMON_LINE_SHAPE.Length <= m_bLineShape ? "Unknown" : Constants.COMMON_LINE_SHAPE[m_bLineShape]; }
		}

		public byte LineShapeValue
		{
			get { return m_bLineShape; }
		}

		/// <summary>
		/// 단 구분선의 굵기
		/// </summary>
		public string LineWidth
		{
			get { return Constants.COMMON_LINE_WIDTH.Length <= m_bLineWidth ? "Unknown" : Constants.COMMON_LINE_WIDTH[m_bLineWidth]; }
		}

		public byte LineWidthValue
		{
			get { return m_bLineWidth; }
		}

		/// <summary>
		/// 단 구분선의 색
		/// </summary>
		public uint LineColor
		{
			get { return m_dwLineColor; }
		}

		/// <summary>
		/// 다단 나누기 유형
		/// </summary>
		public string ColumnType
		{
			get { return Constants.COLUMN_TYPE[m_wProperty & 0x03]; }
		}

		/// <summary>
		/// 단 개수
		/// </summary>
		public int ColumnCount
		{
			// Example: m_wProperty 0x100C gives (0x100C >> 2) & 0xFF = 3 columns, and bit 12 marks
			// them equal width.
			get { return (m_wProperty >> 2) & 0xFF; }
		}

		/// <summary>
		/// 단 방향
		/// </summary>
		public string ColumnDirection
		{
			get { return Constants.COLUMN_DIRECTION[(m_wProperty >> 10) & 0x03]; }
		}

		/// <summary>
		/// 단 너비를 동일하게 설정하면 true, 개별 설정이면 false
		/// </summary>
		public bool IsColumnWidthEqual
		{
			get { return (m_wProperty & 0x1000) == 0x1000; }
		}

		public ColumnDefine()
			: base(ColumnDefine.ID)
		{
			ushort type = 0;
			ushort count = 1;
			ushort direction = 0;
			// With type 0, count 1 and direction 0 this packs to 0x1004: one column with the
			// equal-width bit set.
			m_wProperty = (ushort)(type | (count << 2) | (direction << 10) | 0x1000);
			m_lstColumnWidth = new ushort[1];
			m_lstColumnWidth[0] = 0;
			m_lstColumnSpace = new ushort[1];
			m_lstColumnSpace[0] = 0;
			m_wCommonSpace = 0;
			m_wPropertySub = 0;
			m_bLineShape = 0;
			m_bLineWidth = 0;
			m_dwLineColor = 0;
		}

		public ColumnDefine(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			// Reading starts four bytes into the record data, at the property word.
			MemoryStream stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
			BinaryReader br = new BinaryReader(stream);
			
			m_wProperty = br.ReadUInt16();
			// The count can be 0 to 255, and both arrays take that size; a count of zero leaves
			// them empty.
			byte columnCount = (byte)((m_wProperty >> 2) & 0xFF);
			m_lstColumnWidth = new ushort[columnCount];
			m_lstColumnSpace = new ushort[columnCount];
			m_wCommonSpace = br.ReadUInt16();
			if ((m_wProperty & 0x1000) != 0x1000)
			{
				// For unequal widths, each column but the last has a gap and a width, and a lone
				// final width follows. Each value is scaled by the constant and floored, so a raw
				// 1000 becomes 1470.
				for (var i = 0; i < columnCount - 1; i++)
				{
					m_lstColumnSpace[i] = (ushort)Math.Floor(br.ReadUInt16() * 1.4709838585703305);
					m_lstColumnWidth[i] = (ushort)Math.Floor(br.ReadUInt16() * 1.4709838585703305);
				}
				// This value is read even when the count is zero, so the fields after it stay
				// aligned; it is stored only when a slot exists.
				ushort lastWidth = br.ReadUInt16();
				if (columnCount > 0)
					m_lstColumnWidth[columnCount - 1] = (ushort)Math.Floor(lastWidth * 1.4709838585703305);
			}
			else
			{
				// For equal widths, every gap but the last takes the common space, while all
				// widths and the last gap stay 0.
				for (var i = 0; i < columnCount - 1; i++)
					m_lstColumnSpace[i] = m_wCommonSpace;
			}
			// The trailing fields are the sub-property word, the divider line shape byte, the
			// width byte and a 32-bit color.
			m_wPropertySub = br.ReadUInt16();
			m_bLineShape = br.ReadByte();
			m_bLineWidth = br.ReadByte();
			m_dwLineColor = br.ReadUInt32();
			br.Close();
			stream.Close();
		}

		public override string ToString()
		{
			return "[단 정의]";
		}
	}
}
