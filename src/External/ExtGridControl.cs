/*
 * Extends the DevExpress grid with keyboard navigation, text filtering, selection helpers and data
 * binding support. ProcessCmdKey intercepts keys in a fixed order. Enter can become a Down
 * keystroke. When EnhancedAccessibility is on, Tab, the arrow keys and Ctrl+Shift+F move focus
 * between the auto filter row, the data rows, the find panel and, through the TabAvailable event,
 * other controls on the form. ApplyFilterText builds a LIKE expression over the visible columns
 * and applies it through a FilterControl, holding it back until the grid is visible. The MainView
 * setter subscribes to focus changes so a SelectedItem binding is written back, and gives each
 * ExtGridView a forwarder to the callback set with SetCustomCacheStateCallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Layouts;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Besides the grid behaviour, it reports fixed values for ControlType and QAControlType and
    /// carries HoverHelp, QA and blinky properties for the interfaces it implements.
    /// </summary>
    public class ExtGridControl : GridControl, IStandardControl, IQAControl, IBindableAndFormattable, ILoadCachedState, IExtGridControl, IComponentCollection
    {
        /// <summary>
        /// One logger shared by every instance; it records the paint exceptions that OnPaint
        /// swallows.
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Passed to TabAvailable handlers. A handler sets Handled to true when it has moved focus
        /// itself, and ProcessCmdKey then reports the key as processed.
        /// </summary>
        public class GridControlTabAvailableArgs
        {
            public bool Handled;
            /// <summary>
            /// Forward comes from Tab, Right or Down at the end of the grid. Backward comes from
            /// Shift+Tab, Left or Up at its start.
            /// </summary>
            public GridControlRelativeTabDirection Direction;
        }

        public enum GridControlRelativeTabDirection
        {
            Forward,
            Backward
        }

        /// <summary>
        /// Signature of TabAvailable. The handler answers through the args object rather than
        /// through a return value.
        /// </summary>
        public delegate void GridControlTabAvailableHandler(GridControlTabAvailableArgs e);

        /// <summary>
        /// Only these exception types are caught in OnPaint. Any other exception from base.OnPaint
        /// still propagates.
        /// </summary>
        private static bool IsRecoverablePaintException(Exception ex)
        {
            return ex is ArgumentException ||
                   ex is ObjectDisposedException ||
                   ex is System.Runtime.InteropServices.ExternalException;
        }

        /// <summary>
        /// This is an explicit interface implementation, so the name is reachable only through
        /// IBindableAndFormattable. It matches the PropertyName constant used when binding.
        /// </summary>
        string IBindableAndFormattable.BoundPropertyName { get { return "DataSource"; } }

        /// <summary>
        /// Raised only with EnhancedAccessibility on and partial support off, when a key would
        /// leave the grid's first or last navigable cell. With no subscriber, those keys fall
        /// through to the base grid.
        /// </summary>
        public event GridControlTabAvailableHandler TabAvailable;

        private bool _enterKeyWorksLikeDownArrow = true;
        private bool _enterKeyWorksLikeDownArrowSetsFocus;
        private string _hoverHelpControlTag = string.Empty;
        /// <summary>
        /// Expression built by ConstructFilterString. Null or empty means no filter.
        /// </summary>
        private string _filterString = "";
        /// <summary>
        /// False while _filterString has not yet been applied, for example when ApplyFilterText ran
        /// while the grid was hidden. It starts true because there is nothing pending.
        /// </summary>
        private bool _filterApplied = true;
        private bool _qaUseNameAsTag = true;
        /// <summary>
        /// Created on the first applied filter and reused after that.
        /// </summary>
        private FilterControl _filterControl;
        /// <summary>
        /// Set by SetCustomCacheStateCallback and reached through InvokeCustomCacheStateCallback,
        /// which the MainView setter hands to ExtGridView. Cleanup clears it.
        /// </summary>
        private Action<object, EventArgs> _customCacheStateCallback;

        public ExtGridControl()
        {
            // InitializeComponent assigns the default view through the MainView setter below, so
            // the focus-change wiring already runs here.
            this.InitializeComponent();

            // At design time the look-and-feel setting is left untouched.
            if (this.DesignMode)
            {
                return;
            }
            LookAndFeel.UseDefaultLookAndFeel = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting is skipped for a disposed or handle-less control, and also for a zero-sized
            // one.
            if (Disposing || IsDisposed || !IsHandleCreated)
            {
                return;
            }

            if (e == null || ClientSize.Width <= 0 || ClientSize.Height <= 0)
            {
                return;
            }

            try
            {
                // A failure of one of the recoverable types is logged and this paint is dropped
                // instead of the exception leaving OnPaint.
                base.OnPaint(e);
            }
            catch (Exception ex) when (IsRecoverablePaintException(ex))
            {
                _logger.ErrorException("Recoverable paint exception in ExtGridControl.OnPaint.", ex);
            }
        }

        [DefaultValue(false)]
        public bool EnhancedAccessibility { get; set; }

        [DefaultValue(false)]
        public bool OnlySupportPartialEnhancedAccessibility { get; set; }

        /// <summary>
        /// Returns true when the key is consumed here; every other path hands the key to the base
        /// grid. Enter-as-Down is checked first and works even without EnhancedAccessibility. Next
        /// comes Ctrl+Shift+F, then the tab and arrow navigation that
        /// OnlySupportPartialEnhancedAccessibility turns off.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only a focused GridView gets the custom handling. Any other view type goes straight
            // to the base grid.
            var gridView = FocusedView as GridView;
            if (gridView == null)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }

            // Enter behaves as Down Arrow where permitted
            if (EnterKeyWorksLikeDownArrow && keyData == Keys.Return && !(gridView.ActiveEditor is MemoEdit))
            {
                var activeCalc = gridView.ActiveEditor as CalcEdit;
                // dropdown is open when "enter" pressed, no need to focus anything
                if (activeCalc != null && activeCalc.IsPopupOpen)
                {
                    return base.ProcessCmdKey(ref msg, keyData);
                }

                // SendWait is fine since this is running on the main thread. Mono's SendKeys reaches
                // no control, so there the Down goes to the focused control through Win32APIs.
                if (NativeMethods.IsMono)
                {
                    Win32APIs.SendKeyWait(Keys.Down);
                }
                else
                {
                    SendKeys.SendWait("{DOWN}");
                }

                // Raised after the Down keystroke has been sent, so subscribers see the grid after
                // the move.
                OnEnterKeyWorksLikeDownArrowRefresh(new EventArgs());

                // gridview.FocusedColumn does not work as expected as it depends on OptionsBehavior.AutoMoveRowFocus.
                if (EnterKeyWorksLikeDownArrowFocusFirstCell)
                {
                    // Picks the first column, in collection order, whose AllowEdit is set. If no
                    // column is editable, the first visible column is focused instead.
                    foreach (GridColumn column in gridView.Columns)
                    {
                        if (column.OptionsColumn.AllowEdit)
                        {
                            gridView.FocusedColumn = column;
                            return true;
                        }
                    }

                    gridView.FocusedColumn = gridView.VisibleColumns[0];
                }
                // Enter is reported as handled whether or not the first-cell option is on, so the
                // base grid never receives the Return.
                return true;
            }

            // The remaining handling relies on the ExtGridView focus queries and is opt-in through
            // EnhancedAccessibility.
            var extGridView = gridView as ExtGridView;
            if (extGridView == null || !EnhancedAccessibility)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }

            // The key code is compared apart from the modifiers (key codes are not flags), so
            // extra modifiers pressed together with Ctrl+Shift+F still open the find edit.
            if ((keyData & Keys.KeyCode) == Keys.F && keyData.HasFlag(Keys.Shift | Keys.Control) && extGridView.HasFindPanel)
            {
                extGridView.FindPanel.FocusFindEdit();
                return true;
            }

            // Partial support stops after the find-panel shortcut, leaving tab and arrow keys to
            // the base grid.
            if (OnlySupportPartialEnhancedAccessibility)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }

            // If user hits Tab OR right arrow
            bool tabToNextControl =
                ((keyData == Keys.Tab) ||
                 (!extGridView.FocusIsInTheAutoFilterRow && keyData == Keys.Right))
                && (Control.ModifierKeys == Keys.None);
            // If user hits Shift-Tab OR left arrow
            bool tabToPreviousControl =
                (keyData == (Keys.Shift | Keys.Tab)) ||
                (!extGridView.FocusIsInTheAutoFilterRow && keyData == Keys.Left);
            // Up and Down count only with no modifier held, so Shift+Up or Shift+Down reach the
            // base grid unchanged. For example, Right in a data cell counts as a forward tab,
            // while Right inside the auto filter row does not.
            bool moveUp = (keyData == Keys.Up) && (Control.ModifierKeys == Keys.None);
            bool moveDown = (keyData == Keys.Down) && (Control.ModifierKeys == Keys.None);

            // The filter-row case is tested before TabAvailable is raised. A forward tab from the
            // last filter column therefore always stays inside the grid, even when a handler
            // exists.
            if (tabToNextControl && !tabToPreviousControl && // NOT either
                !extGridView.FindPanelIsFocused &&
                extGridView.FocusIsInTheAutoFilterRowOrTheLastRow)
            {
                if (extGridView.FocusIsInTheLastAutoFilterableColumnOfTheAutoRowFilterRow)
                {
                    // Tab or right arrow from the last column in the filter row sets the focus to the first row of data and the first focusable column.
                    extGridView.FocusFirstRow(extGridView.FirstFocusableColumn);
                    return true;
                }
                // If no handler sets Handled, control falls through to the later checks and
                // finally to the base grid.
                if (TabAvailable != null && extGridView.FocusIsInTheLastFocusableColumnInTheLastRow)
                {
                    // Tab or right arrow in the last column in the last (non-auto-filter) row sets the focus to the next control on the Form.
                    var args = new GridControlTabAvailableArgs
                    {
                        Direction = GridControlRelativeTabDirection.Forward
                    };
                    TabAvailable(args);
                    if (args.Handled)
                    {
                        return true;
                    }
                }
            }

            if (tabToPreviousControl && !tabToNextControl && // NOT either
                !extGridView.FindPanelIsFocused &&
                extGridView.FocusIsInTheFirstDataRowOrTheAutoFilterRow)
            {
                // From the first focusable data cell, a backward move goes to the last auto
                // filterable column when the filter row is shown. TabAvailable is raised only when
                // no filter row is shown.
                if (extGridView.FocusIsInTheFirstFocusableColumnInTheFirstRow)
                {
                    // there IS an auto filter row.
                    if (extGridView.OptionsView.ShowAutoFilterRow)
                    {
                        // Focus stays inside the grid, so no TabAvailable event is raised in this
                        // case.
                        extGridView.FocusAutoFilterRow(extGridView.LastAutoFilterableColumn);
                        return true;
                    }
                    // there IS NO auto filter row.
                    if (TabAvailable != null)
                    {
                        var args = new GridControlTabAvailableArgs
                        {
                            Direction = GridControlRelativeTabDirection.Backward
                        };
                        TabAvailable(args);
                        if (args.Handled)
                        {
                            return true;
                        }
                    }
                }
                // Shift+Tab or left arrow from FIRST COLUMN of auto filterable row takes the focus back to the previous field.
                if (TabAvailable != null && extGridView.FocusIsInTheFirstAutoFilterableColumnOfTheAutoFilterRow)
                {
                    var args = new GridControlTabAvailableArgs
                    {
                        Direction = GridControlRelativeTabDirection.Backward
                    };
                    TabAvailable(args);
                    if (args.Handled)
                    {
                        return true;
                    }
                }
            }

            if (moveUp && !moveDown && // NOT either
                extGridView.FocusIsInTheFirstDataRowOrTheAutoFilterRow)
            {
                GridControlTabAvailableArgs args;
                // Null is passed when the focused column allows auto filtering; otherwise the last
                // auto filterable column is passed. ShowEditor then opens the filter cell's editor
                // straight away.
                if (extGridView.FocusIsInTheFirstDataRow && extGridView.OptionsView.ShowAutoFilterRow)
                {
                    // Up arrow from top row sets focus to the filter row if there is one.
                    var filterColumn = (extGridView.FocusedColumn != null && extGridView.FocusedColumn.OptionsFilter.AllowAutoFilter)
                            ? null
                            : extGridView.LastAutoFilterableColumn;
                    extGridView.FocusAutoFilterRow(filterColumn);
                    extGridView.ShowEditor();
                    return true;
                }
                // Reaching here means Up was pressed in the filter row, or in the first data row
                // when no filter row is shown. Leaving the grid then depends on a TabAvailable
                // subscriber.
                if (TabAvailable == null)
                {
                    return base.ProcessCmdKey(ref msg, keyData);
                }
                // go to the previous control on the form. 
                args = new GridControlTabAvailableArgs
                {
                    Direction = GridControlRelativeTabDirection.Backward
                };
                TabAvailable(args);
                if (args.Handled)
                {
                    return true;
                }
            }

            if (moveDown && !moveUp && // NOT either
                extGridView.FocusIsInTheAutoFilterRowOrTheLastRow)
            {
                GridControlTabAvailableArgs args;
                // Down from the filter row enters the first data row. Null is passed when the
                // focused column allows focus; otherwise the first focusable column is passed.
                if (extGridView.FocusIsInTheAutoFilterRow)
                {
                    var firstColumn = (extGridView.FocusedColumn != null && extGridView.FocusedColumn.OptionsColumn.AllowFocus)
                            ? null
                            : extGridView.FirstFocusableColumn;
                    extGridView.FocusFirstRow(firstColumn);
                    extGridView.ShowEditor();
                    return true;
                }

                // Down in any row except the last is left to the base grid's normal row move. Down
                // in the last row raises TabAvailable Forward.
                if (!extGridView.FocusIsInTheLastRow || TabAvailable == null)
                {
                    return base.ProcessCmdKey(ref msg, keyData);
                }
                args = new GridControlTabAvailableArgs
                {
                    Direction = GridControlRelativeTabDirection.Forward
                };
                TabAvailable(args);
                if (args.Handled)
                {
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// On by default and read on every key in ProcessCmdKey, so it can be toggled at runtime.
        /// </summary>
        [DefaultValue(true)]
        public bool EnterKeyWorksLikeDownArrow
        {
            get
            {
                return _enterKeyWorksLikeDownArrow;
            }
            set
            {
                _enterKeyWorksLikeDownArrow = value;
            }
        }

        /// <summary>
        /// Backed by _enterKeyWorksLikeDownArrowSetsFocus. When set, focus moves to the first
        /// editable column after Enter moves down.
        /// </summary>
        [DefaultValue(false)]
        public bool EnterKeyWorksLikeDownArrowFocusFirstCell
        {
            get
            {
                return _enterKeyWorksLikeDownArrowSetsFocus;
            }
            set
            {
                _enterKeyWorksLikeDownArrowSetsFocus = value;
            }
        }

        /// <summary>
        /// To be able to refresh after changes occur
        /// </summary>
        public event System.EventHandler EnterKeyWorksLikeDownArrowRefresh;

        /// <summary>
        /// Copying the delegate to a local first means the null check and the call use the same
        /// subscriber list.
        /// </summary>
        public virtual void OnEnterKeyWorksLikeDownArrowRefresh(EventArgs e)
        {
            EventHandler handler = EnterKeyWorksLikeDownArrowRefresh;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// DataSource is cleared after the base views are destroyed, so the control no longer
        /// references the bound list.
        /// </summary>
        protected override void DestroyAvailableViews()
        {
            base.DestroyAvailableViews();

            if (DataSource != null)
            {
                DataSource = null;
            }
        }

        /// <summary>
        /// Fixed value that identifies this control type to code working through IStandardControl.
        /// </summary>
        public StandardControlType ControlType { get { return StandardControlType.ExtGridControl; } }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [System.ComponentModel.DefaultValue("")]
        public string HoverHelpControlTag
        {
            get
            {
                return this._hoverHelpControlTag;
            }
            set
            {
                this._hoverHelpControlTag = value;
            }
        }

        /// <summary>
        /// CreateView finds "ExtGridView" only because RegisterAvailableViewsCore adds its
        /// registrator.
        /// </summary>
        protected override BaseView CreateDefaultView()
        {
            return CreateView("ExtGridView");
        }

        /// <summary>
        /// Keeps every base view registration and adds ExtGridView to them.
        /// </summary>
        protected override void RegisterAvailableViewsCore(InfoCollection collection)
        {
            base.RegisterAvailableViewsCore(collection);
            collection.Add(new ExtGridViewInfoRegistrator());
        }

        /// <summary>
        /// The focused row object is read before DataSource is replaced, because afterwards the
        /// handle refers to the new list. For example, if that object now sits at index 2 of
        /// updateList, focus moves to the row handle for index 2. If IndexOf finds no match, focus
        /// is left where the grid puts it.
        /// </summary>
        public void RefreshDataSource<T>(BindingList<T> updateList)
        {
            GridView gridView = MainView;
            if (gridView != null)
            {
                // BEFORE data source updated we need to get new position of the current Row
                var row = gridView.GetRow(gridView.FocusedRowHandle);
                DataSource = updateList;
                if (row != null)
                {
                    int newPosition = updateList.IndexOf((T)row);
                    if (newPosition != -1) // not found do not change focus
                    {
                        gridView.FocusedRowHandle = gridView.GetRowHandle(newPosition);
                        gridView.MakeRowVisible(gridView.FocusedRowHandle, invalidate: false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns default(T) when there is no GridView or the focused handle is negative, as it is
        /// for DevExpress group rows.
        /// </summary>
        public T GetSelectedItem<T>()
        {
            var gridView = MainView;
            if (gridView != null && gridView.FocusedRowHandle >= 0)
            {
                return (T)gridView.GetRow(gridView.FocusedRowHandle);
            }
            return default(T);
        }

        /// <summary>
        /// This is an iterator, so the view and the selection are read only when enumeration
        /// starts, not when the method is called.
        /// </summary>
        public IEnumerable<T> GetSelectedItems<T>()
        {
            var mainView = MainView;
            if (mainView != null)
            {
                var selectedRows = mainView.GetSelectedRows();
                foreach (var rowHandle in selectedRows) //eg 2,3,4
                {
                    yield return (T)mainView.GetRow(rowHandle);
                }
            }
        }

        /// <summary>
        /// Searches the DataSource list rather than the view and converts the list index with
        /// GetRowHandle, so sorting or filtering still leads to the right row. Nothing changes if
        /// DataSource is not an IList or does not contain the item.
        /// </summary>
        public void SetSelectedItem<T>(T item)
        {
            GridView gridView = MainView;
            if (gridView != null)
            {
                var bindableSource = DataSource as System.Collections.IList;
                if (bindableSource != null)
                {
                    int newPosition = bindableSource.IndexOf(item);
                    if (newPosition != -1) // not found do not change focus
                    {
                        gridView.FocusedRowHandle = gridView.GetRowHandle(newPosition);
                        gridView.MakeRowVisible(gridView.FocusedRowHandle, invalidate: false);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the expression at once but applies it only while the grid is visible; otherwise
        /// OnVisibleChanged applies it later. Empty text yields null, which clears the filter.
        /// </summary>
        public void ApplyFilterText(string text)
        {
            _filterString = ConstructFilterString(text);
            _filterApplied = false;

            if (Visible)
            {
                ApplyFilterString();
            }
        }

        /// <summary>
        /// The FilterControl is bound to this grid through SourceControl, and the expression is
        /// applied through it.
        /// </summary>
        private void ApplyFilterString()
        {
            if (_filterControl == null)
            {
                _filterControl = new FilterControl { SourceControl = this };
            }

            // A null expression, from empty text or a MainView that is not an ExtGridView, is
            // passed as an empty string.
            _filterControl.FilterString = string.IsNullOrEmpty(_filterString) ? string.Empty : _filterString;
            _filterControl.ApplyFilter();

            _filterApplied = true;
        }

        /// <summary>
        /// Applies a filter that was held back while the grid was hidden, once the grid becomes
        /// visible.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible && !_filterApplied)
            {
                ApplyFilterString();
            }

        }

        /// <summary>
        /// Returns null when MainView is not an ExtGridView or the text is empty. Otherwise it
        /// joins one LIKE term per qualifying column with Or. For example, the text it's with
        /// visible Name and City columns gives [Name] LIKE '%it''s%' Or [City] LIKE '%it''s%'.
        /// </summary>
        private string ConstructFilterString(string searchString)
        {
            if (!(MainView is ExtGridView))
            {
                return null;
            }

            if (string.IsNullOrEmpty(searchString))
            {
                return null;
            }

            // Doubling single quotes keeps the search text inside the quoted literal of the
            // criteria string.
            searchString = searchString.Replace("'", "''");
            GridColumnCollection columns = MainView.Columns;
            System.Text.StringBuilder filter = new System.Text.StringBuilder();

            foreach (GridColumn column in columns)
            {
                // Hidden columns and columns typed as object get no term. If no column qualifies,
                // the result is an empty string.
                if (column.Visible && column.ColumnType != typeof(object))
                {
                    if (filter.Length > 0)
                    {
                        filter.Append(" Or ");
                    }
                    filter.Append("[");
                    filter.Append(column.FieldName);
                    filter.Append("] LIKE ");
                    filter.Append("'%");
                    filter.Append(searchString);
                    filter.Append("%'");
                }
            }

            return filter.ToString();
        }

        /// <summary>
        /// Returns null, not an empty sequence, when there is no view or it is not an ExtGridView,
        /// so callers must check.
        /// </summary>
        public IEnumerable<T> GetFilteredDataSource<T>() where T : class
        {
            if (MainView == null)
            {
                return null;
            }

            ExtGridView extGridView = MainView as ExtGridView;
            if (extGridView == null)
            {
                return null;
            }

            return extGridView.GetFilteredDataSource<T>();
        }

        [DefaultValue(null)]
        public string QAControlTag { get; set; }

        [DefaultValue(true)]
        public bool QAUseNameAsTag { get { return _qaUseNameAsTag; } set { _qaUseNameAsTag = value; } }

        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        [DefaultValue(0)]
        public int BlinkyType { get; set; }

        [DefaultValue(null)]
        public string BlinkyMessage { get; set; }

        public QAControlName QAControlType { get { return QAControlName.ExtGridControl; } }

        #region IBindableAndFormattable

        /// <summary>
        /// The object source this control is bound to, if applicalbe.
        /// This should only be used for display purposes
        /// and not written to, reacted to or cast
        /// </summary>
        [Browsable(true)]
        [Category("Huxley")]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }

        /// <summary>
        /// When InvalidateBinding returns true, a null object leaves the control without a new
        /// binding. Otherwise DataSource is bound to propertyToBind on that object.
        /// </summary>
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            if (!this.DataBindings.InvalidateBinding(PropertyName,
            objectToBindTo,
            propertyToBind))
            {
                // if binding already setup we can do nothing
                return;
            }

            if (objectToBindTo == null)
            {
                return;
            }

            this.DataBindings.Add(
                propertyName: PropertyName,
                dataSource: objectToBindTo,
                dataMember: propertyToBind);
        }

        /// <summary>
        /// Provides the name of the bound property.
        /// </summary>
        private const string PropertyName = "DataSource";

        /// <summary>
        /// Reading returns the focused row object, and writing focuses the row holding the value.
        /// MainView_FocusedRowChanged pushes focus changes back through a binding named
        /// SelectedItem.
        /// </summary>
        [DefaultValue(null)]
        [Bindable(true)]
        public object SelectedItem
        {
            get
            {
                return this.GetSelectedItem<object>();
            }
            set
            {
                this.SetSelectedItem(value);
            }
        }



        #endregion

        /// <summary>
        /// Hides the base property to expose it as a GridView; the getter returns null if the base
        /// view is some other type. Outside design mode, assigning a non-null view subscribes to
        /// its FocusedRowChanged. An ExtGridView also receives the cache-state forwarder.
        /// </summary>
        public new GridView MainView
        {
            get
            {
                return base.MainView as GridView;
            }
            set
            {
                base.MainView = value;
                if (MainView != null && !DesignMode)
                {
                    MainView.FocusedRowChanged += MainView_FocusedRowChanged;
                    var extGridView = MainView as ExtGridView;
                    if (extGridView != null)
                    {
                        extGridView.SetCustomCacheStateCallback(InvokeCustomCacheStateCallback);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new collection on each read, taking the grid's own repository items first and
        /// then those of ExternalRepository.
        /// </summary>
        public new ComponentCollection Components
        {
            get
            {
                return new ComponentCollection(GetRepositoryItems().ToArray());
            }
        }
        
        private IEnumerable<Component> GetRepositoryItems()
        {
            // Either source may be null, and a missing one adds nothing to the sequence.
            return (RepositoryItems?.OfType<Component>() ?? Enumerable.Empty<Component>())
                        .Concat(ExternalRepository?.Items?.OfType<Component>() ?? Enumerable.Empty<Component>());
        }

        /// <summary>
        /// Writes the newly focused row back through the SelectedItem binding, if one exists.
        /// </summary>
        private void MainView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            var binding = DataBindings["SelectedItem"];
            if (binding != null)
            {
                binding.WriteValue();
            }
        }

        /// <summary>
        /// Visits every view in ViewCollection, not only MainView, and lets each ExtGridView
        /// restore its own cached state.
        /// </summary>
        public void LoadCachedState()
        {
            foreach (BaseView view in ViewCollection)
            {
                var extGridView = view as ExtGridView;
                if (extGridView != null)
                {
                    extGridView.LoadCachedState();
                }
            }
        }

        /// <summary>
        /// This fixed method is the one handed to the views, so the callback can be replaced or
        /// cleared later without rewiring them.
        /// </summary>
        private void InvokeCustomCacheStateCallback(object sender, EventArgs args)
        {
            if (_customCacheStateCallback == null)
            {
                return;
            }

            _customCacheStateCallback(sender, args);
        }

        /// <summary>
        /// Replaces any earlier callback. Passing null turns forwarding off.
        /// </summary>
        public void SetCustomCacheStateCallback(Action<object, EventArgs> callback)
        {
            _customCacheStateCallback = callback;
        }

        /// <summary>
        /// Called first in Dispose regardless of the disposing flag. It drops the callback and
        /// every EnterKeyWorksLikeDownArrowRefresh subscriber.
        /// </summary>
        protected virtual void Cleanup()
        {
            // Unregister event handlers
            _customCacheStateCallback = null;
            EnterKeyWorksLikeDownArrowRefresh = null;
        }

        /// <summary>
        /// The Invoke* methods simulate clicks for automated testing. The R variants set
        /// rightClick, and the XY variants click at a given point.
        /// </summary>
        public void InvokeClickCellAt(int rowHandle, object columnInfo)
        {
            GridUtilities.ProcessClickInfo(this, rowHandle, columnInfo,
                rightClick: false, doubleClick: false);
        }

        public void InvokeClickCellXYAt(int rowHandle, object columnInfo, int x, int y)
        {
            GridUtilities.ProcessClickInfo(this, rowHandle, columnInfo,
                rightClick: false, doubleClick: false, clickPoint: new System.Drawing.Point(x, y));
        }

        public void InvokeClickCellRAt(int rowHandle, object columnInfo)
        {
            GridUtilities.ProcessClickInfo(this, rowHandle, columnInfo,
                rightClick: true, doubleClick: false);
        }

        public void InvokeClickCellRXYAt(int rowHandle, object columnInfo, int x, int y)
        {
            GridUtilities.ProcessClickInfo(this, rowHandle, columnInfo,
                rightClick: true, doubleClick: false, clickPoint: new System.Drawing.Point(x, y));
        }

        public void InvokeDblClickCellAt(int rowHandle, object columnInfo)
        {
            GridUtilities.ProcessClickInfo(this, rowHandle, columnInfo,
                rightClick: false, doubleClick: true);
        }

        /// <summary>
        /// Unlike ProcessCmdKey, this assumes the focused view is a GridView, and the cast throws
        /// for any other view type.
        /// </summary>
        public object GetFocusedRow()
        {
            if (FocusedView == null)
            {
                return null;
            }

            var focusedView = (GridView)FocusedView;
            return focusedView.GetFocusedRow();
        }

        /// <summary>
        /// Makes the same GridView assumption as GetFocusedRow and returns null when no view has
        /// focus.
        /// </summary>
        public GridColumn GetFocusedColumn()
        {
            if (FocusedView == null)
            {
                return null;
            }

            var focusedView = (GridView)FocusedView;
            return focusedView.FocusedColumn;
        }

        #region Designer

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Cleanup runs before the designer components and the base grid are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Cleanup();

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates gridView2 and makes it MainView through the overriding setter, which subscribes
        /// to its FocusedRowChanged outside design mode. It then adds the view to ViewCollection,
        /// all between BeginInit and EndInit.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this;
            this.gridView2.Name = "gridView2";
            MainView = this.gridView2;
            this.ViewCollection.AddRange(new BaseView[] {
            this.gridView2});
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;

        #endregion
    }
}
