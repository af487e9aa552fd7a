using System;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 누름틀 필드 규격1.3에 적힌 문서 정보를 DB화 한 객체
    /// </summary>
    public class Clickset : Field
    {
        public new const string ID = "%clk";

        /// <summary>
        /// 필드 시작 위치
        /// </summary>
        public string Position { get; internal set; }

        public string Format { get; private set; } = string.Empty;

        public Clickset(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            //문서 정보를 <":">로 파싱 할 할 때 format과 "Empty:Field:Start/End of Field." 과 같은 텍스트가 나옴.
            //    Command = "   Empty:Field:Start of Field.:CurPos:29:14:Left/Right/Up/Down/Tab/PageDown/PageUp:N:go1:Empty:Field:End of Field.:"

            // Direction을 분류하기 위하여 분류 기준인 <":">을 기준으로 Split한다.
            string[] directionCmds = Command.Split(':'); //누름틀 규격1.3 - 파싱

            //템플릿을 분류해 Format 구성한다.
            for (int i = 0; i < directionCmds.Length; i++)
            {
                string directionCmd = directionCmds[i];
                if (directionCmd == "Direction" && directionCmds.Length > i + 3)
                {
                    int directionLength = Convert.ToInt32(directionCmds[i + 2]);
                    int n = i + 3;
                    while (Format.Length < directionLength && directionCmds.Length > n)
                    {
                        Format += directionCmds[n++] + ":";
                    }

                    if (Format.Length > directionLength)
                    {
                        Format = Format.Substring(0, directionLength);
                        break;
                    }
                }
            }
        }

        public override string ToString()
        {
            return "[누름틀]";
        }
    }
}
