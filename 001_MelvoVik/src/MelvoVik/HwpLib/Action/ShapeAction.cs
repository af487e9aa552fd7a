/*
 * Scores question 4 on page 2 by pairing each drawn shape in the answer document with one on the
 * student's page and comparing only the properties its role requires. Answer shapes get their
 * roles by elimination: the first picture and text art, then the largest shapes with or without a
 * text box, each tier removed before the next is picked. Student picture and text art are paired
 * by control index, and the rest by a similarity score, perfect matches first. Nine sections
 * totalling 110 points are each scored all-or-nothing, and any grouped object zeroes everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using MelvoVik.CM2;
using MelvoVik.HwpLib;

namespace MelvoVik.HwpLib.Action
{
    public class ShapeAction : IHWPAction
    {
        private static string[] Params =
        {
        };

        /// <summary>
        /// Each bit selects one property comparison in Check; a role's flag set decides which
        /// comparisons run for its shape.
        /// </summary>
        [Flags]
        private enum ShapeFlag
        {
            TYPE = (1 << 0),
            SIZE = (1 << 1),
            TEXT = (1 << 2),
            FONT = (1 << 3),
            ALIGN = (1 << 4),
            LINE = (1 << 5),
            FILL = (1 << 6),
            /// <summary>
            /// RANDOM_FILL does not compare with the answer; it requires some fill and a colour not
            /// already used by another RANDOM_FILL shape.
            /// </summary>
            RANDOM_FILL = (1 << 7),
            PICTURE = (1 << 8),
            TEXTART = (1 << 9),
        }

        /// <summary>
        /// Pairs one answer shape with the student shape matched to it; Target stays null when no
        /// match is found, which reports the shape as missing. Result is the section checklist that
        /// receives its entries.
        /// </summary>
        private class CheckItem
        {
            public string Name { get; set; }
            public ShapeComponent Source { get; set; }
            public ShapeComponent Target { get; set; }
            public ShapeFlag Flag { get; set; }
            public CheckList Result { get; set; }

            public CheckItem(string name, ShapeComponent source, ShapeFlag flag, CheckList result)
            {
                this.Name = name;
                this.Source = source;
                this.Target = null;
                this.Flag = flag;
                this.Result = result;
            }
        }

        /// <summary>
        /// Every shape of a role is checked against the same flag set. Background and
        /// number-decoration shapes skip text and fill comparison but need distinct colours, while
        /// picture and text art use their own checks instead of TYPE.
        /// </summary>
        ShapeFlag TITLE = ShapeFlag.TYPE | ShapeFlag.SIZE | ShapeFlag.TEXT | ShapeFlag.FONT | ShapeFlag.ALIGN | ShapeFlag.FILL;
        ShapeFlag BACKGROUND = ShapeFlag.TYPE | ShapeFlag.SIZE | ShapeFlag.RANDOM_FILL;
        ShapeFlag TEXTBOX = ShapeFlag.TYPE | ShapeFlag.TEXT | ShapeFlag.FONT | ShapeFlag.ALIGN | ShapeFlag.LINE | ShapeFlag.FILL;
        ShapeFlag NUMBERING = ShapeFlag.TYPE | ShapeFlag.SIZE | ShapeFlag.TEXT | ShapeFlag.FONT | ShapeFlag.ALIGN | ShapeFlag.FILL;
        ShapeFlag NUMBERSHAPE = ShapeFlag.TYPE | ShapeFlag.SIZE | ShapeFlag.RANDOM_FILL;
        ShapeFlag PICTURE = ShapeFlag.SIZE | ShapeFlag.PICTURE;
        ShapeFlag TEXTART = ShapeFlag.SIZE | ShapeFlag.TEXTART;

        public static string[] Parameters()
        {
            return Params;
        }

        public static Type TargetObject(ActionParam _param)
        {
            return default;
        }

        public bool Check(Document _source, Document _target, string _json_in_param, string _json_in_data, string _json_in_answer, out string _json_out_result)
        {
            _json_out_result = null;

            Page source_page = _source.GetPage(2);
            if (source_page == null)
                throw new CheckErrorException("정답 문서에 2 페이지가 없습니다.");

            Paragraph source_root = source_page.Find("4||4.");
            if (source_root == null)
                throw new CheckErrorException("정답 문서에 4번 문제 번호가 없습니다.");

            Page target_page = _target.GetPage(2);
            if (target_page == null)
                throw new CheckInvalidException("페이지 2", "있음", null, "사용자 문서에 2 페이지가 없습니다.");

            Paragraph target_root = target_page.Find("4||4.");
            if (target_root == null)
                throw new CheckInvalidException("문제 번호", source_root.Text, null, "4번 문제 번호가 없습니다.");


            var checkList = new CheckList("그리기 도구");
            {
                // Any "$con" control on the student page ends grading at 0 of 110, the sum of the
                // section maxima below, and returns false, the method's only false result.
                var conList = target_page.FindControl("$con").ToArray();
                if (conList.Length != 0)
                {
                    checkList.Score = 0;
                    checkList.MaxScore = 110;
                    checkList.Add("묶음 개체", "없음", "있음", "묶음 개체가 있어 0점 처리됩니다.", false);

                    _json_out_result = JsonConvert.SerializeObject(checkList);
                    return false;
                }
            }
            // Section maxima 15+5+5+10+20+15+20+5+15 add up to the 110 used for grouped objects.
            var TITLECHECKLIST = checkList.AddChild(new CheckList("제목", 15));
            var BACKGROUND1CHECKLIST = checkList.AddChild(new CheckList("배경 1", 5));
            var BACKGROUND2CHECKLIST = checkList.AddChild(new CheckList("배경 2", 5));
            var PICTURECHECKLIST = checkList.AddChild(new CheckList("그림", 10));
            var TEXTARTCHECKLIST = checkList.AddChild(new CheckList("글맵시", 20));
            var TEXTBOXCHECKLIST = checkList.AddChild(new CheckList("본문 글상자", 15));
            var NUMBERINGCHECKLIST = checkList.AddChild(new CheckList("번호 글상자", 20));
            var NUMBERSHAPECHECKLIST = checkList.AddChild(new CheckList("번호 꾸미기", 5));
            var HYPERLINKCHECKLIST = checkList.AddChild(new CheckList("하이퍼링크", 15));


            var origin_list = new List<CheckItem>();
            // A copy of the page's shape list, so removing classified shapes leaves
            // source_page.Shapes untouched; what remains after each step is the pool for the next
            // role.
            var source_shape_list = new List<ShapeComponent>(source_page.Shapes);


            // Picture and text art are taken by control index 1 and removed first, so the size
            // rankings below see only drawn shapes. If none exists, Remove(null) returns false and
            // the item's Source is null, which the grading loop skips.
            var source_picture = source_page.GetControl("$pic", 1) as PictureComponent;
            source_shape_list.Remove(source_picture);
            var source_pictureItem = new CheckItem("그림", source_picture, PICTURE, PICTURECHECKLIST);
            origin_list.Add(source_pictureItem);

            var source_textart = source_page.GetControl("$tat", 1) as TextArtComponent;
            source_shape_list.Remove(source_textart);
            var source_textartItem = new CheckItem("글맵시", source_textart, this.TEXTART, TEXTARTCHECKLIST);
            origin_list.Add(source_textartItem);

            //제목과 배경 찾기
            var source_title_list = this.FindShapeOrderBySize(source_shape_list, true);
            // Both rankings read the pool before the title is removed; the background list holds
            // only shapes without a text box, so the title cannot appear in it.
            var source_background = this.FindShapeOrderBySize(source_shape_list, false);

            //제목
            var source_title = source_title_list.First();
            source_shape_list.Remove(source_title);
            origin_list.Add(new CheckItem("제목", source_title, this.TITLE, TITLECHECKLIST));

            //배경
            var source_background1 = source_background[0];
            // The two largest shapes without a text box become the backgrounds, in descending area
            // order.
            source_shape_list.Remove(source_background1);
            origin_list.Add(new CheckItem("배경 1", source_background1, this.BACKGROUND, BACKGROUND1CHECKLIST));

            var source_background2 = source_background[1];
            source_shape_list.Remove(source_background2);
            origin_list.Add(new CheckItem("배경 2", source_background2, this.BACKGROUND, BACKGROUND2CHECKLIST));

            //본문
            var source_textbox_list = FindShapeOrderBySize(source_shape_list, true, 3);
            // After the title is gone, the three next-largest text-box shapes are body text boxes,
            // and after their removal the next three are number boxes. The removal between calls
            // is what makes each call pick a new tier.
            this.RemoveShapes(source_shape_list, source_textbox_list);
            foreach (var item in source_textbox_list)
                origin_list.Add(new CheckItem("본문 글상자:" + item.Text, item, this.TEXTBOX, TEXTBOXCHECKLIST));

            //번호
            var source_numbering_list = FindShapeOrderBySize(source_shape_list, true, 3);
            this.RemoveShapes(source_shape_list, source_numbering_list);
            foreach (var item in source_numbering_list)
                origin_list.Add(new CheckItem("번호 글상자:" + item.Text, item, this.NUMBERING, NUMBERINGCHECKLIST));

            // The three largest remaining shapes without a text box are the number decorations,
            // named 1 to 3 by area; the two backgrounds are already excluded.
            var source_numberShape_list = FindShapeOrderBySize(source_shape_list, false, 3);
            this.RemoveShapes(source_shape_list, source_numberShape_list);
            var index = 1;
            foreach (var item in source_numberShape_list)
                origin_list.Add(new CheckItem("번호 꾸미기 " + index++, item, this.NUMBERSHAPE, NUMBERSHAPECHECKLIST));

            // Student shapes form a separate pool; each matched shape is removed from it so no two
            // answer shapes claim the same one.
            var target_shape_list = new List<ShapeComponent>(target_page.Shapes);

            var target_picture = target_page.GetControl("$pic", 1) as PictureComponent;
            target_shape_list.Remove(target_picture);
            // A missing student picture or text art leaves Target null and is reported as not
            // drawn.
            source_pictureItem.Target = target_picture;

            var target_textart = target_page.GetControl("$tat", 1) as TextArtComponent;
            target_shape_list.Remove(target_textart);
            source_textartItem.Target = target_textart;

            // Picture and text art are already paired, so they are left out of similarity
            // matching.
            var new_origin_list = new List<CheckItem>(origin_list);
            new_origin_list.Remove(source_pictureItem);
            new_origin_list.Remove(source_textartItem);

            var joinList = new List<CheckItem>();
            // The first pass accepts only perfect matches and removes them from the pool before
            // weaker candidates are chosen; imperfect items wait in joinList.
            foreach (var item in new_origin_list)
            {
                if (item.Target != null)
                    continue;

                var perfect = false;
                var shape = FindShapeInList(item.Source, target_shape_list, out perfect);
                if (perfect)
                {
                    item.Target = shape;
                    target_shape_list.Remove(shape);
                }
                else
                {
                    joinList.Add(item);
                }
            }
            // The second pass gives each waiting item, in role order, the best remaining shape, or
            // the first one if none scores; Target stays null only when the pool is empty.
            foreach (var item in joinList)
            {
                var perfect = false;
                var shape = FindShapeInList(item.Source, target_shape_list, out perfect);
                if (shape != null)
                {
                    item.Target = shape;
                    target_shape_list.Remove(shape);
                }
            }

            // Maps a fill value to the name of the first RANDOM_FILL shape that used it. The order
            // of origin_list (picture, text art, title, backgrounds, body boxes, number boxes,
            // decorations) decides which shape is blamed for a repeat.
            Dictionary<string, string> backgroundColors = new Dictionary<string, string>();
            foreach (var item in origin_list)
            {
                if (item.Source == null)
                    continue;

                // Hyperlink checks run for every role and all land in the shared hyperlink
                // section, so one mistake on any shape zeroes its 15 points.
                if (item.Source.Hyperlink != null)
                {
                    if (item.Target == null)
                        HYPERLINKCHECKLIST.Add("도형 미작성", item.Name + " 개체에 있음", "없음", "하이퍼링크를 적용해야하는 개체를 만들지 않았습니다.", false);
                    else
                    {
                        if (item.Target.Hyperlink == null)
                            HYPERLINKCHECKLIST.Add("미작성", "있음", "없음", item.Name + " 개체에 하이퍼링크를 작성하지 않았습니다.", false);
                        else
                        {
                            var s_hyper = item.Source.Hyperlink;
                            var t_hyper = item.Target.Hyperlink;
                            if (s_hyper.Address != t_hyper.Address)
                                HYPERLINKCHECKLIST.Add("이동 대상", s_hyper.Address, t_hyper.Address, "정답과 다릅니다.", false);
                        }
                    }
                }
                else
                {
                    if (item.Target != null && item.Target.Hyperlink != null)
                        HYPERLINKCHECKLIST.Add("잘못된 하이퍼링크 작성", null, item.Name, "하이퍼링크를 적용하지 말아야하는 개체에 작성했습니다.", false);
                }


                // From here, entries go into the item's own section; a missing shape gives one
                // entry and skips all property checks.
                if (item.Target == null)
                    item.Result.Add(item.Name, "있음", "없음", item.Name + " 도형을 작성하지 않았습니다.", false);
                else
                {
                    if (item.Flag.HasFlag(ShapeFlag.TYPE))
                    {
                        if (item.Source.Type != item.Target.Type)
                            item.Result.Add(item.Name + " 도형 종류", item.Source.Type, item.Target.Type, "정답과 다릅니다.", false);
                    }
                    if (item.Flag.HasFlag(ShapeFlag.SIZE))
                    {
                        if (item.Source.Size != item.Target.Size)
                            item.Result.Add(item.Name + " 크기", item.Source.Size, item.Target.Size, "정답과 다릅니다.", false);
                    }
                    if (item.Flag.HasFlag(ShapeFlag.TEXT))
                    {
                        if (item.Source.Text != item.Target.Text)
                            item.Result.Add(item.Name + " 입력", item.Source.Text, item.Target.Text, "정답과 다릅니다.", false);
                    }
                    if (item.Flag.HasFlag(ShapeFlag.FONT))
                    {
                        if (item.Source.TextBox != null)
                        {
                            if (item.Target.TextBox == null)
                            {
                                item.Result.Add(item.Name + " 글꼴", item.Source.TextBox.Font.Faces[0].Name.Face, null, "글상자가 없습니다.", false);
                            }
                            else
                            {
                                // Only the first face of each text box font is passed to
                                // CommonAction.CheckCharFace, and an entry is recorded when it
                                // returns true.
                                if (CommonAction.CheckCharFace(item.Source.TextBox.Font.Faces[0].Name, item.Target.TextBox.Font.Faces[0].Name))
                                {
                                    item.Result.Add(item.Name + " 글꼴", item.Source.TextBox.Font.Faces[0].Name.Face,
                                        item.Target.TextBox.Font.Faces[0].Name.Face, "정답과 다릅니다.", false);
                                }
                            }
                        }
                    }
                    if (item.Flag.HasFlag(ShapeFlag.ALIGN))
                    {

                        // Horizontal paragraph alignment and vertical text box alignment are
                        // compared separately, so each can produce its own entry.
                        if (item.Source.Text != null)
                        {
                            if (item.Target.TextBox == null)
                                item.Result.Add(item.Name + " 정렬", item.Source.TextBox.ParagraphFormat.HorizontalAlign + ", " + item.Source.TextBox.VerticalAlign, null, "글상자가 없습니다.", false);
                            else
                            {
                                var source = item.Source.TextBox;
                                var target = item.Target.TextBox;
                                if (source.ParagraphFormat.HorizontalAlign != target.ParagraphFormat.HorizontalAlign)
                                    item.Result.Add(item.Name + " 수평 정렬", source.ParagraphFormat.HorizontalAlign, target.ParagraphFormat.HorizontalAlign, "정답과 다릅니다.", false);
                                if (source.VerticalAlign != target.VerticalAlign)
                                    item.Result.Add(item.Name + " 수직 정렬", source.VerticalAlign, target.VerticalAlign, "정답과 다릅니다.", false);
                            }
                        }
                    }
                    if (item.Flag.HasFlag(ShapeFlag.LINE))
                    {
                        if (item.Source.LineFormat.LineType != item.Target.LineFormat.LineType)
                            item.Result.Add(item.Name + " 선 종류", item.Source.LineFormat.LineType, item.Target.LineFormat.LineType, "정답과 다릅니다.", false);
                    }
                    if (item.Flag.HasFlag(ShapeFlag.FILL))
                    {
                        if (item.Source.FillFormat.FillInfo != item.Target.FillFormat.FillInfo)
                            item.Result.Add(item.Name + " 채우기", item.Source.FillFormat.FillInfo, item.Target.FillFormat.FillInfo, "정답과 다릅니다.", false);
                    }
                    if (item.Flag.HasFlag(ShapeFlag.RANDOM_FILL))
                    {
                        // The answer's fill is not consulted: a fill of "없음" fails, and otherwise
                        // the colour must be new. Example: if 배경 1 records a colour and 번호 꾸미기 2
                        // later uses the same one, the entry goes to 번호 꾸미기 2 and names 배경 1.
                        if (item.Target.FillFormat.FillInfo == "없음")
                            item.Result.Add(item.Name + " 임의의 색", null, item.Target.FillFormat.FillInfo, "색을 지정하지 않았습니다.", false);
                        else
                        {
                            var c = item.Target.FillFormat.FillInfo;
                            if (backgroundColors.ContainsKey(c))
                                item.Result.Add(item.Name + " 임의의 색", null, c, backgroundColors[c] + " 도형에서 같은 색을 사용하고 있습니다.", false);
                            else
                                backgroundColors.Add(c, item.Name);
                        }
                    }
                    if (item.Flag.HasFlag(ShapeFlag.PICTURE))
                    {
                        var source = item.Source as PictureComponent;
                        var target = item.Target as PictureComponent;
                        // Picture entries compare the image extension and whether the image is
                        // embedded, not its content; size was already compared under SIZE.
                        if (source.Image.Extension != target.Image.Extension)
                            PICTURECHECKLIST.Add("그림", source.Image.Extension, target.Image.Extension, "정답과 다릅니다.", false);
                        if (source.Image.IsEmbeding != target.Image.IsEmbeding)
                            PICTURECHECKLIST.Add("문서에 포함", source.Image.IsEmbeding ? "예" : "아니오", target.Image.IsEmbeding ? "예" : "아니오", "정답과 다릅니다.", false);
                    }
                    if (item.Flag.HasFlag(ShapeFlag.TEXTART))
                    {
                        var source = item.Source as TextArtComponent;
                        var target = item.Target as TextArtComponent;
                        // Text art is compared on its text, font, colour and shape value, all in
                        // the text art section.
                        if (source.Text != target.Text)
                            TEXTARTCHECKLIST.Add("텍스트", source.Text, target.Text, "정답과 다릅니다.", false);
                        if (source.Font != target.Font)
                            TEXTARTCHECKLIST.Add("글꼴", source.Font, target.Font, "정답과 다릅니다.", false);
                        if (source.Color != target.Color)
                            TEXTARTCHECKLIST.Add("색", source.Color, target.Color, "정답과 다릅니다.", false);
                        if (source.Shape != target.Shape)
                            TEXTARTCHECKLIST.Add("글맵시 모양", source.Shape, target.Shape, "정답과 다릅니다.", false);
                    }
                }
            }


            //왜 여기서 점수 처리를할까 - 함수의 체크 로직과 떨어뜨림. 내부에 점수가 있어도 되지만 문제 확장성을 둬서 배점 처리를 이상할 수 있으니 외부에서..
            //오브젝트의 HasData 별로 배점 다를 수 있음 - 그리기는 오차범위로 0점.
            TITLECHECKLIST.Score = TITLECHECKLIST.HasData ? 0 : TITLECHECKLIST.MaxScore;
            // An empty section earns its full MaxScore, so a paper with no recorded differences
            // totals 110.
            BACKGROUND1CHECKLIST.Score = BACKGROUND1CHECKLIST.HasData ? 0 : BACKGROUND1CHECKLIST.MaxScore;
            BACKGROUND2CHECKLIST.Score = BACKGROUND2CHECKLIST.HasData ? 0 : BACKGROUND2CHECKLIST.MaxScore;
            TEXTBOXCHECKLIST.Score = TEXTBOXCHECKLIST.HasData ? 0 : TEXTBOXCHECKLIST.MaxScore;
            NUMBERINGCHECKLIST.Score = NUMBERINGCHECKLIST.HasData ? 0 : NUMBERINGCHECKLIST.MaxScore;
            NUMBERSHAPECHECKLIST.Score = NUMBERSHAPECHECKLIST.HasData ? 0 : NUMBERSHAPECHECKLIST.MaxScore;
            HYPERLINKCHECKLIST.Score = HYPERLINKCHECKLIST.HasData ? 0 : HYPERLINKCHECKLIST.MaxScore;
            PICTURECHECKLIST.Score = PICTURECHECKLIST.HasData ? 0 : PICTURECHECKLIST.MaxScore;
            TEXTARTCHECKLIST.Score = TEXTARTCHECKLIST.HasData ? 0 : TEXTARTCHECKLIST.MaxScore;

            _json_out_result = JsonConvert.SerializeObject(checkList);
            return true;
        }


        #region Check Functions

        /// <summary>
        /// Removes each given shape from _list in place; shapes not present are passed over.
        /// </summary>
        private void RemoveShapes(List<ShapeComponent> _list, IEnumerable<ShapeComponent> _shapes)
        {
            foreach (var item in _shapes)
                _list.Remove(item);
        }

        /// <summary>
        /// Returns the shapes whose HasTextBox equals hasTextbox, sorted by Width*Height
        /// descending; e.g. 100x50 (5000) comes before 60x60 (3600). List.Sort is unstable, so
        /// equal areas may come in any order. With count, exactly the first count shapes are
        /// returned, and GetRange throws ArgumentException if fewer match. The input list is not
        /// modified.
        /// </summary>
        public List<ShapeComponent> FindShapeOrderBySize(List<ShapeComponent> shapes, bool hasTextbox, int? count = null)
        {
            var list = shapes.FindAll(shape => shape.HasTextBox == hasTextbox);
            list.Sort((a, b) =>
            {
                var aV = a.Width * a.Height;
                var bV = b.Width * b.Height;

                if (aV > bV)
                    return -1;
                else if (aV < bV)
                    return 1;
                else
                    return 0;
            });

            if (count != null)
                return list.GetRange(0, count.Value);
            else
                return list;
        }

        /// <summary>
        /// Scores each candidate: 10 for equal Type and 100 for equal Size. When the source has
        /// text, ceil(100 × SimilarRatio) is added if that ratio is at least 0.5. The first
        /// candidate reaching the maximum, 110 without text or 210 with text, is returned at once
        /// as perfect. Example: same type and size with ratio 0.8 gives 10+100+80=190, kept as the
        /// best so far.
        /// </summary>
        public ShapeComponent FindShapeInList(ShapeComponent source, List<ShapeComponent> list, out bool perfect)
        {
            ShapeComponent maxShape = null;
            var max = 0;
            foreach (var shape in list)
            {
                var value = 0;
                if (source.Type == shape.Type)
                    value += 10;
                if (source.Size == shape.Size)
                    value += 100;
                if (source.Text != null)
                {
                    var ratio = source.Text.SimilarRatio(shape.Text);
                    if (ratio >= 0.5)
                        value += (int)Math.Ceiling(100.0 * ratio);
                }

                //그리기만 110점 나머지는 210점
                if ((source.Text == null && value == 110) || source.Text != null && value == 210)
                {
                    perfect = true;
                    return shape;
                }
                // The test is strictly greater, so among equal scores the earliest candidate wins.
                if (value > max)
                {
                    maxShape = shape;
                    max = value;
                }
            }

            perfect = false;
            // Otherwise the highest scorer is returned even if only its type matched. When every
            // candidate scores 0, the first shape in the list is returned, and null comes back
            // only for an empty list.
            if (max > 0)
                return maxShape;
            else if (list.Count > 0 && maxShape == null)
                return list.First();
            else
                return null;
        }
        #endregion
    }
}
