/*
 * Splits a formula field's Command into Expression, the text before the first "??" or ";", and
 * Function, its first name part. Example: "=SUM(A1)??x" gives Expression "=SUM(A1)" and Function
 * "SUM".
 */
using System;


namespace MelvoVik.HWP
{
	public class Formula : Field
	{
		public const string ID = "%fmu";

		public string Expression { get; private set; }
		public string Function { get; private set; }

		public Formula(Document _doc, uint _version, HwpRecord _record)
			: base(_doc, _version, _record)
		{
			string[] tokens = Command.Split(new string[] { "??", ";" }, StringSplitOptions.RemoveEmptyEntries);
			Expression = tokens[0];
			string[] tokens2 = Expression.Split(new char[] { '=', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
			Function = tokens2[0];
		}

		public override string ToString()
		{
			return string.Format("[{0}]", Function);
		}
	}
}
