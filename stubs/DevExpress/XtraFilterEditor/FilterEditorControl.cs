// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;

namespace DevExpress.XtraFilterEditor
{
    /// <summary>The filter editor panel: a filter control filling it.</summary>
    public class FilterEditorControl : XtraUserControl, IFilterControl
    {
        public FilterEditorControl()
        {
            FilterControl = new FilterControl { Dock = DockStyle.Fill };
            Controls.Add(FilterControl);
        }

        public FilterControl FilterControl { get; }

        public CriteriaOperator FilterCriteria
        {
            get => FilterControl.FilterCriteria;
            set => FilterControl.FilterCriteria = value;
        }
    }
}
