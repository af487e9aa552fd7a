/*
 * Runs the app as a single instance. The first instance creates and owns a named mutex and holds
 * it until OnExit releases it. A later instance finds the mutex already taken, sends
 * ACTIVATE_MESSAGE to the window titled Program.Title, and shuts down. For the owning instance,
 * Program.IsRunable decides between two paths: normal startup, which may end early if
 * Program.UpdateAutoUpdater returns true, or running the auto updater and quitting. Normal startup
 * continues through base.OnStartup, which shows MainWindow.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace HWPSCORING
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        public const int ACTIVATE_MESSAGE = 0x401;

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr FindWindow(string strClassName, string strWindowName);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int SendMessage(int hWnd, uint Msg, int wParam, int lParam);

        protected Mutex mutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            Boolean createdNew;

            // Passing initiallyOwned true only grants ownership when createdNew comes back true.
            // The mutex is thread-affine, so ReleaseMutex in OnExit works because startup and exit
            // both run on the UI thread.
            mutex = new Mutex(true, Program.BlockName, out createdNew);

            if (!createdNew)
            {
                // FindWindow with a null class name matches on the window title alone, so the
                // running instance is found by Program.Title.
                SendMessage((int)FindWindow(null, Program.Title), ACTIVATE_MESSAGE, 0, 0);
                mutex = null;   // 소유하지 않은 뮤텍스는 OnExit에서 해제하지 않는다.
                Application.Current.Shutdown();
                return;
            }

            try
            {
                if (Program.IsRunable(e.Args))
                {
                    // A true result means the app must not continue in this process, so startup
                    // stops before the window is created.
                    if (Program.UpdateAutoUpdater())
                    {
                        Application.Current.Shutdown();
                        return;
                    }

                    // The handler is attached before base.OnStartup, so it also covers exceptions
                    // raised later on the dispatcher. It does not set e.Handled, so after the
                    // report WPF still treats the exception as unhandled.
                    this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(this.UnhandledExceptionHandler);
                    base.OnStartup(e);
                }
                else
                {
                    Program.RunAutoUpdater();
                    Application.Current.Shutdown();
                }
            }
            catch (ApplicationException exp)
            {
                System.Windows.Forms.MessageBox.Show(exp.Message, Program.Title,  System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                Application.Current.Shutdown();
            }
            catch (Exception exp)
            {
                Program.ExceptionCollector.ShowException(Program.USER_ID, "예외처리되지 않은 오류입니다\n오류사항: " + exp.Message, exp, null, null, Program.Extra);
                Application.Current.Shutdown();
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (this.mutex != null)
            {
                this.mutex.ReleaseMutex();
            }

            base.OnExit(e);
        }

        /// <summary>
        /// Raised by base.OnStartup, so only after OnStartup's checks have passed.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            new MainWindow().Show();
        }

        private void UnhandledExceptionHandler(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Program.ExceptionCollector.ShowException(Program.USER_ID, "예외처리되지 않은 오류입니다\n오류사항: " + e.Exception.Message, e.Exception, null, null, Program.Extra);
        }
    }
}
