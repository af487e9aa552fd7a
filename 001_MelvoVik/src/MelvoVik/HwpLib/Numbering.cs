/*
 * Holds the seven stages of a numbered-paragraph definition along with a running counter for each
 * stage. The constructor supplies a built-in set of stages and sets every counter to 1. Parse
 * replaces both from a record: it reads the seven stages back to back from one reader and then the
 * start numbers. IncreaseNumbering and GetNumbering then drive the counters as paragraphs are
 * numbered, and advancing a stage restarts every stage after it.
 */
namespace MelvoVik.HwpLib
{
    using System.IO;
    using System.Text;

    /// <summary>
    /// 번호 문단을 정의하는 클래스입니다.
    /// </summary>
    public class Numbering : HwpMeta
    {
        /// <summary>
        /// 번호 문단의 수준입니다.
        /// </summary>
        private const int NUMBERING_STAGE_COUNT = 7;

        /// <summary>
        /// lstStage holds the stage definitions and nStageIndex the current number for each stage.
        /// Both are created with length NUMBERING_STAGE_COUNT.
        /// </summary>
        private Stage[] lstStage;
        private int[] nStageIndex;

        /// <summary>
        /// 초기화합니다.
        /// </summary>
        public Numbering()
        {
            // Traced through the Stage constructor, 0x0C gives numbering style index 0, align
            // index 0 and distance type index 0, with both width-by-text-size and auto tab set.
            // 0x10C differs only in having style index 8, and 0x2C only in having style index 1.
            lstStage = new Stage[NUMBERING_STAGE_COUNT];
            lstStage[0] = new Stage(0x0Cu, 0, 50, null, "^1.");
            lstStage[1] = new Stage(0x10Cu, 0, 50, null, "^2.");
            lstStage[2] = new Stage(0x0Cu, 0, 50, null, "^3)");
            lstStage[3] = new Stage(0x10Cu, 0, 50, null, "^4)");
            lstStage[4] = new Stage(0x0Cu, 0, 50, null, "(^5)");
            lstStage[5] = new Stage(0x10Cu, 0, 50, null, "(^6)");
            lstStage[6] = new Stage(0x2Cu, 0, 50, null, "^7");
            nStageIndex = new int[] { 1, 1, 1, 1, 1, 1, 1 };
        }

        /// <summary>
        /// Gets numbering stage by index.
        /// </summary>
        /// <param name="_index">The index of the numbering stage.</param>
        /// <returns>The nth numbering stage.</returns>
        public Stage this[int _index] => lstStage[_index];

        /// <summary>
        /// Gets numbering stages. 
        /// </summary>
        public Stage[] Stages => lstStage;

        /// <summary>
        /// Gets numbering stage index.
        /// </summary>
        public int[] StageIndex => nStageIndex;

        /// <summary>
        /// Advances one stage and restarts every later stage at 1. For example, counters {2, 3, 4,
        /// 1, 1, 1, 1} with _stage 1 become {2, 4, 1, 1, 1, 1, 1}. _stage must be 0 to 6, or the
        /// array access throws IndexOutOfRangeException.
        /// </summary>
        public void IncreaseNumbering(int _stage)
        {
            nStageIndex[_stage]++;

            for (int i = _stage + 1; i < NUMBERING_STAGE_COUNT; i++)
                nStageIndex[i] = 1;
        }

        /// <summary>
        /// Reads a counter without changing any state; the same 0 to 6 range applies.
        /// </summary>
        public int GetNumbering(int _stage)
        {
            return nStageIndex[_stage];
        }

        public override string ToString()
        {
            string strRet = string.Empty;
            // Each of the first six stages is followed by a line break. The seventh is appended
            // separately so that the text has no trailing break.
            for (int i = 0; i < 6; i++)
                strRet += "\tStage " + (i + 1).ToString() + ":\r\n" + lstStage[i].ToString() + "\r\n";

            strRet += "\tStage " + NUMBERING_STAGE_COUNT.ToString() + ":\r\n" + lstStage[6].ToString();

            return strRet;
        }

        /// <summary>
        /// Each call returns a new instance with the constructor's built-in stages and counters,
        /// not a shared object.
        /// </summary>
        public static Numbering DefaultNumbering()
        {
            Numbering numbering = new Numbering();
            return numbering;
        }

        /// <summary>
        /// 번호 문단을 파싱합니다.
        /// </summary>
        /// <param name="context">HwpContext.</param>
        /// <param name="_record">번호 문단 레코드.</param>
        /// <returns>파싱된 Numbering 개체 반환.</returns>
        public static Numbering Parse(HwpContext context, HwpRecord _record)
        {
            using (MemoryStream ms = new(_record.Data))
            using (BinaryReader br = new(ms, Encoding.Unicode))
            {
                // The constructor builds its defaults here, and the code below then overwrites
                // both arrays.
                Numbering numbering = new();

                numbering.lstStage = new Stage[NUMBERING_STAGE_COUNT];

                for (int i = 0; i < NUMBERING_STAGE_COUNT; i++)
                {
                    // Each Stage.Parse leaves the reader just past its format string, so the
                    // stages must be read in order from the same reader.
                    numbering.lstStage[i] = Stage.Parse(context, br);
                }

                numbering.nStageIndex = new int[NUMBERING_STAGE_COUNT];

                // The two record layouts are told apart by how many bytes remain after the seven
                // stages.
                long nRemainSize = _record.Size - br.BaseStream.Position;

                // When exactly 2 bytes remain, one 16-bit start number applies to every stage,
                // with 0 treated as 1. A stored 5 sets all seven counters to 5.
                if (nRemainSize == 2)
                {
                    int nStart = br.ReadInt16();
                    if (nStart == 0) nStart = 1;
                    for (int i = 0; i < NUMBERING_STAGE_COUNT; i++)
                        numbering.nStageIndex[i] = nStart;
                }
                else
                {
                    // Otherwise, a 16-bit value is skipped and seven 32-bit start numbers follow,
                    // one per stage: 30 bytes in all. If fewer bytes remain, BinaryReader throws
                    // EndOfStreamException.
                    br.ReadInt16();
                    for (int i = 0; i < NUMBERING_STAGE_COUNT; i++)
                        numbering.nStageIndex[i] = br.ReadInt32();
                }

                return context.PushMeta(numbering);
            }
        }

        /// <summary>
        /// 번호 문단의 단계 정보입니다.
        /// </summary>
        public class Stage
        {
            /// <summary>
            /// Unpacks the property word as follows: bits 0–1 give the align index, bit 2 width by
            /// text size, bit 3 auto tab, bit 4 the distance type index, and bits 5 upward the
            /// numbering style index. Each string comes from a Constants table.
            /// </summary>
            public Stage(uint dwProperty, short width, short distance, CharShape charShape, string format)
            {
                NumberingIndex = (byte)(dwProperty >> 5);
                NumberingStyle = Constants.NUMBERING_STYLE[dwProperty >> 5];
                Align = Constants.PARA_ALIGN_TYPE[dwProperty & 0x3];
                IsWidthByTextSize = (dwProperty & 0x04) == 0x04;
                IsAutoTab = (dwProperty & 0x08) == 0x08;
                DistanceType = Constants.PARA_DISTANCE_TYPE[(dwProperty & 0x10) >> 4];

                this.Width = width;
                this.Distance = distance;
                this.CharShape = charShape;
                this.Format = format;
            }

            /// <summary>
            /// 스타일의 시작 인덱스.
            /// </summary>
            public byte NumberingIndex
            {
                get;
                set;
            }

            /// <summary>
            /// 번호 문단의 번호 형식을 문자열로 반환합니다.
            /// </summary>
            public string NumberingStyle { get; private set; }

            /// <summary>
            /// 정렬 종류.
            /// </summary>
            public string Align { get; private set; }

            /// <summary>
            /// 글자 크기에 따른 자동 너비 조정입니다.
            /// </summary>
            public bool IsWidthByTextSize { get; private set; }

            /// <summary>
            /// 자동 탭 내어쓰기 여부.
            /// </summary>
            public bool IsAutoTab { get; private set; }

            /// <summary>
            /// 거리 종류.
            /// </summary>
            public string DistanceType { get; private set; }

            /// <summary>
            /// 번호 너비.
            /// </summary>
            public int Width { get; private set; }

            /// <summary>
            /// 본문과 거리.
            /// </summary>
            public int Distance { get; private set; }

            /// <summary>
            /// 글자모양.
            /// </summary>
            public CharShape CharShape { get; private set; }

            /// <summary>
            /// 서식 문자열.
            /// </summary>
            public string Format { get; private set; }

            public override string ToString()
            {
                // The arguments are numbered in this order, so placeholder {8} at the start of the
                // format string refers to NumberingStyle.
                return string.Format("\t\tFormat: {0}\tNumbering Style: {8}\r\n\t\tWidth: {1}\tDistance: {2}\tFace: {3:X}\r\n\t\tAlign: {4}\tIs width by text size: {5}\tIs auto tab: {6}\tDistance type: {7}",
                    Format, Width, Distance, this.CharShape, Align, IsWidthByTextSize, IsAutoTab, DistanceType, NumberingStyle);
            }

            /// <summary>
            /// 번호 문단의 단계 정보를 파싱합니다.
            /// </summary>
            /// <param name="context">HwpContext.</param>
            /// <param name="br">BinaryReader.</param>
            /// <returns>파싱된 Stage 개체 반환.</returns>
            public static Stage Parse(HwpContext context, BinaryReader br)
            {
                // The stage layout is a 32-bit property word, a 16-bit width, a 16-bit distance, a
                // 32-bit char shape ID, and then a length-prefixed UTF-16 format string.
                uint dwProperty = br.ReadUInt32();
                // short that means width.
                short width = br.ReadInt16();
                // short that means distance.
                short distance = br.ReadInt16();
                uint nCharShape = br.ReadUInt32();
                // 0xFFFFFFFF means the stage has no char shape, which leaves CharShape null. Any
                // other value is looked up in the context by that ID.
                CharShape charShape = nCharShape != 0xFFFFFFFF ? context.GetMeta<CharShape>((int)nCharShape) : null;
                ushort wFormatSize = br.ReadUInt16();
                // The prefix counts UTF-16 characters, so twice that many bytes are read.
                string szFormat = Encoding.Unicode.GetString(br.ReadBytes(wFormatSize * 2));
                return new Stage(dwProperty, width, distance, charShape, szFormat);
            }
        }
    }
}
