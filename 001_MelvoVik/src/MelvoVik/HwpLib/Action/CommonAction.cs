/*
 * Compares font faces so that the two listed faces count as one face.
 */
namespace MelvoVik.HwpLib.Action
{
    internal static class CommonAction
    {
        public static bool CheckCharFace(FaceName source, FaceName target)
        {
            string face1 = source.Face;
            string face2 = target.Face;

            bool f1 = face1 == "바탕" || face1 == "함초롬바탕";
            bool f2 = face2 == "바탕" || face2 == "함초롬바탕";

            // True means a mismatch: 바탕 against 함초롬바탕 gives false, while either listed face
            // against any other face gives true.
            bool ret = (f1 && !f2) || (!f1 && face1 != face2);
            return ret;
        }
    }
}
