// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// The grid control: a control that shows its main view over its data source. It knows its
    /// kinds of views through the registrators RegisterAvailableViewsCore adds, makes its first
    /// view through CreateDefaultView, draws the main view, and hands it the mouse and the keys.
    /// </summary>
    public class GridControl : BaseControl, ISupportInitialize
    {
        internal const int NewItemRowHandleValue = int.MinValue + 1;
        internal const int AutoFilterRowHandleValue = int.MinValue + 2;

        private const int WmContextMenu = 0x007B;
        private readonly VScrollBar _scrollBar = new VScrollBar { Visible = false };
        private BaseView _mainView;
        private BaseView _focusedView;
        private BaseView _defaultView;
        private object _dataSource;
        private int _initCount;
        private bool _settingScrollBar;
        private bool _mouseDown;

        public GridControl()
        {
            SetStyle(ControlStyles.Selectable, true);
            TabStop = true;
            ViewCollection = new ViewRepositoryCollection(this);
            AvailableViews = new InfoCollection();
            RegisterAvailableViewsCore(AvailableViews);
            _scrollBar.ValueChanged += ScrollBar_ValueChanged;
            Controls.Add(_scrollBar);
            MainView = _defaultView = CreateDefaultView();
        }

        public event EventHandler DataSourceChanged;

        /// <summary>The grid's views; each is handed this grid when added.</summary>
        public ViewRepositoryCollection ViewCollection { get; }

        /// <summary>The view the grid shows.</summary>
        public BaseView MainView
        {
            get => _mainView;
            set
            {
                if (_mainView == value)
                {
                    return;
                }

                var previous = _mainView;
                _mainView = value;
                if (value != null)
                {
                    ViewCollection.Add(value);
                    value.SetDataSource(_dataSource);
                }

                _focusedView = value;
                if (previous != null && previous == _defaultView && value != null)
                {
                    _defaultView = null;
                    ViewCollection.Remove(previous);
                    previous.Dispose();
                }

                Invalidate();
            }
        }

        /// <summary>The view that has the focus (the main view).</summary>
        public BaseView FocusedView
        {
            get => _focusedView ?? _mainView;
            set => _focusedView = value;
        }

        /// <summary>The list the views show.</summary>
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get => _dataSource;
            set
            {
                if (ReferenceEquals(_dataSource, value))
                {
                    return;
                }

                _dataSource = value;
                _mainView?.SetDataSource(value);
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The editors of the grid's columns.</summary>
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        /// <summary>Editors kept outside the grid that its columns may use.</summary>
        public PersistentRepository ExternalRepository { get; set; }

        public IDXMenuManager MenuManager { get; set; }

        public ToolTipController ToolTipController { get; set; }

        /// <summary>The handle of the auto-filter row of the grid's views.</summary>
        public int AutoFilterRowHandle => AutoFilterRowHandleValue;

        /// <summary>The grid or one of its parts (an open editor, the find panel) has the focus.</summary>
        public bool IsFocused => ContainsFocus;

        internal InfoCollection AvailableViews { get; }

        public virtual void BeginInit()
        {
            _initCount++;
        }

        public virtual void EndInit()
        {
            if (_initCount > 0)
            {
                _initCount--;
            }
        }

        /// <summary>Adds the registrators of the kinds of views the grid can make.</summary>
        protected virtual void RegisterAvailableViewsCore(InfoCollection collection)
        {
            collection.Add(new GridInfoRegistrator());
            collection.Add(new BandedGridInfoRegistrator());
        }

        /// <summary>Makes the view a new grid starts with.</summary>
        protected virtual BaseView CreateDefaultView()
        {
            return CreateView("GridView");
        }

        /// <summary>Makes a view of the kind registered under the name.</summary>
        protected BaseView CreateView(string name)
        {
            return AvailableViews[name]?.CreateView(this);
        }

        /// <summary>Disposes the grid's views, when the grid is disposed.</summary>
        protected virtual void DestroyAvailableViews()
        {
            foreach (var view in ViewCollection.ToList())
            {
                view.Dispose();
            }

            ViewCollection.Clear();
            _mainView = null;
            _focusedView = null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_mainView != null && _mainView.GridControl == this)
            {
                _mainView.Draw(e.Graphics);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _mainView?.LayoutChanged();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            foreach (var view in ViewCollection.ToList())
            {
                view.RaiseVisibleChanged();
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            FocusedView?.RaiseGotFocus();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            FocusedView?.RaiseLostFocus();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _mouseDown = true;
            FocusedView?.Handler.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!_mouseDown)
            {
                return;
            }

            _mouseDown = false;
            FocusedView?.Handler.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            FocusedView?.Handler.OnMouseMove(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            FocusedView?.Handler.OnMouseWheel(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            FocusedView?.Handler.OnDoubleClick(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            FocusedView?.RaiseMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            FocusedView?.RaiseMouseLeave(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled)
            {
                FocusedView?.Handler.OnKeyDown(e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            FocusedView?.Handler.OnKeyUp(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled)
            {
                FocusedView?.Handler.OnKeyPress(e);
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & ~Keys.Shift)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Enter:
                case Keys.Escape:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (FocusedView != null && ContainsFocus && FocusedView.Handler.ProcessCmdKey(keyData))
            {
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// A context menu request shows the view's menu for what is under the mouse (or for the
        /// focused row from the keyboard); only when the view shows none does the control's own
        /// ContextMenuStrip show. The request comes after the right button's release on Windows and
        /// before it under Mono, so the release shows no menu itself.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WmContextMenu && FocusedView != null)
            {
                var position = m.LParam.ToInt64();
                var point = position == -1 ? (Point?)null : PointToClient(new Point((short)position, (short)(position >> 16)));
                if (FocusedView.Handler.ShowContextMenu(point))
                {
                    return;
                }
            }

            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyAvailableViews();
            }

            base.Dispose(disposing);
        }

        /// <summary>Shows the vertical scroll bar the view's layout asks for.</summary>
        internal void UpdateScrollBar(bool visible, Rectangle bounds, int rowCount, int rowsPerPage, int topRowIndex)
        {
            _settingScrollBar = true;
            try
            {
                _scrollBar.Visible = visible;
                if (!visible)
                {
                    return;
                }

                _scrollBar.Bounds = bounds;
                _scrollBar.Minimum = 0;
                _scrollBar.LargeChange = Math.Max(1, rowsPerPage);
                _scrollBar.Maximum = Math.Max(0, rowCount - 1);
                _scrollBar.Value = Math.Min(topRowIndex, _scrollBar.Maximum);
            }
            finally
            {
                _settingScrollBar = false;
            }
        }

        private void ScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (!_settingScrollBar && _mainView is Views.Grid.GridView view)
            {
                view.TopRowIndex = _scrollBar.Value;
            }
        }
    }
}
