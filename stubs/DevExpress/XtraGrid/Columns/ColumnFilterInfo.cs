// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Data.Filtering;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// The part of the view's filter that concerns one column, and the value typed into the
    /// column's auto-filter cell that made it.
    /// </summary>
    public class ColumnFilterInfo
    {
        internal ColumnFilterInfo()
        {
        }

        internal ColumnFilterInfo(CriteriaOperator filterCriteria)
        {
            FilterCriteria = filterCriteria;
        }

        internal ColumnFilterInfo(CriteriaOperator filterCriteria, object value)
            : this(filterCriteria)
        {
            Value = value;
        }

        public CriteriaOperator FilterCriteria { get; }

        public string FilterString => CriteriaOperator.ToString(FilterCriteria);

        public object Value { get; }
    }
}
