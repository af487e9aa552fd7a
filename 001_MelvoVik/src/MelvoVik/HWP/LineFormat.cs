using System.IO;


namespace MelvoVik.HWP
{
	/// <summary>
	/// 테두리 선 정보
	/// </summary>
	public class LineFormat
	{
		public LineFormat(uint _color, int _width, uint _property)
		{
			Read(_color, _width, _property);
		}

		/// <summary>
		/// Field order is color, width, property and then one outline byte, 13 bytes in total.
		/// </summary>
		public LineFormat(Document _doc, uint _version, BinaryReader br)
		{
			uint color = br.ReadUInt32();
			int width = br.ReadInt32();
			uint property = br.ReadUInt32();
			byte outline = br.ReadByte();
			Read(color, width, property, outline);
		}

		/// <summary>
		/// 선 색
		/// </summary>
		public string LineColor { get; private set; }
		/// <summary>
		/// 선 굵기
		/// </summary>
		public string LineWidth { get; private set; }
		/// <summary>
		/// 선 종류
		/// </summary>
		public string LineType { get; private set; }
		/// <summary>
		/// 선의 끝 모양
		/// </summary>
		public string LineCapShape { get; private set; }
		/// <summary>
		/// 화살표의 시작 모양
		/// </summary>
		public string ArrowStartShape { get; private set; }
		/// <summary>
		/// 화살표의 끝 모양
		/// </summary>
		public string ArrowEndShape { get;private set; }
		/// <summary>
		/// 화살표의 시작 크기
		/// </summary>
		public string ArrowStartSize { get; private set; }
		/// <summary>
		/// 화살표의 끝 크기
		/// </summary>
		public string ArrowEndSize { get; private set; }
		/// <summary>
		/// 선 모양
		/// </summary>
		public string OutlineStyle { get; private set; }
		/// <summary>
		/// 화살표의 시작을 속이 채운 화살표로 표시하려면 True, 아니면 False
		/// </summary>
		public bool IsStartArrowFill { get; private set; }
		/// <summary>
		/// 화살표의 끝을 속이 채운 화살표로 표시하려면 True, 아니면 False
		/// </summary>
		public bool IsEndArrowFill { get; private set; }

		/// <summary>
		/// Unpacks the property word. Bits 0-5 give the type, 6-8 the cap, 10-15 and 16-21 the
		/// arrow shapes, 22-25 and 26-29 the arrow sizes, and 30 and 31 the fill flags.
		/// </summary>
		void Read(uint _color, int _width, uint _property, byte _outline = 0)
		{
			LineColor = _color.ToColorString();
			LineWidth = Constants.PointTomm(_width, 1);

			uint property = _property;
			uint lineType, lineCapShape, arrowStartShape, arrowEndShape, arrowStartSize, arrowEndSize;
			// Each field is range-checked against its table, and out-of-range values give
			// "Unknown".
			lineType = property & 0x3F;
			LineType = Constants.COMMON_LINE_SHAPE.Length <= lineType ? "Unknown" : Constants.COMMON_LINE_SHAPE[(int)lineType];
			lineCapShape = (property >> 6) & 0x07;
			LineCapShape = Constants.LINE_CAP.Length <= lineCapShape ? "Unknown" : Constants.LINE_CAP[(int)lineCapShape];
			arrowStartShape = (property >> 10) & 0x3F;
			ArrowStartShape = Constants.LINE_ARROW_SHAPE.Length <= arrowStartShape ? "Unknown" : Constants.LINE_ARROW_SHAPE[(int)arrowStartShape];
			arrowEndShape = (property >> 16) & 0x3F;
			ArrowEndShape = Constants.LINE_ARROW_SHAPE.Length <= arrowEndShape ? "Unknown" : Constants.LINE_ARROW_SHAPE[(int)arrowEndShape];
			arrowStartSize = (property >> 22) & 0x0F;
			ArrowStartSize = Constants.LINE_ARROW_SIZE.Length <= arrowStartSize ? "Unknown" : Constants.LINE_ARROW_SIZE[(int)arrowStartSize];
			arrowEndSize = (property >> 26) & 0x0F;
			ArrowEndSize = Constants.LINE_ARROW_SIZE.Length <= arrowEndSize ? "Unknown" : Constants.LINE_ARROW_SIZE[(int)arrowEndSize];
			
			// Outline values other than 0 to 2 leave OutlineStyle null. The first constructor
			// always passes 0, which gives "보통".
			switch (_outline)
			{
				case 0x00: OutlineStyle = "보통"; break;
				case 0x01: OutlineStyle = "바깥쪽"; break;
				case 0x02: OutlineStyle = "안쪽"; break;
			}
			
			IsStartArrowFill = ((property >> 30) & 0x01) == 0x01;
			IsEndArrowFill = ((property >> 31) & 0x01) == 0x01;
		}
	}
}
