// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;

namespace DevExpress.XtraGrid.Localization
{
    /// <summary>Gives the grid's texts; Active is the one in use (English here).</summary>
    public class GridLocalizer
    {
        /// <summary>
        /// Each text here is fixed English whatever the current UI culture, whereas the DevExpress
        /// grid's default localizer reads its texts from resources that its satellite assemblies
        /// can translate.
        /// </summary>
        private static readonly Dictionary<GridStringId, string> Texts = new Dictionary<GridStringId, string>
        {
            { GridStringId.MenuColumnSortAscending, "Sort Ascending" },
            { GridStringId.MenuColumnSortDescending, "Sort Descending" },
            { GridStringId.MenuColumnClearSorting, "Clear Sorting" },
            { GridStringId.MenuColumnSortGroupBySummaryMenu, "Sort by Summary" },
            { GridStringId.MenuColumnGroup, "Group By This Column" },
            { GridStringId.MenuColumnUnGroup, "UnGroup" },
            { GridStringId.MenuColumnGroupBox, "Group By Box" },
            { GridStringId.MenuColumnRemoveColumn, "Remove This Column" },
            { GridStringId.MenuColumnColumnCustomization, "Column Chooser" },
            { GridStringId.MenuColumnBestFit, "Best Fit" },
            { GridStringId.MenuColumnBestFitAllColumns, "Best Fit (all columns)" },
            { GridStringId.MenuColumnFilterEditor, "Filter Editor..." },
            { GridStringId.MenuColumnClearFilter, "Clear Filter" },
            { GridStringId.MenuColumnFindFilterShow, "Show Find Panel" },
            { GridStringId.MenuColumnFindFilterHide, "Hide Find Panel" },
            { GridStringId.MenuColumnAutoFilterRowShow, "Show Auto Filter Row" },
            { GridStringId.MenuColumnAutoFilterRowHide, "Hide Auto Filter Row" },
            { GridStringId.MenuGroupPanelFullExpand, "Full Expand" },
            { GridStringId.MenuGroupPanelFullCollapse, "Full Collapse" },
            { GridStringId.MenuGroupPanelClearGrouping, "Clear Grouping" },
            { GridStringId.ColumnMenu_ConditionalFormatting, "Conditional Formatting" },
            { GridStringId.FilterPanelCustomizeButton, "Edit Filter" },
            { GridStringId.CustomizationCaption, "Customization" },
            { GridStringId.FindControlFindButton, "Find" },
            { GridStringId.FindControlClearButton, "Clear" }
        };

        public static GridLocalizer Active { get; set; } = new GridLocalizer();

        public virtual string GetLocalizedString(GridStringId id)
        {
            return Texts.TryGetValue(id, out var text) ? text : id.ToString();
        }
    }
}
