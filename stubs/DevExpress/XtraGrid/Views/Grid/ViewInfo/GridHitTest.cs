// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>The part of a grid view a point is over.</summary>
    public enum GridHitTest
    {
        None,
        Column,
        ColumnPanel,
        GroupPanel,
        GroupPanelColumn,
        RowCell,
        Row,
        RowGroupButton,
        RowIndicator,
        RowFooter,
        EmptyRow,
        Footer,
        FilterPanel,
        FilterPanelCloseButton,
        FilterPanelCustomizeButton,
        MasterDetail
    }
}
