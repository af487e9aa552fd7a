/*
 * Exposes a WPF window's native handle as a WinForms IWin32Window. The handle is read once, at
 * construction.
 */
using System;
using System.Windows.Forms;
using System.Windows.Interop;

namespace HWPSCORING
{
    class WPF32Window : System.Windows.Forms.IWin32Window
    {
        public WPF32Window(System.Windows.Window _wpf)
        {
            this.Handle = new WindowInteropHelper(_wpf).Handle;
        }

        public IntPtr Handle
        {
            get;
            private set;
        }
    }
}
