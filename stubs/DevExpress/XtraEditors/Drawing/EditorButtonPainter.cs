// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>
    /// Draws a button face, and the drop-down arrow of a drop-down button, with the plain
    /// Windows button look.
    /// </summary>
    public class EditorButtonPainter
    {
        /// <summary>The painter for the look-and-feel: the skin painter while a skin is in use, otherwise the plain one.</summary>
        internal static EditorButtonPainter Create(UserLookAndFeel lookAndFeel)
        {
            return lookAndFeel.ActiveSkinInUse ? new SkinEditorButtonPainter(lookAndFeel.ActiveLookAndFeel) : new EditorButtonPainter();
        }

        /// <summary>Draws the face of the button in its state.</summary>
        public virtual void DrawObject(EditorButtonObjectInfoArgs e)
        {
            var state = (e.State & ObjectState.Disabled) != 0 ? ButtonState.Inactive
                : (e.State & ObjectState.Pressed) != 0 ? ButtonState.Pushed
                : ButtonState.Normal;
            ControlPaint.DrawButton(e.Graphics, e.Bounds, state);
        }

        internal virtual Size GetDropDownArrowSize(EditorButtonObjectInfoArgs e)
        {
            return new Size(16, 16);
        }

        internal virtual void DrawArrow(EditorButtonObjectInfoArgs e, Rectangle arrowRect)
        {
            var color = (e.State & ObjectState.Disabled) != 0 ? SystemColors.GrayText : SystemColors.ControlText;
            var x = arrowRect.X + arrowRect.Width / 2;
            var y = arrowRect.Y + arrowRect.Height / 2;
            e.Graphics.FillPolygon(e.Cache.GetSolidBrush(color), new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) });
        }
    }
}
