// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Data.Filtering;

namespace DevExpress.XtraEditors.Filtering
{
    /// <summary>An editor of a filter condition.</summary>
    public interface IFilterControl
    {
        CriteriaOperator FilterCriteria { get; set; }
    }
}
