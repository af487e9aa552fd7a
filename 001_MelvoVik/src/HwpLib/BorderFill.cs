using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;

namespace HwpLib
{
    /// <summary>
    /// 테두리와 배경을 나타냅니다.
    /// </summary>
    /// <remarks>
    /// HWP 문서의 DocInfo 스트림에 존재하는 HWPTAG_BORDER_FILL 태그를 읽어 테두리와 배경에 관한 정보를 담고 있는 객체입니다.
    /// </remarks>
    public class BorderFill
    {
        private const ushort PROPERTY_IS_3D_EFFECT_USED = 0x0001;
        private const ushort PROPERTY_IS_SHADOW_USED = 0x0002;
        private const ushort PROPERTY_SLASH_TYPE = 0x001C;
        private const ushort PROPERTY_BACKSLASH_TYPE = 0x00E0;

        /// <summary>
        /// Bit values within the fill type, each tested on its own.
        /// </summary>
        internal const uint FILL_TYPE_NONE = 0b000;
        internal const uint FILL_TYPE_COLOR = 0b001;
        internal const uint FILL_TYPE_IMAGE = 0b010;
        internal const uint FILL_TYPE_GRADIATION = 0b100;

        private ushort wProperty;

        // 테두리 정보
        private BorderLine stLeftLine;
        private BorderLine stRightLine;
        private BorderLine stTopLine;
        private BorderLine stBottomLine;
        private BorderLine stDiagonalLine;

        private uint dwFillType;
        private ColorFill stColorFill;
        private GradientFill stGradientFill;
        private ImageFill stImageFill;

        /// <summary>
        /// BorderFill 객체를 초기화합니다.
        /// </summary>
        public BorderFill()
        {
            this.wProperty = 0;

            this.stLeftLine = new BorderLine();
            this.stRightLine = new BorderLine();
            this.stTopLine = new BorderLine();
            this.stBottomLine = new BorderLine();
            this.stDiagonalLine = new BorderLine();

            // The fill structs keep their default values here, unlike in the record constructor,
            // so the gradient has no colour array and the image has no binary data.
            this.dwFillType = FILL_TYPE_NONE;
        }

        /// <summary>
        /// HWPTAG_BORDER_FILL 태그에 해당하는 레코드 정보를 읽어 BorderFill 객체를 초기화합니다.
        /// </summary>
        /// <param name="_record">
        /// 초기화하고자 하는 내용이 담긴 HWPTAG_BORDER_FILL 태그를 갖는 HwpRecord 객체
        /// </param>
        public BorderFill(HWP.HwpRecord _record)
        {
            // Records with any other tag are rejected, so their bytes are never read with this
            // layout.
            if (_record.ID != HWP.TagID.HWPTAG_BORDER_FILL)
                throw new HLInvalidTagException(HWP.TagID.HWPTAG_BORDER_FILL, _record.ID);

            MemoryStream ms = new MemoryStream(_record.Data);
            BinaryReader br = new BinaryReader(ms);

            this.wProperty = br.ReadUInt16();

            // The five border lines follow the 2-byte property word back to back, 6 bytes each, in
            // left, right, top, bottom, diagonal order.
            this.stLeftLine = new BorderLine(br);
            this.stRightLine = new BorderLine(br);
            this.stTopLine = new BorderLine(br);
            this.stBottomLine = new BorderLine(br);
            this.stDiagonalLine = new BorderLine(br);
            
            // 채우기 정보 읽기
            this.dwFillType = br.ReadUInt32();

            // When a fill bit is clear, a zeroed placeholder is built instead, so the fill
            // properties return a usable struct whatever the fill type.
            if ((this.dwFillType & FILL_TYPE_COLOR) == FILL_TYPE_COLOR)
                this.stColorFill = new ColorFill(br);
            else
                this.stColorFill = new ColorFill(0, 0, 0);

            if ((this.dwFillType & FILL_TYPE_GRADIATION) == FILL_TYPE_GRADIATION)
                this.stGradientFill = new GradientFill(br);
            else
                this.stGradientFill = new GradientFill(0, 0, 0, 0, 0);

            if ((this.dwFillType & FILL_TYPE_IMAGE) == FILL_TYPE_IMAGE)
            {
                this.stImageFill = new ImageFill(br);

                // The image's binary data is fetched by ID minus one through the current document
                // info, so that object must already hold its binary data list when this record is
                // read. The ushort ID is promoted to int before the subtraction, so an ID of 0
                // gives -1 rather than wrapping round.
                this.stImageFill.Binary = HLDocInfo.CurrentDocInfo.GetBinaryData(this.stImageFill.ID - 1);
            }
            else
                this.stImageFill = new ImageFill(0, 0, 0, 0, 0);

            // The extra gradient block comes after the image block, so it can only be read once
            // the colour, gradient and image sections have been consumed in that order. Only a
            // count of exactly 1 is followed by the 16-bit power value. Any other count reads
            // nothing more and leaves Power at 0.
            if ((this.dwFillType & FILL_TYPE_GRADIATION) == FILL_TYPE_GRADIATION)
            {
                uint dwExtGradationInfoCount = br.ReadUInt32();
                if (dwExtGradationInfoCount == 1)
                {
                    short nPower = br.ReadInt16();
                    this.stGradientFill.Power = nPower;
                }
            }

            br.Close();
            ms.Close();
        }

        /// <summary>
        /// 테두리 및 배경 속성을 반환합니다.
        /// </summary>
        /// <value>테두리 및 배경 속성을 반환합니다.</value>
        public ushort Property
        {
            get { return this.wProperty; }
        }

        /// <summary>
        /// 3 차원 속성이 있는지에 대한 여부를 반환합니다.
        /// </summary>
        /// <value>
        /// 3 차원 속성이 있으면 true, 아니면 false입니다.
        /// </value>
        /// <remarks>HWP 프로그램에서는 지원하지 않는 것으로 보입니다.</remarks>
        public bool Is3DEffectUsed
        {
            // The masked value equals the bit itself, 1 here and 2 for the shadow flag, so
            // comparing with the literal is the same as testing the bit.
            get { return (this.wProperty & PROPERTY_IS_3D_EFFECT_USED) == 1; }
        }

        /// <summary>
        /// 그림자가 있는지의 여부INT를 반환합니다.
        /// </summary>
        /// <value>
        /// 그림자가 있으면 true, 아니면 false입니다.
        /// </value>
        public bool IsShadowUsed
        {
            get { return (this.wProperty & PROPERTY_IS_SHADOW_USED) == 2; }
        }

        /// <summary>
        /// 왼쪽 테두리 정보를 반환합니다.
        /// </summary>
        /// <value>왼쪽 테두리 정보</value>
        public BorderLine BorderLeft
        {
            get { return this.stLeftLine; }
        }

        /// <summary>
        /// 오른쪽 테두리 정보를 반환합니다.
        /// </summary>
        /// <value>오른쪽 테두리 정보</value>
        public BorderLine BorderRight
        {
            get { return this.stRightLine; }
        }

        /// <summary>
        /// 위쪽 테두리 정보를 반환합니다.
        /// </summary>
        /// <value>위쪽 테두리 정보</value>
        public BorderLine BorderTop
        {
            get { return this.stTopLine; }
        }

        /// <summary>
        /// 아래쪽 테두리 정보를 반환합니다.
        /// </summary>
        /// <value>아래쪽 테두리 정보</value>
        public BorderLine BorderBottom
        {
            get { return this.stBottomLine; }
        }

        /// <summary>
        /// 대각선 테두리 정보를 반환합니다.
        /// </summary>
        /// <value>대각선 테두리 정보</value>
        public BorderLine BorderDiagonal
        {
            get { return this.stDiagonalLine; }
        }

        /// <summary>
        /// 채우기 종류를 반환합니다.
        /// </summary>
        /// <value>채우기 종류</value>
        public uint FillType
        {
            get { return this.dwFillType; }
        }

        /// <summary>
        /// 배경색 채우기 정보를 반환합니다.
        /// </summary>
        /// <value>배경색 채우기 정보</value>
        public ColorFill ColorInfo
        {
            get { return this.stColorFill; }
        }

        /// <summary>
        /// 그러데이션 채우기 정보를 반환합니다.
        /// </summary>
        /// <value>그러데이션 채우기 정보</value>
        public GradientFill GradientInfo
        {
            get { return this.stGradientFill; }
        }

        /// <summary>
        /// 그림 채우기 정보를 반환합니다.
        /// </summary>
        /// <value>그림 채우기 정보</value>
        public ImageFill ImageInfo
        {
            get { return this.stImageFill; }
        }

        /// <summary>
        /// 단색 채우기 정보를 사용하는지에 대한 여부를 반환합니다.
        /// </summary>
        /// <value>사용하면 true, 아니면 false</value>
        public bool IsColorUsed
        {
            get { return (this.dwFillType & FILL_TYPE_COLOR) == FILL_TYPE_COLOR; }
        }

        /// <summary>
        /// 그러데이션 채우기 정보를 사용하는지에 대한 여부를 반환합니다.
        /// </summary>
        /// <value>사용하면 true, 아니면 false</value>
        public bool IsGradientUsed
        {
            get { return (this.dwFillType & FILL_TYPE_GRADIATION) == FILL_TYPE_GRADIATION; }
        }

        /// <summary>
        /// 그림 채우기 정보를 사용하는지에 대한 여부를 반환합니다.
        /// </summary>
        /// <value>사용하면 true, 아니면 false</value>
        public bool IsImageUsed
        {
            get { return (this.dwFillType & FILL_TYPE_IMAGE) == FILL_TYPE_IMAGE; }
        }

        public override string ToString()
        {
            string szRet = string.Format("속성: {0}, 왼쪽 테두리{{ {1} }}, 오른쪽 테두리{{ {2} }}, 위쪽 테두리{{ {3} }}, 아래쪽 테두리{{ {4} }}, 대각선 테두리{{ {5} }}",
                wProperty, stLeftLine, stRightLine, stTopLine, stBottomLine, stDiagonalLine);

            // Because fill type is a bit set, more than one background part can be appended. "없음"
            // is added only when no bit is set at all.
            if (dwFillType == FILL_TYPE_NONE)
                szRet += ", 배경 정보: 없음";

            if ((dwFillType & FILL_TYPE_COLOR) == FILL_TYPE_COLOR)
                szRet += ", 배경 정보: " + stColorFill;

            if ((dwFillType & FILL_TYPE_GRADIATION) == FILL_TYPE_GRADIATION)
                szRet += ", 배경 정보: " + stGradientFill;

            if ((dwFillType & FILL_TYPE_IMAGE) == FILL_TYPE_IMAGE)
                szRet += string.Format(", 그림 정보: {0}", stImageFill.ToString());

            return szRet;
        }

        /// <summary>
        /// 선의 정보를 갖는 구조체
        /// </summary>
        public struct BorderLine
        {
            /// <summary>
            /// 선의 종류를 반환합니다.
            /// </summary>
            /// <value>선의 종류를 반환합니다.</value>
            public byte Type;

            /// <summary>
            /// 선의 두께를 반환합니다.
            /// </summary>
            /// <value>선의 두께를 반환합니다.</value>
            public byte Width;

            /// <summary>
            /// 선의 색을 반환합니다.
            /// </summary>
            /// <value>선의 색을 반환합니다.</value>
            public uint Color;

            /// <summary>
            /// 선의 종류 문자열을 반환합니다.
            /// </summary>
            /// <value>선의 종류 문자열을 반환합니다.</value>
            public string TypeName
            {
                // Type indexes the shape table directly, so a value past the end of the table
                // throws IndexOutOfRangeException.
                get { return HLConstant.COMMON_LINE_SHAPE[Type]; }
            }

            /// <summary>
            /// 선의 두께 문자열을 반환합니다.
            /// </summary>
            /// <value>선의 두께 문자열을 반환합니다.</value>
            public string WidthName
            {
                get { return HLConstant.COMMON_LINE_WIDTH[Width]; }
            }

            /// <summary>
            /// 선의 종류, 굵기 및 색을 지정하여 BorderLine 구조체를 초기화합니다.
            /// </summary>
            /// <param name="_bType">선의 종류</param>
            /// <param name="_bWidth">선의 굵기</param>
            /// <param name="_dwColor">선의 색</param>
            public BorderLine(byte _bType, byte _bWidth, uint _dwColor)
            {
                this.Type = _bType;
                this.Width = _bWidth;
                this.Color = _dwColor;
            }

            /// <summary>
            /// 데이터 스트림으로부터 읽어들여 BorderLine 구조체를 초기화합니다.
            /// </summary>
            /// <param name="_br">BinaryReader 객체</param>
            public BorderLine(BinaryReader _br)
            {
                this.Type = _br.ReadByte();
                this.Width = _br.ReadByte();
                this.Color = _br.ReadUInt32();
            }

            /// <summary>
            /// Lines of type 0 are equal whatever their width and colour. Otherwise type, width and
            /// colour must all match.
            /// </summary>
            public static bool operator ==(BorderLine _lhs, BorderLine _rhs)
            {
                if (_lhs.Type != _rhs.Type)
                    return false;
                if (_lhs.Type == 0)
                    return true;
                if (_lhs.Width != _rhs.Width)
                    return false;
                if (_lhs.Color != _rhs.Color)
                    return false;
                return true;
            }

            public static bool operator !=(BorderLine _lhs, BorderLine _rhs)
            {
                return !(_lhs == _rhs);
            }

            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override string ToString()
            {
                // A line whose type name is "없음" prints only that word, leaving out its width and
                // colour.
                if (TypeName == "없음")
                    return "없음";
                return string.Format("{0} {1} {2}", TypeName, WidthName, Color.ToColorString());
            }
        }

        /// <summary>
        /// 단색 채우기 정보를 갖는 구조체
        /// </summary>
        public struct ColorFill
        {
            private uint dwBackgroundColor;
            private uint dwPatternColor;
            private int nPatternType;

            /// <summary>
            /// 배경색, 무늬색 및 무늬 종류를 지정하여 ColorFill 구조체를 초기화합니다.
            /// </summary>
            /// <param name="_dwBackground">배경색</param>
            /// <param name="_dwPattern">무늬색</param>
            /// <param name="_nType">무뉘 종류</param>
            public ColorFill(uint _dwBackground, uint _dwPattern, int _nType)
            {
                this.dwBackgroundColor = _dwBackground;
                this.dwPatternColor = _dwPattern;
                this.nPatternType = _nType;
            }

            /// <summary>
            /// 이진 데이터 스트림으로부터 읽어들여 ColorFill 구조체를 초기화합니다.
            /// </summary>
            /// <param name="_br">BinaryReader 객체</param>
            public ColorFill(BinaryReader _br)
            {
                this.dwBackgroundColor = _br.ReadUInt32();
                this.dwPatternColor = _br.ReadUInt32();
                // The stored pattern type is raised by one so that 0 means no pattern; a stored -1
                // becomes 0. ToString and equality both treat 0 this way, and the placeholder
                // built with 0 has no pattern.
                this.nPatternType = _br.ReadInt32() + 1;
            }

            /// <summary>
            /// 배경색을 반환합니다.
            /// </summary>
            /// <value>배경색</value>
            public uint BackgroundColor
            {
                get { return this.dwBackgroundColor; }
            }

            /// <summary>
            /// 무늬색을 반환합니다.
            /// </summary>
            /// <value>무늬색</value>
            public uint PatternColor
            {
                get { return this.dwPatternColor; }
            }

            /// <summary>
            /// 무늬 종류를 반환합니다.
            /// </summary>
            /// <value>무늬 종류</value>
            public string PatternType
            {
                get { return HLConstant.FILL_PATTERN_TYPE[this.nPatternType]; }
            }

            public int PatternTypeValue
            {
                get { return nPatternType; }
            }

            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public static bool operator ==(ColorFill _lhs, ColorFill _rhs)
            {
                if (_lhs.dwBackgroundColor != _rhs.dwBackgroundColor) return false;
                if (_lhs.nPatternType != _rhs.nPatternType) return false;
                // Pattern colour is ignored when there is no pattern.
                if (_lhs.nPatternType != 0 && _lhs.dwPatternColor != _rhs.dwPatternColor) return false;
                return true;
            }

            public static bool operator !=(ColorFill _lhs, ColorFill _rhs)
            {
                return !(_lhs == _rhs);
            }

            public override string ToString()
            {
                if (nPatternType == 0)
                    return dwBackgroundColor.ToColorString();
                return string.Format("배경색: {0}, 무늬색: {1}, 무늬 모양: {2}", dwBackgroundColor.ToColorString(), dwPatternColor.ToColorString(), PatternType);
            }
        }

        /// <summary>
        /// 그러데이션 채우기 정보를 갖는 구조체
        /// </summary>
        public struct GradientFill
        {
            private byte bType;
            private int nAngle;
            private int nCenterX;
            private int nCenterY;
            private int nLevel;
            private int nColorCount;
            private uint[] pdwColor;
            private short nPower;

            /// <summary>
            /// 그러데이션 종류, 기울어진 정도, 수평 중심점, 수직 중심점 및 번짐 정도를 지정하여
            /// GradientFill 구조체를 초기화합니다.
            /// </summary>
            /// <param name="_bType">그러데이션 종류</param>
            /// <param name="_nAngle">기울어진 정도</param>
            /// <param name="_nCenterX">수평 중심점</param>
            /// <param name="_nCenterY">수직 중심점</param>
            /// <param name="_nLevel">번짐 정도</param>
            public GradientFill(byte _bType, int _nAngle, int _nCenterX, int _nCenterY, int _nLevel)
            {
                this.bType = _bType;
                this.nAngle = _nAngle;
                this.nCenterX = _nCenterX;
                this.nCenterY = _nCenterY;
                this.nLevel = _nLevel;

                // Two zero colours are allocated so that StartColor and EndColor work on a
                // placeholder gradient.
                this.nColorCount = 2;
                this.pdwColor = new uint[this.nColorCount];
                this.nPower = 0;
            }

            /// <summary>
            /// 이진 데이터 스트림으로부터 읽어들여 GradientFill 구조체를 초기화합니다.
            /// </summary>
            /// <param name="_br">BinaryReader 객체</param>
            public GradientFill(BinaryReader _br)
            {
                this.bType = _br.ReadByte();
                this.nAngle = _br.ReadInt32();
                this.nCenterX = _br.ReadInt32();
                this.nCenterY = _br.ReadInt32();
                this.nLevel = _br.ReadInt32();
                this.nColorCount = _br.ReadInt32();
                // The declared count may not exceed the 4-byte colours still left in the stream,
                // which keeps a bad count from forcing a huge allocation. With 20 bytes remaining,
                // up to 5 colours are accepted and 6 throws InvalidDataException. A non-seekable
                // stream is treated as unbounded, so only negative counts are rejected there.
                long lRemaining = _br.BaseStream.CanSeek ? _br.BaseStream.Length - _br.BaseStream.Position : long.MaxValue;
                if (this.nColorCount < 0 || this.nColorCount > lRemaining / sizeof(uint))
                    throw new InvalidDataException("그러데이션 색상 수가 올바르지 않습니다.");
                this.pdwColor = new uint[this.nColorCount];
                for (int i = 0; i < this.nColorCount; i++)
                    this.pdwColor[i] = _br.ReadUInt32();
                // Power is not part of this block. BorderFill sets it after the image section has
                // been read.
                this.nPower = 0; // 별도로 읽어들여야 함
            }

            /// <summary>
            /// 그러데이션 종류를 반환합니다.
            /// </summary>
            /// <value>그러데이션 종류</value>
            public string Type
            {
                get { return HLConstant.FILL_GRADIENT_TYPE[this.bType]; }
            }

            /// <summary>
            /// 그러데이션 종류를 값으로 반환합니다.
            /// </summary>
            /// <value>그러데이션 종류 값</value>
            public byte TypeValue
            {
                get { return this.bType; }
            }

            /// <summary>
            /// 그러데이션이 기울어진 정도를 반환합니다.
            /// </summary>
            /// <value>기울어진 정도</value>
            public int Angle
            {
                get { return this.nAngle; }
            }

            /// <summary>
            /// 수평 중심점을 반환합니다.
            /// </summary>
            /// <value>수평 중심점</value>
            public int CenterX
            {
                get { return this.nCenterX; }
            }

            /// <summary>
            /// 수직 중심점을 반환합니다.
            /// </summary>
            /// <value>수직 중심점</value>
            public int CenterY
            {
                get { return this.nCenterY; }
            }

            /// <summary>
            /// 번짐 정도를 반환합니다.
            /// </summary>
            /// <value>그러데이션 번짐 정도</value>
            public int Level
            {
                get { return this.nLevel; }
            }

            /// <summary>
            /// 그러데이션 색상 수를 반환합니다.
            /// </summary>
            /// <value>그러데이션 색상 수</value>
            public int ColorCount
            {
                get { return this.nColorCount; }
            }

            /// <summary>
            /// 그러데이션 시작 색상을 반환합니다.
            /// </summary>
            /// <value>그러데이션 시작 색상</value>
            public uint StartColor
            {
                // First and Last throw InvalidOperationException when the colour array is empty,
                // which happens when the record gives a count of 0.
                get { return this.pdwColor.First(); }
            }

            /// <summary>
            /// 그러데이션 끝 색상을 반환합니다.
            /// </summary>
            /// <value>그러데이션 끝 색상</value>
            public uint EndColor
            {
                get { return this.pdwColor.Last(); }
            }

            /// <summary>
            /// 그러데이션의 모든 색상을 배열로 반환합니다.
            /// </summary>
            /// <value>그러데이션 색상 배열</value>
            public uint[] Colors
            {
                // This returns a copy, so callers cannot change the stored colours through it.
                get { return this.pdwColor.ToArray(); }
            }

            /// <summary>
            /// 그러데이션의 뻗어나가는 정도를 반환합니다.
            /// </summary>
            /// <value>그러데이션의 뻗어나가는 정도</value>
            public short Power
            {
                get { return this.nPower; }
                set { this.nPower = value; }
            }

            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Only the first and last colours are compared, so gradients that differ only in their
            /// middle colours or in Power count as equal.
            /// </summary>
            public static bool operator ==(GradientFill _lhs, GradientFill _rhs)
            {
                if (_lhs.bType != _rhs.bType) return false;
                if (_lhs.nAngle != _rhs.nAngle) return false;
                if (_lhs.nCenterX != _rhs.nCenterX) return false;
                if (_lhs.nCenterY != _rhs.nCenterY) return false;
                if (_lhs.nColorCount != _rhs.nColorCount) return false;
                if (_lhs.nLevel != _rhs.nLevel) return false;
                if (_lhs.StartColor != _rhs.StartColor) return false;
                if (_lhs.EndColor != _rhs.EndColor) return false;

                return true;
            }

            public static bool operator !=(GradientFill _lhs, GradientFill _rhs)
            {
                return !(_lhs == _rhs);
            }

            public override string ToString()
            {
                return string.Format("종류: {0}, 시작 색상: {1}, 끝 색상: {2}, 중심점: ({3}%, {4}%), 기울임: {5}, 번짐 정도: {6}",
                    this.Type, this.StartColor.ToColorString(), this.EndColor.ToColorString(), this.nCenterX, this.nCenterY, this.nAngle, this.nLevel);
            }
        }

        /// <summary>
        /// 그림 채우기 정보를 갖는 구조체
        /// </summary>
        public struct ImageFill
        {
            private byte bImageFill;
            private sbyte sbBrightness;
            private sbyte sbContrast;
            private byte bImageEffect;
            private ushort wBinaryID;
            private BinaryData refBinData;

            /// <summary>
            /// 그림 채우기 방법, 밝기, 대조비, 그림 효과 및 바이너리 데이터 ID를 지정하여 ImageFill 구조체를 초기화합니다.
            /// </summary>
            /// <param name="_fill">그림 채우기 방법</param>
            /// <param name="_brightness">밝기</param>
            /// <param name="_contrast">대조비</param>
            /// <param name="_effect">그림 효과</param>
            /// <param name="_binaryID">바이너리 데이터 ID</param>
            public ImageFill(byte _fill, sbyte _brightness, sbyte _contrast, byte _effect, ushort _binaryID)
            {
                this.bImageFill = _fill;
                this.sbBrightness = _brightness;
                this.sbContrast = _contrast;
                this.bImageEffect = _effect;
                this.wBinaryID = _binaryID;

                this.refBinData = null;
            }

            /// <summary>
            /// 이진 데이터 스트림으로부터 읽어들여 ImageFill 구조체를 초기화합니다.
            /// </summary>
            /// <param name="_br">BinaryReader 객체</param>
            public ImageFill(BinaryReader _br)
            {
                this.bImageFill = _br.ReadByte();
                this.sbBrightness = _br.ReadSByte();
                this.sbContrast = _br.ReadSByte();
                this.bImageEffect = _br.ReadByte();
                this.wBinaryID = _br.ReadUInt16();

                // No binary data is attached here. BorderFill assigns it through the internal
                // setter after reading the record.
                this.refBinData = null;
            }

            /// <summary>
            /// 그림의 바이너리 데이터의 ID를 반환합니다.
            /// </summary>
            /// <value>그림효과의 바이너리 데이터 ID</value>
            public ushort ID
            {
                get { return wBinaryID; }
            }

            /// <summary>
            /// 워터마크 효과인지의 여부를 반환합니다.
            /// </summary>
            /// <value>워터마크 효과이면 true, 아니면 false</value>
            /// <remarks>
            /// 밝기가 -70%이고 대조가 30%일 경우 워터마크 효과로 봅니다.
            /// </remarks>
            public bool IsWatermarkEffectUsed
            {
                // Only the exact pair of brightness -70 and contrast 30 counts as a watermark;
                // brightness -69 with contrast 30 does not.
                get { return this.sbBrightness == -70 && this.sbContrast == 30; }
            }

            /// <summary>
            /// 그림의 밝기를 반환합니다.
            /// </summary>
            /// <value>그림의 밝기</value>
            public sbyte Brightness
            {
                get { return sbBrightness; }
            }

            /// <summary>
            /// 그림의 대조를 반환합니다.
            /// </summary>
            /// <value>그림의 대조 </value>
            public sbyte Contrast
            {
                get { return sbContrast; }
            }

            /// <summary>
            /// 그림 채우기 종류 문자열을 반환합니다.
            /// </summary>
            /// <value>그림 채우기 종류 문자열</value>
            public string ImageFillType
            {
                get { return HLConstant.FILL_IMAGE_TYPE[this.bImageFill]; }
            }

            /// <summary>
            /// 그림 효과 문자열을 반환합니다.
            /// </summary>
            /// <value>그림 효과 문자열</value>
            public string ImageEffect
            {
                get { return HLConstant.FILL_IMAGE_EFFECT[this.bImageEffect]; }
            }

            /// <summary>
            /// 바이너리 데이터 정보를 갖는 BinaryData 객체를 반환합니다.
            /// </summary>
            /// <value>바이너리 데이터 정보를 갖는 BinaryData 객체</value>
            public BinaryData Binary
            {
                get { return this.refBinData; }
                internal set { this.refBinData = value; }
            }

            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public static bool operator ==(ImageFill _lhs, ImageFill _rhs)
            {
                if (_lhs.bImageFill != _rhs.bImageFill) return false;
                if (_lhs.bImageEffect != _rhs.bImageEffect) return false;
                if (_lhs.sbContrast != _rhs.sbContrast) return false;
                if (_lhs.sbBrightness != _rhs.sbBrightness) return false;
                // Binary data is compared only by extension, and only when both sides have it. If
                // either side is null, the result rests on the four fields above alone. The binary
                // ID is never compared.
                if (_lhs.refBinData != null && _rhs.refBinData != null)
                    return _lhs.refBinData.Extension == _rhs.refBinData.Extension;

                return true;
            }

            public static bool operator !=(ImageFill _lhs, ImageFill _rhs)
            {
                return !(_lhs == _rhs);
            }

            public override string ToString()
            {
                if (this.refBinData != null)
                {
                    // Linked images show their path, and embedded ones show their extension.
                    if (this.refBinData.Type == "Link")
                        return string.Format("경로: {0}, 채움 종류: {1}, 효과: {2}, 밝기: {3}, 대조: {4}",
                            this.refBinData.AbsolutePath, this.ImageFillType, this.ImageEffect, this.Brightness, this.Contrast);
                    return string.Format("확장자: {0}, 채움 종류: {1}, 효과: {2}, 밝기: {3}, 대조: {4}",
                        this.refBinData.Extension, this.ImageFillType, this.ImageEffect, this.Brightness, this.Contrast);
                }
                return string.Format("채움 종류: {0}, 효과: {1}, 밝기: {2}, 대조: {3}",
                    this.ImageFillType, this.ImageEffect, this.Brightness, this.Contrast);
            }
        }
    }
}
