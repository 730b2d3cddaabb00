// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid
{
    /// <summary>What a format condition tests: nothing (it applies to every cell), or the cell's value against Value1 (and Value2).</summary>
    public enum FormatConditionEnum
    {
        None,
        Equal,
        NotEqual,
        Greater,
        Less,
        Between
    }
}
