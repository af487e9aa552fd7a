/*
 * Reads and holds a nested parameter structure in which an HLParamSet maps 16-bit IDs to
 * HLParamItems, each carrying a type code and a value. Reading is recursive: a set-typed item
 * builds a new HLParamSet from the same reader, and an array item builds several in turn. The
 * reader must therefore sit at the start of a set or item when a constructor is called.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace MelvoVik.HWP
{
	public class HLParamSet
	{
		public ushort ID { get; private set; }

		/// <summary>
		/// Counts distinct IDs, so when a stream repeats an ID the later item replaces the earlier
		/// one and Count ends up below the count that was read.
		/// </summary>
		public int Count { get { return m_lstItem.Count; } }

		private Dictionary<ushort, HLParamItem> m_lstItem = new Dictionary<ushort, HLParamItem>();

		public HLParamSet( ushort _id )
		{
			ID = _id;
		}

		/// <summary>
		/// Layout is a 16-bit set ID, a 32-bit item count, then the items back to back; a count of
		/// zero or less reads no items.
		/// </summary>
		internal HLParamSet( BinaryReader _br )
		{
			ID = _br.ReadUInt16();
			int cnt = _br.ReadInt32();
			for ( int i = 0; i < cnt; i++ )
			{
				this.AddItem( new HLParamItem( _br ) );
			}
		}

		public HLParamItem this[ ushort _id ]
		{
			// A missing ID throws KeyNotFoundException from the dictionary, so call Contains first
			// when an item may be absent.
			get { return m_lstItem[_id]; }
		}

		public bool Contains( ushort _id )
		{
			return m_lstItem.ContainsKey( _id );
		}

		public void AddItem( ushort _id, Constants.ParameterItem _type, Object _data )
		{
			if ( m_lstItem.ContainsKey( _id ) )
				m_lstItem[_id] = new HLParamItem( _id, _type, _data );
			else
				m_lstItem.Add( _id, new HLParamItem( _id, _type, _data ) );
		}

		public void AddItem( HLParamItem _item )
		{
			if ( m_lstItem.ContainsKey( _item.ID ) )
				m_lstItem[_item.ID] = _item;
			else
				m_lstItem.Add( _item.ID, _item );
		}
	}

	public class HLParamItem
	{
		public ushort ID { get; private set; }
		public MelvoVik.HWP.Constants.ParameterItem Type { get; private set; }
		public object Data { get; private set; }

		public HLParamItem( ushort _id, MelvoVik.HWP.Constants.ParameterItem _type, Object _data )
		{
			ID = _id;
			Type = _type;
			Data = _data;
		}

		internal HLParamItem( BinaryReader _br )
		{
			ID = _br.ReadUInt16();
			Type = ( MelvoVik.HWP.Constants.ParameterItem )_br.ReadUInt16();
			// Every integer type reads 4 bytes and keeps only the low part, e.g. 0x000001FF as
			// PIT_UI1 gives 255. A type code not listed here reads no payload and leaves Data
			// null.
			switch ( Type )
			{
				case MelvoVik.HWP.Constants.ParameterItem.PIT_NULL:	// NULL 값
					Data = _br.ReadUInt32();
					break;
				case MelvoVik.HWP.Constants.ParameterItem.PIT_BSTR:	// BSTR 타입
					ushort cch = _br.ReadUInt16();
					Data = new string( _br.ReadChars( cch ) );
					break;
				case MelvoVik.HWP.Constants.ParameterItem.PIT_I1:		// char
					Data = ( sbyte )_br.ReadUInt32();
					break;
				case MelvoVik.HWP.Constants.ParameterItem.PIT_I2:		// short
					Data = ( short )_br.ReadUInt32();
					break;
				case MelvoVik.HWP.Constants.ParameterItem.PIT_I4:		// long
					Data = ( int )_br.ReadUInt32();
					break;
				case MelvoVik.HWP.Constants.ParameterItem.PIT_I:		// int
					Data = ( int )_br.ReadUInt32();
					break;
				case MelvoVik.HWP.Constants.ParameterItem.PIT_UI1:		// unsigned char
					Data = ( byte )_br.ReadUInt32();
					break;
				case MelvoVik.HWP.Constants.ParameterItem.PIT_UI2:		// unsigned short
					Data = ( ushort )_br.ReadUInt32();
					break;
				case MelvoVik.HWP.Constants.ParameterItem.PIT_UI4:		// unsigned long
					Data = ( uint )_br.ReadUInt32();
					break;
				case MelvoVik.HWP.Constants.ParameterItem.PIT_UI:		// unsigned int
					Data = ( uint )_br.ReadUInt32();
					break;
				case MelvoVik.HWP.Constants.ParameterItem.PIT_SET:	// 하나의 Set 타입
					Data = new HLParamSet( _br );
					break;
				case MelvoVik.HWP.Constants.ParameterItem.PIT_ARRAY:	// Set 타입 배열
					// The array length is 16 bits, unlike the 32-bit item count at the start of a
					// set.
					short nCount = _br.ReadInt16();
					HLParamSet[] items = new HLParamSet[nCount];
					for ( int i = 0; i < nCount; i++ )
						items[i] = new HLParamSet( _br );
					Data = items;
					break;
				case MelvoVik.HWP.Constants.ParameterItem.PIT_BINDATA:
					Data = _br.ReadUInt16();
					break;
			}
		}
	}
}
