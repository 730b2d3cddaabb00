// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// A view of a grid control's data. It takes its view info (layout and hit testing) and its
    /// handler (mouse and keys) from the registrator the grid has for its ViewName, and is
    /// drawn, clicked and typed into through the grid control that hosts it.
    /// </summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl _gridControl;
        private int _initCount;
        private int _updateCount;
        private BaseViewInfo _viewInfo;
        private BaseViewHandler _handler;
        private BaseInfoRegistrator _registrator;

        protected BaseView()
        {
        }

        public event EventHandler Click;

        public event EventHandler DoubleClick;

        public event MouseEventHandler MouseDown;

        public event MouseEventHandler MouseUp;

        public event MouseEventHandler MouseMove;

        public event EventHandler MouseEnter;

        public event EventHandler MouseLeave;

        public event KeyEventHandler KeyDown;

        public event KeyEventHandler KeyUp;

        public event KeyPressEventHandler KeyPress;

        public event EventHandler GotFocus;

        public event EventHandler LostFocus;

        /// <summary>Raised after the view has laid itself out again.</summary>
        public event EventHandler Layout;

        /// <summary>The grid control that hosts the view.</summary>
        public GridControl GridControl
        {
            get => _gridControl;
            set
            {
                if (_gridControl == value)
                {
                    return;
                }

                var previous = _gridControl;
                _gridControl = value;
                previous?.ViewCollection.Remove(this);
                if (value != null && !value.ViewCollection.Contains(this))
                {
                    value.ViewCollection.Add(this);
                }

                _viewInfo = null;
                _handler = null;
                OnGridControlChanged(previous);
            }
        }

        public string Name { get; set; } = string.Empty;

        /// <summary>The name the view's registrator is known by.</summary>
        protected virtual string ViewName => "BaseView";

        internal string ViewNameCore => ViewName;

        /// <summary>True once the view is out of BeginInit/EndInit.</summary>
        public bool IsInitialized => _initCount == 0;

        public bool IsDesignMode => DesignMode || (_gridControl?.Site?.DesignMode ?? false);

        public bool IsFocusedView => _gridControl != null && _gridControl.FocusedView == this;

        /// <summary>True while BeginUpdate holds the view's drawing back.</summary>
        internal bool IsLockUpdate => _updateCount > 0;

        public UserLookAndFeel LookAndFeel => _gridControl?.LookAndFeel ?? UserLookAndFeel.Default;

        /// <summary>What lays the view out and hit-tests it, made by the view's registrator.</summary>
        internal BaseViewInfo ViewInfoCore
        {
            get
            {
                EnsureRegistrator();
                return _viewInfo ?? (_viewInfo = _registrator.CreateViewInfo(this));
            }
        }

        internal BaseViewHandler Handler
        {
            get
            {
                EnsureRegistrator();
                return _handler ?? (_handler = _registrator.CreateHandler(this));
            }
        }

        public virtual void BeginInit()
        {
            _initCount++;
        }

        public virtual void EndInit()
        {
            if (_initCount > 0 && --_initCount == 0)
            {
                OnEndInit();
            }
        }

        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount > 0 && --_updateCount == 0)
            {
                LayoutChanged();
            }
        }

        /// <summary>Lays the view out again and redraws it.</summary>
        internal virtual void LayoutChanged()
        {
            if (IsLockUpdate)
            {
                return;
            }

            _viewInfo?.SetDirty();
            _gridControl?.Invalidate();
            Layout?.Invoke(this, EventArgs.Empty);
        }

        public void Focus()
        {
            if (_gridControl == null)
            {
                return;
            }

            _gridControl.FocusedView = this;
            _gridControl.Focus();
        }

        protected virtual void OnGridControlChanged(GridControl prevControl)
        {
        }

        protected virtual void OnEndInit()
        {
            LayoutChanged();
        }

        protected virtual void OnVisibleChanged()
        {
        }

        protected virtual void OnGotFocus()
        {
            GotFocus?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnLostFocus()
        {
            LostFocus?.Invoke(this, EventArgs.Empty);
        }

        internal void RaiseVisibleChanged() => OnVisibleChanged();

        internal void RaiseGotFocus() => OnGotFocus();

        internal void RaiseLostFocus() => OnLostFocus();

        internal void RaiseClick(EventArgs e) => Click?.Invoke(this, e);

        internal void RaiseDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);

        internal void RaiseMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);

        internal void RaiseMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);

        internal void RaiseMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);

        internal void RaiseMouseEnter(EventArgs e) => MouseEnter?.Invoke(this, e);

        internal void RaiseMouseLeave(EventArgs e) => MouseLeave?.Invoke(this, e);

        internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);

        internal void RaiseKeyUp(KeyEventArgs e) => KeyUp?.Invoke(this, e);

        internal void RaiseKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);

        /// <summary>Draws the view into the grid control's area.</summary>
        internal abstract void Draw(System.Drawing.Graphics graphics);

        /// <summary>Called with the data source the grid control gives its views.</summary>
        internal abstract void SetDataSource(object dataSource);

        protected override void Dispose(bool disposing)
        {
            if (disposing && _gridControl != null)
            {
                var grid = _gridControl;
                _gridControl = null;
                grid.ViewCollection.Remove(this);
                if (grid.MainView == this)
                {
                    grid.MainView = null;
                }
            }

            base.Dispose(disposing);
        }

        private void EnsureRegistrator()
        {
            var registrator = _gridControl?.AvailableViews.FindFor(this) ?? InfoCollection.Default.FindFor(this);
            if (registrator != _registrator)
            {
                _registrator = registrator;
                _viewInfo = null;
                _handler = null;
            }
        }
    }
}
