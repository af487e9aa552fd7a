/*
 * Grades a user's word-processor document against an answer document, mainly on page 3, and
 * returns the findings as a JSON tree of CheckList nodes built with Newtonsoft.Json. Check finds
 * each graded element on the answer page, such as title, subtitles, body, table, drop cap, header,
 * picture, footnotes and page numbers. It pairs each with the best-matching user element, chiefly
 * through FindParagraph and FindParagraphInList, and hands each pair to a Check* helper.
 * Formatting helpers write entries into category lists, and each category scores all-or-nothing.
 * Text helpers also return a fault count, and the summed faults alone lower the input category.
 * CheckCharShapes, with the nested InvalidCharShape, walks two paragraph texts in step to report
 * runs of characters whose formatting differs; the helpers share no instance state and pass
 * everything through parameters and out values.
 */
using Newtonsoft.Json;
using MelvoVik.CheckModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MelvoVik.HWP.Action
{
    // MelvoVik.Difference (the word-diff engine of HwpLib) would hide the host's Difference.
    using Difference = MelvoVik.CheckModel.Difference;

    /// <summary>
    /// 채점 모듈입니다.
    /// </summary>
    public class DocumentAction : IHWPAction
    {
        /// <summary>
        /// One run of consecutive user-text characters that share one user CharShape and fail
        /// IsValid against the answer. CheckCharShapes merges neighbouring failures into a run, so
        /// a mismatch is reported once per run instead of once per character.
        /// </summary>
        private class InvalidCharShape
        {
            /// <summary>
            /// StartIndex and LastIndex are inclusive positions in the user paragraph text; the
            /// constructor sets both to the same index and only Attach moves LastIndex.
            /// </summary>
            public int StartIndex;
            public int LastIndex;
            /// <summary>
            /// The run's characters in order; CheckCharShape shows them as the highlighted part of
            /// the message.
            /// </summary>
            public string Text;
            /// <summary>
            /// The answer shape in effect when the run began; Attach never updates it, so later
            /// characters are reported against this first shape.
            /// </summary>
            public CharShape Source;
            public CharShape Target;

            public InvalidCharShape(int _index, string _text, CharShape _src, CharShape _target)
            {
                this.StartIndex = this.LastIndex = _index;
                this.Text = _text;
                this.Source = _src;
                this.Target = _target;
            }

            /// <summary>
            /// A character joins the run only at the very next user index and with a user shape
            /// equal (by ==) to the run's. A gap starts a new run, such as a character that passed
            /// the check or was skipped. Example: a run covering 4 to 6 accepts index 7 but not
            /// index 8.
            /// </summary>
            public bool IsAttachable(int _index, CharShape _target)
            {
                return 
                    (this.LastIndex + 1 == _index) && 
                    (this.Target == _target);
            }

            /// <summary>
            /// Extends the run by one character; callers must test IsAttachable first, since no
            /// adjacency check happens here.
            /// </summary>
            public void Attach(int _index, string _text)
            {
                this.LastIndex = _index;
                this.Text += _text;
            }

            /// <summary>
            /// Returns true only when every compared attribute agrees. The per-language attributes
            /// are read from each character's own language slot from Constants.GetLanguage, so the
            /// answer and user characters may be compared through different slots. A true result
            /// from CommonAction.CheckCharFace is treated as a face mismatch.
            /// </summary>
            public static bool IsValid(char src, char target, CharShape sc, CharShape tc)
            {
                int l1 = Constants.GetLanguage(src);
                int l2 = Constants.GetLanguage(target);

                if (CommonAction.CheckCharFace(sc[l1].Face, tc[l2].Face)) return false;
                if (sc.FaceSize != tc.FaceSize) return false;
                if (sc.FaceScale[l1] != tc.FaceScale[l2]) return false;
                if (sc.FaceWidth[l1] != tc.FaceWidth[l2]) return false;
                if (sc.FaceOffset[l1] != tc.FaceOffset[l2]) return false;
                if (sc.FaceSBL[l1] != tc.FaceSBL[l2]) return false;
                if (sc.IsBold != tc.IsBold) return false;
                if (sc.IsItalic != tc.IsItalic) return false;
                if (sc.HasUnderline != tc.HasUnderline) return false;
                if (sc.HasStroke != tc.HasStroke) return false;
                if (sc.BorderType != tc.BorderType) return false;
                if (sc.ShadowInfo != tc.ShadowInfo) return false;
                // Superscript and subscript are tested in one condition, so a difference in either
                // one fails the character.
                if (sc.IsSuperscript != tc.IsSuperscript || sc.IsSubscript != tc.IsSubscript) return false;
                if (sc.ForegroundColor != tc.ForegroundColor) return false;
                if (sc.BackgroundColor != tc.BackgroundColor) return false;
                if (sc.EmphasisType != tc.EmphasisType) return false;

                return true;
            }
        }

        /// <summary>
        /// 필요한 파라메터 목록입니다.
        /// </summary>
        /// <returns></returns>
        private static string[] Params = new string[] { };
        /// <summary>
        /// Returns the shared empty array, so the action asks for no parameters.
        /// </summary>
        public static string[] Parameters()
        {
            return Params;
        }

        /// <summary>
        /// No target object type is declared; the method always returns null.
        /// </summary>
        public static Type TargetObject(ActionParam _param)
        {
            return null;
        }

        /// <summary>
        /// Throws CheckErrorException when the answer lacks page 3, and CheckInvalidException when
        /// the user's page 3 is missing or has no paragraphs. Otherwise it returns true with the
        /// serialized result tree. The parameter, data and answer JSON strings are not read.
        /// </summary>
        public bool Check(Document _source, Document _target, string _json_in_param, string _json_in_data, string _json_in_answer, out string _json_out_result)
        {
            _json_out_result = null;
            Page src = _source.GetPage(3);
            if (src == null) throw new CheckModel.CheckErrorException("정답 문서에 3 페이지가 없습니다.");
            Page target = _target.GetPage(3);
            if (target == null) throw new CheckInvalidException("페이지 3", "있음", null, "사용자 문서에 3 페이지가 없습니다.");
            if (target.Paragraphs.Count == 0) throw new CheckInvalidException("문서 작성", "있음", "없음", "문서를 작성하지 않았습니다.");

            // The root holds fixed categories with their maximum scores. The input category gets
            // 55, and the formatting groups get between 5 and 20. Optional groups for header,
            // picture, footnote and page number are appended further down when their helpers
            // produce a list.
            CheckList result = new CheckList("문서 작성");
            CheckList inputResult = result.AddChild(new CheckList("입력", 55));
            // The description tells the user that six or more wrong words cost points; this
            // matches the input formula further down, which forgives the first five faults.
            inputResult.Description = "<p class='comment'>문서 전체에서 틀린 단어의 수가 6개 이상이면 감점됩니다.</p>";
            CheckList uidResult = result.AddChild(new CheckList("전체 글꼴", 5));
            CheckList pageResult = result.AddChild(new CheckList("용지 설정", 5));
            CheckList titleResult = result.AddChild(new CheckList("제목 서식", 20));
            CheckList subtitleResult = result.AddChild(new CheckList("소제목 서식", 15));
            CheckList lastResult = result.AddChild(new CheckList("하단 제목 서식", 15));
            CheckList pfResult = result.AddChild(new CheckList("문단 첫 글자 장식", 10));
            CheckList pnResult = result.AddChild(new CheckList("문단 번호", 15));
            CheckList tableResult = result.AddChild(new CheckList("표 서식", 5));
            CheckList borderResult = result.AddChild(new CheckList("표 모양", 10));
            CheckList bgResult = result.AddChild(new CheckList("셀 음영", 5));

            // Running total of input faults: missing words, diff scores and table cell errors
            // returned by the helpers. It affects only the input category.
            int fault = 0;

            CheckPageSetup(src, target, pageResult);
            // Every formatting category is scored the same way: any recorded entry (HasData) drops
            // it to 0, otherwise it keeps MaxScore.
            pageResult.Score = pageResult.HasData ? 0 : pageResult.MaxScore;

            // 머리말
            CheckList headerResult = null;
            // CheckHeader gives back a null list when the answer page has no header, so the header
            // group exists only for answers that have one.
            fault += this.CheckHeader(src, target, inputResult, out headerResult);
            if (headerResult != null)
            {
                result.AddChild(headerResult);
                headerResult.Score = headerResult.HasData ? 0 : headerResult.MaxScore;
            }

            // 제목
            Paragraph sTitle = FindParagraph(src, size: ">1200", hasControl: ("tdut")).FirstOrDefault();
            // The answer title is the first paragraph on page 3 whose first run is larger than
            // 1200 or that holds a "tdut" control; FindParagraph ORs its criteria. Its user
            // counterpart is the best-scoring paragraph anywhere on the user page, and it is null
            // only when no paragraph scores above zero.
            Paragraph tTitle = FindParagraphInList(sTitle, target.Paragraphs, false);
            fault += this.CheckTitle(sTitle, tTitle, titleResult, inputResult);
            titleResult.Score = titleResult.HasData ? 0 : titleResult.MaxScore;

            // 본문
            Paragraph sy = FindParagraph(src, sTitle, size: ">1200").Find(x => !String.IsNullOrWhiteSpace(x.Text));
            // sy, sy2 and sy3 are the next three non-blank large-text answer paragraphs after the
            // title. Each search starts just past the previous one, and they are graded as
            // subtitle, table title and bottom title.
            Paragraph ty = FindParagraphInList(sy, target.Paragraphs, false);
            Paragraph sy2 = FindParagraph(src, sy, size: ">1200").Find(x => !String.IsNullOrWhiteSpace(x.Text));
            Paragraph ty2 = FindParagraphInList(sy2, target.Paragraphs, false);
            Paragraph sy3 = FindParagraph(src, sy2, size: ">1200").Find(x => !String.IsNullOrWhiteSpace(x.Text));
            // The bottom title is matched another way: it is the last user paragraph after ty2
            // whose text is at least 50% similar to sy3. FindParagraph reads ty2.Next, so this
            // step expects ty2 to have been found.
            Paragraph ty3 = FindParagraph(target, ty2, text: sy3.Text).LastOrDefault();
            // These paragraphs are taken out of both body lists so CheckBody does not grade them
            // again as body text. A null entry for an unmatched user paragraph just makes
            // List.Remove return false.
            List<Paragraph> sRemove = new List<Paragraph>() { sy, sy2, sy3 };
            List<Paragraph> tRemove = new List<Paragraph>() { ty, ty2, ty3 };
            // CheckBody has to follow the subtitle lookups because it takes their results as the
            // remove lists. It writes character formatting to the whole-font group and numbering
            // to the paragraph-number group.
            fault += this.CheckBody(src, target, sTitle, tTitle, sRemove, tRemove, uidResult, pnResult, inputResult);
            uidResult.Score = uidResult.HasData ? 0 : uidResult.MaxScore;
            pnResult.Score = pnResult.HasData ? 0 : pnResult.MaxScore;

            // 소제목
            fault += this.CheckSubtitle("소제목", sy, ty, subtitleResult, inputResult);
            // Both subtitles write into subtitleResult, each under its own child list, so an error
            // in either one zeroes the whole group.
            fault += this.CheckSubtitle("표 제목", sy2, ty2, subtitleResult, inputResult);
            subtitleResult.Score = subtitleResult.HasData ? 0 : subtitleResult.MaxScore;

            // 표
            fault += this.CheckTable(src, target, tableResult, borderResult, bgResult, inputResult);
            // CheckTable counts cell text errors as input faults and splits its format findings
            // over three groups: character and alignment, borders and merges, and cell shading.
            tableResult.Score = tableResult.HasData ? 0 : tableResult.MaxScore;
            borderResult.Score = borderResult.HasData ? 0 : borderResult.MaxScore;
            bgResult.Score = bgResult.HasData ? 0 : bgResult.MaxScore;

            // 하단 제목
            fault += this.CheckSubtitle("하단 제목", sy3, ty3, lastResult, inputResult);
            lastResult.Score = lastResult.HasData ? 0 : lastResult.MaxScore;

            // 문단 첫 글자 장식
            ShapeComponent sDropcap = src.FindControl("dropcap").FirstOrDefault() as ShapeComponent;
            // Only the first "dropcap" control of each page is used, cast to ShapeComponent. If
            // the answer has none, nothing is checked and pfResult keeps full marks.
            ShapeComponent tDropcap = target.FindControl("dropcap").FirstOrDefault() as ShapeComponent;
            if (sDropcap != null)
            {
                if (tDropcap == null)
                    pfResult.Add("문단 첫 글자 장식", "있음", "없음", "문단 첫 글자 장식을 작성하지 않았습니다.", false);
                else
                {
                    if (sDropcap.DropCapStyle != tDropcap.DropCapStyle) pfResult.Add("모양", sDropcap.DropCapStyle, tDropcap.DropCapStyle, "정답과 다릅니다.", false);
                    // Only the first run of the first paragraph inside each drop-cap box is
                    // compared. The face in language slot 0 is compared directly with != rather
                    // than through CommonAction.CheckCharFace.
                    CharShape sc = sDropcap.TextBox.Paragraphs[0].CharShapes[0].Shape;
                    CharShape tc = tDropcap.TextBox.Paragraphs[0].CharShapes[0].Shape;
                    if (sc[0].Face != tc[0].Face) pfResult.Add("글꼴", sc[0].Face, tc[0].Face, "정답과 다릅니다.", false);
                    if (sc.ForegroundColor != tc.ForegroundColor) pfResult.Add("글자색", sc.ForegroundColor.ToColorString(), tc.ForegroundColor.ToColorString(), "정답과 다릅니다.", false);

                    // Line width and colour are compared only when both line types agree and are
                    // not "없음"; a type mismatch reports the type alone.
                    if (sDropcap.LineFormat.LineType != tDropcap.LineFormat.LineType)
                        pfResult.Add("선 종류", sDropcap.LineFormat.LineType, tDropcap.LineFormat.LineType, "정답과 다릅니다.", false);
                    else if (sDropcap.LineFormat.LineType != "없음")
                    {
                        if (sDropcap.LineFormat.LineWidth != tDropcap.LineFormat.LineWidth) pfResult.Add("선 굵기", sDropcap.LineFormat.LineWidth, tDropcap.LineFormat.LineWidth, "정답과 다릅니다.", false);
                        if (sDropcap.LineFormat.LineColor != tDropcap.LineFormat.LineColor) pfResult.Add("선 색", sDropcap.LineFormat.LineColor, tDropcap.LineFormat.LineColor, "정답과 다릅니다.", false);
                    }
                    if (sDropcap.FillFormat.FillInfo != tDropcap.FillFormat.FillInfo) pfResult.Add("면 색", sDropcap.FillFormat.FillInfo, tDropcap.FillFormat.FillInfo, "정답과 다릅니다.", false);
                    if (sDropcap.RightMargin != tDropcap.RightMargin) pfResult.Add("본문과의 간격", sDropcap.RightMargin, tDropcap.RightMargin, "정답과 다릅니다.", false);
                }
            }
            pfResult.Score = pfResult.HasData ? 0 : pfResult.MaxScore;

            // 그림
            CheckList picResult = null;
            // CheckPicture gives back null when the answer page has no picture, so the 20-point
            // picture group appears only for such answers.
            this.CheckPicture(src, target, out picResult);
            if (picResult != null)
            {
                result.AddChild(picResult);
                picResult.Score = picResult.HasData ? 0 : picResult.MaxScore;
            }

            // 각주
            CheckList fnResult = null;
            // Footnote text errors go into the same fault total; the footnote group is null, and
            // so left out, when the answer has no footnotes.
            fault += this.CheckFootnote(src, target, inputResult, out fnResult);
            if (fnResult != null)
            {
                result.AddChild(fnResult);
                fnResult.Score = fnResult.HasData ? 0 : fnResult.MaxScore;
            }

            // 쪽 번호
            CheckList pageNumResult = null;
            // Page numbers are checked on whole documents because pages 1 to 3 are inspected.
            // CheckPageNumber always assigns a list, so this group is always added.
            this.CheckPageNumber(_source, _target, out pageNumResult);
            if (pageNumResult != null)
            {
                result.AddChild(pageNumResult);
                pageNumResult.Score = pageNumResult.HasData ? 0 : pageNumResult.MaxScore;
            }

            // 5. 점수 계산
            inputResult.Score = Math.Max(inputResult.MaxScore - (inputResult.HasData ? (int)Math.Ceiling(Math.Max(fault - 5, 0) / 5.0f) * 5 : 0), 0);

            // The input score set just above takes 5 points for each started block of five faults
            // beyond the first five, with 0 as the lowest score, and takes nothing when the input
            // group holds no entries. Example: 12 faults give ceil(7 / 5.0) = 2 blocks, so 55 - 10
            // = 45. Five faults keep 55, and six give 50.
            _json_out_result = JsonConvert.SerializeObject(result);

            return true;
        }

        /// <summary>
        /// Scores each paragraph in list against source. It adds 10 for an identical ParaHead, 20
        /// for an equal first-run FaceSize, and ceil(100 × SimilarRatio) for the text. A total of
        /// 130 returns at once; otherwise the first highest scorer wins, and it must score above
        /// zero. Example: same head, different size and similarity 0.73 give 10 + 0 + 73 = 83. With
        /// perfect set, anything short of 130 yields null.
        /// </summary>
        private Paragraph FindParagraphInList(Paragraph source, List<Paragraph> list, bool perfect)
        {
            Paragraph find = null;
            int score = 0;
            foreach (Paragraph para in list)
            {
                int cScore = 0;
                if (source.ParaHead == para.ParaHead) cScore += 10;
                if (source.CharShapes[0].Shape.FaceSize == para.CharShapes[0].Shape.FaceSize) cScore += 20;
                double text = source.Text.SimilarRatio(para.Text);
                cScore += (int)Math.Ceiling(100 * text);
                if (cScore == 130) return para;
                else if (cScore > score)
                {
                    find = para;
                    score = cScore;
                }
            }
            if (perfect) return null;
            else return find;
        }

        /// <summary>
        /// Collects page paragraphs strictly after start, or from the first paragraph when start is
        /// null, up to but not including end. A paragraph is kept when any given criterion matches.
        /// A criterion left null never matches, so a call with none returns an empty list. head and
        /// size use the CheckValue syntax such as "&gt;1200", and text matches at a similarity of
        /// 0.5 or more.
        /// </summary>
        private List<Paragraph> FindParagraph(Page page, Paragraph start = null, Paragraph end = null, string head = null, string size = null, string hasControl = null, string text = null)
        {
            List<Paragraph> result = new List<Paragraph>();
            Paragraph startParagraph = (start == null) ? page.Get(0) : start.Next;
            // The default end is the successor of the page's last paragraph, so the last paragraph
            // is still visited; the loop also stops on a null Next.
            Paragraph endParagraph = (end == null) ? page.Get(page.Paragraphs.Count - 1).Next : end;
            for (Paragraph p = startParagraph; p != null && p != endParagraph; p = p.Next)
            {
                // Only the first character run's size is tested, so a paragraph whose later text
                // is larger does not match a size condition.
                CharShape charShape = p.CharShapes[0].Shape;
                bool isHead = CheckValue(p.ParaShape.HeadType, head);
                bool isSize = CheckValue(charShape.FaceSize, size);
                bool isControl = hasControl != null ? p.HasControl(hasControl) : false;
                bool isText = text != null ? p.Text.SimilarRatio(text) >= 0.5 : false;
                if (isHead || isSize || isControl || isText) result.Add(p);
            }
            return result;
        }

        /// <summary>
        /// Applies the same OR-of-criteria filter as the page overload to an explicit list, keeping
        /// the list order.
        /// </summary>
        private List<Paragraph> FindParagraph(List<Paragraph> paragraphs, string head = null, string size = null, string hasControl = null, string text = null)
        {
            List<Paragraph> result = new List<Paragraph>();
            foreach (Paragraph p in paragraphs)
            {
                CharShape charShape = p.CharShapes[0].Shape;
                bool isHead = CheckValue(p.ParaShape.HeadType, head);
                bool isSize = CheckValue(charShape.FaceSize, size);
                bool isControl = hasControl != null ? p.HasControl(hasControl) : false;
                bool isText = text != null ? p.Text.SimilarRatio(text) >= 0.5 : false;
                if (isHead || isSize || isControl || isText) result.Add(p);
            }
            return result;
        }

        /// <summary>
        /// Evaluates a condition whose first character is the operator: "=N", "!N" for not equal,
        /// "&gt;N", "&gt;=N", "&lt;N" or "&lt;=N". Example: "&gt;1200" is true for 1300 and false
        /// for 1200. A null condition or an unknown operator yields false, and a non-numeric
        /// remainder makes Convert.ToInt32 throw FormatException.
        /// </summary>
        private bool CheckValue(int value, string condition)
        {
            if (condition == null) return false;
            switch(condition[0])
            {
                case '='
                    : return value == Convert.ToInt32(condition.Substring(1));
                case '!'
                    : return value != Convert.ToInt32(condition.Substring(1));
                // ">=" must be tested before the plain '>' case, because otherwise "=1200" would
                // be handed to Convert.ToInt32 and fail to parse.
                case '>'
                    : return condition.StartsWith(">=")
                        ? value >= Convert.ToInt32(condition.Substring(2))
                        : value > Convert.ToInt32(condition.Substring(1));
                case '<'
                    : return condition.StartsWith("<=")
                        ? value <= Convert.ToInt32(condition.Substring(2))
                        : value < Convert.ToInt32(condition.Substring(1));
                default
                    : return false;
            }
        }

        /// <summary>
        /// String form of the same syntax: '=' and '!' compare ordinally with ==, and '~' compares
        /// while ignoring case under the current culture. A null condition or an unknown operator
        /// yields false.
        /// </summary>
        private bool CheckValue(string value, string condition)
        {
            if (condition == null) return false;
            switch (condition[0])
            {
                case '='
                    : return value == condition.Substring(1);
                case '!'
                    : return value != condition.Substring(1);
                case '~'
                    : return value.Equals(condition.Substring(1), StringComparison.CurrentCultureIgnoreCase);
                default
                    : return false;
            }
        }

        /// <summary>
        /// Compares each page-definition field with != and adds one entry per difference, so a
        /// single mismatch zeroes the paper-setup group in Check.
        /// </summary>
        private void CheckPageSetup(Page src, Page target, CheckList page)
        {
            SectionDefine.PageDef sPage = src.PageDefine;
            SectionDefine.PageDef tPage = target.PageDefine;

            if (sPage.Size != tPage.Size) page.Add("용지 크기", sPage.Size, tPage.Size, "정답과 다릅니다.", false);
            if (sPage.Direction != tPage.Direction) page.Add("용지 방향", sPage.Direction, tPage.Direction, "정답과 다릅니다.", false);
            if (sPage.LeftMargin != tPage.LeftMargin) page.Add("왼쪽 여백", sPage.LeftMargin, tPage.LeftMargin, "정답과 다릅니다.", false);
            if (sPage.RightMargin != tPage.RightMargin) page.Add("오른쪽 여백", sPage.RightMargin, tPage.RightMargin, "정답과 다릅니다.", false);
            if (sPage.TopMargin != tPage.TopMargin) page.Add("위쪽 여백", sPage.TopMargin, tPage.TopMargin, "정답과 다릅니다.", false);
            if (sPage.BottomMargin != tPage.BottomMargin) page.Add("아래쪽 여백", sPage.BottomMargin, tPage.BottomMargin, "정답과 다릅니다.", false);
            if (sPage.HeadMargin != tPage.HeadMargin) page.Add("머리말 여백", sPage.HeadMargin, tPage.HeadMargin, "정답과 다릅니다.", false);
            if (sPage.FootMargin != tPage.FootMargin) page.Add("꼬리말 여백", sPage.FootMargin, tPage.FootMargin, "정답과 다릅니다.", false);
            if (sPage.BindingMargin != tPage.BindingMargin) page.Add("제본 여백", sPage.BindingMargin, tPage.BindingMargin, "정답과 다릅니다.", false);
        }

        /// <summary>
        /// Adds one entry per differing attribute for a reported run. Each message carries an HTML
        /// snippet with up to three characters of context on each side. The per-language attributes
        /// are read only from language slot 0, unlike InvalidCharShape.IsValid, so a run that
        /// failed there through another slot can end up with no entry.
        /// </summary>
        private void CheckCharShape(string prevText, string targetText, string nextText, CharShape sc, CharShape tc, CheckList result)
        {
            // The context spans and the run span get separate classes, so the report can highlight
            // only the mismatched characters.
            string str = $"<span class='prefix_postfix'>{prevText}</span><span class='target_char'>{targetText}</span><span class='prefix_postfix'>{nextText}</span>";
            if (CommonAction.CheckCharFace(sc[0].Face, tc[0].Face)) result.Add("글꼴", sc[0].Face, tc[0].Face, string.Format("'{0}'의 글꼴이 정답과 다릅니다.", str), false);
            if (sc.FaceSize != tc.FaceSize) result.Add("글꼴 크기", Constants.PointTopt(sc.FaceSize), Constants.PointTopt(tc.FaceSize), string.Format("'{0}'의 글꼴 크기가 정답과 다릅니다.", str), false);
            if (sc.FaceScale[0] != tc.FaceScale[0]) result.Add("상대 크기", sc.FaceScale[0] + "%", tc.FaceScale[0] + "%", string.Format("'{0}'의 상대 크기가 정답과 다릅니다.", str), false);
            if (sc.FaceWidth[0] != tc.FaceWidth[0]) result.Add("장평", sc.FaceWidth[0] + "%", tc.FaceWidth[0] + "%", string.Format("'{0}'의 장평이 정답과 다릅니다.", str), false);
            if (sc.FaceOffset[0] != tc.FaceOffset[0]) result.Add("글자 위치", sc.FaceOffset[0] + "%", tc.FaceOffset[0] + "%", string.Format("'{0}'의 글자 위치가 정답과 다릅니다.", str), false);
            if (sc.FaceSBL[0] != tc.FaceSBL[0]) result.Add("자간", sc.FaceSBL[0] + "%", tc.FaceSBL[0] + "%", string.Format("'{0}'의 자간이 정답과 다릅니다.", str), false);
            if (sc.IsBold != tc.IsBold) result.Add("진하게", sc.IsBold ? "예" : "아니오", tc.IsBold ? "예" : "아니오", string.Format("'{0}'의 진하게 속성이 정답과 다릅니다.", str), false);
            if (sc.IsItalic != tc.IsItalic) result.Add("기울임", sc.IsItalic ? "예" : "아니오", tc.IsItalic ? "예" : "아니오", string.Format("'{0}'의 기울임 속성이 정답과 다릅니다.", str), false);
            if (sc.HasUnderline != tc.HasUnderline) result.Add("밑줄", sc.HasUnderline ? "예" : "아니오", tc.HasUnderline ? "예" : "아니오", string.Format("'{0}'의 밑줄 속성이 정답과 다릅니다.", str), false);
            if (sc.HasStroke != tc.HasStroke) result.Add("취소선", sc.HasStroke ? "예" : "아니오", tc.HasStroke ? "예" : "아니오", string.Format("'{0}'의 취소선 속성이 정답과 다릅니다.", targetText), false);
            if (sc.BorderType != tc.BorderType) result.Add("외곽선", sc.BorderType, tc.BorderType, string.Format("'{0}'의 외곽선 속성이 정답과 다릅니다.", str), false);
            if (sc.ShadowInfo != tc.ShadowInfo) result.Add("그림자/양각/음각", sc.ShadowInfo, tc.ShadowInfo, string.Format("'{0}'의 그림자/양각/음각 속성이 정답과 다릅니다.", str), false);
            // Subscript is reported only when superscript agrees, so a change from superscript to
            // subscript yields a single entry.
            if (sc.IsSuperscript != tc.IsSuperscript) result.Add("위 첨자", sc.IsSuperscript ? "예" : "아니오", tc.IsSuperscript ? "예" : "아니오", string.Format("'{0}'의 위 첨자 속성이 정답과 다릅니다.", str), false);
            else if (sc.IsSubscript != tc.IsSubscript) result.Add("아래 첨자", sc.IsSubscript ? "예" : "아니오", tc.IsSubscript ? "예" : "아니오", string.Format("'{0}'의 아래 첨자 속성이 정답과 다릅니다.", str), false);
            if (sc.ForegroundColor != tc.ForegroundColor) result.Add("글꼴 색상", sc.ForegroundColor.ToColorString(), tc.ForegroundColor.ToColorString(), string.Format("'{0}'의 색이 정답과 다릅니다.", str), false);
            if (sc.BackgroundColor != tc.BackgroundColor) result.Add("음영", sc.BackgroundColor.ToColorString(), tc.BackgroundColor.ToColorString(), string.Format("'{0}'의 음영이 정답과 다릅니다.", str), false);
            if (sc.EmphasisType != tc.EmphasisType) result.Add("강조점", sc.EmphasisType, tc.EmphasisType, string.Format("'{0}'의 강조점이 정답과 다릅니다.", str), false);
        }

        /// <summary>
        /// Walks the answer and user texts together with one index each, and tracks which character
        /// run (ParaCharShape) covers each index. Formatting failures of aligned characters become
        /// InvalidCharShape runs, and each run is then reported through CheckCharShape. Both
        /// paragraphs need at least one character run, because the first run of each is read before
        /// the loop.
        /// </summary>
        private void CheckCharShapes(Paragraph src, Paragraph target, CheckList result)
        {
            Paragraph.ParaCharShape[] sCharShapes = src.CharShapes;
            Paragraph.ParaCharShape[] tCharShapes = target.CharShapes;
            string sText = src.Text;
            string tText = target.Text;
            // sI and tI are text positions, sC and tC are the current run numbers, and s and tE
            // are the text offsets where those runs began.
            int sI, tI, s, sC, tE, tC;
            List<InvalidCharShape> invalid = new List<InvalidCharShape>();
            sI = tI = s = sC = tE = tC = 0;
            Paragraph.ParaCharShape charShape = sCharShapes[sC];
            Paragraph.ParaCharShape targetShape = tCharShapes[tC];
            // The walk stops when either text runs out, so surplus characters at the end of one
            // side are never format-checked.
            while (sI < sText.Length && tI < tText.Length)
            {
                if (sText[sI] == tText[tI])
                {
                    if (!InvalidCharShape.IsValid(sText[sI], tText[tI], charShape.Shape, targetShape.Shape))
                    {
                        InvalidCharShape last = invalid.LastOrDefault();
                        if (last != null && last.IsAttachable(tI, targetShape.Shape)) last.Attach(tI, tText[tI].ToString());
                        else invalid.Add(new InvalidCharShape(tI, tText[tI].ToString(), charShape.Shape, targetShape.Shape));
                    }
                    sI++;
                    tI++;
                }
                else
                {
                    // On a mismatch, the side with more characters left is taken to hold an
                    // insertion, and only its index moves. Example: answer "abcd" against user
                    // "abxcd" at index 2 leaves 2 against 3 characters, so tI skips 'x' and both
                    // sides then align on 'c'.
                    int sLength = sText.Length - sI;
                    int tLength = tText.Length - tI;
                    if (sLength > tLength)
                    {
                        sI++;
                    }
                    else if (sLength < tLength)
                    {
                        tI++;
                    }
                    else // 예외 처리 - 일단 두 개의 텍스트가 똑같은 지점에서 다르지만 일치한다고 가정
                    {
                        if (!InvalidCharShape.IsValid(sText[sI], tText[tI], charShape.Shape, targetShape.Shape))
                        {
                            InvalidCharShape last = invalid.LastOrDefault();
                            if (last != null && last.IsAttachable(tI, targetShape.Shape)) last.Attach(tI, tText[tI].ToString());
                            else invalid.Add(new InvalidCharShape(tI, tText[tI].ToString(), charShape.Shape, targetShape.Shape));
                        }
                        sI++;
                        tI++;
                    }
                }
                // After each step a run cursor moves to the next run once its index passes the end
                // of the current one; the last run stays in force for any remaining characters.
                // Example: with answer runs "AB" and "CD", sI reaching 2 satisfies 2 >= 0 + 2, so
                // s becomes 2 and the "CD" shape applies.
                if (sI >= s + charShape.Text.Length && sC < sCharShapes.Length - 1)
                {
                    s = sI;
                    charShape = sCharShapes[++sC];
                }
                if (tI >= tE + targetShape.Text.Length && tC < tCharShapes.Length - 1)
                {
                    tE = tI;
                    targetShape = tCharShapes[++tC];
                }
            }

            // Context comes from the user text. Three characters are taken before the run when
            // they all exist, and nothing otherwise. Example: StartIndex 2 gives sIndex -1, so
            // there is no prefix.
            foreach (InvalidCharShape shape in invalid)
            {
                int sIndex = shape.StartIndex - 3;
                int eIndex = shape.LastIndex + 4;
                string prevText = (sIndex >= 0) ? tText.Substring(sIndex, 3) : string.Empty;
                // eIndex is LastIndex + 4, so the three characters after the span exist exactly
                // when eIndex is at most the length. Example: LastIndex 5 with length 10 takes
                // indices 6 to 8.
                string lastText = (eIndex <= tText.Length) ? tText.Substring(shape.LastIndex + 1, 3) : string.Empty;
                CheckCharShape(prevText, shape.Text, lastText, shape.Source, shape.Target, result);
            }
        }

        /// <summary>
        /// Returns the title's input faults and writes format findings to title. A missing user
        /// title counts every piece of the answer text split on space, tab and newline. Consecutive
        /// separators leave empty pieces that count as well, so "a  b" counts 3.
        /// </summary>
        private int CheckTitle(Paragraph src, Paragraph target, CheckList title, CheckList input)
        {
            int fault = 0;
            if (target == null)
            {
                title.Add("제목", src.Text, null, "제목이 없습니다.", false);
                CheckList calcResult = new CheckList("제목");
                calcResult.Add("제목", src.Text, null, "제목을 작성하지 않았습니다.");
                input.AddChild(calcResult);
                string[] words = src.Text.Split(' ', '\t', '\n');
                fault = words.Length;
            }
            else
            {
                this.CheckCharShapes(src, target, title);
                if (src.ParaShape.HorizontalAlign != target.ParaShape.HorizontalAlign) title.Add("정렬", src.ParaShape.HorizontalAlign, target.ParaShape.HorizontalAlign, "정답과 다릅니다.", false);

                if (src.Text != target.Text)
                {
                    // The Diff score serves as the fault count and is then zeroed, so the diff
                    // node shown under input carries no score of its own; the other text checks
                    // reuse this pattern.
                    CheckList diff = Difference.Diff(src.Text, target.Text, false);
                    diff.Name = "제목";
                    fault += diff.Score;
                    diff.Score = 0;
                    input.AddChild(diff);
                }

                // 덧말
                Subtext sTitleSubtext = src.GetControl("tdut", 1) as Subtext;
                // The "tdut" control of each title is read as Subtext. A missing user subtext is
                // one entry; otherwise text and position are compared. The answer title is
                // expected to carry one.
                Subtext tTitleSubtext = target.GetControl("tdut", 1) as Subtext;
                if (tTitleSubtext == null)
                {
                    title.Add("덧말", sTitleSubtext.SubText, null, "덧말을 작성하지 않았습니다.", false);
                }
                else
                {
                    if (sTitleSubtext.SubText != tTitleSubtext.SubText) title.Add("덧말", sTitleSubtext.SubText, tTitleSubtext.SubText, "정답과 다릅니다.", false);
                    if (sTitleSubtext.Position != tTitleSubtext.Position) title.Add("덧말 위치", sTitleSubtext.Position, tTitleSubtext.Position, "정답과 다릅니다.", false);
                }

                // 책갈피
                Anchor sBookmark = src.GetControl("bokm", 1) as Anchor;
                // The bookmark is first looked up as a "bokm" Anchor. When the user title has
                // none, a "%bmk" Bookmark is accepted as well and compared by name with the
                // answer's Anchor.
                Anchor tBookmark = target.GetControl("bokm", 1) as Anchor;
                if (tBookmark == null)
                {
                    Bookmark tBmark = target.GetControl("%bmk", 1) as Bookmark;
                    if (tBmark != null)
                    {
                        if (sBookmark.Name != tBmark.Name) title.Add("책갈피", sBookmark.Name, tBmark.Name, "정답과 다릅니다.", false);
                    }
                    else
                    {
                        title.Add("책갈피", sBookmark.Name, null, "책갈피를 작성하지 않았습니다.", false);
                    }
                }
                else
                {
                    if (sBookmark.Name != tBookmark.Name) title.Add("책갈피", sBookmark.Name, tBookmark.Name, "정답과 다릅니다.", false);
                }
            }
            return fault;
        }

        /// <summary>
        /// Uses the same missing-text and diff logic as CheckTitle for one named paragraph. Its
        /// format findings go into a child list named after name, which is added to title only when
        /// it has entries, so two paragraphs can share one group under separate headings.
        /// </summary>
        private int CheckSubtitle(string name, Paragraph src, Paragraph target, CheckList title, CheckList input)
        {
            int fault = 0;
            if (target == null)
            {
                title.Add(name, src.Text, null, $"{name}이 없습니다.", false);
                CheckList calcResult = new CheckList(name);
                calcResult.Add(name, src.Text, null, $"{name}을 작성하지 않았습니다.");
                input.AddChild(calcResult);
                string[] words = src.Text.Split(' ', '\t', '\n');
                fault = words.Length;
            }
            else
            {
                CheckList result = new CheckList(name);
                CheckCharShapes(src, target, result);
                if (src.ParaShape.HorizontalAlign != target.ParaShape.HorizontalAlign) result.Add("정렬", src.ParaShape.HorizontalAlign, target.ParaShape.HorizontalAlign, "정답과 다릅니다.", false);

                if (src.Text != target.Text)
                {
                    CheckList diff = Difference.Diff(src.Text, target.Text, false);
                    diff.Name = name;
                    fault += diff.Score;
                    diff.Score = 0;
                    input.AddChild(diff);
                }

                if (result.HasData) title.AddChild(result);
            }
            return fault;
        }

        /// <summary>
        /// Grades body text. Answer paragraphs after the title whose first run has size 1000 are
        /// each paired with their best user paragraph. Format and numbering findings go to format
        /// and parahead, and the joined texts of both sides are diffed once to get the input fault
        /// count.
        /// </summary>
        private int CheckBody(Page srcPage, Page targetPage, Paragraph srcTitle, Paragraph targetTitle, List<Paragraph> srcRemove, List<Paragraph> targetRemove, CheckList format, CheckList parahead, CheckList input)
        {
            //해당 페이지에서 글자크기가 10인 문단을 골라냅니다.
            List<Paragraph> srcBody = FindParagraph(srcPage, srcTitle, size: "=1000");
            if (srcRemove != null)
            {
                foreach (Paragraph remove in srcRemove) srcBody.Remove(remove);
            }
            // The user side is every paragraph from targetPage.List(targetTitle) without a size
            // filter, so any leftover user paragraph can be paired or take part in the text diff.
            List<Paragraph> targetBody = new List<Paragraph>(targetPage.List(targetTitle));
            if (targetRemove != null)
            {
                foreach (Paragraph remove in targetRemove) targetBody.Remove(remove);
            }

            List<Paragraph> others = new List<Paragraph>();
            StringBuilder sBuilder = new StringBuilder();
            // Answer text is appended before the match attempt, so an answer paragraph with no
            // counterpart still shows up as missing text in the diff.
            foreach (Paragraph src in srcBody)
            {
                sBuilder.AppendLine(src.Text);
                Paragraph target = this.FindParagraphInList(src, targetBody, false);
                if (target == null) continue;
                
                // Heading for this paragraph's findings. A blank paragraph shows its index;
                // otherwise its first 24 characters are shown plus "…" when longer. Example: a
                // 30-character paragraph shows characters 0 to 23 and the ellipsis.
                string targetText = (string.IsNullOrEmpty(target.Text.Trim())) ? target.Index + "번째 문단" : (target.Text.Length > 24) ? target.Text.Substring(0, 24) + "…" : target.Text;
                CheckList result = new CheckList(targetText);
                if (src.ParaShape.LineSpacing != target.ParaShape.LineSpacing) result.Add("본문 줄간격", src.ParaShape.LineSpacing, target.ParaShape.LineSpacing, "정답과 다릅니다.", false);
                // The character and alignment checks are skipped when both paragraphs are blank.
                // Line spacing is still compared above, but the list reaches format only inside
                // this branch, so that finding is not attached for two blank paragraphs.
                if (!string.IsNullOrEmpty(src.Text.Trim()) || !string.IsNullOrEmpty(target.Text.Trim()))
                {
                    this.CheckCharShapes(src, target, result);
                    if (src.ParaShape.HorizontalAlign != target.ParaShape.HorizontalAlign) result.Add("본문 정렬", src.ParaShape.HorizontalAlign, target.ParaShape.HorizontalAlign, "정답과 다릅니다.", false);
                    if (result.HasResult) format.AddChild(result);
                }

                // Numbering is checked only when the answer paragraph shows a paragraph head. A
                // user paragraph without numbering gets one entry; otherwise the head text and the
                // stage's width and alignment are compared.
                if (!string.IsNullOrEmpty(src.ParaHead))
                {
                    ParaShape srcPara = src.ParaShape;
                    ParaShape targetPara = target.ParaShape;
                    string paraHeadText = (target.Text.Length > 24) ? target.Text.Substring(0, 24) + "…" : target.Text;
                    CheckList phResult = new CheckList(paraHeadText);
                    if (srcPara.Numbering != null)
                    {
                        if (targetPara.Numbering == null) phResult.Add("문단 번호", src.ParaHead, target.ParaHead, "문단 번호를 적용하지 않았습니다.", false);
                        else
                        {
                            // Each paragraph's own Stage indexes its Numbering, so the answer and
                            // user levels are looked up independently.
                            Numbering.Stage sStage = srcPara.Numbering[srcPara.Stage];
                            Numbering.Stage tStage = targetPara.Numbering[targetPara.Stage];
                            if (src.ParaHead != target.ParaHead) phResult.Add("문단 번호", src.ParaHead, target.ParaHead, "정답과 다릅니다.", false);
                            if (sStage.Width != tStage.Width) phResult.Add("왼쪽 여백", Constants.PointTopt(sStage.Width), Constants.PointTopt(tStage.Width), "정답과 다릅니다.", false);
                            if (sStage.Align != tStage.Align) phResult.Add("문단 번호 위치 정렬", sStage.Align, tStage.Align, "정답과 다릅니다.", false);
                        }
                    }

                    if (srcPara.LineSpacing != targetPara.LineSpacing) phResult.Add("줄 간격", srcPara.LineSpacing, targetPara.LineSpacing, "정답과 다릅니다.", false);
                    if (phResult.HasResult) parahead.AddChild(phResult);
                }

                // Removing the match keeps one user paragraph from pairing with two answer
                // paragraphs; it moves to others for the text diff.
                targetBody.Remove(target);
                others.Add(target);
            }

            foreach (Paragraph p in targetBody)
            {
                others.Add(p);
            }

            // Paired and unpaired user paragraphs are put back in document order by Index, so the
            // diffed text follows the user's layout rather than the order of the answer.
            others.Sort(new Comparison<Paragraph>((a, b) =>
            {
                if (a.Index < b.Index) return -1;
                else if (a.Index > b.Index) return 1;
                else return 0;
            }));
            StringBuilder tBuilder = new StringBuilder();
            foreach (Paragraph src in others)
            {
                tBuilder.AppendLine(src.Text);
            }

            // Strips the final AppendLine newline (two characters on Windows, one under Mono).
            if (sBuilder.Length > Environment.NewLine.Length) sBuilder.Remove(sBuilder.Length - Environment.NewLine.Length, Environment.NewLine.Length);
            if (tBuilder.Length > Environment.NewLine.Length) tBuilder.Remove(tBuilder.Length - Environment.NewLine.Length, Environment.NewLine.Length);
            string srcStr = sBuilder.ToString();
            string targetStr = tBuilder.ToString();
            int r;
            // The diff goes under input only when its score is positive, and that score is
            // returned as the body's fault count.
            if (srcStr != targetStr)
            {
                CheckList diff = Difference.Diff(srcStr, targetStr, false);
                diff.Name = "본문";
                int diffScore = diff.Score;
                diff.Score = 0;
                if (diffScore > 0) input.AddChild(diff);
                r = diffScore;
            }
            else r = 0;
            return r;
        }

        /// <summary>
        /// Checks the page header and returns 0 with a null list when the answer page has none. A
        /// missing user header costs one fault per split word of the answer header. Otherwise the
        /// text is diffed, and the first paragraph's character shapes and the alignment are
        /// compared into the 10-point header list.
        /// </summary>
        private int CheckHeader(Page src, Page target, CheckList input, out CheckList header)
        {
            CheckList result = new CheckList("머리말", 10);
            header = null;
            if (src.Header == null) return 0;
            int fault = 0;
            if (target.Header == null)
            {
                result.Add("머리말", "있음", "없음", "머리말을 작성하지 않았습니다.", false);
                CheckList diff = new CheckList("머리말");
                diff.Add("머리말", src.Header.Container.Text, null, "머리말을 작성하지 않았습니다.", true);
                input.AddChild(diff);
                string[] words = src.Header.Container.Text.Split(' ', '\t', '\n');
                fault = words.Length;
            }
            else
            {
                ListHeader sHeader = src.Header.Container;
                ListHeader tHeader = target.Header.Container;
                if (sHeader.Text != tHeader.Text)
                {
                    CheckList diff = Difference.Diff(sHeader.Text, tHeader.Text, false);
                    diff.Name = "머리말";
                    fault = diff.Score;
                    diff.Score = 0;
                    input.AddChild(diff);
                }
                this.CheckCharShapes(sHeader.Paragraphs[0], tHeader.Paragraphs[0], result);
                if (sHeader.ParagraphFormat.HorizontalAlign != tHeader.ParagraphFormat.HorizontalAlign) result.Add("정렬", sHeader.ParagraphFormat.HorizontalAlign, tHeader.ParagraphFormat.HorizontalAlign, "정답과 다릅니다.", false);
            }
            header = result;
            return fault;
        }

        /// <summary>
        /// Compares the first "tbl " table of each page. Faults are counted per cell: each unmerged
        /// answer cell when the user table is missing, each missing or extra cell, whole missing or
        /// extra rows at the column count, and each cell whose text differs. Example: a 3×4 answer
        /// against a 2×4 user table adds 4 for the missing third row.
        /// </summary>
        private int CheckTable(Page src, Page target, CheckList format, CheckList border, CheckList background, CheckList input)
        {
            TableComponent sTable = src.GetControl("tbl ", 1) as TableComponent;
            TableComponent tTable = target.GetControl("tbl ", 1) as TableComponent;
            int f = 0;
            if (tTable == null)
            {
                format.Add("표", "있음", "없음", "표를 작성하지 않았습니다.", false);
                border.Add("표", "있음", "없음", "표를 작성하지 않았습니다.", false);
                background.Add("표", "있음", "없음", "표를 작성하지 않았습니다.", false);
                CheckList tableFault = new CheckList("표");
                tableFault.Description = sTable.MakeHTML("incorrect_table");
                for (int r = 0; r < sTable.RowCount; r++)
                {
                    for (int c = 0; c < sTable.ColumnCount; c++)
                    {
                        ListHeader sCell = sTable.GetCell(r, c);
                        // Merged cells are left out of the count, so only cells that hold their
                        // own text are charged.
                        if (!sCell.IsMerged) f++;
                    }
                }
                tableFault.Add("표", null, null, $"표를 작성하지 않았습니다. (총 {f} 개의 셀)", false);
                input.AddChild(tableFault);
            }
            else
            {
                CheckList calcResult = new CheckList("표");
                ListHeader[][] sCellTable = sTable.CellTable;
                ListHeader[][] tCellTable = tTable.CellTable;

                int sRowCount = sTable.RowCount;
                int sColumnCount = sTable.ColumnCount;
                for (int r = 0; r < sRowCount; r++)
                {
                    // A row that the user table lacks adds the full answer column count and skips
                    // all cell checks for that row.
                    if (r >= tTable.RowCount)
                    {
                        calcResult.Add($"{r + 1}행", sTable.GetRow(r), null, $"{r + 1}행을 입력하지 않았습니다.");
                        f += sColumnCount;
                        continue;
                    }
                    for (int c = 0; c < sColumnCount; c++)
                    {
                        string message = string.Format("{0}행 {1}열", r + 1, c + 1);
                        if (c >= tTable.ColumnCount)
                        {
                            calcResult.Add(message, sCellTable[r][c].Text, null, message + "을 입력하지 않았습니다.");
                            f++;
                            continue;
                        }

                        ListHeader scell = sCellTable[r][c];
                        ListHeader tcell = tCellTable[r][c];
                        // A merged answer cell is checked only for the merge state of the user
                        // cell. That is recorded as a border finding and never counts as a fault.
                        if (scell.IsMerged)
                        {
                            if (!tcell.IsMerged) border.Add(message + " 병합", "예", "아니오", "정답과 다릅니다.", false);
                            continue;
                        }

                        if (!CheckCell(message, scell, tcell, format, border, background, calcResult)) f++;
                    }
                    // Extra user columns in a row the answer also has cost one fault each.
                    for (int c = sColumnCount; c < tTable.ColumnCount; c++)
                    {
                        string message = $"{r + 1}행 {c + 1}열";
                        ListHeader tCell = tCellTable[r][c];
                        calcResult.Add(message, null, tCell.Text, "열을 추가로 입력했습니다.");
                        f++;
                    }
                }

                // Extra user rows cost the user table's column count each; no cell inside them is
                // compared.
                for (int r = sRowCount; r < tTable.RowCount; r++)
                {
                    calcResult.Add($"{r + 1}행", tTable.GetRow(r), null, $"{r + 1}행을 추가로 입력했습니다.");
                    f += tTable.ColumnCount;
                }

                input.AddChild(calcResult);
            }
            return f;
        }

        /// <summary>
        /// Returns false only when the cell text differs. Character, alignment, border and fill
        /// differences are recorded in format, border and background, but they do not change the
        /// return value.
        /// </summary>
        private bool CheckCell(string name, ListHeader src, ListHeader target, CheckList format, CheckList border, CheckList background, CheckList tableInput)
        {
            CheckList calcResult = new CheckList();
            // 각 셀별 검사
            this.CheckCharShapes(src.Paragraphs[0], target.Paragraphs[0], calcResult);
            // Character findings are gathered in an unnamed list first, so they can be added to
            // format through PrefixName with the cell label.
            format.Add(calcResult.PrefixName(name + " "));

            // 가로
            ParaShape sCellPara = src.ParagraphFormat;
            ParaShape tCellPara = target.ParagraphFormat;
            if (sCellPara.HorizontalAlign != tCellPara.HorizontalAlign) format.Add(name + " 정렬", sCellPara.HorizontalAlign, tCellPara.HorizontalAlign, "정답과 다릅니다.", false);

            // 테두리/배경
            BorderFill sBorderFill = src.CellBorderFill;
            // Each of the five border sides is compared as a whole value with != and reported
            // through ToString.
            BorderFill tBorderFill = target.CellBorderFill;
            if (sBorderFill.BorderLeft != tBorderFill.BorderLeft) border.Add(name + " 왼쪽 테두리", sBorderFill.BorderLeft.ToString(), tBorderFill.BorderLeft.ToString(), "정답과 다릅니다.", false);
            if (sBorderFill.BorderTop != tBorderFill.BorderTop) border.Add(name + " 위쪽 테두리", sBorderFill.BorderTop.ToString(), tBorderFill.BorderTop.ToString(), "정답과 다릅니다.", false);
            if (sBorderFill.BorderRight != tBorderFill.BorderRight) border.Add(name + " 오른쪽 테두리", sBorderFill.BorderRight.ToString(), tBorderFill.BorderRight.ToString(), "정답과 다릅니다.", false);
            if (sBorderFill.BorderBottom != tBorderFill.BorderBottom) border.Add(name + " 아래쪽 테두리", sBorderFill.BorderBottom.ToString(), tBorderFill.BorderBottom.ToString(), "정답과 다릅니다.", false);
            if (sBorderFill.BorderDiagonal != tBorderFill.BorderDiagonal) border.Add(name + " 대각선 테두리", sBorderFill.BorderDiagonal.ToString(), tBorderFill.BorderDiagonal.ToString(), "정답과 다릅니다.", false);

            // Fill details are compared only when the fill types agree. For "그림" only the image
            // extension is compared, and fill types outside the three cases get no detail check.
            if (sBorderFill.FillType != tBorderFill.FillType) background.Add(name + " 배경", sBorderFill.FillType, tBorderFill.FillType, "정답과 다릅니다.", false);
            else switch (sBorderFill.FillType)
                {
                    case "색": if (sBorderFill.ColorInfo.BackgroundColor != tBorderFill.ColorInfo.BackgroundColor) background.Add(name + " 배경", sBorderFill.ColorInfo.BackgroundColor.ToColorString(), tBorderFill.ColorInfo.BackgroundColor.ToColorString(), "정답과 다릅니다.", false); break;
                    case "그러데이션": if (sBorderFill.GradientInfo != tBorderFill.GradientInfo) background.Add(name + " 배경", sBorderFill.GradientInfo.ToString(), tBorderFill.GradientInfo.ToString(), "정답과 다릅니다.", false); break;
                    case "그림": if (sBorderFill.ImageInfo.Binary.Extension != tBorderFill.ImageInfo.Binary.Extension) background.Add(name + " 배경 그림", sBorderFill.ImageInfo.Binary.Extension, tBorderFill.ImageInfo.Binary.Extension, "정답과 다릅니다.", false); break;
                }

            if (src.Text != target.Text)
            {
                tableInput.Add(name, src.Text, target.Text, "정답과 다릅니다.");
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Sets picture to null when the answer page has no "$pic" control. Otherwise it compares
        /// file type, embedding, size, margins and crops into a 20-point list. Crops pass within a
        /// tolerance instead of needing exact equality.
        /// </summary>
        private void CheckPicture(Page src, Page target, out CheckList picture)
        {
            CheckList result = new CheckList("그림", 20);
            PictureComponent spical = src.GetControl("$pic", 1) as PictureComponent;
            if (spical == null)
            {
                picture = null;
                return;
            }
            PictureComponent tpical = target.GetControl("$pic", 1) as PictureComponent;
            if (tpical == null)
            {
                result.Add("그림", "있음", "없음", "그림을 삽입하지 않았습니다.", false);
            }
            else
            {
                if (spical.Image.Extension != tpical.Image.Extension) result.Add("그림 파일", spical.Image.Extension, tpical.Image.Extension, "정답과 다릅니다.", false);
                if (spical.Image.IsEmbeding != tpical.Image.IsEmbeding) result.Add("문서에 포함", spical.Image.IsEmbeding ? "예" : "아니오", tpical.Image.IsEmbeding ? "예" : "아니오", "정답과 다릅니다.", false);
                if (spical.Size != tpical.Size) result.Add("그림 크기", spical.Size, tpical.Size, "정답과 다릅니다.", false);
                if (spical.LeftMargin != tpical.LeftMargin) result.Add("왼쪽 여백", spical.LeftMargin, tpical.LeftMargin, "정답과 다릅니다.", false);
                if (spical.RightMargin != tpical.RightMargin) result.Add("오른쪽 여백", spical.RightMargin, tpical.RightMargin, "정답과 다릅니다.", false);
                if (spical.TopMargin != tpical.TopMargin) result.Add("위쪽 여백", spical.TopMargin, tpical.TopMargin, "정답과 다릅니다.", false);
                if (spical.BottomMargin != tpical.BottomMargin) result.Add("아래쪽 여백", spical.BottomMargin, tpical.BottomMargin, "정답과 다릅니다.", false);
                
                // Each crop may differ by 2.5% of the answer picture's initial width (left and
                // right) or height (top and bottom), and values are shown in millimetres to two
                // decimals.
                if (!IsInRange(spical.CropLeft, tpical.CropLeft, spical.InitialWidth, 0.025)) result.Add("왼쪽 자르기", Constants.PointTomm(spical.CropLeft, 2), Constants.PointTomm(tpical.CropLeft, 2), "정답과 차이가 큽니다.", false);
                if (!IsInRange(spical.CropRight, tpical.CropRight, spical.InitialWidth, 0.025)) result.Add("오른쪽 자르기", Constants.PointTomm(spical.CropRight, 2), Constants.PointTomm(tpical.CropRight, 2), "정답과 차이가 큽니다.", false);
                if (!IsInRange(spical.CropTop, tpical.CropTop, spical.InitialHeight, 0.025)) result.Add("위쪽 자르기", Constants.PointTomm(spical.CropTop, 2), Constants.PointTomm(tpical.CropTop, 2), "정답과 차이가 큽니다.", false);
                if (!IsInRange(spical.CropBottom, tpical.CropBottom, spical.InitialHeight, 0.025)) result.Add("아래쪽 자르기", Constants.PointTomm(spical.CropBottom, 2), Constants.PointTomm(tpical.CropBottom, 2), "정답과 차이가 큽니다.", false);
            }
            
            picture = result;
        }

        /// <summary>
        /// Pairs answer and user footnotes by position. A missing user footnote costs its split
        /// word count, and a present one is compared on number, first-paragraph character shapes
        /// and diffed text. Extra user footnotes are not looked at, and the list comes back null
        /// when the answer has no footnotes.
        /// </summary>
        private int CheckFootnote(Page src, Page target, CheckList input, out CheckList footnote)
        {
            CheckList result = new CheckList("각주", 5);
            List<Note> sFootnotes = new List<Note>();
            // The as Note cast yields null for a "fn  " control of another type.
            foreach (Control c in src.FindControl("fn  ")) sFootnotes.Add(c as Note);
            List<Note> tFootnotes = new List<Note>();
            foreach (Control c in target.FindControl("fn  ")) tFootnotes.Add(c as Note);

            int fault = 0;

            for (int i = 0; i < sFootnotes.Count; i++)
            {
                // A single footnote is labelled plainly, and several are numbered from 1 so their
                // findings stay apart.
                string msg = (sFootnotes.Count == 1) ? "각주" : string.Format("각주 {0}", i + 1);
                Note sFootnote = sFootnotes[i];
                if (tFootnotes.Count <= i)
                {
                    result.Add(msg, $"{sFootnote.NoteNumbering} {sFootnote.Container.Text}", null, "각주를 작성하지 않았습니다.", false);
                    CheckList calcResult = new CheckList(msg);
                    calcResult.Add("입력", sFootnote.Container.Text, null, "각주를 작성하지 않았습니다.");
                    input.AddChild(calcResult);
                    string[] words = sFootnote.Container.Text.Split(' ', '\t', '\n');
                    fault += words.Length;
                }
                else
                {
                    Note tFootnote = tFootnotes[i];
                    if (sFootnote.NoteNumbering != tFootnote.NoteNumbering) result.Add(msg + " 번호", sFootnote.NoteNumbering, tFootnote.NoteNumbering, "정답과 다릅니다.", false);
                    this.CheckCharShapes(sFootnote.Container.Paragraphs[0], tFootnote.Container.Paragraphs[0], result);
                    if (sFootnote.Container.Text != tFootnote.Container.Text)
                    {
                        CheckList diff = Difference.Diff(sFootnote.Container.Text, tFootnote.Container.Text, false);
                        diff.Name = msg; 
                        fault += diff.Score;
                        diff.Score = 0;
                        input.AddChild(diff);
                    }
                }
            }
            footnote = (sFootnotes.Count > 0) ? result : null;
            return fault;
        }

        /// <summary>
        /// Pairs "en  " endnote controls by position in the same manner as CheckFootnote and
        /// returns a fault count, with a null list when the answer has no endnotes.
        /// </summary>
        private int CheckEndnote(Page src, Page target, CheckList input, out CheckList endnote)
        {
            CheckList result = new CheckList("미주", 5);
            List<Note> sEndnotes = new List<Note>(src.FindControl("en  ") as IEnumerable<Note>);
            List<Note> tEndnotes = new List<Note>(target.FindControl("en  ") as IEnumerable<Note>);

            int fault = 0;

            for (int i = 0; i < sEndnotes.Count; i++)
            {
                string msg = (sEndnotes.Count > 1) ? "미주" : string.Format("미주 {0}", i + 1);
                Note sEndnote = sEndnotes[i];
                if (tEndnotes.Count <= i)
                {
                    result.Add(msg, $"{sEndnote.NoteNumbering} {sEndnote.Container.Text}", null, "미주를 작성하지 않았습니다.", false);
                    CheckList diff = new CheckList(msg);
                    diff.Add("입력", sEndnote.Container.Text, null, "미주를 작성하지 않았습니다.");
                    string[] words = sEndnote.Container.Text.Split(' ', '\t', '\n');
                    fault += words.Length;
                }
                else
                {
                    Note tEndnote = tEndnotes[i];
                    if (sEndnote.NoteNumbering != tEndnote.NoteNumbering) result.Add(msg + " 번호", sEndnote.NoteNumbering, tEndnote.NoteNumbering, "정답과 다릅니다.", false);
                    this.CheckCharShapes(sEndnote.Container.Paragraphs[0], sEndnote.Container.Paragraphs[0], result);
                    if (sEndnote.Container.Text != tEndnote.Container.Text)
                    {
                        CheckList diff = Difference.Diff(sEndnote.Container.Text, tEndnote.Container.Text, false);
                        diff.Name = msg;
                        fault = diff.Score;
                        diff.Score = 0;
                        input.AddChild(diff);
                    }
                }
            }
            endnote = (sEndnotes.Count > 0) ? result : null;
            return fault;
        }

        /// <summary>
        /// Compares page-number visibility on pages 1 and 2, then the page-number settings of page
        /// 3, and always assigns a 5-point list.
        /// </summary>
        private void CheckPageNumber(Document src, Document target, out CheckList pagenum)
        {
            CheckList result = new CheckList("쪽 번호", 5);

            for (int i = 1; i <= 2; i++)
            {
                // 1 page ~ 2 page
                Page spage = src.GetPage(i);
                Page tpage = target.GetPage(i);
                if (spage.NumberVisible != tpage.NumberVisible)
                {
                    result.Add($"{i} 페이지 쪽 번호", spage.NumberVisible ? "있음" : "없음", tpage.NumberVisible ? "있음" : "없음", "정답과 다릅니다.", false);
                }
            }

            // 3 page
            Page ssPage = src.GetPage(3);
            Page ttPage = target.GetPage(3);
            // A missing NumberPosition on the user's third page gives one entry and ends the
            // page-3 check. Shape, hyphen, position and number are compared only when visibility
            // also agrees.
            if (ttPage.NumberPosition == null)
            {
                result.Add("쪽 번호 매기기", "있음", "없음", $"쪽 번호 매기기를 작성하지 않았습니다.", false);
            }
            else if (ssPage.NumberVisible != ttPage.NumberVisible)
            {
                result.Add($"3 페이지 쪽 번호", ssPage.NumberVisible ? "있음" : "없음", ttPage.NumberVisible ? "있음" : "없음", "정답과 다릅니다.", false);
            }
            else
            {
                PageNumberPosition ssPageNum = ssPage.NumberPosition;
                PageNumberPosition ttPageNum = ttPage.NumberPosition;
                if (ssPageNum.NumberShape != ttPageNum.NumberShape) result.Add("쪽 번호 모양", ssPageNum.NumberShape, ttPageNum.NumberShape, "정답과 다릅니다.", false);
                if (ssPageNum.IsAlwaysHyphen != ttPageNum.IsAlwaysHyphen) result.Add("줄표 넣기", ssPageNum.IsAlwaysHyphen ? "예" : "아니오", ttPageNum.IsAlwaysHyphen ? "예" : "아니오", "정답과 다릅니다.", false);
                if (ssPageNum.Position != ttPageNum.Position) result.Add("쪽 번호 위치", ssPageNum.Position, ttPageNum.Position, "정답과 다릅니다.", false);
                if (ssPage.Number != ttPage.Number) result.Add("쪽 번호", ssPage.Number, ttPage.Number, "쪽 번호가 정답과 다릅니다.", false);
            }

            pagenum = result;
        }

        /// <summary>
        /// Inclusive tolerance test: target must lie within source ± floor(maxvalue × range).
        /// Example: maxvalue 40000 and range 0.025 give 1000, so a source of 500 accepts any target
        /// from -500 to 1500.
        /// </summary>
        private bool IsInRange(int source, int target, int maxvalue, double range)
        {
            int rangeVal = (int)Math.Floor(maxvalue * range);
            int start = source - rangeVal;
            int end = source + rangeVal;
            return target >= start && target <= end;
        }
    }
}
