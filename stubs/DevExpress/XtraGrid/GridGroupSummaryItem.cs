// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// A total shown for each group: in the group row's text, or under a column in the group's
    /// footer (ShowInGroupColumnFooter), written through DisplayFormat ("{0:c2}").
    /// </summary>
    public class GridGroupSummaryItem
    {
        public SummaryItemType SummaryType { get; set; }

        public string FieldName { get; set; } = string.Empty;

        public GridColumn ShowInGroupColumnFooter { get; set; }

        public string DisplayFormat { get; set; } = string.Empty;
    }
}
