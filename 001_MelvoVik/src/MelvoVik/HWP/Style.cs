using System;
using System.IO;
using System.Text;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
	/// <summary>
	/// 스타일. DocumentInfo에 의해 HWPTAG_STYLE 태그가 담긴 레코드를 바탕으로 만들어진다.
	/// </summary>
	public class Style
	{

		/// <summary>
		/// 스타일 종류: 문단(0) / 글자(1)
		/// </summary>
		private const byte PROPERTY_STYLE_TYPE = 0x00000003;

		/// <summary>
		/// 한글 스타일 이름
		/// </summary>
		private string szLocalName;
		/// <summary>
		/// 영어 스타일 이름
		/// </summary>
		private string szEnglishName;
		/// <summary>
		/// 속성(Bit-Flag)
		/// </summary>
		private byte bProperty;
		/// <summary>
		/// 다음 스타일 ID
		/// </summary>
		private byte bNextStyleID;
		/// <summary>
		/// 언어 ID
		/// </summary>
		private short nLanguageID;
		/// <summary>
		/// 스타일이 지정하는 ParaShape의 id
		/// </summary>
		private ushort wParaShapeID;
		/// <summary>
		/// 스타일이 지정하는 ParaShape의 id가 가리킬 ParaShape 정보
		/// </summary>
		private ParaShape refParaShape;
		/// <summary>
		/// 스타일이 지정하는 CharShape의 id
		/// </summary>
		private ushort wCharShapeID;
		/// <summary>
		/// 스타일이 지정하는 CharShape의 id가 가리킬 CharShape 정보
		/// </summary>
		private CharShape refCharShape;

		/// <summary>
		/// HWP 바이너리 스트림으로부터 Style 정보를 기록한다
		/// </summary>
		/// <param name="_info">스타일을 지정할 CharShape, ParaShape에 대한 정보를 얻을 수 있는 DocumentInfo</param>
		/// <param name="_record">Style 정보가 들어있는 HWPTAG_STYLE 태그가 담긴 레코드</param>
		public Style( DocumentInfo _info, UInt32 _version, HwpRecord _record )
		{
			if ( _record.ID != TagID.HWPTAG_STYLE ) 
				throw new HWPInvalidTagException( TagID.HWPTAG_STYLE, _record.ID );

			MemoryStream ms = new MemoryStream( _record.Data );
			BinaryReader br = new BinaryReader( ms );
			// 스타일 이름
			UInt16 num_TM = br.ReadUInt16();
			byte[] text1 = br.ReadBytes( num_TM * 2 );
			szLocalName = System.Text.Encoding.Unicode.GetString( text1 );
			UInt16 num_En = br.ReadUInt16();
			byte[] text2 = br.ReadBytes( num_En * 2 );
			szEnglishName = System.Text.Encoding.Unicode.GetString( text2 );

			// 스타일 정보
			bProperty = br.ReadByte();
			bNextStyleID = br.ReadByte();
			nLanguageID = br.ReadInt16();
			wParaShapeID = br.ReadUInt16();
			wCharShapeID = br.ReadUInt16();

			refParaShape = _info.GetParaShape( wParaShapeID );
			refCharShape = _info.GetCharShape( wCharShapeID );

			br.Close();
			ms.Close();
		}

		/// <summary>
		/// 한글 스타일 이름 ( UTF-16LE 문자 배열 )
		/// </summary>
		public string LocalName
		{
			get { return szLocalName; }
		}

		/// <summary>
		/// 영어 스타일 이름 ( UTF-16LE 문자 배열 )
		/// </summary>
		public string EnglishName
		{
			get { return szEnglishName; }
		}

		/// <summary>
		/// 스타일 종류(문단/글자)
		/// </summary>
		/// <remarks>[bit 0-1]</remarks>
		public string StyleType
		{
			get { return Constants.STYLE_TYPE[ bProperty & PROPERTY_STYLE_TYPE ]; }
		}

		/// <summary>
		/// 다음 스타일 ID
		/// </summary>
		public byte NextStyleID
		{
			get { return bNextStyleID; }
		}

		/// <summary>
		/// 언어 ID
		/// </summary>
		public short LanguageID
		{
			get { return nLanguageID; }
		}

		/// <summary>
		/// 스타일이 지정하는 ParaShape의 ID
		/// </summary>
		public ushort ParaShapeID
		{
			get { return wParaShapeID; }
		}

		/// <summary>
		/// 스타일이 지정하는 CharShape의 ID
		/// </summary>
		public ushort CharShapeID
		{
			get { return wCharShapeID; }
		}
		
		/// <summary>
		/// 스타일이 지정하는 ParaShape
		/// </summary>
		public ParaShape ParaShape
		{
			get { return refParaShape; }
		}

		/// <summary>
		/// 스타일이 지정하는 CharShape
		/// </summary>
		public CharShape CharShape
		{
			get { return refCharShape; }
		}

		/// <summary>
		/// Style의 정보를 가져온다
		/// </summary>
		/// <returns>Style의 정보</returns>
		public override string ToString()
		{
			return string.Format( "Local name: {0}, English name: {1}, Property: {2}, Style Type: {3}, Next Style wID: {4}, Language wID: {5}, ParaShape wID: {6}, CharShape wID: {7}",
				szLocalName, szEnglishName, bProperty.ToString(), StyleType.ToString(), bNextStyleID.ToString(),
				nLanguageID.ToString(), wParaShapeID.ToString(), wCharShapeID.ToString() );
		}
	}
}
