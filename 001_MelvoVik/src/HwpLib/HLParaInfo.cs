/*
 * Pairs a paragraph with a character range and four break permissions, all of which start as true.
 */
using System;

namespace HwpLib
{
    public struct HLParaInfo
    {
        public HLParagraph Paragraph;
        public Range Range;
        public bool CanNewSection;
        public bool CanNewPage;
        public bool CanNewColumn;
        public bool CanNextColumn;

        public HLParaInfo(HLParagraph _para, Range _range)
        {
			this.Paragraph = _para;
            this.Range = _range;
            CanNewSection = true;
            CanNewPage = true;
            CanNewColumn = true;
            CanNextColumn = true;
        }
    }
}
