/*
 * Loads an HWP 5 file through HwpFile and rebuilds it as a list of pages holding linked
 * paragraphs. Both the file and the stream constructor run Read and map low-level errors to
 * InvalidFileFormatException, TooLowVersionException or FileLoadException. Each one closes the
 * HwpFile whatever happens. Read walks each section's paragraph records in order, starting a new
 * page whenever a paragraph opens a section, page or column, and chains each paragraph to its
 * neighbour within the section. The numbering counters, CurrentSection, CurrentPage and FieldStack
 * are state held on the document while Read runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Newtonsoft.Json;

using MelvoVik.OfficeInterop;

namespace MelvoVik.HWP
{
    public class Document
    {
        # region Member variables

        /// <summary>
        /// Versions pack the first field into the top byte and the third into bits 8 to 15.
        /// VERSION_HWP2010 is therefore 0x05000300, and VERSION_5_0_3_4 ORs 4 into the low byte to
        /// give 0x05000304.
        /// </summary>
        public const uint VERSION_HWP2005 = (5<<24) | (1<<8);
        public const uint VERSION_HWP2007 = (5<<24) | (2<<8);
        public const uint VERSION_HWP2010 = (5<<24) | (3<<8);
        public const uint VERSION_5_0_3_4 = VERSION_HWP2010 | 4;
        /// <summary>
        /// Reported as the required version when the file raises HWPUnavailableVersionException.
        /// </summary>
        static Version RequiredVersion = new Version(5, 0);

        # endregion

        # region Properties

        // 파일 이름
        public string Filename { get; private set; }

        // 문서 정보
        public DocumentInfo Information { get; private set; }

        // 페이지들
        public List<Page> Pages { get; private set; }

        // 문서의 전체 문자열
        [JsonIgnore]
        public string Text
        {
            // Each page's text is followed by a line break, so an empty document gives an empty
            // string and a one-page document ends with a newline.
            get {
                StringBuilder text = new StringBuilder();
                foreach (var p in Pages) {
                    text.AppendLine(p.Text);
                }
                return text.ToString();
            }
        }

        // 각주 번호
        [JsonIgnore]
        internal int FootNoteNumber { get; set; }

        // 미주 번호
        [JsonIgnore]
        internal int EndNoteNumber { get; set; }

        // 그림 번호
        [JsonIgnore]
        internal int FigureNumber { get; set; }

        // 표 번호
        [JsonIgnore]
        internal int TableNumber { get; set; }

        // 수식 번호
        [JsonIgnore]
        internal int EquationNumber { get; set; }

        // 현재 로드 중인 파일
        [JsonIgnore]
        internal HwpFile CurrentFile { get; private set; }

        // 필드 스택
        internal Stack<Field> FieldStack { get; private set; }

        // 현재 구역
        internal SectionDefine CurrentSection { get; private set; }

        // 현재 페이지
        internal Page CurrentPage { get; private set; }

        # endregion

        # region Constructor

        // 생성자
        public Document()
        {
            Filename = null;
            Information = null;
            FootNoteNumber = 1;
            EndNoteNumber = 1;
            FigureNumber = 1;
            TableNumber = 1;
            EquationNumber = 1;
            CurrentSection = null;
            CurrentPage = null;
            // Pages starts empty, so GetPage returns null until Read adds a page.
            Pages = new List<Page>();
        }

        // 스트림에서 문서 파일을 생성
        public Document(Stream _stream, string _filename)
            : this()
        {
            // Filename is assigned only after Read succeeds, and the finally block closes the
            // HwpFile on success and failure alike.
            try {
                CurrentFile = new HwpFile(_stream);
                Read(CurrentFile);
                Filename = _filename;
            }
            catch (OpenMcdf.CFFileFormatException) {
                throw new InvalidFileFormatException();
            }
            catch (HWPException e) {
                // Only a version failure gets its own exception; every other HWPException is
                // wrapped as FileLoadException with the original as inner exception.
                if (e is HWPUnavailableVersionException) {
                    HWPUnavailableVersionException ue = e as HWPUnavailableVersionException;
                    throw new TooLowVersionException(this, ue.FileVersion, RequiredVersion);
                }
                throw new
                FileLoadException("파일을 로드하는 중에 오류가 발생했습니다",  e);
            }
            finally {
                if ( CurrentFile != null )
                    CurrentFile.Close();
            }
        }

        // 파일로 문서를 생성
        public Document(string _filename)
            : this()
        {
            try {
                CurrentFile = new HwpFile(_filename);
                Read(CurrentFile);
                Filename = _filename;
            }
            catch (OpenMcdf.CFFileFormatException) {
                throw new InvalidFileFormatException();
            }
            catch (HWPException e) {
                if (e is HWPUnavailableVersionException) {
                    HWPUnavailableVersionException ue = e as HWPUnavailableVersionException;
                    throw new TooLowVersionException(this, ue.FileVersion, RequiredVersion);
                }
                throw new
                FileLoadException("파일을 로드하는 중에 오류가 발생했습니다", e);
            }
            finally {
                if ( CurrentFile != null )
                    CurrentFile.Close();
            }
        }

        # endregion

        # region Methods

        // 문서의 지정한 페이지를 리턴한다.
        // _index 는 1부터 Pages.Count 까지 유효
        public Page GetPage(int _index)
        {
            // One-based: with three pages, indexes 1 to 3 return Pages[0] to Pages[2], while 0 or
            // 4 returns null.
            if ( _index < 1 || _index > Pages.Count )
                return null;
            return Pages[_index - 1];
        }

        // 파일로 읽는다.
        private void Read(HwpFile _file)
        {
            // 암호 설정 파일일 경우
            if ( _file.Header.HasPassword )
                throw new FileLoadException("암호가 있는 파일은 읽을 수 없습니다.");

            // 버전을 읽는다.
            uint version = _file.Header.TotalVersion;

            // 문서 정보 - DocInfo 를 로딩하기도 함
            Information = new DocumentInfo(version, _file.DocInfo);

            CurrentSection = null;
            CurrentPage = null;

            // 필드 스택 만듬
            FieldStack = new Stack<Field>();

            // 구역을 정독
            foreach ( var section in _file.BodyText.Sections ) {
                // 문단의 인덱스
                int index = 1;
                // 문단
                Paragraph prevPara = null;

                // 문단을 읽음
                foreach ( HwpRecord p in section.Paragraphs ) {
                    Paragraph para = new Paragraph(this, version, p);

                    // 새로운 구역의 시작이면
                    if (para.IsNewSection) {
                        // A paragraph that opens a section restarts the index at 1 and breaks the
                        // Prev/Next chain, so paragraphs of different sections are never linked.
                        index = 1;
                        prevPara = null;

                        // 새로운 구역
                        CurrentSection = para.GetControl("secd", 1) as SectionDefine;
                        // The section definition is the first "secd" control of the opening
                        // paragraph; without it, reading stops with an exception.
                        if (CurrentSection == null)
                            throw new HWPInvalidOperationException("편집 용지 설정 정보가 없습니다.");
                    }

                    // 새로운 페이지의 시작이면
                    if (para.IsNewPage || para.IsNewSection || para.IsNewColumn || Pages.Count == 0) {
                        // 새로운 페이지
                        Page newPage = new Page(this, CurrentPage);
                        // A new page is also made when Pages is empty, so the first paragraph
                        // always has a page even without a break flag. Each page receives the page
                        // before it.
                        Pages.Add(newPage);
                        CurrentPage = newPage;
                    }

                    // 양쪽 문단을 서로 연결
                    if (prevPara != null) {
                        // Links cross page boundaries within a section, so Next can lead from the
                        // last paragraph of one page to the first of the next.
                        prevPara.Next = para;
                        para.Prev = prevPara;
                    }

                    // 현재 페이지에 넣는다.
                    CurrentPage.Add(para);

                    // Index counts paragraphs from 1 within the section, not within the page.
                    para.Index = index++;
                    prevPara = para;
                }
            }
            // FieldStack exists only while Read runs and is null afterwards.
            FieldStack = null;
        }

        #endregion
    }
}
