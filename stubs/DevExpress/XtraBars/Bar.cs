// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;

namespace DevExpress.XtraBars
{
    /// <summary>A row of links docked at the top of its manager's form.</summary>
    public class Bar
    {
        private readonly List<BarItemLink> _itemLinks = new List<BarItemLink>();

        public Bar(BarManager manager, string text)
        {
            Manager = manager;
            Text = text;
            manager.Bars.Add(this);
        }

        public BarManager Manager { get; }

        public string Text { get; set; }

        public IReadOnlyList<BarItemLink> ItemLinks => _itemLinks;

        /// <summary>Shows the item on this bar (and gives it to the manager when it has none).</summary>
        public BarItemLink AddItem(BarItem item)
        {
            Manager.Items.Add(item);
            var link = new BarItemLink(item);
            _itemLinks.Add(link);
            Manager.Refresh();
            return link;
        }
    }
}
