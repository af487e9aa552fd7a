/*
 * Grades a table the user drew against a table in the answer document and serializes a scored
 * check list as JSON. Check locates the first "tbl " control after the "2||2." anchor on page 1 of
 * both documents, walks every source cell, and passes each unmerged pair to CheckCell, which
 * records font, alignment, fill and border differences. Formula and text differences are recorded
 * inside Check itself, and CheckCaption is called last. Each of the seven child lists is scored
 * all-or-nothing, except input, which tolerates up to four errors. A problem in the answer
 * document throws CheckErrorException, while a missing page, anchor or table in the user document
 * throws CheckInvalidException.
 */
namespace MelvoVik.HWP.Action
{
    using MelvoVik.CheckModel;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// 표 입력 페이지의 체크를 수행한다.
    /// </summary>
    public class TableAction : IHWPAction
    {
        /// <summary>
        /// Empty, so Parameters reports no check parameters for this action.
        /// </summary>
        private static string[] Params = new string[0];

        /// <summary>
        /// 이 액션에서 수행할 체크 파라미터의 목록을 반환한다.
        /// </summary>
        /// <returns>체크 파라미터의 목록을 반환한다.</returns>
        public static string[] Parameters()
        {
            return Params;
        }

        /// <summary>
        /// 체크 파라미터에 해당하는 메서드를 실행시키기 위한 대상이 되는 객체의 형식을 반환한다.
        /// </summary>
        /// <param name="_param">체크 파라미터</param>
        /// <returns>체크 파라미터에 해당 하는 메서드를 수행하기 위한 대상이 되는 객체의 형식을 반환한다.</returns>
        public static Type TargetObject(ActionParam _param)
        {
            // No target type is exposed because Check does its own lookups.
            return null;
        }

        /// <summary>
        /// 인스턴스가 주어진 체크 파라미터에 해당하는 체크를 수행한 후 그 결과를 반환한다.
        /// </summary>
        /// <param name="_source">정답 문서</param>
        /// <param name="_target">체크할 문서</param>
        /// <param name="_json_in_param">체크 파라미터에 대한 파라미터</param>
        /// <param name="_json_in_data">체크할 때 사용할 데이터</param>
        /// <param name="_json_in_answer">체크할 때 사용할 정답</param>
        /// <param name="_json_out_result">체크 결과가 기록되는 변수</param>
        /// <returns>체크 결과의 성공 여부를 반환한다.</returns>
        public bool Check(Document _source, Document _target, string _json_in_param, string _json_in_data, string _json_in_answer, out string _json_out_result)
        {
            // The out value must be assigned before any of the throws below can leave the method.
            _json_out_result = null;

            var src_page = _source.GetPage(1);
            if (src_page == null)
                throw new CheckErrorException("정답 문서에 1 페이지가 없습니다.");

            var src_anchor = src_page.Find(@"2||2.");
            if (src_anchor == null)
                throw new CheckErrorException("정답 문서에 2번 문제 번호가 없습니다.");

            var src_table = src_page.GetControl("tbl ", _start: src_anchor) as TableComponent;
            if (src_table == null)
                throw new CheckErrorException("정답 문서에 표가 없습니다.");

            var target_page = _target.GetPage(1);
            if (target_page == null)
                throw new CheckInvalidException("페이지 1", "있음", null, "사용자 문서에 1 페이지가 없습니다.");

            var target_anchor = target_page.Find(@"2||2.");
            if (target_anchor == null)
                throw new CheckInvalidException("문제 번호", src_anchor.Text, null, "1번 문제 번호가 없습니다.");

            var target_table = target_page.GetControl("tbl ", _start: target_anchor) as TableComponent;
            if (target_table == null)
                throw new CheckInvalidException("표", "있음", null, "사용자 문서에 표가 없습니다.");

            // The children's maximum scores add up to 50: 5 + 10 + 5 + 10 + 5 + 10 + 5.
            var result = new CheckList("표 작성");
            var format = result.AddChild(new CheckList("전체 서식", 5));
            var align = result.AddChild(new CheckList("정렬", 10));
            var background = result.AddChild(new CheckList("셀 배경", 5));
            var formula = result.AddChild(new CheckList("계산식", 10));
            var caption = result.AddChild(new CheckList("캡션", 5));
            var border = result.AddChild(new CheckList("표 모양", 10));
            var input = result.AddChild(new CheckList("입력", 5));
            // The description is an HTML fragment shown with the input list.
            input.Description = "<p class='comment'>입력은 5개 이상 틀렸을 때 감점됩니다.</p>";

            // Counts input errors in cell units, so a missing or extra whole row adds a full row
            // of cells at once.
            int input_missing = 0;

            var src_cells = src_table.CellTable;
            var target_cells = target_table.CellTable;
            int src_rows = src_table.RowCount;
            int src_cols = src_table.ColumnCount;

            // The loop is driven by the source dimensions; target rows and columns beyond them are
            // handled by the two loops after it.
            for (int row = 0; row < src_rows; row++)   // 행별 루프
            {
                if (row >= target_table.RowCount)
                {
                    // The whole source row is reported as one entry, but input_missing is charged
                    // once per source column.
                    input.Add($"{row + 1}행", src_table.GetRow(row), null, $"{row + 1}행을 입력하지 않았습니다.", proof: true);    // 행 누락
                    input_missing += src_cols;
                }
                else
                {
                    for (int col = 0; col < src_cols; col++)   // 열별 루프
                    {
                        var cell_name = $"{row + 1}행 {col + 1}열";

                        if (col >= target_table.ColumnCount)
                        {
                            input.Add(cell_name, src_cells[row][col].Text, null, $"{cell_name}을 입력하지 않았습니다.", proof: true);    // 셀 누락
                            input_missing += 1;
                        }
                        else
                        {
                            var src_c = src_cells[row][col];
                            // Indexing is reached only after row < target RowCount and col <
                            // target ColumnCount have both been checked.
                            var target_c = target_cells[row][col];

                            // For a merged source cell, only the merge flag is compared and any
                            // mismatch goes to the align list. Text, format, fill, borders and
                            // formulas are skipped, and nothing is added to input_missing.
                            if (src_c.IsMerged)  // 병합된 셀인 경우
                            {
                                if (!target_c.IsMerged)
                                    align.Add($"{cell_name} 병합", "예", "아니오", "정답과 다릅니다.", proof: false);    // 셀 병합 여부
                            }
                            else
                            {
                                CheckCell(cell_name, src_c, target_c, format, align, background, border);

                                // 정답 셀이 수식이 있는 경우
                                var src_f = src_c.GetControl("%fmu", 1) as Formula;
                                // Only the first "%fmu" control in the cell is compared. When the
                                // source has one, the plain text comparison below is skipped, so a
                                // wrong computed value costs formula points but does not count as
                                // an input error.
                                if (src_f != null)
                                {
                                    var target_f = target_c.GetControl("%fmu", 1) as Formula;

                                    if (target_f == null)
                                        formula.Add(cell_name, src_f.Function, null, "블록식이 없습니다.", proof: false);    // 수식 없음
                                    else
                                    {
                                        if (src_f.Function != target_f.Function)
                                            formula.Add($"{cell_name} 함수", src_f.Function, target_f.Function, $"사용한 함수가 정답과 다릅니다.", proof: false);    // 사용한 함수

                                        if (src_f.Text != target_f.Text)
                                            formula.Add($"{cell_name} 결과값", src_f.Text, target_f.Text, $"결과값이 정답과 다릅니다.", proof: false);    // 계산 결과
                                    }
                                }
                                else if (src_c.Text != target_c.Text)     // 입력한 텍스트
                                {
                                    input.Add(cell_name, src_c.Text, target_c.Text, "정답과 다릅니다.", proof: true);    // 텍스트
                                    input_missing += 1;
                                }
                            }
                        }
                    }

                    // Runs only for rows present in both tables, and each extra target column
                    // costs one input error per row.
                    for (int col = src_cols; col < target_table.ColumnCount; col++)
                    {
                        var cell_name = $"{row + 1}행 {col + 1}열";

                        var target_c = target_cells[row][col];

                        input.Add(cell_name, null, target_c.Text, $"열을 추가로 입력했습니다.", proof: true);    // 셀 초과
                        input_missing += 1;
                    }
                }
            }

            // Rows that exist only in the target are charged target ColumnCount each. For example,
            // an answer with 3 rows and a user table with 4 rows of 4 columns adds 4 to
            // input_missing.
            for (int row = src_rows; row < target_table.RowCount; row++)
            {
                input.Add($"{row + 1}행", target_table.GetRow(row), null, $"{row + 1}행을 추가로 입력했습니다.", proof: true);    // 행 초과
                input_missing += target_table.ColumnCount;
            }

            // This call must come before format.Score is set, because caption font and size
            // mismatches are written into the format list.
            CheckCaption(src_table, target_table, caption, format);

            // Any recorded entry zeroes the category; there is no partial credit. Caption is not
            // scored here because CheckCaption scores it itself.
            format.Score = format.HasResult ? 0 : format.MaxScore;
            align.Score = align.HasResult ? 0 : align.MaxScore;
            background.Score = background.HasResult ? 0 : background.MaxScore;
            border.Score = border.HasResult ? 0 : border.MaxScore;
            formula.Score = formula.HasResult ? 0 : formula.MaxScore;
            // Example: a source with 3 rows and 4 columns against a target with 2 rows of 4
            // columns adds 4 for the missing row. One wrong text cell then brings input_missing to
            // 5, which zeroes input. With only 4 errors, the full 5 points stay.
            input.Score = input_missing >= 5 ? 0 : input.MaxScore;                    // 5개 이상 틀려야 감점됨

            // The method returns true even when scores are zero; only the thrown exceptions signal
            // failure.
            _json_out_result = JsonConvert.SerializeObject(result);

            return true;
        }

        /// <summary>
        /// 하나의 셀에 대해 체크를 수행한다.
        /// </summary>
        /// <param name="name">셀의 이름</param>
        /// <param name="src">정답 셀</param>
        /// <param name="target">사용자 셀</param>
        /// <param name="format">서식 체크 결과를 저장할 목록</param>
        /// <param name="align">정렬 체크 결과를 저장할 목록</param>
        /// <param name="background">배경 체크 결과를 저장할 목록</param>
        /// <param name="border">테두리 체크 결과를 저장할 목록</param>
        private void CheckCell(string name, ListHeader src, ListHeader target, CheckList format, CheckList align, CheckList background, CheckList border)
        {
            // Font and horizontal alignment are compared only when the source cell has text, so
            // empty answer cells are judged on fill and borders alone.
            if (src.Text.Length > 0)
            {
                var src_font = src.Font;
                var target_font = target.Font;

                // A true result from CommonAction.CheckCharFace is treated as a mismatch, and only
                // the first entry of each Font is compared.
                if (CommonAction.CheckCharFace(src_font[0].Face, target_font[0].Face))    // 글꼴
                    format.Add(name + " 글꼴", src_font[0].Face, target_font[0].Face, "정답과 다릅니다.");

                // Sizes are compared raw but shown after conversion through Constants.PointTopt.
                if (src_font.FaceSize != target_font.FaceSize)    // 글꼴 크기
                    format.Add(name + " 글꼴 크기", Constants.PointTopt(src_font.FaceSize, 0), Constants.PointTopt(target_font.FaceSize, 0), "정답과 다릅니다.");

                var src_para_fmt = src.ParagraphFormat;
                var target_para_fmt = target.ParagraphFormat;

                if (src_para_fmt.HorizontalAlign != target_para_fmt.HorizontalAlign)  // 가로정렬
                    align.Add(name + " 정렬", src_para_fmt.HorizontalAlign, target_para_fmt.HorizontalAlign, "정답과 다릅니다.");
            }

            var src_border = src.CellBorderFill;
            var target_border = target.CellBorderFill;

            // When the fill kinds differ, the Fill values are recorded and no detail comparison is
            // made. When they match, only one property per kind is compared.
            if (src_border.FillType != target_border.FillType)   // 채우기 종류
                background.Add(name + " 배경", src_border.Fill, target_border.Fill, "정답과 다릅니다.");
            else
            {
                // Fill types other than these three cases get no further check, so matching types
                // are accepted as they are.
                switch (src_border.FillType)
                {
                    case "색":
                        // Only the background colour of a solid fill is compared.
                        if (src_border.ColorInfo.BackgroundColor != target_border.ColorInfo.BackgroundColor)   // 단색
                            background.Add(name + " 배경", src_border.ColorInfo.BackgroundColor.ToColorString(), target_border.ColorInfo.BackgroundColor.ToColorString(), "정답과 다릅니다.");
                        break;

                    case "그러데이션":
                        // Only the gradient type is compared, not its colours or angle.
                        if (src_border.GradientInfo.Type != target_border.GradientInfo.Type)    // 종류
                            background.Add(name + " 배경", src_border.GradientInfo.Type, target_border.GradientInfo.Type, "정답과 다릅니다.");
                        break;

                    case "그림":
                        // Only the file extension of the image binary is compared, not its
                        // content.
                        if (src_border.ImageInfo.Binary.Extension != target_border.ImageInfo.Binary.Extension)  // 그림 형식(확장자)
                            background.Add(name + " 배경 그림", src_border.ImageInfo.Binary.Extension, target_border.ImageInfo.Binary.Extension, "정답과 다릅니다.");
                        break;
                }
            }

            // The five border comparisons each add a separate entry, so one cell can add up to
            // five entries to the border list.
            if (src_border.BorderLeft != target_border.BorderLeft)    // 왼쪽 테두리
                border.Add(name + " 왼쪽 테두리", src_border.BorderLeft.ToString(), target_border.BorderLeft.ToString(), "정답과 다릅니다.");

            if (src_border.BorderTop != target_border.BorderTop)    // 위쪽 테두리
                border.Add(name + " 위쪽 테두리", src_border.BorderTop.ToString(), target_border.BorderTop.ToString(), "정답과 다릅니다.");

            if (src_border.BorderRight != target_border.BorderRight)    // 오른쪽 테두리
                border.Add(name + " 오른쪽 테두리", src_border.BorderRight.ToString(), target_border.BorderRight.ToString(), "정답과 다릅니다.");

            if (src_border.BorderBottom != target_border.BorderBottom)    // 아래쪽 테두리
                border.Add(name + " 아래쪽 테두리", src_border.BorderBottom.ToString(), target_border.BorderBottom.ToString(), "정답과 다릅니다.");

            if (src_border.BorderDiagonal != target_border.BorderDiagonal)    // 대각선테두리
                border.Add(name + " 대각선 테두리", src_border.BorderDiagonal.ToString(), target_border.BorderDiagonal.ToString(), "정답과 다릅니다.");
        }

        /// <summary>
        /// 캡션에 대해 체크를 수행한다.
        /// </summary>
        /// <param name="src">정답 표</param>
        /// <param name="target">사용자 표</param>
        /// <param name="caption">캡션 체크 결과를 저장할 목록</param>
        /// <param name="format">서식 체크 결과를 저장할 목록</param>
        private void CheckCaption(TableComponent src, TableComponent target, CheckList caption, CheckList format)
        {
            // The finally block sets caption.Score on every exit, including the early return and
            // any exception thrown by the property reads.
            try
            {
                // When neither table has a caption, no entry is added and the caption category
                // keeps its full score.
                if (src.HasCaption)
                {
                    if (!target.HasCaption)
                    {
                        // Returns early so that Caption properties are never read from a target
                        // table that has no caption.
                        caption.Add("캡션", src.Caption.Text, null, "캡션을 작성하지 않았습니다.");
                        return;
                    }

                    var src_caption = src.Caption;
                    var target_caption = target.Caption;

                    if (src_caption.Text != target_caption.Text)    // 캡션 내용
                        caption.Add("입력", src_caption.Text, target_caption.Text, "정답과 다릅니다.", proof: true);

                    if (src_caption.CaptionDirection != target_caption.CaptionDirection)    // 캡션 위치
                        caption.Add("위치", src_caption.CaptionDirection, target_caption.CaptionDirection, "정답과 다릅니다.");

                    if (src_caption.CaptionSpace != target_caption.CaptionSpace)    // 개체와의 간격
                        caption.Add("개체와의 간격", src_caption.CaptionSpace, target_caption.CaptionSpace, "정답과 다릅니다.");

                    var src_para_fmt = src_caption.ParagraphFormat;
                    var target_para_fmt = target_caption.ParagraphFormat;

                    if (src_para_fmt.HorizontalAlign != target_para_fmt.HorizontalAlign)  // 가로정렬
                        caption.Add("가로 정렬", src_para_fmt.HorizontalAlign, target_para_fmt.HorizontalAlign, "정답과 다릅니다.");

                    var src_font = src_caption.Font;
                    var target_font = target_caption.Font;

                    // The same CheckCharFace rule as in CheckCell applies here, but the results go
                    // to the shared format list, not to caption.
                    if (CommonAction.CheckCharFace(src_font[0].Face, target_font[0].Face))    // 글꼴
                        format.Add("캡션 글꼴", src_font[0].Face, target_font[0].Face, "정답과 다릅니다.");

                    if (src_font.FaceSize != target_font.FaceSize)    // 글꼴 크기
                        format.Add("캡션 글꼴 크기", Constants.PointTopt(src_font.FaceSize, 0), Constants.PointTopt(target_font.FaceSize, 0), "정답과 다릅니다.");
                }
                else if (target.HasCaption)
                {
                    // An extra caption that the answer table lacks also zeroes the caption
                    // category.
                    caption.Add("캡션", null, "있음", "정답과 달리 캡션을 작성했습니다.");
                }
            }
            finally
            {
                // Caption content, position, spacing and alignment all feed this one
                // all-or-nothing score.
                caption.Score = caption.HasResult ? 0 : caption.MaxScore;
            }
        }
    }
}
