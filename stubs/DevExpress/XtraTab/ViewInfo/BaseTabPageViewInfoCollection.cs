// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraTab.ViewInfo
{
    /// <summary>The calculated headers, in header order.</summary>
    public class BaseTabPageViewInfoCollection : IEnumerable<BaseTabPageViewInfo>
    {
        private readonly List<BaseTabPageViewInfo> _pages = new List<BaseTabPageViewInfo>();

        public BaseTabPageViewInfo FirstPage => _pages.FirstOrDefault();

        /// <summary>The header of the page, or null when the page has none.</summary>
        public BaseTabPageViewInfo this[IXtraTabPage page] => _pages.FirstOrDefault(p => p.Page == page);

        public IEnumerator<BaseTabPageViewInfo> GetEnumerator()
        {
            return _pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Clear()
        {
            _pages.Clear();
        }

        internal void Add(BaseTabPageViewInfo page)
        {
            _pages.Add(page);
        }
    }
}
