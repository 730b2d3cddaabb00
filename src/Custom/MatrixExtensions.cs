/*
 * Double overloads of Matrix.Translate and RotateAt that narrow each argument to float and call
 * the GDI+ methods, so callers can pass double values without casting.
 */
using System.Drawing.Drawing2D;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    /// <summary>
    /// Contains extension methods for the .Net framework.
    /// </summary>
    internal static class MatrixExtensions
    {
        public static void Translate(this Matrix matrix, double offsetX, double offsetY)
        {
            matrix.Translate((float)offsetX, (float)offsetY);
        }

        public static void RotateAt(this Matrix matrix, double angle, double x, double y)
        {
            matrix.RotateAt((float)angle, new System.Drawing.PointF((float)x, (float)y));
        }
    }
}
