/*
 * Turns a raw record into a typed object by looking up its tag ID in a fixed table of parse
 * functions, then passing the shared context and the record to the function found. A tag with no
 * table entry yields null, so callers must expect null for any record kind not listed.
 */
using System;
using System.Collections.Generic;

namespace MelvoVik.HwpLib
{
    public static class RecordFactory
    {
        /// <summary>
        /// Returns whatever the matched parser returns, boxed as object, so the caller must cast it
        /// to the type that belongs with the tag.
        /// </summary>
        public static object Create(HwpContext context, HwpRecord record)
        {
            if (parserMap.ContainsKey(record.ID))
            {
                return parserMap[record.ID](context, record);
            }
            else return null;
        }

        private static Dictionary<TagID, Func<HwpContext, HwpRecord, object>> parserMap = new Dictionary<TagID, Func<HwpContext, HwpRecord, object>>()
        {
            { TagID.HWPTAG_BEGIN, DocumentProperties.Parse },
            { TagID.HWPTAG_ID_MAPPINGS, IDMappings.Parse },
            { TagID.HWPTAG_BIN_DATA, BinaryData.Parse },
            { TagID.HWPTAG_FACE_NAME, FaceName.Parse },
            { TagID.HWPTAG_BORDER_FILL, BorderFill.Parse },
            { TagID.HWPTAG_CHAR_SHAPE, CharShape.Parse },
            { TagID.HWPTAG_TAB_DEF, TabDef.Parse },
            { TagID.HWPTAG_NUMBERING, Numbering.Parse },
            { TagID.HWPTAG_BULLET, Bullet.Parse },
            { TagID.HWPTAG_PARA_SHAPE, ParaShape.Parse },
            { TagID.HWPTAG_STYLE, Style.Parse }
        };
    }
}
