/*
 * Grades question 2 by comparing the table after the "2||2." marker in the user's document with
 * the model's table, cell by cell. Check creates seven category lists worth 50 points together and
 * passes them to CheckCell and CheckCaption, which only add entries. Scores are set after all
 * checks have run, except the caption score, which CheckCaption sets itself. The format,
 * alignment, fill, border and formula categories are all or nothing. Typed text is zeroed only
 * once five or more cell differences add up, and missing or extra rows and columns count toward
 * that total.
 */
using MelvoVik.CM2;
using MelvoVik.HwpLib;
using Newtonsoft.Json;
using System;

namespace MelvoVik.HwpLib.Action
{
    /// <summary>
    /// 표 작성 및 계산식 입력 채점
    /// </summary>
    public class TableAction : IHWPAction
    {
        /// <summary>
        /// The action takes no parameters; Parameters always returns this shared empty array.
        /// </summary>
        private static string[] Params = { };

        public static string[] Parameters()
        {
            return Params;
        }

        /// <summary>
        /// Always returns null, whatever the argument.
        /// </summary>
        public static Type TargetObject(ActionParam _param)
        {
            return null;
        }

        /// <summary>
        /// Reads only the two documents and ignores the JSON inputs. Returns true once the JSON is
        /// written; any gap in the document structure ends the call with an exception.
        /// </summary>
        public bool Check(Document _source, Document _target, string _json_in_param, string _json_in_data, string _json_in_answer, out string _json_out_result)
        {
            _json_out_result = null;

            //정답 문서
            Page srcPage1 = _source.GetPage(1);
            if (srcPage1 == null) throw new CheckErrorException("정답 문서에 1 페이지가 없습니다.");
            Paragraph question1 = srcPage1.Find("2||2.");
            if (question1 == null) throw new CheckErrorException("정답 문서에 2번 문제 번호가 없습니다.");
            // The control id is matched as written, trailing space included. A control that isn't
            // a TableComponent becomes null through as and is reported as a missing table.
            TableComponent srcTable = srcPage1.GetControl("tbl ", question1) as TableComponent;
            if (srcTable == null) throw new CheckErrorException("정답 문서에 표가 없습니다.");

            //사용자 문서
            Page targetPage1 = _target.GetPage(1);
            if (targetPage1 == null) throw new CheckInvalidException("페이지 1", "있음", null, "사용자 문서에 1 페이지가 없습니다.");
            Paragraph targetQuestion1 = targetPage1.Find("2||2.");
            if (targetQuestion1 == null) throw new CheckInvalidException("문제 번호", question1.Text, null, "2번 문제 번호가 없습니다.");
            TableComponent targetTable = targetPage1.GetControl("tbl ", targetQuestion1) as TableComponent;
            // CheckInvalidException carries the item, the expected value and a null actual value,
            // so the missing table still appears as a graded result.
            if (targetTable == null) throw new CheckInvalidException("표", "있음", null, "사용자 문서에 표가 없습니다.");

            //체점
            CheckList result = new CheckList("표 작성");
            // AddChild returns the list it was given, so these locals stay connected to the tree
            // and later Add calls show up in the output. The maxima add up to 5+10+5+10+5+10+5 =
            // 50.
            CheckList cellFormatCategory = result.AddChild(new CheckList("전체 서식", 5));
            CheckList cellAlignCategory = result.AddChild(new CheckList("정렬", 10));
            CheckList cellBackgroundCategory = result.AddChild(new CheckList("셀 배경", 5));
            CheckList formulaCategory = result.AddChild(new CheckList("계산식", 10));
            CheckList captionCategory = result.AddChild(new CheckList("캡션", 5));
            CheckList tableBorderCategory = result.AddChild(new CheckList("표 모양", 10));
            CheckList cellTextCategory = result.AddChild(new CheckList("입력", 5));
            cellTextCategory.Description = "<p class='comment'>입력은 5개 이상 틀렸을 때 감점됩니다.</p>";

            // Text differences are counted apart from the entries. A whole missing or extra row
            // counts once per column but adds only one entry.
            int cellDifferenceCount = 0;

            //표 내용 확인
            ListHeader[][] srcTableCell = srcTable.CellTable;
            ListHeader[][] targetTableCell = targetTable.CellTable;

            // The loops run over the model's dimensions; the user's extra rows and columns are
            // handled after the part both tables share.
            int rowMax = srcTable.RowCount;
            int columnMax = srcTable.ColumnCount;

            for (int i = 0; i < rowMax; i++)
            {
                //행이 없을 때
                if (i >= targetTable.RowCount)
                {
                    cellTextCategory.Add((i + 1) + "행", srcTable.GetRow(i), null, (i + 1) + "행을 입력하지 않았습니다.");
                    cellDifferenceCount+= columnMax;
                    continue;
                }

                //열이 없을 때
                for (int j = 0; j < columnMax; j++)
                {
                    string cellName = string.Format("{0}행 {1}열", i + 1, j + 1);
                    // When the user's table is narrower, each missing cell adds one difference and
                    // skips every other check for that cell.
                    if (j >= targetTable.ColumnCount)
                    {
                        cellTextCategory.Add(cellName, srcTableCell[i][j].Text, null, cellName + "을 입력하지 않았습니다.");
                        cellDifferenceCount++;
                        continue;
                    }

                    ListHeader srcCell = srcTableCell[i][j];
                    ListHeader targetCell = targetTableCell[i][j];

                    //병합된 경우
                    if (srcCell.IsMerged)
                    {
                        if (!targetCell.IsMerged) cellAlignCategory.Add(cellName + " 병합", "예", "아니오", "정답과 다릅니다.", false);
                        continue;
                    }

                    //셀 서식 확인
                    CheckCell(cellName, srcCell, targetCell, cellFormatCategory, cellAlignCategory, cellBackgroundCategory, tableBorderCategory);

                    //계산식인 경우
                    Formula srcFormula = srcCell.GetControl("%fmu") as Formula;
                    if (srcFormula != null)
                    {
                        Formula targetFormula = targetCell.GetControl("%fmu") as Formula;
                        if (targetFormula == null) formulaCategory.Add(cellName, srcFormula.Function, null, "블록식이 없습니다.", false);
                        else
                        {
                            if (srcFormula.Function != targetFormula.Function) formulaCategory.Add(cellName + " 함수", srcFormula.Function, targetFormula.Function, "사용한 함수가 정답과 다릅니다.", false);
                            // Both the function and the result text are compared, so a correct
                            // function that gives a different result still costs the formula
                            // points.
                            if (srcFormula.Text != targetFormula.Text) formulaCategory.Add(cellName + " 결과값", srcFormula.Text, targetFormula.Text, "결과값이 정답과 다릅니다.", false);
                        }
                    }
                    //일반 셀인 경우
                    else
                    {
                        //셀 내용이 맞는지 확인
                        if (srcCell.Text != targetCell.Text)
                        {
                            cellTextCategory.Add(cellName, srcCell.Text, targetCell.Text, "정답과 다릅니다.");
                            cellDifferenceCount++;
                        }
                    }
                }

                //열이 추가된 경우
                for (int j = columnMax; j < targetTable.ColumnCount; j++)
                {
                    string cellName = string.Format("{0}행 {1}열", i + 1, j + 1);
                    ListHeader targetCell = targetTableCell[i][j];
                    cellTextCategory.Add(cellName, null, targetCell.Text, "열을 추가로 입력했습니다.");
                    cellDifferenceCount++;
                }
            }

            //행이 추가된 경우
            for (int i = rowMax; i < targetTable.RowCount; i++)
            {
                cellTextCategory.Add((i + 1) + "행", targetTable.GetRow(i), null, (i + 1) + "행을 추가로 입력했습니다.");
                cellDifferenceCount += targetTable.ColumnCount;
            }

            //캡션 확인
            CheckCaption(srcTable, targetTable, captionCategory, cellFormatCategory);

            //체점
            cellFormatCategory.Score = cellFormatCategory.HasResult ? 0 : cellFormatCategory.MaxScore;
            cellAlignCategory.Score = cellAlignCategory.HasResult ? 0 : cellAlignCategory.MaxScore;
            cellBackgroundCategory.Score = cellBackgroundCategory.HasResult ? 0 : cellBackgroundCategory.MaxScore;
            tableBorderCategory.Score = tableBorderCategory.HasResult ? 0 : tableBorderCategory.MaxScore;
            formulaCategory.Score = formulaCategory.HasResult ? 0 : formulaCategory.MaxScore;
            // Threshold example: four wrong cells keep all 5 points, and a fifth drops them to 0.
            cellTextCategory.Score = cellDifferenceCount >= 5 ? 0 : cellTextCategory.MaxScore;

            _json_out_result = JsonConvert.SerializeObject(result);
            return true;
        }

        #region 표 안의 셀 확인하기
        /// <summary>
        /// 셀 한칸이 정답인지 확인한다.
        /// </summary>
        private void CheckCell(string name, ListHeader src, ListHeader target, CheckList format, CheckList align, CheckList background, CheckList border)
        {
            //글자 모양 확인
            if (src.Text.Length > 0)
            {
                // Font and alignment are checked only when the model cell has text; empty model
                // cells go straight to fill and borders. Faces[0], the first face slot, is
                // compared whatever the cell's language.
                CharShape srcFont = src.Font;
                CharShape targetFont = target.Font;
                CharShape.Face srcFace = srcFont.Faces[0];
                CharShape.Face targetFace = targetFont.Faces[0];

                if (CommonAction.CheckCharFace(srcFace.Name, targetFace.Name)) format.Add(name + " 글꼴", srcFace.Name.Face, targetFace.Name.Face, "정답과 다릅니다.", false);
                // The entry shows the sizes through Constants.PointTopt, but the comparison uses
                // the raw FaceSize values.
                if (srcFont.FaceSize != targetFont.FaceSize) format.Add(name + " 글꼴 크기", Constants.PointTopt(srcFont.FaceSize), Constants.PointTopt(targetFont.FaceSize), "정답과 다릅니다.", false);

                ParaShape srcParaShape = src.ParagraphFormat;
                ParaShape targetParaShape = target.ParagraphFormat;
                if (srcParaShape.HorizontalAlign != targetParaShape.HorizontalAlign) align.Add(name + " 정렬", srcParaShape.HorizontalAlign, targetParaShape.HorizontalAlign, "정답과 다릅니다.", false);
            }

            //테두리 및 색상 확인
            BorderFill srcBorderFill = src.CellBorderFill;
            BorderFill targetBorderFill = target.CellBorderFill;
            // Fill types are compared first, and details are compared only when the types match.
            // Example: if both cells use a color fill, BackgroundColor is compared; any other
            // shared fill type outside the three cases passes with no further check.
            if (srcBorderFill.FillType != targetBorderFill.FillType) background.Add(name + " 배경", srcBorderFill.Fill, targetBorderFill.Fill, "정답과 다릅니다.", false);
            else
            {
                switch (srcBorderFill.FillType)
                {
                    case "색":
                        if (srcBorderFill.ColorInfo.BackgroundColor != targetBorderFill.ColorInfo.BackgroundColor) background.Add(name + " 배경", srcBorderFill.ColorInfo.BackgroundColor.ToColorString(), targetBorderFill.ColorInfo.BackgroundColor.ToColorString(), "정답과 다릅니다.", false);
                        break;
                    case "그러데이션":
                        if (srcBorderFill.GradientInfo.Type != targetBorderFill.GradientInfo.Type) background.Add(name + " 배경", srcBorderFill.GradientInfo.Type, targetBorderFill.GradientInfo.Type, "정답과 다릅니다.", false);
                        break;
                    case "그림":
                        // Image fills are compared only by the binary's Extension, not by the
                        // picture itself.
                        if (srcBorderFill.ImageInfo.Binary.Extension != targetBorderFill.ImageInfo.Binary.Extension) background.Add(name + " 배경 그림", srcBorderFill.ImageInfo.Binary.Extension, targetBorderFill.ImageInfo.Binary.Extension, "정답과 다릅니다.", false);
                        break;
                }
            }

            // Each side and the diagonal is compared with != and shown in the entry through
            // ToString.
            if (srcBorderFill.BorderLeft != targetBorderFill.BorderLeft) border.Add(name + " 왼쪽 테두리", srcBorderFill.BorderLeft.ToString(), targetBorderFill.BorderLeft.ToString(), "정답과 다릅니다.", false);
            if (srcBorderFill.BorderTop != targetBorderFill.BorderTop) border.Add(name + " 위쪽 테두리", srcBorderFill.BorderTop.ToString(), targetBorderFill.BorderTop.ToString(), "정답과 다릅니다.", false);
            if (srcBorderFill.BorderRight != targetBorderFill.BorderRight) border.Add(name + " 오른쪽 테두리", srcBorderFill.BorderRight.ToString(), targetBorderFill.BorderRight.ToString(), "정답과 다릅니다.", false);
            if (srcBorderFill.BorderBottom != targetBorderFill.BorderBottom) border.Add(name + " 아래쪽 테두리", srcBorderFill.BorderBottom.ToString(), targetBorderFill.BorderBottom.ToString(), "정답과 다릅니다.", false);
            if (srcBorderFill.BorderDiagonal != targetBorderFill.BorderDiagonal) border.Add(name + " 대각선 테두리", srcBorderFill.BorderDiagonal.ToString(), targetBorderFill.BorderDiagonal.ToString(), "정답과 다릅니다.", false);
        }
        #endregion

        //캡션 확인
        private void CheckCaption(TableComponent src, TableComponent target, CheckList caption, CheckList format)
        {
            // The finally block scores the caption even after the early return, so a missing user
            // caption records one entry and scores 0 of 5.
            try
            {
                if (src.HasCaption)
                {
                    if (!target.HasCaption)
                    {
                        caption.Add("캡션", src.Caption.Text, null, "캡션을 작성하지 않았습니다.", false);
                        return;
                    }

                    ListHeader srcCaption = src.Caption;
                    ListHeader targetCaption = target.Caption;

                    // Text, position, spacing and horizontal alignment errors go into the caption
                    // category.
                    if (srcCaption.Text != targetCaption.Text) caption.Add("입력", srcCaption.Text, targetCaption.Text, "정답과 다릅니다.");
                    if (srcCaption.CaptionDirection != targetCaption.CaptionDirection) caption.Add("위치", srcCaption.CaptionDirection, targetCaption.CaptionDirection, "정답과 다릅니다.", false);
                    if (srcCaption.CaptionSpace != targetCaption.CaptionSpace) caption.Add("개체와의 간격", srcCaption.CaptionSpace, targetCaption.CaptionSpace, "정답과 다릅니다.", false);
                    ParaShape srcParaShape = srcCaption.ParagraphFormat;
                    ParaShape targetParaShape = targetCaption.ParagraphFormat;
                    if (srcParaShape.HorizontalAlign != targetParaShape.HorizontalAlign) caption.Add("가로 정렬", srcParaShape.HorizontalAlign, targetParaShape.HorizontalAlign, "정답과 다릅니다.", false);

                    CharShape srcFont = srcCaption.Font;
                    CharShape targetFont = targetCaption.Font;
                    CharShape.Face srcFace = srcFont.Faces[0];
                    CharShape.Face targetFace = targetFont.Faces[0];

                    // Caption font and size errors count against the general format category that
                    // was passed in, not against the caption.
                    if (CommonAction.CheckCharFace(srcFace.Name, targetFace.Name)) format.Add("캡션 글꼴", srcFace.Name.Face, targetFace.Name.Face, "정답과 다릅니다.", false);
                    if (srcFont.FaceSize != targetFont.FaceSize) format.Add("캡션 글꼴 크기", Constants.PointTopt(srcFont.FaceSize), Constants.PointTopt(targetFont.FaceSize), "정답과 다릅니다.", false);
                }
                else if (target.HasCaption)
                {
                    // A caption that the model lacks is itself a mismatch and zeroes the caption
                    // score.
                    caption.Add("캡션", null, "있음", "정답과 달리 캡션을 작성했습니다.", false);
                }
            }
            finally
            {
                // Runs on every exit path, including the early return and any exception, so the
                // caption category always ends up with a score.
                caption.Score = caption.HasResult ? 0 : caption.MaxScore;
            }

        }
    }
}
