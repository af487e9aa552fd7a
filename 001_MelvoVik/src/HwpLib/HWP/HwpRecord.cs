using System;
using System.Collections.Generic;
using System.IO;

namespace HwpLib.HWP
{
	/// <summary>
	/// HwpRecord는 한글 파일에서 레코드 하나를 저장한다.  
	/// </summary>
	public class HwpRecord
	{
		/// <summary>
		/// 레코드 헤더.
		/// </summary>
		/// <remarks>
		/// 4바이트 (unsigned int) 비트
		/// 0 ~ 9 : 레코드 태그 ID
		/// 10 ~ 19 : 레벨
		/// 20 ~ 31 : 레코드 크기 (0xFFF면 뒤에 4바이트가 추가로 더 붙는다. 최대 크기 : 0xFFFFFFFF)
		/// </remarks>
		protected uint m_dwHeader;
		
		/// <summary>
		/// 레코드의 실제 크기.
		/// </summary>
		protected uint m_dwSize;
		
		/// <summary>
		/// 실제 데이터.
		/// </summary>
		protected byte[] m_pbData;
		
		/// <summary>
		/// 레코드 ID.
		/// </summary>
		public TagID ID
		{
			get { return (TagID)(m_dwHeader & 0x3ff); }
		}

		/// <summary>
		/// 레벨.
		/// </summary>
		public uint Level
		{
			get { return (m_dwHeader >> 10) & 0x3ff; }
		}
		
		/// <summary>
		/// 레코드 크기.
		/// </summary>
		public uint Size
		{
			get { return m_dwSize; }
		}

		/// <summary>
		/// 실제 데이터(읽기 전용).
		/// </summary>
		public byte[] Data
		{
			get { return m_pbData; }
		}
		
		/// <summary>
		/// 레코드의 하위 레코드(읽기 전용).
		/// </summary>
		public HwpRecord[] Children
		{
			get { return m_lstChild.ToArray(); }
		}
		
		/// <summary>
		/// 하위 레코드 개수.
		/// </summary>
		public int Count
		{
			get { return m_lstChild.Count; }
		}

		/// <summary>
		/// 스트림으로부터 레코드 데이터를 파싱한다.
		/// </summary>
		/// <param name="_stream">HWP 데이터 스트림</param>
		private void ReadFromStream(Stream _stream)
		{
			BinaryReader br = new BinaryReader(_stream);
			ReadFromBinaryReader(br);
		}
		
		/// <summary>
		/// BinaryReader로부터 레코드 데이터를 파싱한다.
		/// </summary>
		/// <param name="_br"></param>
		private void ReadFromBinaryReader(BinaryReader _br)
		{
			m_dwHeader = _br.ReadUInt32();
			m_dwSize = ((m_dwHeader >> 20) & 0xFFF);
			if (m_dwSize == 0xFFF)
				m_dwSize = _br.ReadUInt32();
			
			Stream baseStream = _br.BaseStream;
			if (baseStream.CanSeek)
			{
				long remaining = baseStream.Length - baseStream.Position;
				if (remaining < 0 || m_dwSize > remaining)
					throw new EndOfStreamException();
			}
			else if (m_dwSize > int.MaxValue)
			{
				throw new EndOfStreamException();
			}
			
			m_pbData = _br.ReadBytes((int)m_dwSize);
			if (m_pbData.Length < m_dwSize)
				throw new EndOfStreamException();
		}
		
		/// <summary>
		/// 범위만큼 하위 레코드를 반환한다.
		/// </summary>
		/// <param name="_begin">시작 인덱스</param>
		/// <param name="_count">개수</param>
		/// <returns>범위만큼의 하위 레코드를 담은 배열</returns>
		public HwpRecord[] GetChildren(int _begin, int _count)
		{
			return m_lstChild.GetRange(_begin, _count).ToArray();
		}
		
		/// <summary>
		/// 인덱스의 하위 레코드를 반환한다.
		/// </summary>
		/// <param name="_index">인덱스</param>
		/// <returns>인덱스에 해당하는 하위 레코드</returns>
		public HwpRecord GetChild(int _index)
		{
			return m_lstChild[_index];
		}
		
		/// <summary>
		/// 하위 레코드를 추가한다.
		/// </summary>
		/// <param name="_record">하위 레코드</param>
		public void AddChild(HwpRecord _record)
		{
			if( m_lstChild.Contains(_record) )
				return;
			
			m_lstChild.Add(_record);
		}
		
		/// <summary>
		/// 지정한 하위 레코드를 삭제한다.
		/// </summary>
		/// <param name="_record">하위 레코드</param>
		public void RemoveChild(HwpRecord _record)
		{
			m_lstChild.Remove(_record);
		}
		
		/// <summary>
		/// 지정한 인덱스상의 하위 레코드를 삭제한다.
		/// </summary>
		/// <param name="_index">하위 레코드의 인덱스</param>
		public void RemoveChild(int _index)
		{
			m_lstChild.RemoveAt(_index);
		}
		
		/// <summary>
		/// 디버깅용으로 레코드의 정보를 문자열로 반환한다.
		/// </summary>
		/// <returns>레코드 정보 문자열</returns>
		public override string ToString()
		{
			return string.Format("TAG: {0}, SIZE: {1}, DATA: {2}", ID, Size, BitConverter.ToString(m_pbData));
		}
		
		protected List<HwpRecord> m_lstChild = new List<HwpRecord>();
		
		/// <summary>
		/// Stream를 통한 생성자
		/// </summary>
		/// <param name="_stream">HWP 스트림</param>
		public HwpRecord(Stream _stream)
		{
			ReadFromStream(_stream);
		}
		
		/// <summary>
		/// BinaryReader를 통한 생성자
		/// </summary>
		/// <param name="_br">레코드 바이트 배열 BinaryReader</param>
		public HwpRecord(BinaryReader _br)
		{
			ReadFromBinaryReader(_br);
		}
	}
}
