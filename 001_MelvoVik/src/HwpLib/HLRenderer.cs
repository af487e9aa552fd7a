/*
 * Lays out and paints one line of paragraph text with WPF, and supplies brushes, colours,
 * typefaces and style tables for box-like shapes. Render stores the caller's DrawingContext in a
 * static field for the length of one page draw, and DrawTextline takes its context from that
 * field. DrawTextline measures each character as FormattedText, widens spaces or characters to
 * meet the paragraph alignment, then paints in two passes. The first pass paints backgrounds and
 * shadows and the second paints the glyphs on top. The border and fill helpers take their context
 * as a parameter and share only the static tables and ColorFromUInt32.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;  
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Linq;

namespace HwpLib
{
    /// <summary>
    /// 도큐멘트를 Wpf로 그려준다.
    /// </summary>
    public static class HLRenderer
    {
        /// <summary>
        /// Context used by DrawTextline, which has no context parameter; it is set only while
        /// Render runs, so drawing calls must not overlap and must happen inside Render.
        /// </summary>
        private static DrawingContext CurrentContext = null;
        
        /// <summary>
        /// 실제로 컨텍스트에 그리는 메소드
        /// </summary>
        /// <param name="_context">그림이 그려질 컨텍스트</param>
        /// <param name="_doc">그릴 문서 오브젝트</param>
        /// <param name="_page">그릴 페이지 번호</param>
        public static void Render(DrawingContext _context, HLDocument _doc, int _page)
        {
            // An out-of-range page number draws nothing rather than throwing.
            if (_page < 0 || _page >= _doc.Pages.Count)
                return;
            // The context is published before drawing and cleared afterwards, so a text line drawn
            // after Render returns finds a null context.
            CurrentContext = _context;
            DrawPageContainer(_doc.Pages[_page]);
            CurrentContext = null;
        }
        /// <summary>
        /// 페이지 컨테이너를 그리는 메소드
        /// </summary>
        /// <param name="_page">그릴 페이지 컨테이너의 포인터</param>
        public static void DrawPageContainer(HLPageContainer _page)
        {
        }
        /// <summary>
        /// 일반 컨테이너를 그리는 메소드.
        /// </summary>
        /// <param name="_container">그릴 컨테이너의 포인터</param>
        public static void DrawContainer(HLContainer _container)
        {
        }
        /// <summary>
        /// 컨테이너내의 오브젝트를 그리는 메소드
        /// </summary>
        /// <param name="_object">그릴 오브젝트의 포인터</param>
        public static void DrawObject(HLObject _object)
        {
        }

        public static void DrawParagraph(HLTextline _text)
        {
        }

        public static void DrawTextline(double _indentOutdent, HLParagraph _para, LineSegment _seg)
        {
            // Taken from the shared field, so this method must be reached from within Render.
            DrawingContext dc = CurrentContext;

            bool is_grammar_checked = false;
            HLParagraph para = _para;
            Range range = _seg.Range;
            // Start point of the line: the segment's X and Y converted to pixels, with the indent
            // or outdent added to X.
            Point output = new Point(HLConstant.ChangeUnit(_seg.X, HLConstant.UnitType.px) + _indentOutdent, HLConstant.ChangeUnit(_seg.Y, HLConstant.UnitType.px));

            // A range with no characters ends the method before any measuring or drawing.
            List<HLParagraph.CharOutput> charList = para.GetCharRange(range);
            if (charList == null || charList.Count == 0)
                return;

            // Only the first line of a paragraph, whose range starts at zero, gets the paragraph
            // head string placed in front.
            if (range.Start == 0)   //intent indicator(매우 특수한 경우)
            {
                if (para.ParaHead != string.Empty)  //새로줄표시
                {
                    // The head uses the paragraph's last character shape and from here on is
                    // measured, aligned and drawn like any other character.
                    charList.Insert(0, new HLParagraph.CharOutput(para.ParaHead, para.CharShapes.Last(), para.IsParaHeadInvalid));
                }
            }

            // Character Output loop
            // Value initialization
            List<FormattedText> charOutputList = new List<FormattedText>();
            // A line ending in "\r\n" is the paragraph's last line; this flag later stops justify
            // from spreading space on it.
            bool is_endWith_return = charList.Last().Char == "\r\n";
            // The count of characters actually drawn: a trailing "\r\n" is dropped. For "a b "
            // (four entries) the trailing space is then dropped too, giving 3; for "a", " ",
            // "\r\n" the last entry is the return, so the space before it is kept and the count is
            // 2.
            int last_neglect_count = is_endWith_return ? charList.Count - 1 : charList.Count;
            if (charList.Last().Char == " ")
                --last_neglect_count;
            int spaceCount = 0;    //스페이스바의 개수룰 카운팅하고 이정보를 이용해서 정렬버튼이 LIST에 들어있쓰면 charWidthList를 변경해준다.
            List<int> spaceIndex = new List<int>();
            // One width per drawn character, starting at zero and filled by the measuring loop.
            double[] charWidth = new double[last_neglect_count];
            double totalWidth = 0;

            for (int i = 0; i < last_neglect_count; i++)
            {
                CharShape charShape = charList[i].CharShape.Shape;

                // The text starts black; the brush is replaced before drawing. A superscript
                // character is measured at half its face size.
                FormattedText ftext = new FormattedText(charList[i].Char,
                                            CultureInfo.CurrentCulture,
                                            System.Windows.FlowDirection.LeftToRight,
                                            GetTypeFace(charShape),
                                            HLConstant.ChangeUnit(charShape.IsSuperscript ? (charShape.FaceSize * 0.5) : charShape.FaceSize, HLConstant.UnitType.px),
                                            Brushes.Black);
                // Both factors are percentages of element 0 of their arrays; their sum scales the
                // measured width, so a width of 90 and a spacing of 10 give 1.0.
                double scaleX = charShape.FaceWidth[0] / 100.0d;
                double spaceX = charShape.FaceSBL[0] / 100.0d;

                // Spaces are also recorded by index so alignment can widen them later.
                switch (charList[i].Char)
                {
                    case " ":
                        ++spaceCount;
                        spaceIndex.Add(i);
                        // Widths are rounded to whole units: a measured 10.4 with factor 1.0
                        // becomes 10.
                        charWidth[i] += (int)Math.Round(ftext.WidthIncludingTrailingWhitespace * (scaleX + spaceX), 0);
                        break;
                    case "\t":
                        // A tab takes a fixed width of 27 whatever its glyph measures.
                        charWidth[i] += 27d;
                        break;
                    default:    //실제 출력되는 정보일 경우
                        charWidth[i] += (int)Math.Round(ftext.WidthIncludingTrailingWhitespace * (scaleX + spaceX), 0);
                        break;
                }
                // The running total is the natural, unaligned width of the line, compared with the
                // segment width below.
                totalWidth += charWidth[i];
                charOutputList.Add(ftext);
            }

            // The room available for the characters: segment width in pixels less the indent or
            // outdent already added to the start point.
            double lineWidth = HLConstant.ChangeUnit(_seg.Width, HLConstant.UnitType.px) - _indentOutdent;
            // Spare width per space. With no spaces this quotient is infinite or NaN, but
            // spaceIndex is then empty, so the value is never added to a width.
            double fill_space = ((lineWidth - totalWidth) / spaceCount);

            switch (para.ParaShape.HorizontalAlignValue)
            {
                // Justify widens each space unless the line ends the paragraph: 30 spare units and
                // 3 spaces add 10 to each space.
                case 0: // justify
                    if (!is_endWith_return)
                        foreach (int index in spaceIndex)
                            charWidth[index] += fill_space;
                    break;
                case 1: // left
                    break;
                // Right alignment moves the start point by the whole unused width.
                case 2: // right
                    output.X += (HLConstant.ChangeUnit(_seg.Width, HLConstant.UnitType.px) - _indentOutdent - totalWidth);
                    break;
                // Center moves the start by half of segment width minus natural width; the indent
                // is not subtracted here.
                case 3: // center
                    output.X += ((HLConstant.ChangeUnit(_seg.Width, HLConstant.UnitType.px) - totalWidth) / 2);
                    break;
                // Recomputes the spare width over the gaps between characters and adds it to every
                // drawn character: 5 characters and 40 spare units add 10 to each. A single
                // character gets nothing.
                case 4: // 배분
                    fill_space = last_neglect_count > 1 ? ((lineWidth - totalWidth) / (last_neglect_count - 1)) : 0;
                    for (int i = 0; i < last_neglect_count; i++)
                        charWidth[i] += fill_space;
                    break;
                // Like justify, but spaces are widened on the paragraph's last line as well.
                case 5: // 나눔
                    foreach (int index in spaceIndex)
                        charWidth[index] += fill_space;
                    break;
            }

            // A copy of the start point for the first pass, so output still marks the line start
            // for the glyph pass.
            Point pos = output;

            // draw background
            for (int i = 0; i < last_neglect_count; i++)
            {
                CharShape charShape = charList[i].CharShape.Shape;
                // uint.MaxValue means no background; otherwise a rectangle as wide as the
                // character and as tall as its baseline is filled.
                if (charShape.BackgroundColor != uint.MaxValue)
                {
                    Brush b = new SolidColorBrush(ColorFromUInt32(charShape.BackgroundColor));
                    dc.DrawRectangle(b, new Pen(b, 1), new Rect(pos.X, pos.Y, charWidth[i], charOutputList[i].Baseline));
                }

                // Without a shadow the pass only advances; the character itself is drawn in the
                // second pass.
                if (charShape.ShadowTypeValue == 0)   //그림자 없음
                {
                    pos.X += charWidth[i];
                    continue;
                }

                // draw shadow
                double offset_y = (charShape.IsSuperscript == true) ? 0 : Math.Max(HLConstant.ChangeUnit(_seg.Height * 0.85, HLConstant.UnitType.px) - charOutputList[i].Height, 0);
                // Shadow offsets are taken as fractions of the character's width, and the vertical
                // offset also gets the baseline drop used for non-superscript text.
                Point shadow_pos = Point.Add(pos, new Vector((int)(charOutputList[i].Width * charShape.ShadowOffsetX), (int)(charOutputList[i].Width * charShape.ShadowOffsetY + offset_y)));
                Brush shadow_brush = new SolidColorBrush(ColorFromUInt32(charShape.ShadowColor));
                // The FormattedText object is reused, so its brush is set to the shadow colour
                // here and reset to the text colour further down.
                charOutputList[i].SetForegroundBrush(shadow_brush);
                // Type 1 draws one detached copy at the shadow offset; any other non-zero type
                // draws a run of copies that joins the glyph to its shadow.
                if (charShape.ShadowTypeValue == 1)   //분리된 그림자
                    dc.DrawText(charOutputList[i], shadow_pos);
                else
                {
                    // Steps x from the shadow's horizontal offset toward zero one unit at a time,
                    // with y following the offset ratio: an offset of 5 draws copies at x = 5, 4,
                    // 3 and 2. A zero offset draws none.
                    int sign_x = (shadow_pos.X - pos.X) > 0 ? -1 : 1;
                    double slope = (charShape.ShadowOffsetY / charShape.ShadowOffsetX);
                    for (double x = shadow_pos.X - pos.X; Math.Abs(x) > 1; x += sign_x)
                        dc.DrawText(charOutputList[i], Point.Add(pos, new Vector(x - 0.5, (x * slope) + offset_y - 0.5)));
                }

                // draw char
                bool isInvalid = is_grammar_checked && charList[i].IsInvalid;
                // Restores the character's own colour after the shadow, or red when it is marked
                // invalid with checking on.
                charOutputList[i].SetForegroundBrush(isInvalid ? Brushes.Red : new SolidColorBrush(ColorFromUInt32(charShape.ForegroundColor)));

                pos.X += charWidth[i];
            }

            // Glyphs are drawn in a separate pass after all backgrounds and shadows, so no later
            // background covers an earlier character.
            for (int i = 0; i < last_neglect_count; i++)
            {
                CharShape charShape = charList[i].CharShape.Shape;

                // get height
                double margin_y = Math.Floor(charOutputList[i].Height - Math.Max(charOutputList[i].Baseline, HLConstant.ChangeUnit(charShape.FaceSize, HLConstant.UnitType.px)));
                // Puts the baseline at 85% of the segment height; for a 20 px segment and a 13 px
                // baseline the drop is 4, less the margin computed above. Superscripts get no
                // drop.
                double offset_y = (charShape.IsSuperscript == true) ? 0 : Math.Max(HLConstant.ChangeUnit(_seg.Height, HLConstant.UnitType.px) * 0.85 - charOutputList[i].Baseline, 0);
                offset_y -= margin_y;

                double scaleX = charShape.FaceWidth[0] / 100.0d;
                bool isInvalid = is_grammar_checked && charList[i].IsInvalid;
                // Any width ratio other than 100 forces geometry drawing, because plain DrawText
                // cannot scale a glyph horizontally.
                bool isGeometry = charShape.FaceWidth[0] == 100 ? false : true;

                Brush char_color = isInvalid ? Brushes.Red : new SolidColorBrush(ColorFromUInt32(charShape.ForegroundColor));
                // Types 1 to 6 draw the glyph as an outline whose pen width and dash come from
                // OUTLINE_BOLD and OUTLINE_STYLE at the same index; both tables have seven
                // entries.
                switch (charShape.BorderTypeValue)
                {
                    case 1: //실선
                    case 2: //점선
                    case 3: //굵은 실선
                    case 4: //파선
                    case 5: //일점쇄선
                    case 6: //이점쇄선
                        {
                            Geometry charGeo = charOutputList[i].BuildGeometry(Point.Add(output, new Vector(0.5d, offset_y + 0.5d)));
                            // Glyphs with no outline, such as a space, have empty bounds and draw
                            // nothing.
                            if (charGeo.Bounds != Rect.Empty)
                            {
                                Brush foreColor = isInvalid ? Brushes.Red : new SolidColorBrush(ColorFromUInt32(charShape.ForegroundColor));
                                Brush backColor = new SolidColorBrush(ColorFromUInt32(charShape.BackgroundColor));
                                Pen fontOutline = new Pen(foreColor, OUTLINE_BOLD[charShape.BorderTypeValue]);
                                fontOutline.DashStyle = OUTLINE_STYLE[charShape.BorderTypeValue];

                                // Scaling about output.X + 0.5 keeps the character's left edge in
                                // place while its width changes.
                                charGeo.Transform = new ScaleTransform(scaleX, 1, output.X + 0.5d, 0);
                                dc.DrawGeometry(backColor, fontOutline, charGeo);
                            }
                        }
                        break;
                    default:
                        // Embossing draws a light copy up and to the left, a dark copy just
                        // offset, then the real colour between them; engraving below mirrors the
                        // light and dark offsets.
                        if (charShape.IsEmbossing) //양각
                        {
                            Color emboss_dark_color = Color.FromArgb(0xC0, 0x00, 0x00, 0x00);//Gray;
                            DrawChar(dc,
                                charOutputList[i],
                                Point.Add(output, new Vector(-2.5d, offset_y - 1.0d)),
                                isGeometry,
                                scaleX,
                                new SolidColorBrush(Color.FromArgb(0xC0, 0xFF, 0xFF, 0xFF)));//White);
                            DrawChar(dc,
                                charOutputList[i],
                                Point.Add(output, new Vector(0.5, offset_y)),
                                isGeometry,
                                scaleX,
                                new SolidColorBrush(emboss_dark_color));
                            DrawChar(dc,
                                charOutputList[i],
                                Point.Add(output, new Vector(-1.5d, offset_y - 1.0d)),
                                isGeometry, scaleX,
                                char_color);
                        }
                        else if (charShape.IsEngraving) //음각
                        {
                            Color engraved_grey_color = Color.FromArgb(0xC0, 0x00, 0x00, 0x00);//Gray;
                            DrawChar(dc,
                                charOutputList[i],
                                Point.Add(output, new Vector(2.5d, offset_y + 1.0d)),
                                isGeometry,
                                scaleX,
                                new SolidColorBrush(Color.FromArgb(0xC0, 0xFF, 0xFF, 0xFF)));//White);
                            DrawChar(dc,
                                charOutputList[i],
                                Point.Add(output, new Vector(0.5, offset_y)),
                                isGeometry,
                                scaleX,
                                new SolidColorBrush(engraved_grey_color));
                            DrawChar(dc,
                                charOutputList[i],
                                Point.Add(output, new Vector(1.5d, offset_y + 1.0d)),
                                isGeometry,
                                scaleX,
                                char_color);
                        }
                        else    // normal style
                            DrawChar(dc,
                                charOutputList[i],
                                Point.Add(output, new Vector(0.5d, offset_y)),
                                isGeometry,
                                scaleX,
                                char_color);
                        break;
                }

                // Advances by the aligned width, so the glyphs follow the same positions as the
                // backgrounds.
                output.X += charWidth[i];
            }
        }

        /// <summary>
        /// Always uses face entry 0 of the character shape, unlike the GetTypeface extension, which
        /// takes an index.
        /// </summary>
        private static Typeface GetTypeFace(CharShape _charShape)
        {
            FaceName fn = _charShape[0];
            Typeface ret = new Typeface(new FontFamily(fn.Face),
                                _charShape.IsItalic ? FontStyles.Italic : FontStyles.Normal,
                                _charShape.IsBold ? FontWeights.Bold : FontWeights.Regular,
                                FontStretches.Medium);
            return ret;
        }

        private static void DrawChar(DrawingContext _dc, FormattedText _text, Point _ptOutput, bool _isGeometry, double _scalex, Brush _color)
        {
            // Without scaling, the FormattedText is drawn directly after its brush is replaced.
            if (_isGeometry == false)
            {
                _text.SetForegroundBrush(_color);
                _dc.DrawText(_text, _ptOutput);
            }
            else
            {
                // The geometry is built at the origin so one matrix both scales X by _scalex and
                // moves the glyph to _ptOutput.
                Geometry charGeo = _text.BuildGeometry(new Point(0, 0));
                if (charGeo.Bounds == Rect.Empty)
                    return;
                charGeo.Transform = new MatrixTransform(_scalex, 0, 0, 1, _ptOutput.X, _ptOutput.Y);
                _dc.DrawGeometry(_color, null, charGeo);
            }
        }

        #region draw func for box-like
        /// <summary>
        /// A null border fill draws nothing; otherwise the bound is filled with GetFillBrush and no
        /// outline.
        /// </summary>
        public static void DrawBackground(DrawingContext _dc, Rect _bound, BorderFill _borderFill)
        {
            if (_borderFill == null)
                return;

            DrawRectangle(_dc, GetFillBrush(_borderFill), null, _bound);
        }

        /// <summary>
        /// Apart from the null check, the border ignores the fill's settings and strokes a one-unit
        /// black rectangle.
        /// </summary>
        public static void DrawBorder(DrawingContext _dc, Rect _bound, BorderFill _borderFill)
        {
            if (_borderFill == null)
                return;

            // The half-unit shift centres a one-unit line on whole pixels so it renders crisp.
            Rect rect = new Rect(_bound.X + 0.5, _bound.Y + 0.5, _bound.Width, _bound.Height);
            _dc.DrawRectangle(null, new Pen(Brushes.Black, 1), rect);
        }

        #region Line Shape
        /// <summary>
        /// Pen widths indexed by line thickness code; the sixteen entries grow with the thickness
        /// named in each comment.
        /// </summary>
        public static double[] LINE_WIDTH = {
            1.0,    //    0.1mm            한컴오피스 직선선택으로 설정되는 기본 설정값
            1.0,    //    0.12mm
            1.0,    //    0.15mm
            1.0,    //    0.2mm
            1.0,    //    0.25mm
            1.1,    //    0.3mm
            1.5,    //    0.4mm
            1.9,    //    0.5mm            * 한컴오피스 표선택으로 설정되는 기본 설정값
            2.3,    //    0.6mm
            2.6,    //    0.7mm
            3.8,    //    1.0mm
            5.7,    //    1.5mm
            7.6,    //    2.0mm
            11.3,   //    3.0mm
            15.1,   //    4.0mm
            18.9,   //    5.0mm
        };
        #endregion

        public static void DrawRectangle(DrawingContext _dc, Brush _brush, Pen _pen, Rect _rect)
        {
            // Same half-unit shift as in DrawBorder, so fills and strokes line up with the pixel
            // grid.
            Rect rect = new Rect(_rect.X + 0.5, _rect.Y + 0.5, _rect.Width, _rect.Height);
            _dc.DrawRectangle(_brush, _pen, rect);
        }

        /// <summary>
        /// Seven dash patterns indexed by line style code; entries 0 and 1 are both solid.
        /// </summary>
        public static System.Windows.Media.DashStyle[] DASH_STYLE =
        {
            DashStyles.Solid,
            DashStyles.Solid,
            new System.Windows.Media.DashStyle(new double[]{4,3},0),
            DashStyles.Dot,
            new System.Windows.Media.DashStyle(new double []{8,4,0,4},1),
            new System.Windows.Media.DashStyle(new double []{8,4,0,4,0,4},1),
            new System.Windows.Media.DashStyle(new double []{8,4},1),
        };

        public static Brush GetFillBrush(BorderFill _info)
        {
            Brush brush = Brushes.White;
            // Bit 1 selects a colour fill and is checked first, so it wins when both bits are set;
            // bit 4 selects a gradient, drawn here as its start colour only. With neither bit the
            // brush stays white.
            if ((_info.FillType & 1u) == 1u)
            {
                BorderFill.ColorFill cf = _info.ColorInfo;
                // Pattern 0 is a plain background; any other pattern becomes a tiled hatch.
                if (cf.PatternTypeValue == 0)
                    brush = new SolidColorBrush(ColorFromUInt32(cf.BackgroundColor));
                else
                    brush = GetHatchBrush(cf.PatternTypeValue, ColorFromUInt32(cf.PatternColor), ColorFromUInt32(cf.BackgroundColor));
            }
            else if ((_info.FillType & 4u) == 4u)
            {
                brush = new SolidColorBrush(ColorFromUInt32(_info.GradientInfo.StartColor));
            }
            return brush;
        }

        public static System.Windows.Media.Brush GetHatchBrush(int _pattern, System.Windows.Media.Color _patternColor, System.Windows.Media.Color _backColor)
        {
            System.Windows.Media.DrawingBrush hatchBrush = new System.Windows.Media.DrawingBrush();
            System.Windows.Media.GeometryGroup geo = new System.Windows.Media.GeometryGroup();

            // Tile width and height; a pattern outside 1 to 6 leaves them at 0 with no lines.
            int w = 0;
            int h = 0;
            // Set to true, so the drawing group always uses aliased edges and one-unit hatch lines
            // stay sharp.
            const bool useOptimize = true;
            switch (_pattern)
            {
                case 0: // none
                    return new System.Windows.Media.SolidColorBrush(_backColor);
                case 1: // horizontal
                    w = h = 8;
                    geo.Children.Add(new System.Windows.Media.LineGeometry(new System.Windows.Point(0, 0), new System.Windows.Point(8, 0)));
                    break;
                case 2: // vertical
                    w = h = 8;
                    geo.Children.Add(new System.Windows.Media.LineGeometry(new System.Windows.Point(0, 0), new System.Windows.Point(0, 8)));
                    break;
                case 3: // back slash
                    w = h = 8;
                    geo.Children.Add(new System.Windows.Media.LineGeometry(new System.Windows.Point(0, 0), new System.Windows.Point(w, h)));
                    break;
                case 4: // slash
                    w = h = 8;
                    geo.Children.Add(new System.Windows.Media.LineGeometry(new System.Windows.Point(w, 0), new System.Windows.Point(0, h)));
                    break;
                case 5: // cross
                    w = h = 7;
                    geo.Children.Add(new System.Windows.Media.LineGeometry(new System.Windows.Point(0, 3), new System.Windows.Point(7, 3)));
                    geo.Children.Add(new System.Windows.Media.LineGeometry(new System.Windows.Point(3, 0), new System.Windows.Point(3, 7)));
                    break;
                case 6: // diagonal cross
                    w = h = 9;
                    geo.Children.Add(new System.Windows.Media.LineGeometry(new System.Windows.Point(0, 0), new System.Windows.Point(w, h)));
                    geo.Children.Add(new System.Windows.Media.LineGeometry(new System.Windows.Point(0, h), new System.Windows.Point(w, 0)));
                    break;
            }

            // The back drawing fills the whole tile so gaps between hatch lines show the
            // background colour.
            System.Windows.Media.GeometryDrawing backDrawing = new System.Windows.Media.GeometryDrawing(new System.Windows.Media.SolidColorBrush(_backColor), null,
                new System.Windows.Media.RectangleGeometry(new Rect(0, 0, w, h)));
            System.Windows.Media.SolidColorBrush br = new System.Windows.Media.SolidColorBrush(_patternColor);
            System.Windows.Media.Pen pen = new System.Windows.Media.Pen(br, 1.0);
            // Square caps extend each line by half the pen width so lines meet across tile edges.
            pen.StartLineCap = System.Windows.Media.PenLineCap.Square;
            pen.EndLineCap = System.Windows.Media.PenLineCap.Square;
            // Frozen brushes and pens cannot be changed later and can be shared across threads.
            br.Freeze();
            pen.Freeze();
            System.Windows.Media.GeometryDrawing frontDrawing = new System.Windows.Media.GeometryDrawing(null, pen, geo);

            System.Windows.Media.DrawingGroup dg = new System.Windows.Media.DrawingGroup();
            if (useOptimize)
                dg.SetValue(System.Windows.Media.RenderOptions.EdgeModeProperty, System.Windows.Media.EdgeMode.Aliased);
            dg.Children.Add(backDrawing);
            dg.Children.Add(frontDrawing);
            hatchBrush.Drawing = dg;
            // An absolute w by h viewport with no stretching repeats the tile at its drawn size.
            hatchBrush.Stretch = System.Windows.Media.Stretch.None;
            hatchBrush.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
            hatchBrush.Viewport = new Rect(0, 0, w, h);
            hatchBrush.TileMode = System.Windows.Media.TileMode.Tile;
            hatchBrush.Freeze();
            return hatchBrush;
        }
        #endregion

        public static Color ColorFromUInt32(uint _value)
        {
            // Byte 0 becomes red, byte 1 green and byte 2 blue, with alpha fixed at 0xFF:
            // 0x000000FF gives pure red and 0x00FF0000 pure blue.
            return System.Windows.Media.Color.FromArgb(0xFF, (byte)(_value & 0xFF), (byte)((_value >> 8) & 0xFF), (byte)((_value >> 16) & 0xFF));
        }

        /// <summary>
        /// 문자모양 클래스를 위한 Extension 메소드
        /// 한글과컴퓨터의 언어 정의에 따라서 폰트를 반환한다.
        /// </summary>
        /// <param name="_lang">언어 코드</param>
        /// <returns>문자의 Typeface를 반환</returns>
        public static System.Windows.Media.Typeface GetTypeface(this CharShape _this, int _lang)
        {
            // Picks the face for the given language index, where GetTypeFace always uses index 0.
            FaceName fn = _this[_lang];
            Typeface ret = new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily(fn.Face),
                                _this.IsItalic ? FontStyles.Italic : FontStyles.Normal,
                                _this.IsBold ? FontWeights.Bold : FontWeights.Regular,
                                FontStretches.Medium);
            return ret;
        }

        /// <summary>
        /// Display names for line shape codes, indexed by code from 0 to 17.
        /// </summary>
        public static string[] COMMON_LINE_SHAPE =
        {
            "없음", // 0
            "실선", // 1
            "파선", // 2
            "점선", // 3
            "일점쇄선", //4
            "이점쇄선", //5
            "긴쇄선", //6
            "큰점선", //7
            "이중선", //8
            "가는선+굵은 이중선", //9
            "굵은선+가는 이중선", //10
            "가는선+굵은선+가는 삼중선", //11
            "물결", //12
            "물결 이중선", //13
            "두꺼운 3D", //14
            "광원반대 두꺼운3D", //15
            "단선3D", //16
            "광원반대 단선3D"
        };

        /// <summary>
        /// Pen widths for character outlines, indexed by border type; type 3 gets the thickest pen.
        /// </summary>
        public static double[] OUTLINE_BOLD =
        {
               1.0,
               0.75,
               0.75,
               2.00,
               0.75,
               0.75,
               0.75,
        };
        #region Outline(외곽선)
        /// <summary>
        /// Dash styles for character outlines, indexed by the same border type as OUTLINE_BOLD.
        /// </summary>
        public static System.Windows.Media.DashStyle[] OUTLINE_STYLE =
        {
                DashStyles.Solid,
                DashStyles.Solid,
                DashStyles.Dot,
                DashStyles.Solid,
                new System.Windows.Media.DashStyle(new double []{4,2},1),
                DashStyles.DashDot,
                DashStyles.DashDotDot
        };
        #endregion
    }
}
