using System;
using System.IO;

namespace MelvoVik.HWP
{
    /// <summary>
    /// FillFormat Class는 도형 채우기정보 출력
    /// HWP 5.0.1.1 버전의 스펙 문서에 따라서 구현된 클래스, 색, 그라디언트, 이미지 채우기 정보를 출력하는 역할을 한다.
    /// </summary>
    public class FillFormat
    {
        /// <summary>
        /// FillFormat 생성자
        /// </summary>
        public FillFormat()
        {
            FillType = 0x00000000;

            ColorFill = new BorderFill.ColorFill(0, 0, 0);
            GradientFill = new BorderFill.GradientFill(0, 0, 0, 0, 0);
            ImageFill = new BorderFill.ImageFill(0, 0, 0, 0, 0);

            IsColorFillUsed = false;
            IsGradientFillUsed = false;
            IsImageFillUsed = false;
            FillInfo = "없음";
        }

        /// <summary>
        /// FillFormat 생성자
        /// </summary>
        /// <param name="_doc">한/글 문서</param>
        /// <param name="_version">한/글 문서 버전</param>
        /// <param name="br">채우기 구조가 저장되어 있는 바이트 스트림</param>
        public FillFormat(Document _doc, uint _version, BinaryReader br)
        {
            FillType = br.ReadUInt32();
            IsColorFillUsed = (FillType & 0x00000001) == 0x00000001;
            IsGradientFillUsed = (FillType & 0x00000004) == 0x00000004;
            IsImageFillUsed = (FillType & 0x00000002) == 0x00000002;

            if (IsColorFillUsed)
                ColorFill = new BorderFill.ColorFill(br);
            else
                ColorFill = new BorderFill.ColorFill(0, 0, 0);

            if (IsGradientFillUsed)
                GradientFill = new BorderFill.GradientFill(br);
            else
                GradientFill = new BorderFill.GradientFill(0, 0, 0, 0, 0);

            if (IsImageFillUsed)
            {
                ImageFill = new BorderFill.ImageFill(br);
                BorderFill.ImageFill imageFill = ImageFill;
                imageFill.Binary = _doc.Information.GetBinaryData(ImageFill.ID - 1);
                ImageFill = imageFill;
            }
            else
                ImageFill = new BorderFill.ImageFill(0, 0, 0, 0, 0);

            if (IsImageFillUsed)
                FillInfo = "이미지 " + ImageFill.ToString();
            else if (IsGradientFillUsed)
                FillInfo = "그라데이션 " + GradientFill.ToString();
            else if (IsColorFillUsed)
                FillInfo = ColorFill.ToString();
            else
                FillInfo = "없음";
        }

        /// <summary>
        /// 개체 영역 채우기
        /// </summary>
        public UInt32 FillType { get; private set; }

        /// <summary>
        /// 색 채우기가 사용되었는지의 여부
        /// </summary>
        public bool IsColorFillUsed { get; private set; }
        
        /// <summary>
        /// 그러데이션이 사용되었는지의 여부
        /// </summary>
        public bool IsGradientFillUsed { get; private set; }

        /// <summary>
        /// 그림이 사용되었는지의 여부
        /// </summary>
        public bool IsImageFillUsed { get; private set; }

        /// <summary>
        /// 색
        /// </summary>
        public BorderFill.ColorFill ColorFill { get; private set; }
        
        /// <summary>
        /// 그라디언트
        /// </summary>
        public BorderFill.GradientFill GradientFill { get; private set; }

        /// <summary>
        /// 이미지
        /// </summary>
        public BorderFill.ImageFill ImageFill { get; private set; }

        /// <summary>
        /// 채우기 정보 문자열
        /// </summary>
        public string FillInfo { get; private set; }
    }
}
