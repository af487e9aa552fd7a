/*
 * Appends text lines to a log file named by static fields shared across all calls; Initialize sets
 * that name and empties an existing file, and until it runs, Log writes to "Output.log".
 */
using System;
using System.IO;
using System.Text;

namespace MelvoVik.HWP
{
	public static class HLLog
	{
		static string szFilename	= "Output.log";
		static string szMainname	= "Output";
		static string szSubname		= "";

		public static void Initialize(string _szMainname = "", string _szSubname = "")
		{
			if (!string.IsNullOrEmpty(_szMainname))
				szMainname = _szMainname;

			szSubname = _szSubname;

			// Main "Run" and sub "A" give "Run.A.log", and an empty sub gives "Run.log"; an empty
			// main name keeps the previous main name.
			szFilename = szMainname + (string.IsNullOrEmpty(szSubname) ? ".log" : "." + szSubname + ".log");

			if (File.Exists(szFilename))
			{
				FileStream fs = new FileStream(szFilename, FileMode.Create, FileAccess.Write);
				fs.Close();
			}
		}

		public static void Log(string _output)
		{
			FileStream fs = new FileStream(szFilename, FileMode.Append, FileAccess.Write);

			StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
			
			sw.WriteLine(_output);
			sw.Flush();
			
			sw.Close();
			
			fs.Close();
		}

		public static void Log(int _tab, string _output)
		{
			// Only CRLF splits lines: Log(2, "a\r\nb") writes two lines, "\t\ta" and "\t\tb".
			string[] splits = _output.Split(new string[] { "\r\n" }, StringSplitOptions.None);

			string tmp = new string('\t', _tab);

			for (int i = 0; i < splits.Length; ++i)
				Log(tmp + splits[i]);
		}
	}
}
