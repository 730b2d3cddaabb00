// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>Draws a check box glyph, centred in the bounds, in the state of the view info.</summary>
    public class CheckEditPainter : BaseEditPainter
    {
        private const int GlyphSize = 13;

        public override void Draw(ControlGraphicsInfoArgs info)
        {
            var viewInfo = (CheckEditViewInfo)info.ViewInfo;
            var bounds = info.Bounds;
            var size = Math.Min(GlyphSize, Math.Min(bounds.Width, bounds.Height));
            var glyph = new Rectangle(bounds.X + (bounds.Width - size) / 2, bounds.Y + (bounds.Height - size) / 2, size, size);
            var inactive = viewInfo.Item.Enabled && !viewInfo.Item.ReadOnly ? ButtonState.Flat : ButtonState.Flat | ButtonState.Inactive;
            var state = viewInfo.CheckState;
            if (state == null)
            {
                ControlPaint.DrawMixedCheckBox(info.Graphics, glyph, ButtonState.Checked | inactive);
            }
            else
            {
                ControlPaint.DrawCheckBox(info.Graphics, glyph, (state.Value ? ButtonState.Checked : ButtonState.Normal) | inactive);
            }
        }
    }
}
