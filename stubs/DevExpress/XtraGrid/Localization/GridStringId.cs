// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Localization
{
    /// <summary>The texts of the grid's menus and panels; menu items carry theirs in Tag.</summary>
    public enum GridStringId
    {
        MenuColumnSortAscending,
        MenuColumnSortDescending,
        MenuColumnClearSorting,
        MenuColumnSortGroupBySummaryMenu,
        MenuColumnGroup,
        MenuColumnUnGroup,
        MenuColumnGroupBox,
        MenuColumnRemoveColumn,
        MenuColumnColumnCustomization,
        MenuColumnBestFit,
        MenuColumnBestFitAllColumns,
        MenuColumnFilterEditor,
        MenuColumnClearFilter,
        MenuColumnFindFilterShow,
        MenuColumnFindFilterHide,
        MenuColumnAutoFilterRowShow,
        MenuColumnAutoFilterRowHide,
        MenuGroupPanelFullExpand,
        MenuGroupPanelFullCollapse,
        MenuGroupPanelClearGrouping,
        ColumnMenu_ConditionalFormatting,
        FilterPanelCustomizeButton,
        CustomizationCaption,
        FindControlFindButton,
        FindControlClearButton
    }
}
