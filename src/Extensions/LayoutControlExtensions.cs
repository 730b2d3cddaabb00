/*
 * Adds fixed-size rows and columns to a DevExpress layout group's table layout, with sizes read
 * from an ITableLayout. The three public column methods differ only in which width they pass:
 * gutter, outer gutter or column. All three delegate to the private AddColumn, which appends an
 * absolute-sized column. Every call appends a new definition and returns it for further setup.
 */
using DevExpress.XtraLayout;
using VALNEVIK.Huxley.UI.Controls.Layouts;

namespace VALNEVIK.Huxley.UI.Controls.Extensions
{
    public static class LayoutControlExtensions
    {
        public static ColumnDefinition AddGutter(this LayoutControlGroup control, ITableLayout options)
        {
            return control.AddColumn(options.GutterWidth);
        }

        public static ColumnDefinition AddOuterGutter(this LayoutControlGroup control, ITableLayout options)
        {
            return control.AddColumn(options.OuterGutterWidth);
        }

        public static ColumnDefinition AddColumn(this LayoutControlGroup control, ITableLayout options)
        {
            return control.AddColumn(options.ColumnWidth);
        }

        public static RowDefinition AddRow(this LayoutControlGroup control, ITableLayout options)
        {
            var row = control.OptionsTableLayoutGroup.AddRow();
            row.SizeType = System.Windows.Forms.SizeType.Absolute;
            row.Height = options.RowHeight;
            return row;
        }

        private static ColumnDefinition AddColumn(this LayoutControlGroup control, int width)
        {
            var column = control.OptionsTableLayoutGroup.AddColumn();
            // Absolute sizing makes Width a fixed size rather than a share of the group.
            column.SizeType = System.Windows.Forms.SizeType.Absolute;
            column.Width = width;

            return column;
        }
    }
}
