/*
 * Compares a submitted table (destTable) with the answer key table (srcTable) and records each
 * difference as a scored child in a ResultItem tree. Check is the entry point. It handles
 * placement, width and inner cell margins itself. Then it either records one "incomplete"
 * deduction when the grids differ in size, or walks the title row, each data column and the total
 * row cell by cell, followed by border and caption checks. Most helpers fill a temporary or group
 * ResultItem first and attach it to the caller's tree only when IsLeaf is false, so empty groups
 * never appear. Word checks also mark mismatched words on the submitted cells through
 * SetInvalidWords.
 */
namespace HwpLib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using HwpLib.Control;

    /// <summary>
    /// 채점 결과와 관련하여 공통적인 표 검사를 수행한다.
    /// </summary>
    internal static class ScoreHtmlTables
    {
        /// <summary>
        /// Point values of the deductions, all negative. Each one is given to a group item as a
        /// whole, while the items added beneath that group use 0. These are mutable static fields,
        /// not constants, so every later use reads whatever value they hold at that time.
        /// </summary>
        private static int SCORE_TABLE_POS_AND_SIZE = -5;
        private static int SCORE_TABLE_INNER_CELL_MARGIN = -3;
        private static int SCORE_TABLE_BACKGROUND = -3;
        private static int SCORE_TABLE_ALIGN = -3;
        private static int SCORE_TABLE_BLOCK = -5;

        private static int SCORE_TABLE_CHARSHAPE = -3;
        private static int SCORE_TABLE_CAPTION = -3;
        private static int SCORE_TABLE_CAPTION_WORD = -3;

        private static int SCORE_TABLE_BORDER = -3;
        private static int SCORE_TABLE_CELL_HEIGHT = -3;

        /// <summary>
        /// One bit per cell side. CheckCellBorder tests these bits to decide which sides of a cell
        /// to compare, so callers can combine them, for example BORDER_TOP | BORDER_LEFT.
        /// </summary>
        private const uint BORDER_LEFT = 1;
        private const uint BORDER_RIGHT = 2;
        private const uint BORDER_TOP = 4;
        private const uint BORDER_BOTTOM = 8;
        private const uint BORDER_ALL = BORDER_LEFT | BORDER_RIGHT | BORDER_TOP | BORDER_BOTTOM;

        /// <summary>
        /// Item names attached to result entries. Cell-level checks build their own names by
        /// joining a row or column prefix such as ITEM_TABLE_TITLE with a suffix such as "_배경".
        /// </summary>
        internal const string ITEM_TABLE = "표";
        internal const string ITEM_TABLE_LIKE_CHAR = "표_일반 글자처럼 취급";
        internal const string ITEM_TABLE_ALIGN = "표_표 정렬";
        internal const string ITEM_TABLE_FLOAT = "표_본문과의 배치";
        internal const string ITEM_TABLE_POSITION = "표_위치";
        internal const string ITEM_TABLE_WIDTH = "표_가로 크기";
        internal const string ITEM_TABLE_CELLSPACE = "표_모든 셀 안 여백";
        internal const string ITEM_TABLE_INCOMPLETE = "표_미완성";
        internal const string ITEM_TABLE_BLOCK = "표_블록식";

        internal const string ITEM_TABLE_BORDER = "표_테두리";
        internal const string ITEM_TABLE_BORDER_LR = "표_테두리_왼쪽/오른쪽 테두리";
        internal const string ITEM_TABLE_BORDER_TB = "표_테두리_위쪽/아래쪽 테두리";
        internal const string ITEM_TABLE_BORDER_IN = "표_테두리_안쪽 테두리";
        internal const string ITEM_TABLE_BORDER_TT = "표_테두리_제목/합계(평균)행 테두리";

        internal const string ITEM_TABLE_TITLE = "표_제목행";
        internal const string ITEM_TABLE_DATA = "표_데이터행";
        internal const string ITEM_TABLE_TOTAL = "표_합계(평균)행";

        internal const string ITEM_CAPTION = "표_캡션";
        internal const string ITEM_CAPTION_MAKE = "표_캡션_작성 여부";
        internal const string ITEM_CAPTION_POSITION = "표_캡션_위치";

        /// <summary>
        /// Appends the differences between the key table and the submitted table to result. It
        /// checks placement and width first, then inner cell margins, then either the whole grid or
        /// a single "incomplete" item, and finally the caption. szCategory is only passed on to
        /// CheckTableBorder and CheckCaption. After a size mismatch, no per-cell or border checks
        /// run, because GetCell is only called once the row and column counts match.
        /// </summary>
        public static void Check(ResultItem result, string szCategory, HLCtrlTable srcTable, HLCtrlTable destTable)
        {            
            // [공통 검사 - 표 위치]
            if (srcTable.IsLikeCharacter != destTable.IsLikeCharacter)
                result.AddItem(new ResultItem(ITEM_TABLE_LIKE_CHAR, 
                    "일반 글자처럼 취급", 
                    srcTable.IsLikeCharacter ? "예" : "아니오",
                    destTable.IsLikeCharacter ? "예" : "아니오",
                    SCORE_TABLE_POS_AND_SIZE));
            else if (srcTable.IsLikeCharacter)
            {
                // 표 우상단 점에 유의해야 한다!
                // 표를 아무리 오른쪽에 배치해도 여백으로 인하여 우상단 여백만큼 표가 오른쪽으로 붙게 된다.

                HLParagraph srcPara = srcTable.Paragraph;
                // Both tables are inline here, so placement reduces to the horizontal alignment of
                // the paragraph that holds each table.
                HLParagraph destPara = destTable.Paragraph;
                if (srcPara.ParaShape.HorizontalAlign != destPara.ParaShape.HorizontalAlign)
                    result.AddItem(new ResultItem(ITEM_TABLE_ALIGN, "표 정렬", srcPara.ParaShape.HorizontalAlign, destPara.ParaShape.HorizontalAlign, SCORE_TABLE_POS_AND_SIZE));
            }
            else
            {
                string srcPosition = string.Empty;
                string destPosition = string.Empty;
                ResultItem resultPos = new ResultItem("위치", SCORE_TABLE_POS_AND_SIZE);
                // Floating tables are compared on text wrapping and position text. Both go into
                // one "위치" group, which carries the whole deduction; its children score 0.
                if (srcTable.TextFloat != destTable.TextFloat)
                    resultPos.AddItem(new ResultItem(ITEM_TABLE_FLOAT, "본문과의 배치", srcTable.TextFloat, destTable.TextFloat, 0));
                if (srcTable.PositionText != destTable.PositionText)
                    resultPos.AddItem(new ResultItem(ITEM_TABLE_POSITION, "위치", srcTable.PositionText, destTable.PositionText, 0));
                if (!resultPos.IsLeaf)
                    result.AddItem(resultPos);
            }
            // Only the submitted width is tested against a fixed 78 to 80 mm window, inclusive,
            // after rounding to two decimals. For example, 79.99 passes and 80.01 fails. The key
            // table's width appears in the message only as a reference.
            double newWidth = Math.Round(HLConstant.ChangeUnit(destTable.Width, HLConstant.UnitType.mm), 2);
            if (newWidth < 78 || newWidth > 80)
                result.AddItem(new ResultItem(ITEM_TABLE_WIDTH, "가로 크기", ScoreHtml.PointTomm(srcTable.Width, 2) + "(78mm ~ 80mm)", ScoreHtml.PointTomm(destTable.Width, 2), SCORE_TABLE_POS_AND_SIZE));

            // [공통 검사 - 표 안쪽 여백]
            ResultItem resultCellMargin = new ResultItem(ITEM_TABLE_CELLSPACE, "모든 셀 안 여백", SCORE_TABLE_INNER_CELL_MARGIN);
            // The four margins are compared as two-decimal millimetre strings, in the order left,
            // right, top, bottom, which matches the names array. Raw values that round to the same
            // text count as equal.
            ushort[] srcCellMargin = new ushort[] { srcTable.CellInnerLeftMargin, srcTable.CellInnerRightMargin, srcTable.CellInnerTopMargin, srcTable.CellInnerBottomMargin };
            ushort[] destCellMargin = new ushort[] { destTable.CellInnerLeftMargin, destTable.CellInnerRightMargin, destTable.CellInnerTopMargin, destTable.CellInnerBottomMargin };
            string[] szCellMarginNames = new string[] { "왼쪽 여백", "오른쪽 여백", "위쪽 여백", "아래쪽 여백" };
            for (int i = 0; i < szCellMarginNames.Length; ++i)
            {
                string srcMargin = ScoreHtml.PointTomm(srcCellMargin[i], 2);
                string destMargin = ScoreHtml.PointTomm(destCellMargin[i], 2);
                if (srcMargin != destMargin)
                    resultCellMargin.AddItem(new ResultItem(szCellMarginNames[i], srcMargin, destMargin, 0));
            }
            if (!resultCellMargin.IsLeaf)
                result.AddItem(resultCellMargin);

            // [공통 검사 - 표 구성]
            if (srcTable.RowCount != destTable.RowCount || srcTable.ColumnCount != destTable.ColumnCount)
            {
                // The deduction grows with the key table's column count. With 4 columns it is -11
                // + (-11 × 4) - 16 - 12 = -83.
                int nScore = -11 + (-11 * srcTable.ColumnCount) + -16 + -12;
                result.AddItem(new ResultItem(ITEM_TABLE_INCOMPLETE, "표 미완성",
                    srcTable.RowCount + "x" + srcTable.ColumnCount,
                    destTable.RowCount + "x" + destTable.ColumnCount,
                    nScore));
            }
            else
            {
                // Row 0 is the title row and the last row is the total (average) row. Rows 1 to
                // RowCount-2 are data rows. With 5 rows, the data rows are 1 to 3. With 2 rows,
                // dataRowEnd is 0, so the data loops do nothing.
                int titleRow = 0;
                int totalRow = srcTable.RowCount - 1;
                int dataRowBegin = 1;
                int dataRowEnd = totalRow - 1;

                // 제목행
                ResultItem resultTitle = new ResultItem("제목행", 0);
                // The title row's text is checked, but its block formulas are not.
                CheckRow(ITEM_TABLE_TITLE, resultTitle, titleRow, srcTable, destTable, true, false);
                CheckRowInvalidHeight(ITEM_TABLE_TITLE, resultTitle, 0, "제목행", srcTable, destTable);
                if (!resultTitle.IsLeaf)
                    result.AddItem(resultTitle);

                // 데이터행
                for (int col = 0; col < srcTable.ColumnCount; ++col)
                {
                    // Data rows are grouped by column, giving one group per column such as "데이터행
                    // 2열". Each group covers rows dataRowBegin to dataRowEnd of that column.
                    ResultItem resultData = new ResultItem("데이터행 " + (col + 1) + "열", 0);
                    CheckColumn(ITEM_TABLE_DATA, resultData, col, dataRowBegin, dataRowEnd, srcTable, destTable);
                    if (!resultData.IsLeaf)
                        result.AddItem(resultData);
                }
                // Only the submitted table is used here. The data rows must have uniform height
                // among themselves; they are not compared with the key.
                CheckRowHeight(ITEM_TABLE_DATA, result, dataRowBegin, dataRowEnd, destTable);

                // 합계(평균)행
                ResultItem resultTotal = new ResultItem("합계(평균)행", 0);
                // The total row checks block formulas instead of reporting text. Its words are
                // still compared, into a discarded temporary item, so invalid words get marked on
                // the submitted cells.
                CheckRow(ITEM_TABLE_TOTAL, resultTotal, totalRow, srcTable, destTable, false, true);
                CheckRowInvalidHeight(ITEM_TABLE_TOTAL, resultTotal, totalRow, "합계(평균)행", srcTable, destTable);
                if (!resultTotal.IsLeaf)
                    result.AddItem(resultTotal);

                // 테두리
                CheckTableBorder(result, szCategory, srcTable, destTable);
            }

            // 캡션
            CheckCaption(result, szCategory, srcTable, destTable);
        }

        /// <summary>
        /// Converts zero-based indices to a spreadsheet-style label: the letter is 'A' plus the
        /// column, the number is the row plus one. For example, row 2, column 3 gives "D3".
        /// </summary>
        internal static string GetCellPosition(int row, int column)
        {
            return ((char)('A' + column)).ToString() + (row + 1).ToString();
        }

        /// <summary>
        /// Checks every cell of one row across the key table's columns. Background, alignment,
        /// character-shape and optional block-formula differences collect in separate groups. Each
        /// group is attached to resultList only if it received items. The group's own score is the
        /// deduction, whatever number of cells differ.
        /// </summary>
        internal static void CheckRow(string _parentname, ResultItem resultList, int row, HLCtrlTable srcTable, HLCtrlTable destTable, bool isCheckWords, bool isCheckBlock)
        {
            ResultItem resultWords = new ResultItem(_parentname + "_입력", "입력", 0);
            ResultItem resultBackground = new ResultItem(_parentname + "_배경", "배경", SCORE_TABLE_BACKGROUND);
            ResultItem resultAlign = new ResultItem(_parentname + "_문단 정렬", "문단 정렬", SCORE_TABLE_ALIGN);
            ResultItem resultCharShape = new ResultItem(_parentname + "_글자 모양", "글자 모양", SCORE_TABLE_CHARSHAPE);
            // The block group uses the fixed ITEM_TABLE_BLOCK name rather than the row prefix. In
            // this file it is only filled for the total row.
            ResultItem resultBlock = new ResultItem(ITEM_TABLE_BLOCK, "블록식", SCORE_TABLE_BLOCK);
            // When isCheckWords is false, word results go here and are dropped. CheckCellWords
            // still runs so that its SetInvalidWords side effect reaches the submitted cell.
            ResultItem resultTemp = new ResultItem("임시", 0);

            for (int col = 0; col < srcTable.ColumnCount; ++col)
            {
                HLListHeader srcCell = srcTable.GetCell(row, col);
                HLListHeader destCell = destTable.GetCell(row, col);
                string szPosition = GetCellPosition(row, col);

                CheckCellBackground(resultBackground, szPosition, srcCell, destCell);
                if (isCheckWords)
                    CheckCellWords(resultWords, szPosition, srcCell, destCell);
                else
                    CheckCellWords(resultTemp, szPosition, srcCell, destCell);
                CheckCellAlign(resultAlign, resultCharShape, szPosition, srcCell, destCell);
                if (isCheckBlock)
                    CheckBlockFormular(resultBlock, szPosition, srcCell, destCell);
            }

            if (!resultWords.IsLeaf)
                resultList.AddItem(resultWords);
            if (!resultBackground.IsLeaf)
                resultList.AddItem(resultBackground);
            if (!resultAlign.IsLeaf)
                resultList.AddItem(resultAlign);
            if (!resultCharShape.IsLeaf)
                resultList.AddItem(resultCharShape);
            if (!resultBlock.IsLeaf)
                resultList.AddItem(resultBlock);
        }

        /// <summary>
        /// Works the same way as CheckRow, but walks down one column from rowBegin to rowEnd
        /// inclusive. It always reports words and never checks block formulas. If rowEnd &lt;
        /// rowBegin, nothing is added.
        /// </summary>
        internal static void CheckColumn(string _parentname, ResultItem resultList, int col, int rowBegin, int rowEnd, HLCtrlTable srcTable, HLCtrlTable destTable)
        {
            ResultItem resultWords = new ResultItem(_parentname + "_입력", "입력", 0);
            ResultItem resultBackground = new ResultItem(_parentname + "_배경", "배경", SCORE_TABLE_BACKGROUND);
            ResultItem resultAlign = new ResultItem(_parentname + "_문단 정렬", "문단 정렬", SCORE_TABLE_ALIGN);
            ResultItem resultCharShape = new ResultItem(_parentname + "_글자 모양", "글자 모양", SCORE_TABLE_CHARSHAPE);

            for (int row = rowBegin; row <= rowEnd; ++row)
            {
                HLListHeader srcCell = srcTable.GetCell(row, col);
                HLListHeader destCell = destTable.GetCell(row, col);
                string szPosition = GetCellPosition(row, col);

                CheckCellBackground(resultBackground, szPosition, srcCell, destCell);
                CheckCellWords(resultWords, szPosition, srcCell, destCell);
                CheckCellAlign(resultAlign, resultCharShape, szPosition, srcCell, destCell);
            }

            if (!resultWords.IsLeaf)
                resultList.AddItem(resultWords);
            if (!resultBackground.IsLeaf)
                resultList.AddItem(resultBackground);
            if (!resultAlign.IsLeaf)
                resultList.AddItem(resultAlign);
            if (!resultCharShape.IsLeaf)
                resultList.AddItem(resultCharShape);
        }

        /// <summary>
        /// Reports background differences for one cell into result, with item names prefixed by the
        /// cell label. A different fill type is reported by its name alone. When the fill types
        /// match, color, gradient and image details are compared, but only for the kinds the key
        /// cell's fill uses.
        /// </summary>
        internal static void CheckCellBackground(ResultItem result, string szPosition, HLListHeader srcCell, HLListHeader destCell)
        {
            BorderFill srcBorderFill = srcCell.CellBorderFill;
            BorderFill destBorderFill = destCell.CellBorderFill;

            if (srcBorderFill.FillType != destBorderFill.FillType)
            {
                // The fill type's enum value is used as an index into HLConstant.FILL_TYPE to get
                // a display name, so that array must cover every FillType value.
                string srcFillType = HLConstant.FILL_TYPE[(int)srcBorderFill.FillType];
                string destFillType = HLConstant.FILL_TYPE[(int)destBorderFill.FillType];
                result.AddItem(new ResultItem(szPosition + "셀 배경색 종류", srcFillType, destFillType, 0));
            }
            else
            {
                if (srcBorderFill.IsColorUsed && srcBorderFill.ColorInfo != destBorderFill.ColorInfo)
                    result.AddItem(new ResultItem(szPosition + "셀 색상 정보", srcBorderFill.ColorInfo.ToString(), destBorderFill.ColorInfo.ToString(), 0));
                if (srcBorderFill.IsGradientUsed && srcBorderFill.GradientInfo != destBorderFill.GradientInfo)
                    result.AddItem(new ResultItem(szPosition + "셀 그라데이션 정보", srcBorderFill.GradientInfo.ToString(), destBorderFill.GradientInfo.ToString(), 0));
                if (srcBorderFill.IsImageUsed && srcBorderFill.ImageInfo != destBorderFill.ImageInfo)
                    result.AddItem(new ResultItem(szPosition + "이미지 채우기 정보", srcBorderFill.ImageInfo.ToString(), destBorderFill.ImageInfo.ToString(), 0));
            }
        }

        /// <summary>
        /// Uses the shared paragraph comparison, limited to alignment and header character flags,
        /// to check a cell's paragraphs. Its output is then split into the two supplied groups.
        /// Only the "문단 모양" and "글자 모양" groups of the temporary tree are used; any other group it
        /// produces is dropped.
        /// </summary>
        internal static void CheckCellAlign(ResultItem resultOfParaShape, ResultItem resultOfCharShape, string szPosition, HLListHeader srcCell, HLListHeader destCell)
        {
            ResultItem resultTemp = new ResultItem("임시", 0);
            ScoreHtmlParagraphs.Check("표", resultTemp, srcCell.Paragraphs, destCell.Paragraphs, false, ScoreHtmlParagraphs.ParaFlag.Align, ScoreHtmlParagraphs.CharFlag.HEADER);

            foreach (ResultItem resultGroup in resultTemp.Children)
            {
                switch (resultGroup.Name)
                {
                    case "문단 모양":
                        foreach (ResultItem item in resultGroup.Children)
                        {
                            // Each item is renamed with the cell label, so "정렬" found in B2
                            // becomes "B2의 정렬". Its score is zeroed and its ItemName cleared, so
                            // only the receiving group's score and name count. The item object is
                            // moved as is, not copied.
                            item.Name = szPosition + "의 " + item.Name;
                            item.Score = 0;
                            item.ItemName = null;
                            resultOfParaShape.AddItem(item);
                        }
                        break;
                    case "글자 모양":
                        foreach (ResultItem item in resultGroup.Children)
                        {
                            item.Name = szPosition + "의 " + item.Name;
                            item.Score = 0;
                            item.ItemName = null;
                            resultOfCharShape.AddItem(item);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Compares the words of one cell pair. The word numbers returned by CheckWordsInContainer
        /// are written back to the submitted cell as invalid words. destCell may be null, as
        /// CheckTableWords can pass; in that case the marking step is skipped.
        /// </summary>
        internal static void CheckCellWords(ResultItem resultList, string szPosition, HLListHeader srcCell, HLListHeader destCell)
        {
            ResultItem resultTemp = new ResultItem("임시", 0);
            int[] nWordNumList = ScoreHtml.CheckWordsInContainer(null, resultTemp, szPosition, srcCell, destCell);
            if (destCell != null)
                destCell.SetInvalidWords(nWordNumList);

            if (!resultTemp.IsLeaf)
            {
                ResultItem resultCell = new ResultItem(szPosition, 0);
                // Only the first child of the temporary tree is merged, under a new item named
                // after the cell label, such as "B3".
                resultCell.Merge(resultTemp.GetItem(0));
                resultList.AddItem(resultCell);
            }
        }

        /// <summary>
        /// Compares block-formula controls (the "%fmu" controls) in one cell pair, using only the
        /// first formula found on each side. When one side has a formula and the other has none,
        /// result.Description is set and the function and value are listed against an empty string.
        /// When both have one, only differing function or text is added.
        /// </summary>
        internal static void CheckBlockFormular(ResultItem result, string szPosition, HLListHeader srcCell, HLListHeader destCell)
        {
            List<HLControl> srcFormulas = srcCell.FindControl("%fmu");
            List<HLControl> destFormulas = destCell.FindControl("%fmu");

            if (srcFormulas.Count == 0 && destFormulas.Count == 0)
                return;

            // Each "as" cast assumes that a control found under "%fmu" is an HLCtrlFormula.
            if (srcFormulas.Count > 0 && destFormulas.Count == 0)
            {
                HLCtrlFormula srcFormula = srcFormulas[0] as HLCtrlFormula;
                result.Description = szPosition + " 셀에 블록 계산식을 작성하지 않았습니다.";
                result.AddItem(new ResultItem("함수", srcFormula.Function, string.Empty, 0));
                result.AddItem(new ResultItem("결과값", srcFormula.Text, string.Empty, 0));
            }
            else if (srcFormulas.Count == 0 && destFormulas.Count > 0)
            {
                HLCtrlFormula destFormula = destFormulas[0] as HLCtrlFormula;
                result.Description = "정답과 달리 " + szPosition + " 셀에 블록 계산식을 작성했습니다.";
                result.AddItem(new ResultItem("함수", string.Empty, destFormula.Function, 0));
                result.AddItem(new ResultItem("결과값", string.Empty, destFormula.Text, 0));
            }
            else
            {
                HLCtrlFormula srcFormula = srcFormulas[0] as HLCtrlFormula;
                HLCtrlFormula destFormula = destFormulas[0] as HLCtrlFormula;
                if (srcFormula.Function != destFormula.Function)
                    result.AddItem(new ResultItem(szPosition + "셀의 함수", srcFormula.Function, destFormula.Function, 0));
                if (srcFormula.Text != destFormula.Text)
                    result.AddItem(new ResultItem(szPosition + "셀의 결과값", srcFormula.Text, destFormula.Text, 0));
            }
        }

        /// <summary>
        /// Checks that every data cell of the table has the same height as cell (rowBegin, 0).
        /// Heights are compared as two-decimal millimetre strings. At the first mismatch, it adds
        /// one item with the cell-height deduction and returns, so there is never more than one
        /// item.
        /// </summary>
        internal static void CheckRowHeight(string _parentname, ResultItem result, int rowBegin, int rowEnd, HLCtrlTable table)
        {
            // The reference height is read before the loop. This happens even when rowEnd <
            // rowBegin and the loop never runs, so the table must have a row at index rowBegin.
            string szFirstHeight = ScoreHtml.PointTomm(table.GetCell(rowBegin, 0).CellHeight, 2);
            for (int row = rowBegin; row <= rowEnd; ++row)
            {
                for (int col = 0; col < table.ColumnCount; ++col)
                {
                    string szHeight = ScoreHtml.PointTomm(table.GetCell(row, col).CellHeight, 2);
                    if (szFirstHeight != szHeight)
                    {
                        ResultItem resultHeight = result.AddItem(new ResultItem(_parentname + "_셀 높이를 같게", "셀 높이를 같게", string.Empty, string.Empty, SCORE_TABLE_CELL_HEIGHT));
                        resultHeight.Description = "데이터행의 셀 중에서 높이가 일치하지 않는 셀이 있습니다.";
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Compares the heights of one row, column by column, in millimetres rounded to two
        /// decimals. The first column that fails adds one item and returns. The message states the
        /// allowed range around the key height and says whether the submitted height is too big or
        /// too small.
        /// </summary>
        internal static void CheckRowInvalidHeight(string _parentname, ResultItem result, int row, string name, HLCtrlTable srcTable, HLCtrlTable destTable)
        {
            for (int col = 0; col < srcTable.ColumnCount; ++col)
            {
                double srcHeight = Math.Round(HLConstant.ChangeUnit(srcTable.GetCell(row, col).CellHeight, HLConstant.UnitType.mm), 2);
                double destHeight = Math.Round(HLConstant.ChangeUnit(destTable.GetCell(row, col).CellHeight, HLConstant.UnitType.mm), 2);
                double diff = destHeight - srcHeight;
                // Both conditions must hold: the heights differ by more than 1 mm, and the
                // submitted height exceeds 2.41 mm. For example, key 10 and submitted 11.5 is
                // flagged, with the range "9mm ~ 11mm". Key 8 and submitted 2.0 is not flagged,
                // despite a 6 mm gap.
                if (Math.Abs(diff) > 1 && destHeight > 2.41)
                {
                    string szSrcRange = (srcHeight - 1) + "mm ~ " + (srcHeight + 1) + "mm";
                    string szDestHeight = destHeight + "mm";
                    ResultItem resultHeight = result.AddItem(new ResultItem(_parentname + "_높이", name + "의 높이", szSrcRange, szDestHeight, SCORE_TABLE_CELL_HEIGHT));
                    resultHeight.Description = name + "의 높이가 정답에 비해 " + (diff > 0 ? "너무 큽니다." : "너무 작습니다.");
                    return;
                }
            }
        }

        /// <summary>
        /// Runs the four border comparisons into their own groups and attaches each group that
        /// found a difference. Each group carries the border deduction once.
        /// </summary>
        internal static void CheckTableBorder(ResultItem resultList, string szCategory, HLCtrlTable srcTable, HLCtrlTable destTable)
        {
            ResultItem resultLeftRight = new ResultItem(ITEM_TABLE_BORDER_LR, "왼쪽/오른쪽 테두리", SCORE_TABLE_BORDER);
            ResultItem resultTopBottom = new ResultItem(ITEM_TABLE_BORDER_TB, "위쪽/아래쪽 테두리", SCORE_TABLE_BORDER);
            ResultItem resultInner = new ResultItem(ITEM_TABLE_BORDER_IN, "안쪽 테두리", SCORE_TABLE_BORDER);
            ResultItem resultTitle = new ResultItem(ITEM_TABLE_BORDER_TT, "제목/합계(평균)행 테두리", SCORE_TABLE_BORDER);

            if (CheckBorderLeftRight(resultLeftRight, srcTable, destTable))
                resultList.AddItem(resultLeftRight);
            if (CheckBorderTopBottom(resultTopBottom, srcTable, destTable))
                resultList.AddItem(resultTopBottom);
            if (CheckBorderInner(resultInner, srcTable, destTable))
                resultList.AddItem(resultInner);
            if (CheckBorderTitle(resultTitle, srcTable, destTable))
                resultList.AddItem(resultTitle);
        }

        /// <summary>
        /// Scans rows from the top, comparing the left side of column 0 and the right side of the
        /// last column. Each side records only its first mismatch. The loop stops early once both
        /// sides have been found.
        /// </summary>
        internal static bool CheckBorderLeftRight(ResultItem result, HLCtrlTable srcTable, HLCtrlTable destTable)
        {
            int lastColumn = srcTable.ColumnCount - 1;
            bool isLeftFound = false;
            bool isRightFound = false;

            for (int row = 0; row < srcTable.RowCount && (!isLeftFound || !isRightFound); ++row)
            {
                HLListHeader srcLeftCell = srcTable.GetCell(row, 0);
                HLListHeader destLeftCell = destTable.GetCell(row, 0);
                HLListHeader srcRightCell = srcTable.GetCell(row, lastColumn);
                HLListHeader destRightCell = destTable.GetCell(row, lastColumn);
                string srcBorder = string.Empty;
                string destBorder = string.Empty;

                if (!isLeftFound && CheckCellBorder(srcLeftCell, destLeftCell, BORDER_LEFT, out srcBorder, out destBorder))
                {
                    result.AddItem(new ResultItem("왼쪽", srcBorder, destBorder, 0));
                    isLeftFound = true;
                }
                if (!isRightFound && CheckCellBorder(srcRightCell, destRightCell, BORDER_RIGHT, out srcBorder, out destBorder))
                {
                    result.AddItem(new ResultItem("오른쪽", srcBorder, destBorder, 0));
                    isRightFound = true;
                }
            }

            return !result.IsLeaf;
        }

        /// <summary>
        /// Follows the same pattern across the columns, comparing the top of row 0 and the bottom
        /// of the last row. At most one "위쪽" item and one "아래쪽" item are added.
        /// </summary>
        internal static bool CheckBorderTopBottom(ResultItem result, HLCtrlTable srcTable, HLCtrlTable destTable)
        {
            int lastRow = srcTable.RowCount - 1;
            bool isTopFound = false;
            bool isBottomFound = false;

            for (int col = 0; col < srcTable.ColumnCount && (!isTopFound || !isBottomFound); ++col)
            {
                HLListHeader srcTopCell = srcTable.GetCell(0, col);
                HLListHeader destTopCell = destTable.GetCell(0, col);
                HLListHeader srcBottomCell = srcTable.GetCell(lastRow, col);
                HLListHeader destBottomCell = destTable.GetCell(lastRow, col);
                string srcBorder = string.Empty;
                string destBorder = string.Empty;

                if (!isTopFound && CheckCellBorder(srcTopCell, destTopCell, BORDER_TOP, out srcBorder, out destBorder))
                {
                    result.AddItem(new ResultItem("위쪽", srcBorder, destBorder, 0));
                    isTopFound = true;
                }
                if (!isBottomFound && CheckCellBorder(srcBottomCell, destBottomCell, BORDER_BOTTOM, out srcBorder, out destBorder))
                {
                    result.AddItem(new ResultItem("아래쪽", srcBorder, destBorder, 0));
                    isBottomFound = true;
                }
            }

            return !result.IsLeaf;
        }

        /// <summary>
        /// Compares inner lines through the top and left sides of cells. For rows 2 up to the one
        /// before last, the top side is compared; row 1's top (the title row's bottom) and the last
        /// row's top are handled by CheckBorderTitle. For every column except the first, the left
        /// side is compared. Cell (0, 0) has flag 0 and is never reported. The method returns at
        /// the first mismatch, so it adds at most one item.
        /// </summary>
        internal static bool CheckBorderInner(ResultItem result, HLCtrlTable srcTable, HLCtrlTable destTable)
        {
            int lastRow = srcTable.RowCount - 1;
            bool isCheckTop = false;
            bool isCheckLeft = false;
            string srcBorder = string.Empty;
            string destBorder = string.Empty;

            for (int row = 0; row < srcTable.RowCount; ++row)
            {
                // 제목행 아래쪽과 합계(평균)행 위쪽은 별도로 검사한다.
                isCheckTop = row >= 2 && row != lastRow;
                for (int col = 0; col < srcTable.ColumnCount; ++col)
                {
                    isCheckLeft = col != 0;
                    // For example, with 5 rows, a cell at row 3, column 2 is checked on its top
                    // and left sides, while a cell at row 1, column 0 gets flag 0.
                    uint dwFlag = (isCheckTop ? BORDER_TOP : 0) | (isCheckLeft ? BORDER_LEFT : 0);
                    HLListHeader srcCell = srcTable.GetCell(row, col);
                    HLListHeader destCell = destTable.GetCell(row, col);
                    if (CheckCellBorder(srcCell, destCell, dwFlag, out srcBorder, out destBorder))
                    {
                        result.AddItem(new ResultItem("안쪽", srcBorder, destBorder, 0));
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the bottom of every title-row cell and the top of every total-row cell. Each of
        /// the two lines records only its first mismatching column.
        /// </summary>
        internal static bool CheckBorderTitle(ResultItem result, HLCtrlTable srcTable, HLCtrlTable destTable)
        {
            int titleRow = 0;
            uint titleFlag = BORDER_BOTTOM;
            int totalRow = srcTable.RowCount - 1;
            uint totalFlag = BORDER_TOP;
            bool isTitleFound = false;
            bool isTotalFound = false;

            for (int col = 0; col < srcTable.ColumnCount && (!isTitleFound || !isTotalFound); ++col)
            {
                HLListHeader srcTitleCell = srcTable.GetCell(titleRow, col);
                HLListHeader destTitleCell = destTable.GetCell(titleRow, col);
                HLListHeader srcTotalCell = srcTable.GetCell(totalRow, col);
                HLListHeader destTotalCell = destTable.GetCell(totalRow, col);
                string srcBorder = string.Empty;
                string destBorder = string.Empty;

                if (!isTitleFound && CheckCellBorder(srcTitleCell, destTitleCell, titleFlag, out srcBorder, out destBorder))
                {
                    result.AddItem(new ResultItem("제목행 아래쪽", srcBorder, destBorder, 0));
                    isTitleFound = true;
                }
                if (!isTotalFound && CheckCellBorder(srcTotalCell, destTotalCell, totalFlag, out srcBorder, out destBorder))
                {
                    result.AddItem(new ResultItem("합계(평균)행 위쪽", srcBorder, destBorder, 0));
                    isTotalFound = true;
                }
            }

            return !result.IsLeaf;
        }

        /// <summary>
        /// Returns true for the first flagged side that differs, and fills the outputs with the two
        /// sides' ToString text. When nothing differs, both outputs are empty strings. Sides are
        /// tested in the order left, top, right, bottom, so only one side is reported per call,
        /// even when several differ.
        /// </summary>
        internal static bool CheckCellBorder(HLListHeader srcCell, HLListHeader destCell, uint dwFlag, out string srcBorder, out string destBorder)
        {
            srcBorder = string.Empty;
            destBorder = string.Empty;

            BorderFill srcBorderFill = srcCell.CellBorderFill;
            BorderFill destBorderFill = destCell.CellBorderFill;

            if ((dwFlag & BORDER_LEFT) == BORDER_LEFT && srcBorderFill.BorderLeft != destBorderFill.BorderLeft)
            {
                srcBorder = srcBorderFill.BorderLeft.ToString();
                destBorder = destBorderFill.BorderLeft.ToString();
                return true;
            }
            else if ((dwFlag & BORDER_TOP) == BORDER_TOP && srcBorderFill.BorderTop != destBorderFill.BorderTop)
            {
                srcBorder = srcBorderFill.BorderTop.ToString();
                destBorder = destBorderFill.BorderTop.ToString();
                return true;
            }
            else if ((dwFlag & BORDER_RIGHT) == BORDER_RIGHT && srcBorderFill.BorderRight != destBorderFill.BorderRight)
            {
                srcBorder = srcBorderFill.BorderRight.ToString();
                destBorder = destBorderFill.BorderRight.ToString();
                return true;
            }
            else if ((dwFlag & BORDER_BOTTOM) == BORDER_BOTTOM && srcBorderFill.BorderBottom != destBorderFill.BorderBottom)
            {
                srcBorder = srcBorderFill.BorderBottom.ToString();
                destBorder = destBorderFill.BorderBottom.ToString();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares the captions and collects the findings under a "캡션" group, which is attached
        /// only if something was added. A missing caption on either side is summarised by its text
        /// and word count. When both tables have a caption, its direction, alignment and words are
        /// compared.
        /// </summary>
        internal static void CheckCaption(ResultItem resultList, string szCategory, HLCtrlTable srcTable, HLCtrlTable destTable)
        {
            string[] szDividers = new string[] { " ", "\t", "\r\n", "\n" };
            ResultItem result = new ResultItem("캡션", 0);

            // Key caption adds 1 and submitted caption adds 2. This gives 0 for neither, 1 for key
            // only, 2 for submitted only and 3 for both.
            switch ((srcTable.HasCaption ? 1 : 0) + (destTable.HasCaption ? 2 : 0))
            {
                case (0): // 정답과 답안파일 모두 캡션을 입력하지 않았다면 아무것도 체크할 필요가 없음.
                    break;
                case (1): // 정답 캡션은 입력되어 있으나 답안파일의 캡션은 입력되지 않은 경우
                    string srcText = srcTable.Caption.GetText();
                    // The caption's word count is the number of pieces that Split returns on
                    // spaces, tabs and line breaks.
                    int srcWordNum = srcText.Split(true, szDividers).Length;
                    result.ItemName = ITEM_CAPTION_MAKE;
                    result.Description = "캡션을 작성하지 않았습니다.";
                    // With the per-word deduction at -3, Math.Min returns the product itself. For
                    // example, 2 words give -6.
                    result.AddItem(new ResultItem("입력", srcText, string.Empty, Math.Min(SCORE_TABLE_CAPTION_WORD * srcWordNum, 2)));
                    result.AddItem(new ResultItem("위치", srcTable.Caption.CaptionDirection, string.Empty, SCORE_TABLE_CAPTION));
                    break;
                case (2): // 정답에 캡션이 입력되지 않았으나 답안파일에 캡션이 입력된 경우
                    string destText = destTable.Caption.GetText();
                    int destWordNum = destText.Split(true, szDividers).Length;
                    result.Description = "지시사항에 없는 캡션을 추가로 작성했습니다.";
                    result.AddItem(new ResultItem("잘못된 입력", string.Empty, destText, Math.Min(SCORE_TABLE_CAPTION_WORD * destWordNum, 2)));
                    break;
                case (3): // 두 표 모두 캡션이 작성되어 있음.
                    // Alignment of the first caption paragraph is compared only when the
                    // directions match and both captions have at least one paragraph.
                    if (srcTable.Caption.CaptionDirection != destTable.Caption.CaptionDirection)
                        result.AddItem(new ResultItem(ITEM_CAPTION_POSITION, "위치", srcTable.Caption.CaptionDirection, destTable.Caption.CaptionDirection, SCORE_TABLE_CAPTION));
                    else if (srcTable.Caption.ParagraphCount > 0 && destTable.Caption.ParagraphCount > 0)
                    {
                        HLParagraph srcPara = srcTable.Caption.GetParagraph(0);
                        HLParagraph destPara = destTable.Caption.GetParagraph(0);
                        if (srcPara.ParaShape.HorizontalAlign != destPara.ParaShape.HorizontalAlign)
                            result.AddItem(new ResultItem(ITEM_CAPTION_POSITION, "위치(정렬)", srcPara.ParaShape.HorizontalAlign, destPara.ParaShape.HorizontalAlign, SCORE_TABLE_CAPTION));
                    }

                    ResultItem resultCaption = new ResultItem("입력", 0);
                    // Caption words are always compared when both captions exist. This marks
                    // invalid words on the submitted caption even when there is no other caption
                    // difference.
                    int[] nWordNumList = ScoreHtml.CheckWordsInContainer(ITEM_CAPTION, resultCaption, "캡션", srcTable.Caption, destTable.Caption);
                    destTable.Caption.SetInvalidWords(nWordNumList);
                    if (!resultCaption.IsLeaf)
                        result.AddItem(resultCaption);

                    break;
            }

            if (!result.IsLeaf)
                resultList.AddItem(result);
        }

        /// <summary>
        /// Compares words for every cell except those in the last row, labelling each result
        /// "표(A1)" and so on. It is not called from Check in this file.
        /// </summary>
        internal static void CheckTableWords(ResultItem resultList, HLCtrlTable srcTable, HLCtrlTable destTable)
        {
            for (int i = 0; i < srcTable.RowCount - 1; ++i)
            {
                for (int j = 0; j < srcTable.ColumnCount; ++j)
                {
                    HLListHeader srcCell = srcTable.GetCell(i, j);
                    // A null destTable is allowed. Each cell is then compared against null, and
                    // CheckCellWords skips the invalid-word marking.
                    HLListHeader destCell = destTable != null ? destTable.GetCell(i, j) : null;

                    CheckCellWords(resultList, "표(" + GetCellPosition(i, j) + ")", srcCell, destCell);
                }
            }
        }
    }
}
