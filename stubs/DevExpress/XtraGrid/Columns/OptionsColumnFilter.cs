// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>How a column takes part in filtering.</summary>
    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;

        public bool AllowAutoFilter { get; set; } = true;

        public AutoFilterCondition AutoFilterCondition { get; set; } = AutoFilterCondition.Default;

        /// <summary>The column filters by the field named in FieldNameSortGroup.</summary>
        public DefaultBoolean FilterBySortField { get; set; } = DefaultBoolean.Default;
    }
}
