/*
 * Parses a formula field's command into the expression before the first "??" or ";" separator and
 * the function name that leads that expression.
 */
using System;

namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 수식 필드를 DB화한 객체
    /// </summary>
    public class Formula : Field
    {
        public new const string ID = "%fmu";

        /// <summary>
        /// 수식 표현식
        /// </summary>
        public string Expression { get; private set; }

        /// <summary>
        /// 수식 함수 이름
        /// </summary>
        public string Function { get; private set; }

        public Formula(HwpContext context, HwpRecord _record) : base(context, _record)
        {
            string[] cmds = Command.Split(new string[] { "??", ";" }, StringSplitOptions.RemoveEmptyEntries);
            Expression = cmds[0];

            // For "=SUM(LEFT)" the pieces are "SUM" and "LEFT", so Function is "SUM" and ToString
            // gives "[SUM]". Command must contain a non-empty piece, or cmds[0] throws.
            string[] inner = Expression.Split(new char[] { '=', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
            Function = inner[0];
        }

        public override string ToString()
        {
            return string.Format("[{0}]", Function);
        }
    }
}
