// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>
    /// The list popup of a combo box: its items, each drawn through the editor's DrawItem (plain
    /// text when no handler draws it). A click or Enter picks the item under the mouse or the
    /// highlighted one; Up/Down move the highlight.
    /// </summary>
    internal class PopupListBoxForm : PopupBaseForm
    {
        private int _highlighted = -1;
        private int _top;

        public PopupListBoxForm(ComboBoxEdit ownerEdit)
            : base(ownerEdit)
        {
        }

        public new ComboBoxEdit OwnerEdit => (ComboBoxEdit)base.OwnerEdit;

        public override object ResultValue => _highlighted >= 0 && _highlighted < OwnerEdit.Properties.Items.Count
            ? OwnerEdit.Properties.Items[_highlighted] : OwnerEdit.EditValue;

        private int ItemHeight => OwnerEdit.Properties.DropDownItemHeight > 0
            ? OwnerEdit.Properties.DropDownItemHeight : OwnerEdit.Properties.AppearanceDropDown.GetFont(OwnerEdit.Font).Height + 4;

        protected override Size CalcFormSizeCore()
        {
            var size = base.CalcFormSizeCore();
            var rows = Math.Max(1, Math.Min(OwnerEdit.Properties.Items.Count, OwnerEdit.Properties.DropDownRows));
            return new Size(size.Width, rows * ItemHeight + 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var items = OwnerEdit.Properties.Items;
            var dropDown = OwnerEdit.Properties.AppearanceDropDown;
            using (var cache = new GraphicsCache(e.Graphics))
            {
                for (var i = _top; i < items.Count; i++)
                {
                    var bounds = ItemBounds(i);
                    if (bounds.Top >= ClientSize.Height)
                    {
                        break;
                    }

                    var selected = i == _highlighted;
                    var appearance = (AppearanceObject)dropDown.Clone();
                    appearance.ForeColor = selected ? SystemColors.HighlightText : dropDown.GetForeColor(SystemColors.WindowText);
                    appearance.BackColor = selected ? SystemColors.Highlight : dropDown.GetBackColor(SystemColors.Window);
                    var args = new ListBoxDrawItemEventArgs(cache, appearance, bounds, items[i], i, selected ? DrawItemState.Selected : DrawItemState.None);
                    OwnerEdit.RaiseDrawItem(args);
                    if (!args.Handled)
                    {
                        e.Graphics.FillRectangle(cache.GetSolidBrush(appearance.BackColor), bounds);
                        TextRenderer.DrawText(e.Graphics, Convert.ToString(items[i]), appearance.GetFont(OwnerEdit.Font), Rectangle.Inflate(bounds, -3, 0),
                            appearance.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Highlight(IndexAt(e.Location));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var index = IndexAt(e.Location);
            if (e.Button == MouseButtons.Left && index >= 0)
            {
                _highlighted = index;
                ClosePopup();
            }
        }

        /// <summary>
        /// This stub draws no scroll bar, so the wheel and the highlight are the only ways to
        /// scroll; the DevExpress list popup shows a vertical scroll bar when there are more items
        /// than DropDownRows.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            var visible = Math.Max(1, ClientSize.Height / ItemHeight);
            _top = Math.Max(0, Math.Min(OwnerEdit.Properties.Items.Count - visible, _top - Math.Sign(e.Delta)));
            Invalidate();
        }

        internal override void OnBeforeShowPopup()
        {
            _highlighted = OwnerEdit.SelectedIndex;
            _top = Math.Max(0, _highlighted - OwnerEdit.Properties.DropDownRows + 1);
        }

        internal override void ProcessKeyDown(KeyEventArgs e)
        {
            base.ProcessKeyDown(e);
            if (e.Handled)
            {
                return;
            }

            switch (e.KeyCode)
            {
                case Keys.Up:
                    Highlight(Math.Max(0, _highlighted - 1));
                    break;
                case Keys.Down:
                    Highlight(Math.Min(OwnerEdit.Properties.Items.Count - 1, _highlighted + 1));
                    break;
                case Keys.Enter:
                    ClosePopup();
                    e.SuppressKeyPress = true;
                    break;
                default:
                    return;
            }

            e.Handled = true;
        }

        private Rectangle ItemBounds(int index)
        {
            return new Rectangle(1, 1 + (index - _top) * ItemHeight, ClientSize.Width - 2, ItemHeight);
        }

        private int IndexAt(Point point)
        {
            var index = _top + (point.Y - 1) / ItemHeight;
            return point.Y >= 1 && index < OwnerEdit.Properties.Items.Count ? index : -1;
        }

        private void Highlight(int index)
        {
            if (index == _highlighted || index < 0)
            {
                return;
            }

            _highlighted = index;
            var visible = Math.Max(1, ClientSize.Height / ItemHeight);
            if (_highlighted < _top) _top = _highlighted;
            if (_highlighted >= _top + visible) _top = _highlighted - visible + 1;
            Invalidate();
        }
    }
}
