/*
 * Adds mouse, keyboard, focus and drawing behaviour to a DevExpress grid view, along with
 * find-panel access, validation triggers and teardown. Mouse and key handlers either swallow input
 * or act on it: a double-click on a group row is stopped, a single click toggles a check cell, and
 * Up or Down at an edge row moves focus out of the grid once the open editor validates. Drawing
 * handlers recolour the focused editable cell and, when custom alternate highlighting is switched
 * on, paint rows from skin colours. Several members share state: the check column, the
 * highlighting flag, the lazily created error provider and the list of extra "last" columns.
 * Dispose first frees owned resources and calls the base, then detaches every handler and menu
 * item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public partial class ExtGridView : GridView
    {
        /// <summary>
        /// Anchor control to notify the grid of changes to scrollbar visibility, etc. that are onlyable to be
        /// detected in the parent control / form
        /// </summary>
        public event SynchronisationEventHandler SynchronisationEvent;

        /// <summary>
        /// Runs the group-row double-click guard before the check-cell toggle. Because of the early
        /// return, a double-click that lands on a group row never reaches the toggle.
        /// </summary>
        private void ExtGridView_MouseDown(object sender, MouseEventArgs e)
        {
            // A Clicks value of 2 marks the second press of a double-click. Single presses always
            // skip this block.
            if (HandleDoubleClickAsSingleForGroupRows && e.Clicks == 2)
            {
                // the double click has made focus jump from the GridView(or somewhere) to the grid control
                Point mousePosition = GridControl.PointToClient(Control.MousePosition);
                // The hit test uses the current cursor position translated into grid-control
                // coordinates, not e.Location.
                GridHitInfo hitInfo = CalcHitInfo(mousePosition);
                if (IsGroupRow(hitInfo.RowHandle))
                {
                    // Only DXMouseEventArgs carries a Handled flag. With plain MouseEventArgs the
                    // method still returns, so the toggle is skipped either way.
                    DXMouseEventArgs dxMouseEventArgs = e as DXMouseEventArgs;
                    if (dxMouseEventArgs != null)
                        dxMouseEventArgs.Handled = true;
                    return;
                }
            }

            HandlePartiallyVisibleRowWithCheckableColumn(e, _checkColumn);
        }

        /// <summary>
        /// Flips the boolean value in columnWithCheckable when a single click lands on that column
        /// in a row that is neither selected nor fully visible. Nothing changes when the column is
        /// null, the click is outside a data row or in another column, the row is already selected,
        /// the row is fully visible or hidden, or the press is part of a multi-click.
        /// </summary>
        public void HandlePartiallyVisibleRowWithCheckableColumn(
             MouseEventArgs e,
             GridColumn columnWithCheckable)
        {
            if (columnWithCheckable == null)
                return;

            GridHitInfo hitInfo = CalcHitInfo(e.Location);
            int rowHandle = hitInfo.RowHandle;

            // All the guards must pass for the toggle. Clicks > 1 keeps the two presses of a
            // double-click from flipping the value twice.
            if (!hitInfo.InRow || hitInfo.Column != columnWithCheckable || IsRowSelected(rowHandle)
                || IsRowVisible(rowHandle) != RowVisibleState.Partially || e.Clicks > 1)
                return;

            // The unboxing cast requires the cell to hold a bool. A cell holding false is written
            // back as true, and true as false.
            bool value = (bool) GetRowCellValue(rowHandle, columnWithCheckable);
            SetRowCellValue(rowHandle, columnWithCheckable, !value);
        }

        /// <summary>
        /// allows for blinking of a row or cell using a different style from the default focus row style
        /// </summary>
        public IGridViewCellBlinkyBehavior CellBlinkyBehavior
        {
            // Created on first read and reused on every later read, so all callers share one
            // behaviour bound to this view.
            get { return _cellBlinkyBehavior ?? (_cellBlinkyBehavior = new GridViewCellBlinkyBehavior(this)); }
        }

        private ExtGridViewResizeByRowsBehavior ResizeByRowsBehavior
        {
            get
            {
                // Lazily created like CellBlinkyBehavior. Reading or setting AutoResizeBasedOnRows
                // is enough to create it.
                return _resizeByRowsBehavior ?? (_resizeByRowsBehavior = new ExtGridViewResizeByRowsBehavior(this));
            }
        }

        /// <summary>
        ///     Automatically changes the height of the scrollbar based on the number of rows, such that it
        ///     doesn't look empty when it has few rows.
        /// </summary>
        public bool AutoResizeBasedOnRows
        {
            get { return ResizeByRowsBehavior.IsEnabled; }
            set { ResizeByRowsBehavior.IsEnabled = value; }
        }

        /// <summary>
        /// Called for the focused editable cell after its colours are set to white on black, so a
        /// handler can paint skin details over them.
        /// </summary>
        public Action<GridCellInfo> RenderSkinForCustomDrawCell { get; set; }

        /// <summary>
        /// Has two exclusive paths. The grey focused-column path returns early and calls only
        /// CustomDrawCellCallBack. Otherwise the focused editable cell is recoloured and passed to
        /// RenderSkinForCustomDrawCell.
        /// </summary>
        private void ExtGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridCellInfo cell = e.Cell as GridCellInfo;

            if (UseColourBackgroundForFocusedRowCells && cell != null && e.Column.OptionsColumn.AllowFocus &&
                cell.State.HasFlag(GridRowCellState.Selected) && e.Column == FocusedColumn && FocusedRowHandle != GridControl.AutoFilterRowHandle)
            {
                // An opaque mid-grey (alpha 255, each channel 190) used for the selected cell in
                // the focused column, except in the auto-filter row.
                cell.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 190, 190, 190);
                CustomDrawCellCallBack?.Invoke(cell);
                return;
            }

            // Cells in a view without focus, or in a grid that is not editable, keep their default
            // appearance.
            if (!IsFocusedView || !IsGridEditable())
                return;

            // Any one of these conditions leaves the cell as drawn. The check column, picture and
            // hyperlink cells, and columns that cannot be focused or edited are never recoloured,
            // and neither is any cell other than the one at the focused row and column.
            if (cell == null
                || !cell.IsDataCell
                || cell.Column == null
                || cell.Column == _checkColumn
                || cell.Column.ColumnEdit is RepositoryItemPictureEdit
                || cell.Column.ColumnEdit is RepositoryItemHyperLinkEdit
                || cell.ViewInfo is HyperLinkEditViewInfo
                || !cell.Column.OptionsColumn.AllowFocus
                || !cell.Column.OptionsColumn.AllowEdit
                || cell.Column != FocusedColumn
                || cell.RowHandle != FocusedRowHandle)
                return;

            cell.Appearance.BackColor = Color.White;
            cell.Appearance.ForeColor = Color.Black;
            RenderSkinForCustomDrawCell?.Invoke(cell);
        }

        /// <summary>
        /// Runs on every focus move. For calculator columns, buttons are limited to the open editor
        /// and the repository item's button list is cleared. The cast holds because
        /// RepositoryItemCalcEdit derives from RepositoryItemButtonEdit, and clearing an already
        /// empty list again changes nothing.
        /// </summary>
        private void ExtGridView_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            if (e.FocusedColumn != null && e.FocusedColumn.ColumnEdit is RepositoryItemCalcEdit)
            {
                e.FocusedColumn.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
                ((RepositoryItemButtonEdit) e.FocusedColumn.ColumnEdit).Buttons.Clear();
            }
        }

        /// <summary>
        /// Same call that the Up key makes from the first row when no editor is open.
        /// </summary>
        public virtual void LeaveFocus()
        {
            LeaveFocusOnTab(false);
        }

        /// <summary>
        /// Listeners get Begin before the base synchronisation starts and End after it finishes, so
        /// their work brackets the base work on both sides.
        /// </summary>
        protected override void BeginSynchronization()
        {
            if (SynchronisationEvent != null)
                SynchronisationEvent.Invoke(new SynchronisationEventArgs { SychronisationType = SynchronisationEventType.Begin });
            base.BeginSynchronization();
        }

        protected override void EndSynchronization()
        {
            base.EndSynchronization();
            if (SynchronisationEvent != null)
                SynchronisationEvent.Invoke(new SynchronisationEventArgs { SychronisationType = SynchronisationEventType.End });
        }

        /// <summary>
        /// Turns off both even-row and odd-row appearances but leaves the custom flag alone, so
        /// RowStyle adds no colours.
        /// </summary>
        public void DisableAlternateRowHighlighting()
        {
            OptionsView.EnableAppearanceEvenRow = false;
            OptionsView.EnableAppearanceOddRow = false;
        }

        /// <summary>
        /// Turns off the built-in even/odd appearances and sets the flag that makes
        /// ExtGridView_RowStyle paint rows from skin colours instead.
        /// </summary>
        public void SetCustomAlternateRowHighlighting()
        {
            OptionsView.EnableAppearanceEvenRow = false;
            OptionsView.EnableAppearanceOddRow = false;
            _customAlternateRowHighlighting = true;
        }

        /// <summary>
        /// Does nothing unless SetCustomAlternateRowHighlighting has been called. After that, each
        /// data row gets its two back colours from GetGridRowBackColor.
        /// </summary>
        private void ExtGridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            if (!_customAlternateRowHighlighting)
                return;

            GridView view = sender as GridView;
            if (view == null)
                return;

            // handles issues with the checkbox's visible state
            if (e.RowHandle < 0)
                return;

            // isChecked is evaluated only when a check column exists, and the cast requires that
            // cell to hold a bool.
            bool isChecked = HasCheckableColumn && _checkColumn != null && (bool) view.GetRowCellValue(e.RowHandle, _checkColumn);
            Tuple<Color, Color> backgroundColours = GetGridRowBackColor(e.State, isChecked);
            e.Appearance.BackColor = backgroundColours.Item1;
            e.Appearance.BackColor2 = backgroundColours.Item2;
        }

        /// <summary>
        /// Returns (BackColor, BackColor2) from the current skin. Checked rows use the named
        /// checked-row properties only when custom highlighting is on. All other rows use the
        /// even-row or odd-row element, chosen by the Even flag. Example: a state with Even set and
        /// isChecked false gives SkinGridEvenRow's two colours.
        /// </summary>
        public Tuple<Color, Color> GetGridRowBackColor(GridRowCellState state, bool isChecked)
        {
            Color backColour, backColour2;
            Skin skin = GridSkins.GetSkin(LookAndFeel);

            // The non-short-circuit & on two bools gives the same result as &&, because both
            // operands are plain values.
            if (_customAlternateRowHighlighting & isChecked)
            {
                backColour = skin.Properties.GetColor("CheckedGridRowBackColour");
                backColour2 = skin.Properties.GetColor("CheckedGridRowBackColour2");
            }
            else
            {
                string name = (state & GridRowCellState.Even) == GridRowCellState.Even ? GridSkins.SkinGridEvenRow : GridSkins.SkinGridOddRow;
                backColour = skin[name].Color.BackColor;
                backColour2 = skin[name].Color.BackColor2;
            }

            return Tuple.Create(backColour, backColour2);
        }

        /// <summary>
        /// These four read-only members expose the view's internal scroll info, so code outside the
        /// view can read scrollbar visibility and size.
        /// </summary>
        public bool IsVScrollVisible
        {
            get { return ScrollInfo.VScrollVisible; }
        }

        public int GetVScrollSize
        {
            get { return ScrollInfo.VScrollSize; }
        }

        public bool IsHScrollVisible
        {
            get { return ScrollInfo.HScrollVisible; }
        }

        public int GetHScrollSize
        {
            get { return ScrollInfo.HScrollSize; }
        }

        /// <summary>
        /// Created on first use and then cached. Its container is the enclosing view form when that
        /// is a Form, and null otherwise.
        /// </summary>
        private DXErrorProvider ErrorProvider
        {
            get
            {
                // is disposed with the grid as the grid holds a reference to the error provider
                if (_errorProvider != null)
                    return _errorProvider;

                _errorProvider = new DXErrorProvider();
                IViewForm viewForm = RecurseParentsToGetIViewForm();
                // When no enclosing IViewForm is found, or it is not a Form, the as cast yields
                // null and the provider has no container control.
                _errorProvider.ContainerControl = viewForm as Form;

                return _errorProvider;
            }
        }

        protected override string ViewName
        {
            get { return "ExtGridView"; }
        }

        /// <summary>
        /// Moves focus to the first row and, only when focusColumn is given, to that column. Both
        /// are scrolled into view, and keyboard focus goes to the grid control only if the view has
        /// one.
        /// </summary>
        public void FocusFirstRow(
             GridColumn focusColumn)
        {
            FocusedRowHandle = FirstRowHandle;
            if (focusColumn != null)
                FocusedColumn = focusColumn;

            MakeRowVisible(FocusedRowHandle);
            if (FocusedColumn != null)
                MakeColumnVisible(FocusedColumn);

            if (GridControl == null)
                return;

            GridControl.Focus();
        }

        /// <summary>
        /// Example: with five visible rows, index 4 supplies the handle. The column is always
        /// replaced by LastFocusableColumn, which may be null, in which case no column is scrolled
        /// into view.
        /// </summary>
        public void FocusLastRow()
        {
            // The row handle of the last visible index is used. When there are no visible rows
            // this is an invalid handle.
            FocusedRowHandle = GetVisibleRowHandle(DataController.VisibleCount - 1);
            FocusedColumn = LastFocusableColumn;

            MakeRowVisible(FocusedRowHandle);
            if (FocusedColumn != null)
                MakeColumnVisible(FocusedColumn);

            if (GridControl == null)
                return;

            GridControl.Focus();
        }

        /// <summary>
        /// Without a column, only the row focus moves and no editor opens. With one, that column
        /// gets focus and its filter editor is opened.
        /// </summary>
        public void FocusAutoFilterRow(GridColumn focusColumn)
        {
            FocusedRowHandle = GridControl.AutoFilterRowHandle;
            if (focusColumn == null)
                return;

            FocusedColumn = focusColumn;
            ShowEditor();
        }

        [Browsable(false)]
        public bool FocusIsInTheFirstFocusableColumn
        {
            get { return FocusedColumn == FirstFocusableColumn; }
        }


        /// <summary>
        /// Serves as a workaround for an issue that may result from the use of 
        /// performance measures in certain cases (ex. annual payroll group creation form, in combination with pressing tab key to move focus between grid columns) 
        /// </summary>
        public void AddPossibleLastGridColumn(GridColumn column)
        {
            if (_possibleLastGridColumns.Contains(column))
                return;

            _possibleLastGridColumns.Add(column);
        }

        [Browsable(false)]
        public bool FocusIsInTheLastFocusableColumn
        {
            get
            {
                // True either for the computed last focusable column or for any column registered
                // through AddPossibleLastGridColumn.
                return FocusedColumn == LastFocusableColumn 
                    || _possibleLastGridColumns.Any(a => FocusedColumn == a);
            }
        }

        [Browsable(false)]
        public bool FocusIsInTheFirstFocusableColumnInTheFirstRow
        {
            get { return FocusedRowHandle == FirstRowHandle && FocusedColumn == FirstFocusableColumn; }
        }

        [Browsable(false)]
        public bool FocusIsInTheLastFocusableColumnInTheLastRow
        {
            // Unlike FocusIsInTheLastFocusableColumn, this ignores the registered extra last
            // columns.
            get { return IsLastRow && FocusedColumn == LastFocusableColumn; }
        }

        [Browsable(false)]
        public bool FocusIsInTheLastAutoFilterableColumnOfTheAutoRowFilterRow
        {
            get { return FocusedRowHandle == GridControl.AutoFilterRowHandle && FocusedColumn == LastAutoFilterableColumn; }
        }

        [Browsable(false)]
        public bool FocusIsInTheFirstDataRowOrTheAutoFilterRow
        {
            // True in either of the two top positions: the first data row or the auto-filter row.
            get { return FocusedRowHandle == FirstRowHandle || FocusedRowHandle == GridControl.AutoFilterRowHandle; }
        }

        [Browsable(false)]
        public bool FocusIsInTheAutoFilterRow
        {
            get { return FocusedRowHandle == GridControl.AutoFilterRowHandle; }
        }

        [Browsable(false)]
        public bool FocusIsInTheFirstDataRow
        {
            get { return FocusedRowHandle == FirstRowHandle; }
        }

        [Browsable(false)]
        public bool FocusIsInTheLastRow
        {
            get { return IsLastRow; }
        }

        [Browsable(false)]
        public bool FocusIsInTheAutoFilterRowOrTheLastRow
        {
            // The bottom-side counterpart, which also counts the auto-filter row.
            get { return IsLastRow || FocusedRowHandle == GridControl.AutoFilterRowHandle; }
        }

        [Browsable(false)]
        public bool FocusIsInTheFirstAutoFilterableColumnOfTheAutoFilterRow
        {
            get { return FocusedRowHandle == GridControl.AutoFilterRowHandle && FocusedColumn == FirstAutoFilterableColumn; }
        }

        /// <summary>
        /// Runs before any other key handling. Returning true marks the key handled and ends
        /// ExtGridView_KeyDown.
        /// </summary>
        [DefaultValue(false)]
        public Func<KeyEventArgs, bool> InterceptKeysForGroupNavigation { get; set; }

        /// <summary>
        /// Checks run in a fixed order: the group-navigation hook, then minus suppression, then
        /// Down on the last visible row, then Up on the first row.
        /// </summary>
        private void ExtGridView_KeyDown(object sender, KeyEventArgs e)
        {
            //Grid need to navigate between groups using arrow keys
            if (InterceptKeysForGroupNavigation != null && InterceptKeysForGroupNavigation(e))
            {
                e.Handled = true;
                return;
            }

            // The editor of a cell whose rules forbid negatives (ShowEditor) takes no minus sign;
            // an open calculator still takes it as subtraction.
            if (_preventNegativeValues && (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract) && !(ActiveEditor is PopupBaseEdit popup && popup.IsPopupOpen))
            {
                // Setting both flags stops the key from reaching the editor as a character as well
                // as a key.
                e.SuppressKeyPress = e.Handled = true;
                return;
            }

            // When an editor is open, focus leaves the grid only if its value validates. The
            // editor is closed and the row committed first, so the edit is not lost when focus
            // moves. If validation fails, focus stays in the editor.
            if (e.KeyCode == Keys.Down && IsLastVisibleRow)
            {
                if (ActiveEditor != null)
                {
                    if (ValidateEditor())
                    {
                        CloseEditor(false);
                        UpdateCurrentRow();
                        LeaveFocusOnTab(true);
                    }
                }
                else
                    LeaveFocusOnTab(true);
            }

            // Mirrors the Down case for the first row, passing false to LeaveFocusOnTab, the same
            // value LeaveFocus uses.
            if (e.KeyCode == Keys.Up && IsFirstRow)
            {
                if (ActiveEditor != null)
                {
                    if (ValidateEditor())
                    {
                        CloseEditor(false);
                        UpdateCurrentRow();
                        LeaveFocusOnTab(false);
                    }
                }
                else
                    LeaveFocusOnTab(false);
            }
        }

        /// <summary>
        /// Read only in CreateFindPanel, where it takes effect only together with
        /// OptionsFind.AlwaysVisible.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowFindPanelClearAsIcon
        {
            get { return _showFindPanelClearAsIcon; }
            set { _showFindPanelClearAsIcon = value; }
        }

        /// <summary>
        ///     Set this to true to prevent an issue where pressing the down arrow in the 'find' box
        ///     would focus the autofilter row, which is not very useful.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowDownArrowToFocusAutoFilterRow
        {
            // The bool is passed by value to ExtGridFindControl when the panel is created. Changes
            // made after that do not reach an existing panel.
            get { return _allowDownArrowToFocusAutoFilterRow; }
            set { _allowDownArrowToFocusAutoFilterRow = value; }
        }

        /// <summary>
        /// Null until the grid calls CreateFindPanel.
        /// </summary>
        public ExtGridFindControl FindPanel { get; private set; }

        public bool HasFindPanel
        {
            get { return FindPanel != null; }
        }

        [Browsable(false)]
        public bool FindPanelIsFocused
        {
            get { return HasFindPanel && FindPanel.ContainsFocus; }
        }

        /// <summary>
        /// Stores the created control in the typed property so other members can reach the
        /// ExtGridFindControl features.
        /// </summary>
        protected override FindControl CreateFindPanel(
            object findPanelProperties)
        {
            return FindPanel = new ExtGridFindControl(this,
                findPanelProperties,
                OptionsFind.AlwaysVisible && ShowFindPanelClearAsIcon,
                AllowDownArrowToFocusAutoFilterRow);
        }

        public int GetFindPanelHeight()
        {
            // Reads the height through the base class's find-panel reference, not the typed
            // property.
            return base.FindPanel.Height;
        }

        /// <summary>
        /// Force validation via background worker. This is generally used to fix the issue when
        /// IsGridValid is called just after a data-set is loaded and the views validation rules are not loaded yet
        /// </summary>
        public void ForceBackGroundWorkerValidation(bool onlyFocusedRow = true)
        {
            // Validates either the focused row or every data row handle from 0 to DataRowCount -
            // 1. Example: DataRowCount 3 queues handles 0, 1 and 2.
            if (onlyFocusedRow)
                StartBackGroundWorkerValidation(FocusedRowHandle);
            else
                for (int i = 0; i < DataRowCount; i++)
                    StartBackGroundWorkerValidation(i);
        }

        /// <summary>
        /// An empty grid always clears the all-checked state. Otherwise the state and the
        /// select-all menu text are recomputed only when there is a checkable column with a
        /// select-all header.
        /// </summary>
        private void ExtGridView_RowCountChanged(object sender, EventArgs e)
        {
            if (RowCount == 0)
                _allChecked = false;
            else
            {
                if (HasCheckableColumn && HasCheckableHeaderSelectAllNone)
                {
                    _allChecked = AreAllRowsChecked(DataSource);
                    SetToolStripSelectAllText(_allChecked);
                }
            }

            // validates the grid when a user deletes a record. Otherwise a tooltip displays
            if (_validationPending && IsGridEditable() && !IsNewItemRow(FocusedRowHandle))
            {
                StartBackGroundWorkerValidation(FocusedRowHandle);
            }
        }

        /// <summary>
        /// Formatting is applied before the error provider is pointed at the new data. Reading
        /// ErrorProvider here creates it on the first data-source change.
        /// </summary>
        private void ExtGridView_DataSourceChanged(object sender, EventArgs e)
        {
            ApplyColumnFormatting();
            ErrorProvider.DataSource = ((GridView) sender).DataSource;
        }

        /// <summary>
        /// Walks visible indices 0 to RowCount - 1 and maps each to a row handle. Negative handles,
        /// such as group rows, are skipped, as are rows that are not a T. The result is a new list
        /// in display order.
        /// </summary>
        public IEnumerable<T> GetFilteredDataSource<T>() where T : class
        {
            List<T> filteredCollection = new List<T>();
            for (int i = 0, length = RowCount; i < length; i++)
            {
                int handle = GetVisibleRowHandle(i);
                if (handle >= 0 && handle != Int32.MinValue)
                {
                    T model = GetRow(handle) as T;
                    if (model != null)
                        filteredCollection.Add(model);
                }
            }

            return filteredCollection;
        }

        /// <summary>
        /// Handles only HuxleyDataException, either thrown directly or wrapped as an
        /// EditorValueException's source. Any other exception is left to the grid's default
        /// handling.
        /// </summary>
        private void ExtGridView_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            HuxleyDataException exception = e.Exception as HuxleyDataException;
            if (exception == null && e.Exception is EditorValueException)
                exception = (e.Exception as EditorValueException).SourceException as HuxleyDataException;

            if (exception != null)
            {
                // The message is localised for the current product profile and the focused
                // column's field name. Mode Ignore replaces the default handling, and the error is
                // then shown through the column error and a tooltip instead.
                e.ErrorText = exception.ExceptionCode.GetLocalisedText(GetProductProfile(), FocusedColumn.FieldName);
                e.ExceptionMode = ExceptionMode.Ignore;
                SetColumnError(FocusedColumn, e.ErrorText, ErrorType.Critical);
                ShowToolTip();
            }
        }

        /// <summary>
        /// Makes every column collection this view creates an ExtGridColumnCollection.
        /// </summary>
        protected override GridColumnCollection CreateColumnCollection()
        {
            return new ExtGridColumnCollection(this);
        }

        /// <summary>
        /// Takes this grid's Select All item out of the form's Edit menu and puts back the
        /// availability of the menu item that it had replaced.
        /// </summary>
        private void RemoveEditToolStripSelectAll()
        {
            if (_originalToolStripItem != null)
                _originalToolStripItem.Available = true;

            if (_editToolStripSelectAll != null)
            {
                // The field is cleared after removal, so a later call only restores the original
                // item's availability.
                _editToolStripSelectAll.Click -= selectAll_Click;
                _editMenu.DropDownItems.Remove(_editToolStripSelectAll);
                _editToolStripSelectAll = null;
            }
        }

        /// <summary>
        /// The context menu and font are freed before base.Dispose. Handlers are detached
        /// afterwards, and removing one that was never attached has no effect.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            GridControl?.ContextMenuStrip?.Dispose();
            _filterPanelUnderlineFont?.Dispose();
            // Nulling the field means a repeated Dispose skips the font.
            _filterPanelUnderlineFont = null;

            base.Dispose(disposing);

            // Column events are detached before the view's own handlers.
            UnsubscribeColumnEvents();

            CustomDrawCell -= ExtGridView_CustomDrawCell;
            CustomDrawCell -= ExtGridView_CustomFilterHighlighting;
            CustomDrawFilterPanel -= ExtGridView_CustomDrawFilterPanel;
            CustomDrawFooterCell -= ExtGridView_CustomDrawFooterCell;
            CustomFilterDialog -= ExtGridView_CustomFilterDialog;
            FilterEditorCreated -= ExtGridView_FilterEditorCreated;
            Layout -= ExtGridView_Layout;
            MouseDown -= ExtGridView_MouseDown;
            PopupMenuShowing -= ExtGridViewPopupMenuShowing;
            CellValueChanged -= ExtGridView_CellValueChanged;
            FocusedRowChanged -= ExtGridView_FocusedRowChanged;
            DataSourceChanged -= ExtGridView_DataSourceChanged;
            InvalidValueException -= ExtGridView_InvalidValueException;
            KeyDown -= ExtGridView_KeyDown;
            RowStyle -= ExtGridView_RowStyle;
            CustomDrawEmptyForeground -= ExtGridView_CustomDrawEmptyForeground;
            Click -= ExtGridView_Click;
            CustomUnboundColumnData -= ExtGridView_CustomUnboundColumnData;
            CustomColumnDisplayText -= ExtGridView_CustomColumnDisplayText;
            CustomRowCellEditForEditing -= ExtGridView_CustomRowCellEditForEditing;
            CustomRowCellEdit -= ExtGridView_CustomRowCellEdit;

            //Remove all delegate references
            DrillDownClicked = null;
            // Clearing these public delegates drops all of their subscribers at once.
            CheckColumnCheckedChanged = null;

            // The provider is detached from its form and data only if it was given a container.
            if (_errorProvider != null && _errorProvider.ContainerControl != null)
            {
                _errorProvider.ContainerControl = null;
                _errorProvider.DataSource = null;
            }

            if (_selectAll != null)
            {
                _selectAll.Click -= selectAll_Click;
                _selectAll = null;
            }

            if (_deSelectAll != null)
            {
                _deSelectAll.Click -= deSelectAll_Click;
                _deSelectAll = null;
            }

            if (_refreshGrid != null)
            {
                _refreshGrid.Click -= refreshGridData_Click;
                _refreshGrid = null;
            }

            if (_copyAllToClipboard != null)
            {
                _copyAllToClipboard.Click -= copyAllToClipboard_Click;
                _copyAllToClipboard = null;
            }

            _separator = null;
            
            // Also restores the availability of the Edit menu item that this grid's Select All had
            // replaced.
            RemoveEditToolStripSelectAll();

            if (_hasSubscribedToSelectedChangedEvent)
            {
                // The tab control is found again by walking up from the grid control. If none is
                // found, nothing is unsubscribed.
                ExtXtraTabControl control = RecurseGetTabControl(GridControl);
                if (control != null)
                    control.SelectedPageChanged -= control_SelectedPageChanged;
            }

            if (_hasSubscribedToActivatedDeactivateEventHandler)
            {
                Form form = RecurseParentsToGetIViewForm() as Form;
                if (form != null)
                {
                    form.Activated -= form_Activated;
                    form.Deactivate -= form_Deactivate;
                }

                // Resetting the flag makes a repeated Dispose skip the form lookup.
                _hasSubscribedToActivatedDeactivateEventHandler = false;
            }

            _customCacheStateCallback = null;
        }

        [DefaultValue(true)]
        [Browsable(false)]
        public bool SuppressValidationRules
        {
            // Backed by a plain field, and the setter does nothing beyond storing the value.
            get { return _suppressValidationRules; }
            set
            {
                _suppressValidationRules = value;
            }
        }

        [DefaultValue(false)]
        [Browsable(false)]
        public bool SuppressWarningMessages { get; set; }

        /// <summary>
        /// Read by ExtGridView_KeyDown to swallow minus keys while no popup is open.
        /// </summary>
        private bool _preventNegativeValues { get; set; }

        [DefaultValue(false)]
        [Browsable(false)]
        public bool ForceApplyColumnFormatting { get; set; }

        /// <summary>
        /// Lets a subscriber supply an edit mask for a specific column instead of the rule-derived
        /// one.
        /// </summary>
        public event GetEditMaskEventHandler GetEditMask;

        /// <summary>
        /// With no subscribers, the mask comes from ApplyRulesToMask. Otherwise the event is raised
        /// for the column, and a null Mask falls back to the same rule-derived mask. Example: a
        /// handler that sets no Mask gives the same result as having no handler.
        /// </summary>
        private string GetMaximumMask(GridColumn column, Type propertyType, IEnumerable<IUIBusinessRuleDescriptor> rules, string controlMask)
        {
            // Copying the event to a local means the null check and the call use the same delegate
            // even if subscribers change in between.
            GetEditMaskEventHandler getEditMaskEvent = GetEditMask;
            if (getEditMaskEvent == null)
                return ControlUtilities.ApplyRulesToMask(propertyType, rules, controlMask);

            GetEditMaskArgs args = new GetEditMaskArgs(column);
            getEditMaskEvent(this, args);
            return args.Mask ?? ControlUtilities.ApplyRulesToMask(propertyType, rules, controlMask);
        }
    }
}
