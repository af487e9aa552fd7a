// Stand-in: MelvoVik.ExceptionCollector, the error reporter that shows an error to the user and
// sends the report to an error-tracking service (SentryParam.sentryUri). There is no network here:
// the report is shown and appended to a local log file, ExceptionCollector.LogPath.
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MelvoVik
{
    public class ExceptionCollector
    {
        public class SentryParam
        {
            public string sentryUri;
            public string title;
            public string version;
        }

        private readonly SentryParam m_param;

        public ExceptionCollector(SentryParam param)
        {
            m_param = param;
        }

        /// <summary>The log that keeps every report: %LOCALAPPDATA%\HWPSCORING\errors.log.</summary>
        public static string LogPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HWPSCORING", "errors.log"); }
        }

        public void ShowException(string userId, string message, Exception e, string filePath)
        {
            ShowException(userId, message, e, filePath, null, null);
        }

        public void ShowException(string userId, string message, Exception e, string filePath, string attachment, string extra)
        {
            StringBuilder report = new StringBuilder();
            report.AppendLine("[" + DateTime.Now.ToString("s") + "] " + m_param.title + " " + m_param.version);
            report.AppendLine("user: " + userId);
            report.AppendLine("message: " + message);
            if (filePath != null) report.AppendLine("file: " + filePath);
            if (attachment != null) report.AppendLine("attachment: " + attachment);
            if (extra != null) report.AppendLine("extra: " + extra);
            report.AppendLine(e == null ? "(no exception)" : e.ToString());

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogPath));
                File.AppendAllText(LogPath, report.ToString() + Environment.NewLine, Encoding.UTF8);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            MessageBox.Show(message, m_param.title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
