using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Calls into user32. Mono has no user32: there Windows Forms tells the foreground window.
    /// </summary>
    public static class User32
    {
        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// The window the user works in; on Mono the active form of this application, or else
        /// (with no window manager to activate forms) the form that holds the focus, if any.
        /// </summary>
        public static IntPtr GetForegroundWindow()
        {
            return IsMono ? (Form.ActiveForm ?? FocusedForm())?.Handle ?? IntPtr.Zero : NativeGetForegroundWindow();
        }

        private static Form FocusedForm()
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.ContainsFocus);
        }

        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr NativeGetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        public static extern int ReleaseWindowDC(IntPtr hWnd, IntPtr hDC);
    }
}
