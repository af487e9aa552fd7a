namespace MelvoVik.HWP
{
	public partial class CharShape
	{
		/// <summary>
		/// 밑줄 모양 문자열
		/// </summary>
		public string UnderlineShape {
			get { return Constants.COMMON_LINE_SHAPE[UnderlineShapeValue]; }
		}
	}
}
