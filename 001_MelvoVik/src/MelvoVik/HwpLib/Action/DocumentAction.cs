/*
 * Grades a submitted word-processor document against an answer document, mostly on page 3, and
 * returns the findings as a JSON tree of CheckList categories. Check first finds the answer's key
 * paragraphs (title, two subtitles and ending) by first-run font size and controls. It then scores
 * similarity to pick their counterparts in the submission and runs one comparer per area. Each
 * comparer adds mismatch entries to category lists and returns a count of typing errors. Character
 * formatting is compared through CheckCharShapes, which walks both texts in step and passes
 * grouped mismatches to CheckCharShape. Every category is scored all or nothing, while the summed
 * typing errors lower the input score in steps of five.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using MelvoVik.CM2;
using Newtonsoft.Json;

namespace MelvoVik.HwpLib.Action
{
	// MelvoVik.Difference (the word-diff engine of HwpLib) would hide the host's Difference.
	using Difference = MelvoVik.CM2.Difference;

	/// <summary>
	/// */*.hwp
	/// 문서 작성
	/// </summary>
	public class DocumentAction
		: IHWPAction
	{
		private static string[] Params = new string[]
		{
		};

		/// <summary>
		/// No action parameters are defined, so this always returns the same empty array.
		/// </summary>
		public static string[] Parameters()
		{
			return Params;
		}

		/// <summary>
		/// The argument is ignored and no target object type is given for any parameter.
		/// </summary>
		public static Type TargetObject(ActionParam _param)
		{
			return null;
		}

		/// <summary>
		/// Records one run of consecutive submission characters whose formatting differs from the
		/// answer. StartIndex and LastIndex are inclusive positions in the submission paragraph
		/// text. Source and Target are the shapes in effect when the run started.
		/// </summary>
		private class InvalidCharShape
		{
			public int StartIndex;
			public int LastIndex;
			public string Text;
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
			/// A character extends this run only when it sits directly after LastIndex and carries
			/// the same target shape (compared with ==). For example, a run ending at 7 accepts
			/// index 8 but not 9, so any gap starts a new run.
			/// </summary>
			public bool IsAttachable(int _index, CharShape _target)
			{
				return this.LastIndex + 1 == _index && this.Target == _target;
			}

			public void Attach(int _index, string _text)
			{
				this.LastIndex = _index;
				this.Text += _text;
			}

			/// <summary>
			/// Returns true only when every compared attribute matches. Each side's face entry is
			/// chosen from the language index that Constants.GetLanguage gives for its own
			/// character. A true result from CommonAction.CheckCharFace is treated as a face
			/// mismatch, the same way CheckCharShape reports it.
			/// </summary>
			public static bool IsValid(char src, char target, CharShape sc, CharShape tc)
			{
				int lang1 = Constants.GetLanguage(src);
				int lang2 = Constants.GetLanguage(target);

				CharShape.Face sf = sc.Faces[lang1];
				CharShape.Face tf = tc.Faces[lang2];

				if (CommonAction.CheckCharFace(sf.Name, tf.Name) == true) return false;
				if (sc.FaceSize != tc.FaceSize) return false;
				if (sf.Scale != tf.Scale) return false;
				if (sf.Width != tf.Width) return false;
				if (sf.Offset != tf.Offset) return false;
				if (sf.SBL != tf.SBL) return false;
				if (sc.IsBold != tc.IsBold) return false;
				if (sc.IsItalic != tc.IsItalic) return false;
				if (sc.HasUnderline != tc.HasUnderline) return false;
				if (sc.HasStroke != tc.HasStroke) return false;
				if (sc.BorderType != tc.BorderType) return false;
				if (sc.ShadowInfo != tc.ShadowInfo) return false;
				// Superscript and subscript are tested together, so a difference in either one
				// fails the match.
				if (sc.IsSuperscript != tc.IsSuperscript || sc.IsSubscript != tc.IsSubscript) return false;
				if (sc.ForegroundColor != tc.ForegroundColor) return false;
				if (sc.BackgroundColor != tc.BackgroundColor) return false;
				if (sc.EmphasisType != tc.EmphasisType) return false;

				return true;
			}
		}

		/// <summary>
		/// Page 3 of each document is the graded page. If the answer lacks it, a
		/// CheckErrorException is thrown. If the submission lacks it or has no paragraphs there, a
		/// CheckInvalidException is thrown instead. When no exception escapes, the method returns
		/// true with the serialized tree in _json_out_result.
		/// </summary>
		public bool Check(Document _source, Document _target, string _json_in_param, string _json_in_data, string _json_in_answer, out string _json_out_result)
		{
			_json_out_result = null;

			// 정답 아카이브
			Page srcMain = _source.GetPage(3);
			if (srcMain == null)
				throw new CheckErrorException("정답 문서에 3 페이지가 없습니다.");

			// 입력 아카이브
			Page tgtMain = _target.GetPage(3);
			if (tgtMain == null)
				throw new CheckInvalidException("페이지 3", "있음", null, "사용자 문서에 3 페이지가 없습니다.");
			if (tgtMain.Paragraphs.Count == 0)
				throw new CheckInvalidException("문서 작성", "있음", "없음", "문서를 작성하지 않았습니다.");

			// 채점항목
			CheckList result = new CheckList("문서 작성");

			// Each category starts with its maximum score. The comparers below only add entries to
			// it, and scores are set afterwards from whether any entries were added.
			CheckList value = result.AddChild(new CheckList("입력", 55));
			value.Description = "<p class='comment'>문서 전체에서 틀린 단어의 수가 6개 이상이면 감점됩니다.</p>";

			CheckList format = result.AddChild(new CheckList("전체 글꼴", 5));

			CheckList page = result.AddChild(new CheckList("용지 설정", 5));

			CheckList title = result.AddChild(new CheckList("제목 서식", 20));

			CheckList subtitle = result.AddChild(new CheckList("소제목 서식", 15));

			CheckList ending = result.AddChild(new CheckList("하단 제목 서식", 15));

			CheckList dropcap = result.AddChild(new CheckList("문단 첫 글자 장식", 10));

			CheckList parahead = result.AddChild(new CheckList("문단 번호", 15));

			CheckList table = result.AddChild(new CheckList("표 서식", 5));

			CheckList lineborder = result.AddChild(new CheckList("표 모양", 10));

			CheckList background = result.AddChild(new CheckList("셀 음영", 5));

			// 전체 입력 오타 갯수
			int invalid_count = 0;

			//
			// 용지 설정 검사
			//
			CheckPageSetup(srcMain, tgtMain, page);
			// All-or-nothing scoring: any recorded entry makes HasData true and the category gets
			// 0, otherwise it keeps its full MaxScore. The same pattern is applied to every
			// category below.
			page.Score = page.HasData ? 0 : page.MaxScore;

			//
			// 머리말 검사
			//
			CheckList value_header = null;
			// The header, picture, footnote and page-number lists are built by their checkers and
			// attached only when handed back non-null. In practice that happens only when the
			// answer has that element, except page numbers, which are always returned.
			invalid_count += CheckHeader(srcMain, tgtMain, value, out value_header);
			if (value_header != null)
			{
				result.AddChild(value_header);
				value_header.Score = value_header.HasData ? 0 : value_header.MaxScore;
			}

			//
			// 문서 제목 서식 검사
			//
			Paragraph srcTitle = FindParagraph(srcMain, null, null, null, ">1200", "tdut").FirstOrDefault();
			// The answer title is the first paragraph on the page whose first run is larger than
			// 1200 or that holds a "tdut" control. Its submission counterpart is the best-scoring
			// paragraph anywhere on page 3, and stays null if nothing scores above zero.
			Paragraph tgtTitle = FindParagraphInList(srcTitle, tgtMain.Paragraphs, false);
			invalid_count += CheckTitle(srcTitle, tgtTitle, title, value);
			title.Score = title.HasData ? 0 : title.MaxScore;

			//
			// 소제목 서식 검사
			//
			Paragraph srcParaSubTitle1 = FindParagraph(srcMain, srcTitle, null, null, ">1200")
				.Find(x => !string.IsNullOrWhiteSpace(x.Text));

			// Each answer heading is searched starting after the previous anchor, so the headings
			// are taken in order: title, first subtitle, second subtitle, then ending. Their
			// submission matches, by contrast, are searched over all of page 3 with no ordering.
			Paragraph tgtParaSubTitle1 = FindParagraphInList(srcParaSubTitle1, tgtMain.Paragraphs, false);

			//
			// 소제목2/표 서식 검사
			//
			Paragraph srcParaSubTitle2 = FindParagraph(srcMain, srcParaSubTitle1, null, null, ">1200")
				.Find(x => !string.IsNullOrWhiteSpace(x.Text));

			Paragraph tgtParaSubTitle2 = FindParagraphInList(srcParaSubTitle2, tgtMain.Paragraphs, false);

			//
			// 하단 제목 서식 검사
			//
			Paragraph srcParaEnding = FindParagraph(srcMain, srcParaSubTitle2, null, null, ">1200")
				.Find(x => !string.IsNullOrWhiteSpace(x.Text));

			// The ending is matched differently. Among submission paragraphs after the second
			// subtitle match (or from the page start if that match is null), those at least half
			// similar to the answer ending's text are kept, and the last one is chosen.
			Paragraph tgtParaEnding = FindParagraph(tgtMain, tgtParaSubTitle2, null, null, null, null, srcParaEnding.Text)
				.LastOrDefault();

			//
			// 본문 서식 검사
			//
			List<Paragraph> srcRemove = new List<Paragraph>() { srcParaSubTitle1, srcParaSubTitle2, srcParaEnding };
			// The heading paragraphs are removed from both body lists so CheckBody does not grade
			// them as body text. This is why all headings must be located before CheckBody runs.
			List<Paragraph> tgtRemove = new List<Paragraph>() { tgtParaSubTitle1, tgtParaSubTitle2, tgtParaEnding };

			invalid_count += CheckBody(
				srcMain, tgtMain
				, srcTitle, tgtTitle
				, srcRemove, tgtRemove
				, format, parahead, value
				);

			format.Score = format.HasData ? 0 : format.MaxScore;//전체 글꼴 검사 점수
			parahead.Score = parahead.HasData ? 0 : parahead.MaxScore;

			//
			// 소제목 검사
			//
			invalid_count += CheckSubtitle("소제목", srcParaSubTitle1, tgtParaSubTitle1, subtitle, value);
			// Both subtitles feed one shared category. Each adds its own named child list only
			// when it has formatting differences.
			invalid_count += CheckSubtitle("표 제목", srcParaSubTitle2, tgtParaSubTitle2, subtitle, value);
			subtitle.Score = subtitle.HasData ? 0 : subtitle.MaxScore;

			//
			// 표 검사
			//

			invalid_count += CheckTable(srcMain, tgtMain, table, lineborder, background, value);
			table.Score = table.HasData ? 0 : table.MaxScore;
			lineborder.Score = lineborder.HasData ? 0 : lineborder.MaxScore;
			background.Score = background.HasData ? 0 : background.MaxScore;

			//
			// 하단 제목
			//
			invalid_count += CheckSubtitle("하단 제목", srcParaEnding, tgtParaEnding, ending, value);
			ending.Score = ending.HasData ? 0 : ending.MaxScore;

			//
			// 그림 틀 변경 - 문단 첫 글자 (Drop Cap)
			//
			ShapeComponent srcDropCap = srcMain.FindControl("dropcap").FirstOrDefault() as ShapeComponent;
			// Only the first "dropcap" control on each page is compared, and only when the answer
			// has one. Font and colour are read from the first character run of the first
			// paragraph in the text box.
			ShapeComponent tgtDropCap = tgtMain.FindControl("dropcap").FirstOrDefault() as ShapeComponent;
			if (srcDropCap != null)
			{
				if (tgtDropCap == null)
					dropcap.Add("문단 첫 글자 장식", "있음", "없음", "문단 첫 글자 장식을 작성하지 않았습니다.", false);
				else
				{
					if (srcDropCap.DropCapStyle != tgtDropCap.DropCapStyle)
						dropcap.Add("모양", srcDropCap.DropCapStyle, tgtDropCap.DropCapStyle, "정답과 다릅니다.", false);

					CharShape src = srcDropCap.TextBox.Paragraphs[0].CharShapes[0].Shape;
					CharShape tgt = tgtDropCap.TextBox.Paragraphs[0].CharShapes[0].Shape;
					if (CommonAction.CheckCharFace(src.Faces[0].Name, tgt.Faces[0].Name))
						dropcap.Add("글꼴", src.Faces[0].Name.Face, tgt.Faces[0].Name.Face, "정답과 다릅니다.", false);

					if (src.ForegroundColor != tgt.ForegroundColor)
						dropcap.Add("글자색", src.ForegroundColor.ToColorString(), tgt.ForegroundColor.ToColorString(), "정답과 다릅니다.", false);

					// Line width and colour are compared only when both sides share the same line
					// type and that type is not "없음". Otherwise only the type difference, if any,
					// is reported.
					if (srcDropCap.LineFormat.LineType != tgtDropCap.LineFormat.LineType)
						dropcap.Add("선 종류", srcDropCap.LineFormat.LineType, tgtDropCap.LineFormat.LineType, "정답과 다릅니다.", false);
					else if (srcDropCap.LineFormat.LineType != "없음")
					{
						if (srcDropCap.LineFormat.LineWidth != tgtDropCap.LineFormat.LineWidth)
							dropcap.Add("선 굵기", srcDropCap.LineFormat.LineWidth, tgtDropCap.LineFormat.LineWidth, "정답과 다릅니다.", false);

						if (srcDropCap.LineFormat.LineColor != tgtDropCap.LineFormat.LineColor)
							dropcap.Add("선 색", srcDropCap.LineFormat.LineColor, tgtDropCap.LineFormat.LineColor, "정답과 다릅니다.", false);
					}

					if (srcDropCap.FillFormat.FillInfo != tgtDropCap.FillFormat.FillInfo)
						dropcap.Add("면 색", srcDropCap.FillFormat.FillInfo, tgtDropCap.FillFormat.FillInfo, "정답과 다릅니다.", false);

					if (srcDropCap.RightMargin != tgtDropCap.RightMargin)
						dropcap.Add("본문과의 간격", srcDropCap.RightMargin, tgtDropCap.RightMargin, "정답과 다릅니다.", false);
				}
			}
			dropcap.Score = dropcap.HasData ? 0 : dropcap.MaxScore;

			//
			// 그림 설정
			//
			CheckList picture = null;
			// Picture settings add no typing errors. Only a list is handed back, and only when the
			// answer page contains a picture.
			CheckPicture(srcMain, tgtMain, out picture);
			if (picture != null)
			{
				result.AddChild(picture);
				picture.Score = picture.HasData ? 0 : picture.MaxScore;
			}

			//
			// 각주 삽입
			//
			CheckList footnote = null;
			invalid_count += CheckFootnote(srcMain, tgtMain, value, out footnote);
			if (footnote != null)
			{
				result.AddChild(footnote);
				footnote.Score = footnote.HasData ? 0 : footnote.MaxScore;
			}

			//
			// 쪽 번호 삽입 (가운데 위치)
			//
			CheckList pagenumber = null;
			// The whole documents are passed here because pages 1 and 2 are inspected as well as
			// page 3.
			CheckPageNumber(_source, _target, out pagenumber);
			if (pagenumber != null)
			{
				result.AddChild(pagenumber);
				pagenumber.Score = pagenumber.HasData ? 0 : pagenumber.MaxScore;
			}

			//
			// 치명적인 실수(5개마다 5점 감점)
			//
			value.Score = Math.Max(value.MaxScore - (value.HasData ? (int)Math.Ceiling(Math.Max(invalid_count - 5, 0) / 5f) * 5 : 0), 0);

			//
			// 결과
			//
			_json_out_result = JsonConvert.SerializeObject(result);
			// The input score above lets the first five typing errors pass free, then deducts 5
			// points for each started group of five beyond that. For example, 12 errors give
			// ceil(7/5)=2 groups, so 10 points off, leaving 45 of 55; 6 errors already cost 5
			// points. No deduction is made when the input list has no entries, and the score never
			// goes below 0.
			return true;
		}

		/// <summary>
		/// Scores each candidate: +10 when ParaHead matches, +20 when the first-run face sizes
		/// match, plus ceil(100 × text similarity). For example, same head, different size and 0.8
		/// similarity gives 10+80=90. A score of 130 means everything matches and returns at once.
		/// Otherwise the first candidate with the highest score wins, and ties keep the earlier
		/// paragraph. With perfect set, only such an immediate match is returned. If every
		/// candidate scores 0, the result is null.
		/// </summary>
		private Paragraph FindParagraphInList(Paragraph source, List<Paragraph> list, bool perfect)
		{
			Paragraph best = null;
			int perc = 0;
			foreach (Paragraph x in list)
			{
				int prec = 0;
				if (source.ParaHead == x.ParaHead)
					prec += 10;

				if (source.CharShapes[0].Shape.FaceSize == x.CharShapes[0].Shape.FaceSize)
					prec += 20;

				// 문단 내용 매칭 비율
				double textp = source.Text.SimilarRatio(x.Text);
				prec += (int)Math.Ceiling(100 * textp);

				if (prec == 130)
					return x;

				if (prec > perc)
				{
					best = x;
					perc = prec;
				}
			}

			if (perfect == true)
				return null;

			return best;
		}

		/// <summary>
		/// Walks paragraphs from the one after start, or from the first paragraph when start is
		/// null, up to but not including end, or to the page end. A paragraph is kept when any
		/// supplied condition holds: head type, first-run face size, presence of a control with the
		/// given id, or text at least half similar. A null condition never matches, so passing none
		/// returns an empty list.
		/// </summary>
		private List<Paragraph> FindParagraph(Page page, Paragraph start = null, Paragraph end = null, string head = null, string size = null, string hasControl = null, string text = null)
		{
			List<Paragraph> list = new List<Paragraph>();
			Paragraph first = start == null ? page.Get(0) : start.Next;
			Paragraph last = end == null ? page.Get(page.Paragraphs.Count - 1).Next : end;
			for (Paragraph p = first; p != null && p != last; p = p.Next)
			{
				CharShape cs = p.CharShapes[0].Shape;
				bool vhead, vsize, vcontrol, vtext;
				vhead = CheckValue(p.ParaShape.HeadType, head);
				vsize = CheckValue(cs.FaceSize, size);
				vcontrol = hasControl != null && p.HasControl(hasControl);
				vtext = text != null && p.Text.SimilarRatio(text) >= 0.5;
				if (vhead || vsize || vcontrol || vtext)
					list.Add(p);
			}
			return list;
		}

		/// <summary>
		/// Same OR-filter as the page overload, applied to the given list in its own order with no
		/// start or end bounds.
		/// </summary>
		private List<Paragraph> FindParagraph(List<Paragraph> paragraphs, string head = null, string size = null, string hasControl = null, string text = null)
		{
			List<Paragraph> list = new List<Paragraph>();
			foreach (Paragraph p in paragraphs)
			{
				CharShape cs = p.CharShapes[0].Shape;
				bool vhead, vsize, vcontrol, vtext;
				vhead = CheckValue(p.ParaShape.HeadType, head);
				vsize = CheckValue(cs.FaceSize, size);
				vcontrol = hasControl != null && p.HasControl(hasControl);
				vtext = text != null && p.Text.SimilarRatio(text) >= 0.5;
				if (vhead || vsize || vcontrol || vtext)
					list.Add(p);
			}
			return list;
		}

		/// <summary>
		/// The condition is an operator prefix followed by an integer: "=1000" means exactly 1000,
		/// "&gt;1200" strictly greater, "&gt;=1200" inclusive, "!5" not equal. The "&lt;" and
		/// "&lt;=" forms work the same way. The two-character forms are caught inside the
		/// single-character cases. An unknown prefix yields false.
		/// </summary>
		private bool CheckValue(int value, string condition)
		{
			if (condition == null)
				return false;

			switch (condition[0])
			{
				case '=':
					return value == Convert.ToInt32(condition.Substring(1));

				case '!':
					return value != Convert.ToInt32(condition.Substring(1));

				case '>':
					if (condition.StartsWith(">="))
						return value >= Convert.ToInt32(condition.Substring(2));
					return value > Convert.ToInt32(condition.Substring(1));

				case '<':
					if (condition.StartsWith("<="))
						return value <= Convert.ToInt32(condition.Substring(2));
					return value < Convert.ToInt32(condition.Substring(1));
			}

			return false;
		}

		/// <summary>
		/// String conditions accept only "=" and "!" for ordinal (in)equality, and "~" for equality
		/// ignoring case under the current culture. Any other prefix yields false.
		/// </summary>
		private bool CheckValue(string value, string condition)
		{
			if (condition == null)
				return false;

			switch (condition[0])
			{
				case '=':
					return value == condition.Substring(1);

				case '!':
					return value != condition.Substring(1);

				case '~':
					return value.Equals(condition.Substring(1), StringComparison.CurrentCultureIgnoreCase);
			}

			return false;
		}

		/// <summary>
		/// Adds one entry per differing page-definition field. Values are compared exactly as
		/// stored, with no tolerance.
		/// </summary>
		private void CheckPageSetup(Page src, Page target, CheckList page)
		{
			SectionDefine.PageDef spd = src.PageDefine;
			SectionDefine.PageDef tpd = target.PageDefine;

			if (spd.Size != tpd.Size)
				page.Add("용지 크기", spd.Size, tpd.Size, "정답과 다릅니다.", false);

			if (spd.Direction != tpd.Direction)
				page.Add("용지 방향", spd.Direction, tpd.Direction, "정답과 다릅니다.", false);

			if (spd.LeftMargin != tpd.LeftMargin)
				page.Add("왼쪽 여백", spd.LeftMargin, tpd.LeftMargin, "정답과 다릅니다.", false);

			if (spd.RightMargin != tpd.RightMargin)
				page.Add("오른쪽 여백", spd.RightMargin, tpd.RightMargin, "정답과 다릅니다.", false);

			if (spd.TopMargin != tpd.TopMargin)
				page.Add("위쪽 여백", spd.TopMargin, tpd.TopMargin, "정답과 다릅니다.", false);

			if (spd.BottomMargin != tpd.BottomMargin)
				page.Add("아래쪽 여백", spd.BottomMargin, tpd.BottomMargin, "정답과 다릅니다.", false);

			if (spd.HeadMargin != tpd.HeadMargin)
				page.Add("머리말 여백", spd.HeadMargin, tpd.HeadMargin, "정답과 다릅니다.", false);

			if (spd.FootMargin != tpd.FootMargin)
				page.Add("꼬리말 여백", spd.FootMargin, tpd.FootMargin, "정답과 다릅니다.", false);

			if (spd.BindingMargin != tpd.BindingMargin)
				page.Add("제본 여백", spd.BindingMargin, tpd.BindingMargin, "정답과 다릅니다.", false);
		}

		/// <summary>
		/// Reports each attribute that differs between the answer shape sc and the submission shape
		/// tc for one run of text. Each difference becomes its own entry, so a single run can add
		/// many entries. Nothing is added when the run text is null or empty.
		/// </summary>
		private void CheckCharShape(string prevText, string targetText, string nextText, CharShape sc, CharShape tc, CheckList result)
		{
			if (String.IsNullOrEmpty(targetText) == true)
				return;

			// The message shows the run between its up-to-three-character neighbours, each part
			// HTML-encoded before it is placed in its span.
			string pptext = "<span class='prefix_postfix'>" + WebUtility.HtmlEncode(prevText) + "</span>"
				+ "<span class='target_char'>" + WebUtility.HtmlEncode(targetText) + "</span>"
				+ "<span class='prefix_postfix'>" + WebUtility.HtmlEncode(nextText) + "</span>";

			// Reporting uses only the first face slot of each shape, unlike IsValid, which picks
			// slots per character language.
			CharShape.Face sf = sc.Faces[0];
			CharShape.Face tf = tc.Faces[0];
			if (CommonAction.CheckCharFace(sf.Name, tf.Name) == true)
			{
				result.Add("글꼴", sf.Name.Face, tf.Name.Face, "'" + pptext + "'의 글꼴이 정답과 다릅니다.", false);
			}

			if (sc.FaceSize != tc.FaceSize)
			{
				result.Add("글꼴 크기"
					, Constants.PointTopt(sc.FaceSize, 0), Constants.PointTopt(tc.FaceSize, 0)
					, "'" + pptext + "'의 글꼴 크기가 정답과 다릅니다.", false);
			}

			if (sf.Scale != tf.Scale)
			{
				result.Add("상대 크기"
					, sf.Scale.ToString() + "%", tf.Scale.ToString() + "%"
					, "'" + pptext + "'의 상대 크기가 정답과 다릅니다.", false);
			}

			if (sf.Width != tf.Width)
			{
				result.Add("장평"
					, sf.Width.ToString() + "%", tf.Width.ToString() + "%"
					, "'" + pptext + "'의 장평이 정답과 다릅니다.", false);
			}

			if (sf.Offset != tf.Offset)
			{
				result.Add("글자 위치"
					, sf.Offset.ToString() + "%", tf.Offset.ToString() + "%"
					, "'" + pptext + "'의 글자 위치가 정답과 다릅니다.", false);
			}

			if (sf.SBL != tf.SBL)
			{
				result.Add("자간"
					, sf.SBL.ToString() + "%", tf.SBL.ToString() + "%"
					, "'" + pptext + "'의 자간이 정답과 다릅니다.", false);
			}

			if (sc.IsBold != tc.IsBold)
			{
				result.Add("진하게"
					, sc.IsBold ? "예" : "아니오", tc.IsBold ? "예" : "아니오"
					, "'" + pptext + "'의 진하게 속성이 정답과 다릅니다.", false);
			}

			if (sc.IsItalic != tc.IsItalic)
			{
				result.Add("기울임"
					, sc.IsItalic ? "예" : "아니오", tc.IsItalic ? "예" : "아니오"
					, "'" + pptext + "'의 기울임 속성이 정답과 다릅니다.", false);
			}

			if (sc.HasUnderline != tc.HasUnderline)
			{
				result.Add("밑줄"
					, sc.HasUnderline ? "예" : "아니오", tc.HasUnderline ? "예" : "아니오"
					, "'" + pptext + "'의 밑줄 속성이 정답과 다릅니다.", false);
			}

			if (sc.HasStroke != tc.HasStroke)
			{
				result.Add("취소선"
					, sc.HasStroke ? "예" : "아니오", tc.HasStroke ? "예" : "아니오"
					, "'" + WebUtility.HtmlEncode(targetText) + "'의 취소선 속성이 정답과 다릅니다.", false);
			}

			if (sc.BorderType != tc.BorderType)
			{
				result.Add("외곽선"
					, sc.BorderType, tc.BorderType
					, "'" + pptext + "'의 외곽선 속성이 정답과 다릅니다.", false);
			}

			if (sc.ShadowInfo != tc.ShadowInfo)
			{
				result.Add("그림자/양각/음각"
					, sc.ShadowInfo, tc.ShadowInfo
					, "'" + pptext + "'의 그림자/양각/음각 속성이 정답과 다릅니다.", false);
			}

			// Subscript is checked only when superscript matches, so at most one of the two
			// entries appears per run.
			if (sc.IsSuperscript != tc.IsSuperscript)
			{
				result.Add("위 첨자"
					, sc.IsSuperscript ? "예" : "아니오", tc.IsSuperscript ? "예" : "아니오"
					, "'" + pptext + "'의 위 첨자 속성이 정답과 다릅니다.", false);
			}
			else if (sc.IsSubscript != tc.IsSubscript)
			{
				result.Add("아래 첨자"
					, sc.IsSubscript ? "예" : "아니오", tc.IsSubscript ? "예" : "아니오"
					, "'" + pptext + "'의 아래 첨자 속성이 정답과 다릅니다.", false);
			}

			if (sc.ForegroundColor != tc.ForegroundColor)
			{
				result.Add("글꼴 색상"
					, sc.ForegroundColor.ToColorString(), tc.ForegroundColor.ToColorString()
					, "'" + pptext + "'의 색이 정답과 다릅니다.", false);
			}

			if (sc.BackgroundColor != tc.BackgroundColor)
			{
				result.Add("음영"
					, sc.BackgroundColor.ToColorString(), tc.BackgroundColor.ToColorString()
					, "'" + pptext + "'의 음영이 정답과 다릅니다.", false);
			}

			if (sc.EmphasisType != tc.EmphasisType)
			{
				result.Add("강조점"
					, sc.EmphasisType, tc.EmphasisType
					, "'" + pptext + "'의 강조점이 정답과 다릅니다.", false);
			}
		}

		/// <summary>
		/// Aligns the two paragraph texts character by character while tracking which character run
		/// applies on each side. Formatting mismatches are collected into runs and then reported
		/// once per run through CheckCharShape. Both paragraphs must have at least one character
		/// run, since index 0 is read before the loop.
		/// </summary>
		private void CheckCharShapes(Paragraph src, Paragraph target, CheckList result)
		{
			List<InvalidCharShape> ilist = new List<InvalidCharShape>();
			Paragraph.ParaCharShape[] scs = src.CharShapes;
			Paragraph.ParaCharShape[] tcs = target.CharShapes;
			string stext = src.Text;
			string ttext = target.Text;
			int si = 0;
			int ti = 0;
			int srcsetId = 0;
			int srcsetIndex = 0;
			int trgsetId = 0;
			int trgsetIndex = 0;
			Paragraph.ParaCharShape srcset = scs[srcsetId];
			Paragraph.ParaCharShape trgset = tcs[trgsetId];
			// The walk stops as soon as either text ends, so characters beyond the shorter text
			// are never format-checked.
			while (si< stext.Length && ti < ttext.Length)
			{
				if (stext[si] == ttext[ti])
				{
					// 찾지 않음
					if (InvalidCharShape.IsValid(stext[si], ttext[ti], srcset.Shape, trgset.Shape) == false)
					{
						var last = ilist.LastOrDefault();
						if (last != null && last.IsAttachable(ti, trgset.Shape) == true)
							last.Attach(ti, ttext[ti].ToString());
						else
							ilist.Add(new InvalidCharShape(ti, ttext[ti].ToString(), srcset.Shape, trgset.Shape));
					}
					si++;
					ti++;
				}
				else
				{
					// On a character mismatch, the side with more characters left is treated as
					// having an extra character, and only that side advances. For example, with
					// source "abcd" and target "abd" at index 2, 2 characters remain versus 1, so
					// source skips 'c' and the two 'd's then align. With equal remainders the pair
					// is treated as a substitution, and its formatting is still compared.
					int srem = stext.Length - si;
					int trem = ttext.Length - ti;

					if (srem > trem)
					{
						si++;
					}
					else if (srem < trem)
					{
						ti++;
					}
					else
					{
						// 찾지 않음
						if (InvalidCharShape.IsValid(stext[si], ttext[ti], srcset.Shape, trgset.Shape) == false)
						{
							var last = ilist.LastOrDefault();
							if (last != null && last.IsAttachable(ti, trgset.Shape) == true)
								last.Attach(ti, ttext[ti].ToString());
							else
								ilist.Add(new InvalidCharShape(ti, ttext[ti].ToString(), srcset.Shape, trgset.Shape));
						}

						si++;
						ti++;
					}
				}

				// The current run switches once the position passes the run's start plus its text
				// length, and the new run's start is recorded. For example, with runs "AB" and
				// "CD", reaching index 2 moves to the second run starting at 2. The last run is
				// kept until the text ends.
				if (si >= srcsetIndex + srcset.Text.Length && srcsetId < scs.Length - 1)
				{
					srcsetIndex = si;
					srcset = scs[++srcsetId];
				}
				if (ti >= trgsetIndex + trgset.Text.Length && trgsetId < tcs.Length - 1)
				{
					trgsetIndex = ti;
					trgset = tcs[++trgsetId];
				}
			}

			// Adds up to three characters of context on each side of a run. Context is left empty
			// when the text on that side is too short.
			foreach (InvalidCharShape ic in ilist)
			{
				int with_prev = ic.StartIndex - 3;
				int with_next = ic.LastIndex + 4;
				string prev = with_prev >= 0 ? ttext.Substring(with_prev, 3) : string.Empty;
				string next = with_next <= ttext.Length ? ttext.Substring(ic.LastIndex + 1, 3) : string.Empty;
				CheckCharShape(prev, ic.Text, next, ic.Source, ic.Target, result);
			}
		}

		/// <summary>
		/// Checks title formatting, alignment, text, the "tdut" subtext control and the bookmark.
		/// Returns the number of typing errors found.
		/// </summary>
		private int CheckTitle(Paragraph src, Paragraph target, CheckList title, CheckList input)
		{
			int invalid_count = 0;

			if (target == null)
			{
				title.Add("제목", src.Text, null, "제목이 없습니다.", false);

				CheckList tv = new CheckList("제목");
				tv.Add("제목", src.Text, null, "제목을 작성하지 않았습니다.", true);
				input.AddChild(tv);

				string[] lines = src.Text.Split(new char[] { ' ', '\t', '\n' });
				// A missing title counts every piece of its text split on space, tab or newline as
				// an error. Empty pieces from doubled separators count too: "A  B" gives 3.
				invalid_count = lines.Length;
			}
			else
			{
				CheckCharShapes(src, target, title);

				if (src.ParaShape.HorizontalAlign != target.ParaShape.HorizontalAlign)
					title.Add("정렬", src.ParaShape.HorizontalAlign, target.ParaShape.HorizontalAlign, "정답과 다릅니다.", false);

				if (src.Text != target.Text)
				{
					// The Score of the list returned by Difference.Diff is taken as the error
					// count, then cleared to 0 so the diff list adds nothing when scored as part
					// of the input tree.
					CheckList diff = Difference.Diff(src.Text, target.Text);
					diff.Name = "제목";
					invalid_count += diff.Score;
					diff.Score = 0;
					input.AddChild(diff);
				}

				// 덧말
				Subtext stss = src.GetControl("tdut", 1) as Subtext;
				// Only the first control with each id is compared. When the submission has no
				// subtext, the answer's text is reported as missing.
				Subtext ttss = target.GetControl("tdut", 1) as Subtext;
				if (ttss == null)
				{
					title.Add("덧말", stss.SubText, null, "덧말을 작성하지 않았습니다.", false);
				}
				else
				{
					if (stss.SubText != ttss.SubText)
						title.Add("덧말", stss.SubText, ttss.SubText, "정답과 다릅니다.", false);

					if (stss.Position != ttss.Position)
						title.Add("덧말 위치", stss.Position, ttss.Position, "정답과 다릅니다.", false);
				}

				// 책갈피
				Anchor ssm = src.GetControl("bokm", 1) as Anchor;
				// A submission bookmark is first looked for as an Anchor under "bokm". Failing
				// that, it falls back to a Bookmark under "%bmk". Either way only the Name is
				// compared with the answer anchor.
				Anchor tsm = target.GetControl("bokm", 1) as Anchor;
				if (tsm == null)
				{
					Bookmark tm = target.GetControl("%bmk", 1) as Bookmark;
					if (tm != null)
					{
						if (ssm.Name != tm.Name)
							title.Add("책갈피", ssm.Name, tm.Name, "정답과 다릅니다.", false);
					}
					else
					{
						title.Add("책갈피", ssm.Name, null, "책갈피를 작성하지 않았습니다.", false);
					}
				}
				else
				{
					if (ssm.Name != tsm.Name)
						title.Add("책갈피", ssm.Name, tsm.Name, "정답과 다릅니다.", false);
				}
			}

			return invalid_count;
		}

		/// <summary>
		/// Works like CheckTitle without subtext or bookmark checks. Formatting and alignment
		/// differences go into a child list named after the heading, attached only when it has
		/// entries. Text differences go to the input list.
		/// </summary>
		private int CheckSubtitle(string name, Paragraph src, Paragraph target, CheckList title, CheckList input)
		{
			int invalid_count = 0;

			if (target == null)
			{
				title.Add(name, src.Text, null, name + "이 없습니다.", false);

				CheckList tv = new CheckList(name);
				tv.Add(name, src.Text, null, name + "을 작성하지 않았습니다.", true);
				input.AddChild(tv);

				string[] words = src.Text.Split(new char[] { ' ', '\t', '\n' });
				invalid_count = words.Length;
			}
			else
			{
				CheckList s = new CheckList(name);
				CheckCharShapes(src, target, s);

				if (src.ParaShape.HorizontalAlign != target.ParaShape.HorizontalAlign)
					s.Add("정렬", src.ParaShape.HorizontalAlign, target.ParaShape.HorizontalAlign, "정답과 다릅니다.", false);

				if (src.Text != target.Text)
				{
					CheckList diff = Difference.Diff(src.Text, target.Text);
					diff.Name = name;
					invalid_count += diff.Score;
					diff.Score = 0;
					input.AddChild(diff);
				}

				if (s.HasData == true)
					title.AddChild(s);
			}
			return invalid_count;
		}

		/// <summary>
		/// Grades body paragraphs one by one for formatting and numbering, then compares the whole
		/// body text at once for typing errors. The answer body is every paragraph after the title
		/// whose first run is exactly 1000, minus the headings. The submission side is what
		/// targetPage.List returns for the submission title, minus its headings.
		/// </summary>
		private int CheckBody(Page srcPage, Page targetPage, Paragraph srcTitle, Paragraph targetTitle, List<Paragraph> srcRemove, List<Paragraph> targetRemove, CheckList format, CheckList parahead, CheckList input)
		{
			List<Paragraph> list = FindParagraph(srcPage, srcTitle, null, null, "=1000", null);

			if (srcRemove != null)
			{
				foreach (var p in srcRemove)
					list.Remove(p);
			}

			List<Paragraph> tgtList = new List<Paragraph>(targetPage.List(targetTitle));
			if (targetRemove != null)
			{
				foreach (var p in targetRemove)
					tgtList.Remove(p);
			}

			// 오타 문제
			// 오인식을 위해 재조정
			List<Paragraph> tgtMixList = new List<Paragraph>();

			StringBuilder pptexts = new StringBuilder();
			foreach (Paragraph p in list)
			{
				pptexts.AppendLine(p.Text);

				// Each answer paragraph takes its best match from the remaining submission
				// paragraphs, and the match is removed afterwards. So no submission paragraph is
				// graded twice, and later answer paragraphs choose from what is left.
				Paragraph tgt = FindParagraphInList(p, tgtList, false);
				if (tgt == null) continue;

				// Labels the list with the first 24 characters of the matched text plus an
				// ellipsis, or with its index when the text is blank.
				string title = string.IsNullOrEmpty(tgt.Text.Trim()) ? tgt.Index.ToString() + "번째 문단" : tgt.Text.Length > 24 ? tgt.Text.Substring(0, 24) + "…" : tgt.Text;
				CheckList cl = new CheckList(title);
				if (p.ParaShape.LineSpacing != tgt.ParaShape.LineSpacing)
					cl.Add("본문 줄간격", p.ParaShape.LineSpacing, tgt.ParaShape.LineSpacing, "정답과 다릅니다.", false);

				if (String.IsNullOrEmpty(p.Text.Trim()) == false || String.IsNullOrEmpty(tgt.Text.Trim()) == false)
				{
					CheckCharShapes(p, tgt, cl);
					if (p.ParaShape.HorizontalAlign != tgt.ParaShape.HorizontalAlign)
						cl.Add("본문 정렬", p.ParaShape.HorizontalAlign, tgt.ParaShape.HorizontalAlign, "정답과 다릅니다.", false);

					if (cl.HasResult == true)
						format.AddChild(cl);
				}

				// Numbering is checked only for answer paragraphs that have ParaHead text. Marker
				// text, width and alignment are compared at each side's own numbering stage.
				if (String.IsNullOrEmpty(p.ParaHead) == false)
				{
					ParaShape spa = p.ParaShape;
					ParaShape tpa = tgt.ParaShape;

					string lastText = tgt.Text.Length > 24 ? tgt.Text.Substring(0, 24) + "…" : tgt.Text;
					CheckList head = new CheckList(lastText);
					if (spa.Numbering != null)
					{
						if (tpa.Numbering == null)
						{
							head.Add("문단 번호", p.ParaHead, tgt.ParaHead, "문단 번호를 적용하지 않았습니다.", false);
						}
						else
						{
							Numbering.Stage sns = spa.Numbering[spa.Stage];
							Numbering.Stage tns = tpa.Numbering[tpa.Stage];

							if (p.ParaHead != tgt.ParaHead)
								head.Add("문단 번호", p.ParaHead, tgt.ParaHead, "정답과 다릅니다.", false);

							if (sns.Width != tns.Width)
								head.Add("왼쪽 여백", Constants.PointTopt(sns.Width, 0), Constants.PointTopt(tns.Width, 0), "정답과 다릅니다.", false);

							if (sns.Align != tns.Align)
								head.Add("문단 번호 위치 정렬", sns.Align, tns.Align, "정답과 다릅니다.", false);
						}
					}

					if (spa.LineSpacing != tpa.LineSpacing)
						head.Add("줄 간격", spa.LineSpacing, tpa.LineSpacing, "정답과 다릅니다.", false);

					if (head.HasResult == true)
						parahead.AddChild(head);
				}

				// Matched and unmatched submission paragraphs are merged and sorted by Index. This
				// way the text comparison below follows document order and still includes
				// paragraphs the student added.
				tgtList.Remove(tgt);
				tgtMixList.Add(tgt);
			}
			foreach (var x in tgtList)
				tgtMixList.Add(x);
			tgtMixList.Sort((Paragraph a, Paragraph b) =>
			{
				if (a.Index < b.Index) return -1;
				else if (a.Index > b.Index) return 1;
				return 0;
			});
			StringBuilder ttexts = new StringBuilder();
			foreach (Paragraph tgt in tgtMixList)
				ttexts.AppendLine(tgt.Text);

			if (pptexts.Length > Environment.NewLine.Length) pptexts.Remove(pptexts.Length - Environment.NewLine.Length, Environment.NewLine.Length);
			if (ttexts.Length > Environment.NewLine.Length) ttexts.Remove(ttexts.Length - Environment.NewLine.Length, Environment.NewLine.Length);


			string stext = pptexts.ToString();
			string ttext = ttexts.ToString();
			int invalid_count;
			// Identical joined texts count as zero errors. Otherwise the diff list is attached
			// only when it reports at least one error.
			if (stext != ttext)
			{
				CheckList diff = Difference.Diff(stext, ttext);
				diff.Name = "본문";
				int tmp_invalid = diff.Score;
				diff.Score = 0;
				if (tmp_invalid > 0)
					input.AddChild(diff);
				invalid_count = tmp_invalid;
			}
			else
				invalid_count = 0;

			return invalid_count;
		}

		/// <summary>
		/// Returns 0 with a null header list when the answer has no header. A missing submission
		/// header counts every split piece of the answer header text as an error. Otherwise texts
		/// are diffed, the first paragraphs' character runs are compared, and container alignment
		/// is checked.
		/// </summary>
		private int CheckHeader(Page src, Page target, CheckList input, out CheckList header)
		{
			CheckList result = new CheckList("머리말", 10);

			header = null;

			if (src.Header == null)
				return 0;

			int invalid = 0;

			if (target.Header == null)
			{
				result.Add("머리말", "있음", "없음", "머리말을 작성하지 않았습니다.", false);

				CheckList diff = new CheckList("머리말");
				diff.Add("머리말", src.Header.Container.Text, null, "머리말을 작성하지 않았습니다.", true);
				input.AddChild(diff);

				string[] words = src.Header.Container.Text.Split(new char[] { ' ', '\t', '\n' });
				invalid = words.Length;
			}
			else
			{
				ListHeader sh = src.Header.Container;
				ListHeader th = target.Header.Container;
				if (sh.Text != th.Text)
				{
					CheckList diff = Difference.Diff(sh.Text, th.Text);
					diff.Name = "머리말";
					invalid = diff.Score;
					diff.Score = 0;
					input.AddChild(diff);
				}

				CheckCharShapes(sh.Paragraphs[0], th.Paragraphs[0], result);

				if (sh.ParagraphFormat.HorizontalAlign != th.ParagraphFormat.HorizontalAlign)
					result.Add("정렬", sh.ParagraphFormat.HorizontalAlign, th.ParagraphFormat.HorizontalAlign, "정답과 다릅니다.", false);
			}
			header = result;
			return invalid;
		}

		/// <summary>
		/// Compares the first "tbl " control of each page cell by cell. Formatting goes to format,
		/// borders and merging go to border, fills go to background, and typed text goes to a "표"
		/// input list. Returns the number of cells counted as typing errors.
		/// </summary>
		private int CheckTable(Page src, Page target, CheckList format, CheckList border, CheckList background, CheckList input)
		{
			TableComponent ssc = src.GetControl("tbl ", 1) as TableComponent;
			TableComponent tsc = target.GetControl("tbl ", 1) as TableComponent;
			int invalid_count = 0;

			// 표 자체가 없는 경우
			if (tsc == null)
			{
				format.Add("표", "있음", "없음", "표를 작성하지 않았습니다.", false);
				border.Add("표", "있음", "없음", "표를 작성하지 않았습니다.", false);
				background.Add("표", "있음", "없음", "표를 작성하지 않았습니다.", false);

				CheckList tmp_diff = new CheckList("표");
				tmp_diff.Description = ssc.MakeHTML("incorrect_table");
				// A missing submission table counts one error per unmerged answer cell. For
				// example, a 3×4 table with 2 merged cells gives 10.
				for (int r = 0; r < ssc.RowCount; r++)
				{
					for (int c = 0; c < ssc.ColumnCount; c++)
					{
						ListHeader shd = ssc.GetCell(r, c);
						if (shd.IsMerged == true)
							continue;

						invalid_count++;
					}
				}

				tmp_diff.Add("표", null, null, "표를 작성하지 않았습니다. (총 " + invalid_count.ToString() + " 개의 셀)", false);
				input.AddChild(tmp_diff);
			}
			else
			{
				CheckList ic = new CheckList("표");
				ListHeader[][] scell = ssc.CellTable;
				ListHeader[][] tcell = tsc.CellTable;

				// scol holds the answer's row count and ccol its column count. Rows and columns
				// are walked over the answer's grid.
				int scol = ssc.RowCount;
				int ccol = ssc.ColumnCount;
				for (int row = 0; row < scol; row++)
				{
					if (row >= tsc.RowCount)
					{
						// A whole missing row costs one error per answer column.
						ic.Add(string.Format("{0}행", (row + 1)), ssc.GetRow(row), null, string.Format("{0}행을 입력하지 않았습니다.", (row + 1)), true);

						invalid_count += ccol;
					}
					else
					{
						for (int col = 0; col < ccol; col++)
						{
							string place = string.Format("{0}행 {1}열", (row + 1), (col + 1));

							if (col >= tsc.ColumnCount)
							{
								ic.Add(place, scell[row][col].Text, null, place + "을 입력하지 않았습니다.", true);
								invalid_count++;
								continue;
							}

							ListHeader shd = scell[row][col];
							ListHeader thd = tcell[row][col];

							// For a merged answer cell, only whether the submission cell is merged
							// too is checked. Its text and formatting are not compared, and it
							// never counts as an error.
							if (shd.IsMerged == true)
							{
								if (thd.IsMerged == false)
									border.Add(place + " 병합", "예", "아니오", "정답과 다릅니다.", false);
								continue;
							}

							// A cell adds at most one error, however many of its characters
							// differ.
							if (!CheckCell(place, shd, thd, format, border, background, ic))
								++invalid_count;
						}

						// 원본 파일에 열이 추가로 있으면 입력 벌점..
						for (int col = ccol; col < tsc.ColumnCount; col++)
						{
							// Each extra submission column in a row counts as one error.
							string place = string.Format("{0}행 {1}열", (row + 1), (col + 1));
							ListHeader th = tcell[row][col];

							ic.Add(place, null, th.Text, "열을 추가로 입력했습니다.", true);
							invalid_count++;
						}
					}
				}

				// 원본 파일에 행이 추가로 있음.. , 입력 벌점은?
				for (int row = scol; row < tsc.RowCount; row++)
				{
					// Each extra submission row costs one error per submission column.
					ic.Add(string.Format("{0}행", (row + 1)), tsc.GetRow(row), null, string.Format("{0}행을 추가로 입력했습니다.", (row + 1)), true);

					invalid_count += tsc.ColumnCount;
				}

				input.AddChild(ic);
			}
			return invalid_count;
		}

		/// <summary>
		/// Compares one cell's first-paragraph character runs, alignment, five borders and fill.
		/// Returns false only when the cell texts differ, recording that text difference in
		/// tableInput.
		/// </summary>
		private bool CheckCell(string name, ListHeader src, ListHeader target, CheckList format, CheckList border, CheckList background, CheckList tableInput)
		{
			CheckList charshape = new CheckList();

			CheckCharShapes(src.Paragraphs[0], target.Paragraphs[0], charshape);
			// Character-shape entries are collected in a separate list, then added to format with
			// the cell position prefixed to their names.
			format.Add(charshape.PrefixName(name + " "));

			ParaShape sp = src.ParagraphFormat;
			ParaShape tp = target.ParagraphFormat;
			if (sp.HorizontalAlign != tp.HorizontalAlign)
				format.Add(name + " 정렬", sp.HorizontalAlign, tp.HorizontalAlign, "정답과 다릅니다.", false);

			BorderFill sb = src.CellBorderFill;
			BorderFill tb = target.CellBorderFill;
			if (sb.BorderLeft != tb.BorderLeft)
				border.Add(name + " 왼쪽 테두리", sb.BorderLeft.ToString(), tb.BorderLeft.ToString(), "정답과 다릅니다.", false);

			if (sb.BorderTop != tb.BorderTop)
				border.Add(name + " 위쪽 테두리", sb.BorderTop.ToString(), tb.BorderTop.ToString(), "정답과 다릅니다.", false);

			if (sb.BorderRight != tb.BorderRight)
				border.Add(name + " 오른쪽 테두리", sb.BorderRight.ToString(), tb.BorderRight.ToString(), "정답과 다릅니다.", false);

			if (sb.BorderBottom != tb.BorderBottom)
				border.Add(name + " 아래쪽 테두리", sb.BorderBottom.ToString(), tb.BorderBottom.ToString(), "정답과 다릅니다.", false);

			if (sb.BorderDiagonal != tb.BorderDiagonal)
				border.Add(name + " 대각선 테두리", sb.BorderDiagonal.ToString(), tb.BorderDiagonal.ToString(), "정답과 다릅니다.", false);


			// Fill details are compared only when both fill types match, using the field that
			// belongs to that type. Other fill types get no detail check.
			if (sb.FillType != tb.FillType)
				background.Add(name + " 배경", sb.FillType, tb.FillType, "정답과 다릅니다.", false);
			else
			{
				switch (sb.FillType)
				{
					case "색":
						if (sb.ColorInfo.BackgroundColor != tb.ColorInfo.BackgroundColor)
							background.Add(name + " 배경", sb.ColorInfo.BackgroundColor.ToColorString(), tb.ColorInfo.BackgroundColor.ToColorString(), "정답과 다릅니다.", false);
						break;

					case "그러데이션":
						if (sb.GradientInfo != tb.GradientInfo)
							background.Add(name + " 배경", sb.GradientInfo.ToString(), tb.GradientInfo.ToString(), "정답과 다릅니다.", false);
						break;

					case "그림":
						if (sb.ImageInfo.Binary.Extension != tb.ImageInfo.Binary.Extension)
							background.Add(name + " 배경 그림", sb.ImageInfo.Binary.Extension, tb.ImageInfo.Binary.Extension, "정답과 다릅니다.", false);
						break;
				}
			}

			if (src.Text != target.Text)
			{
				tableInput.Add(name, src.Text, target.Text, "정답과 다릅니다.", true);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares the first "$pic" control on each page. The output list is null when the answer
		/// has none. A missing submission picture yields a single entry and no further checks.
		/// </summary>
		private void CheckPicture(Page src, Page target, out CheckList picture)
		{
			CheckList th = new CheckList("그림", 20);

			PictureComponent spc = src.GetControl("$pic", 1) as PictureComponent;
			if (spc == null)
			{
				picture = null;
				return;
			}

			PictureComponent tpc = target.GetControl("$pic", 1) as PictureComponent;
			if (tpc == null)
			{
				th.Add("그림", "있음", "없음", "그림을 삽입하지 않았습니다.", false);
				picture = th;
				return;
			}

			// File extensions are compared ignoring case. Size and margins must match exactly,
			// while crop values only need to fall within a tolerance.
			if (string.Equals(spc.Image.Extension, tpc.Image.Extension, StringComparison.OrdinalIgnoreCase) == false)
				th.Add("그림 파일", spc.Image.Extension, tpc.Image.Extension, "정답과 다릅니다.", false);

			if (spc.Image.IsEmbeding != tpc.Image.IsEmbeding)
				th.Add("문서에 포함", spc.Image.IsEmbeding ? "예" : "아니오", tpc.Image.IsEmbeding ? "예" : "아니오", "정답과 다릅니다.", false);

			if (spc.Size != tpc.Size)
				th.Add("그림 크기", spc.Size, tpc.Size, "정답과 다릅니다.", false);

			if (spc.LeftMargin != tpc.LeftMargin)
				th.Add("왼쪽 여백", spc.LeftMargin, tpc.LeftMargin, "정답과 다릅니다.", false);

			if (spc.RightMargin != tpc.RightMargin)
				th.Add("오른쪽 여백", spc.RightMargin, tpc.RightMargin, "정답과 다릅니다.", false);

			if (spc.TopMargin != tpc.TopMargin)
				th.Add("위쪽 여백", spc.TopMargin, tpc.TopMargin, "정답과 다릅니다.", false);

			if (spc.BottomMargin != tpc.BottomMargin)
				th.Add("아래쪽 여백", spc.BottomMargin, tpc.BottomMargin, "정답과 다릅니다.", false);

			// 원본 이미지 크기에 2.5% 범위를 허용
			if (IsInRange(spc.CropLeft, tpc.CropLeft, spc.InitialWidth, 0.025) == false)
				th.Add("왼쪽 자르기", Constants.PointTomm(spc.CropLeft, 2), Constants.PointTomm(tpc.CropLeft, 2), "정답과 차이가 큽니다.", false);

			if (IsInRange(spc.CropRight, tpc.CropRight, spc.InitialWidth, 0.025) == false)
				th.Add("오른쪽 자르기", Constants.PointTomm(spc.CropRight, 2), Constants.PointTomm(tpc.CropRight, 2), "정답과 차이가 큽니다.", false);

			if (IsInRange(spc.CropTop, tpc.CropTop, spc.InitialHeight, 0.025) == false)
				th.Add("위쪽 자르기", Constants.PointTomm(spc.CropTop, 2), Constants.PointTomm(tpc.CropTop, 2), "정답과 차이가 큽니다.", false);

			if (IsInRange(spc.CropBottom, tpc.CropBottom, spc.InitialHeight, 0.025) == false)
				th.Add("아래쪽 자르기", Constants.PointTomm(spc.CropBottom, 2), Constants.PointTomm(tpc.CropBottom, 2), "정답과 차이가 큽니다.", false);

			picture = th;
			return;
		}

		/// <summary>
		/// Pairs answer and submission footnotes by their order on the page and returns the
		/// typing-error count. The list is handed back only when the answer has footnotes. Entries
		/// are numbered in their names only when there is more than one.
		/// </summary>
		private int CheckFootnote(Page src, Page target, CheckList input, out CheckList footnote)
		{
			CheckList list = new CheckList("각주", 5);

			FootNote[] sfootnotes = src.FindControl("fn  ").Select(c => c as FootNote).ToArray();
			FootNote[] tfootnotes = target.FindControl("fn  ").Select(c => c as FootNote).ToArray();
			int ti = 0;
			for (int i = 0; i < sfootnotes.Length; ++i)
			{
				string iname = sfootnotes.Length == 1 ? "각주" : string.Format("각주 {0}", i + 1);
				FootNote sfootnote = sfootnotes[i];
				if (tfootnotes.Length <= i)
				{
					list.Add(iname
						, string.Format("{0} {1}", sfootnote.NoteNumbering, sfootnote.Container.Text)
						, null
						, "각주를 작성하지 않았습니다.", false);

					CheckList diff = new CheckList(iname);
					diff.Add("입력", sfootnote.Container.Text, null, "각주를 작성하지 않았습니다.", true);
					input.AddChild(diff);

					string[] words = sfootnote.Container.Text.Split(new char[] { ' ', '\t', '\n' });
					// A missing footnote counts each split piece of its answer text as an error,
					// as for a missing title.
					ti += words.Length;
				}
				else
				{
					FootNote tfootnote = tfootnotes[i];
					if (sfootnote.NoteNumbering != tfootnote.NoteNumbering)
						list.Add(iname + " 번호"
							, sfootnote.NoteNumbering, tfootnote.NoteNumbering
							, "정답과 다릅니다.", false);

					CheckCharShapes(sfootnote.Container.Paragraphs[0], tfootnote.Container.Paragraphs[0], list);

					if (sfootnote.Container.Text != tfootnote.Container.Text)
					{
						CheckList diff = Difference.Diff(sfootnote.Container.Text, tfootnote.Container.Text);
						diff.Name = iname;
						ti += diff.Score;
						diff.Score = 0;
						input.AddChild(diff);
					}
				}
			}

			footnote = sfootnotes.Length == 0 ? null : list;
			return ti;
		}

		private int CheckEndnote(Page src, Page target, CheckList input, out CheckList endnote)
		{
			CheckList list = new CheckList("미주", 5);

			EndNote[] sendnotes = src.FindControl("en  ").Select(c => c as EndNote).ToArray();
			EndNote[] tendnotes = target.FindControl("en  ").Select(c => c as EndNote).ToArray();
			int ti = 0;
			for (int i = 0; i < sendnotes.Length; ++i)
			{
				string iname = sendnotes.Length == 1 ? "미주" : string.Format("미주 {0}", i + 1);
				EndNote sendnote = sendnotes[i];
				if (tendnotes.Length <= i)
				{
					list.Add(iname, string.Format("{0} {1}", sendnote.NoteNumbering, sendnote.Container.Text), null, "미주를 작성하지 않았습니다.", false);

					CheckList diff = new CheckList(iname);
					diff.Add("입력", sendnote.Container.Text, null, "미주를 작성하지 않았습니다.", true);
					input.AddChild(diff);

					string[] words = sendnote.Container.Text.Split(new char[] { ' ', '\t', '\n' });
					ti += words.Length;
				}
				else
				{
					EndNote tendnote = tendnotes[i];
					if (sendnote.NoteNumbering != tendnote.NoteNumbering)
						list.Add(iname + " 번호", sendnote.NoteNumbering, tendnote.NoteNumbering, "정답과 다릅니다.", false);

					CheckCharShapes(sendnote.Container.Paragraphs[0], tendnote.Container.Paragraphs[0], list);

					if (sendnote.Container.Text != tendnote.Container.Text)
					{
						CheckList diff = Difference.Diff(sendnote.Container.Text, tendnote.Container.Text);
						diff.Name = iname;
						ti += diff.Score;
						diff.Score = 0;
						input.AddChild(diff);
					}
				}
			}
			endnote = sendnotes.Length == 0 ? null : list;
			return ti;
		}

		/// <summary>
		/// Always produces a list. Pages 1 and 2 must match the answer on whether a number is
		/// shown, and both documents need pages 1 to 3, since the pages are read without null
		/// checks.
		/// </summary>
		private void CheckPageNumber(Document src, Document target, out CheckList pagenum)
		{
			CheckList result = new CheckList("쪽 번호", 5);

			// 1, 2 페이지 쪽 번호 숨기기
			for (int i = 1; i <= 2; ++i)
			{
				Page ssp = src.GetPage(i);
				Page tsp = target.GetPage(i);
				if (ssp.ShowNumber != tsp.ShowNumber)
				{
					result.Add(i.ToString() + " 페이지 쪽 번호"
						, ssp.ShowNumber ? "있음" : "없음"
						, tsp.ShowNumber ? "있음" : "없음"
						, "정답과 다릅니다.", false);
				}
			}

			Page spage = src.GetPage(3);
			Page tpage = target.GetPage(3);
			// The page 3 checks stop at the first failing level. A missing number position is
			// reported first, then a show-number difference. Shape, hyphen, position and number
			// are compared only when both of those agree.
			if (tpage.NumberPosition == null)
			{
				result.Add("쪽 번호 매기기", "있음", "없음", "쪽 번호 매기기를 작성하지 않았습니다.", false);
			}
			else if (spage.ShowNumber != tpage.ShowNumber)
			{
				result.Add("3 페이지 쪽 번호"
						, spage.ShowNumber ? "있음" : "없음"
						, tpage.ShowNumber ? "있음" : "없음"
						, "정답과 다릅니다.", false);
			}
			else
			{
				PageNumberPosition spn = spage.NumberPosition;
				PageNumberPosition tpn = tpage.NumberPosition;
				if (spn.NumberShape != tpn.NumberShape)
					result.Add("쪽 번호 모양", spn.NumberShape, tpn.NumberShape, "정답과 다릅니다.", false);

				if (spn.IsAlwaysHyphen != tpn.IsAlwaysHyphen)
					result.Add("줄표 넣기", spn.IsAlwaysHyphen ? "예" : "아니오", tpn.IsAlwaysHyphen ? "예" : "아니오", "정답과 다릅니다.", false);

				if (spn.Position != tpn.Position)
					result.Add("쪽 번호 위치", spn.Position, tpn.Position, "정답과 다릅니다.", false);

				if (spage.Number != tpage.Number)
					result.Add("쪽 번호", spage.Number, tpage.Number, "쪽 번호가 정답과 다릅니다.", false);
			}
			pagenum = result;
		}

		/// <summary>
		/// Accepts target within ±floor(maxvalue × range) of source, inclusive. For example, with
		/// an initial width of 20000 and 0.025 the margin is 500, so a source crop of 1000 accepts
		/// 500 through 1500.
		/// </summary>
		private bool IsInRange(int source, int target, int maxvalue, double range)
		{
			int rc = (int)Math.Floor(maxvalue * range);
			int mm = source - rc;
			int mx = source + rc;
			return (target >= mm && target <= mx);
		}
	}
}
