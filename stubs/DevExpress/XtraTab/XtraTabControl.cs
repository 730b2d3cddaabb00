// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraTab.Drawing;
using DevExpress.XtraTab.Registrator;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// A tab control: the headers of its pages in a strip at the top and the selected page below.
    /// Its paint style (CreateViewInstance, by default the style named PaintStyleName) gives the
    /// view info that lays the headers out and the painter that draws them. A click on a header
    /// selects its page, so do Left and Right while the control has focus; the mouse hot-tracks
    /// the header it is over.
    /// </summary>
    public class XtraTabControl : BaseControl, IXtraTab, ISupportInitialize
    {
        private XtraTabPageCollection _tabPages;
        private BaseTabControlViewInfo _viewInfo;
        private BaseTabPainter _painter;
        private XtraTabPage _selectedTabPage;
        private string _paintStyleName = "Default";
        private DefaultBoolean _showHeaderFocus = DefaultBoolean.Default;
        private int _initCount;

        public XtraTabControl()
        {
            SetStyle(ControlStyles.Selectable, true);
            TabStop = true;
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => LayoutChanged();
        }

        public event TabPageChangedEventHandler SelectedPageChanged;

        public AppearanceObject Appearance { get; }

        public XtraTabPageCollection TabPages => _tabPages ?? (_tabPages = CreateTabCollection());

        public BaseTabControlViewInfo ViewInfo
        {
            get
            {
                if (_viewInfo == null)
                {
                    var view = CreateViewInstance();
                    _viewInfo = view.CreateViewInfo(this);
                    _painter = view.CreatePainter(this);
                    _viewInfo.CalcViewInfo(ClientRectangle);
                }

                return _viewInfo;
            }
        }

        public XtraTabPage SelectedTabPage
        {
            get => _selectedTabPage;
            set
            {
                if (value == _selectedTabPage || value != null && (TabPages.IndexOf(value) < 0 || !value.PageVisible))
                {
                    return;
                }

                var previous = _selectedTabPage;
                _selectedTabPage = value;
                LayoutChanged();
                SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(previous, value));
            }
        }

        public int SelectedTabPageIndex
        {
            get => TabPages.IndexOf(_selectedTabPage);
            set
            {
                if (value >= 0 && value < TabPages.Count)
                {
                    SelectedTabPage = TabPages[value];
                }
            }
        }

        /// <summary>The page whose header is highlighted, as the view info holds it.</summary>
        public XtraTabPage HotTrackedTabPage
        {
            get => ViewInfo.HotTrackedTabPage;
            set => ViewInfo.HotTrackedTabPage = value;
        }

        public TabOrientation HeaderOrientation { get; set; }

        /// <summary>Whether the selected header shows a focus frame while the control has focus.</summary>
        public DefaultBoolean ShowHeaderFocus
        {
            get => _showHeaderFocus;
            set
            {
                _showHeaderFocus = value;
                Invalidate();
            }
        }

        /// <summary>The name of the paint style; a new name makes the view anew.</summary>
        public string PaintStyleName
        {
            get => _paintStyleName;
            set
            {
                if (_paintStyleName != value)
                {
                    _paintStyleName = value;
                    _viewInfo = null;
                    LayoutChanged();
                }
            }
        }

        internal Font HeaderFont => Appearance.GetFont(Font);

        /// <summary>Lays the headers and pages out again and repaints.</summary>
        public void LayoutChanged()
        {
            if (_initCount > 0)
            {
                return;
            }

            ViewInfo.CalcViewInfo(ClientRectangle);
            PlacePages();
            Invalidate();
        }

        public void BeginInit()
        {
            _initCount++;
        }

        public void EndInit()
        {
            if (_initCount > 0 && --_initCount == 0)
            {
                LayoutChanged();
            }
        }

        protected virtual XtraTabPageCollection CreateTabCollection()
        {
            return new XtraTabPageCollection(this);
        }

        /// <summary>The paint style to draw with: the one named PaintStyleName, else the skin style.</summary>
        protected virtual BaseViewInfoRegistrator CreateViewInstance()
        {
            return PaintStyleCollection.DefaultPaintStyles[PaintStyleName] ?? PaintStyleCollection.DefaultPaintStyles["Skin"];
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is XtraTabPage page)
            {
                TabPages.Add(page);
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (e.Control is XtraTabPage page)
            {
                TabPages.Remove(page);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutChanged();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutChanged();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var viewInfo = ViewInfo;
            e.Graphics.Clear(Appearance.GetBackColor(BackColor));
            using (var cache = new GraphicsCache(e.Graphics))
            {
                _painter.Draw(new TabDrawArgs(cache, viewInfo, ClientRectangle));
            }

            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            var page = ViewInfo.CalcHitPage(e.Location);
            if (e.Button == MouseButtons.Left && page != null && page.PageEnabled)
            {
                Focus();
                SelectedTabPage = page;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ViewInfo.HotTrackedTabPage = ViewInfo.CalcHitPage(e.Location);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ViewInfo.HotTrackedTabPage = null;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Left || keyData == Keys.Right || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right))
            {
                var pages = TabPages.Where(p => p.PageVisible && p.PageEnabled).ToList();
                var index = pages.IndexOf(_selectedTabPage) + (e.KeyCode == Keys.Left ? -1 : 1);
                if (index >= 0 && index < pages.Count)
                {
                    SelectedTabPage = pages[index];
                }

                e.Handled = true;
            }
        }

        /// <summary>A page was added or removed: the first one shown becomes selected when none is.</summary>
        internal void OnPagesChanged()
        {
            if (_selectedTabPage != null && TabPages.IndexOf(_selectedTabPage) < 0)
            {
                _selectedTabPage = null;
            }

            EnsureSelection();
            LayoutChanged();
        }

        /// <summary>A page was shown, hidden, enabled or disabled.</summary>
        internal void OnPageChanged(XtraTabPage page)
        {
            if (page == _selectedTabPage && !page.PageVisible)
            {
                _selectedTabPage = null;
            }

            EnsureSelection();
            LayoutChanged();
        }

        private void EnsureSelection()
        {
            if (_selectedTabPage == null)
            {
                SelectedTabPage = TabPages.FirstOrDefault(p => p.PageVisible);
            }
        }

        private void PlacePages()
        {
            var bounds = Rectangle.Inflate(ViewInfo.PageBounds, -1, -1);
            foreach (var page in TabPages)
            {
                if (page == _selectedTabPage)
                {
                    page.Bounds = bounds;
                }

                page.Visible = page == _selectedTabPage;
            }
        }
    }
}
