/*
 * Builds an anchor control from an HWP record and takes its Name from the parameter set the base
 * supplies, if there is one.
 */
namespace MelvoVik.HWP
{
    public class Anchor : Control
    {
        public const string ID = "bokm";

        public string Name { get; private set; }
        public string PrefixText { get; internal set; }
        public string PostfixText { get; internal set; }

        /// <summary>
        /// 책갈피 개체 생성자
        /// </summary>
        public Anchor(Document _doc, uint _version, HwpRecord _record) : base(_doc, _version, _record) {
            // Without a parameter set, Name stays null.
            if (ParamSet != null) {
                HLParamItem param = ParamSet[16384];
                Name = (string)param.Data;
            }
        }
    }
}
