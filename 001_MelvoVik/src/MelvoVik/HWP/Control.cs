using System;
using System.Text;
using System.Linq;

using MelvoVik.HWP;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
    /// <summary>
    /// 문서 정보 컨트롤
    /// </summary>
    public class Control
    {
        /// <summary>
        /// 컨트롤 종류
        /// </summary>
        public string ControlID { get; protected set; }

        /// <summary>
        /// 파라메터 세트
        /// </summary>
        protected HLParamSet ParamSet { get; set; }

        /// <summary>
        /// 만약 자기 자신이 문단 안에 포함되어있다면 해당 문단의
        /// 자기 자신을 기준으로 좌측에 있는 텍스트를 반환한다.
        /// </summary>
        internal string LeftOnParagraph
        {
            get
            {
                // The position is a character offset into the paragraph text; it must not exceed
                // the text length or Substring throws.
                if (OnParagraph == null)
                    return null;
                else if (PositionOnParagraph == 0)
                    return string.Empty;
                else
                    return OnParagraph.Text.Substring(0, PositionOnParagraph);
            }
        }

        /// <summary>
        /// 만약 자기 자신이 문단 안에 포함되어있다면 해당 문단의
        /// 자기 자신을 기준으로 우측에 있는 텍스트를 반환한다.
        /// </summary>
        internal string RightOnParagraph
        {
            get
            {
                if (OnParagraph == null)
                    return null;
                else
                {
                    return OnParagraph.Text.Substring(PositionOnParagraph);
                }
            }
        }

        /// <summary>
        /// 만약 자기 자신이 문단(Paragraph) 안에 포함되어 잇다면
        /// 해당 문단이 반환된다.
        /// </summary>
        internal Paragraph OnParagraph
        {
            get;
            set;
        }

        /// <summary>
        /// 만약 자기 자신이 문단(Paragraph) 안에 포함되어 있다면
        /// 해당 문단 안에서 어느 위치에 있는지 반환한다.
        /// </summary>
        internal int PositionOnParagraph
        {
            get;
            set;
        }

        /// <summary>
        /// 인스턴스 생성
        /// </summary>
        /// <param name="_szID">컨트롤 문자열</param>
        internal Control(string _szID)
        {
            this.ControlID = _szID;
        }

        /// <summary>
        /// HWP 버전과 HwpRecord로 부터  Control 인스턴스 생성
        /// </summary>
        /// <param name="_version">HWP 버전 정보</param>
        /// <param name="_record">정보를 읽어들일 HwpRecord</param>
        public Control(Document _doc, uint _version, HwpRecord _record)
            : this(Control.GetID(_record))
        {
            // The control data child is consumed with Pop only when it is the first child, so
            // later readers of this record no longer see it.
            if (_record.Count > 0 && _record.GetChild(0).ID == TagID.HWPTAG_CTRL_DATA)
            {
                ControlData data = new ControlData(_record.Pop());
                ParamSet = data.ParameterSet;
            }
        }

        /// <summary>
        /// 컨트롤(개체) 문자열 정보를 반환한다.
        /// </summary>
        /// <returns>문자열 정보</returns>
        public virtual string ControlText()
        {
            return string.Empty;
        }

        /// <summary>
        /// 컨트롤(개체)을 Html로 변환하여 반환한다.
        /// </summary>
        /// <returns>Html 문자열</returns>
        public virtual string RenderWithHtml()
        {
            return string.Empty;
        }

        /// <summary>
        /// 컨트롤(개체) 문자열 정보를 생성한다.
        /// </summary>
        /// <returns>문자열 정보</returns>
        public override string ToString()
        {
            return "[UNKNOWN(" + ControlID + ")]";
        }

        /// <summary>
        /// 컨트롤(개체) 정보가 포함된 HwpRecord로부터 컨트롤(개체) 문자열 정보를 생성하여 반환한다.
        /// </summary>
        /// <param name="_record">컨트롤(개체) 정보</param>
        /// <returns>생성된 문자열 정보</returns>
        public static String GetID(HwpRecord _record)
        {
            // A record that is not a control header yields an empty ID instead of an exception.
            if (_record.ID != TagID.HWPTAG_CTRL_HEADER)
                return string.Empty;

            uint ctrl_id = BitConverter.ToUInt32(_record.Data, 0);
            return GetID(ctrl_id);
        }

        /// <summary>
        /// 컨트롤(개체) 정보로부터 컨트롤(개체) 문자열 정보를 생성하여 반환한다.
        /// </summary>
        /// <param name="_data">컨트롤(개체) 정보</param>
        /// <returns>생성된 문자열 정보</returns>
        public static string GetID(uint _data)
        {
            // The four bytes of the ID are reversed from their little-endian order so the
            // characters read in their written order, one ASCII character per byte.
            return Encoding.ASCII.GetString(BitConverter.GetBytes(_data).Reverse().ToArray());
        }
    }
};
