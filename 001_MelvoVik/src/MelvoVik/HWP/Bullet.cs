using System;
using System.IO;
using System.Text;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
	// HWPTAG_BULLET - 글머리표 문단 정의
	public class Bullet
	{
		/// <summary>
		/// 문단 정렬 방식 등
		/// </summary>
		private uint dwProperty;
		/// <summary>
		/// 폭
		/// </summary>
		private short nWidth;
		/// <summary>
		/// 거리
		/// </summary>
		private short nDistance;
		/// <summary>
		/// 글꼴 id
		/// </summary>
		private uint dwFaceID;
		/// <summary>
		/// 글머리표 문자
		/// </summary>
		private char chHead;

		/// <summary>
		/// 글머리표 기본값
		/// </summary>
		internal Bullet() { }

		/// <summary>
		/// HWP 바이너리 스트림으로부터 Bullet 정보를 기록한다.
		/// </summary>
		/// <param name="_info">문서 전체에 대한 정보</param>
		/// <param name="_record">HWPTAG_BULLET이 담긴 레코드</param>
		internal Bullet( DocumentInfo _info, UInt32 _version, HwpRecord _record )
		{
			if ( _record.ID != TagID.HWPTAG_BULLET ) 
				throw new HWPInvalidTagException( TagID.HWPTAG_BULLET, _record.ID );

			MemoryStream ms = new MemoryStream( _record.Data );
			BinaryReader br = new BinaryReader( ms, System.Text.Encoding.Unicode );
			dwProperty = br.ReadUInt32();
			nWidth = br.ReadInt16();
			nDistance = br.ReadInt16();
			dwFaceID = br.ReadUInt32();
			chHead = br.ReadChar();
			br.Close();
			ms.Close();
		}

		/// <summary>
		/// 속성
		/// </summary>
		public uint Property
		{
			get { return dwProperty; }
		}

		/// <summary>
		/// 정렬 방식
		/// </summary>
		public string Align
		{
			get { return Constants.PARA_ALIGN_TYPE[( int )dwProperty & 0x00000003]; }
		}
		/// <summary>
		/// 제목 문단 폭 결정 방식
		/// </summary>
		public bool IsWidthByTextSize
		{
			get { return ( ( dwProperty & 0x00000004 ) == 0x00000004 ); }
		}

		/// <summary>
		/// 자동 내어 쓰기
		/// </summary>
		public bool IsAutoTab
		{
			get { return ( ( dwProperty & 0x00000008 ) == 0x00000008 ); }
		}

		/// <summary>
		/// 번호 길이에 대한 distance 기준
		/// </summary>
		public string DistanceType
		{
			get { return Constants.PARA_DISTANCE_TYPE[( ( int )dwProperty & 0x00000010 ) >> 4]; }
		}

		/// <summary>
		/// 번호 너비
		/// </summary>
		public int Width
		{
			get { return nWidth; }
		}
		/// <summary>
		/// 번호 길이
		/// </summary>
		public int Distance
		{
			get { return nDistance; }
		}
		/// <summary>
		/// 글꼴 ID
		/// </summary>
		public uint FaceID
		{
			get { return dwFaceID; }
		}
		/// <summary>
		/// 글머리표 문자
		/// </summary>
		public char HeadCharacter
		{
			get { return chHead; }
		}

		/// <summary>
		/// Bullet의 정보를 가져온다
		/// </summary>
		/// <returns>Bullet의 정보</returns>
		public override string ToString()
		{
			return string.Format(
				"Property: {0}, Character: {1}, Width: {2}, Distance: {3}, Face: {4:X}, Align: {5}, Is width by text size: {6}, Is auto tab: {7}, Distance type: {8}",
				dwProperty, HeadCharacter, Width, Distance, FaceID, Align, IsWidthByTextSize, IsAutoTab, DistanceType );
		}
	}
}
