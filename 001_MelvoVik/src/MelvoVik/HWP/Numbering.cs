using System;
using System.IO;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
	// HWPTAG_NUMBERING - 번호 문단 정의
	public class Numbering
	{
		/// <summary>
		/// 수준 개수
		/// </summary>
		private const int NUMBERING_STAGE_COUNT = 7;

		/// <summary>
		/// 수준 별 정보
		/// </summary>
		private Stage[] lstStage;
		/// <summary>
		/// 수준별 시작번호 정보
		/// </summary>
		private int[] nStageIndex;
		
		/// <summary>
		/// 일반적인 차례나 색인(pages 등에서 사용하는 목차)에 사용되는 수준별 번호 문단
		/// </summary>
		public Numbering()
		{
			lstStage = new Stage[NUMBERING_STAGE_COUNT];
			lstStage[0] = new Stage( 0x0000000C, 0x0000, 0x0032, 0xffffffff, "^1." );
			lstStage[1] = new Stage( 0x0000010C, 0x0000, 0x0032, 0xffffffff, "^2." );
			lstStage[2] = new Stage( 0x0000000C, 0x0000, 0x0032, 0xffffffff, "^3)" );
			lstStage[3] = new Stage( 0x0000010C, 0x0000, 0x0032, 0xffffffff, "^4)" );
			lstStage[4] = new Stage( 0x0000000C, 0x0000, 0x0032, 0xffffffff, "(^5)" );
			lstStage[5] = new Stage( 0x0000010C, 0x0000, 0x0032, 0xffffffff, "(^6)" );
			lstStage[6] = new Stage( 0x0000002C, 0x0000, 0x0032, 0xffffffff, "^7" );

			nStageIndex = new int[] { 1, 1, 1, 1, 1, 1, 1 };
		}

		/// <summary>
		/// HWP 바이너리 스트림으로부터 Numbering 정보를 기록한다.
		/// </summary>
		/// <param name="_info">문서 전체에 대한 정보</param>
		/// <param name="_record">HWPTAG_NUMBERING이 담긴 레코드</param>
		internal Numbering(DocumentInfo _info, UInt32 _version, HwpRecord _record )
		{
			if ( _record.ID != TagID.HWPTAG_NUMBERING )
				throw new HWPInvalidTagException( TagID.HWPTAG_NUMBERING, _record.ID );

			MemoryStream ms = new MemoryStream( _record.Data );
			BinaryReader br = new BinaryReader( ms );
			
			// 수준 별 정보
			lstStage = new Stage[NUMBERING_STAGE_COUNT];
			for ( int i = 0; i < NUMBERING_STAGE_COUNT; i++ )
				lstStage[ i ] = new Stage( br );

			// 수준별 시작번호 정보
			nStageIndex = new int[ NUMBERING_STAGE_COUNT ];
			long remains = _record.Size - br.BaseStream.Position;
			if ( remains == 2 )
			{
				int num = br.ReadInt16();
				if ( num == 0 )
					num = 1;
				for ( int i = 0; i < NUMBERING_STAGE_COUNT; i++ )
					nStageIndex[i] = num;
			}
			else
			{
				Int16 reserved = br.ReadInt16();

				for ( int i = 0; i < NUMBERING_STAGE_COUNT; i++ )
					nStageIndex[ i ] = br.ReadInt32();
			}
			br.Close();
			ms.Close();
		}

		/// <summary>
		/// 지정된 수준의 정보
		/// </summary>
		public Stage this[ Int32 _index ]
		{
			get
			{
				if ( ( _index < 0 ) || ( _index >= lstStage.Length ) )
					throw new MelvoVik.OfficeInterop.InvalidIndexException( _index.ToString() );

				return lstStage[ _index ];
			}
		}
		
		/// <summary>
		/// 지정된 수준의 시작 번호를 증가시킨다.
		/// </summary>
		/// <param name="_stage">수준</param>
		public void IncreaseNumbering( int _stage )
		{
			++nStageIndex[ _stage ];

			for ( int i = _stage + 1; i < NUMBERING_STAGE_COUNT; i++ )
				nStageIndex[ i ] = 1;
		}

		/// <summary>
		/// 지정된 수준의 시작 번호를 가져온다.
		/// </summary>
		/// <param name="_stage">수준</param>
		/// <returns>시작 번호</returns>
		public int GetNumbering( int _stage )
		{
			return nStageIndex[ _stage ];
		}

		/// <summary>
		/// Numbering의 정보를 가져온다
		/// </summary>
		/// <returns>Numbering의 정보</returns>
		public override string ToString()
		{
			string sRst = string.Empty;
			for ( int i = 0; i < 6; i++ )
				sRst += "\tStage " + ( i + 1 ).ToString() + ":\r\n" + lstStage[i].ToString() + "\r\n";
			sRst += "\tStage " + NUMBERING_STAGE_COUNT.ToString() + ":\r\n" + lstStage[6].ToString();

			return sRst;
		}

		/// <summary>
		/// 기본 번호 문단 정의를 만든다.
		/// </summary>
		/// <returns>기본 Numbering</returns>
		public static Numbering DefaultNumbering()
		{
			Numbering numbering = new Numbering();
			return numbering;
		}

		/// <summary>
		/// 수준 별 정보
		/// </summary>
		public struct Stage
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
			/// 번호 형식
			/// </summary>
			private string szFormat;

			/// <summary>
			/// 수준 정보를 직접 작성하는 경우 사용한다.
			/// </summary>
			/// <param name="_dwProperty">문단 정렬 방식</param>
			/// <param name="_nWidth">폭</param>
			/// <param name="_nDistance">거리</param>
			/// <param name="_dwFaceID">글꼴 ID</param>
			/// <param name="_szFormat">번호 형식</param>
			public Stage( uint _dwProperty, short _nWidth, short _nDistance, uint _dwFaceID, string _szFormat )
			{
				dwProperty = _dwProperty;
				nWidth = _nWidth;
				nDistance = _nDistance;
				dwFaceID = _dwFaceID;
				szFormat = _szFormat;
			}

			/// <summary>
			/// BinaryReader에서 수준 정보를 읽는다.
			/// </summary>
			/// <param name="_br">BinaryReader</param>
			public Stage( BinaryReader _br )
			{
				dwProperty = _br.ReadUInt32();
				nWidth = _br.ReadInt16();
				nDistance = _br.ReadInt16();
				dwFaceID = _br.ReadUInt32();
				ushort bytes = _br.ReadUInt16();
				byte[] data = _br.ReadBytes( bytes * 2 );
				szFormat = System.Text.Encoding.Unicode.GetString( data );
			}

			/// <summary>
			/// 속성
			/// </summary>
			public uint Property
			{
				get { return dwProperty; }
			}

			/// <summary>
			/// 수준별 문단 모양의 번호종류 인덱스
			/// </summary>
			public byte NumberingIndex
			{
				get { return ( byte )( dwProperty >> 5 ); }
			}

			/// <summary>
			/// 수준별 문단 모양의 번호종류
			/// </summary>
			public string NumberingStyle
			{
				get { return Constants.NUMBERING_STYLE[( int )( dwProperty >> 5 )]; }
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
			/// 번호 형식
			/// </summary>
			/// <remarks>
			/// <para>
			/// 문자열에 번호가 들어갈 자리는 "^lv"로 표현한다.
			/// 여기서 "l"은 '단계', "v"는 시작점에서 증분치인데 v는 무시하고 l만 취한다.
			/// </para>
			/// <c>예) ^1.</c>
			/// <para>
			/// 문자열에서 하나 이상의 위치에 낱말 ASCII Code 0x5e문자('^')가 연속적으로 두 번 입력된 경우는 '^'로 간주하고 문자열 속에 입력된 그대로 출력한다.
			/// </para>
			/// <c>예) ^^1</c>
			/// </remarks>
			/// 
			public string Format
			{
				get { return szFormat; }
			}

			/// <summary>
			/// Stage의 정보를 가져온다
			/// </summary>
			/// <returns>Stage의 정보</returns>
			public override string ToString()
			{
				return string.Format(
					"\t\tProperty: {0}\t               Format: {1}\tNumbering Style: {9}\r\n" +
					"\t\t   Width: {2}\t             Distance: {3}\t           Face: {4:X}\r\n" +
					"\t\t   Align: {5}\tIs width by text size: {6}\t    Is auto tab: {7}\t    Distance type: {8}",
					dwProperty, Format, Width, Distance, FaceID, Align, IsWidthByTextSize, IsAutoTab, DistanceType, NumberingStyle );
			}
		}
	}
}
