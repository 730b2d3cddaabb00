// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>Draws a control from its calculated view info.</summary>
    public class BaseControlPainter
    {
        internal virtual void Draw(GraphicsCache cache, BaseStyleControlViewInfo viewInfo)
        {
        }
    }
}
