// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>The view info of a drop-down button.</summary>
    public class DropDownButtonViewInfo : SimpleButtonViewInfo
    {
        public DropDownButtonViewInfo(DropDownButton owner)
            : base(owner)
        {
        }

        public DropDownButton OwnerControl => (DropDownButton)OwnerControlCore;
    }
}
