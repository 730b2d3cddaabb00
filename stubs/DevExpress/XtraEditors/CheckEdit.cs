// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A check box with its caption (Text). A click, or Space, toggles Checked; EditValue is the
    /// Checked value. An ampersand in the caption gives a mnemonic that toggles it too.
    /// </summary>
    public class CheckEdit : BaseEdit
    {
        private const int GlyphSize = 13;

        public CheckEdit()
        {
            SetStyle(ControlStyles.StandardDoubleClick, false);
            BackColor = Color.Transparent;
            EditValue = false;
        }

        public event EventHandler CheckedChanged;

        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;

        public bool Checked
        {
            get => EditValue is bool value && value;
            set => EditValue = value;
        }

        public override Size CalcBestSize()
        {
            var text = TextRenderer.MeasureText(Text, Font);
            return new Size(GlyphSize + 6 + text.Width + 2, Math.Max(GlyphSize, text.Height) + 4);
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemCheckEdit();
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            if (!ReadOnly)
            {
                Checked = !Checked;
            }

            base.OnClick(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && e.KeyCode == Keys.Space && !ReadOnly)
            {
                Checked = !Checked;
                e.Handled = true;
            }
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            if (CanSelect && IsMnemonic(charCode, Text))
            {
                Focus();
                if (!ReadOnly)
                {
                    Checked = !Checked;
                }

                return true;
            }

            return base.ProcessMnemonic(charCode);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ApplyProperties();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var glyph = new Rectangle(1, (Height - GlyphSize) / 2, GlyphSize, GlyphSize);
            var state = (Checked ? ButtonState.Checked : ButtonState.Normal) | (Enabled && !ReadOnly ? 0 : ButtonState.Inactive);
            // Draws the flat system check box from ControlPaint, so the glyph is always the same;
            // DevExpress draws the check glyph of the active skin or look-and-feel instead.
            ControlPaint.DrawCheckBox(e.Graphics, glyph, state | ButtonState.Flat);
            var textBounds = new Rectangle(glyph.Right + 4, 0, Width - glyph.Right - 4, Height);
            TextRenderer.DrawText(e.Graphics, Text, EffectiveFont(false), textBounds, EffectiveForeColor(false),
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.SingleLine);
            if (Focused && ShowFocusCues)
            {
                var size = TextRenderer.MeasureText(Text, Font);
                ControlPaint.DrawFocusRectangle(e.Graphics, new Rectangle(textBounds.X - 1, (Height - size.Height) / 2, Math.Min(size.Width + 2, textBounds.Width), size.Height));
            }

            base.OnPaint(e);
        }

        internal override void ApplyProperties()
        {
            if (Properties.AutoWidth)
            {
                var best = CalcBestSize();
                if (Width != best.Width)
                {
                    Width = best.Width;
                }
            }
        }
    }
}
