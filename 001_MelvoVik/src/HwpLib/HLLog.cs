/*
 * Appends text lines to one UTF-8 log file whose name Initialize builds from a main name and an
 * optional sub name, with "Output.log" as the default. Each Log call opens, writes and closes the
 * file, so no handle stays open between calls.
 */
using System;
using System.IO;
using System.Text;

namespace HwpLib
{
	public static class HLLog
	{
		private static string szFilename = "Output.log";
		private static string szMainname = "Output";
		private static string szSubname = "";

		public static void Initialize(string _szMainname = "", string _szSubname = "")
		{
			if(!string.IsNullOrEmpty(_szMainname))
				szMainname = _szMainname;
			szSubname = _szSubname;
			// Initialize("Run", "A") gives "Run.A.log". Initialize() keeps the previous main name
			// and drops the sub name.
			szFilename = szMainname + (string.IsNullOrEmpty(szSubname) ? ".log" : "." + szSubname + ".log");

			// FileMode.Create empties an existing log. A missing file is created later by the
			// first Log call through FileMode.Append.
			if (File.Exists(szFilename))
			{
				FileStream filestream = new FileStream(szFilename, FileMode.Create, FileAccess.Write);
				filestream.Close();
			}
		}

		public static void Log(string _output)
		{
			FileStream filestream = new FileStream(szFilename, FileMode.Append, FileAccess.Write);
			StreamWriter wr = new StreamWriter(filestream, Encoding.UTF8);
			wr.WriteLine(_output);
			wr.Flush();
			wr.Close();
			filestream.Close();
		}

		public static void Log(int _tab, string _output)
		{
			// Splits only on CRLF, so a bare LF stays inside one line; each part is prefixed with
			// _tab tab characters.
			string[] arrLine = _output.Split(new string[] { "\r\n" }, StringSplitOptions.None);
			string strTab = new string('\t', _tab);
			for (int i = 0; i < arrLine.Length; ++i)
				Log(strTab + arrLine[i]);
		}
	}
} // using HwpLib
