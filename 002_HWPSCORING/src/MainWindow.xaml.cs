/*
 * Grades an HWP document against a source document chosen from loaded packages, then shows
 * per-category results as selectable items and as HTML in an embedded browser, with export to a
 * text file. On load it adds package sources and update packages. After the first render it may
 * require web certification, and only then does it accept dropped files. A document goes through
 * ScoreDocument, Open, FindSource, ScoreHtml.Check, RegisterResult and ShowResultHtml. These share
 * m_refRootResult, m_refSelectedItem and m_szFilename, and Program.Context is rewritten at each
 * stage so exception reports name the stage reached.
 */
namespace HWPSCORING
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Win32;
	using System.Windows;
    using System.Windows.Input;
    using IWin32Window = System.Windows.Forms.IWin32Window;
    using WebBrowserNavigatingEventArgs = System.Windows.Forms.WebBrowserNavigatingEventArgs;
    using System.Net;
    using System.IO;
    using System.Diagnostics;
    using HwpLib;
    using BrirovelLib;
    using Ionic.Zip;

    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Group list that ShowResult filters by category name; the name "전체" takes the whole list.
        /// </summary>
        private List<ResultGroup> m_lstResult;
        /// <summary>
        /// Root of the last scoring result. It stays null until a document is scored, which Export
        /// and ExportToText check before writing, and each later scoring replaces it.
        /// </summary>
        private ResultItem m_refRootResult;

        /// <summary>
        /// The highlighted list item. SelectItem clears its flag before marking a new one, so at
        /// most one item shows as selected, and RegisterResult points it at the "전체" item.
        /// </summary>
        private TableItem m_refSelectedItem;

        /// <summary>
        /// Makes OnContentRendered do its first-run and certification work once, even if
        /// ContentRendered is raised again.
        /// </summary>
        private bool shown;

        /// <summary>
        /// Name without directory of the last scored file, e.g. "report.hwp"; Export suggests
        /// "report.hwp.txt" from it.
        /// </summary>
        private string m_szFilename = string.Empty;

        /// <summary>
        /// 초기 로딩 시 호출한다.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            this.Title = Program.Title;

            // Routes the Help command (F1 by default in WPF) to the Help handler, which ignores
            // its null arguments.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help,
                    (obj, args) => { this.Help(null, null); }));
        }

        /// <summary>
        /// 두 번째로 실행된 프로그램이 보내는 App.ACTIVATE_MESSAGE를 받으면 이 창을 앞으로 가져온다.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The hook is added here because the window handle exists only once the source is
            // initialized. Only the activation message is marked handled; every other message
            // passes through with handled left false.
            System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle).AddHook(
                (IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) =>
                {
                    if (msg == App.ACTIVATE_MESSAGE)
                    {
                        // A minimized window is restored first so that activation brings it onto
                        // the screen.
                        if (this.WindowState == WindowState.Minimized)
                            this.WindowState = WindowState.Normal;
                        this.Activate();
                        handled = true;
                    }
                    return IntPtr.Zero;
                });
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            if (this.shown)
                return;
            this.shown = true;

            // Drops are refused while the certification dialog may be open. If certification is
            // cancelled the window closes with drops still disabled; otherwise they are enabled at
            // the end of this method.
            this.IsDragable = false;

            // 처음 사용자는 온라인 도움말을 띄워준다.
            if (Program.Preferences["first"])
            {
                Program.DoFirstRunHelp();
            }

            if (Program.Preferences["use_digidoc_only"])
            {
                Program.TrackScreenView("/Certificate");

                try
                {
                    // The certified user id is kept in Program.USER_ID, which Open and
                    // ScoreDocument pass along with exception reports.
                    Program.USER_ID = WebLoginForm.Certify(Program.BOOK_NAME, Program.LOGIN_URL, Program.LOG_URL,
                            Program.PROGRAM_CODE, this.Window, false);
                    Program.Tracker.UserID = Program.USER_ID;
                    Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_USER, Properties.Resources.EVENT_ACTION_SIGNIN);
                }
                catch (CertificationCancel)
                {
                    Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_USER, Properties.Resources.EVENT_ACTION_SIGNMISS);
                    this.Close();
                    return;
                }
            }

            Program.TrackScreenView("/Main");

            this.IsDragable = true;
        }
        
        /// <summary>
        /// WinForms-style owner wrapper for this window, created in Window_Loaded and used as the
        /// parent of the certification form. Loaded is raised before ContentRendered, so it is set
        /// before OnContentRendered reads it.
        /// </summary>
        private IWin32Window Window
        {
            get; set;
        }

        /// <summary>
        /// Gate checked by both Window_DragEnter and Window_Drop.
        /// </summary>
        private bool IsDragable
        {
            get; set;
        }

        private void Window_Loaded(object sender, RoutedEventArgs args)
        {
            this.Window = new WPF32Window(this);

            try
            {
                // A package file takes priority over a package directory. With neither configured,
                // the generic exception falls to the last catch, which shows its message. Every
                // failure here closes the window before update packages or intro HTML are loaded.
                if (!String.IsNullOrEmpty(Program.PACKAGE_FILE))
                {
                    Package.AddSourceFromPackage(Program.CurrentDirectory + "/" + Program.PACKAGE_FILE,
                            Program.ENCRYPTION_PASSWORD, Program.PACKAGE_PASSWORD);
                }
                else if (!String.IsNullOrEmpty(Program.PACKAGE_DIRECTORY))
                {
                    Package.AddSourceFromDirectory(Program.PACKAGE_DIRECTORY);
                }
                else
                {
                    throw new Exception("예제 데이터를 불러오지 못 하였습니다. 프로그램의 버전이 이전 버전인 경우 경우 최신 버전으로 업데이트하십시오. 최신 버전을 사용중이시면 개발자에게 오류를 문의하여 주시기 바랍니다.");
                }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show(this, "비교 파일을 다운로드하지 못 했습니다. 다시 실행해보거나, 혹은 방화벽 설정을 확인해주세요.",
                                                Title, MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
                return;
            }
            catch (InvalidDataException)
            {
                MessageBox.Show(this, "비교 파일 다운로드에 실패했습니다. 정품 인증을 받은 사용자인지 확인해보거나, 혹은 방화벽 설정을 확인해주세요.",
                                                Title, MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
                return;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
                return;
            }

            // Update packages are added only after the base sources loaded, and the style resource
            // is assigned before any HTML is built.
            this.LoadUpdateFiles();
            ScoreHtmlView.HtmlCssLoader = Properties.Resources.pelmedex;
            this.resultBrowser.DocumentText = ScoreHtmlView.IntroMessage();
        }

        protected void LoadUpdateFiles()
        {
            string path = Program.CurrentDirectory;
            // Joins with exactly one slash: "C:/app" gives "C:/app/" plus the folder, and
            // "C:/app/" gets the folder appended directly.
            path += (path.EndsWith("/")) ? Program.UPDATE_FOLDER : "/" + Program.UPDATE_FOLDER;

            if (!Directory.Exists(path))
                return;

            // Each update package uses UPDATE_ENCRYPTION_PASSWORD rather than the base one. A
            // package rejected with InvalidDataException is deleted and one warning is shown per
            // bad file; other exceptions reach the caller.
            foreach (var package in Directory.EnumerateFiles(path, "*.pelmedex"))
            {
                try
                {
                    Package.AddSourceFromPackage(package, Program.UPDATE_ENCRYPTION_PASSWORD, Program.PACKAGE_PASSWORD);
                }
                catch (InvalidDataException)
                {
                    File.Delete(package);
                    MessageBox.Show("업데이트가 불가합니다. 이전 버전의 업데이트한 경우라면 최신 버전으로 인식을 부탁드립니다.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void OpenDocument(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "한글 문서(*.hwp)|*.hwp";
            // ShowDialog returns a nullable bool, and this comparison rejects only false.
            if (false != dlg.ShowDialog(this))
            {
                Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_SYSTEM, Properties.Resources.EVENT_ACTION_SHIFTRUN);

                this.ScoreDocument(dlg.FileName);
            }
        }

        private void Export(object sender, RoutedEventArgs e)
        {
            // Nothing is exported until a document has been scored.
            if (m_refRootResult == null)
            {
                MessageBox.Show(this, "채점 결과를 저장하기 위해서는 문서를 채점해야 합니다.",
                    "Export to Text", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = m_szFilename + ".txt";
            dlg.Filter = "텍스트 문서(*.txt)|*.txt";
            if (false != dlg.ShowDialog(this))
            {
                Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_SYSTEM, Properties.Resources.EVENT_ACTION_EXPORT);

                this.ExportToText(dlg.FileName);
            }
        }

        private void RunWordTimer(object sender, RoutedEventArgs e)
        {
            Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_SYSTEM, Properties.Resources.EVENT_ACTION_RUNWORDTIMER);

            try
            {
                // The executable is started by bare name, and any failure to start it only shows a
                // warning.
                Process.Start("HWPWORDTIMER.EXE");
            }
            catch (Exception)
            {
                MessageBox.Show(this, "가 프로그램을 실행하지 못 했습니다. 실행 파일(HWPWORDTIMER.EXE)이 현재 경로에 그대로 위치해있는지 확인해주세요.", this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void OpenQnA(object sender, RoutedEventArgs e)
        {
            Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_SYSTEM, Properties.Resources.EVENT_ACTION_QNA);

            try
            {
                // QNA_URL is a format string whose {0} is filled with QNA_CODE and opened through
                // the shell; failures are ignored.
                Process.Start(string.Format(Program.QNA_URL, Program.QNA_CODE));
            }
            catch (Exception)
            {
                // None!
            }
        }

        private void Help(object sender, RoutedEventArgs e)
        {
            Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_SYSTEM, Properties.Resources.EVENT_ACTION_HELP);

            Program.ShowHelp();
        }

        private void About(object sender, RoutedEventArgs e)
        {
            Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_SYSTEM, Properties.Resources.EVENT_ACTION_ABOUT);

            (new AboutWindow { Owner = this }).ShowDialog();
        }

        private void Window_DragEnter(object sender, DragEventArgs e)
        {
            if (!this.IsDragable)
                return;

            // 드래그앤드롭 가능한 문서인지 체크한다!
            e.Effects = DragDropEffects.Link;
            // Only the presence of file data is checked, not extensions, and Open reports files it
            // cannot read.
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effects = DragDropEffects.None;
        }

        private void Window_Drop(object sender, DragEventArgs e)
        {
            if (!this.IsDragable)
                return;

            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return;

            // When several files are dropped, only the first is scored.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

            Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_SYSTEM, Properties.Resources.EVENT_ACTION_DRAGRUN);

            this.ScoreDocument(files[0]);
        }
        
        /// <summary>
        /// Returns null after reporting any failure. A document that records a load error instead
        /// of throwing has that error rethrown so the same catches handle it. The catch-all report
        /// prefers the inner exception and prefixes Program.Context, e.g.
        /// "/HWPOpen/&lt;message&gt;".
        /// </summary>
        private HLDocument Open(string _szFilename)
        {
            HLDocument doc = null;

            try
            {
                doc = new HLDocument(_szFilename);
                if (doc.HasException)
                    throw doc.Exception;
            }
            catch (HLInvalidFileException)
            {
                doc = null;

                MessageBox.Show(this, "지원하는 HWP 문서가 아닙니다.\n지원하는 버전은 3.1 이하입니다.", "문서 열기 실패", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (HLNotSupportedVersionException)
            {
                doc = null;

                MessageBox.Show(this, "지금 버전이 지원하지 않는 한/글 버전입니다.\n지원하는 버전은 3.1 이하입니다.", "문서 열기 실패", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                doc = null;
                if (e.InnerException != null)
                    Program.ExceptionCollector.ShowException(
                            Program.USER_ID, Program.Context + "/" + e.InnerException.Message, e.InnerException, _szFilename);
                else
                    Program.ExceptionCollector.ShowException(
                            Program.USER_ID, Program.Context + "/" + e.Message, e, _szFilename);
            }

            return doc;
        }

        /// <summary>
        /// Package.FindSourceIndex matches the document text to candidate source indices. Null
        /// means no match, so every source is offered; several candidates are offered by index; one
        /// candidate is used directly. In both offering cases, a single file accepted by AddFile is
        /// chosen without a dialog, e.g. candidates {3, 7} with only 7 accepted gives source 7.
        /// With zero or several accepted files the dialog opens, and cancelling it returns null.
        /// The chosen source is read from a memory buffer, and Program.Context becomes its name.
        /// </summary>
        private HLDocument FindSource(HLDocument _doc, out string _exam, out string _type)
        {
            _exam = null;
            _type = null;

            int[] nyi = Package.FindSourceIndex(_doc.GetText());
            int nSource = 0;

            if (nyi == null)
            {
                FileSelector selector = new FileSelector();

                selector.Owner = this;
                selector.Description = "제목(표) 정보를 찾지 못했습니다. 원본 파일을 선택해주세요.";

                int lastValidFileIndex = 0;
                int ValidFilesCount = 0;

                for (int i = 0; i < Package.SourceCount; ++i)
                {
                    if (selector.AddFile(i, Package.GetSourceName(i)))
                    {
                        lastValidFileIndex = i;
                        ValidFilesCount++;
                    }
                }

                if (ValidFilesCount == 1)
                {
                    nSource = lastValidFileIndex;
                }
                else
                {
                    if (false == selector.ShowDialog())
                        return null;

                    nSource = selector.SelectedIndex;
                }
            }
            else if (nyi.Length > 1)
            {
                FileSelector selector = new FileSelector();
                selector.Owner = this;

                int lastValidFileIndex = 0;
                int ValidFilesCount = 0;

                for (int i = 0; i < nyi.Length; ++i)
                {
                    if (selector.AddFile(nyi[i], Package.GetSourceName(nyi[i])))
                    {
                        lastValidFileIndex = nyi[i];
                        ValidFilesCount++;
                    }
                }

                selector.Description = "문서의 제목(표) 정보로 " + ValidFilesCount.ToString() + "개의 원본 파일을 찾았습니다. 해당 파일을 선택해주세요.";

                if (ValidFilesCount == 1)
                {
                    nSource = lastValidFileIndex;
                }
                else
                {
                    if (false == selector.ShowDialog())
                        return null;

                    nSource = selector.SelectedIndex;
                }
            }
            else
            {
                nSource = nyi[0];
            }

            MemoryStream stream = new MemoryStream(Package.ExtractSourceToBuffer(nSource));
            HLDocument key = new HLDocument(stream, Package.GetSourceName(nSource));
            stream.Close();

            Program.Context = Package.GetSourceName(nSource);

            return key;
        }

        /// <summary>
        /// Program.Context moves from "/HWPOpen" to the source name set by FindSource, then
        /// "&lt;source&gt;/Score", then "/Result", so a failure report shows where it stopped.
        /// Returning early on a null document or source leaves the previous result and display
        /// unchanged.
        /// </summary>
        private void ScoreDocument(string _szFilename)
        {
            Program.Context = "/HWPOpen";
            Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_HWPFILE, String.Empty);

            // hwp 열기
            HLDocument doc = this.Open(_szFilename);
            if (doc == null)
            {
                Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_HWPFILE, Properties.Resources.EVENT_ACTION_OPENMISS);

                return;
            }

            // 비교 문서 찾기
            string strExamType = string.Empty;
            string strTableType = string.Empty;
            HLDocument key = this.FindSource(doc, out strExamType, out strTableType);
            if (key == null)
            {
                Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_HWPFILE, Properties.Resources.EVENT_ACTION_SRCMISS);

                return;
            }

            try
            {
                // 결과를 화면에 보여주기 전에 채점하고 계산합니다.
                m_szFilename = Path.GetFileName(_szFilename);
                // RegisterResult adds each category's Score to 100. For example, category scores
                // of -15 and -10 give 75, which is below 80 and so shows the 023a image.
                m_refRootResult = ScoreHtml.Check(key, doc);
                int score = this.RegisterResult(m_refRootResult);

                // The tracked value is the raw score, taken before it is clamped to 0 for display.
                Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_HWPFILE, String.Format("{0}점", score));

                Program.Context += "/Score";

                if (score < 0) score = 0;
                this.txtScore.Text = score.ToString() + "점";
                this.txtScore.Visibility = Visibility.Visible;

                if (score < 80)
                {
                    this.imgResult.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/023a.png", UriKind.Relative));
                    this.imgResult.Visibility = Visibility.Visible;
                }
                else
                {
                    this.imgResult.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/023b.png", UriKind.Relative));
                    this.imgResult.Visibility = Visibility.Visible;
                }

                this.lblFilename.Content = "채점한 파일 : " + doc.Filename;
                // When the result is empty, the browser keeps the message that RegisterResult
                // put there.
                if (m_refRootResult.Count != 0)
                {
					this.ShowResultHtml(m_refRootResult);
				}

				Program.Context = "/Result";
                MessageBox.Show(this, "채점이 완료되었습니다.\n채점 결과를 확인해주세요.", "채점 완료", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (ScoreException e)
            {
                // Only ScoreException is caught here; it is reported with its name, inner message
                // and file path.
                Program.TrackEvent(Properties.Resources.EVENT_CATEGORY_HWPFILE, Properties.Resources.EVENT_ACTION_HWPEXMISS);

                Program.ExceptionCollector.ShowException(
                        Program.USER_ID, Program.Context + "/" + e.Name + "/" + e.InnerException.Message, e.InnerException, e.FilePath);
            }
        }

        /// <summary>
        /// Lets upload callbacks update the status label through its Dispatcher instead of touching
        /// it directly.
        /// </summary>
        private delegate void UpdateStateCallback(string _message);

        private void UpdateState(string _message)
        {
            this.stateComment.Content = _message;
        }

        private void UploadProgress(Object sender, UploadProgressChangedEventArgs args)
        {
            // The progress value only animates the dots: 1% gives 100 and 100 % 3 = 1 dot, 2%
            // gives two, and 3% gives none.
            int nProgress = args.ProgressPercentage * 100;
            this.stateComment.Dispatcher.Invoke(new UpdateStateCallback(this.UpdateState), "데이터 전송 중" + new String('.', nProgress % 3));
        }

        private void UploadCompleted(Object sender, UploadFileCompletedEventArgs args)
        {
            // Cancellation and transfer errors are reported as failures, and the pending files are kept.
            bool failed = args.Cancelled || args.Error != null;
            // The status text is set before the early return, so a failed upload still shows its
            // message.
            this.stateComment.Dispatcher.Invoke(new UpdateStateCallback(this.UpdateState), failed ? "데이터 전송 실패" : "데이터 전송 완료");
            if (failed)
                return;

            // __삭제__
            foreach (string msg in Directory.EnumerateFiles(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "__삭제__*"))
            {
                try
                {
                    File.Delete(msg);
                }
                catch (Exception)
                {
                }
            }
        }

        private void ExportToText(string _szFilename)
        {
            if (m_refRootResult == null)
                return;

            // FileMode.Create overwrites an existing file. The text written is whatever
            // MakeDocument builds from the root's children, the same content the browser shows for
            // "전체".
            using (FileStream stream = new FileStream(_szFilename, FileMode.Create, FileAccess.Write))
            using (StreamWriter writer = new StreamWriter(stream))
            {
                writer.Write(ScoreHtmlView.MakeDocument(m_refRootResult.Children));
            }
        }

        /// <summary>
        /// Makes sure the update folder exists as the updater's target, runs the updater, then adds
        /// the folder's packages through LoadUpdateFiles.
        /// </summary>
        private void UpdateSource(object sender, RoutedEventArgs e)
        {
            string path = Program.CurrentDirectory;
            path += (path.EndsWith("/")) ? Program.UPDATE_FOLDER : "/" + Program.UPDATE_FOLDER;
            if (Directory.Exists(path) == false)
                Directory.CreateDirectory(path);
            
            Update.DoUpdate(Program.Title + " 업데이터", Program.UPDATE_URL, path);

            this.LoadUpdateFiles();
        }

        #region HTML
        /// <summary>
        /// Items are appended in call order, so the panel lists "전체" first and then categories in
        /// ScoreHtml.Category order. Each item gets SelectItem as its click handler.
        /// </summary>
        private TableItem AddTableItem(string _cat, string _score, string _desc)
        {
            TableItem item = new TableItem();

            item.Width = 234;
            item.Margin = new Thickness(2);
            item.Category = _cat;
            item.Score = _score;
            item.Description = _desc;

            item.MouseLeftButtonDown += SelectItem;

            this.stackPanel.Children.Add(item);

            return item;
        }

        /// <summary>
        /// Clicking the already selected item does nothing. Otherwise selection moves to the
        /// clicked item and its Tag, a ResultItem, is rendered in the browser.
        /// </summary>
        private void SelectItem(Object obj, MouseButtonEventArgs e)
        {
            TableItem item = obj as TableItem;

            if (item.IsSelected)
                return;

            if (m_refSelectedItem != null)
                m_refSelectedItem.IsSelected = false;

            item.IsSelected = true;
            m_refSelectedItem = item;

            this.ShowResultHtml(item.Tag);
        }

        /// <summary>
        /// Group-list form of the scoring: each category's total is the sum of its groups' scores,
        /// added to 100. Unlike the ResultItem form, it sets no tags, selection or browser message.
        /// </summary>
        private int RegisterResult(List<ResultGroup> _result)
        {
            int score = 100;

            this.stackPanel.Children.Clear();
            if (_result.Count == 0)
            {
                TableItem item = new TableItem();
                item.Width = 238;
                item.Category = "※";
                item.Score = string.Empty;
                item.Description = "한글 문서가 원본 파일과 같아 문제가 없습니다.";

                this.stackPanel.Children.Add(item);

                return score;
            }

            this.AddTableItem("전체", string.Empty, "문서를 고쳐 전체적인 문제를 해결하는 것이 가장 중요합니다.");

            // 유형별 채점 결과를 표시
            for (int i = 0; i < ScoreHtml.Category.Length; i++)
            {
                string currCategory = ScoreHtml.Category[i];
                List<ResultGroup> groups = _result.FindAll(_group => _group.Category == currCategory);

                if (groups.Count != 0)
                {
                    int counter = 0;

                    foreach (var group in groups)
                    {
                        counter += group.Score;
                    }

                    this.AddTableItem(currCategory, counter.ToString(), ScoreHtml.Description[i]);
                    score += counter;
                }
            }

            return score;
        }

        /// <summary>
        /// Fills scoreList with every Result of every matching group. With nothing to show it
        /// returns after clearing the list, without changing its visibility.
        /// </summary>
        private void ShowResult(string _cat)
        {
            this.scoreList.Items.Clear();

            List<ResultGroup> groups = null;
            if (_cat == "전체")
            {
                groups = m_lstResult;
            }
            else
            {
                groups = m_lstResult.FindAll(_group => _group.Category == _cat);
            }

            if (groups == null || groups.Count == 0)
                return;

            foreach (ResultGroup group in groups)
            {
                foreach (Result result in group.Results)
                {
                    this.scoreList.Items.Add(result);
                }
            }

            this.scoreList.AutoResize();
            this.scoreList.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 채점 결과를 유형별 항목으로 표시하고 점수를 계산합니다.
        /// </summary>
        /// <param name="_result">최종 채점 결과입니다.</param>
        /// <returns>유형별 감점을 반영한 점수가 반환됩니다.</returns>
        private int RegisterResult(ResultItem _result)
        {
            int score = 100;

            this.stackPanel.Children.Clear();
            // An empty result means the document matched its source. Since the result is empty,
            // the caller skips ShowResultHtml, so the completion message is set here.
            if (_result.Count == 0)
            {
                TableItem item = new TableItem();
                item.Width = 238;
                item.Category = "※";
                item.Score = string.Empty;
                item.Description = "한글 문서가 원본 파일과 같아 문제가 없습니다.";

                this.stackPanel.Children.Add(item);

                this.resultBrowser.DocumentText = ScoreHtmlView.MessageBox("채점 완료!");

                return score;
            }

            // Tags link each list item to the ResultItem it renders: the root for "전체", and the
            // item found by FindItem for each category. Categories without an item get no entry
            // and add nothing to the score. Description[i] is read alongside Category[i].
            TableItem _all = this.AddTableItem("전체", string.Empty, "문서를 고쳐 전체적인 문제를 해결하는 것이 가장 중요합니다.");
            _all.Tag = _result;

            // 유형별 채점 결과를 표시
            for (int i = 0; i < ScoreHtml.Category.Length; i++)
            {
                string currCategory = ScoreHtml.Category[i];

                ResultItem currItem = _result.FindItem(currCategory);
                if (currItem != null)
                {
                    this.AddTableItem(currCategory, currItem.Score.ToString(), ScoreHtml.Description[i]).Tag = currItem;
                    score += currItem.Score;
                }
            }

            // "전체" is preselected to match the caller, which renders the root right after this
            // returns.
            _all.IsSelected = true;
            m_refSelectedItem = _all;

            return score;
        }

        /// <summary>
        /// Tags that are null or not ResultItems render nothing. A root item (no Parent) is
        /// rendered through its children, while a category item is rendered as a one-element array
        /// of itself.
        /// </summary>
        private void ShowResultHtml(object _cat)
        {
            ResultItem item = _cat as ResultItem;

            if (item == null)
                return;

            if (item.Parent == null)
                this.resultBrowser.DocumentText = ScoreHtmlView.MakeDocument(item.Children);
            else
                this.resultBrowser.DocumentText = ScoreHtmlView.MakeDocument(new ResultItem[] { item });
        }

        private void BrowserNavigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Every navigation except the initial about:blank is cancelled, so the browser never
            // leaves the generated HTML. Links whose unescaped path ends in ".hwp", in any letter
            // case, are scored instead; %20 becomes a space, for example.
            if (e.Url != null)
            {
                if (e.Url.AbsoluteUri == "about:blank") // 최초 실행 시, 발생
                    return;

                string szPath = Uri.UnescapeDataString(e.Url.AbsolutePath);

                e.Cancel = true;
                if (szPath.ToLower().EndsWith(".hwp"))
                    this.ScoreDocument(szPath);
            }
        }
        #endregion
    }
}
