using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Calls into user32 for a window that is not a control. Mono has no user32: there the same
    /// calls go to XplatUI, Mono's own managed implementation of them.
    /// </summary>
    public static class Win32APIs
    {
        private const int SW_HIDE = 0;


        /// <summary>
        /// The paints begun on Mono, by window, until they end.
        /// </summary>
        private static readonly Dictionary<IntPtr, (Message, PaintEventArgs)> MonoPaints = new Dictionary<IntPtr, (Message, PaintEventArgs)>();

        /// <summary>
        /// The windows shown on Mono that are not yet destroyed.
        /// </summary>
        private static readonly HashSet<IntPtr> MonoWindows = new HashSet<IntPtr>();

        public static void ShowWindow(IntPtr hWnd, int nCmdShow)
        {
            if (!NativeMethods.IsMono)
            {
                NativeShowWindow(hWnd, nCmdShow);
                return;
            }

            // Mono's SetVisible takes any window it knows as a control's, so the window is let go
            // while it is shown and taken back after.
            var window = NativeWindow.FromHandle(hWnd);
            window?.ReleaseHandle();
            CallXplatUI("SetVisible", hWnd, nCmdShow != SW_HIDE, false);
            window?.AssignHandle(hWnd);

            // Windows destroys a child window with its parent. Mono destroys only the parent's
            // controls, so the window goes first, while its parent is being destroyed.
            var parent = Control.FromHandle((IntPtr)CallXplatUI("GetParent", hWnd, false));
            if (parent != null && MonoWindows.Add(hWnd))
            {
                parent.HandleDestroyed += (sender, e) => DestroyWindow(hWnd);
            }
        }

        /// <summary>
        /// Destroys the window; its NativeWindow lets go of the handle.
        /// </summary>
        public static void DestroyWindow(IntPtr hWnd)
        {
            if (!NativeMethods.IsMono)
            {
                NativeDestroyWindow(hWnd);
                return;
            }

            // As user32 does, nothing is destroyed for a null or dead handle. Mono's DestroyWindow
            // takes a window it knows as a control's, so the window is let go first; Mono marks only
            // a control's windows dead, so this one is marked too: events still queued for it are
            // then dropped instead of reaching a window the X server no longer has.
            var hwnd = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd")
                .GetMethod("ObjectFromHandle", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Invoke(null, new object[] { hWnd });
            var zombie = hwnd?.GetType().GetField("zombie", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (hwnd != null && !(bool)zombie.GetValue(hwnd))
            {
                MonoWindows.Remove(hWnd);
                NativeWindow.FromHandle(hWnd)?.ReleaseHandle();
                CallXplatUI("DestroyWindow", hWnd);
                zombie.SetValue(hwnd, true);
            }
        }

        /// <summary>
        /// Starts painting the window and returns the device context to paint with, until EndPaint.
        /// </summary>
        public static IntPtr BeginPaint(IntPtr hWnd, ref NativeMethods.PAINTSTRUCT paintStruct)
        {
            if (!NativeMethods.IsMono)
            {
                return NativeBeginPaint(hWnd, ref paintStruct);
            }

            var args = new object[] { Message.Create(hWnd, NativeMethods.WM_PAINT, IntPtr.Zero, IntPtr.Zero), hWnd, true };
            var paint = (PaintEventArgs)CallXplatUI("PaintEventStart", args);
            MonoPaints[hWnd] = ((Message)args[0], paint);
            paintStruct.hdc = paint.Graphics.GetHdc();
            return paintStruct.hdc;
        }

        public static void EndPaint(IntPtr hWnd, ref NativeMethods.PAINTSTRUCT paintStruct)
        {
            if (!NativeMethods.IsMono)
            {
                NativeEndPaint(hWnd, ref paintStruct);
                return;
            }

            var (message, paint) = MonoPaints[hWnd];
            MonoPaints.Remove(hWnd);
            paint.Graphics.ReleaseHdc(paintStruct.hdc);
            CallXplatUI("PaintEventEnd", message, hWnd, true, paint);

            // The window has no frame: the frame is taken as painted with it, as Mono asks for no
            // other paint while the frame waits for one.
            var frame = new object[] { message, hWnd, false };
            var framePaint = CallXplatUI("PaintEventStart", frame);
            CallXplatUI("PaintEventEnd", frame[0], hWnd, false, framePaint);
        }

        /// <summary>
        /// Asks for the window to be painted again; a null rectangle means the whole window, the
        /// only area Mono is asked for.
        /// </summary>
        public static void InvalidateRect(IntPtr hWnd, IntPtr rect, bool erase)
        {
            if (!NativeMethods.IsMono)
            {
                NativeInvalidateRect(hWnd, rect, erase);
                return;
            }

            CallXplatUI("Invalidate", hWnd, new Rectangle(0, 0, short.MaxValue, short.MaxValue), false);
        }

        /// <summary>
        /// Presses and releases the key at the focused control on Mono, and waits while they are
        /// handled: Mono's SendKeys hands keys to the active window, which it doesn't know without
        /// a window manager, so there they go through Mono's message queue instead.
        /// </summary>
        public static void SendKeyWait(Keys key)
        {
            var focus = CallXplatUI("GetFocus");
            var message = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            var post = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), message, typeof(IntPtr), typeof(IntPtr) }, null);
            post.Invoke(null, new[] { focus, Enum.ToObject(message, NativeMethods.WM_KEYDOWN), (IntPtr)key, IntPtr.Zero });
            post.Invoke(null, new[] { focus, Enum.ToObject(message, NativeMethods.WM_KEYUP), (IntPtr)key, IntPtr.Zero });
            Application.DoEvents();
        }

        private static object CallXplatUI(string method, params object[] args)
        {
            return typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI")
                .GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, args);
        }

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool NativeShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "DestroyWindow")]
        private static extern bool NativeDestroyWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "BeginPaint")]
        private static extern IntPtr NativeBeginPaint(IntPtr hWnd, ref NativeMethods.PAINTSTRUCT paintStruct);

        [DllImport("user32.dll", EntryPoint = "EndPaint")]
        private static extern bool NativeEndPaint(IntPtr hWnd, ref NativeMethods.PAINTSTRUCT paintStruct);

        [DllImport("user32.dll", EntryPoint = "InvalidateRect")]
        private static extern bool NativeInvalidateRect(IntPtr hWnd, IntPtr rect, bool erase);
    }
}
