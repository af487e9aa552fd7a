/*
 * Wraps a parsed compound file as a readable document: the base context first processes the
 * DocInfo records, then Read walks every body section and attaches each paragraph to the current
 * page, numbering and linking paragraphs within a section. Open is the only way in and maps
 * storage and parse failures to HWPInvalidFileFormatException or FileLoadException, but lets
 * version errors through unchanged. Text, Paragraphs and FindControl read the pages built during
 * construction, and Dispose closes the underlying file.
 */
using OpenMcdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MelvoVik.HwpLib
{
    public class Document : HwpContext, IDisposable
    {
        /// <summary>
        /// Shared by all documents and copied into each one in the constructor, so
        /// SetExceptionCollector affects only documents opened afterwards.
        /// </summary>
        private static IExceptionCollector exceptionCollector = null;

        public string Filename { get; private set; }

        public string Text
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // A line break follows each page's text, so two pages give page one, newline, page
                // two, newline.
                foreach (Page page in Pages)
                {
                    sb.AppendLine(page.Text);
                }

                return sb.ToString();
            }
        }

        public IEnumerable<Paragraph> Paragraphs
        {
            get
            {
                // Lazy: pages are walked only as the caller enumerates, in page order.
                foreach (var page in Pages)
                {
                    foreach (var paragraph in page.Paragraphs)
                    {
                        yield return paragraph;
                    }
                }
            }
        }

        private Document(HwpFile file) : base(file)
        {
            this.Filename = file.FilePath;

            // The base constructor has already processed the DocInfo records before the collector
            // is assigned here, while the body paragraphs built in Read come after it.
            this.ExceptionCollector = exceptionCollector;

            Read();
        }

        public static Document Open(string filepath)
        {
            try
            {
                return new Document(new HwpFile(filepath));
            }
            catch (CFFileFormatException)
            {
                // Reached when the storage library rejects the input as a compound file; the
                // library exception is not kept as the inner exception.
                throw new HWPInvalidFileFormatException();
            }
            catch (HWPException e)
            {
                // Version mismatches propagate unchanged so callers can read FileVersion, and
                // every other HWPException is wrapped. Exceptions of other types, such as the
                // password FileLoadException from Read, pass through untouched.
                if (e is HWPUnavailableVersionException)
                {
                    throw;
                }
                throw new FileLoadException("파일을 로드하는 중에 오류가 발생했습니다", e);
            }
        }

        public static Document Open(Stream stream)
        {
            try
            {
                // Same error mapping as the path overload.
                return new Document(new HwpFile(stream));
            }
            catch (CFFileFormatException)
            {
                throw new HWPInvalidFileFormatException();
            }
            catch (HWPException e)
            {
                if (e is HWPUnavailableVersionException)
                {
                    throw;
                }
                throw new FileLoadException("파일을 로드하는 중에 오류가 발생했습니다", e);
            }
        }

        // 1 페이지 ~
        public Page GetPage(int _index)
        {
            // Pages are numbered from 1: GetPage(1) returns Pages[0], and 0 or anything past
            // Pages.Count returns null.
            if (_index < 1 || _index > Pages.Count)
                return null;

            return Pages[_index - 1];
        }

        public IEnumerable<Control> FindControl(string ctrlId)
        {
            foreach (var p in Paragraphs)
            {
                foreach (var ctrl in p.FindControl(ctrlId))
                {
                    yield return ctrl;
                }
            }
        }

        public IEnumerable<T> FindControl<T>(string ctrlId) where T : Control
        {
            foreach (var p in Paragraphs)
            {
                foreach (var ctrl in p.FindControl(ctrlId))
                {
                    // Only controls matching ctrlId that are also of type T are yielded, and the
                    // rest are skipped silently.
                    if (ctrl is T t)
                        yield return t;
                }
            }
        }
        private void Read()
        {
            // Password-protected files are refused before any body record is touched.
            if (this.File.Header.HasPassword)
                throw new FileLoadException("암호가 있는 파일은 읽을 수 없습니다.");

            foreach (HwpSection sect in File.BodyText.Sections)
            {
                int paraIndex = 1;

                Paragraph previous = null;
                foreach (HwpRecord rec_para in sect.Paragraphs)
                {
                    Paragraph para = new Paragraph(this, rec_para);

                    // A paragraph that starts a new section restarts numbering at 1 and is not
                    // linked to the paragraph before it.
                    if (para.IsNewSection)
                    {
                        paraIndex = 1;
                        previous = null;
                    }

                    // The paragraph goes to whichever Page is the current context, the one last
                    // registered through SetContext, for example by NewPage.
                    var page = GetContext<Page>();
                    page.Add(para);

                    if (previous != null)
                    {
                        previous.Next = para;
                        para.Prev = previous;
                    }

                    // Example: for paragraphs A, B and C, where C starts a new section, the
                    // indexes are 1, 2 and 1, and C.Prev stays null.
                    para.Index = paraIndex++;
                    previous = para;
                }
            }
        }


        public void Dispose()
        {
            // Checking Closed means a second Dispose call does not dispose the file twice.
            if (!File.Closed)
            {
                File.Dispose();
            }
        }

        public static void SetExceptionCollector(IExceptionCollector collector)
        {
            exceptionCollector = collector;
        }
    }
}
