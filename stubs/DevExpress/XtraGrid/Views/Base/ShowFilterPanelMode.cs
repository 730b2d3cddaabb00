// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>When the filter panel under the rows shows: while a filter is on, always, or never.</summary>
    public enum ShowFilterPanelMode
    {
        Default,
        ShowAlways,
        Never
    }
}
