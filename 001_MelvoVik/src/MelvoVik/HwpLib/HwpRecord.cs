using System;
using System.IO;
using System.Collections.Generic;

namespace MelvoVik.HwpLib
{
	/// <summary>
	/// DocInfo, BodyText 내의 Record 구조
	/// </summary>
	public class HwpRecord
	{
		public TagID ID
		{
			get;
			private set;
		}

		public uint Level
		{
			get;
			private set;
		}

		public uint Size
		{
			get;
			private set;
		}

		public byte[] Data
		{
			get;
			private set;
		}

		/// <summary>
		/// 자식 노드들
		/// </summary>
		public IList<HwpRecord> Children
		{
			get;
			private set;
		} = new List<HwpRecord>();

        /// <summary>
        /// 자식 노드의 수
        /// </summary>
        public int Count
        {
            get => Children.Count;
        }

		/// <summary>
		/// 이전 원소
		/// </summary>
		public HwpRecord Prev
		{
			get;
			set;
		}

		/// <summary>
		/// 다음 원소
		/// </summary>
		public HwpRecord Next
		{
			get;
			set;
		}

		/// <summary>
		/// 첫 번째 자식 노드를 떼어낸다
		/// </summary>
		public HwpRecord Pop()
		{
			if (Count == 0) 
				return null;
			
			HwpRecord rec = Children[0];

			Children.RemoveAt(0);

			return rec;
		}

		public HwpRecord GetChild(int _index)
		{
			if (_index < 0 || _index >= Count)
				return null;

			return Children[_index];
		}

		/// <summary>
		/// 원소 추가
		/// </summary>
		public void AddChild(HwpRecord _record)
		{
			if (Children.Contains(_record))
				return;

			/// 기존 Record에 연결
			if (Children.Count > 0)
			{
				HwpRecord cur = Children[Count - 1];
				cur.Next = _record;
				_record.Prev = cur;
			}

			Children.Add(_record);
		}

		/// <summary>
		/// 원소 제거
		/// </summary>
		public void RemoveChild(HwpRecord _record)
		{
			if (_record.Prev != null)
				_record.Prev.Next = _record.Next;
			if (_record.Next != null)
				_record.Next.Prev = _record.Prev;
			_record.Next = null;
			_record.Prev = null;

			Children.Remove(_record);
		}

		/// <summary>
		/// 원소 제거
		/// </summary>
		public void RemoveChild(int _index)
		{
			HwpRecord rec = Children[_index];
			RemoveChild(rec);
		}

		public override string ToString()
		{
			return string.Format("TAG: {0}, SIZE: {1}, DATA: {2}",
				ID, Size, System.BitConverter.ToString(Data));
		}

		public static HwpRecord CreateFrom(BinaryReader br)
		{
			// tag_id	Level	Size	(4096)
			// 0 	        ~	9	    ~	19
			// 20	        ~	29	    ~	31
			// TAG_ID	    LEVEL	Size	Size ≥ 4095

			uint first = br.ReadUInt32();
			uint size = (first >> 20) & 0xFFF;

			/// 확장된 크기(Size가 4095 이상)
			if (size == 0xFFF)                 
				size = br.ReadUInt32();

			/// 남은 데이터보다 큰 크기는 읽을 수 없음
			if (size > int.MaxValue)
				throw new EndOfStreamException();
			if (br.BaseStream.CanSeek && size > br.BaseStream.Length - br.BaseStream.Position)
				throw new EndOfStreamException();

			byte[] data = br.ReadBytes((int)size);
			if (data.Length < size)
				throw new EndOfStreamException();

			return new HwpRecord
			{
				ID = (TagID)(first & 0x3FF),
				Level = (first >> 10) & 0x3FF,
				Size = size,
				Data = data
			};
		}
	}
}
