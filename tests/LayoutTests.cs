/*
 * Checks that a TableLayoutProvider, linked to a TableCellProvider, places the children of each
 * panel that has an active TableLayout by their TableCell and also sizes the panel. A single form
 * of fixed size is shown in the constructor, so panels added to it take part in layout, and it is
 * closed on dispose. Place attaches a cell before adding the child, and the assertions follow with
 * no explicit layout call. The last test covers the table mode and tab order of the layout-control
 * wrapper.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Layouts;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    public class LayoutTests : IDisposable
    {
        /// <summary>
        /// Shared by every test through Place and handed to the table provider in the constructor,
        /// so the cells set here are the ones the layout reads.
        /// </summary>
        private readonly TableCellProvider _cells = new TableCellProvider();
        private readonly TableLayoutProvider _tables;
        /// <summary>
        /// The form is 1300 wide, so the 1152-wide panel of the first test fits inside it.
        /// </summary>
        private readonly Form _form = new Form { Size = new Size(1300, 300) };

        public LayoutTests()
        {
            _tables = new TableLayoutProvider { CellProvider = _cells };
            // Showing the form creates the window handles of the controls added to it, which the
            // bounds assertions depend on.
            _form.Show();
        }

        public void Dispose() => _form.Close();

        private Control Place(Control parent, Control child, TableCell cell)
        {
            // The cell is stored before the child joins its parent, so a layout run caused by the
            // add already finds it.
            _cells.Set(child, cell);
            parent.Controls.Add(child);
            return child;
        }

        [Fact]
        public void Cells_place_controls_on_the_grid_with_nested_tables_and_size_the_container()
        {
            var panel = new Panel();
            // Rows = 2 gives the button on RowIndex 1 a second row, which is why its top (38) lies
            // below the label's top (2).
            _tables.Set(panel, new TableLayout { Active = true, Nested = false, Rows = 2 });
            _form.Controls.Add(panel);
            var inner = new Panel();
            // The inner panel keeps the default settings and is itself placed below in a cell of
            // the outer panel that spans six columns and both rows; its own label is then placed
            // in coordinates local to the inner panel.
            _tables.Set(inner, new TableLayout { Active = true });
            var innerLabel = Place(inner, new Label(), new TableCell { ColumnIndex = 1 });
            var label = Place(panel, new Label(), new TableCell { ColumnSpan = 3 });
            var button = Place(panel, new Button(), new TableCell { ColumnIndex = 5, RowIndex = 1 });
            Place(panel, inner, new TableCell { ColumnIndex = 6, ColumnSpan = 6, RowSpan = 2 });

            // The label and the button each keep a 2-pixel top inset inside their row, while the
            // nested panel spanning both rows fills the whole 72-pixel height with no inset.
            Assert.Equal(new Size(1152, 72), panel.Size);
            Assert.Equal(new Rectangle(12, 2, 273, 32), label.Bounds);
            Assert.Equal(new Rectangle(487, 38, 83, 32), button.Bounds);
            Assert.Equal(new Rectangle(582, 0, 534, 72), inner.Bounds);
            Assert.Equal(new Rectangle(107, 2, 83, 32), innerLabel.Bounds);
        }

        [Fact]
        public void Hidden_inactive_and_removed_tables_are_left_alone()
        {
            // Each of the three panels is kept out of layout in a different way: it is not
            // visible, its TableLayout is not Active, or its registration is removed before the
            // panel is added.
            var hidden = new Panel { Visible = false };
            var inactive = new Panel();
            var removed = new Panel();
            _tables.Set(hidden, new TableLayout { Active = true, Nested = false });
            _tables.Set(inactive, new TableLayout { Nested = false });
            _tables.Set(removed, new TableLayout { Active = true, Nested = false });
            _tables.Remove(removed);
            _form.Controls.AddRange(new Control[] { hidden, inactive, removed });
            foreach (var panel in new[] { hidden, inactive, removed })
            {
                var button = Place(panel, new Button { Bounds = new Rectangle(1, 2, 3, 4) }, new TableCell { ColumnIndex = 2 });
                // The preset bounds survive and the panel keeps the size of a new Panel, so the
                // provider neither moved the child nor resized the container.
                Assert.Equal(new Rectangle(1, 2, 3, 4), button.Bounds);
                Assert.Equal(new Panel().Size, panel.Size);
            }
        }

        [Fact]
        public void Nested_table_without_a_cell_lays_out_as_one_cell()
        {
            var panel = new Panel();
            _tables.Set(panel, new TableLayout { Active = true });
            _form.Controls.Add(panel);
            var label = Place(panel, new Label(), new TableCell());

            // With one default cell the panel is sized to 59 by 36, even though the label inside
            // it reaches x = 95.
            Assert.Equal(new Size(59, 36), panel.Size);
            Assert.Equal(new Rectangle(12, 2, 83, 32), label.Bounds);
        }

        [Fact]
        public void Layout_control_places_items_in_its_table_and_keeps_the_controls_tab_order()
        {
            var layout = new ExtLayoutControl { Size = new Size(200, 60) };
            var table = layout.Root.OptionsTableLayoutGroup;
            // Table mode with an absolute 80-pixel first column and a default second column: in a
            // 200-wide control the second column gets the remaining 120.
            layout.Root.LayoutMode = LayoutMode.Table;
            var caption = table.AddColumn();
            caption.SizeType = SizeType.Absolute;
            caption.Width = 80;
            table.AddColumn();
            table.AddRow();
            var name = new Label { TabIndex = 1 };
            var save = new Button { TabIndex = 0 };
            layout.Root.AddItem(new LayoutControlItem { Control = name });
            // Only the second item is given a column index; the first stays in column 0.
            layout.Root.AddItem(new LayoutControlItem { Control = save }).OptionsTableLayoutItem.ColumnIndex = 1;
            layout.PerformLayout();

            Assert.Equal(new Rectangle(0, 0, 80, 60), name.Bounds);
            Assert.Equal(new Rectangle(80, 0, 120, 60), save.Bounds);
            // The label keeps TabIndex 1 although it was added first, so adding items does not
            // renumber the tab order of the hosted controls.
            Assert.Equal(1, name.TabIndex);
        }
    }
}
