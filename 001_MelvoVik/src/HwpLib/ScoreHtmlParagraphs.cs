/*
 * Grades one list of paragraphs against another: Check walks both lists in step, pairs paragraphs
 * whose plain text is similar, and records each difference as a ResultItem under paragraph-shape,
 * char-shape and style groups that are attached to the caller's result. For each pair,
 * CheckParagraph compares numbering and decides from the styles involved whether the shapes are
 * compared; CheckParaShape and CheckCharShapeInParagraph then report the shape differences. The
 * four static lists are shared by every method: FindUserStyle fills the two user-style lists, and
 * CheckParagraph fills the two checked lists so that each style is graded once. Check clears all
 * of them first, so each call replaces the previous call's state. GetCharInfo and GetParaInfo
 * build display strings from the same flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HwpLib.Control;

namespace HwpLib
{
    //컨트롤에 상관없이 paragraph와 paraidhash, indexhash만 있으면 채점 할 수 있도록 분리.
    internal static class ScoreHtmlParagraphs
    {
        /// <summary>
        /// Selects which character attributes CheckCharShape compares and GetCharInfo prints; each
        /// member is one bit, so members combine with |.
        /// </summary>
        [Flags]
        public enum CharFlag
        {
            None = 0,

            Face = 0x01,
            Size = 0x02,
            Width = 0x04,
            Spacing = 0x08,
            Bold = 0x10,
            Italic = 0x20,
            Underline = 0x40,
            Stroke = 0x80,
            Color = 0x100,
            Shadow = 0x200,

            //preset flags
            HEADER = Face | Size | Bold | Italic | Underline | Stroke | Color,
            FOOTNOTE = Face | Size | Width,
            /// <summary>
            /// HEADER | FOOTNOTE is 0x1F7, which is every bit except Spacing and Shadow.
            /// </summary>
            ALL = HEADER | FOOTNOTE,
        }

        /// <summary>
        /// Selects which paragraph properties CheckParaShape compares and GetParaInfo prints; ALL
        /// sets all seven bits (0x7F), and MARGIN sets only the four margin bits.
        /// </summary>
        [Flags]
        public enum ParaFlag
        {
            None = 0,

            Align = 0x01,
            IndentOutdent = 0x02,
            LineSpacing = 0x04,
            LeftMargin = 0x08,
            RightMargin = 0x10,
            TopSpacing = 0x20,
            BottomSpacing = 0x40,

            //preset flags
            MARGIN = LeftMargin | RightMargin | TopSpacing | BottomSpacing,
            ALL = Align | IndentOutdent | LineSpacing | LeftMargin | RightMargin | TopSpacing | BottomSpacing,
        }

        
        /// <summary>
        /// Score given to each paragraph-shape or char-shape mismatch item; Check also passes it as
        /// the per-item score for character runs.
        /// </summary>
        private static int SCORE_PARA_SHAPE = -3;
        /// <summary>
        /// Score given to each style mismatch item (type, name, application).
        /// </summary>
        private static int SCORE_STYLE = -3;

        //raw하게 수정될 가능성이 있으므로, 최대한 최근에 파싱된 qustion의 값일 가능성이 좋으므로 캐싱해놓지 않고 찾기로 하자.
        static List<int> SourceUserStyleList = new List<int>();
        /// <summary>
        /// Together with SourceUserStyleList, holds the style indexes that FindUserStyle keeps for
        /// the source and destination documents; CheckParagraph tests paragraph StyleIDs against
        /// them.
        /// </summary>
        static List<int> DestUserStyleList = new List<int>();
        static Dictionary<string, bool> CheckedStyleList = new Dictionary<string, bool>();
        /// <summary>
        /// Destination style IDs already paired with a source style; Check's final style pass
        /// leaves them out of its candidates.
        /// </summary>
        static List<int> CheckedDestinationStyleList = new List<int>();

        /// <summary>
        /// Maps a face name to the group of names listed as equivalent to it; each group includes
        /// the key itself.
        /// </summary>
        internal static Dictionary<string, string[]> SimilarFaces = new Dictionary<string, string[]> {
            {"한양신명조", new string[]{"신명조", "한양신명조"}},
            {"신명조", new string[]{"신명조", "한양신명조"}},
            {"한양 고딕", new string[]{"한양 고딕", "HY 고딕"}},
            {"HY 고딕", new string[]{"한양 고딕", "HY 고딕"}}
        };

        /// <summary>
        /// Empties all four shared lists; Check calls this first so the previous grading's styles
        /// neither count nor get skipped.
        /// </summary>
        public static void Clear()
        {
            SourceUserStyleList.Clear();
            DestUserStyleList.Clear();
            CheckedStyleList.Clear();
            CheckedDestinationStyleList.Clear();
        }
        //채점함수
        public static void Check(string _parentname, ResultItem result, List<HLParagraph> lstSrcPara, List<HLParagraph> lstDestPara, bool isCheckStyle, ParaFlag paraFlag, CharFlag charFlag)
        {
            // Without this, a name left in CheckedStyleList from an earlier call would stop that
            // style from being graded again.
            Clear();

            //CheckStyleList and DestinationStyleList logic for punishment
            if (isCheckStyle)
            {
                // Each side's styles come from the document of its first paragraph. When
                // isCheckStyle is false both lists stay empty, so CheckParagraph sees no user
                // style and goes straight to shape comparison.
                if (lstSrcPara.Count > 0) FindUserStyle(SourceUserStyleList, lstSrcPara.First().Document);
                if (lstDestPara.Count > 0) FindUserStyle(DestUserStyleList, lstDestPara.First().Document);
            }

            // Each pass of the loop consumes one head paragraph plus its MergedParagraphCount
            // followers from each list.
            int srcOfs = 0, destOfs = 0;
            // Group items that collect all mismatches; each is attached to result only if it
            // gained children.
            ResultItem para = new ResultItem(ITEM_PARA, 0);
            ResultItem charShape = new ResultItem(ITEM_CHAR, 0);
            ResultItem style = new ResultItem(ITEM_STYLE, 0);

            // Stops when either list runs out, so leftover paragraphs on the longer side are not
            // compared.
            while (srcOfs < lstSrcPara.Count && destOfs < lstDestPara.Count)
            {
                HLParagraph parasrc = lstSrcPara[srcOfs];
                HLParagraph paradest = lstDestPara[destOfs];
                
                // Pairs are graded only when both texts are non-empty and similar enough; a
                // dissimilar pair still advances both offsets without any item.
                if (IsSimilarParagraph(parasrc, paradest))
                {
                    // Per-paragraph container labelled with the 1-based destination position, e.g.
                    // destOfs 2 gives "3번 문단". With a single destination paragraph, mismatches go
                    // straight into para with no position level.
                    ResultItem trash = new ResultItem(GetPosition(string.Empty, destOfs), 0);
                    if (lstDestPara.Count == 1)
                        trash = para;
                    // When CheckParagraph returns false (a style mismatch was charged instead),
                    // the character shapes of the pair are not compared.
                    if (CheckParagraph(string.IsNullOrEmpty(_parentname) ? ITEM_PARA : _parentname, trash, style, paraFlag, parasrc, paradest))
                    {
                        CheckCharShapeInParagraph(string.IsNullOrEmpty(_parentname) ? ITEM_CHAR : _parentname, trash, charShape, charFlag, parasrc, paradest, SCORE_PARA_SHAPE);
                    }
                    // A container is attached only if it gained children, and never to itself when
                    // it is para. A container with one child is collapsed with Absorb first.
                    if (!trash.IsLeaf && !object.ReferenceEquals(trash, para))
                    {
                        if (trash.Count == 1) trash.Absorb();
                        para.AddItem(trash);
                    }
                }

                // Compares the same source paragraph with each merged follower of the destination
                // paragraph, at indexes destOfs+1 to destOfs+MergedParagraphCount. The label still
                // uses destOfs, so followers report under the head's number. These containers are
                // attached without the single-child collapse.
                for (int i = 1; i <= paradest.MergedParagraphCount; i++)
                {
                    int index = destOfs + i;
                    if (IsSimilarParagraph(parasrc, lstDestPara[index]))
                    {
                        ResultItem trash = new ResultItem(GetPosition(string.Empty, destOfs), 0);
                        if (lstDestPara.Count == 1)
                            trash = para;
                        if (CheckParagraph(string.IsNullOrEmpty(_parentname) ? ITEM_PARA : _parentname, trash, style, paraFlag, parasrc, lstDestPara[index]))
                        {
                            CheckCharShapeInParagraph(string.IsNullOrEmpty(_parentname) ? ITEM_CHAR : _parentname, trash, charShape, charFlag, parasrc, lstDestPara[index], SCORE_PARA_SHAPE);
                        }
                        if (!trash.IsLeaf && !object.ReferenceEquals(trash, para))
                            para.AddItem(trash);
                    }
                }
                
                // Moves destOfs onto the last merged destination paragraph, which the source
                // followers are compared with below; e.g. destOfs 4 with 2 merged becomes 6, then
                // 7 after the increment at the end.
                destOfs += paradest.MergedParagraphCount;
                // Each merged follower of the source paragraph is compared with that last
                // destination paragraph.
                for (int i = 1; i <= parasrc.MergedParagraphCount; i++)
                {
                    int index = srcOfs + i;
                    if (IsSimilarParagraph(lstSrcPara[index], lstDestPara[destOfs]))
                    {
                        ResultItem trash = new ResultItem(GetPosition(string.Empty, destOfs), 0);
                        if (lstDestPara.Count == 1)
                            trash = para;
                        if (CheckParagraph(string.IsNullOrEmpty(_parentname) ? ITEM_PARA : _parentname, trash, style, paraFlag, lstSrcPara[index], lstDestPara[destOfs]))
                        {
                            CheckCharShapeInParagraph(string.IsNullOrEmpty(_parentname) ? ITEM_CHAR : _parentname, trash, charShape, charFlag, lstSrcPara[index], lstDestPara[destOfs], SCORE_PARA_SHAPE);
                        }
                        if (!trash.IsLeaf && !object.ReferenceEquals(trash, para))
                            para.AddItem(trash);
                    }
                }
                // Skips the source followers; the two increments then move both offsets onto the
                // next head paragraphs.
                srcOfs += parasrc.MergedParagraphCount;
                srcOfs++;
                destOfs++;
            }
            // Outside the "root" result, a group holding a single child is collapsed before it is
            // attached.
            if (!para.IsLeaf)
            {
                if (result.Name != "root" && para.Count == 1) para.Absorb();
                result.AddItem(para);
            }
            if (!charShape.IsLeaf)
            {
                if (result.Name != "root" && charShape.Count == 1) charShape.Absorb();
                result.AddItem(charShape);
            }

            // Final style pass: it grades the source user styles that no paragraph pair graded,
            // matching them with destination user styles that no paragraph pair used.
            if (lstSrcPara.Count != 0 && lstDestPara.Count != 0 && isCheckStyle)
            {
                HLDocInfo srcInfo = lstSrcPara.First().Document.DocInfo;
                HLDocInfo destInfo = lstDestPara.First().Document.DocInfo;
                int sourceStyleCount = srcInfo.StyleCount;
                int destStyleCount = destInfo.StyleCount;
                //정답 문서에는 있지만 사용되지 않은 것들은 리스트에 넣어둔다
                List<int> usedStyleReserved = new List<int>();
                // Candidates are the destination user styles that CheckParagraph has not already
                // paired.
                foreach (int i in DestUserStyleList)
                    if (!CheckedDestinationStyleList.Contains(i))
                        usedStyleReserved.Add(i);

                //출발 문서에서 사용된 것들 검사
                foreach (int i in SourceUserStyleList)
                {
                    // Only styles whose names are missing from CheckedStyleList are graded here,
                    // so no style is charged twice.
                    Style srcStyle = srcInfo.GetStyle(i);
                    if (!CheckedStyleList.ContainsKey(srcStyle.LocalName)) // 이전 스타일에서 자동으로 채점되지 않은 경우만 추가 채점
                    {
                        // With no candidates left, the source style is compared with destination
                        // style 0. temp only collects that comparison, so its Score can be put on
                        // one "미작성" entry; its detailed items are dropped.
                        if (usedStyleReserved.Count == 0)
                        {
                            Style destStyle = destInfo.GetStyle(0);
                            ResultItem temp = new ResultItem(ITEM_STYLE, 0);
                            if (!CheckStyle(temp, srcStyle, destStyle))
                            {
                                ResultItem names = GetChildResultItem(style, srcStyle.LocalName);
                                names.AddItem(new ResultItem(ITEM_STYLE_MAKE, "스타일 작성 여부", srcStyle.LocalName, "미작성", temp.Score));
                            }
                        }
                        else
                        {
                            // A candidate with the same local name is preferred; otherwise the
                            // first remaining candidate is used and a name mismatch is charged.
                            // E.g. candidates [5, 7] and source "제목" matching style 7's name: 7 is
                            // used, and [5] is left.
                            bool foundName = false;
                            int destStyleID = usedStyleReserved[0];

                            foreach (int j in usedStyleReserved)
                            {
                                Style destStyle = destInfo.GetStyle(j);
                                if (srcStyle.LocalName == destStyle.LocalName)
                                {
                                    destStyleID = j;
                                    foundName = true;
                                    break;
                                }
                            }
                            Style destStyle2 = destInfo.GetStyle(destStyleID);
                            if(!foundName)
                            {
                                ResultItem names = GetChildResultItem(style, srcStyle.LocalName);
                                names.AddItem(new ResultItem(ITEM_STYLE_NAME, "스타일 이름", srcStyle.LocalName, destStyle2.LocalName, SCORE_STYLE));
                            }
                            // The return value is not needed here, because differences go straight
                            // into style.
                            CheckStyle(style, srcStyle, destStyle2);
                            // Removing the chosen ID pairs each destination candidate with at most
                            // one source style.
                            usedStyleReserved.Remove(destStyleID);
                        }
                    }
                }
                if (!style.IsLeaf)
                    result.AddItem(style);
            }
            else
            {
                if (!style.IsLeaf && isCheckStyle)
                    result.AddItem(style);
            }
        }
        /// <summary>
        /// Fills output with the indexes of styles that are not skipped as built-in: listed names,
        /// outline and table-of-contents prefixes, and English names that begin with "xl". output
        /// is cleared first, so repeated calls don't accumulate.
        /// </summary>
        internal static void FindUserStyle(List<int> output, HLDocument doc)
        {
            output.Clear();//clear it

            // A style is skipped if its local name is in the first list or its English name is in
            // the second; the two lists are checked independently.
            string[] ignores1 = { "바탕글", "본문", "캡션", "쪽 번호", "머리말", "각주", "미주", "메모" };
            string[] ignores2 = { "Normal", "Body", "Caption", "Page Number", "Header", "Footnote", "td" };

            int styleCount = doc.DocInfo.StyleCount;
            for (int i = 0; i < styleCount; i++)
            {
                Style style = doc.DocInfo.GetStyle(i);
                if (ignores1.Contains(style.LocalName) || ignores2.Contains(style.EnglishName) || style.LocalName.StartsWith("개요 ") ||
                    style.EnglishName.StartsWith("Outline ") || style.LocalName.StartsWith("차례 ") || style.EnglishName.StartsWith("TOC ") || style.EnglishName.StartsWith("xl")) continue;
                output.Add(i);
            }
        }


        /// <summary>
        /// Sub-item names begin with "_" and are appended to a parent name; e.g. with no parent
        /// name, the alignment item becomes "문단 모양_문단 정렬".
        /// </summary>
        internal const string ITEM_PARA = "문단 모양";
        internal const string ITEM_PARA_NUMBER = "_문단 번호";
        internal const string ITEM_PARA_ALIGN = "_문단 정렬";
        internal const string ITEM_PARA_INTENT = "_들여쓰기/내어쓰기";
        internal const string ITEM_PARA_LINESPACING = "_줄 간격";
        internal const string ITEM_PARA_SPACE = "_문단 여백";

        internal const string ITEM_CHAR = "글자 모양";
        internal const string ITEM_CHAR_FACE = "_글꼴";
        internal const string ITEM_CHAR_SIZE = "_글꼴 크기";
        internal const string ITEM_CHAR_COLOR = "_글자색";
        internal const string ITEM_CHAR_WIDTH = "_장평";
        internal const string ITEM_CHAR_SPACE = "_자간";
        internal const string ITEM_CHAR_BOLD = "_진하게";
        internal const string ITEM_CHAR_ITALIC = "_기울임";
        internal const string ITEM_CHAR_UNDERLINE = "_밑줄";
        internal const string ITEM_CHAR_STRIKE = "_취소선";
        internal const string ITEM_CHAR_SHADOW = "_그림자/양각/음각";

        /// <summary>
        /// The style sub-item names already carry the "스타일_" prefix and are used without a parent
        /// name.
        /// </summary>
        internal const string ITEM_STYLE = "스타일";
        internal const string ITEM_STYLE_MAKE = "스타일_작성 여부";
        internal const string ITEM_STYLE_TYPE = "스타일_스타일 종류";
        internal const string ITEM_STYLE_NAME = "스타일_스타일 이름";
        internal const string ITEM_STYLE_APPLY = "스타일_스타일 적용";

        /// <summary>
        /// Describes the first char shape of the header's first paragraph, printing only the
        /// flagged attributes; it returns an empty string when there are no paragraphs. Bold always
        /// prints a value, while Italic, Underline, Stroke and Shadow print only when present. E.g.
        /// Face|Size|Bold gives the face, the size and "보통".
        /// </summary>
        public static string GetCharInfo(HLListHeader header, CharFlag flag)
        {
            if (header.ParagraphCount == 0) return string.Empty;
            HLParagraph para = header.Paragraphs[0];
            // Takes the first character run, so the paragraph must have at least one.
            CharShape shape = para.CharShapes[0].Shape;
            string ret = string.Empty;
            if (flag.HasFlag(CharFlag.Face)) ret += shape[0].Face + ", ";
            if (flag.HasFlag(CharFlag.Size)) ret += ScoreHtml.PointTopt(shape.FaceSize, 0) + ", ";
            if (flag.HasFlag(CharFlag.Bold)) ret += (shape.IsBold ? "진하게" : "보통") + ", ";
            if (flag.HasFlag(CharFlag.Italic)) ret += shape.IsItalic ? "기울임, " : string.Empty;
            if (flag.HasFlag(CharFlag.Underline)) ret += shape.HasUnderline ? "밑줄, " : string.Empty;
            if (flag.HasFlag(CharFlag.Stroke)) ret += shape.HasStroke ? "취소선, " : string.Empty;
            if (flag.HasFlag(CharFlag.Width)) ret += "장평: " + shape.FaceWidth[0] + "%, ";
            if (flag.HasFlag(CharFlag.Spacing)) ret += "자간: " + shape.FaceSBL[0] + "%, ";
            if (flag.HasFlag(CharFlag.Shadow)) ret += shape.ShadowInfo == "없음" ? string.Empty : shape.ShadowInfo + ", ";
            if (flag.HasFlag(CharFlag.Color)) ret += shape.ForegroundColor.ToColorString() + ", ";
            // Drops the trailing ", " left by the last part that was added.
            if (ret.EndsWith(", ")) ret = ret.Substring(0, ret.Length - 2);
            return ret;
        }
        /// <summary>
        /// Describes the first paragraph's ParaShape, printing only the flagged properties and
        /// returning an empty string when there are no paragraphs.
        /// </summary>
        public static string GetParaInfo(HLListHeader header, ParaFlag flag)
        {
            if (header.ParagraphCount == 0) return string.Empty;
            HLParagraph para = header.Paragraphs[0];
            ParaShape shape = para.ParaShape;
            string ret = string.Empty;
            if (flag.HasFlag(ParaFlag.Align)) ret += shape.HorizontalAlign + ", ";
            // Indent is omitted when its type is "보통"; otherwise the type name is followed by the
            // halved, positive magnitude.
            if (flag.HasFlag(ParaFlag.IndentOutdent)) ret += shape.IndentOutdentType == "보통" ? 
                string.Empty : shape.IndentOutdentType + " " + ScoreHtml.PointTopt(Math.Abs(shape.IndentOutdent / 2)) + ", ";
            if (flag.HasFlag(ParaFlag.LineSpacing)) ret += "줄 간격: " + shape.LineSpacingText + ", ";
            if (flag.HasFlag(ParaFlag.LeftMargin)) ret += "왼쪽 여백: " + ScoreHtml.PointTopt(shape.LeftMargin) + ", ";
            if (flag.HasFlag(ParaFlag.RightMargin)) ret += "오른쪽 여백: " + ScoreHtml.PointTopt(shape.RightMargin) + ", ";
            if (flag.HasFlag(ParaFlag.TopSpacing)) ret += "위쪽 여백: " + ScoreHtml.PointTopt(shape.TopSpacing) + ", ";
            if (flag.HasFlag(ParaFlag.BottomSpacing)) ret += "아래쪽 여백: " + ScoreHtml.PointTopt(shape.BottomSpacing) + ", ";
            if (ret.EndsWith(", ")) ret = ret.Substring(0, ret.Length - 2);
            return ret;
        }
        //Unit functions
        //비교함수

        internal static string GetPosition(string basePosition, int index)
        {
            // Positions are 1-based: index 0 gives "1번 문단", and a base such as "표" gives "표의 1번
            // 문단".
            string pos = (index + 1) + "번 문단";
            return string.IsNullOrEmpty(basePosition) ? pos : basePosition + "의 " + pos;
        }
        /// <summary>
        /// Compares only the plain text of the two paragraphs. An empty text on either side never
        /// matches; otherwise the SimilarRatio must be at least 0.7.
        /// </summary>
        internal static bool IsSimilarParagraph(HLParagraph src, HLParagraph dest)
        {
            string s = src.GetTextOnly(), t = dest.GetTextOnly();
            if (s.Length == 0 || t.Length == 0) return false;
            return s.SimilarRatio(t) >= 0.7;
        }
        /// <summary>
        /// Charges numbering differences, then uses the styles involved to decide whether the
        /// paragraph shape is compared. It returns true only when the shape was compared, which is
        /// when Check also compares the character shapes.
        /// </summary>
        internal static bool CheckParagraph(string _parentname, ResultItem paraShape, ResultItem style, ParaFlag flag, HLParagraph srcPara, HLParagraph destPara)
        {
            // Bit 1 is set when the source style is a user style, bit 2 when the destination style
            // is; e.g. a user style on the source side only gives 1.
            int isInStyleList = (SourceUserStyleList.Contains(srcPara.StyleID) ? 1 : 0) + (DestUserStyleList.Contains(destPara.StyleID) ? 2 : 0);
            Style src = srcPara.Style;
            Style dest = destPara.Style;

            #region 문단 번호
            // Same encoding for numbering: 1 or 2 means only one side is numbered, and 3 compares
            // the head type first, then the head text.
            switch ((srcPara.ParaShape.HeadType == "없음" ? 0 : 1) + (destPara.ParaShape.HeadType == "없음" ? 0 : 2))
            {
                case 1: paraShape.AddItem(new ResultItem(_parentname + ScoreHtmlParagraphs.ITEM_PARA_NUMBER, "문단 번호", srcPara.ParaHead, "문단 번호 없음", SCORE_PARA_SHAPE)); break;
                case 2: paraShape.AddItem(new ResultItem(_parentname + ScoreHtmlParagraphs.ITEM_PARA_NUMBER, "문단 번호", "문단 번호 없음", destPara.ParaHead, SCORE_PARA_SHAPE)); break;
                case 3:
                    if (srcPara.ParaShape.HeadType != destPara.ParaShape.HeadType)
                        paraShape.AddItem(new ResultItem(_parentname + ScoreHtmlParagraphs.ITEM_PARA_NUMBER, "문단 번호", srcPara.ParaShape.HeadType, destPara.ParaShape.HeadType, SCORE_PARA_SHAPE));
                    else if (srcPara.ParaHead != destPara.ParaHead)
                        paraShape.AddItem(new ResultItem(_parentname + ScoreHtmlParagraphs.ITEM_PARA_NUMBER, "문단 번호", srcPara.ParaHead, destPara.ParaHead, SCORE_PARA_SHAPE));
                    break;
            }
            #endregion

            #region 스타일 +(사용자)+ 채점
            // ret starts false, so every branch that charges a style application returns without
            // comparing shapes.
            bool checkStyle = false, ret = false;
            switch (isInStyleList)
            {
                // Neither paragraph uses a user style, so the shapes are compared directly.
                case 0: //both not in the style
                    ret = true;
                    break;
                // Only one side uses a user style, so a wrong-style application is charged under
                // the "스타일 적용" child, labelled with the paragraph's position.
                case 1: //src is in the style
                    {
                        ResultItem res = GetChildResultItem(style, "스타일 적용");
                        res.AddItem(new ResultItem(ITEM_STYLE_APPLY, paraShape.Name, src.LocalName, dest.LocalName, SCORE_STYLE));
                    }
                    break;
                case 2: //not in the style
                    {
                        ResultItem res = GetChildResultItem(style, "스타일 적용");//"스타일 적용 유무
                        res.AddItem(new ResultItem(ITEM_STYLE_APPLY, paraShape.Name, src.LocalName, dest.LocalName, SCORE_STYLE));
                    }
                    break;
                // Both sides use user styles. With the same name, the first pair grades the style;
                // later pairs take ret from the stored result.
                case 3: //원래있는 스타일이면
                    if (src.LocalName == dest.LocalName)
                    {
                        checkStyle = !CheckedStyleList.ContainsKey(src.LocalName);
                        ret = !checkStyle ? CheckedStyleList[src.LocalName] : true;
                    }
                    else
                    {
                        // The destination document has a style with the source's name but did not
                        // apply it, so this counts as a wrong application.
                        if (destPara.Document.DocInfo.HasStyle(src.LocalName))
                        {
                            ResultItem res = GetChildResultItem(style, "스타일 적용");//"스타일 적용 유무
                            res.AddItem(new ResultItem(ITEM_STYLE_APPLY, paraShape.Name, src.LocalName, dest.LocalName, SCORE_STYLE));
                        }
                        else
                        {
                            // The destination has no style by the source's name, so the pair is
                            // treated as a possible rename. If the destination style is already
                            // paired with another source, this is a wrong application; otherwise
                            // the stored result is reused, or the pair is graded now with a name
                            // mismatch charged.
                            bool checkedStyleSrc = CheckedStyleList.ContainsKey(src.LocalName);
                            bool checkedStyleDest = CheckedDestinationStyleList.Contains(destPara.StyleID);
                            checkStyle = !checkedStyleSrc && !checkedStyleDest;
                            if (!checkedStyleSrc && checkedStyleDest)
                            {
                                ResultItem res = GetChildResultItem(style, "스타일 적용");//"스타일 적용 유무
                                res.AddItem(new ResultItem(ITEM_STYLE_APPLY, paraShape.Name, src.LocalName, dest.LocalName, SCORE_STYLE));
                            }
                            else
                            {
                                ret = !checkStyle ? CheckedStyleList[src.LocalName] : true;
                                if (checkStyle)
                                {
                                    ResultItem names = GetChildResultItem(style, src.LocalName);
                                    names.AddItem(new ResultItem(ITEM_STYLE_NAME, "스타일 이름", src.LocalName, dest.LocalName, SCORE_STYLE));
                                }
                            }
                        }
                    }
                    break;
            }
            if (checkStyle)
            {
                ret = CheckStyle(style, src, dest);
                CheckedStyleList.Add(src.LocalName, ret);
                CheckedDestinationStyleList.Add(destPara.StyleID);
            }
            #endregion

            // Shapes are compared when no user style is involved, or when the paired styles graded
            // without differences.
            if (ret)
            {
                ParaShape srcShape = srcPara.ParaShape;
                ParaShape destShape = destPara.ParaShape;

                ScoreHtmlParagraphs.CheckParaShape(_parentname, paraShape, flag, srcShape, destShape);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Adds an item for each flagged property that differs; margin differences are grouped in
        /// one "문단 여백" child, which is added only if non-empty.
        /// </summary>
        internal static void CheckParaShape(string _parentitem, ResultItem paraShape, ParaFlag flag, ParaShape srcShape, ParaShape destShape)
        {
            
            // The values are compared, but the alignment text is reported.
            if (flag.HasFlag(ParaFlag.Align) && srcShape.HorizontalAlignValue != destShape.HorizontalAlignValue)
                paraShape.AddItem(new ResultItem(_parentitem + ITEM_PARA_ALIGN, "문단 정렬", srcShape.HorizontalAlign, destShape.HorizontalAlign, SCORE_PARA_SHAPE));
            if (flag.HasFlag(ParaFlag.IndentOutdent) && srcShape.IndentOutdent != destShape.IndentOutdent)
            {
                // The raw values are compared; the report shows the halved absolute value, and the
                // sign chooses the label: positive is indent, negative is outdent, and 0 is "보통".
                string srcvalue = ScoreHtml.PointTopt(Math.Abs(srcShape.IndentOutdent / 2));
                string destvalue = ScoreHtml.PointTopt(Math.Abs(destShape.IndentOutdent / 2));
                paraShape.AddItem(new ResultItem(_parentitem + ITEM_PARA_INTENT, "들여쓰기/내어쓰기",
                    srcShape.IndentOutdent == 0 ? "보통" : (srcShape.IndentOutdent > 0 ? "들여쓰기: " : "내어쓰기: ") + srcvalue,
                    destShape.IndentOutdent == 0 ? "보통" : (destShape.IndentOutdent > 0 ? "들여쓰기: " : "내어쓰기: ") + destvalue, SCORE_PARA_SHAPE));
            }
            // A difference in type or in value gives one item showing both spacing texts.
            if (flag.HasFlag(ParaFlag.LineSpacing) && (srcShape.LineSpacingType != destShape.LineSpacingType || srcShape.LineSpacing != destShape.LineSpacing))
                paraShape.AddItem(new ResultItem(_parentitem + ITEM_PARA_LINESPACING, "줄 간격", srcShape.LineSpacingText, destShape.LineSpacingText, SCORE_PARA_SHAPE));
            // The container carries SCORE_PARA_SHAPE, while each side entry below is created with
            // 0.
            ResultItem margin = new ResultItem(_parentitem + ITEM_PARA_SPACE, "문단 여백", ScoreHtmlParagraphs.SCORE_PARA_SHAPE);
            int[] srcMargins = { srcShape.LeftMargin, srcShape.RightMargin, srcShape.TopSpacing, srcShape.BottomSpacing };
            int[] destMargins = { destShape.LeftMargin, destShape.RightMargin, destShape.TopSpacing, destShape.BottomSpacing };
            bool[] marginFlags = { flag.HasFlag(ParaFlag.LeftMargin), flag.HasFlag(ParaFlag.RightMargin), flag.HasFlag(ParaFlag.TopSpacing), flag.HasFlag(ParaFlag.BottomSpacing) };
            string[] marginNames = { "왼쪽 여백", "오른쪽 여백", "위쪽 여백", "아래쪽 여백" };
            // Margins are compared after integer halving and formatting, so raw values that format
            // alike are not reported; e.g. 3 and 2 both halve to 1.
            for (int i = 0; i < marginNames.Length; i++)
            {
                string srcvalue = ScoreHtml.PointTopt(srcMargins[i] / 2);
                string destvalue = ScoreHtml.PointTopt(destMargins[i] / 2);
                if (marginFlags[i] && srcvalue != destvalue)
                    margin.AddItem(new ResultItem(marginNames[i], srcvalue, destvalue, 0));
            }
            if (!margin.IsLeaf) paraShape.AddItem(margin);
        }
        /// <summary>
        /// Walks the character runs of both paragraphs in parallel: each non-empty source run is
        /// paired with the next non-empty target run, and the pair is compared with CheckCharShape.
        /// A per-run container labelled with the target text is added to charShape only when
        /// differences are found.
        /// </summary>
        internal static void CheckCharShapeInParagraph(string _parentname, ResultItem paraShape, ResultItem charShape, CharFlag flag, HLParagraph src, HLParagraph target, int score)
        {
            int count = Math.Max(src.CharShapes.Length, target.CharShapes.Length);
            int index1 = 0, index2 = 0;
            HLParagraph.ParaCharShape srcShape1 = null, destShape1 = null;
            while (index1 < src.CharShapes.Length && index2 < target.CharShapes.Length)
            {
                srcShape1 = src.CharShapes.Length > index1 ? src.CharShapes[index1++] : src.CharShapes.Last();
                string srcText = srcShape1.GetText(src);
                // An empty source run is skipped without moving the target index.
                if (string.IsNullOrEmpty(srcText)) continue;
                destShape1 = null;
                string prevtext = string.Empty, nexttext = string.Empty, destText = null;
                // Advances past empty target runs; if the target runs out, the last run taken is
                // used even when its text is empty.
                do
                {
                    if (index2 > 0) prevtext = target.CharShapes[index2 - 1].GetText(target);
                    destShape1 = target.CharShapes.Length > index2 ? target.CharShapes[index2++] : target.CharShapes.Last();
                    destText = destShape1.GetText(target);
                    nexttext = target.CharShapes.Length > index2 ? target.CharShapes[index2].GetText(target) : string.Empty;
                } while (string.IsNullOrEmpty(destText) && index2 < target.CharShapes.Length);
                // Hyperlink text on either side uses up the pair without grading it.
                if (src.IsHyperlinkText(srcText) || target.IsHyperlinkText(destText)) continue;
                
                CharShape srcShape = srcShape1.Shape;
                CharShape destShape = destShape1.Shape;
                
                // Under the top "문단 모양" group (single destination paragraph), the label is the run
                // text alone; otherwise it is "N번 문단의 'text'".
                string paraName = paraShape.Name == ITEM_PARA ? destText : string.Format("{0}의 '{1}'", paraShape.Name, destText);
                ResultItem charShape2 = new ResultItem(paraName, 0);
                CheckCharShape(_parentname, charShape2, flag, srcShape, destShape, score);
                
                if (!charShape2.IsLeaf)
                    charShape.AddItem(charShape2);
            }
            // At top level, a char-shape group with one child is collapsed.
            if (paraShape.Name == ITEM_PARA && charShape.Count == 1) charShape.Absorb();
        }
        /// <summary>
        /// Adds an item for each flagged character attribute that differs. Face, width and spacing
        /// compare only the first language entry (index 0) of each shape.
        /// </summary>
        internal static void CheckCharShape(string _parentitem, ResultItem charShape, CharFlag flag, CharShape srcShape, CharShape destShape, int score)
        {
            int srcIndex = 0, destIndex = 0;
            FaceName src = srcShape[srcIndex], dest = destShape[destIndex];
            if (flag.HasFlag(CharFlag.Face) && !src.Equals(dest))
            {
                charShape.AddItem(new ResultItem(_parentitem + ITEM_CHAR_FACE, "글꼴", src.Face, dest.Face, score));
            }
            if (flag.HasFlag(CharFlag.Size) && (srcShape.FaceSize != destShape.FaceSize))
                charShape.AddItem(new ResultItem(_parentitem + ITEM_CHAR_SIZE, "글꼴 크기", ScoreHtml.PointTopt(srcShape.FaceSize), ScoreHtml.PointTopt(destShape.FaceSize), score));
            if (flag.HasFlag(CharFlag.Width) && srcShape.FaceWidth[srcIndex] != destShape.FaceWidth[destIndex])
                charShape.AddItem(new ResultItem(_parentitem + ITEM_CHAR_WIDTH, "장평", srcShape.FaceWidth[srcIndex] + "%", destShape.FaceWidth[destIndex] + "%", score));
            if (flag.HasFlag(CharFlag.Spacing) && srcShape.FaceSBL[srcIndex] != destShape.FaceSBL[destIndex])
                charShape.AddItem(new ResultItem(_parentitem + ITEM_CHAR_SPACE, "자간", srcShape.FaceSBL[srcIndex] + "%", destShape.FaceSBL[destIndex] + "%", score));
            if (flag.HasFlag(CharFlag.Bold) && srcShape.IsBold != destShape.IsBold)
                charShape.AddItem(new ResultItem(_parentitem + ITEM_CHAR_BOLD, "진하게", srcShape.IsBold ? "진하게" : "보통", destShape.IsBold ? "진하게" : "보통", score));
            if (flag.HasFlag(CharFlag.Italic) && srcShape.IsItalic != destShape.IsItalic)
                charShape.AddItem(new ResultItem(_parentitem + ITEM_CHAR_ITALIC, "기울임", srcShape.IsItalic ? "기울임" : "보통", destShape.IsItalic ? "기울임" : "보통", score));
            // One underline item lists only the parts that differ; e.g. the same type with
            // different colors shows only the two color strings.
            if (flag.HasFlag(CharFlag.Underline) && (srcShape.UnderlineInfo != destShape.UnderlineInfo || srcShape.UnderlineColor != destShape.UnderlineColor))
            {
                string srcUnderline = string.Empty, destUnderline = string.Empty;
                if (srcShape.UnderlineInfo != destShape.UnderlineInfo)
                {
                    srcUnderline += srcShape.UnderlineInfo + ", ";
                    destUnderline += destShape.UnderlineInfo + ", ";
                }
                if (srcShape.UnderlineColor != destShape.UnderlineColor)
                {
                    srcUnderline += srcShape.UnderlineColor.ToColorString() + ", ";
                    destUnderline += destShape.UnderlineColor.ToColorString() + ", ";
                }
                // Parts are added to both strings together, so both are non-empty together and
                // both lose their trailing ", ".
                if (!string.IsNullOrEmpty(srcUnderline))
                {
                    srcUnderline = srcUnderline.Substring(0, srcUnderline.Length - 2);
                    destUnderline = destUnderline.Substring(0, destUnderline.Length - 2);
                }
                charShape.AddItem(new ResultItem(_parentitem + ITEM_CHAR_UNDERLINE, "밑줄", srcUnderline, destUnderline, score));
            }
            // A mismatch in whether a stroke is present is reported as presence (the destination
            // shows its StrokeShape); when both have a stroke, shape and color are compared.
            if (flag.HasFlag(CharFlag.Stroke))
            {
                if (srcShape.HasStroke != destShape.HasStroke)
                {
                    charShape.AddItem(new ResultItem(_parentitem + ITEM_CHAR_STRIKE, "취소선", srcShape.HasStroke ? "취소선 있음" : "취소선 없음", destShape.HasStroke ? destShape.StrokeShape : "취소선 없음", score));
                }
                else if (srcShape.HasStroke && (srcShape.StrokeShape != destShape.StrokeShape || srcShape.StrokeColor != destShape.StrokeColor))
                {
                    charShape.AddItem(new ResultItem(_parentitem + ITEM_CHAR_STRIKE, "취소선", srcShape.StrokeShape + ", 색상: " + srcShape.StrokeColor.ToColorString(), destShape.StrokeShape + ", 색상: " + destShape.StrokeColor.ToColorString(), score));
                }
            }
            // One label per side, in precedence order: embossing, then engraving, then any shadow
            // type, else "없음".
            string srcshadow = (srcShape.IsEmbossing ? "양각" : srcShape.IsEngraving ? "음각" : srcShape.ShadowType != "없음" ? "그림자" : "없음");
            string destshadow = (destShape.IsEmbossing ? "양각" : destShape.IsEngraving ? "음각" : destShape.ShadowType != "없음" ? "그림자" : "없음");
            if (flag.HasFlag(CharFlag.Shadow) && srcshadow != destshadow)
                charShape.AddItem(new ResultItem(_parentitem + ITEM_CHAR_SHADOW, "그림자/양각/음각", srcshadow, destshadow, score));
            if (flag.HasFlag(CharFlag.Color) && srcShape.ForegroundColor != destShape.ForegroundColor)
                charShape.AddItem(new ResultItem(_parentitem + ITEM_CHAR_COLOR, "글자색", srcShape.ForegroundColor.ToColorString(), destShape.ForegroundColor.ToColorString(), score));
        }

        /// <summary>
        /// Compares the style type, the paragraph shape with all ParaFlag bits, and the character
        /// shape with the HEADER bits, merging differences into a child named after the source
        /// style. It returns true when nothing was added.
        /// </summary>
        internal static bool CheckStyle(ResultItem style, Style srcStyle, Style destStyle)
        {
            // Counts the nodes under style before grading; the return line compares against the
            // count after grading.
            int prevScore = style.Traversal.Count();
            if (srcStyle.StyleType != destStyle.StyleType)
            {
                ResultItem names = GetChildResultItem(style, srcStyle.LocalName);
                names.AddItem(new ResultItem(ITEM_STYLE_TYPE, "스타일 종류", srcStyle.StyleType, destStyle.StyleType, SCORE_STYLE));
            }
            // A paragraph shape is not compared when either side is a character style ("글자").
            if (srcStyle.StyleType != "글자" && destStyle.StyleType != "글자")
            {
                ResultItem paraShape = new ResultItem("문단", 0);
                CheckParaShape(ITEM_STYLE, paraShape, ParaFlag.ALL, srcStyle.ParaShape, destStyle.ParaShape);
                if (!paraShape.IsLeaf)
                {
                    if (paraShape.Count == 1)
                        paraShape.Absorb();
                    ResultItem names = GetChildResultItem(style, srcStyle.LocalName);
                    names.Merge(paraShape);
                }
            }
            ResultItem charShape = new ResultItem("글자", 0);
            // HEADER leaves out width, spacing and shadow for styles.
            CheckCharShape(ITEM_STYLE, charShape, ScoreHtmlParagraphs.CharFlag.HEADER, srcStyle.CharShape, destStyle.CharShape, SCORE_STYLE);
            if (!charShape.IsLeaf)
            {
                if (charShape.Count == 1)
                    charShape.Absorb();
                ResultItem names = GetChildResultItem(style, srcStyle.LocalName);
                names.Merge(charShape);
            }
            // Success means this call added no item anywhere under the style item, counting a
            // difference merged into a name child that already exists.
            return prevScore - style.Traversal.Count() == 0; //축소되지 않음 == 채점 성공
        }
        /// <summary>
        /// Returns the item that FindItem finds under name, or creates and appends one, so repeated
        /// calls with the same name share one child.
        /// </summary>
        internal static ResultItem GetChildResultItem(ResultItem parent, string name)
        {
            ResultItem ret = parent.FindItem(name);
            if (ret == null)
            {
                ret = new ResultItem(name, 0);
                parent.AddItem(ret);
            }
            return ret;
        }
    }
}
