// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>
    /// A check editor drawn from its settings: ticked for true, unticked for false (or any other
    /// value) and indeterminate for null.
    /// </summary>
    public class CheckEditViewInfo : BaseEditViewInfo
    {
        public CheckEditViewInfo(RepositoryItem item) : base(item)
        {
        }

        internal bool? CheckState => EditValue == null ? (bool?)null : EditValue is bool value && value;
    }
}
