// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Data
{
    /// <summary>
    /// What a summary computes over the rows it covers.
    /// </summary>
    public enum SummaryItemType
    {
        Sum,
        Min,
        Max,
        Count,
        Average,
        None
    }
}
