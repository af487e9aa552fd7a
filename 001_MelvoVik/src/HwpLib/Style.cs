/*
 * Parses a style record: two length-prefixed UTF-16 names, a property byte, the next style ID, a
 * language ID, and then paragraph-shape and character-shape IDs. Both shape IDs are resolved
 * through HLDocInfo.CurrentDocInfo while the record is parsed, so the paragraph and character
 * shapes must already be loaded when a style is read. The resolved objects are kept next to their
 * raw IDs.
 */
using System;
using System.IO;
using System.Text;

using HwpLib.HWP;

namespace HwpLib
{
	public class Style
	{
		#region Const

		/// <summary>
		/// Mask for the low two bits of the property byte, which select the style type.
		/// </summary>
		private const byte PROPERTY_STYLE_TYPE = 3;

		#endregion

		#region Fields

		private string szLocalName;
		private string szEnglishName;
		private byte bProperty;
		private byte bNextStyleID;
		private Int16 nLanguageID;
		private UInt16 wParaShapeID;
		private ParaShape refParaShape;
		private UInt16 wCharShapeID;
		private CharShape refCharShape;
		#endregion

		#region Constructors

		public Style(HwpRecord _record)
		{
			if(_record.ID != TagID.HWPTAG_STYLE)
				throw new HLInvalidTagException(TagID.HWPTAG_STYLE, _record.ID);

			MemoryStream memStm = new MemoryStream(_record.Data);
			BinaryReader br = new BinaryReader(memStm);

			// The length prefix counts UTF-16 characters, so twice that many bytes are read; a
			// length of 0 gives an empty name.
			ushort wLocal = br.ReadUInt16();
			byte[] btLocal = br.ReadBytes(wLocal * 2);
			this.szLocalName = Encoding.Unicode.GetString(btLocal);

			// The English name follows directly and uses the same length-prefixed layout.
			ushort wEnglish = br.ReadUInt16();
			byte[] btEnglish = br.ReadBytes(wEnglish * 2);
			this.szEnglishName = Encoding.Unicode.GetString(btEnglish);

			this.bProperty = br.ReadByte();
			this.bNextStyleID = br.ReadByte();
			this.nLanguageID = br.ReadInt16();
			this.wParaShapeID = br.ReadUInt16();
			this.wCharShapeID = br.ReadUInt16();

			// These IDs are passed unchanged, unlike ParaShape's border-fill ID, which is reduced
			// by one before lookup.
			this.refParaShape = HLDocInfo.CurrentDocInfo.GetParaShape(this.wParaShapeID);
			this.refCharShape = HLDocInfo.CurrentDocInfo.GetCharShape(this.wCharShapeID);

			br.Close();
			memStm.Close();
		}

		#endregion

		#region Properties

		public string LocalName { get { return this.szLocalName; } }
		public string EnglishName { get { return this.szEnglishName; } }
		/// <summary>
		/// PROPERTY_STYLE_TYPE(3)을 Mask로 가지고 있으며, 문단 스타일, 글자 스타일
		/// </summary>
		public string StyleType { get { return HLConstant.STYLE_TYPE[this.bProperty & Style.PROPERTY_STYLE_TYPE]; } }
		/// <summary>
		/// 다음 스타일에 대한 스타일 ID를 저장한다.
		/// </summary>
		public byte NextStyleID { get { return this.bNextStyleID; } }
		/// <summary>
		/// 대화상자(언어별 - 한글, 영어, 한자, 일어, 기타, 기호, 사용자)를 나타낸다.
		/// </summary>
		public Int16 LanguageID { get { return this.nLanguageID; } }
		/// <summary>
		/// 문단 모양 레코드 테이블의 레코드를 참조하기 위한 인덱스 값을 저장한다.
		/// </summary>
		public UInt16 ParaShapeID { get { return this.wParaShapeID; } }
		/// <summary>
		/// 글자 모양 레코드 테이블의 레코드를 참조하기 위한 인덱스 값을 저장한다.
		/// </summary>
		public UInt16 CharShapeID { get { return this.wCharShapeID; } }

		public ParaShape ParaShape { get { return this.refParaShape; } }
		public CharShape CharShape { get { return this.refCharShape; } }

		#endregion

		#region

		public override string ToString()
		{
			// Every field is printed as its raw value except the style type, which is decoded
			// through STYLE_TYPE.
			return string.Format(
				"Local name: {0}" +
				", English name: {1}" +
				", Property: {2}" +
				", Style Type: {3}" +
				", Next Style ID: {4}" +
				", Language ID: {5}" +
				", ParaShape ID: {6}" +
				", CharShape ID: {7}",
				this.szLocalName, this.szEnglishName, this.bProperty.ToString(), this.StyleType.ToString(), this.bNextStyleID.ToString(), this.nLanguageID.ToString(), this.wParaShapeID.ToString(), this.wCharShapeID.ToString()
				);
		}

		#endregion
	}
}
