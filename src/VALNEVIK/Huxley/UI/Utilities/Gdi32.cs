using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Calls into gdi32.
    /// </summary>
    public static class Gdi32
    {
        public static int GetPixel(IntPtr hdc, Point point)
        {
            return GetPixel(hdc, point.X, point.Y);
        }

        [DllImport("gdi32.dll")]
        private static extern int GetPixel(IntPtr hdc, int x, int y);
    }
}
