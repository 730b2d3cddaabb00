using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Calls into gdi32. Mono has no gdi32: there a pixel is read from the picture behind a
    /// window context of User32, as a COLORREF (0x00BBGGRR), or CLR_INVALID outside it.
    /// </summary>
    public static class Gdi32
    {
        private const int ClrInvalid = -1;

        public static int GetPixel(IntPtr hdc, Point point)
        {
            if (!NativeMethods.IsMono)
            {
                return GetPixel(hdc, point.X, point.Y);
            }

            var picture = User32.PictureOf(hdc);
            if (picture == null || point.X < 0 || point.Y < 0 || point.X >= picture.Width || point.Y >= picture.Height)
            {
                return ClrInvalid;
            }

            return ColorTranslator.ToWin32(picture.GetPixel(point.X, point.Y));
        }

        [DllImport("gdi32.dll")]
        private static extern int GetPixel(IntPtr hdc, int x, int y);
    }
}
