// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.Utils
{
    /// <summary>Rectangle arithmetic.</summary>
    public static class RectangleHelper
    {
        /// <summary>A rectangle of the size, centred in the bounds.</summary>
        public static Rectangle GetCenterBounds(Rectangle bounds, Size size)
        {
            return new Rectangle(bounds.X + (bounds.Width - size.Width) / 2, bounds.Y + (bounds.Height - size.Height) / 2, size.Width, size.Height);
        }
    }
}
