// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>Draws button editor settings: the text, as the plain painter does, and the buttons at the right end.</summary>
    public class ButtonEditPainter : BaseEditPainter
    {
        public override void Draw(ControlGraphicsInfoArgs info)
        {
            var buttons = (info.ViewInfo.Item as RepositoryItemButtonEdit)?.Buttons.Count ?? 0;
            var width = buttons * ButtonEdit.ButtonWidth;
            var bounds = info.Bounds;
            base.Draw(new ControlGraphicsInfoArgs(info.ViewInfo, info.Cache, new Rectangle(bounds.X, bounds.Y, bounds.Width - width, bounds.Height)));
            for (var i = 0; i < buttons; i++)
            {
                var button = new Rectangle(bounds.Right - (buttons - i) * ButtonEdit.ButtonWidth, bounds.Y, ButtonEdit.ButtonWidth, bounds.Height);
                ControlPaint.DrawComboButton(info.Graphics, button, ButtonState.Normal);
            }
        }
    }
}
