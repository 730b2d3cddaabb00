using System.Drawing;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Facts about the display a control is drawn on.
    /// </summary>
    public static class GraphicsUtility
    {
        /// <summary>
        /// True when the control's display is scaled to 125% (120 dpi).
        /// </summary>
        public static bool Is125PercentDisplay(Control control)
        {
            using (Graphics graphics = control.CreateGraphics())
            {
                return (int)graphics.DpiX == 120;
            }
        }
    }
}
