/*
 * Decodes a bullet record into a Bullet and registers it in the HwpContext: a 32-bit flag word
 * yields the alignment name, two paragraph flags and a distance type, followed by width, distance,
 * a character-shape reference resolved through the context, and the bullet character. Equals
 * compares every decoded value including the referenced CharShape, and GetHashCode uses only the
 * character, which bullets that are equal always share.
 */
using System;
using System.IO;

namespace MelvoVik.HwpLib
{
    public class Bullet : HwpMeta
    {
        #region public 프로퍼티
        /// <summary>
        /// 글머리/번호 표 정렬 방식을 반환.
        /// </summary>
        public string Align { get; set; }

        /// <summary>
        /// 글머리 문단 속성 "본문에 의한 너비 조정" 여부를 반환.
        /// </summary>
        public bool IsWidthByTextSize { get; set; }

        /// <summary>
        /// 글머리 문단 속성 "자동 탭 내어쓰기" 여부를 반환.
        /// </summary>
        public bool IsAutoTab { get; set; }

        /// <summary>
        /// 글머리 문단 속성 "쪽 윗 여백 미만 시" 문자열을 반환.
        /// </summary>
        public string DistanceType { get; set; }

        /// <summary>
        /// 글머리의 폭을 반환.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 글머리와 본문과의 거리를 반환.
        /// </summary>
        public int Distance { get; set; }

        /// <summary>
        /// 글머리의 글자 모양(CharShape 객체)를 반환.
        /// </summary>
        public CharShape CharShape { get; set; }

        /// <summary>
        /// 글머리표 문단의 문자를 반환.
        /// </summary>
        public char HeadCharacter { get; set; }
        #endregion

        #region 파생 클래스 메서드
        /// <summary>
        /// 보로드 모양 객체가 현재 객체와 같은 지 여부를 반환.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null or any non-Bullet object returns false; two null CharShape references count as
            // equal, otherwise the comparison defers to CharShape.Equals.
            if (!(obj is Bullet))
                return false;

            Bullet b = obj as Bullet;
            return this.HeadCharacter == b.HeadCharacter
                    && this.Align == b.Align
                    && this.IsWidthByTextSize == b.IsWidthByTextSize
                    && this.IsAutoTab == b.IsAutoTab
                    && this.DistanceType == b.DistanceType
                    && this.Distance == b.Distance
                    && this.Width == b.Width
                    && ((this.CharShape == null && b.CharShape == null)
                        || (this.CharShape != null && (b.CharShape != null
                                                        && this.CharShape.Equals(b.CharShape))));
        }

        public override int GetHashCode()
        {
            // Consistent with Equals, which requires the same HeadCharacter, so equal bullets
            // always hash alike.
            return this.HeadCharacter.GetHashCode();
        }

        /// <summary>
        /// 문단 내용을 문자열로 반환.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Character: {0}, Width: {1}, Distance: {2}, Face: {3}, Align: {4}, Is width by text size: {5}, Is auto tab: {6}, Distance type: {7}"
                                 , this.HeadCharacter, this.Width, this.Distance, this.CharShape, this.Align, this.IsWidthByTextSize, this.IsAutoTab, this.DistanceType);
        }
        #endregion

        /// <summary>
        /// 리코드를 분석하여 글머리/번호 데이터를 파싱.
        /// </summary>
        public static Bullet Parse(HwpContext context, HwpRecord record)
        {
            using (MemoryStream memory = new MemoryStream(record.Data))
            using (BinaryReader reader = new BinaryReader(memory, System.Text.Encoding.Unicode))
            {
                Bullet bullet = new Bullet();
                uint align = reader.ReadUInt32();
                // Bits 0–1 pick the alignment name, bits 2 and 3 are the two flags, and bit 4
                // picks one of two distance types. Example: 0x15 gives alignment index 1, width by
                // text size true, auto tab false and distance type index 1.
                bullet.Align = Constants.PARA_ALIGN_TYPE[align & 0x0003];
                bullet.IsWidthByTextSize = (align & 0x0004) == 0x0004;
                bullet.IsAutoTab = (align & 0x0008) == 0x0008;
                bullet.DistanceType = Constants.PARA_DISTANCE_TYPE[(align & 0x0010) >> 4];
                // Both are signed 16-bit values widened to int, so negative values keep their
                // sign.
                bullet.Width = reader.ReadInt16();
                bullet.Distance = reader.ReadInt16();

                uint shape = reader.ReadUInt32();
                // 0xFFFFFFFF means no character shape and leaves CharShape null; any other value
                // is cast to int and used as the lookup index.
                bullet.CharShape = (shape == 0xFFFFFFFF) ? null : context.GetMeta<CharShape>((int)shape);

                // With the Unicode encoding given to the reader this reads one UTF-16 code unit,
                // two bytes.
                bullet.HeadCharacter = reader.ReadChar();

                // The fixed part is 4+2+2+4+2 = 14 bytes; only a longer record has further fields
                // to read.
                if (record.Data.Length > 14)
                {
                    int count5 = reader.ReadInt32();
                    byte[] skip = reader.ReadBytes(4);
                    char imgChar = reader.ReadChar();
                }

                return context.PushMeta(bullet);
            }
        }
    }
}
