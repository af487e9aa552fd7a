/*
 * Holds seven stage (level) definitions for paragraph numbering, together with a current counter
 * for each stage. The definitions come either from a built-in default set or from a numbering
 * record, whose trailing bytes supply the starting counters. Callers advance the counters with
 * IncreaseNumbering and read them back with GetNumbering. Advancing a stage resets every deeper
 * stage to 1, so a lower-level list restarts under each new higher-level item.
 */
using System.IO;
using System.Text;

using HwpLib.HWP;

namespace HwpLib
{
    public class Numbering
    {
		public struct Stage
		{
			private uint dwProperty;
			private short nWidth;
			private short nDistance;
			private uint dwFaceID;
			private string szFormat;

			public Stage(uint _dwProperty, short _nWidth, short _nDistance, uint _dwFaceID, string _szFormat)
			{
				this.dwProperty = _dwProperty;
				this.nWidth = _nWidth;
				this.nDistance = _nDistance;
				this.dwFaceID = _dwFaceID;
				this.szFormat = _szFormat;
			}

			/// <summary>
			/// Reads a fixed 12-byte header, then a format string prefixed by its length. The
			/// length counts UTF-16 characters, so wLen * 2 bytes are read; a length of 0 gives an
			/// empty string.
			/// </summary>
			public Stage(BinaryReader _br)
			{
				this.dwProperty = _br.ReadUInt32();
				this.nWidth = _br.ReadInt16();
				this.nDistance = _br.ReadInt16();

				this.dwFaceID = _br.ReadUInt32();
				ushort wLen = _br.ReadUInt16();
				byte[] btTemp = _br.ReadBytes(wLen * 2);
				this.szFormat = Encoding.Unicode.GetString(btTemp);
			}

			public uint Property { get { return this.dwProperty; } }
			/// <summary>
			/// Bits 5 and above form the style index. The cast to byte keeps only the low eight
			/// bits of that shifted value.
			/// </summary>
			public byte NumberingIndex { get { return (byte)(this.dwProperty >> 5); } }
			/// <summary>
			/// Example: property 268 (binary 100001100) gives 268 &gt;&gt; 5 = 8 for the style
			/// index, align index 0, and both the width-by-text-size and auto-tab bits set.
			/// </summary>
			public string NumberingStyle { get { return HLConstant.NUMBERING_STYLE[this.dwProperty >> 5]; } }
			public string Align { get { return HLConstant.PARA_ALIGN_TYPE[this.dwProperty & 3]; } }
			public bool IsWidthByTextSize { get { return (this.dwProperty & 4) == 4; } }
			public bool IsAutoTab { get { return (this.dwProperty & 8) == 8; } }
			public string DistanceType { get { return HLConstant.PARA_DISTANCE_TYPE[(this.dwProperty & 16) >> 4]; } }
			public int Width { get { return this.nWidth; } }
			public int Distance { get { return this.nDistance; } }
			public uint FaceID { get { return this.dwFaceID; } }
			public string Format { get { return this.szFormat; } }

			public override string ToString()
			{
				// The numbering style is argument {9} but appears on the first output line, so the
				// placeholder order differs from the argument order.
				return string.Format(
					"\t\tProperty: {0}" +
					"\t               Format: {1}"+
					"\tNumbering Style: {9}" +
					"\r\n\t\t   Width: {2}" +
					"\t             Distance: {3}"+
					"\t           Face: {4:X}" +
					"\r\n\t\t   Align: {5}" +
					"\tIs width by text size: {6}" +
					"\t    Is auto tab: {7}" +
					"\t    Distance type: {8}",
					this.dwProperty, 
					this.Format,
					this.Width,
					this.Distance,
					this.FaceID,
					this.Align,
					this.IsWidthByTextSize,
					this.IsAutoTab,
					this.DistanceType,
                    this.NumberingStyle
				);
			}
		}

		/// <summary>
		/// The count is fixed at seven; the record parser, the counter arrays and ToString all
		/// assume it.
		/// </summary>
		private const int NUMBERING_STAGE_COUNT = 7;

		/// <summary>
		/// One definition per stage, with index 0 as the outermost level.
		/// </summary>
		private Stage[] lstStage;
		/// <summary>
		/// The current number at each stage, parallel to lstStage.
		/// </summary>
		private int[] nStageIndex;

		public Numbering()
		{
			this.lstStage = new Stage[NUMBERING_STAGE_COUNT];
			// The defaults use width 0, distance 50 and face 0xffffffff for every stage. The
			// property alternates between 12 (style index 0) and 268 (style index 8), and the last
			// stage uses 44 (style index 1).
			this.lstStage[0] = new Numbering.Stage(12u, 0, 50, 0xffffffff, "^1.");
			this.lstStage[1] = new Numbering.Stage(268u, 0, 50, 0xffffffff, "^2.");
			this.lstStage[2] = new Numbering.Stage(12u, 0, 50, 0xffffffff, "^3)");
			this.lstStage[3] = new Numbering.Stage(268u, 0, 50, 0xffffffff, "^4)");
			this.lstStage[4] = new Numbering.Stage(12u, 0, 50, 0xffffffff, "(^5)");
			this.lstStage[5] = new Numbering.Stage(268u, 0, 50, 0xffffffff, "(^6)");
			this.lstStage[6] = new Numbering.Stage(44u, 0, 50, 0xffffffff, "^7");
			// Every counter starts at 1.
			this.nStageIndex = new int[] { 1, 1, 1, 1, 1, 1, 1 };
		}

		public Numbering(HwpRecord _record)
		{
			if(_record.ID != TagID.HWPTAG_NUMBERING)
				throw new HLInvalidTagException(TagID.HWPTAG_NUMBERING, _record.ID);

			MemoryStream memStm = new MemoryStream(_record.Data);
			BinaryReader br = new BinaryReader(memStm);

			this.lstStage = new Stage[NUMBERING_STAGE_COUNT];
			for(int i = 0; i < NUMBERING_STAGE_COUNT; i++)
				this.lstStage[i] = new Stage(br);

			long iTemp;
			this.nStageIndex = new int[NUMBERING_STAGE_COUNT];
			// This is the number of bytes left after the seven stage definitions, and it decides
			// how the starting numbers are encoded.
			iTemp = _record.Size - br.BaseStream.Position;

			
			// When exactly 2 bytes remain, one 16-bit start value applies to all seven stages, and
			// a stored 0 becomes 1. For example, a stored 0 gives counters {1,1,1,1,1,1,1}.
			if(iTemp == 2)
			{
				int s = br.ReadInt16();
				if(s == 0)
					s = 1;
				for(int i = 0; i < 7; i++)
					this.nStageIndex[i] = s;
			}
			else
			{
				// Otherwise a 16-bit value is skipped and seven 32-bit start values follow. If
				// fewer bytes remain, ReadInt32 throws EndOfStreamException.
				br.ReadInt16();
				for(int i = 0; i < 7; i++)
					this.nStageIndex[i] = br.ReadInt32();
			}
			

			br.Close();
			memStm.Close();
		}
		
		public Stage this[int _index]
		{
			get
			{
				// Valid indexes run from 0 to 6; anything else throws HLInvalidIndexException.
				if(_index < 0 || _index >= this.lstStage.Length)
					throw new HLInvalidIndexException();

				return this.lstStage[_index];
			}
		}

		/// <summary>
		/// Example: counters {2,3,4,1,1,1,1} with _stage 0 become {3,1,1,1,1,1,1}. This method does
		/// no range check of its own, so an index outside 0..6 fails with the array's exception.
		/// </summary>
		public void IncreaseNumbering(int _stage)
		{
			this.nStageIndex[_stage]++;
			for(int i = _stage + 1; i < NUMBERING_STAGE_COUNT; i++)
				this.nStageIndex[i] = 1;
		}

		public int GetNumbering(int _stage)
		{
			return this.nStageIndex[_stage];
		}

		public override string ToString()
		{
			string szTemp = string.Empty;
			// Every stage except the last is followed by CRLF, so the result has no trailing line
			// break.
			for(int i = 0; i < NUMBERING_STAGE_COUNT - 1; i++)
				szTemp += "\tStage " + (i + 1) + ":\r\n" + this.lstStage[i].ToString() + "\r\n";
			szTemp += "\tStage " + (NUMBERING_STAGE_COUNT) + ":\r\n" + this.lstStage[NUMBERING_STAGE_COUNT - 1].ToString();
			return szTemp;
		}

		/// <summary>
		/// Each call builds a new instance, so callers never share counter state.
		/// </summary>
		public static Numbering DefaultNumbering()
		{
			return new Numbering();
		}
    }
}
