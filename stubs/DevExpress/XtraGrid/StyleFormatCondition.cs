// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// A look given to the cells of Column (every column when none is set), or, with Criteria
    /// set, to those of them whose row meets it.
    /// </summary>
    public class StyleFormatCondition
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public GridColumn Column { get; set; }

        /// <summary>A condition on the row the look then needs (a rule made from the column menu).</summary>
        internal CriteriaOperator Criteria { get; set; }

        /// <summary>True when the look applies to a cell of the column, in a row whose fields the function gives.</summary>
        internal bool Applies(GridColumn column, System.Func<string, object> rowValue)
        {
            return (Column == null || Column == column) && CriteriaEvaluator.Fit(Criteria, rowValue);
        }
    }
}
