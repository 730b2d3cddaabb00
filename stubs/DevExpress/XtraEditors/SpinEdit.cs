// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A numeric editor with up and down buttons. The buttons, the Up and Down keys and the mouse
    /// wheel step Value by one within the limits of the settings; a typed value outside the limits
    /// is brought back within them when the editor validates.
    /// </summary>
    public class SpinEdit : ButtonEdit
    {
        private const int SpinWidth = 16;

        public SpinEdit()
        {
            EditValue = 0m;
        }

        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;

        public decimal Value
        {
            get => EditValue == null || EditValue is DBNull ? 0m : Convert.ToDecimal(EditValue);
            set => EditValue = value;
        }

        internal override int ButtonsWidth => base.ButtonsWidth + SpinWidth;

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemSpinEdit();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
            {
                Spin(e.KeyCode == Keys.Up ? 1 : -1);
                e.Handled = true;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            var spin = SpinBounds;
            if (e.Button == MouseButtons.Left && spin.Contains(e.Location))
            {
                Spin(e.Y < spin.Top + spin.Height / 2 ? 1 : -1);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var spin = SpinBounds;
            var half = spin.Height / 2;
            var state = Enabled && !ReadOnly ? ButtonState.Normal : ButtonState.Inactive;
            ControlPaint.DrawScrollButton(e.Graphics, new Rectangle(spin.X, spin.Y, spin.Width, half), ScrollButton.Up, state);
            ControlPaint.DrawScrollButton(e.Graphics, new Rectangle(spin.X, spin.Y + half, spin.Width, spin.Height - half), ScrollButton.Down, state);
        }

        internal override void OnMaskBoxMouseWheel(MouseEventArgs e)
        {
            base.OnMaskBoxMouseWheel(e);
            if (e.Delta != 0)
            {
                Spin(e.Delta > 0 ? 1 : -1);
            }
        }

        internal override bool CommitText()
        {
            if (!base.CommitText())
            {
                return false;
            }

            var clamped = Properties.Clamp(Value);
            if (clamped != Value)
            {
                Value = clamped;
            }

            return true;
        }

        private Rectangle SpinBounds
        {
            get
            {
                var border = BorderWidth;
                return new Rectangle(Width - border - SpinWidth, border, SpinWidth, Height - 2 * border);
            }
        }

        private void Spin(int direction)
        {
            if (ReadOnly || !Enabled || !CommitText())
            {
                return;
            }

            Value = Properties.Clamp(Value + direction * Properties.Increment);
            SelectAll();
        }
    }
}
