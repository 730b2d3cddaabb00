using System;
using System.Runtime.InteropServices;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Calls into user32.
    /// </summary>
    public static class User32
    {
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        public static extern int ReleaseWindowDC(IntPtr hWnd, IntPtr hDC);
    }
}
