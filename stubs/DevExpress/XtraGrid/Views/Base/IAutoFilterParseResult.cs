// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A column's filter read back as an auto-filter value: the value and how it matches; invalid when the filter has no such form.</summary>
    public interface IAutoFilterParseResult<TColumn>
    {
        TColumn Column { get; }

        bool IsValid { get; }

        object Value { get; }

        ColumnAutoFilterCondition Condition { get; }
    }
}
