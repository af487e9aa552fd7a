/*
 * Renders scoring results, held as ResultItem trees, and simple messages as HTML pages styled by
 * the CSS text in HtmlCssLoader. MakeDocument writes the header and one category block per
 * top-level item. Each category then dispatches by item type: Leaf groups become tables, and Child
 * groups become nested containers built recursively through MakeChild. The category named 기본 입력
 * also gets the annotated input text from MakeBaseInputItem. ChangeSymbolToHtml escapes answer and
 * user text, and the other helpers replace line breaks, tabs and spaces with visible symbols.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace HwpLib
{
	public static class ScoreHtmlView
	{
		//Css Style을 C#에 인코딩하여 HTML에 붙임
		public static string HtmlCssLoader = string.Empty; 
		
		#region Html Formats
		/// <summary>
		/// Leaves a style element open; MakeHeader always follows it with HtmlCssLoader and
		/// HtmlHeaderEnd.
		/// </summary>
		private const string HtmlHeader = "<html>\r\n"
			+ "<head>\r\n"
			+ "<meta http-equiv=\"Content-Type\" content=\"text/html;charset=UTF-8\"><style>\r\n";//CssLoader
		private const string HtmlHeaderEnd = "</style></head>\r\n\r\n";
		
		private const string HtmlBodyBegin = "<body oncontextmenu=\"return false;\">\r\n";
		private const string HtmlBodyEnd = "</body>\r\n</html>";
		
		/// <summary>
		/// {0} is the category name and {1} its score. The outer category div stays open here and
		/// is closed by the second of the two HtmlCategoryEnd appends in MakeCategory.
		/// </summary>
		private const string HtmlCategory = "<div class=category>\r\n"
			+ "   <div class=categoryHead>\r\n"
			+ "       <div class=categoryName>{0}</div>\r\n"
			+ "       <div class=categoryScore>{1}</div>\r\n"
			+ "       <div class=clear></div>\r\n"
			+ "   </div>\r\n";
		private const string HtmlCategoryEnd = "</div>\r\n";
		private const string HtmlCategoryContents = "<div class=categoryContent>\r\n";
		private const string HtmlContents = "<div class=content>\r\n";
		private const string HtmlInnerContents = "<div class=inner_content>\r\n";
		private const string HtmlContentsEnd = "</div>\r\n";
		
		private const string HtmlContainer = "<div class=container>\r\n";
		private const string HtmlInnerContainer = "<div class=inner_container>\r\n";
		private const string HtmlContainerEnd = "</div>\r\n";
		private const string HtmlContainerHead = "   <div class=head>\r\n"
			+ "       <div class=name>{0}</div>\r\n"
			+ "       <div class=score>{1}</div>\r\n"
			+ "       <div class=clear></div>\r\n"
			+ "   </div>\r\n";
		
		private const string HtmlInnerContainerHead = "   <div class=leafhead>\r\n"
			+ "       <div class=name>{0}</div>\r\n"
			+ "       <div class=score>{1}</div>\r\n"
			+ "       <div class=clear></div>\r\n"
			+ "   </div>\r\n";
		
		/// <summary>
		/// HtmlItemEnd closes both tbody and table. In the leaf builders, the tbody is opened by
		/// the top-row template.
		/// </summary>
		private const string HtmlItemBegin = "<table class=item>";
		private const string HtmlItemEnd = "</tbody></table>";
		private const string HtmlItemHead = "<thead><tr><th>항목</th><th>정답</th><th>사용자</th><th>감점</th></tr></thead>";
		
		/// <summary>
		/// {3} is the rowspan of the score cell: the child count when rows are merged, so that one
		/// score covers the whole group, and 1 otherwise.
		/// </summary>
		private const string HtmlItemTop = "<tbody><tr><td class=name>{0}</td>"
			+ "<td class=answer>{1}</td><td class=user>{2}</td>"
			+ "<td class=score rowspan={3}>{4}</td></tr>";
		
		/// <summary>
		/// Used when a row has neither answer nor user text. The description spans both text
		/// columns, and {2} is the score cell's rowspan.
		/// </summary>
		private const string HtmlItemTopDesc = "<tbody><tr><td class=name>{0}</td>"
			+ "<td class=answer colspan=2>{1}</td><td class=score rowspan={2}>{3}</td></tr>";
	
		private const string HtmlItemData = "<tr><td class=name>{0}</td><td class=answer>{1}</td>"
			+ "<td class=user>{2}</td><td class=score>{3}</td></tr>";
		
		/// <summary>
		/// Rows after the first in a merged group have no score cell, because the top row's cell
		/// already spans them.
		/// </summary>
		private const string HtmlItemMerge = "<tr><td class=name>{0}</td>"
			+ "<td class=answer>{1}</td><td class=user>{2}</td></tr>";
		
		private const string HtmlItemDescOnly = "<tr><td class=name>{0}</td>"
			+ "<td class=answer colspan=2>{1}</td><td class=score>{2}</td></tr>";
		
		private const string HtmlItemMergeDescOnly = "<tr><td class=name>{0}</td>"
			+ "<td class=answer colspan=2>{1}</td></tr>";
		
		private const string HtmlComment = "<div class=comment>{0}</div>";
		
		private const string HtmlPadding = "<div class=padding></div>";
		private const string HtmlInnerPadding = "<div class=inner_padding></div>";
		
		/// <summary>
		/// {0} is the visible removed text, and {1} is the added text placed in the nested span.
		/// </summary>
		private const string HtmlErrorText = 
			"<a class=\"error\" href=\"#\">{0}<span>{1}</span></a>";
		#endregion
		
		#region Document Builder
		//기본 출력 Html Document
		public static string MakeDocument(IEnumerable<ResultItem> items)
		{
			// Each top-level item becomes a category followed by a padding div. The padding is
			// appended even when MakeCategory returns an empty string.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			MakeHeader(ref sb);
			sb.Append(HtmlBodyBegin);
			foreach (ResultItem item in items)
			{
				sb.Append(MakeCategory(item));
				sb.Append(HtmlPadding);
			}
			sb.Append(HtmlBodyEnd);
			
			return sb.ToString();
		}
		
		//Html문 헤더
		private static void MakeHeader(ref System.Text.StringBuilder sb)
		{
			sb.Append(HtmlHeader);
			
			sb.Append(HtmlCssLoader);
			sb.Append(HtmlHeaderEnd);
		}
	
		//Category(카테고리의 html)
		public static string MakeCategory(ResultItem item)
		{
			// An item without children yields nothing. This also keeps the First call in
			// MakeTopLeaf from throwing on an empty child list.
			if (item.Count == 0) return string.Empty;
			
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat(HtmlCategory, item.Name, item.Score);
			sb.Append(HtmlCategoryContents);
			
			//테스트 없는 상태(['기본 입력->' 카테고리만 있는 상태] 오류 발생
			if (item.Name == "기본 입력")
			{
				// The base-input category shows the annotated input text above its results table,
				// whatever its Type.
				sb.Append(MakeBaseInputItem(item));
				sb.Append(MakeTopLeaf(item)); 
			}
			else
			{
				// Types other than Leaf and Child add nothing between the category head and the
				// closing tags.
				switch (item.Type)
				{
				case ResultItem.ResultType.Leaf:
					sb.Append(MakeTopLeaf(item)); 
					break;
				case ResultItem.ResultType.Child:
					sb.Append(MakeTopChild(item)); 
					break;
				}
			}

			// The first close ends categoryContent and the second ends the outer category div.
			sb.Append(HtmlCategoryEnd);
			sb.Append(HtmlCategoryEnd);
			
			return sb.ToString();
		}

		/* 리프(Leaf)문서 정보 보여주기 */
		//Bullet 기능 없는 ItemBox 레이어
		public static string MakeTopLeaf(ResultItem parent)
		{
			// Builds the table of a leaf category that has no container head of its own. The first
			// child becomes the top row, which opens tbody and carries a score cell.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			if (!string.IsNullOrEmpty(parent.Description))
				sb.AppendFormat(HtmlComment, parent.Description);
			
			sb.Append(HtmlItemBegin);
			sb.Append(HtmlItemHead);
			
			//첫번째 Item을 Top으로 보내고 test...
			ResultItem firstItem = parent.Children.First();
			
			string strHtmlItem = string.Empty;
			string strHtmlDescOnlyItem = string.Empty;
			// When merging, the top row shows the parent's score in a cell spanning parent.Count
			// rows, and later rows use templates without a score cell; for example, 3 children
			// give rowspan=3 followed by two HtmlItemMerge rows. Otherwise every row shows its own
			// score and the rowspan is 1.
			if (parent.IsMerging)
			{
				strHtmlItem = HtmlItemMerge;
				strHtmlDescOnlyItem = HtmlItemMergeDescOnly;
				// A child with neither answer nor user text is shown by its Description instead.
				if (string.IsNullOrEmpty(firstItem.Answer) && string.IsNullOrEmpty(firstItem.User))
					sb.AppendFormat(HtmlItemTopDesc
					                , firstItem.Name
					                , firstItem.Description
					                , parent.Count
					                , parent.Score);
				else
					sb.AppendFormat(HtmlItemTop
					                , firstItem.Name
					                , ChangeSymbolToHtml(firstItem.Answer)
					                , ChangeSymbolToHtml(firstItem.User)
					                , parent.Count
					                , parent.Score);
			}
			else
			{
				strHtmlItem = HtmlItemData;
				strHtmlDescOnlyItem = HtmlItemDescOnly;
				if (string.IsNullOrEmpty(firstItem.Answer) && string.IsNullOrEmpty(firstItem.User))
					sb.AppendFormat(HtmlItemTopDesc
					                , firstItem.Name
					                , firstItem.Description
					                , 1
					                , firstItem.Score);
				else
					sb.AppendFormat(HtmlItemTop
					                , firstItem.Name
					                , ChangeSymbolToHtml(firstItem.Answer)
					                , ChangeSymbolToHtml(firstItem.User)
					                , 1
					                , firstItem.Score);
			}
			
			// Starts at 1 because child 0 was already written as the top row. Each later row picks
			// its template by the same empty answer-and-user test.
			for (int i = 1; i < parent.Count; i++)
			{
				ResultItem item = parent.GetItem(i);
				if (string.IsNullOrEmpty(item.Answer) && string.IsNullOrEmpty(item.User))
					sb.AppendFormat(strHtmlDescOnlyItem
					                , item.Name
					                , item.Description
					                , item.Score);
				else
					sb.AppendFormat(strHtmlItem
					                , item.Name
					                , ChangeSymbolToHtml(item.Answer)
					                , ChangeSymbolToHtml(item.User)
					                , item.Score);
			}
			
			sb.Append(HtmlItemEnd);
			
			return sb.ToString();
		}
		
		//리프 타입(리프를 Group 해서 만드는 레이어)
		public static string MakeLeaf(ResultItem parent)
		{
			// Builds the same table as MakeTopLeaf, wrapped in an inner container with its own
			// leafhead name and score, for leaf groups nested in a Child category.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(HtmlInnerContainer);
			sb.AppendFormat(HtmlInnerContainerHead, parent.Name, parent.Score);
			if (!string.IsNullOrEmpty(parent.Description))
				sb.AppendFormat(HtmlComment, parent.Description);
			sb.Append(HtmlInnerContents);
	
			sb.Append(HtmlItemBegin);
			sb.Append(HtmlItemHead);

			// An empty Children sequence makes First throw InvalidOperationException.
			ResultItem firstItem = parent.Children.First();
			string strHtmlItem = string.Empty;
			string strHtmlDescOnlyItem = string.Empty;
			if (parent.IsMerging)
			{
				strHtmlItem = HtmlItemMerge;
				strHtmlDescOnlyItem = HtmlItemMergeDescOnly;
				if (string.IsNullOrEmpty(firstItem.Answer) && string.IsNullOrEmpty(firstItem.User))
					sb.AppendFormat(HtmlItemTopDesc
					                , firstItem.Name
					                , firstItem.Description
					                , parent.Count
					                , parent.Score);
				else
					sb.AppendFormat(HtmlItemTop
					                , firstItem.Name
					                , ChangeSymbolToHtml(firstItem.Answer)
					                , ChangeSymbolToHtml(firstItem.User)
					                , parent.Count
					                , parent.Score);
			}
			else
			{
				strHtmlItem = HtmlItemData;
				strHtmlDescOnlyItem = HtmlItemDescOnly;
				if (string.IsNullOrEmpty(firstItem.Answer) && string.IsNullOrEmpty(firstItem.User))
					sb.AppendFormat(HtmlItemTopDesc
					                , firstItem.Name
					                , firstItem.Description
					                , 1
					                , firstItem.Score);
				else
					sb.AppendFormat(HtmlItemTop
					                , firstItem.Name
					                , ChangeSymbolToHtml(firstItem.Answer)
					                , ChangeSymbolToHtml(firstItem.User)
					                , 1
					                , firstItem.Score);
			}
			
			for (int i = 1; i < parent.Count; i++)
			{
				ResultItem item = parent.GetItem(i);
				if (string.IsNullOrEmpty(item.Answer) && string.IsNullOrEmpty(item.User))
					sb.AppendFormat(strHtmlDescOnlyItem
					                , item.Name
					                , item.Description
					                , item.Score);
				else
					sb.AppendFormat(strHtmlItem
					                , item.Name
					                , ChangeSymbolToHtml(item.Answer)
					                , ChangeSymbolToHtml(item.User)
					                , item.Score);
			}
			
			// Closes the table, then inner_content, then inner_container, in reverse of the order
			// they were opened.
			sb.Append(HtmlItemEnd);
			sb.Append(HtmlContentsEnd);
			sb.Append(HtmlContainerEnd);
			
			return sb.ToString();
		}

		//Leaf를 Group하지 않고 표시 시킴
		public static string MakeItem(ResultItem item)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Encodes which parts exist as a code from 0 to 3: 1 for a description and 2 for any
			// answer or user text. For example, a description plus an answer gives 3, which
			// renders a head, a comment and a one-row table.
			int priority = (string.IsNullOrEmpty(item.Description) ? 0 : 1) 
				+ (string.IsNullOrEmpty(item.Answer + item.User) ? 0 : 2);
			// The container is opened before the switch, but case 0 returns an empty string, so an
			// item with nothing to show leaves no markup.
			sb.Append(HtmlInnerContainer);
			switch(priority)
			{
			case 0: 
				return string.Empty;
			case 1:
				sb.AppendFormat(HtmlInnerContainerHead, item.Name, item.Score.ToString());
				sb.AppendFormat(HtmlComment, item.Description); 
				break;
			// This case has no head or comment, only the one-row table, whose HtmlItemData row
			// carries its own score cell.
			case 2:
				sb.Append(HtmlInnerContents);
				sb.Append(HtmlItemBegin);
				sb.Append(HtmlItemHead);
				sb.AppendFormat(HtmlItemData, item.Name, ChangeSymbolToHtml(item.Answer) , ChangeSymbolToHtml(item.User), item.Score);
				sb.Append(HtmlItemEnd); 
				sb.Append(HtmlContentsEnd); 
				break;
			case 3: 
				sb.AppendFormat(HtmlInnerContainerHead, item.Name, item.Score.ToString());
				sb.AppendFormat(HtmlComment, item.Description);
				sb.Append(HtmlInnerContents);
				sb.Append(HtmlItemBegin);
				sb.Append(HtmlItemHead);
				sb.AppendFormat(HtmlItemData, item.Name, ChangeSymbolToHtml(item.Answer), ChangeSymbolToHtml(item.User), item.Score);
				sb.Append(HtmlItemEnd); 
				sb.Append(HtmlContentsEnd); 
				break; 
			}
			sb.Append(HtmlContainerEnd);
			
			return sb.ToString();
		}
		
		//Group되어 있는 '폴더'타입의 Html 레이어 
		public static string MakeTopChild(ResultItem parent)
		{
			// Writes a Child category's contents directly inside the category block. Each child is
			// dispatched by Type, and MakeChild recurses for nested groups, so the depth of the
			// HTML follows the ResultItem tree.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			if (!string.IsNullOrEmpty(parent.Description))
				sb.AppendFormat(HtmlComment, parent.Description);
			
			foreach (ResultItem item in parent.Children)
			{
				// Children of any other Type are skipped.
				switch (item.Type)
				{
					case ResultItem.ResultType.Item: sb.Append(MakeItem(item)); break;
					case ResultItem.ResultType.Leaf: sb.Append(MakeLeaf(item)); break;
					case ResultItem.ResultType.Child: sb.Append(MakeChild(item)); break;
				}
			}

			return sb.ToString();
		}
		
		//폴더를 접을 수 있는 최상위 컨테이너의 Html 레이어
		public static string MakeChild(ResultItem parent)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Unlike MakeTopChild, this adds a head with name and score and wraps the children in
			// container and content divs, which are closed in reverse order at the end.
			sb.Append(HtmlContainer);
			sb.AppendFormat(HtmlContainerHead, parent.Name, parent.Score);
			if (!string.IsNullOrEmpty(parent.Description))
				sb.AppendFormat(HtmlComment, parent.Description);
			sb.Append(HtmlContents);
			
			foreach (ResultItem item in parent.Children)
			{
				switch (item.Type)
				{
				case ResultItem.ResultType.Item: sb.Append(MakeItem(item)); break;
				case ResultItem.ResultType.Leaf: sb.Append(MakeLeaf(item)); break;
				case ResultItem.ResultType.Child: sb.Append(MakeChild(item)); break;
				}
			}
			
			sb.Append(HtmlContentsEnd);
			sb.Append(HtmlContainerEnd);
			
			return sb.ToString();
		}
		#endregion 
		#region Source To Html
		//아스키문자를 HTML문자로 변환
		public static string ChangeSymbolToHtml(string source)
		{
			// The ampersand is replaced first so that the entities added for < and > are not
			// escaped a second time. A null source makes Replace throw NullReferenceException.
			string added = source.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
			// \r\n is replaced before \n so a Windows line break becomes one <br/> rather than
			// two.
			added = added.Replace("\r\n", "<br/>");
			added = added.Replace("\t", "→");
			added = added.Replace("\n", "<br/>");
			return added;
		}
		
		//아스키문자를 HTML문자(생략기호를 이용)로 변환
		public static string ChangeOmmisionSymbol(string source)
		{
			// Shows whitespace as visible symbols without escaping HTML. \r\n is replaced before
			// \n so a Windows line break becomes one ↵ instead of a stray \r followed by ↓.
			string added = source.Replace("\r\n", "↵");
			added = added.Replace("\t", "→");
			added = added.Replace(" ", "▽");
			added = added.Replace("\n", "↓");
			return added;
		}
		
		//기본입력과 오답보기의 '잘못 삭제된'문자열들
		internal static string ChangeStringToSymbol(string _string)
		{
			// Uses the same mapping as ChangeRemovedStringToHtml but keeps spaces; its output is
			// the added text inside HtmlErrorText.
			_string = _string.Replace("\r\n", "↵");
			_string = _string.Replace("\n", "↓");
			_string = _string.Replace("\t", "→");
			return _string;
		}
		
		internal static string ChangeRemovedStringToHtml(string _string)
		{
			// Also marks spaces as ▽ so that removed whitespace is visible; the result goes into
			// HtmlErrorText or a subscript span.
			_string = _string.Replace("\r\n", "↵");
			_string = _string.Replace("\n", "↓");
			_string = _string.Replace("\t", "→");
			return _string.Replace(" ", "▽");
		}
		#endregion
		#region Base Input Item
		//기본입력 아이템
		public static string MakeBaseInputItem(ResultItem category)
		{
			// The category's Data must be the input as a string array indexed by position, and
			// each child's Data a BasePattern. Any other type makes the as-cast yield null, and
			// the next member access throws.
			string[] originData = category.Data as string[];
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("<div class=input>\r\n");
			
			// The capacity is only a size guess of four characters per element.
			StringBuilder tempBuilder = new StringBuilder(originData.Length * 4);	//(길이) * (태그를 포함하여 한 문자당 필요한 예상 길이)
			// index marks the highest element not yet emitted and moves down as patterns are
			// handled, because output is built by inserting at position 0. A pattern lying above
			// the current index copies nothing, since every loop only counts down from index.
			int index = originData.Length - 1;	//나중엔 음수까지 가야 한다
			foreach (ResultItem childItem in category.Children)
			{
				MelvoVik.BasePattern pattern = childItem.Data as MelvoVik.BasePattern;
				if (pattern.HasInvalid)
				{
					// Copies the untouched elements from index down to MaxIndex+1. For example,
					// with index 9 and a pattern covering 5..6, elements 9, 8 and 7 are copied,
					// then index becomes 4, so elements 5 and 6 are replaced by the pattern's
					// markup.
					for (int i = index; i > pattern.MaxIndex; i--)
						tempBuilder.Insert(0, ChangeSymbolToHtml(originData[i]));
					
					index = pattern.MinIndex - 1;
					
					//오류
					switch(pattern.Type)
					{
						// NoLeadingJaEum, MissingBlock and BlockRedundance share HtmlErrorText.
						// Subscript wraps the removed text in a subscript span. OmittedSentence
						// and Redundance mark only their spaces as ▽ spans. Any other type adds
						// nothing for the skipped span.
						case MelvoVik.PatternType.NoLeadingJaEum:
							tempBuilder.Insert(0, string.Format(HtmlErrorText
							                                    , ChangeRemovedStringToHtml(pattern.RemoveValue)
							                                    , ChangeStringToSymbol(pattern.AddValue)) + "\r\n");
							break; //오자발생
						case MelvoVik.PatternType.Subscript: 
							tempBuilder.Insert(0, "<span class=subscript>" + ChangeRemovedStringToHtml(pattern.RemoveValue) + "</span>");
							break;
						case MelvoVik.PatternType.OmittedSentence: 
							tempBuilder.Insert(0, pattern.AddValue.Replace(" ", "<span class=omission>▽</span>")); 
							break; //공백만(탈자)
						case MelvoVik.PatternType.Redundance:
							tempBuilder.Insert(0, pattern.RemoveValue.Replace(" ", "<span class=subscript>▽</span>")); 
							break;
						case MelvoVik.PatternType.MissingBlock:
							tempBuilder.Insert(0, string.Format(HtmlErrorText
							                                    , ChangeRemovedStringToHtml(pattern.RemoveValue)
							                                    , ChangeStringToSymbol(pattern.AddValue)) + "\r\n");
							break;
						case MelvoVik.PatternType.BlockRedundance:
							tempBuilder.Insert(0, string.Format(HtmlErrorText
							                                    , ChangeRemovedStringToHtml(pattern.RemoveValue)
							                                    , ChangeStringToSymbol(pattern.AddValue)) + "\r\n");
							break;
					}
				}
				else if (pattern.Type == MelvoVik.PatternType.Ommission)	//공백
				{
					// An omission replaces no input. Elements above Position are copied, and the
					// omitted text is then inserted before them, so the span lands between
					// elements Position and Position+1. index stays at Position, so that element
					// is still copied later.
					for (int i = index; i > pattern.Position; i--)	//역순
						tempBuilder.Insert(0, ChangeSymbolToHtml(originData[i]));
					
					tempBuilder.Insert(0, "<span class=omission>" + ChangeOmmisionSymbol(pattern.AddValue) + "</span>");
					
					index = pattern.Position;
				}
			}
			
			//앞에 남는 것들 체크...
			for (int i = index; i >= 0; i--)
				tempBuilder.Insert(0, ChangeSymbolToHtml(originData[i]));
			
			// The trailing loop has copied every element from index down to 0, so tempBuilder now
			// holds the whole input in its original order.
			sb.Append(tempBuilder.ToString());
			
			sb.Append("</div>\r\n");		//#############입력 끝 Stop#################
			// A legend for the span classes and symbols used above; it has to match what the
			// builders and the Change helpers emit.
			sb.Append("<div class=label>\r\n");
			sb.Append("<p class=label><span class=error>텍스트</span> : 오자</br><span class=tip>커서를 올리면 정답 표시</span></p>");
			sb.Append("<p class=label><span class=omission>텍스트</span> : 탈자</p>");
			sb.Append("<p class=label><span class=subscript>텍스트</span> : 첨자</p>");
			sb.Append("<p class=label>↵ : 문단 나눔</p>");
			sb.Append("<p class=label>↓ : 줄 내림</p>");
			sb.Append("<p class=label>→ : 탭 문자</p>");
			sb.Append("<p class=label>▽ : 공백 문자</p>");
			
			sb.Append("</div>\r\n");
			return sb.ToString();
		}
		#endregion
		
		#region Message Box
		/*메시지 표시*/
		//Page GUI 구축...
		public static string MessageBox(string szMessage)
		{
			// Wraps a message in a full page. szMessage is appended unchanged, so any markup in it
			// is rendered.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			MakeHeader(ref sb);
			sb.Append(HtmlBodyBegin); 
			sb.Append("<div class=page>\r\n");
			
			sb.Append("<p class=message>");
			sb.Append(szMessage);
			sb.Append("</p></div>");
			sb.Append(HtmlBodyEnd);
			
			return sb.ToString();
		}
		
		//인트로 화면
		public static string IntroMessage()
		{
			// A page holding only an empty intro div, whose look depends entirely on the CSS in
			// HtmlCssLoader.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			MakeHeader(ref sb);
			sb.Append(HtmlBodyBegin);
			sb.Append("<div class=intro></div>");
			sb.Append(HtmlBodyEnd);
			return sb.ToString();
		}
		#endregion
	}
}
