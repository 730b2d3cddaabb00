// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;

namespace DevExpress.Utils.Menu
{
    /// <summary>The items of a menu, in display order.</summary>
    public class DXMenuItemCollection : Collection<DXMenuItem>
    {
        /// <summary>The first item with the caption, or null.</summary>
        public DXMenuItem this[string caption] => System.Linq.Enumerable.FirstOrDefault(this, i => i.Caption == caption);
    }
}
