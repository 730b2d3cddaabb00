// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>Draws a check box in the middle of its bounds, ticked when its value is true.</summary>
    public class CheckEditPainter : BaseEditPainter
    {
        private const int GlyphSize = 13;

        public override void Draw(ControlGraphicsInfoArgs info)
        {
            var item = info.ViewInfo.Item;
            var bounds = info.Bounds;
            var glyph = new Rectangle(bounds.Left + (bounds.Width - GlyphSize) / 2, bounds.Top + (bounds.Height - GlyphSize) / 2, GlyphSize, GlyphSize);
            var isChecked = info.ViewInfo.EditValue is bool value && value;
            var state = (isChecked ? ButtonState.Checked : ButtonState.Normal) | (item.Enabled && !item.ReadOnly ? 0 : ButtonState.Inactive);
            ControlPaint.DrawCheckBox(info.Graphics, glyph, state | ButtonState.Flat);
        }
    }
}
