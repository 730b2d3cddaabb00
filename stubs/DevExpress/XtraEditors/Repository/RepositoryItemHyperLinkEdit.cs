// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a link editor: a text drawn as a link.</summary>
    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public override string EditorTypeName => "HyperLinkEdit";

        public override BaseEditViewInfo CreateViewInfo()
        {
            return new HyperLinkEditViewInfo(this);
        }
    }
}
