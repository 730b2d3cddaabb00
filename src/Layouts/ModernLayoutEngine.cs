using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using VALNEVIK.Huxley.UI.Controls.Extensions;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    /// <summary>
    /// Lays out a container's children on a column grid with gutters. Child tables marked Active
    /// are positioned recursively; all other controls are placed through a DevExpress table-mode
    /// layout group.
    /// </summary>
    public class ModernLayoutEngine
    {
        private readonly bool _enabled;
        private readonly ITableLayoutProvider _layoutProvider;
        private readonly ITableCellProvider _cellProvider;

        public ModernLayoutEngine(ITableLayoutProvider layoutProvider, ITableCellProvider cellProvider, bool enabled)
        {
            _layoutProvider = layoutProvider ?? throw new ArgumentNullException(nameof(layoutProvider));
            _cellProvider = cellProvider ?? throw new ArgumentNullException(nameof(cellProvider));
            _enabled = enabled;
        }
        
        /// <summary>
        /// Layout implementation for providing responsive layouts that
        /// are optionally enabled based on the parent's <see cref="ITableLayout.Active"/> value.
        /// </summary>
        /// <param name="container">Parent container.</param>
        /// <param name="layoutEventArgs">Layout event args - Ignored.</param>
        public void Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            // Non-control containers, hidden controls and a disabled engine are left untouched.
            if (!(container is Control parentControl) || parentControl.Visible == false || _enabled == false)
            {
                return;
            }

            var table = _layoutProvider.Get(parentControl);
            var location = _cellProvider.Get(parentControl) ?? new TableCell();

            // A container without an active table keeps its designer layout.
            if (table == null || !table.Active)
            {
                return;
            }

            // The scope wraps both repositioning the children and resizing the container, so the
            // container is sized only after every child has its final bounds.
            using (var scope = new LayoutScope(parentControl, false))
            {
                // Component wants to be responsive on this layout so position and resize ('pack') the controls taking into account of the defined layout.
                PositionControls(parentControl, table.OuterGutterWidth);

                // Size itself now that all child controls have been positioned
                parentControl.Size = CalculateSize(table, location, table.OuterGutterWidth);
            }
        }

        /// <summary>
        /// Position controls using modern control layout.
        /// </summary>
        /// <param name="control">Control to layout with children using modern layout.</param>
        /// <param name="parentGutter">The actual gutter width of parent i.e. the parent's OuterGutterWidth if parent's parent is nested else parent's parent's outer gutter width</param>
        protected internal virtual void PositionControls(Control control, int parentGutter)
        {
            // A child table calls this recursively, so controlLayout must not be null for any
            // control that reaches this method.
            var controlLayout = _layoutProvider.Get(control);
            
            var controlLocation = _cellProvider.Get(control);

            // The group only measures the cells. Its item sizes are copied back onto the real
            // controls below.
            var layoutGroup = new LayoutControlGroup();

            using (new InitializeScope(layoutGroup))
            {
                // A missing cell falls back to a 1x1 cell at index 0, which gives a nested table a
                // single column and a single row.
                BuildTable(layoutGroup, controlLayout, controlLocation ?? new TableCell());
            }

            foreach (Control subControl in control.Controls)
            {
                var layout = _layoutProvider.Get(subControl);
                var location = _cellProvider.Get(subControl) ?? new TableCell();

                // Active child tables are laid out depth-first before they are sized and placed,
                // so their own children are already positioned.
                if (layout != null && layout.Active)
                {
                    using (new LayoutScope(subControl, false))
                    {
                        // The gutter passed down comes from the parent table at the child's cell,
                        // not from the child's own settings.
                        var gutterWidth = controlLayout.GetGutterWidth(location);

                        // recursive rescale and position of child TableLayout controls
                        PositionControls(subControl, gutterWidth);

                        // determine sizes of child TableLayout controls
                        subControl.Size = CalculateSize(layout, location, gutterWidth);

                        // determine positions of child TableLayout controls
                        subControl.Location = CalculateLocation(controlLayout, location, layout, parentGutter);
                    }
                }
                else
                {
                    // Each item is added and indexed inside its own update block so that
                    // item.Height and item.Width are computed before they are read below.
                    layoutGroup.BeginUpdate();

                    // add standard DevExpress layout items
                    var item = layoutGroup.AddItem(new CustomLayoutControlItem());

                    item.Name = subControl.Name;

                    item.Control = subControl;
                    item.TextVisible = false;
                    item.Padding = new DevExpress.XtraLayout.Utils.Padding(0);

                    // Position the control
                    PositionControl(item, controlLayout, location);

                    layoutGroup.EndUpdate();

                    using (new LayoutScope(subControl, false))
                    {
                        // update control's positions and sizes in parent
                        subControl.Location = CalculateLocation(controlLayout, location, layout, parentGutter);

                        // Resize the control based on the calculated height AND Width - Reduce height by the line spacing to get rid of any vertical separation
                        var controlHeightOffset = layout != null ? 0 : controlLayout.LineSpacing;

                        var height = item.Height - controlHeightOffset;
                        // An overflowing table widens by one gutter on each side. With a 12 px
                        // gutter that adds 24 px.
                        var width = item.Width + ((layout != null && layout.Overflow) ? controlLayout.GetGutterWidth(location) * 2 : 0);
                        
                        subControl.Size = new Size(width, height);
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the size of a TableLayout based on the defined global Responsive Layout.
        /// </summary>
        /// <param name="table">TableLayout info for a control using modern layout.</param>
        /// <param name="location">TableLayoutInfo for a control's position within it's parent MODERN layout.</param>
        /// <param name="tableGutter">The gutter size below the parent - e.g. the parent's outer gutter OR it's parent's gutter</param>
        /// <returns></returns>
        protected virtual Size CalculateSize(ITableLayout table, ITableCell location, int tableGutter)
        {
            // Overflow factor: +1 widens by the outer gutter on both sides, -1 narrows by it.
            // Nested tables use -1 and span their cell, but Overflow forces +1.
            var overflow = 1;

            var rows = table.Rows;

            var columns = table.Columns;

            if (table.Nested)
            {
                overflow = -1;

                rows = location.RowSpan;

                columns = location.ColumnSpan;
            }

            if (table.Overflow)
            {
                overflow = 1;
            }

            // With the defaults of 12 columns, width 83 and gutter 12, plus a 12 px outer gutter,
            // the width is 996 + 132 + 24 = 1152.
            var width = (columns * table.ColumnWidth) + ((columns - 1) * table.GutterWidth) + (overflow * 2 * tableGutter);

            // Height counts no row gutters, only rows times RowHeight plus the margins.
            var height = (rows * table.RowHeight) + table.MarginTop + table.MarginBottom;

            return new Size(width, height);
        }

        /// <summary>
        /// Calculates the position of the control within the parent's TableLayout.
        /// </summary>
        /// <param name="parentTable">Parent's TableLayout.</param>
        /// <param name="location">TableLayout position info.</param>
        /// <param name="childTable">Control's Child TableLayout (Null if not yet added).</param>
        /// <param name="tableGutter"></param>
        /// <returns></returns>
        protected virtual Point CalculateLocation(ITableLayout parentTable, ITableCell location, ITableLayout childTable, int tableGutter)
        {
            var x = parentTable.CalculateX(location, tableGutter);
            var y = parentTable.CalculateY(location);

            // Part of overflow logic - e.g. negative sizing -> ONLY applied to child tables - as we do not want this logic applied to simple controls.
            if (childTable != null)
            {
                if (childTable.Overflow)
                {
                    // Shifting left by one gutter lines up with the wider size that CalculateSize
                    // gives an overflowing table.
                    x -= parentTable.GetGutterWidth(location);
                }

                // Integer division, so an odd LineSpacing rounds down.
                y -= parentTable.LineSpacing / 2;
            }

            return new Point(x, y);
        }

        /// <summary>
        /// Calculate position of control in Layout Control.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="options">TableLayout</param>
        /// <param name="position">TableLayout Position for the control.</param>
        protected virtual void PositionControl(LayoutControlItem item, ITableLayout options, ITableCell position)
        {
            // Layout columns alternate column and gutter. A non-nested table starts with an outer
            // gutter, so indices shift by 1.
            var columnOffset = options.Nested ? 0 : 1;
            
            var tableLayoutItem = item.OptionsTableLayoutItem;

            // Grid column 2 in a non-nested table maps to layout column 5, and a span of 3 maps to
            // 5 layout columns covering the 2 gutters in between.
            tableLayoutItem.ColumnIndex = (2 * position.ColumnIndex) + columnOffset;
            tableLayoutItem.ColumnSpan = (2 * position.ColumnSpan) - 1;
            tableLayoutItem.RowIndex = position.RowIndex;
            tableLayoutItem.RowSpan = position.RowSpan;
        }

        /// <summary>
        /// Build the main Layout Control using TableLayout options.
        /// </summary>
        /// <param name="group">TableLayoutControlGroup to add layout items to.</param>
        /// <param name="layout">TableLayout</param>
        /// <param name="position">TableLayout Position for the control.</param>
        protected virtual LayoutControlGroup BuildTable(LayoutControlGroup group, ITableLayout layout, ITableCell position)
        {
            group.LayoutMode = LayoutMode.Table;

            // The definitions are cleared first so that a rebuild never adds to stale columns or
            // rows.
            group.OptionsTableLayoutGroup.RowDefinitions.Clear();
            group.OptionsTableLayoutGroup.ColumnDefinitions.Clear();

            BuildColumns(group, layout, position);
            BuildRows(group, layout, position);

            return group;
        }

        /// <summary>
        /// Build the column definitions for the TableLayout.
        /// </summary>
        /// <param name="group">Layout Control Group.</param>
        /// <param name="layout">TableLayout Info.</param>
        /// <param name="position">TableLayout position for the control.</param>
        protected virtual void BuildColumns(LayoutControlGroup group, ITableLayout layout, ITableCell position)
        {
            if (!layout.Nested)
            {
                group.AddOuterGutter(layout);
            }

            // A nested table has only as many columns as its cell spans and no outer gutters,
            // matching the column mapping in PositionControl.
            var columns = layout.Nested ? position.ColumnSpan : layout.Columns;

            for (var col = 0; col < columns; col++)
            {
                group.AddColumn(layout);

                // Gutters go only between columns, so n columns get n-1 gutters.
                if (col != columns - 1)
                {
                    group.AddGutter(layout);
                }
            }

            if (!layout.Nested)
            {
                group.AddOuterGutter(layout);
            }
        }

        /// <summary>
        /// Build the row definitions for the TableLayout.
        /// </summary>
        /// <param name="group">Layout Control Group.</param>
        /// <param name="options">TableLayout Info.</param>
        /// <param name="position">TableLayout position for the control.</param>
        protected virtual void BuildRows(LayoutControlGroup group, ITableLayout options, ITableCell position)
        {
            // A nested table has as many rows as its cell spans.
            var rows = options.Nested ? position.RowSpan : options.Rows;

            for (var row = 0; row < rows; row++)
            {
                group.AddRow(options);
            }
        }

        /// <summary>
        /// Custom LayoutControlItem to prevent subscribing to control events (for efficiency).
        /// </summary>
        private class CustomLayoutControlItem : LayoutControlItem
        {
            protected override void SubscribeControlEvents()
            {
                // no-op
            }

            protected override void UnSubscribeControlEvents()
            {
                // no-op
            }
        }
    }
}
