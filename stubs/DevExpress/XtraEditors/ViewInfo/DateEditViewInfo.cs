// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>The view info of date editor settings: the date as the settings show it.</summary>
    public class DateEditViewInfo : BaseEditViewInfo
    {
        public DateEditViewInfo(RepositoryItem item)
            : base(item)
        {
        }
    }
}
