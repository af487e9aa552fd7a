// Stand-in: BrirovelLib's updater (Update.DoUpdate), which downloads new answer packages into a
// folder. There is no network here: a local folder (a path or file: URI) given as the address is
// copied from, package by package; any other address is reported as unreachable.
using System;
using System.IO;
using System.Windows.Forms;

namespace BrirovelLib
{
    public static class Update
    {
        /// <summary>Copies every file of the local folder <paramref name="url"/> into <paramref name="folder"/>.</summary>
        public static void DoUpdate(string title, string url, string folder)
        {
            Uri uri;
            string source = Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile ? uri.LocalPath : url;

            if (string.IsNullOrEmpty(source) || !Directory.Exists(source))
            {
                MessageBox.Show("업데이트 서버에 연결할 수 없습니다.", title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int count = 0;
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
                count++;
            }

            MessageBox.Show(count + "개의 파일을 업데이트했습니다.", title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
