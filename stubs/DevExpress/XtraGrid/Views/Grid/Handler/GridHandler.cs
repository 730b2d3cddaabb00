// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid.Handler
{
    /// <summary>
    /// What the mouse and keys do in a grid view: a click focuses and selects the row and cell
    /// under it and opens the cell's editor (a check box toggles), a header click sorts, a drag
    /// moves or groups a column, the group button expands; the arrow keys, Tab, Page and Home
    /// move the focus; a right click raises PopupMenuShowing with the menu for what is under the
    /// mouse (made by CreateGridViewColumnMenu and CreateMenuEx for a header) and shows it. The
    /// view's own mouse and key events are raised first; a handler that sets Handled stops the rest.
    /// </summary>
    public class GridHandler : BaseViewHandler
    {
        private int _selectionAnchor = ColumnView.InvalidRowHandle;
        private bool _editorShownOnDown;
        private ToolTipController _errorHints;
        private bool _errorHintShown;

        public GridHandler(GridView gridView)
            : base(gridView)
        {
        }

        public new GridView View => (GridView)base.View;

        /// <summary>What was under the mouse when its button last went down.</summary>
        public GridHitInfo DownPointHitInfo { get; private set; } = new GridHitInfo(Point.Empty);

        /// <summary>Makes the menu of a column header.</summary>
        protected virtual GridViewColumnMenu CreateGridViewColumnMenu(GridView gridView)
        {
            return new GridViewColumnMenu(gridView);
        }

        /// <summary>Called with each menu before PopupMenuShowing; may change or replace it.</summary>
        protected virtual GridViewMenu CreateMenuEx(GridViewMenu menu)
        {
            return menu;
        }

        internal override void OnMouseDown(MouseEventArgs e)
        {
            var args = new DXMouseEventArgs(e);
            View.RaiseMouseDown(args);
            if (args.Handled)
            {
                return;
            }

            var hit = View.CalcHitInfo(e.Location);
            DownPointHitInfo = hit;
            _editorShownOnDown = false;
            if (!View.GridControl.ContainsFocus)
            {
                View.GridControl.Focus();
            }

            if ((View.IsEditing && !View.CloseEditorCore()) || !hit.InRow)
            {
                return;
            }

            if (hit.HitTest == GridHitTest.RowGroupButton || (e.Clicks == 2 && View.IsGroupRow(hit.RowHandle) && e.Button == MouseButtons.Left))
            {
                View.FocusedRowHandle = hit.RowHandle;
                ToggleGroup(hit.RowHandle);
                return;
            }

            FocusAndSelect(hit.RowHandle, hit.Column, e.Button == MouseButtons.Left ? Control.ModifierKeys : Keys.None, e.Button == MouseButtons.Right);
            if (e.Button == MouseButtons.Left && hit.InRowCell && View.FocusedRowHandle == hit.RowHandle && View.FocusedColumn == hit.Column
                && (Control.ModifierKeys & (Keys.Control | Keys.Shift)) == 0)
            {
                View.ShowEditor();
                _editorShownOnDown = View.IsEditing;
            }
        }

        internal override void OnMouseUp(MouseEventArgs e)
        {
            var args = new DXMouseEventArgs(e);
            View.RaiseMouseUp(args);
            if (args.Handled)
            {
                return;
            }

            var down = DownPointHitInfo;
            var hit = View.CalcHitInfo(e.Location);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (_editorShownOnDown && View.ActiveEditor != null && hit.InRowCell && hit.RowHandle == down.RowHandle && hit.Column == down.Column)
            {
                View.ActiveEditor.PerformClickCore(EventArgs.Empty);
            }

            _editorShownOnDown = false;
            View.RaiseClick(new DXMouseEventArgs(e));
            if (down.Column != null && (down.HitTest == GridHitTest.Column || down.HitTest == GridHitTest.GroupPanelColumn))
            {
                HeaderMouseUp(down, hit);
            }
            else if (down.HitTest == GridHitTest.FilterPanelCloseButton && hit.HitTest == GridHitTest.FilterPanelCloseButton)
            {
                View.ActiveFilterCriteria = null;
            }
            else if (down.HitTest == GridHitTest.FilterPanelCustomizeButton && hit.HitTest == GridHitTest.FilterPanelCustomizeButton)
            {
                View.ShowFilterEditor(null);
            }
        }

        internal override void OnMouseMove(MouseEventArgs e)
        {
            View.RaiseMouseMove(new DXMouseEventArgs(e));
            ShowErrorHint(e.Location);
        }

        /// <summary>
        /// Over the error icon of a focused row's cell the column's error text shows as a hint,
        /// through the grid's tool tip controller; it goes when the mouse leaves the icon.
        /// </summary>
        private void ShowErrorHint(Point point)
        {
            var hit = View.CalcHitInfo(point);
            var cell = hit.InRowCell && hit.RowHandle == View.FocusedRowHandle ? View.ViewInfo.GetGridCellInfo(hit.RowHandle, hit.Column) : null;
            var error = View.GetColumnError(hit.Column);
            var hints = View.GridControl.ToolTipController ?? _errorHints ?? (_errorHints = new ToolTipController());
            if (cell != null && error.Length > 0 && GridPainter.ErrorIconBounds(cell.Bounds).Contains(point))
            {
                hints.ShowHint(new ToolTipControllerShowEventArgs { ToolTip = error }, View.GridControl.PointToScreen(point));
                _errorHintShown = true;
            }
            else if (_errorHintShown)
            {
                hints.HideHint();
                _errorHintShown = false;
            }
        }

        internal override void OnMouseWheel(MouseEventArgs e)
        {
            // Unlike DevExpress, where the view raises its MouseWheel event first and a handler
            // can set Handled to stop the scroll, this stub raises no event and always scrolls. It
            // also moves exactly three rows per wheel event, whatever the size of Delta; only its
            // sign counts.
            View.TopRowIndex -= Math.Sign(e.Delta) * 3;
        }

        internal override void OnDoubleClick(MouseEventArgs e)
        {
            View.RaiseDoubleClick(new DXMouseEventArgs(e));
        }

        internal override void OnKeyDown(KeyEventArgs e)
        {
            View.RaiseKeyDown(e);
            if (e.Handled)
            {
                return;
            }

            if (ProcessNavigationKey(e.KeyData))
            {
                e.Handled = true;
            }
        }

        internal override void OnKeyUp(KeyEventArgs e)
        {
            View.RaiseKeyUp(e);
        }

        internal override void OnKeyPress(KeyPressEventArgs e)
        {
            View.RaiseKeyPress(e);
            if (e.Handled || View.IsEditing || char.IsControl(e.KeyChar))
            {
                return;
            }

            if (e.KeyChar == ' ' && IsCheckCell())
            {
                return;
            }

            View.ShowEditor();
            if (View.ActiveEditor is TextEdit text)
            {
                text.Text = e.KeyChar.ToString();
                text.SelectionStart = text.Text.Length;
                e.Handled = true;
            }
        }

        internal override bool ProcessCmdKey(Keys keyData)
        {
            if ((keyData == Keys.Tab || keyData == (Keys.Shift | Keys.Tab)) && !View.IsEditing)
            {
                return MoveByTab(keyData == Keys.Tab);
            }

            return false;
        }

        /// <summary>The keys of the open editor: the view's KeyDown first, then Escape, Enter, Up, Down and Tab.</summary>
        internal bool ProcessEditorKey(KeyEventArgs e)
        {
            View.RaiseKeyDown(e);
            if (e.Handled)
            {
                return true;
            }

            var editor = View.ActiveEditor;
            switch (e.KeyData)
            {
                case Keys.Escape:
                    View.HideEditor();
                    return true;
                case Keys.Enter:
                    if (editor is MemoEdit)
                    {
                        return false;
                    }

                    View.CloseEditorCore();
                    return true;
                case Keys.Up:
                case Keys.Down:
                    if (editor is MemoEdit)
                    {
                        return false;
                    }

                    return View.CloseEditorCore() && ProcessNavigationKey(e.KeyData);
                case Keys.Tab:
                case Keys.Shift | Keys.Tab:
                    return View.CloseEditorCore() && MoveByTab(e.KeyData == Keys.Tab);
                default:
                    return false;
            }
        }

        /// <summary>Raises PopupMenuShowing for what is under the point, or for the focused row and cell from the keyboard, and shows the menu; true when a menu showed.</summary>
        internal override bool ShowContextMenu(Point? point)
        {
            var hit = point.HasValue ? View.CalcHitInfo(point.Value) : new GridHitInfo(Point.Empty) { HitTest = GridHitTest.Row, RowHandle = View.FocusedRowHandle, Column = View.FocusedColumn };
            return ShowContextMenu(hit, point ?? Point.Empty);
        }

        private bool ShowContextMenu(GridHitInfo hit, Point point)
        {
            GridMenuType type;
            GridViewMenu menu;
            if (hit.InColumnPanel)
            {
                type = GridMenuType.Column;
                menu = null;
                if (View.OptionsMenu.EnableColumnMenu)
                {
                    var columnMenu = CreateGridViewColumnMenu(View);
                    columnMenu.Init(hit.Column);
                    menu = columnMenu;
                }
            }
            else if (hit.InGroupPanel)
            {
                type = GridMenuType.Group;
                menu = new GridViewMenu(View);
                menu.InitGroupPanelMenu();
            }
            else if (hit.InRow)
            {
                type = GridMenuType.Row;
                menu = new GridViewMenu(View);
            }
            else if (hit.InFooter)
            {
                type = GridMenuType.Summary;
                menu = new GridViewMenu(View);
            }
            else
            {
                type = GridMenuType.User;
                menu = null;
            }

            if (menu != null)
            {
                menu = CreateMenuEx(menu);
            }

            var e = new PopupMenuShowingEventArgs(type, menu, point, hit);
            View.RaisePopupMenuShowing(e);
            if (!e.Allow || e.Menu == null || !e.Menu.Items.Any(i => i.Visible))
            {
                return false;
            }

            e.Menu.Show(View.GridControl, point);
            return true;
        }

        private void HeaderMouseUp(GridHitInfo down, GridHitInfo up)
        {
            var column = down.Column;
            if (up.HitTest == GridHitTest.Column && up.Column != null && up.Column != column && down.HitTest == GridHitTest.Column)
            {
                if (View.OptionsCustomization.AllowColumnMoving && column.OptionsColumn.AllowMove)
                {
                    View.SetColumnVisibleIndex(column, up.Column.VisibleIndex);
                }

                return;
            }

            if (up.InGroupPanel && down.HitTest == GridHitTest.Column)
            {
                if (View.OptionsCustomization.AllowGroup && column.OptionsColumn.AllowGroup != DefaultBoolean.False)
                {
                    column.GroupIndex = View.GroupCount;
                }

                return;
            }

            if (up.InColumnPanel && down.HitTest == GridHitTest.GroupPanelColumn)
            {
                column.GroupIndex = -1;
                return;
            }

            if ((up.HitTest == GridHitTest.Column || up.HitTest == GridHitTest.GroupPanelColumn) && up.Column == column)
            {
                SortByClick(column);
            }
        }

        private void SortByClick(GridColumn column)
        {
            if (!View.OptionsCustomization.AllowSort || column.OptionsColumn.AllowSort == DefaultBoolean.False)
            {
                return;
            }

            var modifiers = Control.ModifierKeys;
            if ((modifiers & Keys.Control) != 0)
            {
                View.SortInfo.SetSortOrder(column, ColumnSortOrder.None, true);
                return;
            }

            var next = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            View.SortInfo.SetSortOrder(column, next, (modifiers & Keys.Shift) != 0 || column.GroupIndex >= 0);
        }

        private void FocusAndSelect(int rowHandle, GridColumn column, Keys modifiers, bool rightButton)
        {
            var multi = View.OptionsSelection.MultiSelect;
            if (multi && !rightButton && (modifiers & Keys.Shift) != 0 && View.IsValidRowHandle(_selectionAnchor))
            {
                View.ClearSelection();
                var from = View.GetVisibleIndex(_selectionAnchor);
                var to = View.GetVisibleIndex(rowHandle);
                for (var i = Math.Min(from, to); i <= Math.Max(from, to); i++)
                {
                    View.SelectRow(View.GetVisibleRowHandle(i));
                }
            }
            else if (multi && !rightButton && (modifiers & Keys.Control) != 0)
            {
                if (View.IsRowSelected(rowHandle))
                {
                    View.UnselectRow(rowHandle);
                }
                else
                {
                    View.SelectRow(rowHandle);
                }

                _selectionAnchor = rowHandle;
            }
            else if (multi && !(rightButton && View.IsRowSelected(rowHandle)))
            {
                View.ClearSelection();
                View.SelectRow(rowHandle);
                _selectionAnchor = rowHandle;
            }

            View.SetFocusedRowHandle(rowHandle, true, !multi);
            if (column != null && column.OptionsColumn.AllowFocus)
            {
                View.FocusedColumn = column;
            }
        }

        private bool ProcessNavigationKey(Keys keyData)
        {
            var index = View.GetVisibleIndex(View.FocusedRowHandle);
            var page = ((GridViewInfo)View.GetViewInfo()).RowsPerPage;
            var shift = (keyData & Keys.Shift) != 0;
            switch (keyData & ~Keys.Shift)
            {
                case Keys.Up:
                    return MoveToIndex(index - 1, shift);
                case Keys.Down:
                    return MoveToIndex(index < 0 ? 0 : index + 1, shift);
                case Keys.PageUp:
                    return MoveToIndex(Math.Max(0, index - page), shift);
                case Keys.PageDown:
                    return MoveToIndex(Math.Min(View.RowCount - 1, index + page), shift);
                case Keys.Control | Keys.Home:
                    return MoveToIndex(0, shift);
                case Keys.Control | Keys.End:
                    return MoveToIndex(View.RowCount - 1, shift);
                case Keys.Home:
                    View.FocusedColumn = FocusableColumns().FirstOrDefault();
                    return true;
                case Keys.End:
                    View.FocusedColumn = FocusableColumns().LastOrDefault();
                    return true;
                case Keys.Left:
                    if (View.IsGroupRow(View.FocusedRowHandle))
                    {
                        View.CollapseGroupRow(View.FocusedRowHandle);
                        return true;
                    }

                    return MoveColumn(-1);
                case Keys.Right:
                    if (View.IsGroupRow(View.FocusedRowHandle))
                    {
                        View.ExpandGroupRow(View.FocusedRowHandle);
                        return true;
                    }

                    return MoveColumn(1);
                case Keys.Enter:
                case Keys.F2:
                    if (View.IsGroupRow(View.FocusedRowHandle))
                    {
                        ToggleGroup(View.FocusedRowHandle);
                        return true;
                    }

                    View.ShowEditor();
                    return View.IsEditing;
                case Keys.Space:
                    if (IsCheckCell())
                    {
                        View.ShowEditor();
                        View.ActiveEditor?.PerformClickCore(EventArgs.Empty);
                        return View.IsEditing;
                    }

                    return false;
                case Keys.Control | Keys.A:
                    if (!View.OptionsSelection.MultiSelect)
                    {
                        return false;
                    }

                    View.SelectAll();
                    return true;
                case Keys.Control | Keys.F:
                    View.ShowFindPanel();
                    return true;
                default:
                    return false;
            }
        }

        private bool MoveToIndex(int index, bool extendSelection)
        {
            if (View.RowCount == 0 || index < 0 || index >= View.RowCount)
            {
                return false;
            }

            var handle = View.GetVisibleRowHandle(index);
            FocusAndSelect(handle, View.FocusedColumn, extendSelection ? Keys.Shift : Keys.None, false);
            return true;
        }

        private bool MoveColumn(int step)
        {
            var columns = FocusableColumns();
            var index = columns.IndexOf(View.FocusedColumn) + step;
            if (index < 0 || index >= columns.Count)
            {
                return false;
            }

            View.FocusedColumn = columns[index];
            return true;
        }

        /// <summary>Tab to the next cell (wrapping to the next row); at the grid's end, out of the grid when FocusLeaveOnTab.</summary>
        private bool MoveByTab(bool forward)
        {
            var columns = FocusableColumns();
            if (columns.Count == 0 || View.RowCount == 0)
            {
                return false;
            }

            var column = columns.IndexOf(View.FocusedColumn) + (forward ? 1 : -1);
            var row = View.GetVisibleIndex(View.FocusedRowHandle);
            if (column >= columns.Count)
            {
                column = 0;
                row++;
            }
            else if (column < 0)
            {
                column = columns.Count - 1;
                row--;
            }

            if (row < 0 || row >= View.RowCount)
            {
                if (View.OptionsBehavior.FocusLeaveOnTab)
                {
                    View.LeaveFocusOnTab(forward);
                    return true;
                }

                return false;
            }

            View.FocusedRowHandle = View.GetVisibleRowHandle(row);
            View.FocusedColumn = columns[column];
            return true;
        }

        private System.Collections.Generic.List<GridColumn> FocusableColumns()
        {
            return View.VisibleColumns.Where(c => c.OptionsColumn.AllowFocus && !View.GroupedColumns.Contains(c)).ToList();
        }

        private bool IsCheckCell()
        {
            return View.FocusedColumn != null && View.IsDataRow(View.FocusedRowHandle)
                   && View.RaiseCustomRowCellEdit(View.FocusedRowHandle, View.FocusedColumn, View.FocusedColumn.RealColumnEdit, false) is XtraEditors.Repository.RepositoryItemCheckEdit;
        }

        private void ToggleGroup(int rowHandle)
        {
            if (View.GetRowExpanded(rowHandle))
            {
                View.CollapseGroupRow(rowHandle);
            }
            else
            {
                View.ExpandGroupRow(rowHandle);
            }
        }
    }
}
