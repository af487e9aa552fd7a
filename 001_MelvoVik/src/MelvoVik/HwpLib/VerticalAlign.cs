/*
 * Three vertical alignments, valued Top 0, Center 1, Bottom 2.
 */
namespace MelvoVik.HwpLib
{
    public enum VerticalAlign : int
    {
        Top, Center, Bottom
    }
}
