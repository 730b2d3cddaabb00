// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    /// <summary>
    /// A group of layout items. By default it puts them one under another, each as high as its
    /// control; in table mode it puts each in the cells its OptionsTableLayoutItem names, sized
    /// from the column and row definitions. It lays them out again at the end of each update, and
    /// moves their controls there when a layout control shows the group.
    /// </summary>
    public class LayoutControlGroup : Component, ISupportInitialize
    {
        private readonly List<LayoutControlItem> _items = new List<LayoutControlItem>();
        private int _updates;

        public LayoutMode LayoutMode { get; set; }

        public OptionsTableLayoutGroup OptionsTableLayoutGroup { get; } = new OptionsTableLayoutGroup();

        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();

        /// <summary>The designer's size of the group; the control sizes its root group itself.</summary>
        public Size Size { get; set; }

        internal System.Collections.Generic.IReadOnlyList<LayoutControlItem> Items => _items;

        /// <summary>
        /// The layout control that shows this group, or null for a group on its own.
        /// </summary>
        internal LayoutControl Owner { get; set; }

        internal Rectangle Bounds { get; set; }

        public LayoutControlItem AddItem(LayoutControlItem item)
        {
            item.Group = this;
            _items.Add(item);
            Attach(item);
            return item;
        }

        public void BeginUpdate() => _updates++;

        public void EndUpdate()
        {
            _updates--;
            LayoutItems();
        }

        public void BeginInit() => BeginUpdate();

        public void EndInit() => EndUpdate();

        /// <summary>
        /// An item's control belongs on the layout control that shows the group.
        /// </summary>
        internal void Attach(LayoutControlItem item)
        {
            if (Owner != null && item.Control != null && item.Control.Parent != Owner)
                Owner.Controls.Add(item.Control);
            LayoutItems();
        }

        internal void LayoutItems()
        {
            if (_updates > 0)
                return;
            if (LayoutMode == LayoutMode.Table)
                PlaceInCells();
            else
                PlaceInStack();
            if (Owner == null)
                return;
            var tabIndex = 0;
            foreach (var item in _items)
            {
                item.PlaceControl(Bounds.Location);
                if (item.Control != null && Owner.OptionsFocus.EnableAutoTabOrder)
                    item.Control.TabIndex = tabIndex++;
            }
        }

        private void PlaceInStack()
        {
            var y = 0;
            foreach (var item in _items)
            {
                var height = item.Control == null ? 0 : item.Control.Height + item.Padding.Top + item.Padding.Bottom;
                item.Bounds = new Rectangle(0, y, Bounds.Width, height);
                y += height;
            }
        }

        private void PlaceInCells()
        {
            var options = OptionsTableLayoutGroup;
            var widths = Sizes(options.ColumnDefinitions.Select(c => (c.SizeType, c.Width)).ToList(), Bounds.Width);
            var heights = Sizes(options.RowDefinitions.Select(r => (r.SizeType, r.Height)).ToList(), Bounds.Height);
            foreach (var item in _items)
            {
                var cell = item.OptionsTableLayoutItem;
                item.Bounds = new Rectangle(Sum(widths, 0, cell.ColumnIndex), Sum(heights, 0, cell.RowIndex),
                    Sum(widths, cell.ColumnIndex, cell.ColumnSpan), Sum(heights, cell.RowIndex, cell.RowSpan));
            }
        }

        /// <summary>
        /// Percent definitions share what the others leave of the extent, in proportion; any other
        /// definition takes its size in pixels.
        /// </summary>
        private static int[] Sizes(List<(SizeType Type, double Size)> definitions, int extent)
        {
            var left = Math.Max(0, extent - definitions.Where(d => d.Type != SizeType.Percent).Sum(d => d.Size));
            var percents = definitions.Where(d => d.Type == SizeType.Percent).Sum(d => d.Size);
            return definitions.Select(d => (int)(d.Type == SizeType.Percent ? left * d.Size / percents : d.Size)).ToArray();
        }

        /// <summary>
        /// Cells past the last definition have no size.
        /// </summary>
        private static int Sum(int[] sizes, int start, int count) => sizes.Skip(start).Take(count).Sum();
    }
}
