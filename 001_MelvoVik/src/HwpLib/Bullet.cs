/*
 * Parses one bullet-definition record into fixed fields and decodes bits of its property word on
 * demand. The constructor rejects any record whose tag is not the bullet tag, then reads the
 * payload front to back in a fixed order. The getters turn the stored property word into strings
 * through the HLConstant tables and into booleans.
 */
using System.IO;
using System.Text;

using HwpLib.HWP;

namespace HwpLib
{
	public class Bullet
	{
		private uint dwProperty;
		private short nWidth;
		private short nDistance;
		private uint dwFaceID;
		private char chHead;

		public Bullet(HwpRecord _record)
		{
			if(_record.ID != TagID.HWPTAG_BULLET)
				throw new HLInvalidTagException(TagID.HWPTAG_BULLET, _record.ID);

			MemoryStream memStm = new MemoryStream(_record.Data);
			// Encoding.Unicode makes ReadChar consume one 2-byte UTF-16 code unit, which is how
			// the head character is stored after the face ID.
			BinaryReader br = new BinaryReader(memStm, Encoding.Unicode);

			this.dwProperty = br.ReadUInt32();
			this.nWidth = br.ReadInt16();
			this.nDistance = br.ReadInt16();
			this.dwFaceID = br.ReadUInt32();
			this.chHead = br.ReadChar();

			br.Close();
			memStm.Close();
		}

		public uint Property { get { return this.dwProperty; } }
		/// <summary>
		/// The low two bits index the alignment table. For example, property 13 (binary 1101) gives
		/// align index 1, and both the width-by-text-size bit and the auto-tab bit are set.
		/// </summary>
		public string Align { get { return HLConstant.PARA_ALIGN_TYPE[this.dwProperty & 3]; } }
		public bool IsWidthByTextSize { get { return (this.dwProperty & 4) == 4; } }
		public bool IsAutoTab { get { return (this.dwProperty & 8) == 8; } }
		/// <summary>
		/// Bit 4 is shifted down to 0 or 1 so it can index the two-entry distance-type table.
		/// </summary>
		public string DistanceType { get { return HLConstant.PARA_DISTANCE_TYPE[(this.dwProperty & 16) >> 4]; } }
		public int Width { get { return this.nWidth; } }
		public int Distance { get { return this.nDistance; } }
		public uint FaceID { get { return this.dwFaceID; } }
		public char HeadCharacter { get { return this.chHead; } }

		public override string ToString()
		{
			return string.Format(
					"Property: {0}" +
					", Character: {1}" +
					", Width: {2}" +
					", Distance: {3}" +
					", Face: {4:X}" +
					", Align: {5}" +
					", Is width by text size: {6}" +
					", Is auto tab: {7}" +
					", Distance type: {8}",
					this.dwProperty,
					this.HeadCharacter,
					this.Width,
					this.Distance,
					this.FaceID,
					this.Align,
					this.IsWidthByTextSize,
					this.IsAutoTab,
					this.DistanceType
				);
		}
	}
}
