// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Base
{
    public class ColumnViewOptionsFilter : ViewBaseOptions
    {
        private DefaultBoolean _allowAutoFilterConditionChange = DefaultBoolean.Default;

        /// <summary>The auto-filter row offers a menu to change how each cell matches.</summary>
        public DefaultBoolean AllowAutoFilterConditionChange { get => _allowAutoFilterConditionChange; set => Set(ref _allowAutoFilterConditionChange, value); }
    }
}
