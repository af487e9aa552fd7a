/*
 * Loads an embedded resource once, decodes it through MethodOptions.ClonePane into a static byte
 * table, and serves length-prefixed UTF-16 strings from that table by offset.
 */
using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using BrirovelLib;

namespace PelmeDex {
	internal class PageDesigner {
		internal static readonly byte[] currentLog;
		static PageDesigner() {
			if (currentLog == null) {
				string TagName = "R2lsYnV0V29yZCQ=";
				byte[] TagBytes = Convert.FromBase64String(TagName);
				TagName = Encoding.UTF8.GetString(TagBytes, 0, TagBytes.Length);
				System.IO.Stream TagStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(TagName);
				currentLog = MethodOptions.ClonePane(97L, TagStream);
			}
		}
		public PageDesigner() {
		}
		/// <summary>
		/// Reads a big-endian length prefix at the given offset. A top bit of 0 means one byte
		/// holding 0 to 127. Top bits 10 mean two bytes holding 14 bits. Top bits 11 mean four
		/// bytes holding 30 bits. For example, 0x81 0x02 gives a length of 258, which is 129
		/// characters.
		/// </summary>
		internal static string UncheckConnection(int currentLog) {
      int e = 0;
			if ((PageDesigner.currentLog[currentLog] & 128) == 0) {
        e = PageDesigner.currentLog[currentLog];
        currentLog++;
      } else if ((PageDesigner.currentLog[currentLog] & 64) == 0) {
        e = (PageDesigner.currentLog[currentLog] & ~128) << 8;
        e |= PageDesigner.currentLog[currentLog + 1];
        currentLog += 2;
      } else {
        e = (PageDesigner.currentLog[currentLog] & ~192) << 24;
        e |= PageDesigner.currentLog[currentLog + 1] << 16;
        e |= PageDesigner.currentLog[currentLog + 2] << 8;
        e |= PageDesigner.currentLog[currentLog + 3];
        currentLog += 4;
      }
      // The length counts bytes, not characters. A length of zero yields an empty string without
      // decoding anything.
      if (e < 1)
        return string.Empty;

      var o = System.Text.Encoding.Unicode.GetString(PageDesigner.currentLog, currentLog, e);
      // Interning makes repeated lookups of the same offset return one shared string instance.
      return string.Intern(o);
    }	
	}
}
