// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A column of radio items (the Items of its settings). SelectedIndex is the chosen item and
    /// EditValue its Value; a click or the arrow keys choose another one.
    /// </summary>
    public class RadioGroup : BaseEdit
    {
        private const int GlyphSize = 13;
        private int _selectedIndex = -1;

        public RadioGroup()
        {
            Size = new Size(120, 80);
        }

        public event EventHandler SelectedIndexChanged;

        public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                var index = value < -1 || value >= Properties.Items.Count ? -1 : value;
                EditValue = index < 0 ? null : Properties.Items[index].Value;
                if (_selectedIndex != index)
                {
                    SetSelectedIndex(index);
                }
            }
        }

        /// <summary>The area of the item with the index, in client coordinates.</summary>
        public Rectangle GetItemRectangle(int index)
        {
            var count = Math.Max(1, Properties.Items.Count);
            var border = BorderWidth;
            // Every item gets an equal share of the height in a single column in this stub. The
            // suite's RadioGroup can also lay its items out in several columns, set through
            // Properties.Columns.
            var height = (Height - 2 * border) / count;
            return new Rectangle(border + 2, border + index * height, Width - 2 * border - 4, height);
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemRadioGroup();
        }

        protected override void OnEditValueChanged()
        {
            SetSelectedIndex(IndexOf(EditValue));
            base.OnEditValueChanged();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || ReadOnly)
            {
                return;
            }

            for (var i = 0; i < Properties.Items.Count; i++)
            {
                if (GetItemRectangle(i).Contains(e.Location))
                {
                    Focus();
                    SelectedIndex = i;
                }
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            var key = keyData & Keys.KeyCode;
            return key == Keys.Up || key == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || ReadOnly || Properties.Items.Count == 0)
            {
                return;
            }

            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
            {
                var step = e.KeyCode == Keys.Down ? 1 : -1;
                SelectedIndex = Math.Max(0, Math.Min(Properties.Items.Count - 1, _selectedIndex + step));
                e.Handled = true;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            DrawFrame(e.Graphics, false);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            for (var i = 0; i < Properties.Items.Count; i++)
            {
                var bounds = GetItemRectangle(i);
                var glyph = new Rectangle(bounds.X, bounds.Y + (bounds.Height - GlyphSize) / 2, GlyphSize, GlyphSize);
                var state = (i == _selectedIndex ? ButtonState.Checked : ButtonState.Normal) | (Enabled && !ReadOnly ? 0 : ButtonState.Inactive);
                ControlPaint.DrawRadioButton(e.Graphics, glyph, state | ButtonState.Flat);
                var text = new Rectangle(glyph.Right + 4, bounds.Y, bounds.Right - glyph.Right - 4, bounds.Height);
                TextRenderer.DrawText(e.Graphics, Properties.Items[i].Description, EffectiveFont(false), text, EffectiveForeColor(false),
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.SingleLine);
                if (i == _selectedIndex && Focused && ShowFocusCues)
                {
                    ControlPaint.DrawFocusRectangle(e.Graphics, text);
                }
            }

            base.OnPaint(e);
        }

        internal override void OnPropertiesChangedCore(string propertyName)
        {
            base.OnPropertiesChangedCore(propertyName);
            SetSelectedIndex(IndexOf(EditValue));
        }

        private int IndexOf(object value)
        {
            for (var i = 0; i < Properties.Items.Count; i++)
            {
                if (Equals(Properties.Items[i].Value, value))
                {
                    return i;
                }
            }

            return -1;
        }

        private void SetSelectedIndex(int index)
        {
            if (_selectedIndex == index)
            {
                return;
            }

            _selectedIndex = index;
            Invalidate();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
