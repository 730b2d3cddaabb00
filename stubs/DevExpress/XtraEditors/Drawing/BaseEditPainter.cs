// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>Draws an editor from its view info: background, border and display text.</summary>
    public class BaseEditPainter
    {
        public virtual void Draw(ControlGraphicsInfoArgs info)
        {
            var viewInfo = info.ViewInfo;
            var item = viewInfo.Item;
            var appearance = item.Appearance;
            var bounds = info.Bounds;
            appearance.FillBackground(info.Graphics, bounds, appearance.GetBackColor(SystemColors.Window));
            if (item.BorderStyle != BorderStyles.NoBorder)
            {
                info.Cache.DrawRectangle(info.Cache.GetPen(appearance.GetBorderColor(SystemColors.ControlDark)), bounds);
                bounds.Inflate(-2, -1);
            }

            var flags = appearance.TextOptions.GetFlags(HorzAlignment.Near, VertAlignment.Center);
            TextRenderer.DrawText(info.Graphics, viewInfo.DisplayText, appearance.GetFont(Control.DefaultFont), bounds,
                appearance.GetForeColor(SystemColors.WindowText), flags);
        }
    }
}
