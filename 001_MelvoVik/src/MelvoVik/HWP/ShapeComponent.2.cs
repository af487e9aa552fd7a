using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
    /// <summary>
    /// 그리기 객체
    /// </summary>
    public class ShapeComponent : Component
    {
        /// <summary>
        /// ShapeObject 클래스 인스턴스 생성을 위한  파생 클래스(Line, Rect 등등)를 구분할 개체 ID 상수 추가
        /// </summary>
        public const string ID = "gso ";

        /// <summary>
        /// 묶음 개체 ID 상수 추가 $con
        /// </summary>
        public const string GroupID = "$con";

        /// <summary>
        /// 한글 표시용 글자겹침 ID 상수
        /// </summary>
        public const string DropCapID = "dropcap";

        /// <summary>
        /// 개체 타입
        /// </summary>
        public string Type { get; protected set; }

        /// <summary>
        /// 개체 컨트롤 파일 버전
        /// </summary>
        public UInt16 LocalFileVersion { get; private set; }

        /// <summary>
        /// 개체 X 오프셋
        /// </summary>
        public Int32 XOffsetInGroup { get; private set; }

        /// <summary>
        /// 개체 Y 오프셋
        /// </summary>
        public Int32 YOffsetInGroup { get; private set; }

        /// <summary>
        /// 그룹 내 오브젝트 갯수
        /// </summary>
        public Int32 GroupCount { get; private set; }

        /// <summary>
        /// 개체의 초기 가로 길이(폭)
        /// </summary>
        public Int32 InitialWidth { get; private set; }

        /// <summary>
        /// 개체의 초기 세로 길이(높이)
        /// </summary>
        public Int32 InitialHeight { get; private set; }

        /// <summary>
        /// 개체의 현재 가로 길이(폭)
        /// </summary>
        public UInt32 ShapeWidth { get; private set; }

        /// <summary>
        /// 개체의 현재 세로 길이(높이)
        /// </summary>
        public UInt32 ShapeHeight { get; private set; }

        /// <summary>
        /// 가로 값을 뒤집었을 때 true
        /// </summary>
        public bool HorizonFlip { get; private set; }

        /// <summary>
        /// 세로 값을 뒤집었을 때 true
        /// </summary>
        public bool VerticalFlip { get; private set; }

        /// <summary>
        /// 개체의 회전각
        /// </summary>
        public UInt16 Rotation { get; private set; }

        /// <summary>
        /// X 방향 회전 중심 좌표
        /// </summary>
        public Int32 PivotX { get; private set; }

        /// <summary>
        /// Y 방향 회전 중심 좌표
        /// </summary>
        public Int32 PivotY { get; private set; }

        /// <summary>
        /// ShapeComponentTranslateMatrix
        /// </summary>
        public System.Windows.Media.Matrix TranslationMatrix { get; private set; }

        /// <summary>
        /// ShapeComponentRotationMatrix
        /// </summary>
        public System.Windows.Media.Matrix[] RotationMatrix { get; private set; }

        /// <summary>
        /// ShapeComponentScaleMatrix
        /// </summary>
        public System.Windows.Media.Matrix[] ScaleMatrix { get; private set; }

        /// <summary>
        /// ShapeComponent Line Format
        /// </summary>
        public LineFormat LineFormat { get; protected set; }

        /// <summary>
        /// ShapeComponent FillFormat
        /// </summary>
        public FillFormat FillFormat { get; protected set; }

        /// <summary>
        /// 텍스트 박스 확인용 속성
        /// </summary>
        [JsonIgnoreAttribute]
        public bool HasTextBox
        {
            get { return TextBox != null; }
        }

        /// <summary>
        /// 문단 처리를 위한 properties
        /// </summary>
        public ListHeader TextBox { get; private set; }
        
        /// <summary>
        /// 그리기 개체에 존재하는 텍스트 박스의 텍스트
        /// </summary>
        public String Text { get; protected set; }

        /// <summary>
        /// 글자 겹침 사용 여부
        /// </summary>
        public bool IsDropCap { get; private set; }

        /// <summary>
        /// 글자 겹치기 스타일
        /// </summary>
        public string DropCapStyle { get; private set; }

        /// <summary>
        /// 개체의 하이퍼 링크 정보, 개체 아이디가 하이퍼링크인 경우에만 생성됨
        /// </summary>
        public Hyperlink Hyperlink { get; private set; }

        #region ShapeComponent 생성자
        /// <summary>
        /// ShapeComponent 생성시 Core에서 호출하는 생성자
        /// </summary>
        /// <param name="_doc">한/글 문서</param>
        /// <param name="_version">한/글 버전</param>
        /// <param name="_record">개체 레코드</param>
        public ShapeComponent(Document _doc, UInt32 _version, HwpRecord _record)
            : base(_doc, _version, _record)
        {
            HwpRecord record = _record.GetChild(0);
            if (record.ID != TagID.HWPTAG_SHAPE_COMPONENT)
                throw new HWPInvalidTagException(TagID.HWPTAG_SHAPE_COMPONENT, record.ID);
            MemoryStream stream = new MemoryStream(record.Data);
            using (BinaryReader reader = new BinaryReader(stream))
            {
                UInt32 offset = reader.ReadUInt32();
                UInt32 prop = reader.ReadUInt32();
                ControlID = Encoding.ASCII.GetString(BitConverter.GetBytes(offset).Reverse().ToArray());
                XOffsetInGroup = reader.ReadInt32();
                YOffsetInGroup = reader.ReadInt32();
                GroupCount = reader.ReadUInt16();
                LocalFileVersion = reader.ReadUInt16();

                // 초기 사이즈
                InitialWidth = reader.ReadInt32();
                InitialHeight = reader.ReadInt32();

                // 현재 사이즈
                ShapeWidth = reader.ReadUInt32();
                ShapeHeight = reader.ReadUInt32();

                // 여러 프로퍼티
                UInt32 swproperty = reader.ReadUInt32();
                HorizonFlip = (swproperty & 0x00000001) == 0x00000001;
                VerticalFlip = (swproperty & 0x00000002) == 0x00000002;

                // 회전각
                Rotation = reader.ReadUInt16();

                // 회전 중심 좌표
                PivotX = reader.ReadInt32();
                PivotY = reader.ReadInt32();

                // 매트릭스 개수
                UInt16 dwCountOfMatrix = reader.ReadUInt16();

                // 이동 행렬
                TranslationMatrix = ExtensionMethods.ReadMatrix(reader);
                
                // 개체의 크기 변환, 회전 행렬
                ScaleMatrix = new System.Windows.Media.Matrix[dwCountOfMatrix];
                RotationMatrix = new System.Windows.Media.Matrix[dwCountOfMatrix];
                for (int i = 0; i < dwCountOfMatrix; i++)
                {
                    ScaleMatrix[i] = ExtensionMethods.ReadMatrix(reader);
                    RotationMatrix[i] = ExtensionMethods.ReadMatrix(reader);
                }

                // ctrlID에 따라 라인 포멧, 채우기 포멧 추가
                bool isLine = false;
                bool isFill = false;

                // 해당 개체 ID 여부를 판별
                switch (this.ControlID)
                {
                    case "$lin":
                        isLine = true;
                        break;
                    case "$rec":
                    case "$ell":
                    case "$arc":
                    case "$pol":
                    case "$cur":
                    case "$tat":
                        isLine = true;
                        isFill = true;
                        break;
                    case "$pic":
                    case "$ole":
                        break;
                    case GroupID:
                        break;
                }

                if(isLine)
                    this.LineFormat = new LineFormat(_doc, _version, reader);
                else
                    this.LineFormat = new LineFormat(0, 0, 0);

                if (isFill)
                    this.FillFormat = new FillFormat(_doc, _version, reader);
                else
                    this.FillFormat = new FillFormat();
            }

            // ParameterSet를 통한 컨트롤 데이타
            ProcessControlData();

            // 이 아래에 속한 하위 레코드가 없으면 리턴
            if (record.Count == 0)
                return;

            // 하이퍼링크 추가
            if(record.GetChild(0).ID == TagID.HWPTAG_CTRL_DATA)
            {
                ControlData controlData = new ControlData(record.Pop());
                ProcessHyperlink(controlData.ParameterSet);
            }

            // 글 상자에 대한 추가 처리
            if (record.Count > 0 && record.GetChild(0).ID == TagID.HWPTAG_LIST_HEADER)
            {
                TextBox = new ListHeader(_doc, _version, record.Pop(),
                    ListHeader.ContainerType.TextBox);
                for (int j = 0; j < TextBox.ParagraphCount; j++)
                {
                    TextBox.Add(_doc, _version, record.Pop());
                }

                Text = TextBox.Text;
            }
        }

        #region ProcessControlData 컨트롤 데이터 처리하기
        /// <summary>
        /// ParameterSet를 통해 전달되는 컨트롤 데이터 처리하기
        /// </summary>
        private void ProcessControlData( )
        {
            if (ParamSet == null)
                return;

            ProcessDropCap(ParamSet);
            ProcessHyperlink(ParamSet);
        }
        #endregion

        #region ProcessDropCap 글자겹치기 처리
        /// <summary>
        /// 글자겹치기 수행하기
        /// </summary>
        /// <param name="_paramSet"></param>
        private void ProcessDropCap(HLParamSet _paramSet)
        {
            if (!ParamSet.Contains((ushort)ParamIDOfParameterSetID.PST_DROPCAP))
                return;
            HLParamItem item = ParamSet[(ushort)ParamIDOfParameterSetID.PST_DROPCAP];
            HLParamSet dropCap = item.Data as HLParamSet;

            HLParamItem dropCapStyle = dropCap[(ushort)ParamIDOfDropCap.pidDropCapStyle];
            switch ((UInt32)dropCapStyle.Data)
            {
                case (UInt32)DropCap.DROPCAPSTYLE_NONE:         DropCapStyle = "없음";   break;
                case (UInt32)DropCap.DROPCAPSTYLE_DOUBLELINE:   DropCapStyle = "2줄차지"; break;
                case (UInt32)DropCap.DROPCAPSTYLE_TRIPLELINE:   DropCapStyle = "3줄차지"; break;
                case (UInt32)DropCap.DROPCAPSTYLE_MARGIN:       DropCapStyle = "여백";   break;
            }

            // see page 43. 그리기 개체 - 개체 요소 속성
            ControlID = DropCapID;
            IsDropCap = true;
        }
        #endregion

        #region ProcessHyperlink 하이퍼링크 정보 처리
        private void ProcessHyperlink(HLParamSet _paramSet)
        {
            if (_paramSet == null)
                return;
            if (!_paramSet.Contains((ushort)ParamIDOfParameterSetID.PST_CMD))
                return;
            HLParamItem item = _paramSet[(ushort)ParamIDOfParameterSetID.PST_CMD];
            HLParamSet cmdSet = item.Data as HLParamSet;

            if (cmdSet.Contains((ushort)ParamIDOfClickHere.Command))
            {
                HLParamItem command = cmdSet[(ushort)ParamIDOfClickHere.Command];
                Hyperlink = new Hyperlink(command.Data as String);
            }
            else if(cmdSet.Contains((ushort)ParamIDOfClickHere.HyperText))
            {
                HLParamItem hyperText = cmdSet[(ushort)ParamIDOfClickHere.HyperText];
                Hyperlink = new Hyperlink(hyperText.Data as String);
            }
        }
        #endregion
        #endregion

        #region
        public override string ControlText()
        {
            if (IsDropCap && HasTextBox)
                return TextBox.Text;
            return base.ControlText();
        }
        #endregion

        #region ToString

        /// <summary>
        /// ShapeComponent Class의 출력, ShapeComponent를 파생한 객체에대한 출력을 모두 관리
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            switch (ControlID)
            {
                case "$lin":
                    return "[직선]";

                case "$rec":
                    return "[사각형]";

                case "$ell":
                    return "[타원]";

                case "$arc":
                    return "[호]";

                case "$pol":
                    return "[다각형]";

                case "$cur":
                    return "[곡선]";

                case GroupID:
                    return "[묶음 개체]";
            }
            return "[그래픽]";
        }
        #endregion

        #region 그리기 객체 생성
        /// <summary>
        /// 그리기 개체 생성
        /// </summary>
        /// <param name="_doc">한/글 문서</param>
        /// <param name="_version">한/글 문서 버전</param>
        /// <param name="_record">레코드 데이터</param>
        public static ShapeComponent CreateFrom(Document _doc, UInt32 _version, HwpRecord _record)
        {
            string id = null;

            foreach (HwpRecord record in _record.Children)
            {
                if (record.ID == TagID.HWPTAG_SHAPE_COMPONENT)
                {
                    MemoryStream stream = new MemoryStream(record.Data);
                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        uint offset = reader.ReadUInt32();      // 개체 WORD[4]개체 종류
                        uint prop = reader.ReadUInt32();
                        id = Encoding.ASCII.GetString(BitConverter.GetBytes(offset).Reverse().ToArray());
                    }
                    break;
                }
            }

            if (id == null)
                throw new HWPInvalidOperationException("그리기 개체가 아닙니다.");

            if (id == "$pic")
                return new PictureComponent(_doc, _version, _record);
            if (id == "$ole")
                return new OLEComponent(_doc, _version, _record);
            if (id == "$tat")
                return new TextArtComponent(_doc, _version, _record);
            if (id == "$rec")
                return new RectComponent(_doc, _version, _record);
            if (id == "$lin")
                return new LineComponent(_doc, _version, _record);
            if (id == "$ell")
                return new EllipseComponent(_doc, _version, _record);
            if (id == "$arc")
                return new ArcComponent(_doc, _version, _record);
            if (id == "$pol")
                return new PolygonComponent(_doc, _version, _record);
            if (id == "$cur")
                return new CurveComponent(_doc, _version, _record);

            return new ShapeComponent(_doc, _version, _record);
        }
        #endregion
    }
}
