// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Utils.Menu
{
    /// <summary>A menu item with a check mark that choosing it toggles.</summary>
    public class DXMenuCheckItem : DXMenuItem
    {
        public bool Checked { get; set; }

        protected override void OnClick()
        {
            Checked = !Checked;
            base.OnClick();
        }
    }
}
