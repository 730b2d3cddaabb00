// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>The view info of calculator editor settings: the number as the settings show it.</summary>
    public class CalcEditViewInfo : BaseEditViewInfo
    {
        public CalcEditViewInfo(RepositoryItem item)
            : base(item)
        {
        }
    }
}
