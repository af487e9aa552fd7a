/*
 * Parses one paragraph of an HWP body text stream from a paragraph-header record and its child
 * records, producing the paragraph string, its character-shape runs, line segments, range tags and
 * embedded controls. The constructor reads the header first because its counts size the later
 * arrays. It then consumes the optional text, char-shape, line-segment and range-tag children in
 * that order and treats whatever records remain as control records. CreateTextAndControls walks
 * the UTF-16 text one line segment at a time, turning control characters into text or Control
 * objects. It shares the document's field stack, so a field opened in one paragraph can be closed
 * in a later one. The lookup methods then search Controls, and FindControl also recurses into
 * headers, footers, tables and text boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using MelvoVik.HWP;
using TagID = MelvoVik.HwpLib.TagID;

namespace MelvoVik.HWP
{
    // HWPTAG_PARA_HEADER를 루트로 가지는 레코드
    public class Paragraph
    {
        #region inner classes
        // 하나의 글자에 대한 글자 모양 레퍼런스 정보
        public class ParaCharShape
        {
            /// <summary>
            /// Run of output text covered by this shape. CreateTextAndControls fills it when the
            /// next shape's start position is reached, and it stays null if the text loop never
            /// gets to it.
            /// </summary>
            public string Text
            {
                get;
                internal set;
            }

            public CharShape Shape
            {
                get;
                private set;
            }

            /// <summary>
            /// Position in the paragraph text record, counted in 16-bit units, where this shape
            /// starts. It is compared with the loop index i, not with the length of the built
            /// string, so control characters that expand or vanish make the two differ.
            /// </summary>
            internal uint Index
            {
                get;
                private set;
            }

            internal ParaCharShape( uint _index, CharShape _charshape )
            {
                Index = _index;
                Shape = _charshape;
            }
        }

        /// <summary>
        /// Range tag entry whose packed 32-bit value holds a kind in its top 8 bits and 24 bits of
        /// data below; for example 0x02000005 gives Tag 2 and Data 5.
        /// </summary>
        public struct RangeTag
        {
            private uint dwTag;

            public uint Tag
            {
                get
                {
                    return dwTag >> 24;
                }
            }
            public uint Data
            {
                get
                {
                    return dwTag & 0xFFFFFF;
                }
            }
            public Range Range;

            public RangeTag( uint _tag, Range _range )
            {
                dwTag = _tag;
                Range = _range;
            }
        }

        protected struct ControlInfo
        {
            public bool IsExtend;
            public string ID;
            public Range Range;

            public ControlInfo( bool _isExtend, string _szID, Range _range )
            {
                IsExtend = _isExtend;
                ID = _szID;
                Range = _range;
            }
        }

        public struct CharOutput
        {
            public string Char;
            public ParaCharShape CharShape;
            public bool IsInvalid;


            public CharOutput( string _char, ParaCharShape _charshape, bool _isInvalid )
            {
                Char = _char;
                CharShape = _charshape;
                IsInvalid = _isInvalid;
            }
        }
        #endregion inner classes
        
        #region private members
        /// <summary>
        /// Style index from the header. ReadCharShape may replace it when it is 0 and the first
        /// char shape belongs to a character style.
        /// </summary>
        private byte StyleID;
        /// <summary>
        /// Paragraph division flags byte, tested bit by bit by the IsNew properties.
        /// </summary>
        private byte Flag
        {
            get;
            set;
        }
        /// <summary>
        /// Counts read by ReadHeader that size the arrays built by ReadCharShape, ReadRangeTag and
        /// ReadLineSegment, so the header must be read before those records.
        /// </summary>
        private ushort CharShapeCount;
        private ushort RangeTagCount;
        private ushort LineCount;
        /// <summary>
        /// Byte length of the text record (two bytes per character), used as the end of the last
        /// line segment; 0 when there is no text record.
        /// </summary>
        private int TextLength;
        #endregion private members

        #region public members

        /// <summary>
        /// 단 정의 영역 사용 여부
        /// </summary>
        public bool IsNewSection
        {
            get
            {
                // True only when every bit of the mask is set in Flag; the other IsNew properties
                // test their masks the same way.
                return (Flag & Constants.PARA_DIVISION_SECTION_DEF) == Constants.PARA_DIVISION_SECTION_DEF;
            }
        }

        /// <summary>
        /// 문단 나누기 옵션
        /// </summary>
        public bool IsNewPage
        {
            get
            {
                return (Flag & Constants.PARA_DIVISION_PAGE) == Constants.PARA_DIVISION_PAGE;
            }
        }
        
        /// <summary>
        /// 단 정의 나누기 옵션
        /// </summary>
        public bool IsNewColumnDefine
        {
            get
            {
                return (Flag & Constants.PARA_DIVISION_COLUMN_DEF) == Constants.PARA_DIVISION_COLUMN_DEF;
            }
        }

        /// <summary>
        /// 단 나누기 옵션
        /// </summary>
        public bool IsNewColumn
        {
            get
            {
                return (Flag & Constants.PARA_DIVISION_COLUMN) == Constants.PARA_DIVISION_COLUMN;
            }
        }
        
        /// <summary>
        /// 문단 모양에 따라 문단 앞에 채워 넣어야 할 머리글. 예) 개요, 번호, 글머리표
        /// </summary>
        public string ParaHead
        {
            get;
            private set;
        }

        /// <summary>
        /// 문단 모양
        /// </summary>
        public ParaShape ParaShape
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 문단 모양의 머리 유형이 번호일 경우의 번호
        /// </summary>
        public Numbering Numbering
        {
            get;
            private set;
        }
        
        public Numbering.Stage NumberingStage
        {
            get
            {
                // Selects the level of Numbering given by the paragraph shape's stage. ReadHeader
                // assigns Numbering only for outline and numbered paragraphs.
                return Numbering[ ParaShape.Stage ];
            }
        }
        
        /// <summary>
        /// 문단 모양의 머리 유형이 글머리표일 경우의 글머리표
        /// </summary>
        public Bullet Bullet
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 문단의 스타일
        /// </summary>
        public Style Style
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 문단 내 글자들의 글자 모양 배열
        /// </summary>
        public ParaCharShape[] CharShapes
        {
            get;
            private set;
        }

        /// <summary>
        /// 자동 생성된 줄 정보 배열
        /// </summary>
        public LineSegment[] LineSegments
        {
            get;
            private set;
        }

        /// <summary>
        /// 첫 줄 제외하고 두 칸 이상 차지하는 컨트롤에 대한 정보 배열
        /// </summary>
        public RangeTag[] RangeTags
        {
            get;
            private set;
        }

        /// <summary>
        /// 문단의 문자열
        /// </summary>
        public string Text
        {
            get;
            private set;
        }

        /// <summary>
        /// 문단에 속한 컨트롤 리스트
        /// </summary>
        public List<Control> Controls
        {
            get;
            private set;
        }

        public int Index { get; internal set; }

        /// <summary>
        /// Neighbour links are excluded from JSON serialization, since each paragraph's Prev and
        /// Next point back to each other.
        /// </summary>
        [JsonIgnore]
        public Paragraph Prev { get; internal set; }

        [JsonIgnore]
        public Paragraph Next { get; internal set; }
        #endregion public members

        #region constructor & destructor
        /// <summary>
        /// Maps each four-character control ID, some padded with trailing spaces, to the Control
        /// type that ReadControl instantiates. Several IDs share Note, HeaderFooter, Field or the
        /// base Control, and an ID absent here makes ReadControl throw.
        /// </summary>
        static Dictionary< string, Type > ControlMap = new Dictionary<string, Type>()
        {
            { "secd", typeof( SectionDefine )},
            { "cold", typeof( ColumnDefine )},
            { "fn  ", typeof( Note )},
            { "en  ", typeof( Note ) },
            { "tbl ", typeof( TableComponent ) },

            { "eqed", typeof( Equation )},
            { "gso ", typeof( ShapeComponent ) },   // 선, 도형, 그림, OLE 컨트롤
            { "atno", typeof( AutoNumber )},
            { "nwno", typeof( NewNumber ) },
            { "pgct", typeof( Control )},
            { "pghd", typeof( PageHide )},
            { "pgnp", typeof( PageNumberPosition ) },
            { "head", typeof( HeaderFooter ) },
            { "foot", typeof( HeaderFooter ) },

            { "bokm", typeof( Anchor )},
            { "idxm", typeof( Control )},
            { "tcps", typeof( Control )},
            { "tdut", typeof( Subtext )},
            { "tcmt", typeof( Control )},
            
            { "%fmu", typeof( Formula ) },
            { "%hlk", typeof( Hyperlink ) },

            { "%clk", typeof( Field ) },
            { "%dte", typeof( Field ) },
            { "%ddt", typeof( Field ) },
            { "%pat", typeof( Field ) },
            { "%bmk", typeof( Bookmark )},
            { "%mmg", typeof( Field ) },
            { "%xrf", typeof( Field ) },
            { "%smr", typeof( Field ) },
            { "%usr", typeof( Field ) },
            { "%unk", typeof( Field ) },
            { "%sig", typeof( Field ) },

            { "%%*d", typeof( Field ) },
            { "%%*a", typeof( Field ) },
            { "%%*C", typeof( Field ) },
            { "%%*S", typeof( Field ) },
            { "%%*T", typeof( Field ) },
            { "%%*P", typeof( Field ) },
            { "%%*L", typeof( Field ) },
            { "%%*c", typeof( Field ) },
            { "%%*A", typeof( Field ) },
            { "%%*i", typeof( Field ) },
            { "%%*t", typeof( Field ) },
            { "%%*r", typeof( Field ) },
            { "%%*l", typeof( Field ) },
            { "%%*n", typeof( Field ) },
            { "%%*e", typeof( Field ) },

            { "%spl", typeof( Field ) },
            { "%%mr", typeof( Field ) },
            { "%%me", typeof( Field ) },
            { "%cpr", typeof( Field ) },
        };

        /// <summary>
        /// Starts with an empty control list, so the lookup methods work even when no controls are
        /// read.
        /// </summary>
        public Paragraph()
        {
            Controls = new List<Control>();
        }

        /// <summary>
        /// Requires a paragraph-header record. Its children are expected in the order text, char
        /// shape, line segment, range tag, then control records, and each of the first four may be
        /// absent.
        /// </summary>
        internal Paragraph( Document _doc, uint _version, HwpRecord _record ) : this()
        {
            if ( _record.ID != TagID.HWPTAG_PARA_HEADER )
                throw new HWPInvalidTagException( TagID.HWPTAG_PARA_HEADER, _record.ID );

            ReadHeader( _doc, _version, _record.Data );

            // rec advances only when a reader consumes the record, so a missing child leaves the
            // same record for the next reader to test.
            HwpRecord rec = _record.GetChild( 0 );
            var text = ReadText( _doc, _version, rec );
            TextLength = ( text == null ? 0 : text.Length );
            if ( text != null )
                rec = rec.Next;

            if ( ReadCharShape( _doc, _version, rec ) )
                rec = rec.Next;
            if ( ReadLineSegment( _doc, _version, rec ) )
                rec = rec.Next;
            if ( ReadRangeTag( _doc, _version, rec ) )
                rec = rec.Next;

            // The remaining rec is the first control record. CreateTextAndControls consumes
            // control records one after another as it meets inline and extended control
            // characters.
            Text = CreateTextAndControls( _doc, _version, text, rec ).NormalizeHanjaCode();
        }
        #endregion constructor & destructor

        /// <summary>
        /// Checks only this paragraph's direct controls, unlike FindControl, which also searches
        /// nested containers.
        /// </summary>
        public bool HasControl( string _id )
        {
            foreach ( var item in Controls )
                if ( item.ControlID == _id )
                    return true;

            return false;
        }

        /// <summary>
        /// Returns the _index-th match, counted from 1, in FindControl's order. For example, with
        /// three matches, _index 2 returns the second, while 0 or 4 returns null. The whole
        /// enumeration is materialized first.
        /// </summary>
        public Control GetControl( string _id, int _index = 1 )
        {
            if ( _index < 1 )
                return null;

            var enumobjs = new List<Control>( FindControl( _id ) );

            if ( _index > enumobjs.Count )
                return null;

            return enumobjs[ _index - 1 ];
        }

        /// <summary>
        /// Depth-first search in control order. A matching control is yielded before anything
        /// nested in it, then its header/footer container, every table cell or a shape's text box
        /// is searched recursively.
        /// </summary>
        public IEnumerable<Control> FindControl( string _id )
        {
            foreach ( var control in Controls )
            {
                if ( control.ControlID == _id )
                    yield return control;

                switch ( control.ControlID )
                {
                    case "head":
                    case "foot":
                        var hf = control as HeaderFooter;
                        foreach ( var item in hf.Container.FindControl( _id ) )
                            yield return item;
                        break;
                    case "tbl ":
                        var table = control as TableComponent;
                        foreach ( var cell in table.Cells )
                            foreach ( var item in cell.FindControl( _id ) )
                                yield return item;
                        break;
                    default:
                        // Any other control is searched further only if it is a ShapeComponent
                        // with a text box.
                        var shape = control as ShapeComponent;
                        if ( shape != null && shape.TextBox != null )
                            foreach ( var item in shape.TextBox.FindControl( _id ) )
                                yield return item;
                        break;
                }
            }
        }

        /// <summary>
        /// Yields only direct controls that are ShapeComponents; nested containers are not
        /// searched.
        /// </summary>
        public IEnumerable<ShapeComponent> FindShapeComponent()
        {
            foreach ( var control in Controls )
            {
                var shape = control as ShapeComponent;
                if ( shape != null )
                    yield return shape;
            }
        }
        
        /// <summary>
        /// Returns the language index with the most characters in Text. Ties keep the lower index
        /// because only a strictly greater count replaces the current maximum, and empty text
        /// returns 0.
        /// </summary>
        public int GetMajorLanguage()
        {
            int[] Lang = new int[ Constants.LANGUAGE_MAX ];
            int max = 0;
            int index;

            foreach ( char ch in Text )
            {
                int lang_val = Constants.GetLanguage( ch );
                Lang[ lang_val ]++;
            }
            max = 0;
            index = 0;
            for ( int i = 0; i < Lang.Length; i++ )
            {
                if ( Lang[ i ] > max )
                {
                    max = Lang[ i ];
                    index = i;
                }
            }
            return index;
        }

        #region private methods

        /// <summary>
        /// Reads the fixed paragraph header fields in file order and resolves the paragraph shape,
        /// head text and style from document information.
        /// </summary>
        private void ReadHeader( Document _doc, uint _version, byte[] _data )
        {
            MemoryStream msHeader = new MemoryStream( _data );
            BinaryReader brHeader = new BinaryReader( msHeader );

            // 3.2.14 문단 헤더
            uint nTextCount = brHeader.ReadUInt16();
            uint nControlMask = brHeader.ReadUInt16();
            uint nParaShapeID = brHeader.ReadUInt32();
            ushort nStyleID = brHeader.ReadUInt16();

            #region 문단 모양 & 문단 머리 번호
            ParaShape = _doc.Information.GetParaShape( nStyleID );
            // ParaHead is formatted from the current counter at the paragraph's stage before
            // IncreaseNumbering advances it. Each numbered paragraph read therefore changes the
            // head of the next one, and paragraphs must be constructed in document order.
            switch ( ParaShape.HeadType )
            {
                // 개요 문단
                case "개요 문단":
                    {
                        // Outline paragraphs use document numbering 0, while numbered paragraphs
                        // use the numbering attached to their own shape.
                        Numbering numb = _doc.Information.GetNumbering( 0 );
                        int stage = ParaShape.Stage;
                        ParaHead = Constants.GetNumberingHead( numb, stage ) + " ";
                        numb.IncreaseNumbering( stage );
                        Numbering = numb;
                    }
                    break;
                // 번호 문단
                case "번호 문단":
                    {
                        Numbering numb = ParaShape.Numbering;
                        int stage = ParaShape.Stage;
                        ParaHead = Constants.GetNumberingHead( numb, stage ) + " ";
                        numb.IncreaseNumbering( stage );
                        Numbering = numb;
                    }
                    break;
                // 글머리표 문단
                case "글머리표 문단":
                    {
                        Bullet bullet = ParaShape.Bullet;
                        // A bullet head is its character plus a space, or empty when the shape has
                        // no bullet.
                        ParaHead = ( bullet == null ) ? "" : ( bullet.HeadCharacter.ToString() + " " );
                        Bullet = bullet;
                    }
                    break;
                // 본문
                default:
                    ParaHead = string.Empty;
                    break;
            }
            #endregion 문단 모양 & 문단 머리 번호

            StyleID = brHeader.ReadByte();
            #region 스타일 정보
            Style = _doc.Information.GetStyle( StyleID );
            #endregion 스타일 정보

            Flag = brHeader.ReadByte();
            CharShapeCount = brHeader.ReadUInt16();
            RangeTagCount = brHeader.ReadUInt16();
            LineCount = brHeader.ReadUInt16();

            brHeader.Close();
        }

        /// <summary>
        /// Returns the raw UTF-16 text bytes, or null when the record is not a text record. The
        /// constructor then produces an empty Text and TextLength 0.
        /// </summary>
        private byte[] ReadText( Document _doc, uint _version, HwpRecord _record )
        {
            // 3.2.15 문단 텍스트
            if ( _record.ID != TagID.HWPTAG_PARA_TEXT )
                return null;

            return _record.Data;
        }

        /// <summary>
        /// Each entry is 8 bytes: a 32-bit start position followed by a 32-bit char shape ID.
        /// Returns false without consuming the record when it is another kind.
        /// </summary>
        private bool ReadCharShape( Document _doc, uint _version, HwpRecord _record )
        {
            // 3.2.16 문단 글자 모양
            if ( _record.ID != TagID.HWPTAG_PARA_CHAR_SHAPE )
                return false;

            CharShapes = new ParaCharShape[ CharShapeCount ];

            MemoryStream recstream = new MemoryStream( _record.Data );
            using ( BinaryReader recreader = new BinaryReader( recstream ) )
            {
                uint[] pos = new uint[ CharShapeCount ];
                uint[] index = new uint[ CharShapeCount + 1 ];
                // index gets one extra slot after the last entry, holding uint.MaxValue.
                index[ CharShapeCount ] = uint.MaxValue;

                for ( int i = 0; i < CharShapeCount; ++i )
                {
                    index[ i ] = recreader.ReadUInt32();
                    pos[ i ] = recreader.ReadUInt32();
                    CharShapes[ i ] = new ParaCharShape( index[ i ], _doc.Information.GetCharShape( unchecked( (int)pos[ i ] ) ) );
                }

                // If the paragraph has style 0 and the first run's shape ID is reported as a
                // character style, that style replaces the paragraph style.
                int charstyle = _doc.Information.IsCharStyle( (ushort)pos[ 0 ] );
                if ( charstyle > 0 && StyleID == 0 )
                {
                    StyleID = (byte)charstyle;
                    Style = _doc.Information.GetStyle( StyleID );
                }
            }
            return true;
        }

        private bool ReadLineSegment( Document _doc, uint _version, HwpRecord _record )
        {
            // Without a line-segment record, a single segment spanning 0 to 0xFFFF is made, so
            // CreateTextAndControls still walks the whole text; its loop clips the end to the
            // character count.
            if ( _record == null || _record.ID != TagID.HWPTAG_PARA_LINE_SEG )
            {
                LineSegments = new LineSegment[ 1 ];
                LineSegments[ 0 ] = new LineSegment( new Range( 0, 0xFFFF ), 0, 0, 0, 0, 0, 0, 0, 0 );
                return false;
            }

            // 3.2.17 문단 줄 세그
            using ( MemoryStream recstream = new MemoryStream( _record.Data ) )
            {
                using ( BinaryReader recreader = new BinaryReader( recstream ) )
                {
                    LineSegments = new LineSegment[ LineCount ];

                    uint[] vertPos = new uint[ LineCount ];
                    uint[] horiPos = new uint[ LineCount ];
                    uint[] width = new uint[ LineCount ];
                    uint[] height = new uint[ LineCount ];
                    uint[] textpart = new uint[ LineCount ];
                    uint[] baseline = new uint[ LineCount ];
                    uint[] linespace = new uint[ LineCount ];
                    // range and flag have one extra slot. range[LineCount] is set to TextLength so
                    // that each segment can end where the next one begins.
                    uint[] range = new uint[ LineCount + 1 ];
                    uint[] flag = new uint[ LineCount + 1 ];
                    range[ LineCount ] = (uint)TextLength;

                    // Each line entry is nine 32-bit values (36 bytes) in this order. The
                    // LineSegment constructor below takes them in a different order.
                    for ( int i = 0; i < LineCount; ++i )
                    {
                        range[ i ] = recreader.ReadUInt32();
                        vertPos[ i ] = recreader.ReadUInt32();
                        height[ i ] = recreader.ReadUInt32();
                        textpart[ i ] = recreader.ReadUInt32();
                        baseline[ i ] = recreader.ReadUInt32();
                        linespace[ i ] = recreader.ReadUInt32();
                        horiPos[ i ] = recreader.ReadUInt32();
                        width[ i ] = recreader.ReadUInt32();
                        flag[ i ] = recreader.ReadUInt32();
                    }

                    // Segment i covers range[i] up to range[i+1]. For example, starts 0 and 20
                    // with TextLength 80 give 0–20 and 20–80, and the loop in
                    // CreateTextAndControls caps 80 at the 40-unit character count.
                    for ( int i = 0; i < LineCount; ++i )
                    {
                        LineSegments[ i ] = new LineSegment( new Range( range[ i ], range[ i + 1 ] ), horiPos[ i ], vertPos[ i ], width[ i ], height[ i ], textpart[ i ], baseline[ i ], linespace[ i ], flag[ i ] );
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// Each tag is 12 bytes: start, end, then the packed tag value that RangeTag decodes.
        /// </summary>
        private bool ReadRangeTag( Document _doc, uint _version, HwpRecord _record )
        {
            if ( _record == null )
                return false;

            if ( _record.ID != TagID.HWPTAG_PARA_RANGE_TAG )
                return false;

            // 3.2.18 문단 영역 태그 정보
            using ( MemoryStream recstream = new MemoryStream( _record.Data ) )
            {
                using ( BinaryReader recreader = new BinaryReader( recstream ) )
                {
                    RangeTags = new RangeTag[ RangeTagCount ];

                    for ( int i = 0; i < RangeTagCount; ++i )
                    {
                        uint from = recreader.ReadUInt32();
                        uint to = recreader.ReadUInt32();
                        uint tag = recreader.ReadUInt32();
                        RangeTags[ i ] = new RangeTag( tag, new Range( from, to ) );
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the Control for one control-header record; an empty ID or an ID missing from
        /// ControlMap throws.
        /// </summary>
        private Control ReadControl( Document _doc, uint _version, HwpRecord _ctrl )
        {
            string szCtrl = Control.GetID( _ctrl );
            if ( string.IsNullOrEmpty( szCtrl ) )
                throw new HWPInvalidTagException( TagID.HWPTAG_CTRL_HEADER, _ctrl.ID );

            if ( !ControlMap.ContainsKey( szCtrl ) )
                throw new HWPInvalidOperationException( "생성할 수 있는 컨트롤 ID가 존재하지 않습니다." );

            // Drawing objects go through ShapeComponent.CreateFrom rather than a mapped
            // constructor.
            if ( szCtrl == "gso " )
            {
                return ShapeComponent.CreateFrom( _doc, _version, _ctrl );
            }
            else
            {
                Type type = ControlMap[ szCtrl ];
                // Activator.CreateInstance needs each mapped type to have a public constructor
                // that accepts the document, version and record; otherwise it throws.
                Control obj = Activator.CreateInstance( type, _doc, _version, _ctrl ) as Control;
                return obj;
            }
        }


        /// <summary>
        /// Builds the paragraph string from UTF-16 text while creating controls, filling char-shape
        /// runs and completing fields. Characters above 31 are copied as they are. Control
        /// characters take one unit (char controls) or eight units (inline and extended controls:
        /// the code plus seven more units of data).
        /// </summary>
        private string CreateTextAndControls( Document _doc, uint _version, byte[] _text, HwpRecord _first )
        {
            if ( _text == null )
                return string.Empty;

            // The field stack belongs to the document, so a field opened here can be closed in a
            // later paragraph.
            Stack<Field> Fields = _doc.FieldStack;
            HwpRecord current = _first;

            StringBuilder sb = new StringBuilder();

            // charindex is the shape whose run is being collected and shapeindex the next shape to
            // start; textpos is where that run begins in sb.
            int charindex = 0;
            int shapeindex = 1;
            int textpos = 0;
            // Text bytes are counted in 16-bit units; an odd trailing byte is ignored.
            int charcount = _text.Length / 2;

            foreach ( var item in LineSegments )
            {
                var linesegment = item;
                // Characters are visited line segment by line segment, each range clipped to the
                // unit count.
                for ( int i = Math.Max( 0, (int)linesegment.Range.Start ); i < Math.Min( linesegment.Range.End, charcount ); ++i )
                {
                    // When i reaches the next shape's start, the text added since textpos closes
                    // the current run. For example, with shapes starting at 0 and 5, reaching i =
                    // 5 assigns everything built so far to CharShapes[0].
                    if ( shapeindex < CharShapes.Length && i == CharShapes[ shapeindex ].Index )
                    {
                        CharShapes[ charindex ].Text = sb.ToString().Substring( textpos );
                        textpos = sb.Length;
                        charindex = shapeindex++;
                    }

                    char ch = BitConverter.ToChar( _text, 2 * i );
                    if ( ch > 31 ) // 일반 문자
                    {
                        sb.Append( ch );
                    }
                    else // 제어 문자
                    {
                        switch ( (ushort)ch )
                        {
                            case 0:  // 예약
                            case 10: // 줄바꿈
                            case 13: // 문단 끝
                            case 24: // 하이픈
                            case 25: // 예약
                            case 26:
                            case 27:
                            case 28:
                            case 29:
                            case 30: // 묶음 빈칸
                            case 31: // 고정폭 빈칸
                                // Only the paragraph-end code makes ProcessCharCtrl return true.
                                // It closes the current run and returns at once, ignoring any
                                // units after it.
                                if ( ProcessCharCtrl( (ushort)ch, out string _ctrltxt ) && ch == 13 )
                                {
                                    string textpre = sb.ToString();
                                    if ( charindex < CharShapes.Length )
                                        CharShapes[ charindex ].Text = textpre.Substring( textpos );
                                    return sb.ToString();
                                }
                                // Line feed adds a newline, hyphen adds a '-', and the other codes
                                // here add nothing.
                                sb.Append( _ctrltxt );

                                break;

                            // 인라인 제어 문자
                            case 1:  // 약속된 것 이외의 용도 예약
                            case 2:  // 구역, 단 정의, 일련 번호 제어
                            case 3:  // 필드 시작
                            case 11: // 그리기 개체/표
                            case 12: // 약속 된 것 이외의 용도 예약
                            case 14: // 예약
                            case 15: // 숨은 설명
                            case 16: // 머리말/꼬리말
                            case 17: // 각주/미주
                            case 18: // 자동번호
                            case 21: // 책갈피
                            case 22: // 덧말
                            case 23:
            
                                {
                                    // Each inline or extended code consumes the next control
                                    // record in the chain, so the records must appear in the same
                                    // order as their codes in the text.
                                    if ( current == null )
                                        throw new HWPInvalidOperationException( "생성 할 컨트롤이 존재하지 않습니다." );
                                    Control ctrl = ReadControl( _doc, _version, current );
                                    ctrl.OnParagraph = this;
                                    // Controls record the sb length at insertion, not their
                                    // position in the text record.
                                    ctrl.PositionOnParagraph = sb.Length;
                                    Controls.Add( ctrl );
                                    // A field is pushed with its start paragraph and offset so its
                                    // text can be collected when the matching field-end code
                                    // appears.
                                    if ( ctrl is Field )
                                    {
                                        Field field = ctrl as Field;
                                        field.StartParagraph = this;
                                        field.StartIndex = sb.Length;
                                        Fields.Push( field );
                                    }
                                    sb.Append( ctrl.ControlText() );
                                    current = current.Next;
                                    // Skips the remaining seven units of the eight-unit control;
                                    // the loop increment moves past the last one.
                                    i += 7;
                                }
                                break;

                            case 4: // 필드 끝
                                {
                                    if ( Fields.Count == 0 )
                                        throw new HWPInvalidOperationException( "필드의 끝을 찾았지만 스택에 값이 없습니다." );

                                    // The end code's ID is the 32-bit value in the two units after
                                    // it, so i + 3 must not exceed the unit count.
                                    if ( i + 3 > charcount )
                                        throw new HWPInvalidOperationException( "필드의 끝 정보가 문단 텍스트 범위를 벗어났습니다." );

                                    var id = Control.GetID( BitConverter.ToUInt32( _text, 2 * ( i + 1 ) ) );

                                    Stack<Field> TemporalStack = new Stack<Field>();
                                    Field field_ = null;
                                    // Pops fields until one whose ControlID ends with the end ID
                                    // minus its first character. That field leaves the stack, and
                                    // the others are pushed back so their order is unchanged.
                                    do
                                    {
                                        Field f = Fields.Pop();
                                        if ( f.ControlID.EndsWith( id.Substring( 1 ) ) )
                                        {
                                            field_ = f;
                                            break;
                                        }
                                        TemporalStack.Push( f );
                                    } while ( Fields.Count > 0 );

                                    while ( TemporalStack.Count > 0 )
                                    {
                                        Field f = TemporalStack.Pop();
                                        Fields.Push( f );
                                    }

                                    if ( field_ == null )
                                        throw new HWPInvalidOperationException( string.Format( "필드의 끝({0})과 일치하는 필드가 존재하지 않습니다.", id ) );

                                    int begin = field_.StartIndex;
                                    var start_paragraph = field_.StartParagraph;

                                    StringBuilder fieldtext = new StringBuilder();
                                    // A field that began in an earlier paragraph collects that
                                    // paragraph's Text from its start offset, then each following
                                    // paragraph reached through Next, one per line, before the
                                    // text built so far here.
                                    while ( start_paragraph != this && start_paragraph != null )
                                    {
                                        fieldtext.AppendLine( start_paragraph.Text.Substring( begin ) );
                                        start_paragraph = start_paragraph.Next;
                                        begin = 0;
                                    }
                                    fieldtext.Append( sb.ToString().Substring( begin, sb.Length - begin ) );
                                    field_.Text = fieldtext.ToString();

                                    i += 7;
                                }
                                break;

                            // 확장 제어 문자
                            case 9:  // 탭
                                // Tab is an eight-unit code that becomes a tab character.
                                sb.Append( "\t" );
                                i += 7;
                                break;

                            // Reserved eight-unit codes produce no text and consume no control
                            // record.
                            case 5:  // 예약
                            case 6:
                            case 7:
                            case 8:
                            case 19: // 예약
                            case 20:
                                i += 7;
                                break;
                        }
                    }
                }
            }
            
            // If no paragraph-end code was met, the last run is closed here.
            string text = sb.ToString();

            if ( charindex < CharShapes.Length ) 
                CharShapes[ charindex ].Text = text.Substring( textpos );
            return text;
        }

        /// <summary>
        /// Maps a char-control code to its text and returns true only for paragraph end (13);
        /// unlisted codes give empty text.
        /// </summary>
        private bool ProcessCharCtrl( ushort _ctrl, out string _text )
        {
            _text = string.Empty;

            switch ( _ctrl )
            {
                case 10:
                    _text = "\n";
                    break;
                case 13: // 문단 끝
                    return true;
                case 24: // 하이픈
                    _text = "-";
                    break;
                case 30: // 묶음 빈칸
                case 31: // 고정폭 빈칸
                    break;
            }
            return false;
        }
        #endregion private methods
    }
}
