using System;
using System.IO;
using System.Collections.Generic;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
	/// <summary>
	/// 탭에 대한 정보.
	/// HWPTAG_TAB_DEF 태그로 DocInfo에 전체 문서의 탭을 정의하는 구조가 있다.
	/// HWP 파일에 "TabDef" Structure로 기록되어 있고, 이 class로 정의 한다.
	/// </summary>
	public class TabDef
	{
		uint dwProperty;

		int nCount;

		List<TabInfo> lstTabInfo;

		// 여러 개의 위치 탭 정보
		public struct TabInfo
		{
			int nTabPosition;	// 탭의 위치 (4 byte)
			byte bTabType;		// 탭 종류 (1 byte)
			byte bFillType;		// 채움 종류 (1 byte)
			

			// 직접 지정
			public TabInfo( int _nTabPosition, byte _bTabType, byte _bFillType )
			{
				nTabPosition = _nTabPosition;
				bTabType = _bTabType;
				bFillType = _bFillType;
			}

			/// <summary>
			/// HWP 스트림에서 읽어 정보를 기록한다.
			/// </summary>
			/// <param name="_br">BinaryReader</param>
			public TabInfo( BinaryReader _br )
			{
				nTabPosition = _br.ReadInt32();
				bTabType = _br.ReadByte();
				bFillType = _br.ReadByte();
				// 2바이트(한 바이트씩) reserved
				_br.ReadBytes(2);
			}

			/// <summary>
			/// 탭의 위치
			/// </summary>
			public int TabPosition
			{
				get { return nTabPosition; }
			}

			/// <summary>
			/// 탭의 종류
			/// </summary>
			public string TabType
			{
				get { return Constants.TAB_TYPE[(int)bTabType]; }
			}
			/// <summary>
			/// 채움 종류
			/// </summary>
			public string FillType
			{
				get { return Constants.COMMON_LINE_SHAPE[(int)bFillType]; }
			}

			/// <summary>
			/// TabInfo의 정보를 가져온다
			/// </summary>
			/// <returns>TabInfo의 정보</returns>
			public override string ToString()
			{
				return string.Format( "탭의 위치: {0}, 탭의 종류: {1}, 채움 종류: {2}",
					TabPosition, TabType, FillType );
			}
		}

		public TabDef( HwpRecord _record )
		{
			if ( _record.ID != TagID.HWPTAG_TAB_DEF )
				throw new HWPInvalidTagException( TagID.HWPTAG_TAB_DEF, _record.ID );

			MemoryStream ms = new MemoryStream( _record.Data );
			BinaryReader br = new BinaryReader( ms );
			dwProperty = br.ReadUInt32();
			nCount = br.ReadInt32();
			// 각 TabInfo는 8 byte이므로 레코드에 남은 데이터 크기 이상으로 미리 잡지 않는다.
			long nMaxByData = ( ms.Length - ms.Position ) / 8;
			lstTabInfo = new List<TabInfo>( ( nCount > 0 ) ? ( int )Math.Min( nCount, Math.Max( nMaxByData, 1 ) ) : 1 );
			for ( int i = 0; i < nCount; i++ )
			{
				TabInfo t = new TabInfo( br );
				lstTabInfo.Add( t );
			}
			br.Close();
		}

		/// <summary>
		/// 탭 속성
		/// </summary>
		public uint Property
		{
			get { return dwProperty; }
		}

		/// <summary>
		/// 탭 개수
		/// </summary>
		public int Count
		{
			get { return nCount; }
		}

		/// <summary>
		/// 문단의 왼쪽 끝에 자동으로 탭을 넣을지 여부. 표 32의 속성 비트 0.
		/// </summary>
		public bool IsAutoTabAtLeftInParagraph
		{
			get { return ( ( dwProperty & 0x00000001 ) == 0x00000001 ); }
		}

		/// <summary>
		/// 문단의 오른쪽 끝에 자동으로 탭을 넣을지 여부. 표 32의 속성 비트 1.
		/// </summary>
		public bool IsAutoTabAtRightInParagraph
		{
			get { return ( ( dwProperty & 0x00000002 ) == 0x00000002 ); }
		}
		
		public TabInfo[] TabInformations
		{
			get { return lstTabInfo.ToArray(); }
		}

		/// <summary>
		/// TabDef의 정보를 가져온다
		/// </summary>
		/// <returns>TabDef의 정보</returns>
		public override string ToString()
		{
			string sRst = string.Format( "Is auto tab at left in paragraph: {0}, Is auto tab at right in paragraph: {1}, Count: {2}",
				IsAutoTabAtLeftInParagraph, IsAutoTabAtRightInParagraph, Count );

			foreach ( TabInfo ti in lstTabInfo )
				sRst += ", " + ti.ToString();

			return sRst;
		}
	}
}
