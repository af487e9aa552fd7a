/*
 * Compares a model-answer document (_source) with a submitted one (_dest) and builds a tree of
 * ResultItem deductions under one root. Check runs twenty comparison steps in a fixed order over
 * that shared root. Each step receives both documents, builds its own category node and attaches
 * it to the root; in most paths this happens only when IsLeaf is false. Several steps also write
 * into the documents: word checks store invalid word indexes with SetInvalidWords and raise
 * MergedParagraphCount on paragraphs found from division markers. PointTomm turns measurements
 * into rounded strings, and many comparisons run on those strings. An exception from any step is
 * rethrown as ScoreException carrying the step name and the submission path.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using MelvoVik;
using HwpLib.Control;
using HwpLib;

namespace HwpLib
{
    /// <summary>
    ///ResultItem 클래스에 생성되는 감점 사항의 Description에 공통으로 들어가는 문자열 상수입니다. 
    /// </summary>
    public static class ScoreHtml
    {
        /// <summary>
        /// Penalty values written into ResultItem scores; all of them are negative. Some are a flat
        /// amount on a whole node, such as SCORE_PAGEDEF on the page setup node. Others are
        /// multiplied by a count: in the word checks, three mistyped words give 3 ×
        /// SCORE_ERROR_WORD = -9. They are static internal fields and not readonly, so any code in
        /// the assembly can change them between runs.
        /// </summary>
        static internal int SCORE_PAGEDEF = -5;
        static internal int SCORE_PAGEBORDERFILL = -3;
        static internal int SCORE_COLUMN_DEF = -5;
        static internal int SCORE_ERROR_WORD = -3;
        static internal int SCORE_ADDED_WORD = -3;
        static internal int SCORE_REMOVED_WORD = -3;
        static internal int SCORE_LINE_FEED = -3;
        static internal int SCORE_PARA_SHAPE = -3;
        static internal int SCORE_STYLE = -3;
        static internal int SCORE_TEXTBOX_POS_AND_SIZE = -5;
        static internal int SCORE_TEXTBOX = -3;
        static internal int SCORE_CHARSHAPE = -3;
        static internal int SCORE_DROPCAP_EXIST = -15;
        static internal int SCORE_DROPCAP = -3;
        static internal int SCORE_PICTURE_EXIST = -12;
        static internal int SCORE_PICTURE = -3;
        static internal int SCORE_TABLE_EXIST = -20;
        static internal int SCORE_TABLE_POS_AND_SIZE = -5;
        static internal int SCORE_TABLE = -3;
        static internal int SCORE_CHART_EXIST = -25;
        static internal int SCORE_CHART = -5;
        static internal int SCORE_FOOTNOTE = -3;
        static internal int SCORE_ENDNOTE = -3;
        static internal int SCORE_PGNP_EXIST = -12;
        static internal int SCORE_PGNP = -3;
        static internal int SCORE_NWNO = -3;
        static internal int SCORE_ANCHOR = -3;
        static internal int SCORE_HYPERLINK = -5;
        static internal int SCORE_ELPASED_HYPERLINK = -5;
        static internal int SCORE_CLICKSET = -3;

        /// <summary>
        /// 채점 항목 모음.
        /// </summary>
        public static string[] Category = {
            "편집 용지", "쪽 테두리", "단 설정", "기본 입력",
            "문단 모양", "글자 모양", "스타일", 
            "글상자", "제목", "문단 첫글자 장식", 
            "그림", "차트", "표", 
            "각주", "미주", "머리말", "꼬리말", "쪽 번호", "시작 번호 지정", "책갈피", "하이퍼링크", "누름틀"
        };

        /// <summary>
        /// Category의 내용과 1:1로 매칭되는 채점 설명입니다. Category와 Description의 내용은 코드의 추가에 따라 늘어나거나 
        /// 줄어들 수 있으며, 웹의 채점 결과 html에 사용됩니다.
        /// </summary>
        public static string[] Description = {
            "편집 용지의 크기, 여백에 대한 감점 사항을 확인합니다.",
            "쪽 테두리에 대한 감점 사항을 확인합니다.",
            "단 설정에 대한 감점 사항을 확인합니다.",
            "기본 입력에서 오자, 첨자, 탈자로 인한 감점 사항을 확인합니다.",
            "본문의 문단 모양에 대한 감점 사항을 확인합니다.",
            "본문의 글자 모양에 대한 감점 사항을 확인합니다.",
            "스타일에 대한 감점 사항을 확인합니다.",
            "글상자에 대한 감점 사항을 확인합니다.",
            "제목에 대한 감점 사항을 확인합니다.",
            "문단 첫글자 장식에 대한 감점 사항을 확인합니다.",
            "그림에 대한 감점 사항을 확인합니다.",
            "차트에 대한 감점 사항을 확인합니다.",
            "표에 대한 감점 사항을 확인합니다.",
            "각주에 대한 감점 사항을 확인합니다.",
            "미주에 대한 감점 사항을 확인합니다.",
            "머리말에 대한 감점 사항을 확인합니다.",
            "꼬리말에 대한 감점 사항을 확인합니다.",
            "쪽 번호에 대한 감점 사항을 확인합니다.",
            "시작 번호 지정에 대한 감점 사항을 확인한다.",
            "책갈피에 대한 감점 사항을 확인합니다.",
            "하이퍼링크에 대한 감점 사항을 확인합니다.",
            "누름틀에 대한 감점 사항을 확인합니다."
        };

        /// <summary>
        /// ItemName values stored on ResultItem nodes. Most follow a "category_detail" form whose
        /// part before the underscore equals an entry of Category, such as "단 설정_단 개수" under "단
        /// 설정". The 시작 번호 group differs, because Category spells that entry "시작 번호 지정". The
        /// single-word constants such as ITEM_TEXTBOX and ITEM_CHART serve both as category node
        /// names and as the names Check reports when a step throws.
        /// </summary>
        internal const string ITEM_PAGEDEF = "편집 용지";
        internal const string ITEM_PAGEBORDERFILL_BORDER = "쪽 테두리_테두리";
        internal const string ITEM_PAGEBORDERFILL_POSITION = "쪽 테두리_위치 및 여백";
        internal const string ITEM_COLUMNDEF_COUNT = "단 설정_단 개수";
        internal const string ITEM_COLUMNDEF_TYPE = "단 설정_단 종류";
        internal const string ITEM_COLUMNDEF_SPACE = "단 설정_단 간격";
        internal const string ITEM_COLUMNDEF_WIDTH = "단 설정_단 너비";
        internal const string ITEM_COLUMNDEF_LINE = "단 설정_단 구분선";
        internal const string ITEM_COLUMNDEF_EXTRA = "단 설정_단 설정 개수";
        internal const string ITEM_BODY_ERROR = "기본 입력_오자";
        internal const string ITEM_BODY_ADD = "기본 입력_첨자";
        internal const string ITEM_BODY_SUB = "기본 입력_탈자";
        internal const string ITEM_BODY_ADDSPACE = "기본 입력_띄어쓰기 첨자";
        internal const string ITEM_BODY_SUBSPACE = "기본 입력_띄어쓰기 탈자";
        internal const string ITEM_TEXTBOX = "글상자";
        internal const string ITEM_TEXTBOX_MAKE = "글상자_작성 여부";
        internal const string ITEM_TEXTBOX_SIZE = "글상자_크기";
        internal const string ITEM_TEXTBOX_TITLE = "글상자_제목";
        internal const string ITEM_TEXTBOX_ALIGN = "글상자_세로 정렬";
        internal const string ITEM_TEXTBOX_LINE = "글상자_선";
        internal const string ITEM_TEXTBOX_BACKGROUND = "글상자_배경";
        internal const string ITEM_PARAHEAD = "문단 첫글자 장식";
        internal const string ITEM_PARAHEAD_MAKE = "문단 첫글자 장식_작성 여부";
        internal const string ITEM_PARAHEAD_SHAPE = "문단 첫글자 장식_모양";
        internal const string ITEM_PARAHEAD_FACE = "문단 첫글자 장식_글꼴";
        internal const string ITEM_PARAHEAD_COLOR = "문단 첫글자 장식_글자색";
        internal const string ITEM_PARAHEAD_LINE = "문단 첫글자 장식_선";
        internal const string ITEM_PARAHEAD_FILL = "문단 첫글자 장식_면색";
        internal const string ITEM_PARAHEAD_SPACE = "문단 첫글자 장식_본문과의 간격";
        internal const string ITEM_PICTURE = "그림";
        internal const string ITEM_PICTURE_MAKE = "그림_작성 여부";
        internal const string ITEM_PICTURE_TYPE = "그림_문서에 포함 여부";
        internal const string ITEM_PICTURE_IMAGE = "그림_그림 파일";
        internal const string ITEM_CHART = "차트";
        internal const string ITEM_CHART_MAKE = "차트_작성 여부";
        internal const string ITEM_TABLE = "표";
        internal const string ITEM_TABLE_MAKE = "표_작성 여부";
        internal const string ITEM_HEADER = "머리말";
        internal const string ITEM_HEADER_MAKE = "머리말_작성 여부";
        internal const string ITEM_FOOTER = "꼬리말";
        internal const string ITEM_FOOTER_MAKE = "꼬리말_작성 여부";
        internal const string ITEM_FOOTNOTE = "각주";
        internal const string ITEM_FOOTNOTE_MAKE = "각주_작성 여부";
        internal const string ITEM_FOOTNOTE_NUMBER = "각주_번호";
        internal const string ITEM_FOOTNOTE_POSITION = "각주_위치";
        internal const string ITEM_ENDNOTE = "미주";
        internal const string ITEM_ENDNOTE_MAKE = "미주_작성 여부";
        internal const string ITEM_ENDNOTE_NUMBER = "미주_번호";
        internal const string ITEM_ENDNOTE_POSITION = "미주_위치";
        internal const string ITEM_PAGENUM = "쪽 번호";
        internal const string ITEM_PAGENUM_MAKE = "쪽 번호_작성 여부";
        internal const string ITEM_PAGENUM_POS = "쪽 번호_위치";
        internal const string ITEM_PAGENUM_SHAPE = "쪽 번호_모양";
        internal const string ITEM_PAGENUM_HYPEN = "쪽 번호_줄표 넣기";
        internal const string ITEM_NWNO = "시작 번호";
        internal const string ITEM_NWNO_MAKE = "시작 번호_작성 여부";
        internal const string ITEM_NWNO_TYPE = "시작 번호_번호 종류";
        internal const string ITEM_NWNO_NUMBER = "시작 번호_쪽 번호";
        internal const string ITEM_BOKM = "책갈피";
        internal const string ITEM_BOKM_MAKE = "책갈피_작성 여부";
        internal const string ITEM_BOKM_NAME = "책갈피_이름";
        internal const string ITEM_BOKM_POS = "책갈피_위치";
        internal const string ITEM_CLK = "누름틀";
        internal const string ITEM_CLK_MAKE = "누름틀_작성 여부";
        internal const string ITEM_CLK_FORMAT = "누름틀_안내문";
        internal const string ITEM_CLK_POS = "누름틀_위치";
        internal const string ITEM_CLK_TEXT = "누름틀_내용";

        private const double INCOMPLETE_RATE = 0.7;

        /// <summary>
        /// Shared signature of every comparison step: the root to append to, then the model answer,
        /// then the submission. Because the parameter order is the same for all steps, Check can
        /// hold them in one array and call them in a loop.
        /// </summary>
        private delegate void CheckFunc(ResultItem root, HLDocument source, HLDocument dest);

        /// <summary>
        /// 정답 원본 hwp 파일과 풀이 파일을 비교해 얻어낸 채점 결과를 반환합니다.
        /// </summary>
        /// <remarks>
        /// 3배수 문항 재채점을 위해 본문의 오자/탈자/첨자 판정 결과를 HLDocument _dest 인스턴스에 보관합니다. (wordIndex)
        /// </remarks>
        /// <param  name="_source">모범 답안에 대한 HLDocument 인스턴스입니다.</param>
        /// <param name="_dest">비교 대상에 대한 hLDocument 인스턴스입니다.</param>
        /// <returns>ResultItem 인스턴스</returns>
        /// <exception cref="ScoreException">ScoreHtml.Check() 함수를 호출하는 도중 발생한 예외입니다.</exception>
        public static ResultItem Check(HLDocument _source, HLDocument _dest)
        {
            // The run order matters. CheckBodyWords must come before CheckParagraph, because it
            // raises MergedParagraphCount on paragraphs and stores invalid word indexes on _dest
            // before the paragraph comparison reads the documents. Category nodes are appended to
            // root in this run order, not in the order of Category.
            CheckFunc[] funcs = new CheckFunc[]{ 
                CheckPageDef, CheckPageCount, CheckPageBorderFill, CheckColumnDef, CheckBodyWords, CheckParagraph, CheckTextbox,
                CheckDropCap, CheckTable, CheckOLE, CheckPicture, CheckHeader, CheckFooter, CheckFootnote, CheckEndnote, CheckPageNumber,
                CheckNewNumber, CheckAnchor, CheckHyperlink, CheckClickset
            };
            // Display names for the steps, kept index-for-index with funcs. Both arrays hold
            // twenty entries, so names[i] labels funcs[i] when that step throws. Adding or moving
            // a step means editing both arrays at the same position; otherwise the error names the
            // wrong category.
            string[] names = {
                ScoreHtml.ITEM_PAGEDEF, "페이지", "쪽 테두리", "단 설정", "기본 입력", "문단 모양, 글자 모양 및 스타일", "글상자 및 제목",
                ScoreHtml.ITEM_PARAHEAD, "표", ScoreHtml.ITEM_CHART, ScoreHtml.ITEM_PICTURE, ScoreHtml.ITEM_HEADER, ScoreHtml.ITEM_FOOTER, ScoreHtml.ITEM_FOOTNOTE,
                ScoreHtml.ITEM_ENDNOTE, ScoreHtml.ITEM_PAGENUM, ScoreHtml.ITEM_NWNO, ScoreHtml.ITEM_BOKM, "하이퍼링크", ScoreHtml.ITEM_CLK
            };
            // The root carries score 0; the deductions live on the nodes that the steps attach
            // below it.
            ResultItem root = new ResultItem("root", 0);
            for (int i = 0; i < funcs.Length; ++i)
            {
                // Each step is wrapped on its own so the exception can name the step that failed.
                // The first failure still ends the whole run: later steps are not executed and the
                // partly built root is never returned.
                try
                {
                    funcs[i](root, _source, _dest);
                }
                catch (Exception ex)
                {
                    // The ScoreException carries the step name from names, the submission's
                    // FullPath and the original exception.
                    throw new ScoreException(names[i], _dest.FullPath, ex);
                }
            }
            return root;
        }

        #region Check
        /// <summary>
        /// Compares paper size, orientation and the seven margins of the first page's section
        /// definition. Each difference becomes a child with score 0, while the flat SCORE_PAGEDEF
        /// penalty sits on the parent node.
        /// </summary>
        internal static void CheckPageDef(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            // Only Pages[0] is read on both sides, so later sections are not compared. An empty
            // Pages list makes the indexer throw, and Check wraps that exception.
            HLCtrlSectionDefine.PageDef srcPageDef = _src.Pages[0].SectionDefine.PageDefine,
                destPageDef = _dest.Pages[0].SectionDefine.PageDefine;
            ResultItem pageDefItem = new ResultItem(ITEM_PAGEDEF, 0);
            pageDefItem.ItemName = ITEM_PAGEDEF;
            pageDefItem.Score = SCORE_PAGEDEF;

            // Sizes are compared as rounded text, not as raw numbers. Two widths that round to the
            // same whole millimetre therefore count as equal: 209.6 mm and 210.4 mm both read "210
            // mm" under PointTomm's default of zero decimals.
            string val1 = PointTomm(srcPageDef.Width) + " x " + PointTomm(srcPageDef.Height),
                val2 = PointTomm(destPageDef.Width) + " x " + PointTomm(destPageDef.Height);
            if (val1 != val2)
                pageDefItem.AddItem(new ResultItem("용지 크기", val1, val2, 0));
            if (srcPageDef.PageDirection != destPageDef.PageDirection)
                pageDefItem.AddItem(new ResultItem("용지 방향", srcPageDef.PageDirection, destPageDef.PageDirection, 0));
            // margin1, margin2 and marginName are parallel arrays. Index 0 is the left margin and
            // index 6 the binding margin in all three, so a new margin must be added at the same
            // position in each.
            UInt32[] margin1 = { srcPageDef.LeftMargin, srcPageDef.RightMargin, srcPageDef.TopMargin, srcPageDef.BottomMargin,
                                       srcPageDef.HeadMargin, srcPageDef.FootMargin, srcPageDef.BindingMargin };
            UInt32[] margin2 = { destPageDef.LeftMargin, destPageDef.RightMargin, destPageDef.TopMargin, destPageDef.BottomMargin,
                                       destPageDef.HeadMargin, destPageDef.FootMargin, destPageDef.BindingMargin };
            string[] marginName = { "왼쪽 여백", "오른쪽 여백", "위쪽 여백", "아래쪽 여백", "머리말 여백", "꼬리말 여백", "제본 여백" };
            for (int i = 0; i < margin1.Length; ++i)
            {
                val1 = PointTomm(margin1[i]);
                val2 = PointTomm(margin2[i]);
                if (val1 != val2)
                    pageDefItem.AddItem(new ResultItem(marginName[i], val1, val2, 0));
            }
            if (!pageDefItem.IsLeaf)
                _root.AddItem(pageDefItem);
        }

        internal static void CheckPageCount(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            ResultItem pages = new ResultItem("페이지", 0);
            if (_dest.Pages.Count > 1)
            {
                for (int i = 1; i < _dest.Pages.Count; ++i)
                {
                }
            }

            if (!pages.IsLeaf)
                _root.AddItem(pages);
        }
        /// <summary>
        /// Compares the page border of the first page in two groups. item1 holds the four border
        /// lines; item2 holds the reference position, the header and footer inclusion flags and the
        /// four spacings. Each group node carries SCORE_PAGEBORDERFILL, and each difference under
        /// it carries 0.
        /// </summary>
        internal static void CheckPageBorderFill(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            HLCtrlSectionDefine.PageBorderFill srcPBorderFill = _src.Pages[0].PageBorderFill,
                destPBorderFill = _dest.Pages[0].PageBorderFill;
            ResultItem pBorderFillItem = new ResultItem("쪽 테두리", 0);
            ResultItem item1 = new ResultItem(ITEM_PAGEBORDERFILL_BORDER, "테두리", ScoreHtml.SCORE_PAGEBORDERFILL);
            ResultItem item2 = new ResultItem(ITEM_PAGEBORDERFILL_POSITION, "위치 및 여백", ScoreHtml.SCORE_PAGEBORDERFILL);
            // Both arrays list left, right, top and bottom, matching lineNames. The comparison
            // relies on whatever != means for BorderFill.BorderLine, and differing lines are shown
            // through their ToString text.
            BorderFill.BorderLine[] lines1 = {srcPBorderFill.BorderFill.BorderLeft, srcPBorderFill.BorderFill.BorderRight,
                            srcPBorderFill.BorderFill.BorderTop, srcPBorderFill.BorderFill.BorderBottom},
                lines2 = {destPBorderFill.BorderFill.BorderLeft, destPBorderFill.BorderFill.BorderRight,
                            destPBorderFill.BorderFill.BorderTop, destPBorderFill.BorderFill.BorderBottom};
            string[] lineNames = { "왼쪽 테두리", "오른쪽 테두리", "위쪽 테두리", "아래쪽 테두리" };
            for (int i = 0; i < lineNames.Length; ++i)
            {
                if (lines1[i] != lines2[i])
                    item1.AddItem(new ResultItem(lineNames[i], lines1[i].ToString(), lines2[i].ToString(), 0));
            }

            // The inclusion flags are compared as booleans and turned into readable text only for
            // display.
            if (srcPBorderFill.BasePosition != destPBorderFill.BasePosition)
                item2.AddItem(new ResultItem("쪽 위치", srcPBorderFill.BasePosition, destPBorderFill.BasePosition, 0));
            if (srcPBorderFill.IsHeadIncluded != destPBorderFill.IsHeadIncluded)
                item2.AddItem(new ResultItem("머리말 포함", srcPBorderFill.IsHeadIncluded ? "머리말 포함" : "포함하지 않음", destPBorderFill.IsHeadIncluded ? "머리말 포함" : "포함하지 않음", 0));
            if (srcPBorderFill.IsFootIncluded != destPBorderFill.IsFootIncluded)
                item2.AddItem(new ResultItem("꼬리말 포함", srcPBorderFill.IsFootIncluded ? "꼬리말 포함" : "포함하지 않음", destPBorderFill.IsFootIncluded ? "꼬리말 포함" : "포함하지 않음", 0));
            // Spacings are rounded to two decimal places, which is finer than the whole-millimetre
            // rounding used for page margins. A converted difference of 0.01 mm therefore already
            // counts.
            ushort[] space1 = { srcPBorderFill.LeftSpace, srcPBorderFill.RightSpace, srcPBorderFill.TopSpace, srcPBorderFill.BottomSpace },
                space2 = { destPBorderFill.LeftSpace, destPBorderFill.RightSpace, destPBorderFill.TopSpace, destPBorderFill.BottomSpace };
            string[] spaceName = { "왼쪽 여백", "오른쪽 여백", "위쪽 여백", "아래쪽 여백" };
            for (int i = 0; i < spaceName.Length; ++i)
            {
                string val1 = PointTomm(space1[i], 2), val2 = PointTomm(space2[i], 2);
                if (val1 != val2)
                    item2.AddItem(new ResultItem(spaceName[i], val1, val2, 0));
            }
            // A group is attached only when IsLeaf is false, and a group whose Count is exactly
            // one goes through Absorb first. The outer node gets the same treatment. For example,
            // with one differing border line, Absorb runs on item1 and then on pBorderFillItem.
            if (!item1.IsLeaf)
            {
                if (item1.Count == 1)
                    item1.Absorb();
                pBorderFillItem.AddItem(item1);
            }
            if (!item2.IsLeaf)
            {
                if (item2.Count == 1)
                    item2.Absorb();
                pBorderFillItem.AddItem(item2);
            }
            if (!pBorderFillItem.IsLeaf)
            {
                if (pBorderFillItem.Count == 1)
                    pBorderFillItem.Absorb();
                _root.AddItem(pBorderFillItem);
            }
        }
        /// <summary>
        /// Compares the column definitions of the first page's body, container by container. When
        /// the number of column containers differs, only that count is reported and no
        /// per-container comparison is done. Otherwise container i on each side is compared for
        /// column count, type, spacing, widths and separator line, and each top-level finding
        /// carries SCORE_COLUMN_DEF.
        /// </summary>
        internal static void CheckColumnDef(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            HLListContainer cont1 = _src.Pages[0].Body, cont2 = _dest.Pages[0].Body;
            ResultItem colDefItem = new ResultItem("단 설정", 0);
            if (cont1.Containers.Count != cont2.Containers.Count)
            {
                colDefItem.AddItem(new ResultItem(ITEM_COLUMNDEF_EXTRA, "단 설정 개수", cont1.Containers.Count + " 개", cont2.Containers.Count + " 개", ScoreHtml.SCORE_COLUMN_DEF));
            }
            else
            {
                // i starts at 1 so the labels read "[1] 단 개수" for the first container; the lists
                // themselves are read at i - 1.
                for (int i = 1; i <= cont1.Containers.Count; ++i)
                {
                    // An `as` cast yields null for a container that is not an HLColumnContainer.
                    // The member access that follows then throws, and Check reports the error
                    // under the 단 설정 step.
                    HLColumnContainer colCont1 = cont1.Containers[i - 1] as HLColumnContainer,
                        colCont2 = cont2.Containers[i - 1] as HLColumnContainer;
                    if (colCont1.ColumnDefine.ColumnCount != colCont2.ColumnDefine.ColumnCount)
                        colDefItem.AddItem(new ResultItem(ITEM_COLUMNDEF_COUNT, String.Format("[{0}] 단 개수", i), colCont1.ColumnDefine.ColumnCount + " 개", colCont2.ColumnDefine.ColumnCount + " 개", ScoreHtml.SCORE_COLUMN_DEF));
                    if (colCont1.ColumnDefine.ColumnType != colCont2.ColumnDefine.ColumnType)
                        colDefItem.AddItem(new ResultItem(ITEM_COLUMNDEF_TYPE, String.Format("[{0}] 단 종류", i), colCont1.ColumnDefine.ColumnType, colCont2.ColumnDefine.ColumnType, ScoreHtml.SCORE_COLUMN_DEF));

                    // Spacing exists only between columns, so it is checked only when the answer
                    // has more than one column. The common spacing strings are rounded to whole
                    // millimetres.
                    if (colCont1.ColumnDefine.ColumnCount > 1)
                    {
                        string val1 = PointTomm(colCont1.ColumnDefine.CommonColumnSpace), val2 = PointTomm(colCont2.ColumnDefine.CommonColumnSpace);
                        if (colCont1.ColumnDefine.ColumnCount == colCont2.ColumnDefine.ColumnCount)
                        {
                            // When both sides use unequal widths, each column's own spacing is
                            // compared at one decimal place, with one child per differing column
                            // such as "2번째 단 간격". The column counts are equal on this path, so
                            // indexing the submission's ColumnSpace with j stays in step with the
                            // answer.
                            if (!colCont1.ColumnDefine.IsColumnWidthEqual && !colCont2.ColumnDefine.IsColumnWidthEqual)
                            {
                                ResultItem colSpaceItem = new ResultItem(ITEM_COLUMNDEF_SPACE, String.Format("[{0}] 단 간격", i), ScoreHtml.SCORE_COLUMN_DEF);
                                for (int j = 0; j < colCont1.ColumnDefine.ColumnCount; ++j)
                                {
                                    string valU1 = PointTomm(colCont1.ColumnDefine.ColumnSpace[j], 1), valU2 = PointTomm(colCont2.ColumnDefine.ColumnSpace[j], 1);
                                    if (valU1 != valU2)
                                        colSpaceItem.AddItem(new ResultItem((j + 1) + "번째 단 간격", valU1, valU2, 0));
                                }
                                if (!colSpaceItem.IsLeaf)
                                    colDefItem.AddItem(colSpaceItem);
                            }
                            else if (val1 != val2)
                            {
                                // At least one side uses equal widths here, so only the single
                                // common spacing is compared.
                                colDefItem.AddItem(new ResultItem(ITEM_COLUMNDEF_SPACE, String.Format("[{0}] 단 간격", i), val1, val2, ScoreHtml.SCORE_COLUMN_DEF));
                            }
                        }
                        else if (val1 != val2)
                        {
                            // With different column counts, the counts were already reported
                            // above; the common spacing is still compared as a separate finding.
                            colDefItem.AddItem(new ResultItem(ITEM_COLUMNDEF_SPACE, String.Format("[{0}] 단 간격", i), val1, val2, ScoreHtml.SCORE_COLUMN_DEF));
                        }
                    }

                    // Width findings are grouped under one node per container. The first check is
                    // whether both sides agree on equal widths. Only when both use unequal widths
                    // is each column width compared, at one decimal place.
                    ResultItem colWidthItem = new ResultItem(ITEM_COLUMNDEF_WIDTH, String.Format("[{0}] 단 너비", i), ScoreHtml.SCORE_COLUMN_DEF);
                    if (colCont1.ColumnDefine.IsColumnWidthEqual != colCont2.ColumnDefine.IsColumnWidthEqual)
                        colWidthItem.AddItem(new ResultItem("단 너비 동일", colCont1.ColumnDefine.IsColumnWidthEqual ? "동일" : "동일하지 않음", colCont2.ColumnDefine.IsColumnWidthEqual ? "동일" : "동일하지 않음", 0));
                    if (!colCont1.ColumnDefine.IsColumnWidthEqual && !colCont2.ColumnDefine.IsColumnWidthEqual)
                    {
                        for (int j = 0; j < colCont1.ColumnDefine.ColumnCount; ++j)
                        {
                            string val1 = PointTomm(colCont1.ColumnDefine.ColumnWidth[j], 1), val2 = PointTomm(colCont2.ColumnDefine.ColumnWidth[j], 1);
                            if (val1 != val2)
                                colWidthItem.AddItem(new ResultItem((j + 1) + "번째 단 너비", val1, val2, 0));
                        }
                    }
                    if (!colWidthItem.IsLeaf)
                        colDefItem.AddItem(colWidthItem);

                    // The separator is reduced to one string. When the shape is "없음", the width
                    // and colour are dropped, so two documents without a separator compare equal
                    // even if their stored width or colour differ.
                    string line1 = colCont1.ColumnDefine.LineShape == "없음" ? "없음" : colCont1.ColumnDefine.LineShape + " " + colCont1.ColumnDefine.LineWidth + " " + colCont1.ColumnDefine.LineColor.ToColorString(),
                        line2 = colCont2.ColumnDefine.LineShape == "없음" ? "없음" : colCont2.ColumnDefine.LineShape + " " + colCont2.ColumnDefine.LineWidth + " " + colCont2.ColumnDefine.LineColor.ToColorString();
                    if (line1 != line2)
                        colDefItem.AddItem(new ResultItem(ITEM_COLUMNDEF_LINE, String.Format("[{0}] 단 구분선", i), line1, line2, ScoreHtml.SCORE_COLUMN_DEF));
                }
            }
            // The single-child Absorb rule used for the page border also applies to the whole
            // column node.
            if (!colDefItem.IsLeaf)
            {
                if (colDefItem.Count == 1)
                    colDefItem.Absorb();
                _root.AddItem(colDefItem);
            }
        }
        /// <summary>
        /// Runs the body word comparison and stores the returned word indexes on the submission
        /// through SetInvalidWords, which keeps the result for re-scoring as the remarks on Check
        /// describe.
        /// </summary>
        internal static void CheckBodyWords(ResultItem _root, HLDocument _source, HLDocument _dest)
        {
            UInt32 usedMemory = 0;
            int[] invalid = CheckWords(_root, _source, _dest, out usedMemory);
            _dest.SetInvalidWords(invalid);
        }

        /// <summary>
        /// ScoreHtml.ITEM_BODY_ERROR(오자), ScoreHtml.ITEM_BODY_ADD(첨자), ScoreHtml.ITEM_BODY_SUB(탈자), ScoreHtml.ITEM_BODY_ADDSPACE(띄어쓰기 첨자), ScoreHtml.ITEM_BODY_SUBSPACE(띄어쓰기 탈자)
        /// 윤문 알고리즘(단어 치환, 첨자, 탈자 증가에 대한 판정)을 수행한 후 사용한 메모리의 양을 구합니다.
        /// </summary>
        /// <param  name="_source">모범 답안에 대한 HLDocument 인스턴스입니다.</param>
        /// <param  name="_dest">비교 대상에 대한 HLDocument 인스턴스입니다.</param>
        /// <param  name="_usedMemory">사용한 메모리의 양을 나타냅니다. (byte)</param>
        /// <returns>0부터 시작하는 오자 단어 인덱스 리스트입니다.</returns>
        /// <exception cref="FormatException">올바르지 않은 원본, 비교 대상 인자일 시 예외 발생</exception>
        internal static int[] CheckWords(ResultItem _root, HLDocument _source, HLDocument _dest, out UInt32 _usedMemory)
        {
            string[] spaces = { " ", "\t", "\r\n", "\n" };     //space, tab, breakword, breakcol
            string[] srcWords = _source.GetText().Split(false, spaces),
                destWords = _dest.GetText().Split(false, spaces);

            // Diff receives the submission words first and the answer words second. Patternize
            // then takes them in the reverse order (answer, then submission) together with the
            // edit script, and yields the BasePattern entries handled below.
            Difference.EditScript[] script = Difference.Diff(destWords, srcWords, out _usedMemory);
            List<int> invalidList = new List<int>();

            ResultItem body = new ResultItem("기본 입력", 0);
            // The submission's word list is kept on the body node as Data; each child below keeps
            // its own pattern as Data.
            body.Data = destWords;
            foreach (BasePattern pattern in Patternizer.Patternize(srcWords, destWords, script))
            {
                string itemName = string.Empty, shortdesc = string.Empty,
                    value1 = string.Empty, value2 = string.Empty;
                int score = 0;

                switch (pattern.Type)
                {
                    // Mistyped words are counted by splitting AddValue; when the count exceeds
                    // one, the spaces in RemoveValue are subtracted. For example, if AddValue
                    // splits into 3 pieces and RemoveValue holds 1 space, wordCount is 2 and the
                    // score is 2 × SCORE_ERROR_WORD = -6.
                    case PatternType.Error:    //오자. 원본 문제지 명백한 오자를 찾아냅니다.
                        {
                            int wordCount = pattern.AddValue.Split(false, spaces).Length;
                            if (wordCount > 1)
                                wordCount -= pattern.RemoveValue.Count(_char => _char == ' ');
                            itemName = ITEM_BODY_ERROR;
                            shortdesc = "오자";
                            value2 = wordCount + "개의 단어가 잘못 입력됐습니다.";
                            score = wordCount * SCORE_ERROR_WORD;
                            break;
                        }
                    // Missing words (탈자) are measured on AddValue, both for the split count and
                    // for the spaces subtracted. A single piece counts as one word and skips the
                    // subtraction.
                    case PatternType.Sub:    //탈자. 단어가 추가되었습니다.
                        {
                            int wordCount = pattern.AddValue.Split(false, spaces).Length;
                            if (wordCount > 1)
                                wordCount -= pattern.AddValue.Count(_char => _char == ' ');
                            itemName = ITEM_BODY_SUB;
                            shortdesc = "탈자";
                            value2 = wordCount + "개의 단어가 누락됐습니다.";
                            score = wordCount * SCORE_REMOVED_WORD;
                            break;
                        }
                    // Extra words (첨자) follow the same rule as missing words, but are measured on
                    // RemoveValue and priced with SCORE_ADDED_WORD.
                    case PatternType.Add:    //첨자. 단어가 사라졌습니다.
                        {
                            int wordCount = pattern.RemoveValue.Split(false, spaces).Length;
                            if (wordCount > 1)
                                wordCount -= pattern.RemoveValue.Count(_char => _char == ' ');
                            itemName = ITEM_BODY_ADD;
                            shortdesc = "첨자";
                            value2 = wordCount + "개의 단어가 추가로 입력됐습니다.";
                            score = wordCount * SCORE_ADDED_WORD;
                            break;
                        }
                    // The spacing cases count only space characters: AddValue for a missing space,
                    // RemoveValue for an extra one. Tabs and line breaks do not add to the count,
                    // and a value with no space yields a score of 0.
                    case PatternType.SubSpace:    //띄어쓰기 탈자. 
                        {
                            int wordCount = pattern.AddValue.Count(_char => _char == ' ');
                            itemName = ITEM_BODY_SUBSPACE;
                            shortdesc = "띄어쓰기 탈자";
                            value2 = wordCount + "개의 띄어쓰기가 누락됐습니다.";
                            score = wordCount * SCORE_REMOVED_WORD;
                            break;
                        }
                    case PatternType.AddSpace:    //띄어쓰기 첨자. 
                        {
                            int wordCount = pattern.RemoveValue.Count(_char => _char == ' ');
                            itemName = ITEM_BODY_ADDSPACE;
                            shortdesc = "띄어쓰기 첨자";
                            value2 = wordCount + "개의 띄어쓰기가 추가로 입력됐습니다.";
                            score = wordCount * SCORE_ADDED_WORD;
                            break;
                        }
                    // The mid-sentence cases split with the true flag and subtract one. A value
                    // that splits into 3 pieces therefore counts 2 words, giving 2 ×
                    // SCORE_REMOVED_WORD = -6.
                    case PatternType.InnerSub:  //문장 중간의 탈자. 단어가 추가되었습니다.
                        {
                            int wordCount = pattern.AddValue.Split(true, spaces).Length - 1;
                            itemName = ITEM_BODY_SUB;
                            shortdesc = "탈자";
                            value2 = "문장의 중간에 " + wordCount + "개의 단어가 누락됐습니다.";
                            score = wordCount * SCORE_REMOVED_WORD;
                            break;
                        }
                    case PatternType.InnerAdd:    //문장 중간의 첨자. 단어가 사라졌습니다.
                        {
                            int wordCount = pattern.RemoveValue.Split(true, spaces).Length - 1;
                            itemName = ITEM_BODY_ADD;
                            shortdesc = "첨자";
                            value2 = "문장의 중간에 " + wordCount + "개의 단어가 추가로 입력됐습니다.";
                            score = wordCount * SCORE_ADDED_WORD;
                            break;
                        }
                    default:
                        break;
                }
                // Every pattern adds a child, including one that reached the default branch, which
                // keeps empty names and score 0. AddValue and RemoveValue pass through
                // ChangeStringToSymbol so whitespace differences are visible in the report.
                ResultItem item = body.AddItem(new ResultItem(itemName, shortdesc, ChangeStringToSymbol(pattern.AddValue), ChangeStringToSymbol(pattern.RemoveValue), score));
                item.Data = pattern;
                // Each DivisionList entry is one letter followed by a decimal word index: 'I'
                // points into the answer and 'D' into the submission. For "D17", the paragraph
                // holding word 17 of the submission has its MergedParagraphCount raised by one. An
                // index that finds no paragraph is skipped, and the switch ignores any other
                // letter.
                if (pattern.HasDivision)    // pattern에서 문단이 합쳐졌을 경우 문제지에서도 합쳐진 문단으로 인식하기 위해 wordIndex로 문단을 얻어내 MergedCount를 증가시킴.
                {
                    foreach (string str in pattern.DivisionList)
                    {
                        char type = str.First();
                        // Convert.ToInt32 throws FormatException on a non-numeric tail and
                        // OverflowException on a value beyond Int32. An entry of a single
                        // character leaves an empty substring, which also throws FormatException.
                        // Check wraps all of these under the 기본 입력 step.
                        int wordIndex = Convert.ToInt32(str.Substring(1, str.Length - 1));

                        switch (type)
                        {
                            case 'I':
                                HLParagraph para1 = _source.FindParagraphByWordIndex(wordIndex);
                                if (para1 != null)
                                    para1.MergedParagraphCount += 1;
                                break;
                            case 'D':
                                HLParagraph para2 = _dest.FindParagraphByWordIndex(wordIndex);
                                if (para2 != null)
                                    para2.MergedParagraphCount += 1;
                                break;
                        }
                    }
                }
                // Invalid indexes from all patterns are concatenated in pattern order, and
                // duplicates are not removed.
                if (pattern.HasInvalid)
                    invalidList.AddRange(pattern.InvalidList);
            }

            if (!body.IsLeaf)
                _root.AddItem(body);

            // The returned array is empty when no pattern carries invalid indexes.
            return invalidList.ToArray();
        }

        /// <summary>
        /// Makes whitespace visible in report strings: CRLF becomes ↵, a lone LF becomes ↓, a tab
        /// becomes → and a space becomes ▽. For example, "a b\r\n" turns into "a▽b↵".
        /// </summary>
        internal static string ChangeStringToSymbol(string _string)
        {
            // CRLF must be replaced before LF. In the other order, the LF inside each CRLF would
            // become ↓ and leave a bare CR behind.
            _string = _string.Replace("\r\n", "↵");
            _string = _string.Replace("\n", "↓");
            _string = _string.Replace("\t", "→");
            _string = _string.Replace(" ", "▽");
            return _string;
        }

        /// <summary>
        /// Passes the body paragraph, character and style comparison to ScoreHtmlParagraphs with no
        /// parent name, every paragraph flag and the HEADER character flag. It passes true where
        /// CheckParagraphInContainer passes false for text inside controls.
        /// </summary>
        internal static void CheckParagraph(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            ScoreHtmlParagraphs.Check(null, _root, _src.Paragraphs, _dest.Paragraphs, true,
                ScoreHtmlParagraphs.ParaFlag.ALL, ScoreHtmlParagraphs.CharFlag.HEADER);
        }

        /// <summary>
        /// Grades the first textbox that is not a drop cap, and records nothing when the answer has
        /// none. When the submission has none, the expected title, position, size, alignment, line
        /// and background are listed, each with its own penalty. Otherwise position, size,
        /// protection, margins, rotation, alignment, line and fill are compared into one node, and
        /// the title text inside the box is compared separately into a 제목 node.
        /// </summary>
        internal static void CheckTextbox(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            ResultItem textboxItem = new ResultItem(ITEM_TEXTBOX, 0);
            HLCtrlShapeComponent src = FindTextbox(_src);
            if (src == null) return;

            HLCtrlShapeComponent dest = FindTextbox(_dest);
            if (dest == null)
            {
                string[] titleWords = src.Textbox.GetText().Split(true, new string[] { " ", "\t", "\r\n", "\n" });
                textboxItem.ItemName = ITEM_TEXTBOX_MAKE;
                textboxItem.Description = "글상자를 작성하지 않았습니다.";
                // The title penalty scales with the title's word count: a title that splits into 4
                // words costs 4 × SCORE_REMOVED_WORD = -12.
                textboxItem.AddItem(new ResultItem("제목", src.Textbox.GetText(), string.Empty, titleWords.Length * SCORE_REMOVED_WORD));
                textboxItem.AddItem(new ResultItem("위치", (src.IsLikeCharacter ? "일반 글자처럼 취급" : src.PositionText), string.Empty, SCORE_TEXTBOX_POS_AND_SIZE));
                textboxItem.AddItem(new ResultItem("크기", PointTomm(src.Width, 2) + " x " + PointTomm(src.Height, 2), string.Empty, SCORE_TEXTBOX_POS_AND_SIZE));
                textboxItem.AddItem(new ResultItem("세로 정렬", src.Textbox.VerticalAlign, string.Empty, SCORE_TEXTBOX));
                textboxItem.AddItem(new ResultItem("선", ScoreHtmlObject.GetLineText(src), string.Empty, SCORE_TEXTBOX));
                textboxItem.AddItem(new ResultItem("배경", src.FillInfo, string.Empty, SCORE_TEXTBOX));
                _root.AddItem(textboxItem);
                return;
            }

            // The position and size results are tested for null. The margin and rotation results
            // are used through IsLeaf directly, so a null from those helpers would throw.
            ResultItem position = ScoreHtmlObject.CheckObjectPosition(ITEM_TEXTBOX, src, dest, SCORE_TEXTBOX_POS_AND_SIZE);
            if (position != null)
                textboxItem.AddItem(position);
            ResultItem size = ScoreHtmlObject.CheckObjectSize(ITEM_TEXTBOX, src, dest, SCORE_CHART);
            if (size != null)
                textboxItem.AddItem(size);
            // IsProtectedAtParagraph is reported under the size item name with the label 크기 고정.
            if (src.IsProtectedAtParagraph != dest.IsProtectedAtParagraph)
            {
                textboxItem.AddItem(new ResultItem(ITEM_TEXTBOX_SIZE, "크기 고정", src.IsProtectedAtParagraph ? "예" : "아니오", dest.IsProtectedAtParagraph ? "예" : "아니오", SCORE_TEXTBOX_POS_AND_SIZE));
            }
            ResultItem margin = ScoreHtmlObject.CheckObjectMargin("글상자 여백", src, dest, SCORE_TEXTBOX_POS_AND_SIZE);
            if (!margin.IsLeaf)
                textboxItem.AddItem(margin);
            ResultItem rotation = ScoreHtmlObject.CheckObjectRotation("회전각", src, dest, SCORE_TEXTBOX_POS_AND_SIZE);
            if (!rotation.IsLeaf)
                textboxItem.AddItem(rotation);

            if (src.Textbox.VerticalAlign != dest.Textbox.VerticalAlign)
                textboxItem.AddItem(new ResultItem(ITEM_TEXTBOX_ALIGN, "세로 정렬", src.Textbox.VerticalAlign, dest.Textbox.VerticalAlign, SCORE_TEXTBOX));
            string line1 = ScoreHtmlObject.GetLineText(src), line2 = ScoreHtmlObject.GetLineText(dest);
            if (line1 != line2)
                textboxItem.AddItem(new ResultItem(ITEM_TEXTBOX_LINE, "선", line1, line2, SCORE_TEXTBOX));

            // When the fill types differ, only the two type names are reported, read from
            // HLConstant.FILL_TYPE by the enum's integer value. The fill contents are compared
            // only when the types match.
            if (src.FillType != dest.FillType)
            {
                string type1 = HLConstant.FILL_TYPE[(int)src.FillType], type2 = HLConstant.FILL_TYPE[(int)dest.FillType];
                textboxItem.AddItem(new ResultItem(ITEM_TEXTBOX_BACKGROUND, "채우기 종류", type1, type2, SCORE_TEXTBOX));
            }
            else
            {
                ResultItem background = new ResultItem(ITEM_TEXTBOX_BACKGROUND, "배경", SCORE_TEXTBOX);
                // Each fill kind is compared only when the answer uses it, so a fill that only the
                // submission uses is not reported on this path.
                if (src.IsColorFillUsed && src.ColorFill != dest.ColorFill)
                    background.AddItem(new ResultItem("색상 채우기", src.ColorFill.ToString(), dest.ColorFill.ToString(), 0));
                if (src.IsGradientFillUsed && src.GradientFill != dest.GradientFill)
                    background.AddItem(new ResultItem("그라데이션 채우기", src.GradientFill.ToString(), dest.GradientFill.ToString(), 0));
                if (src.IsImageFillUsed && src.ImageFill != dest.ImageFill)
                    background.AddItem(new ResultItem("이미지 채우기", src.ImageFill.ToString(), dest.ImageFill.ToString(), 0));
                if (!background.IsLeaf)
                    textboxItem.AddItem(background);
            }
            if (!textboxItem.IsLeaf)
            {
                if (textboxItem.Count == 1)
                    textboxItem.Absorb();
                _root.AddItem(textboxItem);
            }

            //WordCheck
            ResultItem titleItem = new ResultItem("제목", 0);
            // The title words are compared after the textbox node has been attached. They go into
            // a separate 제목 node that is added to the root on its own, and the invalid word
            // indexes are stored on the submission's textbox.
            int[] invalid = CheckWordsInContainer(ITEM_TEXTBOX, titleItem, "제목", src.Textbox, dest.Textbox);
            dest.Textbox.SetInvalidWords(invalid);

            //Paragraph Check.
            CheckParagraphInContainer(ITEM_TEXTBOX, titleItem, src.Textbox, dest.Textbox,
                ScoreHtmlParagraphs.ParaFlag.ALL, ScoreHtmlParagraphs.CharFlag.HEADER);

            // The single-child Absorb rule also applies to the title node.
            if (!titleItem.IsLeaf)
            {
                if (titleItem.Count == 1)
                    titleItem.Absorb();
                _root.AddItem(titleItem);
            }
        }

        /// <summary>
        /// Returns the first "$rec" control that is a shape component with a textbox and is not a
        /// drop cap, or null. Controls of other types in the list are skipped instead of causing a
        /// failure. Because drop caps are excluded here, this search and FindDropCap can never
        /// return the same object.
        /// </summary>
        internal static HLCtrlShapeComponent FindTextbox(HLDocument _doc)
        {
            List<HLControl> list = _doc.FindControl("$rec");
            if (list.Count == 0)
                return null;

            for (int i = 0; i < list.Count; ++i)
            {
                HLCtrlShapeComponent ssComp = list[i] as HLCtrlShapeComponent;
                if (ssComp == null)
                    continue;
                if (ssComp.HasTextbox && !ssComp.IsDropCap)
                    return ssComp;
            }
            return null;
        }

        /// <summary>
        /// Grades the first drop cap, and records nothing when the answer has none. When the
        /// submission has none, the expected shape, font, colour, line, fill and gap are listed at
        /// SCORE_DROPCAP each. Otherwise each differing property adds one child at SCORE_DROPCAP.
        /// </summary>
        internal static void CheckDropCap(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            ResultItem dropCapItem = new ResultItem(ITEM_PARAHEAD, 0);
            HLCtrlShapeComponent src = FindDropCap(_src);
            if (src == null) return;

            HLCtrlShapeComponent dest = FindDropCap(_dest);
            if (dest == null)
            {
                dropCapItem.ItemName = ITEM_PARAHEAD_MAKE;
                dropCapItem.Description = "문단 첫글자 장식을 작성하지 않았습니다.";
                // Font and colour come from the first character shape of the first paragraph in
                // the box. A box without paragraphs or character shapes throws here, and the error
                // is reported under 문단 첫글자 장식.
                CharShape charShape1 = src.Textbox.Paragraphs[0].CharShapes[0].Shape;
                dropCapItem.AddItem(new ResultItem("모양", src.DropCapStyle, string.Empty, SCORE_DROPCAP));
                dropCapItem.AddItem(new ResultItem("글꼴", charShape1[0].Face, string.Empty, SCORE_DROPCAP));
                dropCapItem.AddItem(new ResultItem("글자색", charShape1.ForegroundColor.ToColorString(), string.Empty, SCORE_DROPCAP));
                dropCapItem.AddItem(new ResultItem("선", ScoreHtmlObject.GetLineText(src), string.Empty, SCORE_DROPCAP));
                dropCapItem.AddItem(new ResultItem("면 색", src.ColorFill.BackgroundColor.ToColorString(), string.Empty, SCORE_DROPCAP));
                dropCapItem.AddItem(new ResultItem("본문과의 간격", PointTomm(src.RightMargin, 1), string.Empty, SCORE_DROPCAP));
                _root.AddItem(dropCapItem);
                return;
            }

            if (src.DropCapStyle != dest.DropCapStyle)
                dropCapItem.AddItem(new ResultItem(ITEM_PARAHEAD_SHAPE, "모양", src.DropCapStyle, dest.DropCapStyle, SCORE_DROPCAP));
            HLListHeader container1 = src.Textbox, container2 = dest.Textbox;
            // src와 dest의 Textbox에 문단 구조는 소스 입력 방법에 따라 다를 수 있음 
            CharShape charShape2 = container1.Paragraphs[0].CharShapes[0].Shape, charShape3 = container2.Paragraphs[0].CharShapes[0].Shape;
            if (charShape2[0].Face != charShape3[0].Face)
                dropCapItem.AddItem(new ResultItem(ITEM_PARAHEAD_FACE, "글꼴", charShape2[0].Face, charShape3[0].Face, SCORE_DROPCAP));
            if (charShape2.ForegroundColor != charShape3.ForegroundColor)
                dropCapItem.AddItem(new ResultItem(ITEM_PARAHEAD_COLOR, "글자색", charShape2.ForegroundColor.ToColorString(), charShape3.ForegroundColor.ToColorString(), SCORE_DROPCAP));

            string line1 = ScoreHtmlObject.GetLineText(src), line2 = ScoreHtmlObject.GetLineText(dest);
            if (line1 != line2)
                dropCapItem.AddItem(new ResultItem(ITEM_PARAHEAD_LINE, "선", line1, line2, SCORE_DROPCAP));
            // The whole ColorFill values are compared, but only their BackgroundColor is shown.
            if (src.ColorFill != dest.ColorFill)
                dropCapItem.AddItem(new ResultItem(ITEM_PARAHEAD_FILL, "면 색", src.ColorFill.BackgroundColor.ToColorString(), dest.ColorFill.BackgroundColor.ToColorString(), SCORE_DROPCAP));
            // The gap to the body text is the shape's RightMargin, rounded to one decimal place.
            string val1 = PointTomm(src.RightMargin, 1), val2 = PointTomm(dest.RightMargin, 1);
            if (val1 != val2)
                dropCapItem.AddItem(new ResultItem(ITEM_PARAHEAD_SPACE, "본문과의 간격", val1, val2, SCORE_DROPCAP));
            if (!dropCapItem.IsLeaf)
                _root.AddItem(dropCapItem);
        }

        /// <summary>
        /// Returns the first "$rec" shape component flagged as a drop cap, or null; FindTextbox
        /// applies the opposite filter.
        /// </summary>
        internal static HLCtrlShapeComponent FindDropCap(HLDocument _doc)
        {
            List<HLControl> list = _doc.FindControl("$rec");
            if (list.Count == 0)
                return null;

            for (int i = 0; i < list.Count; ++i)
            {
                HLCtrlShapeComponent ssComp = list[i] as HLCtrlShapeComponent;
                if (ssComp == null)
                    continue;
                if (ssComp.IsDropCap)
                    return ssComp;
            }
            return null;
        }

        /// <summary>
        /// Grades the first "$pic" picture, and records nothing when the answer has none. When the
        /// submission has none, the expected storage, image ID, position, size and margins are
        /// listed. Otherwise storage kind, image data, position, size, margin and rotation are
        /// compared.
        /// </summary>
        internal static void CheckPicture(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            ResultItem pictureItem = new ResultItem(ITEM_PICTURE, 0);
            HLCtrlShapeComponent src = FindShapeComponent(_src, "$pic");            //그림 개체는 shapecomponent.
            if (src == null) return;

            HLCtrlShapeComponent dest = FindShapeComponent(_dest, "$pic");
            if (dest == null)
            {
                pictureItem.ItemName = ITEM_PICTURE_MAKE;
                pictureItem.Description = "그림을 작성하지 않았습니다.";
                // The `as` cast to HLCtrlComponentPicture gives null for any other object type, so
                // reading ImageInfo then throws.
                BinaryData bindata = (src.Object as HLCtrlComponentPicture).ImageInfo;
                pictureItem.AddItem(new ResultItem("문서에 포함 여부", bindata.Type == "Link" ? "링크" : "포함", string.Empty, SCORE_PICTURE));
                pictureItem.AddItem(new ResultItem(ITEM_PICTURE, bindata.ID.ToString(), string.Empty, SCORE_PICTURE));
                pictureItem.AddItem(new ResultItem("위치", (src.IsLikeCharacter ? "일반 글자처럼 취급" : src.PositionText), string.Empty, SCORE_PICTURE));
                pictureItem.AddItem(new ResultItem("크기", PointTomm(src.Width, 2) + " x " + PointTomm(src.Height, 2), string.Empty, SCORE_PICTURE));
                pictureItem.AddItem(new ResultItem("여백", string.Format("왼쪽: {0} 오른쪽: {1} 위쪽: {2} 아래쪽: {3}", PointTomm(src.LeftMargin, 2), PointTomm(src.RightMargin, 2), PointTomm(src.TopMargin, 2), PointTomm(src.BottomMargin, 2)), string.Empty, SCORE_PICTURE));
                _root.AddItem(pictureItem);
                return;
            }

            BinaryData bindata1 = (src.Object as HLCtrlComponentPicture).ImageInfo, bindata2 = (dest.Object as HLCtrlComponentPicture).ImageInfo;
            // The storage kind is reported only when the types differ and one side is "Link". Two
            // different non-link types are treated as the same and both shown as 포함.
            if (bindata1.Type != bindata2.Type && (bindata1.Type == "Link" || bindata2.Type == "Link"))
                pictureItem.AddItem(new ResultItem(ITEM_PICTURE_TYPE, "문서에 포함 여부", bindata1.Type == "Link" ? "링크" : "포함", bindata2.Type == "Link" ? "링크" : "포함", SCORE_PICTURE));

            // Images are compared by byte length only, so same-length data passes whatever its
            // contents. When either binary is null, the image comparison is skipped.
            byte[] data1 = _src.GetBinary(bindata1.ID), data2 = _dest.GetBinary(bindata2.ID);
            if (data1 != null && data2 != null)
            {
                bool isSameLength = data1.Length == data2.Length;
                if (!isSameLength)
                {
                    ResultItem _item = new ResultItem(ITEM_PICTURE_IMAGE, ITEM_PICTURE, "", "", SCORE_PICTURE);
                    _item.Description = "그림이 정답과 다릅니다.";
                    pictureItem.AddItem(_item);
                }
            }

            ResultItem position = ScoreHtmlObject.CheckObjectPosition(ITEM_PICTURE, src, dest, SCORE_PICTURE);
            if (position != null)
                pictureItem.AddItem(position);
            ResultItem size = ScoreHtmlObject.CheckObjectSize(ITEM_PICTURE, src, dest, SCORE_PICTURE);
            if (size != null)
                pictureItem.AddItem(size);
            ResultItem margin = ScoreHtmlObject.CheckObjectMargin(ITEM_PICTURE, src, dest, SCORE_PICTURE);
            if (!margin.IsLeaf)
                pictureItem.AddItem(margin);
            ResultItem rotation = ScoreHtmlObject.CheckObjectRotation(ITEM_PICTURE, src, dest, SCORE_PICTURE);
            if (!rotation.IsLeaf)
                pictureItem.AddItem(rotation);
            if (!pictureItem.IsLeaf)
            {
                if (pictureItem.Count == 1)
                    pictureItem.Absorb();
                _root.AddItem(pictureItem);
            }
        }

        /// <summary>
        /// Grades the first "$ole" object as the chart. When the submission has none, the expected
        /// position is described relative to the answer's first table, if the answer has a table.
        /// Otherwise position, size, margin and rotation are compared in the same way as for
        /// pictures.
        /// </summary>
        internal static void CheckOLE(ResultItem _root, HLDocument _src, HLDocument _dest) 
        {
            ResultItem oleItem = new ResultItem(ITEM_CHART, 0);

            HLCtrlShapeComponent src = FindShapeComponent(_src, "$ole");            //차트 개체는 shapecomponent.
            if (src == null) return;

            List<HLControl> tables = _src.FindControl("tbl ");
            string position = src.IsLikeCharacter ? "일반 글자처럼 취급" : src.PositionText;
            if (tables.Count > 0)
            {
                // Position is given by the paragraph distance between the chart and the first
                // table. A chart in paragraph 5 and a table in paragraph 3 give sub = 2 and "표의 2개
                // 아래 단락", while sub = -1 reads "표의 위 단락".
                int sub = src.Paragraph.Index - tables[0].Paragraph.Index;
                switch (sub)
                {
                    case 0:
                        position = "표와 같은 단락";
                        break;
                    case 1:
                        position = "표의 아래 단락";
                        break;
                    case -1:
                        position = "표의 위 단락";
                        break;
                    default:
                        position = string.Format("표의 {0}개 {1} 단락", Math.Abs(sub), sub > 0 ? "아래" : "위");
                        break;
                }
            }

            // The relative position computed above is used only in this missing-chart branch; when
            // the submission has a chart, the helper comparisons below are used instead.
            HLCtrlShapeComponent dest = FindShapeComponent(_dest, "$ole");
            if (dest == null)
            {
                oleItem.ItemName = ITEM_CHART_MAKE;
                oleItem.Description = "차트를 작성하지 않았습니다.";
                HLCtrlComponentOLE oleInfo = src.Object as HLCtrlComponentOLE;
                oleItem.AddItem(new ResultItem("위치", position, string.Empty, SCORE_CHART));
                oleItem.AddItem(new ResultItem("크기", PointTomm(src.Width, 2) + " x " + PointTomm(src.Height, 2), string.Empty, SCORE_CHART));
                oleItem.AddItem(new ResultItem("선", ScoreHtmlObject.GetLineText(oleInfo), string.Empty, SCORE_CHART));
                oleItem.AddItem(new ResultItem("여백", string.Format("왼쪽: {0} 오른쪽: {1} 위쪽: {2} 아래쪽: {3}", PointTomm(src.LeftMargin, 2), PointTomm(src.RightMargin, 2), PointTomm(src.TopMargin, 2), PointTomm(src.BottomMargin, 2)), string.Empty, SCORE_CHART));
                _root.AddItem(oleItem);
                return;
            }

            ResultItem position2 = ScoreHtmlObject.CheckObjectPosition(ITEM_CHART, src, dest, SCORE_CHART);
            if (position2 != null)
                oleItem.AddItem(position2);
            ResultItem size = ScoreHtmlObject.CheckObjectSize(ITEM_CHART, src, dest, SCORE_CHART);
            if (size != null)
                oleItem.AddItem(size);
            ResultItem margin = ScoreHtmlObject.CheckObjectMargin(ITEM_CHART, src, dest, SCORE_CHART);
            if (!margin.IsLeaf)
                oleItem.AddItem(margin);
            ResultItem rotation = ScoreHtmlObject.CheckObjectRotation(ITEM_CHART, src, dest, SCORE_CHART);
            if (!rotation.IsLeaf)
                oleItem.AddItem(rotation);
            if (!oleItem.IsLeaf)
            {
                if (oleItem.Count == 1)
                    oleItem.Absorb();
                _root.AddItem(oleItem);
            }
        }

        /// <summary>
        /// 첫 번째로 일치하는 개체 컨트롤을 반환하거나 HLDoc 내부에서 찾지 못했다면 null 참조를 반환합니다.  
        /// </summary>
        internal static HLCtrlShapeComponent FindShapeComponent(HLDocument _doc, string _type)
        {
            // Only the first control of the type is considered. If that control is not an
            // HLCtrlShapeComponent, the `as` cast also returns null, so callers see null both when
            // nothing is found and when the first match has another type.
            List<HLControl> list = _doc.FindControl(_type);
            if (list.Count == 0)        // 채점에서 무시할 수 있으니까 exception으로 처리하는 대신 null을 반환.
                return null;

            return list[0] as HLCtrlShapeComponent;
        }
        /// <summary>
        /// Returns all matches already typed as HLCtrlShapeComponent, unlike FindShapeComponent,
        /// which stops at the first.
        /// </summary>
        internal static List<HLCtrlShapeComponent> FindShapeComponents(HLDocument _doc, string _type)
        {
            return _doc.FindControl<HLCtrlShapeComponent>(_type);
        }

        /// <summary>
        /// Compares the first table of each side through ScoreHtmlTables, and records nothing when
        /// the answer has no table.
        /// </summary>
        internal static void CheckTable(ResultItem _root, HLDocument _src, HLDocument _dest) 
        {
            ResultItem tableItem = new ResultItem(ITEM_TABLE, 0);

            List<HLControl> list1 = _src.FindControl("tbl "), list2 = _dest.FindControl("tbl ");
            if (list1.Count == 0)   // 채점에서 무시함.
                return;
            if (list2.Count == 0)
            {
                // With no table in the submission, CheckTableWords receives null for the submitted
                // table and fills tableItem from the answer's table; the node is then renamed and
                // attached.
                HLCtrlTable table = list1[0] as HLCtrlTable;

                //Score
                ScoreHtmlTables.CheckTableWords(tableItem, table, null);
                int sum = -19 + -9 * (table.ColumnCount - 1) + -14 + -12;
                if (table.HasCaption)
                {
                    int wordCount = table.Caption.GetText().Split(true, new string[] { " ", "\t", "\r\n", "\n" }).Length;
                    sum += -3 + wordCount * SCORE_REMOVED_WORD;
                }
                tableItem.ItemName = ITEM_TABLE_MAKE;
                tableItem.Description = "표를 작성하지 않았습니다.";
                _root.AddItem(tableItem);
                return;
            }

            HLCtrlTable src = list1[0] as HLCtrlTable;          //표는 dest의 위치가 잘못되어도 src와 내용물이 같다면 가능.
            HLCtrlTable dest = list2[0] as HLCtrlTable;

            // ScoreHtmlTables.Check fills tableItem, and the single-child Absorb rule then applies
            // as in the other categories.
            ScoreHtmlTables.Check(tableItem, "표", src, dest);
            if (!tableItem.IsLeaf)
            {
                if (tableItem.Count == 1)
                    tableItem.Absorb();
                _root.AddItem(tableItem);
            }
        }

        /// <summary>
        /// 구역의 마지막에 있는 머리말을 채점합니다. 
        /// </summary>
        internal static void CheckHeader(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            // Uses the last header control of each document. If the submission has none, the
            // expected text, character shape and alignment are listed with score 0, and the node
            // then gets a flat -3. Otherwise the words and paragraphs of the two containers are
            // compared under the same node.
            ResultItem headerItem = new ResultItem(ITEM_HEADER, 0);

            List<HLControl> list1 = _src.FindControl("head"), list2 = _dest.FindControl("head");
            if (list1.Count == 0)   // 채점에서 무시함.
                return;
            if (list2.Count == 0)
            {
                HLCtrlHeaderFooter header = list1.Last() as HLCtrlHeaderFooter;

                //Score
                string[] titleWords = header.Container.GetText().Split(true, new string[] { " ", "\t", "\r\n", "\n" });
                headerItem.ItemName = ITEM_HEADER_MAKE;
                headerItem.Description = "머리말을 작성하지 않았습니다.";
                headerItem.AddItem(new ResultItem("입력", header.Container.GetText(), string.Empty, 0));
                headerItem.AddItem(new ResultItem("글자 모양", ScoreHtmlParagraphs.GetCharInfo(header.Container, ScoreHtmlParagraphs.CharFlag.HEADER), string.Empty, 0));
                headerItem.AddItem(new ResultItem("정렬", ScoreHtmlParagraphs.GetParaInfo(header.Container, ScoreHtmlParagraphs.ParaFlag.Align), string.Empty, 0));
                // Absorb runs here whatever the child count, unlike the Count == 1 rule elsewhere,
                // and the flat -3 is set after it.
                headerItem.Absorb();
                headerItem.Score = -3;

                _root.AddItem(headerItem);
                return;
            }

            HLCtrlHeaderFooter src = list1.Last() as HLCtrlHeaderFooter;
            HLCtrlHeaderFooter dest = list2.Last() as HLCtrlHeaderFooter;

            //WordCheck
            int[] invalid = CheckWordsInContainer(ITEM_HEADER, headerItem, ITEM_HEADER, src.Container, dest.Container);
            // Invalid word indexes from the header text are stored on the submission's header
            // container.
            dest.Container.SetInvalidWords(invalid);

            //Paragraph Check.
            CheckParagraphInContainer(ITEM_HEADER, headerItem, src.Container, dest.Container,
                ScoreHtmlParagraphs.ParaFlag.Align, ScoreHtmlParagraphs.CharFlag.HEADER);

            // However many header findings there are, the node ends with the same flat -3, because
            // Score is assigned after Absorb.
            if (!headerItem.IsLeaf)
            {
                headerItem.Absorb();
                headerItem.Score = -3;
                _root.AddItem(headerItem);
            }
        }

        /// <summary>
        /// 구역의 마지막에 있는 꼬리말을 채점합니다. 
        /// </summary>
        internal static void CheckFooter(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            ResultItem footerItem = new ResultItem(ITEM_FOOTER, 0);

            // Follows the same procedure as CheckHeader for the last footer control of each
            // document, including the flat -3 on the node.
            List<HLControl> list1 = _src.FindControl("foot"), list2 = _dest.FindControl("foot");
            if (list1.Count == 0)   // 채점에서 무시함.
                return;
            if (list2.Count == 0)
            {
                HLCtrlHeaderFooter footer = list1.Last() as HLCtrlHeaderFooter;

                //Score
                string[] titleWords = footer.Container.GetText().Split(true, new string[] { " ", "\t", "\r\n", "\n" });
                footerItem.ItemName = ITEM_FOOTER_MAKE;
                footerItem.Description = "꼬리말을 작성하지 않았습니다.";
                footerItem.AddItem(new ResultItem("입력", footer.Container.GetText(), string.Empty, 0));
                footerItem.AddItem(new ResultItem("글자 모양", ScoreHtmlParagraphs.GetCharInfo(footer.Container, ScoreHtmlParagraphs.CharFlag.HEADER), string.Empty, 0));
                footerItem.AddItem(new ResultItem("정렬", ScoreHtmlParagraphs.GetParaInfo(footer.Container, ScoreHtmlParagraphs.ParaFlag.Align), string.Empty, 0));
                footerItem.Absorb();
                footerItem.Score = -3;

                _root.AddItem(footerItem);
                return;
            }

            HLCtrlHeaderFooter src = list1.Last() as HLCtrlHeaderFooter;
            HLCtrlHeaderFooter dest = list2.Last() as HLCtrlHeaderFooter;

            //WordCheck
            int[] invalid = CheckWordsInContainer(ITEM_FOOTER, footerItem, ITEM_FOOTER, src.Container, dest.Container);
            dest.Container.SetInvalidWords(invalid);

            //Paragraph Check.
            CheckParagraphInContainer(ITEM_FOOTER, footerItem, src.Container, dest.Container,
                ScoreHtmlParagraphs.ParaFlag.Align, ScoreHtmlParagraphs.CharFlag.HEADER);

            if (!footerItem.IsLeaf)
            {
                footerItem.Absorb();
                footerItem.Score = -3;
                _root.AddItem(footerItem);
            }
        }

        /// <summary>
        /// Pairs footnotes by their position in the control lists. If the submission has none, each
        /// expected note is listed, directly when there is one note and under a sub-node per note
        /// otherwise. Otherwise answer note i is compared with submitted note i for numbering,
        /// position, words and paragraphs, and answer notes beyond the submission's count are
        /// listed as not written. Extra notes in the submission are not examined. All children
        /// carry 0, and the node gets SCORE_FOOTNOTE.
        /// </summary>
        internal static void CheckFootnote(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            ResultItem noteItem = new ResultItem(ITEM_FOOTNOTE, 0);

            List<HLControl> list1 = _src.FindControl("fn  "), list2 = _dest.FindControl("fn  ");
            if (list1.Count == 0)   // 채점에서 무시함.
                return;
            if (list2.Count == 0)
            {
                noteItem.ItemName = ITEM_FOOTNOTE_MAKE;
                noteItem.Description = "각주를 작성하지 않았습니다.";
                if (list1.Count == 1)
                {
                    HLCtrlNote note = list1[0] as HLCtrlNote;
                    int titlecount = note.Container.WordCount;
                    noteItem.AddItem(new ResultItem("입력", note.Container.GetText(), string.Empty, 0));
                    noteItem.AddItem(new ResultItem("번호", note.NoteNumbering, string.Empty, 0));
                    noteItem.AddItem(new ResultItem("위치", note.Position, string.Empty, 0));
                    noteItem.AddItem(new ResultItem("글자 모양", ScoreHtmlParagraphs.GetCharInfo(note.Container, ScoreHtmlParagraphs.CharFlag.FOOTNOTE), string.Empty, 0));
                }
                else
                {
                    foreach (HLCtrlNote note in list1)
                    {
                        ResultItem noteSubItem = new ResultItem("각주 " + note.NoteNumbering, 0);
                        int titlecount = note.Container.WordCount;
                        noteSubItem.AddItem(new ResultItem("입력", note.Container.GetText(), string.Empty, 0));
                        noteSubItem.AddItem(new ResultItem("번호", note.NoteNumbering, string.Empty, 0));
                        noteSubItem.AddItem(new ResultItem("위치", note.Position, string.Empty, 0));
                        noteSubItem.AddItem(new ResultItem("글자 모양", ScoreHtmlParagraphs.GetCharInfo(note.Container, ScoreHtmlParagraphs.CharFlag.FOOTNOTE), string.Empty, 0));
                        noteItem.AddItem(noteSubItem);
                    }
                }
                noteItem.Absorb();
                noteItem.Score = SCORE_FOOTNOTE;
                _root.AddItem(noteItem);
                return;
            }

            for (int i = 0; i < list1.Count; ++i)
            {
                // This branch is reached once the answer has more notes than the submission. With
                // 3 answer notes and 1 submitted note, i = 1, sub = 2 and j covers indexes 1 and
                // 2, so the second and third notes are listed; the loop then stops.
                if (i >= list2.Count)
                {
                    int sub = list1.Count - list2.Count;
                    ResultItem notInputItem = new ResultItem(ITEM_FOOTNOTE_MAKE, "작성되지 않은 각주", 0);
                    for (int j = i; j < i + sub; ++j)
                    {
                        HLCtrlNote note = list1[j] as HLCtrlNote;
                        notInputItem.AddItem(new ResultItem("각주 " + note.NoteNumbering, note.Container.GetText(), string.Empty, 0));
                    }
                    if (!notInputItem.IsLeaf)
                        noteItem.AddItem(notInputItem);
                    break;
                }

                // The `as` casts give null for controls that are not HLCtrlNote, and the property
                // reads that follow then throw.
                HLCtrlNote note1 = list1[i] as HLCtrlNote, note2 = list2[i] as HLCtrlNote;

                //Score
                ResultItem item = new ResultItem("각주 " + note1.NoteNumbering, 0);
                if (note1.NoteNumbering != note2.NoteNumbering)
                    item.AddItem(new ResultItem(ITEM_FOOTNOTE_NUMBER, "번호", note1.NoteNumbering, note2.NoteNumbering, 0));
                if (note1.Position != note2.Position)
                {
                    item.AddItem(new ResultItem(ITEM_FOOTNOTE_POSITION, "위치", note1.Position, note2.Position, 0));
                }
                // Each submitted note's container receives its own invalid word indexes.
                int[] invalid = CheckWordsInContainer(ITEM_FOOTNOTE, item, ITEM_FOOTNOTE, note1.Container, note2.Container);
                note2.Container.SetInvalidWords(invalid);

                //Paragraph Check.
                CheckParagraphInContainer(ITEM_FOOTNOTE, item, note1.Container, note2.Container,
                    ScoreHtmlParagraphs.ParaFlag.None, ScoreHtmlParagraphs.CharFlag.FOOTNOTE);

                if (!item.IsLeaf)
                {
                    if (item.Count == 1)
                        item.Absorb();
                    noteItem.AddItem(item);
                }
            }

            // Absorb runs on the whole footnote node regardless of how many notes differ, and the
            // flat SCORE_FOOTNOTE is set after it.
            if (!noteItem.IsLeaf)
            {
                noteItem.Absorb();
                noteItem.Score = SCORE_FOOTNOTE;
                _root.AddItem(noteItem);
            }
        }

        /// <summary>
        /// Uses the same pairing scheme as CheckFootnote, for endnotes. Unwritten endnotes are
        /// priced by word count (WordCount × SCORE_REMOVED_WORD, so a 5-word note costs -15).
        /// Numbering and position differences carry SCORE_FOOTNOTE, and the node gets a flat -3.
        /// </summary>
        internal static void CheckEndnote(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            ResultItem noteItem = new ResultItem(ITEM_ENDNOTE, 0);

            List<HLControl> list1 = _src.FindControl("en  "), list2 = _dest.FindControl("en  ");
            if (list1.Count == 0)   // 채점에서 무시함.
                return;
            if (list2.Count == 0)
            {
                noteItem.ItemName = ITEM_ENDNOTE_MAKE;
                noteItem.Description = "미주를 작성하지 않았습니다.";
                if (list1.Count == 1)
                {
                    HLCtrlNote note = list1[0] as HLCtrlNote;
                    int titlecount = note.Container.WordCount;
                    noteItem.AddItem(new ResultItem("입력", note.Container.GetText(), string.Empty, 0));
                    noteItem.AddItem(new ResultItem("번호", note.NoteNumbering, string.Empty, 0));
                    noteItem.AddItem(new ResultItem("위치", note.Position, string.Empty, 0));
                    noteItem.AddItem(new ResultItem("글자 모양", ScoreHtmlParagraphs.GetCharInfo(note.Container, ScoreHtmlParagraphs.CharFlag.FOOTNOTE), string.Empty, 0));
                }
                else
                {
                    foreach (HLCtrlNote note in list1)
                    {
                        ResultItem noteSubItem = new ResultItem("미주 " + note.NoteNumbering, 0);
                        int titlecount = note.Container.WordCount;
                        noteSubItem.AddItem(new ResultItem("입력", note.Container.GetText(), string.Empty, 0));
                        noteSubItem.AddItem(new ResultItem("번호", note.NoteNumbering, string.Empty, 0));
                        noteSubItem.AddItem(new ResultItem("위치", note.Position, string.Empty, 0));
                        noteSubItem.AddItem(new ResultItem("글자 모양", ScoreHtmlParagraphs.GetCharInfo(note.Container, ScoreHtmlParagraphs.CharFlag.FOOTNOTE), string.Empty, 0));
                        noteItem.AddItem(noteSubItem);
                    }
                }
                noteItem.Absorb();
                noteItem.Score = -3;
                _root.AddItem(noteItem);
                return;
            }

            for (int i = 0; i < list1.Count; ++i)
            {
                if (i >= list2.Count)
                {
                    int sub = list1.Count - list2.Count;
                    ResultItem notInputItem = new ResultItem(ITEM_ENDNOTE_MAKE, "작성되지 않은 미주", 0);
                    for (int j = i; j < i + sub; ++j)
                    {
                        HLCtrlNote note = list1[j] as HLCtrlNote;
                        notInputItem.AddItem(new ResultItem("미주 " + note.NoteNumbering, note.Container.GetText(),
                            string.Empty, note.Container.WordCount * SCORE_REMOVED_WORD));
                    }
                    if (!notInputItem.IsLeaf)
                        noteItem.AddItem(notInputItem);
                    break;
                }

                HLCtrlNote note1 = list1[i] as HLCtrlNote, note2 = list2[i] as HLCtrlNote;

                //Score
                ResultItem item = new ResultItem("미주 " + note1.NoteNumbering, 0);
                if (note1.NoteNumbering != note2.NoteNumbering)
                    item.AddItem(new ResultItem(ITEM_ENDNOTE_NUMBER, "번호", note1.NoteNumbering, note2.NoteNumbering, SCORE_FOOTNOTE));
                if (note1.Position != note2.Position)
                {
                    item.AddItem(new ResultItem(ITEM_ENDNOTE_POSITION, "위치", note1.Position, note2.Position, SCORE_FOOTNOTE));
                }
                int[] invalid = CheckWordsInContainer(ITEM_ENDNOTE, item, ITEM_ENDNOTE, note1.Container, note2.Container);
                note2.Container.SetInvalidWords(invalid);

                //Paragraph Check.
                CheckParagraphInContainer(ITEM_ENDNOTE, item, note1.Container, note2.Container,
                    ScoreHtmlParagraphs.ParaFlag.None, ScoreHtmlParagraphs.CharFlag.FOOTNOTE);

                if (!item.IsLeaf)
                {
                    if (item.Count == 1)
                        item.Absorb();
                    noteItem.AddItem(item);
                }
            }

            if (!noteItem.IsLeaf)
            {
                noteItem.Absorb();
                noteItem.Score = -3;
                _root.AddItem(noteItem);
            }
        }

        /// <summary>
        /// Compares the first page-number control of each side. Position and number-shape codes are
        /// compared and reported by their display names, along with the always-hyphen flag. A
        /// missing control lists the expected settings with a flat -3 on the node; differences give
        /// SCORE_PGNP on the node.
        /// </summary>
        internal static void CheckPageNumber(ResultItem _root, HLDocument _src, HLDocument _dest) 
        {
            ResultItem pgnpItem = new ResultItem(ITEM_PAGENUM, 0);

            List<HLControl> list1 = _src.FindControl("pgnp"), list2 = _dest.FindControl("pgnp");
            if (list1.Count == 0)   // 채점에서 무시함.
                return;
            if (list2.Count == 0)
            {
                HLCtrlPageNumberPosition src = list1[0] as HLCtrlPageNumberPosition;
                pgnpItem.ItemName = ITEM_PAGENUM_MAKE;
                pgnpItem.Description = "쪽 번호를 작성하지 않았습니다.";
                pgnpItem.AddItem(new ResultItem("위치", src.PositionName, string.Empty, 0));
                pgnpItem.AddItem(new ResultItem("모양", src.NumberShapeName, string.Empty, 0));
                pgnpItem.AddItem(new ResultItem("줄표 넣기", src.IsAlwaysHyphen ? "줄표 있음" : "없음", string.Empty, 0));
                pgnpItem.Absorb();
                pgnpItem.Score = -3;

                _root.AddItem(pgnpItem);
                return;
            }

            HLCtrlPageNumberPosition src2 = list1[0] as HLCtrlPageNumberPosition;
            HLCtrlPageNumberPosition dest = list2[0] as HLCtrlPageNumberPosition;
            if (src2.Position != dest.Position)
                pgnpItem.AddItem(new ResultItem(ITEM_PAGENUM_POS, "위치", src2.PositionName, dest.PositionName, 0));
            if (src2.NumberShape != dest.NumberShape)
                pgnpItem.AddItem(new ResultItem(ITEM_PAGENUM_SHAPE, "모양", src2.NumberShapeName, dest.NumberShapeName, 0));
            if (src2.IsAlwaysHyphen != dest.IsAlwaysHyphen)
                pgnpItem.AddItem(new ResultItem(ITEM_PAGENUM_HYPEN, "줄표 넣기", src2.IsAlwaysHyphen ? "줄표 있음" : "없음", dest.IsAlwaysHyphen ? "줄표 있음" : "없음", 0));
            if (!pgnpItem.IsLeaf)
            {
                pgnpItem.Absorb();
                pgnpItem.Score = SCORE_PGNP;
                _root.AddItem(pgnpItem);
            }
        }

        /// <summary>
        /// Grades the first new-number control only when the answer's NumberType is 0; any other
        /// type in the answer skips the category. When the submission's type differs, only the type
        /// is reported and the number is not compared.
        /// </summary>
        internal static void CheckNewNumber(ResultItem _root, HLDocument _src, HLDocument _dest) 
        {
            ResultItem newNumItem = new ResultItem("시작 번호 지정", 0);

            List<HLControl> list1 = _src.FindControl("nwno"), list2 = _dest.FindControl("nwno");
            if (list1.Count == 0)   // 채점에서 무시함.
                return;
            HLCtrlNewNumber src = list1[0] as HLCtrlNewNumber;
            if (src.NumberType != 0)      //12.22 - 쪽 번호 제어만이 채점 대상입니다. 
                return;

            if (list2.Count == 0)
            {
                newNumItem.ItemName = ITEM_NWNO_MAKE;
                newNumItem.Description = "시작 번호를 지정하지 않았습니다.";
                newNumItem.AddItem(new ResultItem("쪽 번호", src.Number.ToString(), string.Empty, SCORE_NWNO));
                _root.AddItem(newNumItem);
                return;
            }

            HLCtrlNewNumber dest = list2[0] as HLCtrlNewNumber;
            if (src.NumberType != dest.NumberType)
                newNumItem.AddItem(new ResultItem(ITEM_NWNO_TYPE, "번호 종류", src.NumberString, dest.NumberString, SCORE_NWNO));
            else if (src.Number != dest.Number)
                newNumItem.AddItem(new ResultItem(ITEM_NWNO_NUMBER, "쪽 번호", src.Number.ToString(), dest.Number.ToString(), SCORE_NWNO));
            if (!newNumItem.IsLeaf)
                _root.AddItem(newNumItem);
        }

        /// <summary>
        /// Compares the first bookmark of each side by name and by the text that follows it. The
        /// node carries SCORE_ANCHOR from construction, and its children carry 0. A missing
        /// bookmark lists the expected name and location.
        /// </summary>
        internal static void CheckAnchor(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            ResultItem bokmItem = new ResultItem(ITEM_BOKM, ScoreHtml.SCORE_ANCHOR);

            List<HLControl> list1 = _src.FindControl("bokm"), list2 = _dest.FindControl("bokm");
            if (list1.Count == 0)   // 채점에서 무시함.
                return;
            if (list2.Count == 0)
            {
                HLCtrlAnchor src = list1[0] as HLCtrlAnchor;
                bokmItem.ItemName = ITEM_BOKM_MAKE;
                bokmItem.Description = "책갈피를 작성하지 않았습니다.";
                bokmItem.AddItem(new ResultItem("이름", src.Name, string.Empty, 0));
                // The location is described by the text that follows the bookmark, shown as
                // "'text' 앞".
                bokmItem.AddItem(new ResultItem("위치", "'" + src.PostfixText + "' 앞", string.Empty, 0));
                _root.AddItem(bokmItem);
                return;
            }

            HLCtrlAnchor src2 = list1[0] as HLCtrlAnchor, dest = list2[0] as HLCtrlAnchor;
            if (src2.Name != dest.Name)
                bokmItem.AddItem(new ResultItem(ITEM_BOKM_NAME, "이름", src2.Name, dest.Name, 0));
            if (src2.PostfixText != dest.PostfixText)
                bokmItem.AddItem(new ResultItem(ITEM_BOKM_POS, "위치", "'" + src2.PostfixText + "' 앞", "'" + dest.PostfixText + "' 앞", 0));
            if (!bokmItem.IsLeaf)
                _root.AddItem(bokmItem);
        }

        /// <summary>
        /// Looks for a submitted hyperlink whose Text equals that of the answer's first hyperlink.
        /// If the submission has no hyperlinks, the node gets SCORE_HYPERLINK with the expected
        /// text and address. With a match, a differing address and any extra links are reported.
        /// Without one, the answer's text is set against the first submitted text.
        /// </summary>
        internal static void CheckHyperlink(ResultItem _root, HLDocument _src, HLDocument _dest) 
        {
            ResultItem hlinkItem = new ResultItem("하이퍼링크", 0);

            List<HLControl> list1 = _src.FindControl("%hlk"), list2 = _dest.FindControl("%hlk");
            if (list1.Count == 0)   // 채점에서 무시함.    
                return;
            if (list2.Count == 0)
            {
                HLCtrlHyperlink src = list1[0] as HLCtrlHyperlink;
                hlinkItem.Description = "하이퍼링크를 작성하지 않았습니다.";
                hlinkItem.Score = SCORE_HYPERLINK;
                hlinkItem.AddItem(new ResultItem("글자", src.Text, string.Empty, 0));
                hlinkItem.AddItem(new ResultItem("주소", src.Address, string.Empty, 0));
                _root.AddItem(hlinkItem);
                return;
            }

            {
                HLCtrlHyperlink src = list1[0] as HLCtrlHyperlink, dest;
                bool exist = false;
                // The scan stops at the first submitted link with the same text, and only that
                // link's address is compared.
                for (int i = 0; i < list2.Count; ++i)
                {
                    dest = list2[i] as HLCtrlHyperlink;
                    if (src.Text == dest.Text)
                    {
                        if (src.Address != dest.Address)
                        {
                            hlinkItem.AddItem(new ResultItem("주소", src.Address, dest.Address, ScoreHtml.SCORE_HYPERLINK));
                        }
                        exist = true;
                        break;
                    }
                }

                // With a match, every other submitted link counts as surplus: 3 submitted links
                // give "2개의 남는 하이퍼링크" at SCORE_ELPASED_HYPERLINK.
                if (exist && list2.Count - 1 > 0)
                {
                    hlinkItem.AddItem(new ResultItem("하이퍼링크 제거", string.Empty, (list2.Count - 1) + "개의 남는 하이퍼링크", ScoreHtml.SCORE_ELPASED_HYPERLINK));
                }
                else if (!exist)
                {
                    // The submitted side shows the first link's text plus how many others exist;
                    // with 3 links it reads "text 외 2개".
                    dest = list2[0] as HLCtrlHyperlink;
                    hlinkItem.Description = "정답과 일치하는 하이퍼링크가 없습니다.";
                    hlinkItem.AddItem(new ResultItem("주소", src.Text, dest.Text + (list2.Count > 1 ? " 외 " + (list2.Count - 1) + "개" : string.Empty), SCORE_HYPERLINK));
                }

                if (!hlinkItem.IsLeaf)
                    _root.AddItem(hlinkItem);
            }
        }

        /// <summary>
        /// Compares the first click-here field of each side on guide text, position and content.
        /// The node carries SCORE_CLICKSET from construction, and each difference carries 0. A
        /// missing field lists the expected guide text and position.
        /// </summary>
        internal static void CheckClickset(ResultItem _root, HLDocument _src, HLDocument _dest)
        {
            ResultItem clkItem = new ResultItem(ITEM_CLK, ScoreHtml.SCORE_CLICKSET);

            List<HLControl> list1 = _src.FindControl("%clk"), list2 = _dest.FindControl("%clk");
            if (list1.Count == 0)   // 채점에서 무시함.
                return;
            if (list2.Count == 0)
            {
                HLCtrlClick src = list1[0] as HLCtrlClick;
                clkItem.ItemName = ITEM_CLK_MAKE;
                clkItem.Description = "누름틀을 작성하지 않았습니다.";
                clkItem.AddItem(new ResultItem("안내문", src.Format, string.Empty, 0));
                clkItem.AddItem(new ResultItem("위치", src.Position, string.Empty, 0));
                _root.AddItem(clkItem);
                return;
            }

            HLCtrlClick src2 = list1[0] as HLCtrlClick, dest = list2[0] as HLCtrlClick;
            if (src2.Format != dest.Format)
                clkItem.AddItem(new ResultItem(ITEM_CLK_FORMAT, "안내문", src2.Format, dest.Format, 0));
            if (src2.Position != dest.Position)
                clkItem.AddItem(new ResultItem(ITEM_CLK_POS, "위치", src2.Position, dest.Position, 0));
            if (src2.Text != dest.Text)
                clkItem.AddItem(new ResultItem(ITEM_CLK_TEXT, "내용", src2.Text, dest.Text, 0));
            if (!clkItem.IsLeaf)
                _root.AddItem(clkItem);
        }
        #endregion Check

        #region HwpLib_Pair
        /*  Function sequences

            CheckPageDef
            CheckPageCount
            CheckPageBorderFill		
            CheckColumnDef			
            CheckBodyWords (OMISSION, REMOVE), CheckParagraph
            CheckTextbox -> Title & Anchors in Title are invalid -> OMISSION, REMOVE
            CheckDropCap 
            CheckTable
            CheckOLE
            CheckPicture
            CheckHeader
            CheckFooter
            CheckFootnote -- strings in each FN
            CheckEndnote  -- strings in each EN
            CheckPageNumber
            CheckNewNumber
            CheckAnchor
            CheckHyperlink
            CheckClickset
        */
        internal static int[] CheckWordsInContainer(string _parentname, ResultItem _result, string _pos, HLListHeader _src, HLListHeader _dest)
        {
            // Runs the same word comparison as CheckWords on the text of one container (textbox,
            // header, footer or note). A null submission container is treated as having no words.
            string[] spaces = { " ", "\t", "\r\n", "\n" };     //space, tab, breakword, breakcol
            string[] srcWords = _src.GetText().Split(false, spaces),
                destWords = _dest == null ? new string[0] : _dest.GetText().Split(false, spaces);

            uint usedMemory = 0;
            // The memory figure from Diff is received only because the call requires an out
            // argument.
            Difference.EditScript[] script = Difference.Diff(destWords, srcWords, out usedMemory);
            List<int> invalidList = new List<int>();

            // Findings go under an "입력" node that is added to _result only when IsLeaf is false.
            // The return value is the invalid word indexes, which the caller stores.
            ResultItem result = new ResultItem("입력", 0);
            foreach (BasePattern pattern in Patternizer.Patternize(srcWords, destWords, script))
            {
                string name = string.Empty, shortdesc = string.Empty,
                    value1 = string.Empty, value2 = string.Empty;
                int score = 0;

                switch (pattern.Type)
                {
                    case PatternType.Error:    //오자. 원본 문제지 명백한 오자를 찾아냅니다.
                        {
                            int wordCount = pattern.AddValue.Split(false, spaces).Length;
                            if (wordCount > 1)
                                wordCount -= pattern.RemoveValue.Count(_char => _char == ' ');
                            name = string.IsNullOrEmpty(_parentname) ? string.Empty : _parentname + "_오자";
                            shortdesc = "오자";
                            value2 = wordCount + "개의 단어가 잘못 입력됐습니다.";
                            score = wordCount * SCORE_ERROR_WORD;
                            break;
                        }
                    case PatternType.Sub:    //탈자. 단어가 추가되었습니다.
                        {
                            int wordCount = pattern.AddValue.Split(false, spaces).Length;
                            // Here the spaces are subtracted without the wordCount > 1 guard used
                            // in CheckWords. For example, a value that splits into 3 pieces and
                            // contains 2 spaces gives 3 - 2 = 1 word, scored -3.
                            wordCount -= pattern.AddValue.Count(_char => _char == ' ');
                            name = string.IsNullOrEmpty(_parentname) ? string.Empty : _parentname + "_탈자";
                            shortdesc = "탈자";
                            value2 = wordCount + "개의 단어가 누락됐습니다.";
                            score = wordCount * SCORE_REMOVED_WORD;
                            break;
                        }
                    case PatternType.Add:    //첨자. 단어가 추가되었습니다.
                        {
                            int wordCount = pattern.RemoveValue.Split(false, spaces).Length;
                            wordCount -= pattern.RemoveValue.Count(_char => _char == ' ');
                            name = string.IsNullOrEmpty(_parentname) ? string.Empty : _parentname + "_첨자";
                            shortdesc = "첨자";
                            value2 = wordCount + "개의 단어가 추가로 입력됐습니다.";
                            score = wordCount * SCORE_ADDED_WORD;
                            break;
                        }
                    case PatternType.SubSpace:    //띄어쓰기 탈자. 
                        {
                            int wordCount = pattern.AddValue.Count(_char => _char == ' ');
                            name = string.IsNullOrEmpty(_parentname) ? string.Empty : _parentname + "_띄어쓰기 탈자";
                            shortdesc = "띄어쓰기 탈자";
                            value2 = wordCount + "개의 띄어쓰기가 누락됐습니다.";
                            score = wordCount * SCORE_REMOVED_WORD;
                            break;
                        }
                    case PatternType.AddSpace:    //띄어쓰기 첨자. 
                        {
                            int wordCount = pattern.RemoveValue.Count(_char => _char == ' ');
                            name = string.IsNullOrEmpty(_parentname) ? string.Empty : _parentname + "_띄어쓰기 첨자";
                            shortdesc = "띄어쓰기 첨자";
                            value2 = wordCount + "개의 띄어쓰기가 추가로 입력됐습니다.";
                            score = wordCount * SCORE_ADDED_WORD;
                            break;
                        }
                    case PatternType.InnerSub:  //문장 중간의 탈자. 단어가 추가되었습니다.
                        {
                            int wordCount = pattern.AddValue.Split(true, spaces).Length - 1;
                            name = string.IsNullOrEmpty(_parentname) ? string.Empty : _parentname + "_탈자";
                            shortdesc = "탈자";
                            value2 = "문장의 중간에 " + wordCount + "개의 단어가 누락됐습니다.";
                            score = wordCount * SCORE_REMOVED_WORD;
                            break;
                        }
                    case PatternType.InnerAdd:    //문장 중간의 첨자. 단어가 추가되었습니다.
                        {
                            int wordCount = pattern.RemoveValue.Split(true, spaces).Length - 1;
                            name = string.IsNullOrEmpty(_parentname) ? string.Empty : _parentname + "_첨자";
                            shortdesc = "첨자";
                            value2 = "문장의 중간에 " + wordCount + "개의 단어가 추가로 입력됐습니다.";
                            score = wordCount * SCORE_ADDED_WORD;
                            break;
                        }
                    default:
                        break;
                }

                // Children are created with the short description as the first argument and no
                // ItemName, and each keeps its pattern as Data.
                ResultItem item = result.AddItem(new ResultItem(shortdesc, ChangeStringToSymbol(pattern.AddValue), ChangeStringToSymbol(pattern.RemoveValue), score));
                item.Data = pattern;
                // Division markers work as in CheckWords, but paragraphs are looked up in the two
                // containers instead of the whole documents.
                if (pattern.HasDivision)    // pattern에서 문단이 합쳐졌을 경우 문제지에서도 합쳐진 문단으로 인식하기 위해 wordIndex로 문단을 얻어내 MergedCount를 증가시킴.
                {
                    foreach (string str in pattern.DivisionList)
                    {
                        char type = str.First();
                        int wordIndex = Convert.ToInt32(str.Substring(1, str.Length - 1));

                        switch (type)
                        {
                            case 'I':
                                HLParagraph para1 = _src.FindParagraphByWordIndex(wordIndex);
                                if (para1 != null)
                                    para1.MergedParagraphCount += 1;
                                break;
                            case 'D':
                                HLParagraph para2 = _dest.FindParagraphByWordIndex(wordIndex);
                                if (para2 != null)
                                    para2.MergedParagraphCount += 1;
                                break;
                        }
                    }
                }
                if (pattern.HasInvalid)
                    invalidList.AddRange(pattern.InvalidList);
            }

            if (!result.IsLeaf)
                _result.AddItem(result);

            return invalidList.ToArray();
        }

        /// <summary>
        /// Runs the paragraph comparison for one container pair with the given flags, passing false
        /// where the body check passes true.
        /// </summary>
        internal static void CheckParagraphInContainer(string _parentname, ResultItem _result, HLListHeader _src, HLListHeader _dest,
            ScoreHtmlParagraphs.ParaFlag paraFlag, ScoreHtmlParagraphs.CharFlag charFlag)
        {
            ScoreHtmlParagraphs.Check(_parentname, _result, _src.Paragraphs, _dest.Paragraphs, false, paraFlag, charFlag);
        }
        #endregion HwpLib_Pair

        #region HwpLib_Pair
        /// <summary>
        /// mm 단위로 변환되는 문자열을 반환합니다.
        /// </summary>
        public static string PointTomm(double _value, int _round = 0) { return Math.Round(HLConstant.ChangeUnit(_value, HLConstant.UnitType.mm), _round) + " mm"; }
        /// <summary>
        /// pt 단위로 변환되는 문자열을 반환합니다.
        /// </summary>
        public static string PointTopt(int _value, int _round = 0) { return Math.Round(HLConstant.ChangeUnit(_value, HLConstant.UnitType.pt), _round) + " pt"; }


        #endregion HwpLib_Pair
    }
}
