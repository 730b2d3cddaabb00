// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars.ViewInfo
{
    /// <summary>
    /// The keyboard side of a bar manager: every key pressed on the manager's form comes here
    /// first. With a link selected, Left and Right move the selection along its bar, Enter acts
    /// on the link and Escape drops the selection; such keys count as handled.
    /// </summary>
    public class BarSelectionInfo
    {
        public BarSelectionInfo(BarManager manager)
        {
            Manager = manager;
        }

        internal BarManager Manager { get; }

        public virtual bool ProcessKeyDown(KeyEventArgs e)
        {
            var link = Manager.SelectedLink;
            if (link == null)
            {
                return false;
            }

            switch (e.KeyCode)
            {
                case Keys.Escape:
                    Manager.SelectLink(null);
                    return true;
                case Keys.Enter:
                    Manager.SelectLink(null);
                    link.Item.OnClick(link);
                    return true;
                case Keys.Left:
                case Keys.Right:
                    var links = Manager.Bars.Select(b => b.ItemLinks).FirstOrDefault(l => l.Contains(link));
                    if (links != null)
                    {
                        var index = links.ToList().IndexOf(link) + (e.KeyCode == Keys.Left ? -1 : 1);
                        Manager.SelectLink(links[(index + links.Count) % links.Count]);
                    }

                    return true;
                default:
                    return false;
            }
        }
    }
}
