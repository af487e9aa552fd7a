using System;
using System.IO;
using System.Text;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
    /// <summary>
    /// 그리기 객체 속성 저장 Record 를 포함하여 그림/OLE/Equation/표 컨트롤에서 공통적으로 사용되는 속성을 담고있다.
    /// <para>OLE, 수식, 표에 대한 구조는 배포된 문서의 5.0.1.1버전의 한/글 문서 파일 형식 문서를 참고하여 작성하였습니다.</para>
    /// </summary>
    public class Component : Control
    {
        /// <summary>
        /// 인라인 개체 크기 설정
        /// </summary>
        public string Size { get; protected set; }

        /// <summary>
        /// 인라인 개체 크기 설정 고정 여부
        /// </summary>
        public bool FixedSize { get; protected set; }

        /// <summary>
        /// 인라인 개체의 가로 간격
        /// </summary>
        public int XOffset { get; protected set; }

        /// <summary>
        /// 인라인 개체의 세로 간격
        /// </summary>
        public int YOffset { get; protected set; }

        /// <summary>
        /// 개체 폭
        /// </summary>
        public UInt32 Width { get; private set; }

        /// <summary>
        /// 개체 높이
        /// </summary>
        public UInt32 Height { get; private set; }

        /// <summary>
        /// Z-Order(겹쳐 있는 개체일 경우)
        /// </summary>
        public Int32 ZOrder { get; private set; }

        /// <summary>
        /// 개체 바깥 여백, 좌측
        /// </summary>
        public string LeftMargin { get; private set; }

        /// <summary>
        /// 개체 바깥 여백, 우측
        /// </summary>
        public string RightMargin { get; private set; }

        /// <summary>
        /// 개체 바깥 여백, 상단
        /// </summary>
        public string TopMargin { get; private set; }

        /// <summary>
        /// 개체 바깥 여백, 하단
        /// </summary>
        public string BottomMargin { get; private set; }

        /// <summary>
        /// 글자처럼 취급(TRUE일 때 개체가 있는 줄 간격을 만족시킴)
        /// </summary>
        public bool IsLikeCharacter { get; private set; }

        /// <summary>
        /// 줄 간격에 영향을 줄지 여부(글자처럼 취급이 TRUE 일 때 의미 있음)
        /// </summary>
        public bool IsAffectLineSpacing { get; private set; }

        /// <summary>
        /// 세로 기준 [밑의 표에 따른다]
        /// </summary>
        public string VerticalRelativeTo { get; private set; }

        /// <summary>
        /// 세로 기준 위치 [밑의 표에 따른다]
        /// </summary>
        public string VerticalPosition { get; private set; }

        /// <summary>
        /// 가로 기준 [밑의 표에 따른다]
        /// </summary>
        public string HorizontalRelativeTo { get; private set; }

        /// <summary>
        /// 가로 기준 위치 [밑의 표에 따른다]
        /// </summary>
        public string HorizontalPosition { get; private set; }

        /// <summary>
        /// 쪽 경계를 넘지 않고 동일 위치에서 문단에만 제한을 두는 옵션
        /// </summary>
        public bool IsLimitYOffsetAtParagraph { get; private set; }

        /// <summary>
        /// 서로 겹침 허용 (개체 간 위치가 좁아서 겹치는 것은 조건을 만족하지 않음)
        /// </summary>
        public bool CanOverwrap { get; private set; }

        /// <summary>
        /// 개체가 차지하는 폭 기준 [밑의 표에 따른다]
        /// </summary>
        public string WidthRelativeTo { get; private set; }

        /// <summary>
        /// 개체가 차지하는 높이 기준 [밑의 표에 따른다]
        /// </summary>
        public string HeightRelativeTo { get; private set; }

        /// <summary>
        /// 개체 위치를 문단 안으로 제한하는 보호 FLAG
        /// </summary>
        public bool IsProtectedAtParagraph { get; private set; }

        /// <summary>
        /// 개체 주변에 모든 위치에 글 배치하는 옵션 값 [밑의 표에 따른다]
        /// </summary>
        public string TextFloat { get; private set; }

        /// <summary>
        /// 개체에 글이 서로 다른 쪽을 향하도록 배치된 경우의 배치방식 [밑의 표에 따른다]
        /// </summary>
        public string TextPosition { get; private set; }

        /// <summary>
        /// 계산된 그림의 쪽 번호가 이 개체의 번호에 해당하는지의 여부 [밑의 표에 따른다]
        /// </summary>
        public string NumberingType { get; private set; }

        /// <summary>
        /// 개체 설명문
        /// </summary>
        public string Comment { get; private set; }

        /// <summary>
        /// 캡션을 가지고 있는지 여부 확인용 프로퍼티
        /// </summary>
        public bool HasCaption { get { return Caption != null; } }

        /// <summary>
        /// 캡션(캡션의 문단 리스트)
        /// </summary>
        public ListHeader Caption { get; private set; }

        /// <summary>
        /// 인라인 개체 생성자
        /// </summary>
        /// <param name="_doc">한/글 문서</param>
        /// <param name="_version">한/글 버전</param>
        /// <param name="_record">인라인 개체 레코드</param>
        public Component(Document _doc, UInt32 _version, HwpRecord _record)
            : base(_doc, _version, _record)
        {
            MemoryStream stream = new MemoryStream(_record.Data, 4, _record.Data.Length - 4);
            using (BinaryReader reader = new BinaryReader(stream, Encoding.Unicode))
            {
                UInt32 prop = reader.ReadUInt32();
                YOffset = reader.ReadInt32();
                XOffset = reader.ReadInt32();
                Width = reader.ReadUInt32();
                Height = reader.ReadUInt32();
                Size = string.Format("{0} x {1}", Constants.PointTomm(Width, 2), Constants.PointTomm(Height, 2));
                FixedSize = (prop & 0x00100000) == 0x00100000;
                ZOrder = reader.ReadInt32();
                LeftMargin = Constants.PointTomm(reader.ReadUInt16(), 2);
                RightMargin = Constants.PointTomm(reader.ReadUInt16(), 2);
                TopMargin = Constants.PointTomm(reader.ReadUInt16(), 2);
                BottomMargin = Constants.PointTomm(reader.ReadUInt16(), 2);
                if (_version >= 0x05000100)
                {
                    UInt32 instid = reader.ReadUInt32();
                    UInt16 szdescription = reader.ReadUInt16();
                    Comment = new string(reader.ReadChars(szdescription));
                }
                IsLikeCharacter = (prop & 0x00000001) == 0x00000001;
                IsAffectLineSpacing = ((prop & 0x00000004) == 0x00000004);
                VerticalRelativeTo = Constants.OBJECT_VERTICAL_RELATIVE_TO[(prop >> 3) & 0x0003];
                VerticalPosition = Constants.OBJECT_VERTICAL_POSITION[(prop >> 5) & 0x0007];
                HorizontalRelativeTo = Constants.OBJECT_HORIZONTAL_RELATIVE_TO[(prop >> 8) & 0x0003];
                HorizontalPosition = Constants.OBJECT_HORIZONTAL_POSITION[(prop >> 10) & 0x0007];
                IsLimitYOffsetAtParagraph = ((prop >> 13) & 0x00000001) == 0x00000001;
                CanOverwrap = ((prop >> 14) & 0x00000001) == 0x00000001;
                WidthRelativeTo = Constants.OBJECT_WIDTH_RELATIVE_TO[(prop >> 15) & 0x0007];
                HeightRelativeTo = Constants.OBJECT_HEIGHT_RELATIVE_TO[(prop >> 18) & 0x0003];
                IsProtectedAtParagraph = ((prop >> 20) & 0x00000001) == 0x00000001;
                TextFloat = Constants.OBJECT_TEXT_FLOAT[(prop >> 21) & 0x0007];
                TextPosition = Constants.OBJECT_TEXT_POSITION[(prop >> 24) & 0x0003];
                NumberingType = Constants.OBJECT_NUMBERING_TYPE[(prop >> 26) & 0x0003];
            }

            // 캡션 저장
            if (_record.Count == 0) return;

            HwpRecord record = _record.GetChild(0);
            if (record.ID == TagID.HWPTAG_LIST_HEADER)
            {
                Caption = new ListHeader(_doc, _version, _record.Pop(),
                    ListHeader.ContainerType.Caption);
                for (int j = 0; j < Caption.ParagraphCount; j++)
                {
                    Caption.Add(_doc, _version, _record.Pop());
                }
            }
        }

        #region ToString
        
        /// <summary>
        /// 그리기 객체 출력
        /// </summary>
        /// <returns>개체 출력 문자열</returns>
        public override string ToString()
        {
            return "[개체]";
        }

        #endregion
    }
}
