/*
 * Reads a bookmark field: after the base Field parse, Name comes from the parameter-set item keyed
 * 16384 whenever ParamSet is non-null.
 */
namespace MelvoVik.HWP
{
	public class Bookmark : Field
	{
		public const string ID = "%bmk";

		public string Name { get; private set; }
		public string PrefixText { get; internal set; }
		public string PostfixText { get; internal set; }

		public Bookmark(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			if (ParamSet != null)
			{
				HLParamItem item = ParamSet[16384];
				Name = (string)item.Data;
			}
		}
	}
}
