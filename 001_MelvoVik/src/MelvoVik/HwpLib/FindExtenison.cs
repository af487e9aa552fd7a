/*
 * Matches paragraph text against a small search language and picks page controls by position.
 * CreateFrom splits a pattern on || and && into FindCondition objects, each with an optional
 * leading ! and * wildcards. IsCorrect folds them left to right with no precedence, and Find
 * returns the first paragraph whose trimmed text passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelvoVik.HwpLib
{
	/// <summary>
	/// 검색조건을 나타내는 클래스
	/// </summary>
	internal class FindCondition
	{
		/// <summary>
		/// Wildcard mode: 0 is an exact match, 1 a leading * (suffix match), 2 a trailing * (prefix
		/// match) and 3 both (substring match).
		/// </summary>
		public int Case
		{
			get;
			set;
		}

		/// <summary>
		/// How this condition joins the running result: true for &amp;&amp; and false for ||, taken
		/// from the separator before it.
		/// </summary>
		public bool And
		{
			get;
			set;
		}

		public bool Not
		{
			get;
			set;
		}

		public string Value
		{
			get;
			set;
		}
		
		public FindCondition(string _value, bool _not, bool _and)
		{
			this.Value = _value;
			// Example: "*abc*" gives 1 + 2 = 3, and the switch trims it to "abc"; a lone "*" also
			// gives 3 and becomes empty.
			this.Case = (this.Value.StartsWith("*") ? 1 : 0) + (this.Value.EndsWith("*") ? 2 : 0);

			/// Case 에 따라 와일드카드를 잘라준다.
			switch (this.Case)
			{
				case 1:		this.Value = this.Value.Substring(1);					break;
				case 2:		this.Value = this.Value.Substring(0, this.Value.Length - 1);	break;
				case 3:		this.Value = this.Value.Length > 1 ? this.Value.Substring(1, this.Value.Length - 2) : string.Empty;	break;
			}

			this.Not = _not;
			this.And = _and;
		}

		/// <summary>
		/// _value가 검색조건에 맞는지 확인하여준다.
		/// </summary>
		/// <param name="_value"></param>
		/// <returns></returns>
		public bool Satisfy(string _value, bool _prev)
		{
			// Compares ignoring case under the current culture, applies Not, then joins with
			// _prev; the first condition always has And false, so with _prev false it yields just
			// its own test.
			bool satisfy = false;
			switch (this.Case)
			{
				case 1:			satisfy = _value.EndsWith(this.Value, StringComparison.CurrentCultureIgnoreCase);		break;
				case 2:			satisfy = _value.StartsWith(this.Value, StringComparison.CurrentCultureIgnoreCase);		break;
				case 3:			satisfy = _value.IndexOf(this.Value, StringComparison.CurrentCultureIgnoreCase) >= 0;	break;
				default:		satisfy = _value.Equals(this.Value, StringComparison.CurrentCultureIgnoreCase);			break; 				
			}

			/// Not 검색조건 
			satisfy = this.Not ? !satisfy : satisfy;

			/// And / Or
			satisfy = this.And ? _prev && satisfy : _prev || satisfy;

			return satisfy;
		}

		public static FindCondition[] CreateFrom(string _value)
		{
			List<FindCondition> conditions = new List<FindCondition>();

			int beg = 0, i = 0;
			bool isAnd = false;

			while(i < _value.Length - 1)
			{
				string sep = _value.Substring(i, 2);
				if(sep == "||" || sep == "&&")
				{
					int length = i - beg;
					// A separator with nothing before it, as at the start or when doubled, is
					// skipped without changing isAnd.
					if(0 >= length)
					{
						beg = i = i + 2;
						continue;
					}

					string condition = _value.Substring(beg, i - beg).Trim();
					// A lone "!" is kept as literal text, not as an empty negated condition.
					if(condition.StartsWith("!") && 2 <= condition.Length)
					{
						conditions.Add(new FindCondition(condition.Substring(1), true, isAnd));
					}
					else
					{
						conditions.Add(new FindCondition(condition, false, isAnd));
					}

					// The separator found here sets the join mode of the next condition. Example:
					// "a || !b* && c" yields a (Or), not-prefix b (Or), then c (And).
					isAnd = (sep == "&&");
					beg = i = i + 2;
				}
				else
				{
					i++;
				}
			}

			/// 마지막 원소 처리해줌
			int last = _value.Length - beg;
			if (0 < last)
			{
				string condition = _value.Substring(beg, last).Trim();
				if (condition.StartsWith("!") && 2 <= condition.Length)
				{
					conditions.Add(new FindCondition(condition.Substring(1), true, isAnd));
				}
				else
				{
					conditions.Add(new FindCondition(condition, false, isAnd));
				}
			}

			return conditions.ToArray();
		}

		public static bool IsCorrect(string _value, FindCondition[] _conditions)
		{
			// With no conditions the result stays false, so Find with an empty pattern returns
			// null.
			bool satisfy = false;
			bool prev = false;

			foreach (FindCondition cond in _conditions)
			{
				satisfy = cond.Satisfy(_value, prev);
			    prev = satisfy;
			}

			return satisfy;
		}
	}

	public static class MethodExtensions
	{
		/// <summary>
		/// 첫 번째 일치하는 검색 결과를 얻는다.
		/// </summary>
		public static Paragraph Find(this Page page, string _text)
		{
			FindCondition[] conditions = FindCondition.CreateFrom(_text);

			return page.Paragraphs.FirstOrDefault(p => FindCondition.IsCorrect(p.Text.Trim(), conditions));
		}

		/// <summary>
		/// 시작 문단(start) 다음에 오는 문단들을 차례로 얻는다.
		/// </summary>
		public static IEnumerable<Paragraph> List(this Page page, Paragraph start)
		{
			/// 시작지점 검색
			bool isStart = false;
			// Lazily yields only the paragraphs after the one equal to start; if start is not on
			// the page, nothing is returned.
			foreach (Paragraph para in page.Paragraphs)
			{
				if (isStart)
				{
					yield return para;
				}
				else if (para == start)
				{
					isStart = true;
				}
			}
		}

		/// <summary>
		/// 인덱스는 1 베이스이다.
		/// </summary>
		public static Control GetControl(this Page page, string ctrlId, int ctrlIndex = 1)
		{
			if (1 > ctrlIndex) return null;

			Control[] controls = page.FindControl(ctrlId).ToArray();

			// 1-based: ctrlIndex 2 returns controls[1], and an index past the match count gives
			// null.
			if (ctrlIndex - 1 >= controls.Length) return null;

			return controls[ctrlIndex - 1];
		}

		/// <summary>
		/// 컨트롤 검색 영역을 제한하며 컨트롤 검색
		/// </summary>
		/// <param name="page"></param>
		/// <param name="ctrlId">검색할 ID</param>
		/// <param name="startPara">검색을 시작할 문단</param>
		/// <param name="endPara">검색을 종료할 문단</param>
		/// <param name="ctrlIndex">검색 결과의 인덱스</param>
		public static Control GetControl(this Page page, string ctrlId, Paragraph startPara, Paragraph endPara = null, int ctrlIndex = 1)
		{
			if (1 > ctrlIndex) return null;

			Control[] controls = page.FindControl(ctrlId, startPara, endPara).ToArray();

			if (ctrlIndex - 1 >= controls.Length) return null;

			return controls[ctrlIndex - 1];
		}
	}
}
