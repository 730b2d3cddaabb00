// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.Customization;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// The grid view: column headers, rows of cells (group rows when grouped), an optional
    /// group panel, auto-filter row, footer, filter panel and find panel. It is laid out and
    /// hit-tested by its GridViewInfo, drawn by its painter (raising the CustomDraw events and
    /// RowStyle, drawing the default way unless a handler set Handled) and driven by its handler.
    /// </summary>
    public partial class GridView : ColumnView
    {
        private int _topRowIndex;
        private int _rowHeight = -1;
        private int _columnPanelRowHeight = -1;
        private CustomizationForm _customizationForm;

        public GridView()
        {
            OptionsView.Changed += (s, e) => LayoutChanged();
            OptionsMenu.Changed += (s, e) => LayoutChanged();
            OptionsCustomization.Changed += (s, e) => LayoutChanged();
            Appearance.Changed += (s, e) => InvalidateView();
            FormatConditions.Changed += (s, e) => InvalidateView();
            GroupSummary.Changed += (s, e) => LayoutChanged();
        }

        public GridView(GridControl grid)
            : this()
        {
            GridControl = grid;
        }

        public event PopupMenuShowingEventHandler PopupMenuShowing;

        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;

        public event CustomDrawEventHandler CustomDrawEmptyForeground;

        public event CustomDrawObjectEventHandler CustomDrawFilterPanel;

        public event FooterCellCustomDrawEventHandler CustomDrawFooterCell;

        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;

        public event RowObjectCustomDrawEventHandler CustomDrawRowFooter;

        public event FooterCellCustomDrawEventHandler CustomDrawRowFooterCell;

        public event RowCellCustomDrawEventHandler CustomDrawCell;

        public event RowStyleEventHandler RowStyle;

        public event CustomFilterDialogEventHandler CustomFilterDialog;

        public event FilterControlEventHandler FilterEditorCreated;

        /// <summary>Raised when the view scrolled to show another first row.</summary>
        public event EventHandler TopRowChanged;

        public event EventHandler StartGrouping;

        public event EventHandler EndGrouping;

        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();

        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();

        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();

        public GridOptionsHint OptionsHint { get; } = new GridOptionsHint();

        public GridViewAppearances Appearance { get; } = new GridViewAppearances();

        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();

        /// <summary>The height of a data row; -1 fits it to the font.</summary>
        public int RowHeight
        {
            get => _rowHeight;
            set
            {
                _rowHeight = value;
                LayoutChanged();
            }
        }

        /// <summary>The height of the column headers; -1 fits it to the font.</summary>
        public int ColumnPanelRowHeight
        {
            get => _columnPanelRowHeight;
            set
            {
                _columnPanelRowHeight = value;
                LayoutChanged();
            }
        }

        /// <summary>The layout of the view as last drawn (laid out again first when out of date).</summary>
        public GridViewInfo ViewInfo => (GridViewInfo)GetViewInfo();

        public GridScrollInfo ScrollInfo => ViewInfo.ScrollInfo;

        public GridState State => IsEditing ? GridState.Editing : GridState.Normal;

        /// <summary>The position of the first row on screen.</summary>
        public int TopRowIndex
        {
            get => _topRowIndex;
            set
            {
                value = Math.Max(0, Math.Min(value, Math.Max(0, RowCount - 1)));
                if (value == _topRowIndex)
                {
                    return;
                }

                CloseEditorCore();
                _topRowIndex = value;
                LayoutChanged();
                TopRowChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The focused row is the last row shown.</summary>
        public bool IsLastRow => RowCount > 0 && GetVisibleIndex(FocusedRowHandle) == RowCount - 1;

        public bool IsFirstRow => RowCount > 0 && GetVisibleIndex(FocusedRowHandle) == 0;

        /// <summary>The focused row is the last row shown (the view has no rows below it).</summary>
        public bool IsLastVisibleRow => IsLastRow;

        protected override string ViewName => "GridView";

        public BaseViewInfo GetViewInfo()
        {
            var info = (GridViewInfo)ViewInfoCore;
            if (info.IsDirty && GridControl != null)
            {
                using (var graphics = GridControl.CreateGraphics())
                {
                    info.Calc(graphics, GridControl.ClientRectangle);
                }
            }

            return info;
        }

        public GridHitInfo CalcHitInfo(Point point)
        {
            return ViewInfo.CalcHitInfo(point);
        }

        /// <summary>Whether a row is on screen fully, partly, or not at all.</summary>
        public RowVisibleState IsRowVisible(int rowHandle)
        {
            return ViewInfo.IsRowVisible(rowHandle);
        }

        public void MakeRowVisible(int rowHandle)
        {
            MakeRowVisible(rowHandle, true);
        }

        /// <summary>Scrolls so that the row is wholly on screen (expanding the groups it is in).</summary>
        public void MakeRowVisible(int rowHandle, bool invalidate)
        {
            // The invalidate argument is ignored in this stub. In DevExpress, passing false
            // scrolls without redrawing the view.
            var index = GetVisibleIndex(rowHandle);
            if (index < 0)
            {
                return;
            }

            if (index < _topRowIndex)
            {
                TopRowIndex = index;
                return;
            }

            while (IsRowVisible(rowHandle) != RowVisibleState.Visible && _topRowIndex < index)
            {
                TopRowIndex = _topRowIndex + 1;
            }
        }

        /// <summary>
        /// Empty in this stub, so nothing scrolls. In DevExpress this scrolls the view sideways
        /// until the column's header is on screen.
        /// </summary>
        public void MakeColumnVisible(GridColumn column)
        {
        }

        public bool GetRowExpanded(int rowHandle) => GetGroupExpanded(rowHandle);

        public void ExpandGroupRow(int rowHandle) => SetGroupExpanded(rowHandle, true, false);

        public void CollapseGroupRow(int rowHandle) => SetGroupExpanded(rowHandle, false, false);

        public void ExpandAllGroups() => SetAllGroupsExpanded(true);

        public void CollapseAllGroups() => SetAllGroupsExpanded(false);

        public int GetChildRowCount(int rowHandle) => GetGroupChildCount(rowHandle);

        public void ClearGrouping()
        {
            SortInfo.ClearAndAddRange(SortInfo.Skip(SortInfo.GroupCount).ToArray(), 0);
        }

        /// <summary>Moves the focus out of the grid to the next (or previous) control of its form.</summary>
        public void LeaveFocusOnTab(bool moveForward)
        {
            if (!CloseEditorCore() || GridControl?.Parent == null)
            {
                return;
            }

            var container = GridControl.Parent;
            while (container.Parent != null && !(container is ContainerControl))
            {
                container = container.Parent;
            }

            container.SelectNextControl(GridControl, moveForward, true, true, true);
        }

        /// <summary>Puts the focus into the open editor of the cell.</summary>
        public void ActivateEditor(GridCellInfo cell)
        {
            if (ActiveEditor == null)
            {
                ShowEditor();
            }

            ActiveEditor?.Focus();
        }

        public void InvalidateColumnHeader(GridColumn column)
        {
            // Redraws the whole view in this stub, where DevExpress redraws only the given
            // column's header.
            InvalidateView();
        }

        public void ShowFindPanel()
        {
            FindPanelHidden = false;
            ShowFindPanelCore();
            FindPanelCore?.FocusFindEdit();
        }

        public void HideFindPanel()
        {
            if (OptionsFind.AlwaysVisible)
            {
                return;
            }

            FindPanelHidden = true;
            ApplyFindFilter(null);
            LayoutChanged();
        }

        /// <summary>Opens the column chooser, made by CreateCustomizationForm.</summary>
        public void ShowCustomization()
        {
            if (_customizationForm == null || _customizationForm.IsDisposed)
            {
                _customizationForm = CreateCustomizationForm();
            }

            _customizationForm.Show(GridControl?.FindForm());
        }

        /// <summary>Opens the filter editor (made by CreateFilterBuilderDialog) on the view's columns.</summary>
        public void ShowFilterEditor(GridColumn defaultColumn)
        {
            var columns = new FilterColumnCollection();
            foreach (var column in VisibleColumns.Where(c => c.OptionsFilter.AllowFilter))
            {
                columns.Add(new FilterEditor.GridFilterColumn(column));
            }

            var defaultFilterColumn = columns.FirstOrDefault(c => ((FilterEditor.GridFilterColumn)c).Column == defaultColumn);
            using (var dialog = CreateFilterBuilderDialog(columns, defaultFilterColumn))
            {
                if (dialog is FilterEditor.FilterBuilder builder)
                {
                    RaiseFilterEditorCreated(builder.FilterControl, builder);
                }

                dialog.ShowDialog(GridControl?.FindForm());
            }
        }

        protected virtual CustomizationForm CreateCustomizationForm()
        {
            return new CustomizationForm(this);
        }

        protected virtual Form CreateFilterBuilderDialog(FilterColumnCollection filterColumns, FilterColumn defaultFilterColumn)
        {
            return new FilterEditor.FilterBuilder(filterColumns, GridControl?.MenuManager, LookAndFeel, this, defaultFilterColumn);
        }

        /// <summary>Called before the view synchronizes its rows with the data source.</summary>
        protected virtual void BeginSynchronization()
        {
        }

        /// <summary>Called after the view synchronized its rows with the data source.</summary>
        protected virtual void EndSynchronization()
        {
        }

        internal override void BeginSynchronizationCore() => BeginSynchronization();

        internal override void EndSynchronizationCore() => EndSynchronization();

        internal override void OnStartGrouping() => StartGrouping?.Invoke(this, EventArgs.Empty);

        internal override void OnEndGrouping() => EndGrouping?.Invoke(this, EventArgs.Empty);

        internal override void Draw(Graphics graphics)
        {
            var info = (GridViewInfo)ViewInfoCore;
            if (info.IsDirty)
            {
                info.Calc(graphics, GridControl.ClientRectangle);
            }

            new GridPainter(this, info).Draw(graphics);
        }

        internal override Rectangle GetCellEditorBounds(int rowHandle, GridColumn column)
        {
            var cell = ViewInfo.GetGridCellInfo(rowHandle, column);
            if (cell == null)
            {
                MakeRowVisible(rowHandle);
                cell = ViewInfo.GetGridCellInfo(rowHandle, column);
            }

            return cell?.Bounds ?? Rectangle.Empty;
        }

        internal override bool ProcessEditorKey(KeyEventArgs e) => ((Handler.GridHandler)Handler).ProcessEditorKey(e);

        internal override void OnFocusedCellChanged()
        {
            if (GridControl != null && IsRowVisible(FocusedRowHandle) != RowVisibleState.Visible)
            {
                MakeRowVisible(FocusedRowHandle);
            }

            base.OnFocusedCellChanged();
        }

        internal override void BestFitColumn(GridColumn column)
        {
            if (GridControl == null)
            {
                return;
            }

            using (var graphics = GridControl.CreateGraphics())
            {
                var font = Appearance.Row.GetFont(GridControl.Font);
                var width = TextRenderer.MeasureText(graphics, column.HeaderText, Appearance.HeaderPanel.GetFont(GridControl.Font)).Width + 24;
                foreach (var handle in VisibleRowHandles.Where(IsDataRow))
                {
                    width = Math.Max(width, TextRenderer.MeasureText(graphics, GetRowCellDisplayText(handle, column), font).Width + 10);
                }

                column.SetWidthCore(width);
            }

            LayoutChanged();
        }

        internal RowStyleEventArgs RaiseRowStyle(int rowHandle, GridRowCellState state, DevExpress.Utils.AppearanceObject appearance)
        {
            var e = new RowStyleEventArgs(rowHandle, state, appearance);
            RowStyle?.Invoke(this, e);
            return e;
        }

        internal void RaiseCustomDrawCell(RowCellCustomDrawEventArgs e) => CustomDrawCell?.Invoke(this, e);

        internal void RaiseCustomDrawColumnHeader(ColumnHeaderCustomDrawEventArgs e) => CustomDrawColumnHeader?.Invoke(this, e);

        internal void RaiseCustomDrawEmptyForeground(CustomDrawEventArgs e) => CustomDrawEmptyForeground?.Invoke(this, e);

        internal void RaiseCustomDrawFilterPanel(CustomDrawObjectEventArgs e) => CustomDrawFilterPanel?.Invoke(this, e);

        internal void RaiseCustomDrawFooterCell(FooterCellCustomDrawEventArgs e) => CustomDrawFooterCell?.Invoke(this, e);

        internal void RaiseCustomDrawGroupRow(RowObjectCustomDrawEventArgs e) => CustomDrawGroupRow?.Invoke(this, e);

        internal void RaiseCustomDrawRowFooter(RowObjectCustomDrawEventArgs e) => CustomDrawRowFooter?.Invoke(this, e);

        internal void RaiseCustomDrawRowFooterCell(FooterCellCustomDrawEventArgs e) => CustomDrawRowFooterCell?.Invoke(this, e);

        internal void RaisePopupMenuShowing(PopupMenuShowingEventArgs e) => PopupMenuShowing?.Invoke(this, e);

        internal void RaiseFilterEditorCreated(IFilterControl filterControl, object filterBuilder)
        {
            FilterEditorCreated?.Invoke(this, new FilterControlEventArgs(filterControl, filterBuilder));
        }

        /// <summary>Raises CustomFilterDialog; true when a handler dealt with it.</summary>
        internal bool RaiseCustomFilterDialog(GridColumn column)
        {
            var e = new CustomFilterDialogEventArgs(column, column.FilterInfo);
            CustomFilterDialog?.Invoke(this, e);
            if (e.Handled && e.FilterInfo != null)
            {
                column.FilterInfo = e.FilterInfo;
            }

            return e.Handled;
        }

        internal override void LayoutChanged()
        {
            if (_topRowIndex > 0 && _topRowIndex >= RowCount)
            {
                _topRowIndex = Math.Max(0, RowCount - 1);
            }

            base.LayoutChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _customizationForm?.Dispose();
                FindPanelCore?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
