// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.XtraEditors.Filtering
{
    /// <summary>Tells that a filter editor was made: the editor, and the dialog that holds it.</summary>
    public class FilterControlEventArgs : EventArgs
    {
        public FilterControlEventArgs(IFilterControl filterControl, object filterBuilder)
        {
            IFilterControl = filterControl;
            FilterBuilder = filterBuilder;
        }

        public IFilterControl IFilterControl { get; }

        public object FilterBuilder { get; }
    }
}
