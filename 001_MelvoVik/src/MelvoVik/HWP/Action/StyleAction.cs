/*
 * Scores the style exercise by finding the paragraph located with "1||1." on page 1 of both the
 * model and the candidate document, then comparing the two paragraphs that follow it in each.
 * Check walks the Next links that Document builds while reading. It throws CheckErrorException
 * when the model lacks this structure and CheckInvalidException when the candidate does. Four
 * private checks then return CheckLists for style name, paragraph shape, character shape and typed
 * text; these become children of one "스타일" list, which is serialized to JSON. Their maximum scores
 * are 15, 10, 15 and 10, so a perfect answer totals 50.
 */
using System;

using Newtonsoft.Json;

using MelvoVik.CheckModel;
using MelvoVik.OfficeInterop;

namespace MelvoVik.HWP.Action
{
    // MelvoVik.Difference (the word-diff engine of HwpLib) would hide the host's Difference.
    using Difference = MelvoVik.CheckModel.Difference;

    // 스타일 액션 클래스
    public class StyleAction : IHWPAction
    {
        #region static methods

        // 매개변수를 리턴한다.
        public static string[] Parameters()
        {
            // Returns the static Params array, which is empty, so this action declares no
            // parameters.
            return Params;
        }

        // 정답/응시자 노드에서 검색해야 될 대상을 리턴함
        public static Type TargetObject(ActionParam _param)
        {
            // Returns null for every argument.
            return null;
        }

        #endregion

        # region Implement IHWPAction

        /// <summary>
        /// Every failure leaves through an exception, which HWP.Check serializes into the output
        /// before answering false. On success the output holds the serialized CheckList and true is
        /// returned.
        /// </summary>
        public bool Check(Document _source, Document _target, string _json_in_param, string _json_in_data, string _json_in_answer, out String _json_out_result)
        {
            // Set up front so the output is null whenever an exception leaves before
            // serialization.
            _json_out_result = null;

            // 정답지와 응시자로부터 1 페이지를 가져옴
            Page srcPage = _source.GetPage(1);
            if (srcPage == null)
                throw new CheckErrorException("정답 문서에 1 페이지가 없습니다.");
            // 1 페이지에서 "1." 로 시작하는 문단(문제 번호)을 찾음.
            Paragraph srcPara1 = srcPage.Find("1||1.");
            if (srcPara1 == null)
                throw new CheckErrorException("정답 문서에 1번 문제 번호가 없습니다.");
            // 다음 문단(첫 번째 문단)을 얻음
            Paragraph srcPara2 = srcPara1.Next;
            if (srcPara2 == null)
                throw new CheckErrorException("정답 문서에 문제 번호 다음에 올 문단이 없습니다.");
            // Two paragraphs must follow the number. Next is linked only within a section, so a
            // number that is the last or next-to-last paragraph of its section fails here.
            Paragraph srcPara3 = srcPara2.Next;
            if (srcPara3 == null)
                throw new CheckErrorException("정답 문서에 두번째 문단이 없습니다.");

            // 응시자 페이지
            Page targetPage = _target.GetPage(1);
            if (targetPage == null)
                throw new CheckInvalidException("페이지 1", "있음", null, "사용자 문서에 1 페이지가 없습니다.");
            // Failures on the candidate side report the model's text as the expected value, so the
            // result shows what should have been present.
            Paragraph targetPara1 = targetPage.Find("1||1.");
            if (targetPara1 == null)
                throw new CheckInvalidException("문제 번호", srcPara1.Text, null, "1번 문제 번호가 없습니다.");
            Paragraph targetPara2 = targetPara1.Next;
            if (targetPara2 == null)
                throw new CheckInvalidException("첫번째 문단", srcPara2.Text, null, "문제 번호 다음에 첫번째 문단이 없습니다.");
            Paragraph targetPara3 = targetPara2.Next;
            if (targetPara3 == null)
                throw new CheckInvalidException("두번째 문단", srcPara3.Text, null, "두번째 문단이 없습니다.");

            // 차점 검정 결과
            CheckList check_result = new CheckList("스타일");

            // 스타일 이름 채점
            // 1. HWPAPI 에서, Paragraph().Style 까지 지원
            // 2. 글자, 문단 모양은 파라 스타일에서 가져옴
            check_result.AddChild(CheckStyleName(srcPara2, srcPara3, targetPara2, targetPara3));

            // 문단 모양 비교
            check_result.AddChild(CheckParaShape(srcPara2, srcPara3, targetPara2, targetPara3));

            // 글자 모양 비교
            check_result.AddChild(CheckCharShape(srcPara2, srcPara3, targetPara2, targetPara3));

            // 입력 사항 비교
            check_result.AddChild(CheckText(srcPara2, srcPara3, targetPara2, targetPara3));

            // JSON 문자열을 만든다.
            _json_out_result = JsonConvert.SerializeObject(check_result);

            // 성공
            return true;
        }

        // 스타일 이름
        private CheckList CheckStyleName(Paragraph srcPara1, Paragraph srcPara2, Paragraph targetPara1, Paragraph targetPara2)
        {
            // 결과 리스트
            CheckList checkResult = new CheckList("스타일 이름");
            // All-or-nothing: any recorded mismatch in either paragraph drops the score from 15 to
            // 0.
            checkResult.MaxScore = 15;

            // 문단 1
            Style srcInfo = srcPara1.Style;
            Style targetInfo = targetPara1.Style;
            // Style names are compared with string inequality, which is ordinal and
            // case-sensitive.
            if ( srcInfo.LocalName != targetInfo.LocalName )
                checkResult.Add("문단1 스타일 이름", srcInfo.LocalName, targetInfo.LocalName, "정답과 다릅니다.", true);

            // 문단 2
            Style srcInfo2 = srcPara2.Style;
            Style targetInfo2 = targetPara2.Style;
            if ( srcInfo2.LocalName != targetInfo2.LocalName )
                checkResult.Add("문단2 스타일 이름", srcInfo2.LocalName, targetInfo2.LocalName, "정답과 다릅니다.", true);

            // 점수 설정
            checkResult.Score = checkResult.HasResult ? 0 : checkResult.MaxScore;

            return checkResult;
        }

        // 문단 모양
        private CheckList CheckParaShape(Paragraph srcPara1, Paragraph srcPara2, Paragraph targetPara1, Paragraph targetPara2)
        {
            // 결과 리스트
            CheckList checkResult = new CheckList("문단 모양");
            // Eight paragraph-shape properties are compared for each paragraph; a single
            // difference among the sixteen comparisons gives 0 of 10.
            checkResult.MaxScore = 10;

            // 문단 1
            ParaShape srcInfo = srcPara1.ParaShape;
            ParaShape targetInfo = targetPara1.ParaShape;
            // Each property is compared with != and no tolerance, so values must be exactly equal.
            if (srcInfo.HeadType != targetInfo.HeadType)
                checkResult.Add("문단1 종류", srcInfo.HeadType, targetInfo.HeadType, "정답과 다릅니다.", false);
            if (srcInfo.HorizontalAlign != targetInfo.HorizontalAlign)
                checkResult.Add("문단1 정렬 방식", srcInfo.HorizontalAlign, targetInfo.HorizontalAlign, "정답과 다릅니다.", false);
            if (srcInfo.LeftMargin != targetInfo.LeftMargin)
                checkResult.Add("문단1 왼쪽 여백", srcInfo.LeftMargin, targetInfo.LeftMargin, "정답과 다릅니다.", false);
            if (srcInfo.RightMargin != targetInfo.RightMargin)
                checkResult.Add("문단1 오른쪽 여백", srcInfo.RightMargin, targetInfo.RightMargin, "정답과 다릅니다.", false);
            if (srcInfo.IndentOutdent != targetInfo.IndentOutdent)
                checkResult.Add("문단1 첫 줄 들여쓰기", srcInfo.IndentOutdent, targetInfo.IndentOutdent, "정답과 다릅니다.", false);
            if (srcInfo.LineSpacing != targetInfo.LineSpacing)
                checkResult.Add("문단1 줄 간격", srcInfo.LineSpacing, targetInfo.LineSpacing, "정답과 다릅니다.", false);
            if (srcInfo.TopSpacing != targetInfo.TopSpacing)
                checkResult.Add("문단1 위 간격", srcInfo.TopSpacing, targetInfo.TopSpacing, "정답과 다릅니다.", false);
            if (srcInfo.BottomSpacing != targetInfo.BottomSpacing)
                checkResult.Add("문단1 아래 간격", srcInfo.BottomSpacing, targetInfo.BottomSpacing, "정답과 다릅니다.", false);
            
            // 문단 2
            ParaShape srcInfo2 = srcPara2.ParaShape;
            ParaShape targetInfo2 = targetPara2.ParaShape;
            if (srcInfo2.HeadType != targetInfo2.HeadType)
                checkResult.Add("문단2 종류", srcInfo2.HeadType, targetInfo2.HeadType, "정답과 다릅니다.", false);
            if (srcInfo2.HorizontalAlign != targetInfo2.HorizontalAlign)
                checkResult.Add("문단2 정렬 방식", srcInfo2.HorizontalAlign, targetInfo2.HorizontalAlign, "정답과 다릅니다.", false);
            if (srcInfo2.LeftMargin != targetInfo2.LeftMargin)
                checkResult.Add("문단2 왼쪽 여백", srcInfo2.LeftMargin, targetInfo2.LeftMargin, "정답과 다릅니다.", false);
            if (srcInfo2.RightMargin != targetInfo2.RightMargin)
                checkResult.Add("문단2 오른쪽 여백", srcInfo2.RightMargin, targetInfo2.RightMargin, "정답과 다릅니다.", false);
            if (srcInfo2.IndentOutdent != targetInfo2.IndentOutdent)
                checkResult.Add("문단2 첫 줄 들여쓰기", srcInfo2.IndentOutdent, targetInfo2.IndentOutdent, "정답과 다릅니다.", false);
            if (srcInfo2.LineSpacing != targetInfo2.LineSpacing)
                checkResult.Add("문단2 줄 간격", srcInfo2.LineSpacing, targetInfo2.LineSpacing, "정답과 다릅니다.", false);
            if (srcInfo2.TopSpacing != targetInfo2.TopSpacing)
                checkResult.Add("문단2 위 간격", srcInfo2.TopSpacing, targetInfo2.TopSpacing, "정답과 다릅니다.", false);
            if (srcInfo2.BottomSpacing != targetInfo2.BottomSpacing)
                checkResult.Add("문단2 아래 간격", srcInfo2.BottomSpacing, targetInfo2.BottomSpacing, "정답과 다릅니다.", false);

            // 점수 설정
            checkResult.Score = checkResult.HasResult ? 0 : checkResult.MaxScore;

            return checkResult;
        }

        // 글자 모양
        private CheckList CheckCharShape(Paragraph srcPara1, Paragraph srcPara2, Paragraph targetPara1, Paragraph targetPara2)
        {
            // 결과 리스트
            CheckList checkResult = new CheckList("글자 모양");
            // Character shape is read from each paragraph's Style, not from the paragraph itself,
            // so only the style's character settings count.
            checkResult.MaxScore = 15;

            // 문단 1
            CharShape srcInfo = srcPara1.Style.CharShape;
            CharShape targetInfo = targetPara1.Style.CharShape;
            // The language slot comes from the model paragraph alone. It selects the face, width
            // and letter-spacing entries, while FaceSize is compared as a single value.
            Int32 srcLang = srcPara1.GetMajorLanguage();
            // Both sides are indexed by the model paragraph's major language, so the two faces
            // always come from the same slot.
            if ( CommonAction.CheckCharFace(srcInfo[srcLang].Face, targetInfo[srcLang].Face) )
                checkResult.Add("문단1 글꼴", srcInfo[srcLang].Face, targetInfo[srcLang].Face, "정답과 다릅니다.", false);
            if ( srcInfo.FaceSize != targetInfo.FaceSize )
                checkResult.Add("문단1 글꼴 크기", srcInfo.FaceSize, targetInfo.FaceSize, "정답과 다릅니다.", false);
            if (srcInfo.FaceWidth[srcLang] != targetInfo.FaceWidth[srcLang])
                checkResult.Add("문단1 장평", srcInfo.FaceWidth[srcLang], targetInfo.FaceWidth[srcLang], "정답과 다릅니다.", false);
            if (srcInfo.FaceSBL[srcLang] != targetInfo.FaceSBL[srcLang])
                checkResult.Add("문단1 자간", srcInfo.FaceSBL[srcLang], targetInfo.FaceSBL[srcLang], "정답과 다릅니다.", false);

            // 문단 2
            CharShape srcInfo2 = srcPara2.Style.CharShape;
            CharShape targetInfo2 = targetPara2.Style.CharShape;
            Int32 srcLang2 = srcPara2.GetMajorLanguage();
            // CheckCharFace returns true on a mismatch. It treats "바탕" and "함초롬바탕" as
            // interchangeable unless CommonAction.IsHWP2010only is set.
            if (CommonAction.CheckCharFace(srcInfo2[srcLang2].Face, targetInfo2[srcLang2].Face))
                checkResult.Add("문단2 글꼴", srcInfo2[srcLang2].Face, targetInfo2[srcLang2].Face, "정답과 다릅니다.", false);
            if (srcInfo2.FaceSize != targetInfo2.FaceSize)
                checkResult.Add("문단2 글꼴 크기", srcInfo2.FaceSize, targetInfo2.FaceSize, "정답과 다릅니다.", false);
            if (srcInfo2.FaceWidth[srcLang2] != targetInfo2.FaceWidth[srcLang2])
                checkResult.Add("문단2 장평", srcInfo2.FaceWidth[srcLang2], targetInfo2.FaceWidth[srcLang2], "정답과 다릅니다.", false);
            if (srcInfo2.FaceSBL[srcLang2] != targetInfo2.FaceSBL[srcLang2])
                checkResult.Add("문단2 자간", srcInfo2.FaceSBL[srcLang2], targetInfo2.FaceSBL[srcLang2], "정답과 다릅니다.", false);

            // 점수 설정
            checkResult.Score = checkResult.HasResult ? 0 : checkResult.MaxScore;

            return checkResult;
        }

        // 입력
        private CheckList CheckText(Paragraph srcPara1, Paragraph srcPara2, Paragraph targetPara1, Paragraph targetPara2)
        {
            // 결과 리스트
            CheckList checkResult = new CheckList("입력");
            // Unlike the other checks, this one is graded, and text differences cost points in
            // steps.
            checkResult.MaxScore = 10;

            // unmatchCount sums the Score of each paragraph's diff list as a mismatch count. The
            // final score is max(10 - ceil(max(unmatchCount - 10, 0) / 10) * 5, 0): up to 10
            // mismatches still give 10, 11 to 20 give 5, and 21 or more give 0.
            int unmatchCount = 0;
            CheckList checkInfo = Difference.Diff(srcPara1.Text, targetPara1.Text, false);
            // Each diff's Description is appended to the list's own Description, so the combined
            // text covers both paragraphs in order.
            checkResult.Description += checkInfo.Description;
            unmatchCount += checkInfo.Score;
            // The diff list itself becomes a child, so per-paragraph detail stays in the result.
            checkResult.Add(checkInfo);
            

            // 문단 2
            checkInfo = Difference.Diff(srcPara2.Text, targetPara2.Text, false);
            checkResult.Description += checkInfo.Description;
            unmatchCount += checkInfo.Score;
            checkResult.Add(checkInfo);

            // 점수 설정
            checkResult.Score = Math.Max(checkResult.MaxScore - ((int)(Math.Ceiling((Math.Max(unmatchCount - 10, 0) / 10f))) * 5), 0);            

            return checkResult;
        }

        #endregion

        #region Attributes

        // 파라미터 목록
        private static string[] Params = new String[] { };

        #endregion
    }
}
