// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraTab
{
    /// <summary>The pages of a tab control, in header order. Add(text) makes the page through CreatePage.</summary>
    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly XtraTabControl _tabControl;
        private readonly List<XtraTabPage> _pages = new List<XtraTabPage>();

        public XtraTabPageCollection(XtraTabControl tabControl)
        {
            _tabControl = tabControl;
        }

        public int Count => _pages.Count;

        public XtraTabPage this[int index] => _pages[index];

        public XtraTabPage Add(string text)
        {
            var page = CreatePage();
            page.Text = text;
            Add(page);
            return page;
        }

        public void Add(XtraTabPage page)
        {
            if (!_pages.Contains(page))
            {
                _pages.Add(page);
                if (page.Parent != _tabControl)
                {
                    _tabControl.Controls.Add(page);
                }

                _tabControl.OnPagesChanged();
            }
        }

        public void Remove(XtraTabPage page)
        {
            if (_pages.Remove(page))
            {
                if (page.Parent == _tabControl)
                {
                    _tabControl.Controls.Remove(page);
                }

                _tabControl.OnPagesChanged();
            }
        }

        public int IndexOf(XtraTabPage page)
        {
            return _pages.IndexOf(page);
        }

        public IEnumerator<XtraTabPage> GetEnumerator()
        {
            return _pages.ToArray().AsEnumerable().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected virtual XtraTabPage CreatePage()
        {
            return new XtraTabPage();
        }
    }
}
