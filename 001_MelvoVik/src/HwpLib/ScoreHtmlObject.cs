using HwpLib.Control;

namespace HwpLib
{
    static class ScoreHtmlObject
    {
        /// <summary>
        /// 라인을 표현하는 문자열로 반환.
        /// </summary>
        public static string GetLineText(HLCtrlShapeComponent comp)
        {
            // If LineType equals the sentinel literal, that literal alone is returned; otherwise
            // the line type, the width converted by ScoreHtml.PointTomm with precision argument 1,
            // and the color string are joined with spaces.
            return comp.LineType == "없음" ? "없음" : comp.LineType + " " + ScoreHtml.PointTomm(comp.LineWidth, 1) + " " + comp.LineColor.ToColorString();
        }

        public static string GetLineText(HLCtrlComponentOLE ole)
        {
            // Same as the shape overload, but it reads BorderWidth and BorderColor and puts a
            // comma and a label before the color instead of a plain space.
            return ole.LineType == "없음" ? "없음" : ole.LineType + " " + ScoreHtml.PointTomm(ole.BorderWidth, 1) + ", 색상: " + ole.BorderColor.ToColorString();
        }

        #region 오브젝트 비교
        /// <summary>
        /// Returns null when the placements match. A difference in IsLikeCharacter is reported
        /// straight away with the full score, and nothing else is compared in that case.
        /// </summary>
        public static ResultItem CheckObjectPosition(string _parentname, HwpLib.Control.HLCtrlShapeComponent src, HwpLib.Control.HLCtrlShapeComponent dest, int score)
        {
            ResultItem item = null;

            if (src.IsLikeCharacter != dest.IsLikeCharacter)
            {
                return new ResultItem(_parentname + "_일반 글자처럼 취급", "일반 글자처럼 취급", src.IsLikeCharacter ? "예" : "아니오", dest.IsLikeCharacter ? "예" : "아니오", score);
            }
            else
            {
                // Floating objects are compared on two separate properties, TextFloat and
                // PositionText; objects laid out like characters are compared on their anchor text
                // instead.
                if (!src.IsLikeCharacter)
                {
                    ResultItem item1 = null;
                    ResultItem item2 = null;
                    if (src.TextFloat != dest.TextFloat)
                        item1 = new ResultItem(_parentname + "_본문과의 배치", "본문과의 배치", src.TextFloat, dest.TextFloat, 0);
                    if (src.PositionText != dest.PositionText)
                        item2 = new ResultItem(_parentname + "_위치", "위치", src.PositionText, dest.PositionText, 0);

                    // When both properties differ, they become children with score 0 under one
                    // parent that holds the score, so the score is counted once. When only one
                    // differs, that item is returned and gets the score itself.
                    if (item1 != null && item2 != null)
                    {
                        item = new ResultItem(_parentname + "_위치", "위치", score);
                        item.AddItem(item1);
                        item.AddItem(item2);
                    }
                    else
                    {
                        if (item1 != null)
                        {
                            item1.Score = score;
                            item = item1;
                        }
                        else if (item2 != null)
                        {
                            item2.Score = score;
                            item = item2;
                        }
                    }
                }
                else
                {
                    // An empty PrefixText means the object is described by PostfixText plus one
                    // suffix; otherwise PrefixText is used with the other suffix. Two objects can
                    // therefore match even when their raw prefix and postfix fields differ.
                    string src_text = string.IsNullOrEmpty(src.PrefixText) ? src.PostfixText + " 앞" : src.PrefixText + " 뒤";
                    string dest_text = string.IsNullOrEmpty(dest.PrefixText) ? dest.PostfixText + " 앞" : dest.PrefixText + " 뒤";
                    if (src_text != dest_text)
                    {
                        return new ResultItem(_parentname + "_위치", "위치", src_text, dest_text, score);
                    }
                }
                return item;
            }
        }

        public static ResultItem CheckObjectSize(string _parentname, HwpLib.Control.HLCtrlShapeComponent src, HwpLib.Control.HLCtrlShapeComponent dest, int score)
        {
            // Width and height are compared as formatted strings with precision 2. Values that
            // format to the same text count as equal, so no size item is reported for them.
            string srcSize = ScoreHtml.PointTomm(src.Width, 2) + " x " + ScoreHtml.PointTomm(src.Height, 2);
            string destSize = ScoreHtml.PointTomm(dest.Width, 2) + " x " + ScoreHtml.PointTomm(dest.Height, 2);
            if (srcSize != destSize)
                return new ResultItem(_parentname + "_크기", "크기", srcSize, destSize, score);
            return null;
        }

        public static ResultItem CheckObjectMargin(string _parentname, HwpLib.Control.HLCtrlShapeComponent src, HwpLib.Control.HLCtrlShapeComponent dest, int score)
        {
            // Unlike the size check, this always returns the parent item. When every margin
            // matches, the parent has no children and still carries the score.
            ResultItem item = new ResultItem(_parentname + "_여백", "여백", score);
            // The two value arrays and textArr are aligned by index, in left, right, top, bottom
            // order, so each label pairs with the matching margin.
            ushort[] srcArr = new ushort[] { src.LeftMargin, src.RightMargin, src.TopMargin, src.BottomMargin };
            ushort[] destArr = new ushort[] { dest.LeftMargin, dest.RightMargin, dest.TopMargin, dest.BottomMargin };
            string[] textArr = new string[] { "왼쪽 여백", "오른쪽 여백", "위쪽 여백", "아래쪽 여백" };
            for (int i = 0; i < textArr.Length; ++i)
            {
                string srcText = ScoreHtml.PointTomm(srcArr[i], 2);
                string destText = ScoreHtml.PointTomm(destArr[i], 2);
                if (srcText != destText)
                    item.AddItem(new ResultItem(textArr[i], srcText, destText, 0));
            }

            return item;
        }

        public static ResultItem CheckObjectRotation(string _parentname, HwpLib.Control.HLCtrlShapeComponent src, HwpLib.Control.HLCtrlShapeComponent dest, int score)
        {
            // As with margins, the parent item is always returned. Children are added only for
            // differing values, with score 0.
            ResultItem item = new ResultItem(_parentname + "_회전", "회전", score);
            // The angle goes through ToString and Flip is already a string, so both entries
            // compare by text equality in the loop below.
            string[] srcArr = new string[] { src.RotationAngle.ToString(), src.Flip };
            string[] destArr = new string[] { dest.RotationAngle.ToString(), dest.Flip };
            string[] textArr = new string[] { "회전각", "대칭" };
            for (int i = 0; i < textArr.Length; ++i)
            {
                string srcText = srcArr[i];
                string destText = destArr[i];
                if (srcText != destText)
                    item.AddItem(new ResultItem(textArr[i], srcText, destText, 0));
            }

            return item;
        }

        #endregion
    }
}
