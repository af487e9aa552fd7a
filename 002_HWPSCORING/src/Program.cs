/*
 * Static, process-wide state and startup routines: strings fetched from
 * PageDesigner.UncheckConnection by number, help content, usage tracking and exception reporting.
 * It also handles first-run help through a registry flag, an auto-updater swap and launch, an
 * internet check and argument parsing. Static fields initialize in textual order on first use of
 * the class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Windows;
using System.Diagnostics;
using Microsoft.Win32;
using System.Security.AccessControl;
using PelmeDex;
using MelvoVik;
using Ionic.Zip;
using Ionic.Zlib;
using System.Runtime.InteropServices;
using GoogleAnalyticsTracker.Core;
using GoogleAnalyticsTracker.Simple;

namespace HWPSCORING
{
    static class Program
    {
        private const string AutoUpdaterFilename = "self.update";
        internal const string CertificationArgument = "-launchByAutoUpdate";

        internal const string IsLoginNeeded = "IsLoginNeed";
        internal const string FirstRunHelp = "FirstRunHelp";
        internal const string ImageURI = "pack://application:,,,/Images/";

        /// <summary>
        /// Win32 call reporting whether the system has a connection; IsConnectedToInternet discards
        /// the flags written to Description.
        /// </summary>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

        internal static string Title = PageDesigner.UncheckConnection(351);
        internal static string BlockName = PageDesigner.UncheckConnection(400);

        internal static string RegistryKey = PageDesigner.UncheckConnection(451);
        internal static string PACKAGE_FILE = PageDesigner.UncheckConnection(558);
        internal static string PACKAGE_DIRECTORY = null;
        internal static string ENCRYPTION_PASSWORD = PageDesigner.UncheckConnection(575);
        internal static string PACKAGE_PASSWORD = PageDesigner.UncheckConnection(618);
        internal static string UPDATE_URL = PageDesigner.UncheckConnection(649);
        internal static string UPDATE_ENCRYPTION_PASSWORD = PageDesigner.UncheckConnection(734);
        internal static string BOOK_NAME = PageDesigner.UncheckConnection(781);

        internal static string[] PROGRAM_CODE = { PageDesigner.UncheckConnection(818) };

        internal static string Category = PageDesigner.UncheckConnection(835);
        internal static SimpleTracker Tracker = new SimpleTracker(PageDesigner.UncheckConnection(864), PageDesigner.UncheckConnection(891));
        internal static string Version = PageDesigner.UncheckConnection(972);

        /// <summary>
        /// Parallel to HelpComments: Helper throws ArgumentException unless both have the same
        /// length, so an image added here needs a caption added there.
        /// </summary>
        internal static System.Drawing.Bitmap[] HelpImages = { 
            Properties.Resources.help1,
            Properties.Resources.help2,
            Properties.Resources.help3,
            Properties.Resources.help4,
            Properties.Resources.help5,
            Properties.Resources.help5b,
            Properties.Resources.help6,
            Properties.Resources.help7,
            Properties.Resources.help8
        };

        internal static string[] HelpComments = { 
            PageDesigner.UncheckConnection(987),
            PageDesigner.UncheckConnection(1084),
            PageDesigner.UncheckConnection(1242),
            PageDesigner.UncheckConnection(1347),
            PageDesigner.UncheckConnection(1414),
            PageDesigner.UncheckConnection(1491),
            PageDesigner.UncheckConnection(1594),
            PageDesigner.UncheckConnection(1691),
            PageDesigner.UncheckConnection(1748)
        };

        internal static string IsFirstRunKey = PageDesigner.UncheckConnection(1805);

        internal static string USER_ID { get; set; }

        public static string UPDATE_FOLDER { get { return PageDesigner.UncheckConnection(334); } }

        internal static string CurrentDirectory
        {
            get {
                // Directory of the running executable, which need not be the working directory.
                return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            }
        }

        /// <summary>
        /// Flags keyed by the strings for 44 and 2507; ProcessArgument can set the first one to
        /// false.
        /// </summary>
        internal static Dictionary<string, bool> Preferences = new Dictionary<string, bool>() {
            { PageDesigner.UncheckConnection(44), false}
            , { PageDesigner.UncheckConnection(2507), true}
        };

        internal static async void TrackEvent(string action, string label)
        {
            // Callers do not wait for the request, and the empty catch drops any failure; each
            // event is sent with value 1.
            try
            {
                await Program.Tracker.TrackEventAsync(Program.Category, action, label, 1);
            }
            catch
            {
            }
        }

        internal static async void TrackScreenView(string screenName)
        {
            try
            {
                // Reads Title, BlockName and Version at call time, so a Version set from the
                // arguments is reported here.
                await Program.Tracker.TrackScreenviewAsync(Program.Title, Program.BlockName, Program.Version, string.Empty, screenName);
            }
            catch
            {

            }
        }

        internal static void DoFirstRunHelp()
        {
            RegistryKey myKey = Registry.CurrentUser.OpenSubKey(RegistryKey, true);

            bool isFirst = false;

            // No key yet: it is created and the run is treated as the first.
            if (myKey == null)
            {
                myKey = Registry.CurrentUser.CreateSubKey(RegistryKey);

                myKey.SetValue(IsFirstRunKey, true);

                isFirst = true;
            }
            else
            {
                // SetValue with a bool stores its text form, so the value is read back as a string
                // and compared with PageDesigner.UncheckConnection(1).
                string value = (string)myKey.GetValue(IsFirstRunKey);

                if (value == null)
                {
                    myKey.SetValue(IsFirstRunKey, true);

                    isFirst = true;
                }
                else
                {
                    isFirst = value == PageDesigner.UncheckConnection(1);
                }
            }

            if (isFirst)
            {
                // The flag is cleared and the key closed before the modal help opens, so the help
                // appears once and the key is not held open meanwhile.
                myKey.SetValue(IsFirstRunKey, false);

                myKey.Close();

                ShowHelp();
            }
            else
            {
                myKey.Close();
            }
        }

        internal static void ShowHelp()
        {
            var window = new Helper(Program.HelpImages, Program.HelpComments);
            window.ShowDialog();
        }

        internal static bool UpdateAutoUpdater()
        {
            // Runs only when the file named by the string for 206 exists, and returns whether a
            // swap was done.
            if (File.Exists(PageDesigner.UncheckConnection(206)))
            {
                // Only the first process with that name is awaited, with no timeout, so this call
                // blocks until it exits.
                var ps = Process.GetProcessesByName(PageDesigner.UncheckConnection(229));
                if (ps.Length > 0)
                {
                    ps[0].WaitForExit();
                }

                // Delete comes first because File.Copy without overwrite throws when the target
                // exists; File.Delete does nothing when the file is missing.
                File.Delete(ProcessName);
                File.Copy(PageDesigner.UncheckConnection(206), ProcessName);
                File.Delete(PageDesigner.UncheckConnection(206));

                // The new copy is launched from the executable's directory, and a missing file
                // raises a bare Exception.
                string path = CurrentDirectory + PageDesigner.UncheckConnection(252) + ProcessName;
                if (!File.Exists(path))
                {
                    throw new Exception();
                }

                Process.Start(path);

                return true;
            }
            else
            {
                return false;
            }
        }

        internal static string ProcessName
        {
            get
            {
                // The string for 175, used both as the file replaced above and as the program
                // launched.
                return PageDesigner.UncheckConnection(175);
            }
        }

        internal static string Context { get; set; }
        internal static string Extra { get; set; }

        internal static void RunAutoUpdater()
        {
            // Same path that UpdateAutoUpdater builds; starts it without waiting, and throws
            // ApplicationException with message 255 if it is missing.
            string path = CurrentDirectory + PageDesigner.UncheckConnection(252) + ProcessName;
            if (!File.Exists(path))
            {
                throw new ApplicationException(PageDesigner.UncheckConnection(255));
            }

            Process.Start(path);
        }

        public static bool IsConnectedToInternet()
        {
            int Desc;
            return InternetGetConnectedState(out Desc, 0);
        }

        static bool ProcessArgument(string[] _args)
        {
            bool isCertification = false;

            // Each argument is split on ':' and its first part upper-cased before comparing with
            // the strings for 10 and 27, while the string for 67 must match the whole argument
            // exactly. E.g. 'x:1.2' gives key 'X' and value '1.2'; with 'a:b:c' only 'b' is used.
            foreach (var arg in _args)
            {
                var split = arg.Split(':');
                string _key = split[0].ToUpper();
                if (_key == PageDesigner.UncheckConnection(10))
                {
                    Preferences[PageDesigner.UncheckConnection(44)] = false;
                }
                else if (_key == PageDesigner.UncheckConnection(27))
                {
                    if (split.Length > 1)
                    {
                        Version = split[1];
                    }
                }
                else if (arg == PageDesigner.UncheckConnection(67))
                {
                    isCertification = true;
                }
            }

            return isCertification;
        }

        internal static bool IsRunable(string[] _args)
        {
            // The connection is checked before the arguments are parsed, so when offline the
            // exception is thrown and Preferences and Version stay unchanged.
            if (!IsConnectedToInternet())
            {
                throw new ApplicationException(PageDesigner.UncheckConnection(106));
            }

            return ProcessArgument(_args) == true;
        }

        internal static string LOGIN_URL = PageDesigner.UncheckConnection(1826);
        internal static string LOG_URL = PageDesigner.UncheckConnection(1935);
        internal static string QNA_URL = PageDesigner.UncheckConnection(2018);
        internal static string QNA_CODE = PageDesigner.UncheckConnection(2150);
        internal static string EXAM_TYPE_ACTUAL = PageDesigner.UncheckConnection(2269);
        internal static string EXAM_TYPE_REAL = PageDesigner.UncheckConnection(2276);
        internal static string STATISTICS_URL = PageDesigner.UncheckConnection(2283);

        /// <summary>
        /// Built during type initialization after Title and Version, which are declared above and
        /// so already set; a Version changed later by ProcessArgument does not reach it.
        /// </summary>
        internal static ExceptionCollector ExceptionCollector = new MelvoVik.ExceptionCollector(new MelvoVik.ExceptionCollector.SentryParam()
        {
            sentryUri = PageDesigner.UncheckConnection(2390),
            title = Program.Title,
            version = Program.Version
        });
    }
}

namespace PelmeDex
{
    /// <summary>
    /// Takes a string and keeps nothing, so applying it only marks the target.
    /// </summary>
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {

        }
    }
}
