/*
 * Reads a paragraph-list header record plus the paragraphs that follow it, with extra fields
 * chosen by container kind: caption, table cell or text box. The owner builds it from the header
 * record, then calls Add once per following paragraph record. Add links each paragraph to its
 * neighbours, and the range search walks those links. GetControl picks the n-th match counting
 * from one, while Text, Font and ParagraphFormat read from the stored paragraphs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
	public class ListHeader
	{
		/// <summary>
		/// Selects which extra fields follow the common part of the record; Default reads none.
		/// </summary>
		public enum ContainerType
		{
			Default, Caption, Cell, TextBox
		}

		#region Properties

		/// <summary>
		/// 문단리스트에 속한 문단수
		/// </summary>
		public int ParagraphCount { get; private set; }

		/// <summary>
		/// 문단들
		/// </summary>
		public List<Paragraph> Paragraphs { get; private set; }

		/// <summary>
		/// 문단의 글자방향
		/// </summary>
		public string TextDirection { get; private set; }

		/// <summary>
		/// 문단의 줄바꿈
		/// </summary>
		public string LineFeed { get; private set; }

		/// <summary>
		/// 문단의 세로 위치
		/// </summary>
		public string VerticalAlign { get; private set; }

		/// <summary>
		/// 문단 왼쪽 여백 데이터
		/// </summary>
		public ushort LeftMargin { get; private set; }
		/// <summary>
		/// 문단 오른쪽 여백 데이터
		/// </summary>
		public ushort RightMargin { get; private set; }
		/// <summary>
		/// 문단 위쪽 여백 데이터
		/// </summary>
		public ushort TopMargin { get; private set; }
		/// <summary>
		/// 문단 아래쪽 여백 데이터
		/// </summary>
		public ushort BottomMargin { get; private set; }

		/// <summary>
		/// 캡션의 크기
		/// </summary>
		public string CaptionWidth { get; private set; }
		/// <summary>
		/// 캡션 틀과 본문 사이의 간격
		/// </summary>
		public string CaptionSpace { get; private set; }
		/// <summary>
		/// 텍스트 영역의 폭
		/// </summary>
		public string CaptionTextWidth { get; private set; }
		/// <summary>
		/// 캡션이 표시되는 방향
		/// </summary>
		public string CaptionDirection { get; private set; }
		/// <summary>
		/// 여백만큼 캡션의 크기를 늘리려면 True, 캡션의 크기를 테두리 선을 기준으로 하여 여백부터 여백까지로 하기 위해서는 False
		/// </summary>
		public bool IsMarginInCaptionWidth { get; private set; }

		/// <summary>
		/// 컬럼 위치
		/// </summary>
		public ushort Column { get; private set; }
		/// <summary>
		/// 행 위치
		/// </summary>
		public ushort Row { get; private set; }
		/// <summary>
		/// 컬럼 병합 개수
		/// </summary>
		public ushort ColumnSpan { get; private set; }
		/// <summary>
		/// 행 병합 개수
		/// </summary>
		public ushort RowSpan { get; private set; }
		/// <summary>
		/// 셀 글 영역 폭
		/// </summary>
		public uint CellWidth { get; private set; }
		/// <summary>
		/// 셀 글 영역 높이
		/// </summary>
		public uint CellHeight { get; private set; }
		/// <summary>
		/// 셀 테두리/배경
		/// </summary>
		public BorderFill CellBorderFill { get; private set; }
		/// <summary>
		/// This value is not read from the record here; only the copy constructor and the internal
		/// setter assign it.
		/// </summary>
		public bool IsMerged { get; internal set; }
		/// <summary>
		/// 글상자 최대 폭
		/// </summary>
		public uint MaxWidth { get; private set; }

		[JsonIgnore]
		public string Text
		{
			get
			{
				// Each paragraph's text goes on its own line; with no paragraphs the result is an
				// empty string.
				StringBuilder sb = new StringBuilder();
				foreach (var para in Paragraphs)
					sb.AppendLine(para.Text);
				// Strips the trailing line break that AppendLine adds after the last paragraph.
				if (sb.Length >= Environment.NewLine.Length)
					sb.Remove(sb.Length - Environment.NewLine.Length, Environment.NewLine.Length);
				return sb.ToString();
			}
		}

		[JsonIgnore]
		public CharShape Font
		{
			get
			{
				// Returns the first character shape of the first paragraph, or null when there are
				// no paragraphs or that paragraph has no shapes.
				if (Paragraphs.Count == 0)
					return null;
				var shapes = Paragraphs[0].CharShapes;
				if (shapes.Length == 0)
					return null;

				return shapes[0].Shape;
			}
		}

		[JsonIgnore]
		public ParaShape ParagraphFormat
		{
			get
			{
				if (Paragraphs.Count == 0)
					return null;
				else
					return Paragraphs[0].ParaShape;
			}
		}
		#endregion

		/// <summary>
		/// The copy gets a new list, but it holds the same Paragraph objects and the same
		/// CellBorderFill, so changes to those show in both headers.
		/// </summary>
		public ListHeader(ListHeader obj)
		{
			ParagraphCount = obj.ParagraphCount;
			Paragraphs = new List<Paragraph>(obj.Paragraphs);
			TextDirection = obj.TextDirection;
			LineFeed = obj.LineFeed;
			VerticalAlign = obj.VerticalAlign;
			LeftMargin = obj.LeftMargin;
			RightMargin = obj.RightMargin;
			TopMargin = obj.TopMargin;
			BottomMargin = obj.BottomMargin;
			CaptionWidth = obj.CaptionWidth;
			CaptionSpace = obj.CaptionSpace;
			CaptionTextWidth = obj.CaptionTextWidth;
			CaptionDirection = obj.CaptionDirection;
			IsMarginInCaptionWidth = obj.IsMarginInCaptionWidth;
			Column = obj.Column;
			Row = obj.Row;
			ColumnSpan = obj.ColumnSpan;
			RowSpan = obj.RowSpan;
			CellWidth = obj.CellWidth;
			CellHeight = obj.CellHeight;
			CellBorderFill = obj.CellBorderFill;
			IsMerged = obj.IsMerged;
			MaxWidth = obj.MaxWidth;
		}

		public ListHeader(Document _doc, uint _version, HwpRecord _record, ContainerType _type)
		{
			if (_record.ID != TagID.HWPTAG_LIST_HEADER)
				throw new HWPInvalidTagException(TagID.HWPTAG_LIST_HEADER, _record.ID);

			MemoryStream stream = new MemoryStream(_record.Data);
			BinaryReader br = new BinaryReader(stream);

			// ParagraphCount comes from the record, but Paragraphs stays empty until Add is
			// called; the count only sets the list's capacity.
			ParagraphCount = br.ReadUInt16();
			uint property1 = br.ReadUInt32();

			Paragraphs = new List<Paragraph>(ParagraphCount);
			// Bits 0-2 give the text direction, 3-4 the line feed and 21-22 the vertical
			// alignment. Example: property1 0x00200008 gives direction 0, line feed 1 and
			// alignment 1.
			TextDirection = Constants.SECTION_TEXT_DIRECTION[(int)(property1 & 0x07)];
			LineFeed = Constants.CONTAINER_LINE_FEED[(int)((property1 >> 3) & 0x03)];
			VerticalAlign = Constants.CONTAINER_VERTICAL_ALIGN[(int)((property1 >> 21) & 0x03)];

			switch (_type)
			{
				case ContainerType.Caption:
					// A 16-bit value is skipped; the caption property word and the sizes follow,
					// and the sizes become strings through Constants.PointTomm.
					br.ReadUInt16();
					uint property2 = br.ReadUInt32();
					CaptionWidth = Constants.PointTomm(br.ReadUInt32(), 2);
					CaptionSpace = Constants.PointTomm(br.ReadUInt16(), 2);
					CaptionTextWidth = Constants.PointTomm(br.ReadUInt32(), 2);
					// Directions 0 and 1 add the vertical alignment label, other directions use
					// the direction alone, and bit 2 sets IsMarginInCaptionWidth.
					switch (property2 & 0x03)
					{
						case 0:
						case 1:
							CaptionDirection = Constants.COMMON_DIRECTION[(int)(property2 & 0x03)] + " " + VerticalAlign;
							break;
						default:
							CaptionDirection = Constants.COMMON_DIRECTION[(int)(property2 & 0x03)];
							break;
					}
					IsMarginInCaptionWidth = ((property2 & 0x04) == 0x04);
					break;
				case ContainerType.Cell:
					// A cell stores its column, row, spans, size, four margins and a border-fill
					// ID, in that order.
					ushort field2 = br.ReadUInt16();
					Column = br.ReadUInt16();
					Row = br.ReadUInt16();
					ColumnSpan = br.ReadUInt16();
					RowSpan = br.ReadUInt16();
					CellWidth = br.ReadUInt32();
					CellHeight = br.ReadUInt32();
					LeftMargin = br.ReadUInt16();
					RightMargin = br.ReadUInt16();
					TopMargin = br.ReadUInt16();
					BottomMargin = br.ReadUInt16();
					ushort borderFillID = br.ReadUInt16();
					// Border-fill IDs start at 1 and 0 means none, leaving CellBorderFill null;
					// for example, ID 3 looks up index 2.
					if (borderFillID > 0)
						CellBorderFill = _doc.Information.GetBorderFill(borderFillID - 1);
					break;
				case ContainerType.TextBox:
					LeftMargin = br.ReadUInt16();
					RightMargin = br.ReadUInt16();
					TopMargin = br.ReadUInt16();
					BottomMargin = br.ReadUInt16();
					MaxWidth = br.ReadUInt32();
					break;
			}
			br.Close();
		}

		/// <summary>
		/// Links the new paragraph after the current last one. Its Index starts at 1, so the first
		/// added paragraph gets 1.
		/// </summary>
		public void Add(Document _doc, uint _version, HwpRecord _record)
		{
			Paragraph para = new Paragraph(_doc, _version, _record);
			if (Paragraphs.Count != 0)
			{
				Paragraph last = Paragraphs[Paragraphs.Count - 1];
				last.Next = para;
				para.Prev = last;
			}

			Paragraphs.Add(para);
			para.Index = Paragraphs.Count;
		}

		/// <summary>
		/// Takes a zero-based position, unlike the one-based Index; out-of-range values return
		/// null.
		/// </summary>
		public Paragraph Get(int _index)
		{
			if (_index < 0 || Paragraphs.Count <= _index)
				return null;
			return Paragraphs[_index];
		}

		/// <summary>
		/// Counts matches from 1 across all paragraphs; an index below 1 or beyond the number of
		/// matches returns null.
		/// </summary>
		public Control GetControl(string _id, int _index = 1)
		{
			if (_index < 1)
				return null;

			var list = new List<Control>(FindControl(_id));
			if (_index > list.Count)
				return null;

			return list[_index - 1];
		}

		public Control GetControl(string _id, Paragraph _start, Paragraph _end = null, int _index = 1)
		{
			if (_index < 1)
				return null;

			var list = new List<Control>(FindControl(_id, _start, _end));
			if (_index > list.Count)
				return null;

			return list[_index - 1];
		}

		public IEnumerable<Control> FindControl(string _id)
		{
			foreach (var para in Paragraphs)
			{
				foreach (var ctrl in para.FindControl(_id))
				{
					yield return ctrl;
				}
			}
		}

		public IEnumerable<Control> FindControl(string _id, Paragraph _start, Paragraph _end = null)
		{
			// A null start or end defaults to the first or last paragraph; a paragraph not in this
			// list gives no results.
			if (Paragraphs.Count == 0)
				yield break;

			if (_start == null)
				_start = Paragraphs[0];
			else if (!Paragraphs.Contains(_start))
				yield break;

			if (_end == null)
				_end = Paragraphs[Paragraphs.Count - 1];
			else if (!Paragraphs.Contains(_end))
				yield break;

			// The walk stops once the previous paragraph was _end, so _end is included. With
			// paragraphs p1 to p3 and start and end both p2, only p2 is searched; if start comes
			// after end, the walk runs to the end of the chain.
			for (var para = _start; para != null && para.Prev != _end; para = para.Next)
			{
				foreach (var ctrl in para.FindControl(_id))
				{
					yield return ctrl;
				}
			}
		}
	}
}
