using System;
using System.Runtime.InteropServices;

namespace VALNEVIK.Huxley.UI
{
    /// <summary>
    /// Window styles, messages and structures of the Windows API.
    /// </summary>
    public static class NativeMethods
    {
        /// <summary>
        /// True under Mono, which has no user32 or gdi32: the wrappers of those calls then go
        /// through Windows Forms instead.
        /// </summary>
        internal static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        public const int WS_CHILD = 0x40000000;

        public const int WM_PAINT = 0x000F;
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_NCHITTEST = 0x0084;
        public const int WM_NCPAINT = 0x0085;
        public const int WM_MOUSEMOVE = 0x0200;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_LBUTTONDBLCLK = 0x0203;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_RBUTTONUP = 0x0205;

        /// <summary>
        /// What BeginPaint hands out: the device context to paint with and the area to paint.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PAINTSTRUCT
        {
            public IntPtr hdc;
            public bool fErase;
            public int rcPaintLeft;
            public int rcPaintTop;
            public int rcPaintRight;
            public int rcPaintBottom;
            public bool fRestore;
            public bool fIncUpdate;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] rgbReserved;
        }
    }
}
