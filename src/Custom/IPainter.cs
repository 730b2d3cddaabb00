/*
 * Contract for painting onto a control's Graphics, plus a Reset method.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    public interface IPainter
    {
        void Paint(Control control, Graphics graphics);
        void Reset();
    }
}
