// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>
    /// The menu of a column header: sorting, grouping, the group box, hiding the column, the
    /// column chooser, best fit, the filter editor, the find panel and auto-filter row, and the
    /// conditional formatting submenu.
    /// </summary>
    public class GridViewColumnMenu : GridViewMenu
    {
        public GridViewColumnMenu(GridView view)
            : base(view)
        {
        }

        /// <summary>The column the menu is for; null when the header panel was clicked beside the headers.</summary>
        public GridColumn Column { get; private set; }

        /// <summary>Fills the menu with the stock items for the column.</summary>
        internal void Init(GridColumn column)
        {
            Column = column;
            Items.Clear();
            var view = View;
            var canSort = column != null && view.OptionsCustomization.AllowSort && column.OptionsColumn.AllowSort != DefaultBoolean.False;
            Add(GridStringId.MenuColumnSortAscending, (s, e) => view.SortInfo.SetSortOrder(column, ColumnSortOrder.Ascending, false), canSort, false);
            Add(GridStringId.MenuColumnSortDescending, (s, e) => view.SortInfo.SetSortOrder(column, ColumnSortOrder.Descending, false), canSort, false);
            Add(GridStringId.MenuColumnClearSorting, (s, e) => view.SortInfo.SetSortOrder(column, ColumnSortOrder.None, true), canSort && column.SortOrder != ColumnSortOrder.None, false);
            var canGroup = column != null && view.OptionsCustomization.AllowGroup && column.OptionsColumn.AllowGroup != DefaultBoolean.False;
            if (column != null && column.GroupIndex >= 0)
            {
                Add(GridStringId.MenuColumnUnGroup, (s, e) => column.GroupIndex = -1, true, true);
            }
            else
            {
                Add(GridStringId.MenuColumnGroup, (s, e) => column.GroupIndex = view.GroupCount, canGroup, true);
            }

            var groupBox = GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnGroupBox);
            Items.Add(new DXMenuItem((view.OptionsView.ShowGroupPanel ? "Hide " : "Show ") + groupBox, (s, e) => view.OptionsView.ShowGroupPanel = !view.OptionsView.ShowGroupPanel)
            {
                Tag = GridStringId.MenuColumnGroupBox
            });
            Add(GridStringId.MenuColumnRemoveColumn, (s, e) => column.Visible = false, column != null && column.OptionsColumn.AllowShowHide, true);
            Add(GridStringId.MenuColumnColumnCustomization, (s, e) => view.ShowCustomization(), true, false);
            Add(GridStringId.MenuColumnBestFit, (s, e) => column.BestFit(), column != null, true);
            Add(GridStringId.MenuColumnBestFitAllColumns, (s, e) => BestFitAll(), true, false);
            if (view.OptionsCustomization.AllowFilter)
            {
                Add(GridStringId.MenuColumnFilterEditor, (s, e) => view.ShowFilterEditor(column), true, true);
                Add(GridStringId.MenuColumnClearFilter, (s, e) => view.ActiveFilterCriteria = null, !ReferenceEquals(view.ActiveFilterCriteria, null), false);
            }

            var findShown = view.FindPanelCore != null && view.FindPanelCore.Visible;
            Add(findShown ? GridStringId.MenuColumnFindFilterHide : GridStringId.MenuColumnFindFilterShow,
                (s, e) => { if (findShown) view.HideFindPanel(); else view.ShowFindPanel(); }, !view.OptionsFind.AlwaysVisible, true);
            if (view.OptionsMenu.ShowAutoFilterRowItem)
            {
                var shown = view.OptionsView.ShowAutoFilterRow;
                Add(shown ? GridStringId.MenuColumnAutoFilterRowHide : GridStringId.MenuColumnAutoFilterRowShow,
                    (s, e) => view.OptionsView.ShowAutoFilterRow = !shown, true, false);
            }

            if (view.OptionsMenu.ShowConditionalFormattingItem && column != null)
            {
                var conditional = CreateSubMenuItem(GridStringId.ColumnMenu_ConditionalFormatting, GridMenuImages.Column.Images[15], GridMenuImages.ColumnLarge.Images[15]);
                conditional.BeginGroup = true;
                new GridFormatRuleMenuItems(view, column, conditional.Items);
                Items.Add(conditional);
            }
        }

        /// <summary>Makes a submenu item captioned and tagged with the text's id.</summary>
        protected DXSubMenuItem CreateSubMenuItem(GridStringId id, Image image, Image largeImage)
        {
            // The stub ignores largeImage and sets only the small Image; DevExpress menu items can
            // also carry a large image, which this method leaves unset.
            return new DXSubMenuItem(GridLocalizer.Active.GetLocalizedString(id)) { Tag = id, Image = image };
        }

        private void BestFitAll()
        {
            foreach (var column in View.VisibleColumns)
            {
                column.BestFit();
            }
        }
    }
}
