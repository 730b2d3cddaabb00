// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Utils.Menu
{
    /// <summary>A menu item with a check mark that choosing it toggles.</summary>
    public class DXMenuCheckItem : DXMenuItem
    {
        public event System.EventHandler CheckedChanged;

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                {
                    return;
                }

                _checked = value;
                CheckedChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        private bool _checked;

        protected override void OnClick()
        {
            Checked = !Checked;
            base.OnClick();
        }
    }
}
