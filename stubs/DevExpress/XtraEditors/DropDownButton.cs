// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A button with a drop-down arrow that opens the button's ContextMenuStrip below it. The
    /// arrow is drawn, and its size taken, through the view info's button painter. IsOpened is
    /// true while the menu is open.
    /// </summary>
    public class DropDownButton : SimpleButton
    {
        private DropDownArrowStyle _dropDownArrowStyle;
        private int _arrowWidth = 16;
        private bool _isOpened;

        public DropDownArrowStyle DropDownArrowStyle
        {
            get => _dropDownArrowStyle;
            set
            {
                _dropDownArrowStyle = value;
                Invalidate();
            }
        }

        public bool IsOpened => _isOpened;

        internal override int ContentRightIndent => HasArrow ? _arrowWidth : 0;

        internal override bool IsPressedLook => _isOpened || base.IsPressedLook;

        private bool HasArrow => _dropDownArrowStyle != DropDownArrowStyle.Hide;

        private bool IsSplit => _dropDownArrowStyle == DropDownArrowStyle.Default || _dropDownArrowStyle == DropDownArrowStyle.SplitButton;

        public override Size CalcBestSize()
        {
            var size = base.CalcBestSize();
            return HasArrow ? new Size(size.Width + _arrowWidth, size.Height) : size;
        }

        protected override BaseStyleControlViewInfo CreateViewInfo()
        {
            return new DropDownButtonViewInfo(this);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && HasArrow && (e.KeyCode == Keys.Down && e.Alt || e.KeyCode == Keys.F4))
            {
                ShowDropDown();
                e.Handled = true;
            }
        }

        internal override void OnMouseClickAt(MouseEventArgs e)
        {
            var arrowClicked = HasArrow && (!IsSplit || e.X >= Width - _arrowWidth);
            if (arrowClicked)
            {
                ShowDropDown();
                return;
            }

            base.OnMouseClickAt(e);
        }

        internal override void PaintExtras(EditorButtonObjectInfoArgs args, EditorButtonPainter painter)
        {
            if (!HasArrow)
            {
                return;
            }

            var size = painter.GetDropDownArrowSize(args);
            _arrowWidth = Math.Max(8, size.Width);
            var arrow = new Rectangle(Width - _arrowWidth, 0, _arrowWidth, Height);
            if (IsSplit)
            {
                args.Graphics.DrawLine(args.Cache.GetPen(SystemColors.ControlDark), arrow.X, 4, arrow.X, Height - 5);
            }

            painter.DrawArrow(args, arrow);
        }

        /// <summary>
        /// This stub opens the ContextMenuStrip below the button, unlike DevExpress, whose
        /// DropDownButton opens the menu or popup set as its DropDownControl.
        /// </summary>
        private void ShowDropDown()
        {
            var menu = ContextMenuStrip;
            if (menu == null || _isOpened)
            {
                return;
            }

            _isOpened = true;
            Invalidate();
            ToolStripDropDownClosedEventHandler closed = null;
            closed = (s, e) =>
            {
                menu.Closed -= closed;
                _isOpened = false;
                Invalidate();
            };
            menu.Closed += closed;
            menu.Show(this, new Point(0, Height));
        }
    }
}
