/*
 * Grades question 1 by comparing two consecutive paragraphs in the user's document with the
 * matching pair in the model document. Check finds the paragraph after the "1||1." marker and the
 * one after that in each document. It then builds a CheckList tree from four helpers: style name
 * (15 points), paragraph shape (10), character shape (15) and typed text (10). The helpers only
 * read the paragraphs and each returns its own child list, so their call order affects only the
 * order in the output. Any gap in the document structure stops grading with an exception instead
 * of giving a partial score.
 */
using MelvoVik.CM2;
using MelvoVik.HwpLib;
using Newtonsoft.Json;
using System;

namespace MelvoVik.HwpLib.Action
{
    // MelvoVik.Difference (the word-diff engine of HwpLib) would hide the host's Difference.
    using Difference = MelvoVik.CM2.Difference;

    /// <summary>
    /// 스타일 적용하기 채점
    /// </summary>
    public class StyleAction : IHWPAction
    {
        /// <summary>
        /// Shared by all instances; the action takes no parameters, so Parameters always returns
        /// this empty array.
        /// </summary>
        private static string[] Params = { };

        public static string[] Parameters()
        {
            return Params;
        }

        /// <summary>
        /// Ignores the argument and always returns null, so this action declares no target object
        /// type.
        /// </summary>
        public static Type TargetObject(ActionParam _param)
        {
            return null;
        }

        /// <summary>
        /// Only the two documents are read; the three JSON input strings are ignored. Returns true
        /// whenever grading finishes. A missing page or paragraph ends the call with an exception
        /// and leaves no JSON result.
        /// </summary>
        public bool Check(Document _source, Document _target, string _json_in_param, string _json_in_data, string _json_in_answer, out string _json_out_result)
        {
            // An out parameter must be set before any normal return; the real value is assigned
            // only after every check has run.
            _json_out_result = null;

            //정답 문서
            Page srcPage1 = _source.GetPage(1);
            // A gap in the model document raises CheckErrorException with only a message, because
            // grading cannot go on without the reference.
            if (srcPage1 == null) throw new CheckErrorException("정답 문서에 1 페이지가 없습니다.");
            Paragraph question1 = srcPage1.Find("1||1.");
            if (question1 == null) throw new CheckErrorException("정답 문서에 1번 문제 번호가 없습니다.");
            // Paragraphs are taken purely by position: the first graded paragraph is the one right
            // after the marker and the second is the one after that, so the user's pair must
            // follow the marker in the same order.
            Paragraph srcPara1 = question1.Next;
            if (srcPara1 == null) throw new CheckErrorException("정답 문서에 문제 번호 다음에 올 문단이 없습니다.");
            Paragraph srcPara2 = srcPara1.Next;
            if (srcPara2 == null) throw new CheckErrorException("정답 문서에 두번째 문단이 없습니다.");

            //사용자 문서
            Page targetPage1 = _target.GetPage(1);
            // A gap in the user's document raises CheckInvalidException with the item, the
            // expected value and a null actual value, so the result still reports what was wanted.
            if (targetPage1 == null) throw new CheckInvalidException("페이지 1", "있음", null, "사용자 문서에 1 페이지가 없습니다.");
            Paragraph targetQuestion1 = targetPage1.Find("1||1.");
            // The expected value shown to the user is the text of the model's marker paragraph.
            if (targetQuestion1 == null) throw new CheckInvalidException("문제 번호", question1.Text, null, "1번 문제 번호가 없습니다.");
            Paragraph targetPara1 = targetQuestion1.Next;
            if (targetPara1 == null) throw new CheckInvalidException("첫번째 문단", srcPara1.Text, null, "문제 번호 다음에 첫번째 문단이 없습니다.");
            Paragraph targetPara2 = targetPara1.Next;
            if (targetPara2 == null) throw new CheckInvalidException("두번째 문단", srcPara2.Text, null, "두번째 문단이 없습니다.");

            //체점
            CheckList result = new CheckList("스타일");
            result.AddChild(CheckStyleName(srcPara1, srcPara2, targetPara1, targetPara2));
            result.AddChild(CheckParaShape(srcPara1, srcPara2, targetPara1, targetPara2));
            result.AddChild(CheckCharShape(srcPara1, srcPara2, targetPara1, targetPara2));
            result.AddChild(CheckText(srcPara1, srcPara2, targetPara1, targetPara2));

            // The whole tree, including the children and their entries, becomes the JSON result.
            _json_out_result = JsonConvert.SerializeObject(result);
            return true;
        }

        #region 스타일 이름 확인하기
        /// <summary>
        /// Compares the LocalName of each paragraph's style in the two documents. Scoring is all or
        /// nothing. If paragraph 1 matches but paragraph 2 uses a different style, one entry is
        /// recorded, HasResult becomes true and the score is 0 of 15.
        /// </summary>
        private CheckList CheckStyleName(Paragraph srcPara1, Paragraph srcPara2, Paragraph targetPara1, Paragraph targetPara2)
        {
            CheckList result = new CheckList("스타일 이름");
            result.MaxScore = 15;

            //스타일 이름 비교
            Style srcStyle1 = srcPara1.Style;
            Style srcStyle2 = srcPara2.Style;
            Style targetStyle1 = targetPara1.Style;
            Style targetStyle2 = targetPara2.Style;
            if (srcStyle1.LocalName != targetStyle1.LocalName) result.Add("문단1 스타일 이름", srcStyle1.LocalName, targetStyle1.LocalName, "정답과 다릅니다.");
            if (srcStyle2.LocalName != targetStyle2.LocalName) result.Add("문단2 스타일 이름", srcStyle2.LocalName, targetStyle2.LocalName, "정답과 다릅니다.");

            //체점
            result.Score = result.HasResult ? 0 : result.MaxScore;
            return result;
        }
        #endregion

        #region 문단 모양 확인하기
        /// <summary>
        /// Compares eight properties of each paragraph's ParaShape, sixteen comparisons in all. Any
        /// single mismatch drops the score from 10 to 0; for example, a difference in paragraph 2's
        /// bottom spacing alone does this.
        /// </summary>
        private CheckList CheckParaShape(Paragraph srcPara1, Paragraph srcPara2, Paragraph targetPara1, Paragraph targetPara2)
        {
            CheckList result = new CheckList("문단 모양");
            result.MaxScore = 10;

            //문단1
            ParaShape srcParaShape1 = srcPara1.ParaShape;
            ParaShape targetParaShape1 = targetPara1.ParaShape;
            if (srcParaShape1.HeadType != targetParaShape1.HeadType) result.Add("문단1 종류", srcParaShape1.HeadType, targetParaShape1.HeadType, "정답과 다릅니다.", false);
            if (srcParaShape1.HorizontalAlign != targetParaShape1.HorizontalAlign) result.Add("문단1 정렬 방식", srcParaShape1.HorizontalAlign, targetParaShape1.HorizontalAlign, "정답과 다릅니다.", false);
            if (srcParaShape1.LeftMargin != targetParaShape1.LeftMargin) result.Add("문단1 왼쪽 여백", srcParaShape1.LeftMargin, targetParaShape1.LeftMargin, "정답과 다릅니다.", false);
            if (srcParaShape1.RightMargin != targetParaShape1.RightMargin) result.Add("문단1 오른쪽 여백", srcParaShape1.RightMargin, targetParaShape1.RightMargin, "정답과 다릅니다.", false);
            if (srcParaShape1.IndentOutdent != targetParaShape1.IndentOutdent) result.Add("문단1 첫 줄 들여쓰기", srcParaShape1.IndentOutdent, targetParaShape1.IndentOutdent, "정답과 다릅니다.", false);

            // Spacing is compared for exact equality, so a difference of any size counts as a
            // mismatch.
            if (srcParaShape1.LineSpacing != targetParaShape1.LineSpacing) result.Add("문단1 줄 간격", srcParaShape1.LineSpacing, targetParaShape1.LineSpacing, "정답과 다릅니다.", false);
            if (srcParaShape1.TopSpacing != targetParaShape1.TopSpacing) result.Add("문단1 위 간격", srcParaShape1.TopSpacing, targetParaShape1.TopSpacing, "정답과 다릅니다.", false);
            if (srcParaShape1.BottomSpacing != targetParaShape1.BottomSpacing) result.Add("문단1 아래 간격", srcParaShape1.BottomSpacing, targetParaShape1.BottomSpacing, "정답과 다릅니다.", false);

            //문단2
            ParaShape srcParaShape2 = srcPara2.ParaShape;
            // The same eight checks repeat for paragraph 2 under its own labels, and its entries
            // go into the same list as paragraph 1's.
            ParaShape targetParaShape2 = targetPara2.ParaShape;
            if (srcParaShape2.HeadType != targetParaShape2.HeadType) result.Add("문단2 종류", srcParaShape2.HeadType, targetParaShape2.HeadType, "정답과 다릅니다.", false);
            if (srcParaShape2.HorizontalAlign != targetParaShape2.HorizontalAlign) result.Add("문단2 정렬 방식", srcParaShape2.HorizontalAlign, targetParaShape2.HorizontalAlign, "정답과 다릅니다.", false);
            if (srcParaShape2.LeftMargin != targetParaShape2.LeftMargin) result.Add("문단2 왼쪽 여백", srcParaShape2.LeftMargin, targetParaShape2.LeftMargin, "정답과 다릅니다.", false);
            if (srcParaShape2.RightMargin != targetParaShape2.RightMargin) result.Add("문단2 오른쪽 여백", srcParaShape2.RightMargin, targetParaShape2.RightMargin, "정답과 다릅니다.", false);
            if (srcParaShape2.IndentOutdent != targetParaShape2.IndentOutdent) result.Add("문단2 첫 줄 들여쓰기", srcParaShape2.IndentOutdent, targetParaShape2.IndentOutdent, "정답과 다릅니다.", false);

            if (srcParaShape2.LineSpacing != targetParaShape2.LineSpacing) result.Add("문단2 줄 간격", srcParaShape2.LineSpacing, targetParaShape2.LineSpacing, "정답과 다릅니다.", false);
            if (srcParaShape2.TopSpacing != targetParaShape2.TopSpacing) result.Add("문단2 위 간격", srcParaShape2.TopSpacing, targetParaShape2.TopSpacing, "정답과 다릅니다.", false);
            if (srcParaShape2.BottomSpacing != targetParaShape2.BottomSpacing) result.Add("문단2 아래 간격", srcParaShape2.BottomSpacing, targetParaShape2.BottomSpacing, "정답과 다릅니다.", false);

            result.Score = result.HasResult ? 0 : result.MaxScore;
            return result;
        }
        #endregion

        #region 글자 모양 확인하기
        /// <summary>
        /// Compares font face, size, width and SBL for each paragraph. The CharShape comes from the
        /// paragraph's Style rather than from the paragraph itself. A mismatch in any of the eight
        /// checks drops the score from 15 to 0.
        /// </summary>
        private CheckList CheckCharShape(Paragraph srcPara1, Paragraph srcPara2, Paragraph targetPara1, Paragraph targetPara2)
        {
            CheckList result = new CheckList("글자 모양");
            result.MaxScore = 15;

            //문단1
            CharShape srcCharShape1 = srcPara1.Style.CharShape;
            CharShape targetCharShape1 = targetPara1.Style.CharShape;
            // Both documents use the face slot picked by the model paragraph's GetMajorLanguage
            // result, so the model face and the user face always come from the same slot.
            int srcLang1 = srcPara1.GetMajorLanguage();
            CharShape.Face srcCharFace1 = srcCharShape1.Faces[srcLang1];
            CharShape.Face targetCharFace1 = targetCharShape1.Faces[srcLang1];

            // An entry is recorded when CheckCharFace returns true; the face names are shown
            // through their Face property.
            if (CommonAction.CheckCharFace(srcCharFace1.Name, targetCharFace1.Name)) result.Add("문단1 글꼴", srcCharFace1.Name.Face, targetCharFace1.Name.Face, "정답과 다릅니다.", false);
            // Size belongs to the CharShape as a whole, while width and SBL are read from the
            // selected face slot.
            if (srcCharShape1.FaceSize != targetCharShape1.FaceSize) result.Add("문단1 글꼴 크기", srcCharShape1.FaceSize, targetCharShape1.FaceSize, "정답과 다릅니다.", false);
            if (srcCharFace1.Width != targetCharFace1.Width) result.Add("문단1 장평", srcCharFace1.Width, targetCharFace1.Width, "정답과 다릅니다.", false);
            if (srcCharFace1.SBL != targetCharFace1.SBL) result.Add("문단1 자간", srcCharFace1.SBL, targetCharFace1.SBL, "정답과 다릅니다.", false);

            //문단2
            CharShape srcCharShape2 = srcPara2.Style.CharShape;
            CharShape targetCharShape2 = targetPara2.Style.CharShape;
            int srcLang2 = srcPara2.GetMajorLanguage();
            CharShape.Face srcCharFace2 = srcCharShape2.Faces[srcLang2];
            CharShape.Face targetCharFace2 = targetCharShape2.Faces[srcLang2];

            if (CommonAction.CheckCharFace(srcCharFace2.Name, targetCharFace2.Name)) result.Add("문단2 글꼴", srcCharFace2.Name.Face, targetCharFace2.Name.Face, "정답과 다릅니다.", false);
            if (srcCharShape2.FaceSize != targetCharShape2.FaceSize) result.Add("문단2 글꼴 크기", srcCharShape2.FaceSize, targetCharShape2.FaceSize, "정답과 다릅니다.", false);
            if (srcCharFace2.Width != targetCharFace2.Width) result.Add("문단2 장평", srcCharFace2.Width, targetCharFace2.Width, "정답과 다릅니다.", false);
            if (srcCharFace2.SBL != targetCharFace2.SBL) result.Add("문단2 자간", srcCharFace2.SBL, targetCharFace2.SBL, "정답과 다릅니다.", false);

            result.Score = result.HasResult ? 0 : result.MaxScore;
            return result;
        }
        #endregion

        #region 문단 확인하기
        /// <summary>
        /// Diffs the text of each paragraph pair and merges both diff lists and their descriptions
        /// into the result. It sums their Score values into a difference count, which sets a
        /// stepped score out of 10.
        /// </summary>
        private CheckList CheckText(Paragraph srcPara1, Paragraph srcPara2, Paragraph targetPara1, Paragraph targetPara2)
        {
            CheckList result = new CheckList("입력");
            result.MaxScore = 10;

            //체점
            int differenceCount = 0;

            // The Score of a Diff result is used here as a count of differences, not as points.
            CheckList paragraph1 = Difference.Diff(srcPara1.Text, targetPara1.Text);
            // Descriptions are appended in paragraph order, so both explanations appear on the
            // category.
            result.Description += paragraph1.Description;
            differenceCount += paragraph1.Score;
            result.Add(paragraph1);

            CheckList paragraph2 = Difference.Diff(srcPara2.Text, targetPara2.Text);
            result.Description += paragraph2.Description;
            differenceCount += paragraph2.Score;
            result.Add(paragraph2);

            // The first ten differences are free; after that, each started block of ten costs 5
            // points, with 0 as the floor. Examples: 10 differences give 10 - ceil(0/10)*5 = 10;
            // 11 give 10 - ceil(1/10)*5 = 5; 20 give 5; 21 give 10 - ceil(11/10)*5 = 0. The float
            // divisor keeps the fraction so that Ceiling can round it up.
            result.Score = Math.Max(10 - (int)Math.Ceiling(Math.Max(differenceCount - 10, 0) / 10f) * 5, 0);
            return result;
        }
        #endregion
    }
}
