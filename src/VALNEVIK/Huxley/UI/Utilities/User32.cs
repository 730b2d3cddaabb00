using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Calls into user32. Mono has no user32: there Windows Forms tells the foreground window,
    /// and a window's device context is that of a picture of it.
    /// </summary>
    public static class User32
    {

        /// <summary>The pictures taken for window contexts on Mono, by context.</summary>
        private static readonly Dictionary<IntPtr, (Bitmap Picture, Graphics Graphics)> MonoWindowPictures = new Dictionary<IntPtr, (Bitmap, Graphics)>();

        /// <summary>
        /// The window the user works in; on Mono the active form of this application, or else
        /// (with no window manager to activate forms) the form that holds the focus, if any.
        /// </summary>
        public static IntPtr GetForegroundWindow()
        {
            return NativeMethods.IsMono ? (Form.ActiveForm ?? FocusedForm())?.Handle ?? IntPtr.Zero : NativeGetForegroundWindow();
        }

        private static Form FocusedForm()
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.ContainsFocus);
        }

        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr NativeGetForegroundWindow();

        /// <summary>
        /// The device context of the whole window, until ReleaseWindowDC. On Mono it is the
        /// context of a picture of the window taken now, which Gdi32 reads pixels from.
        /// </summary>
        public static IntPtr GetWindowDC(IntPtr hWnd)
        {
            if (!NativeMethods.IsMono)
            {
                return NativeGetWindowDC(hWnd);
            }

            // The window as the screen shows it, children included; a form's bounds are on the screen.
            var window = Control.FromHandle(hWnd);
            var bounds = window == null ? new Rectangle(0, 0, 1, 1) : window.Parent == null ? window.Bounds : window.RectangleToScreen(window.ClientRectangle);
            var picture = new Bitmap(Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
            var graphics = Graphics.FromImage(picture);
            graphics.CopyFromScreen(bounds.Location, Point.Empty, picture.Size);
            var hdc = graphics.GetHdc();
            MonoWindowPictures[hdc] = (picture, graphics);
            return hdc;
        }

        public static int ReleaseWindowDC(IntPtr hWnd, IntPtr hDC)
        {
            if (!NativeMethods.IsMono)
            {
                return NativeReleaseWindowDC(hWnd, hDC);
            }

            if (!MonoWindowPictures.TryGetValue(hDC, out var taken))
            {
                return 0;
            }

            MonoWindowPictures.Remove(hDC);
            taken.Graphics.ReleaseHdc(hDC);
            taken.Graphics.Dispose();
            taken.Picture.Dispose();
            return 1;
        }

        /// <summary>The picture behind a window context taken on Mono, or null.</summary>
        internal static Bitmap PictureOf(IntPtr hDC)
        {
            return MonoWindowPictures.TryGetValue(hDC, out var taken) ? taken.Picture : null;
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
        private static extern IntPtr NativeGetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern int NativeReleaseWindowDC(IntPtr hWnd, IntPtr hDC);
    }
}
