/*
 * Record tag identifiers counted from HWPTAG_BEGIN. A member without a value takes the previous
 * member's value plus one, so each explicit value restarts the count: HWPTAG_PARA_HEADER is
 * BEGIN+50, HWPTAG_TABLE is BEGIN+61 and HWPTAG_EQEDIT is BEGIN+72. HWPTAG_MEMO_LIST ends at
 * BEGIN+77, so no two names share a value; gaps such as BEGIN+13 and BEGIN+73 have no name.
 */
namespace MelvoVik.HwpLib
{
    /// <summary>
    /// 태그 ID를 표현하는 열거형
    /// </summary>
    public enum TagID : uint
    {
        HWPTAG_BEGIN = 0x010,
        HWPTAG_DOCUMENT_PROPERTIES = HWPTAG_BEGIN,
        HWPTAG_ID_MAPPINGS,
        HWPTAG_BIN_DATA,
        HWPTAG_FACE_NAME,
        HWPTAG_BORDER_FILL,
        HWPTAG_CHAR_SHAPE,
        HWPTAG_TAB_DEF,
        HWPTAG_NUMBERING,
        HWPTAG_BULLET,
        HWPTAG_PARA_SHAPE,
        HWPTAG_STYLE,
        HWPTAG_DOC_DATA,
        HWPTAG_DISTRIBUTE_DOC_DATA,
        HWPTAG_COMPATIBLE_DOCUMENT = HWPTAG_BEGIN + 14,
        HWPTAG_LAYOUT_COMPATIBILITY,
        HWPTAG_UNKNOWN,
        /// <summary>
        /// Its place in the list shifts no neighbor, because both it and HWPTAG_PARA_HEADER carry
        /// explicit values.
        /// </summary>
        HWPTAG_FORBIDDEN_CHAR = HWPTAG_BEGIN + 78,
        HWPTAG_PARA_HEADER = HWPTAG_BEGIN + 50,
        HWPTAG_PARA_TEXT,
        HWPTAG_PARA_CHAR_SHAPE,
        HWPTAG_PARA_LINE_SEG,
        HWPTAG_PARA_RANGE_TAG,
        HWPTAG_CTRL_HEADER,
        HWPTAG_LIST_HEADER,
        HWPTAG_PAGE_DEF,
        HWPTAG_FOOTNOTE_SHAPE,
        HWPTAG_PAGE_BORDER_FILL,
        HWPTAG_SHAPE_COMPONENT,
        HWPTAG_TABLE,
        HWPTAG_SHAPE_COMPONENT_LINE,
        HWPTAG_SHAPE_COMPONENT_RECTANGLE,
        HWPTAG_SHAPE_COMPONENT_ELLIPSE,
        HWPTAG_SHAPE_COMPONENT_ARC,
        HWPTAG_SHAPE_COMPONENT_POLYGON,
        HWPTAG_SHAPE_COMPONENT_CURVE,
        HWPTAG_SHAPE_COMPONENT_OLE,
        HWPTAG_SHAPE_COMPONENT_PICTURE,
        HWPTAG_SHAPE_COMPONENT_CONTAINER,
        HWPTAG_CTRL_DATA,
        HWPTAG_EQEDIT,
        HWPTAG_SHAPE_COMPONENT_TEXTART = HWPTAG_BEGIN + 74,
        HWPTAG_FORM_OBJECT,
        HWPTAG_MEMO_SHAPE,
        HWPTAG_MEMO_LIST,
        HWPTAG_CHART_DATA = HWPTAG_BEGIN + 79,
        HWPTAG_SHAPE_COMPONENT_UNKNOWN = HWPTAG_BEGIN + 99
    }
}
