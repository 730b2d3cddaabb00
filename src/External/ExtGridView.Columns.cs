/*
 * Adds code-built supporting columns to a DevExpress grid view: a delete-icon column, a
 * validation-indicator column, and the ordering logic shared with the check and drill-down
 * columns. Each supporting column is an unbound object column, so its cell value is produced in
 * ExtGridView_CustomUnboundColumnData from IUICheckable rows, stored validation results, or state
 * returned by DeleteState and drill-down subscribers. Mouse clicks go through ExtGridView_Click,
 * which handles group-row expansion and select-all toggling and routes cell clicks by column to
 * the drill-down, delete or validation actions. Property setters create or dispose columns and
 * call UpdateColumnOrder, and EndInit runs that ordering again after initialisation. Currency
 * cells are found by column type or CheckForCurrencyColumn, then edited and displayed using the
 * row's IUIAmount.
 */
using System;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.Customization;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Properties;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

// ReSharper disable once CheckNamespace
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public partial class ExtGridView : GridView
    {
        /// <summary>
        /// Setting this to the value it already has does nothing, so the column is never created
        /// twice through this property. In design mode the flag is stored but no column is built or
        /// disposed.
        /// </summary>
        [DefaultValue(false)]
        public bool HasDeleteColumn
        {
            get
            {
                return _hasDeleteColumn;
            }
            set
            {
                if (value != _hasDeleteColumn)
                {
                    _hasDeleteColumn = value;
                    RefreshDeleteSettings(value);
                }
            }
        }

        /// <summary>
        /// Target visible position of the delete column within UpdateColumnOrder. A negative value,
        /// including the default -1, places the column last.
        /// </summary>
        [DefaultValue(-1)]
        public int DeleteColumnIndex
        {
            get => _deleteColumnIndex;
                
            // Every assignment reorders the columns, even when the value does not change.
            set
            {
                _deleteColumnIndex = value;
                UpdateColumnOrder();
            }
        }

        /// <summary>
        /// Chooses between building and disposing the delete column. Design mode is skipped so the
        /// designer does not persist a column that is created in code.
        /// </summary>
        private void RefreshDeleteSettings(bool hasDeleteColumn)
        {
            if (DesignMode)
            {
                return;
            }

            if (hasDeleteColumn)
            {
                SetupDeleteColumn();
            }
            else
            {
                TeardownDeleteColumn();
            }
        }

        /// <summary>
        /// The delete column is created inside a DisableLayoutPersistence scope, which ends when
        /// the using block disposes it.
        /// </summary>
        private void SetupDeleteColumn()
        {
            using (new DisableLayoutPersistence(this))
            {
                _deleteColumn = new ExtGridColumn();
                // The column is added to Columns before it is configured, so every following
                // setting applies to the column the grid already holds.
                Columns.Add(_deleteColumn);
                _deleteColumn.Name = DeleteColumnName;
                _deleteColumn.FieldName = DeleteColumnName;
                _deleteColumn.Caption = DeleteColumnName;
                // As an unbound object column it takes its icon from
                // ExtGridView_CustomUnboundColumnData rather than from the data source.
                _deleteColumn.UnboundType = UnboundColumnType.Object;
                var repEditDelete = new RepositoryItemPictureEdit {NullText = " "};
                repEditDelete.Click += PictureEditorDeleteClick;
                repEditDelete.KeyUp += PictureEditorDeleteKeyUp;
                _deleteColumn.ColumnEdit = repEditDelete;
                // Editing is turned off, so a delete request arrives only through the picture
                // editor's Click and space-key handlers or through the view's Click handler.
                _deleteColumn.OptionsColumn.AllowEdit = false;
                _deleteColumn.OptionsColumn.AllowMove = false;
                _deleteColumn.OptionsColumn.AllowSize = false;
                _deleteColumn.OptionsColumn.FixedWidth = true;
                _deleteColumn.OptionsColumn.ShowCaption = false;
                _deleteColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
                _deleteColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
                _deleteColumn.OptionsColumn.AllowShowHide = false;
                _deleteColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
                _deleteColumn.OptionsColumn.FixedWidth = true;
                _deleteColumn.OptionsFilter.AllowAutoFilter = false;
                _deleteColumn.OptionsFilter.AllowFilter = false;
                // A fixed 22-pixel width together with AllowSize false keeps the icon column a
                // constant size.
                _deleteColumn.Width = 22;
                UpdateContextMenu();
            }
        }

        /// <summary>
        /// Uses FocusedRowHandle, not the row under the mouse, to pick the row that is passed to
        /// subscribers.
        /// </summary>
        private void PictureEditorDeleteClick(object sender, EventArgs e)
        {
            InvokeDeleteColumnClicked(FocusedRowHandle);
        }

        /// <summary>
        /// Only the space key counts as a delete request. Every other key is ignored.
        /// </summary>
        private void PictureEditorDeleteKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Space)
            {
                return;
            }

            InvokeDeleteColumnClicked(FocusedRowHandle);
        }

        /// <summary>
        /// The field is set to null even after Dispose, so that UpdateColumnOrder and the
        /// unbound-data handler no longer match the old column.
        /// </summary>
        private void TeardownDeleteColumn()
        {
            if (_deleteColumn != null)
            {
                _deleteColumn.Dispose();
            }
            _deleteColumn = null;
        }

        /// <summary>
        /// Invoke the delete column clicked callback subscribers, if any providing data via the row handle of the given ExtGridView.
        /// </summary>
        /// <param name="rowHandle"> Handle of the desired row from which to source the data.</param>
        private void InvokeDeleteColumnClicked(int rowHandle)
        {
            var row = this.GetRow(rowHandle);
            InvokeDeleteColumnClicked(row);
        }

        /// <summary>
        /// Invoke the delete column clicked callback subscribers, if any providing the given row.
        /// </summary>
        /// <param name="row">Desired row to be provided to subscribers when the delete column is clicked.</param>
        private void InvokeDeleteColumnClicked(object row)
        {
            if (DeleteClicked == null)
            {
                return;
            }

            // A row that DeleteState subscribers report as Hidden never raises DeleteClicked. This
            // matches the empty image such rows get in the unbound-data handler.
            if (InvokeDeleteColumnState(row) == External.DeleteState.Hidden)
            {
                return;
            }

            DeleteClicked(this, new DeleteClickedArgs(row));
        }

        /// <summary>
        /// Returns whatever DrillDownState the args hold after all DeleteState handlers have run.
        /// With no subscribers, this is the value DeleteStateArgs starts with.
        /// </summary>
        private DeleteState InvokeDeleteColumnState(object row)
        {
            var args = new DeleteStateArgs(row);
            DeleteState?.Invoke(this, args);
            return args.DrillDownState;
        }

        /// <summary>
        /// Raised with the clicked row when a delete cell is clicked or receives the space key,
        /// unless the row's state is Hidden.
        /// </summary>
        public event DeleteColumnClickedEventHandler DeleteClicked;

        /// <summary>
        /// Each subscriber can set the args state for a row. That state picks the delete icon and
        /// can block DeleteClicked.
        /// </summary>
        public event DeleteStateEventHandler DeleteState;

        /// <summary>
        /// Does nothing when no validation column exists.
        /// </summary>
        public void ShiftValidationBlinkyColumnToLast()
        {
            if (_validationBlinkyColumn == null)
            {
                return;
            }

            // Count + 1 is beyond every current visible index, so the grid places the validation
            // column after all others before UpdateColumnOrder runs.
            _validationBlinkyColumn.VisibleIndex = Columns.Count + 1;
            UpdateColumnOrder();
        }

        /// <summary>
        /// Works like HasDeleteColumn: only a change of value acts, and in design mode only the
        /// flag is stored.
        /// </summary>
        [DefaultValue(true)]
        public bool HasValidationBlinkyColumn
        {
            get
            {
                return _hasValidationBlinkyColumn;
            }
            set
            {
                if (value != _hasValidationBlinkyColumn)
                {
                    _hasValidationBlinkyColumn = value;
                    RefreshValidationBlinkySettings(value);
                }
            }
        }

        private void RefreshValidationBlinkySettings(bool hasValidationBlinkyColumn)
        {
            if (DesignMode)
            {
                return;
            }

            if (hasValidationBlinkyColumn)
            {
                SetupValidationBlinkyColumn();
            }
            else
            {
                TeardownValidationBlinkyColumn();
            }
        }

        /// <summary>
        /// Each guard leaves the grid without a validation column: one already exists, no column is
        /// editable, the flag is off, or design mode is on.
        /// </summary>
        private void SetupValidationBlinkyColumn()
        {
            if (_validationBlinkyColumn != null)
            {
                return;
            }

            if (!IsGridEditable())
            {
                return;
            }

            if (!this.HasValidationBlinkyColumn)
            {
                return;
            }

            if (this.DesignMode)
            {
                return;
            }

            using (new DisableLayoutPersistence(this))
            {
                var newColumn = new ExtGridColumn();
                Columns.Add(newColumn);
                _validationBlinkyColumn = newColumn;
                _validationBlinkyColumn.Name = ValidationBlinkyColumnName;
                _validationBlinkyColumn.FieldName = ValidationBlinkyColumnName;
                _validationBlinkyColumn.Caption = ValidationBlinkyColumnName;
                _validationBlinkyColumn.UnboundType = UnboundColumnType.Object;
                _validationBlinkyColumn.Visible = true;
                // Count already includes the new column, so this index is at or past the end and
                // the column appears last.
                _validationBlinkyColumn.VisibleIndex = Columns.Count;
                var picture = new RepositoryItemPictureEdit { NullText = " " };

                _validationBlinkyColumn.ColumnEdit = picture;
                _validationBlinkyColumn.OptionsColumn.AllowFocus = false;
                _validationBlinkyColumn.OptionsColumn.AllowEdit = false;
                _validationBlinkyColumn.OptionsColumn.AllowMove = false;
                _validationBlinkyColumn.OptionsColumn.AllowShowHide = false;
                _validationBlinkyColumn.OptionsColumn.AllowSize = false;
                _validationBlinkyColumn.OptionsColumn.FixedWidth = true;
                _validationBlinkyColumn.OptionsColumn.ShowCaption = false;
                _validationBlinkyColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
                _validationBlinkyColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
                _validationBlinkyColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
                _validationBlinkyColumn.OptionsColumn.FixedWidth = true;
                _validationBlinkyColumn.OptionsFilter.AllowAutoFilter = false;
                _validationBlinkyColumn.OptionsFilter.AllowFilter = false;

                // Every ExtGridColumn except the four supporting columns, visible or not. The
                // query is deferred, so it is evaluated again for the sum and for the loop.
                var visibleColumns = from s in Columns.OfType<ExtGridColumn>()
                                     where s != _validationBlinkyColumn && s != _checkColumn && s != _drilldownColumn && s != _deleteColumn
                                     select s;

                // With no such columns the sum is zero, but the loop below never runs, so no
                // division happens.
                var totalWidth = visibleColumns.Sum(s => s.Width);

                foreach (var col in visibleColumns)
                {
                    // Each column gives up a share of 22 pixels in proportion to its width, so the
                    // grid's total width stays roughly the same once the indicator column is
                    // added. For example, widths 100 and 300 (total 400) lose 5.5 and 16.5,
                    // truncated to 5 and 16, and become 95 and 284.
                    var convertedCurrentWidth = Convert.ToDecimal(col.Width) / Convert.ToDecimal(totalWidth);

                    var resize = convertedCurrentWidth * 22;

                    col.Width = col.Width - (int)resize;
                }

                _validationBlinkyColumn.Width = 22;
            }

            // FirstOrDefault gives 0 when no rows are selected, so row handle 0 is refreshed in
            // that case.
            RefreshRow(GetSelectedRows().FirstOrDefault());
        }

        /// <summary>
        /// Clearing the field makes the unbound-data and click handlers stop treating any column as
        /// the validation column.
        /// </summary>
        private void TeardownValidationBlinkyColumn()
        {
            if (_validationBlinkyColumn != null)
            {
                _validationBlinkyColumn.Dispose();
            }
            _validationBlinkyColumn = null;
        }

        /// <summary>
        /// Rebuilds the visible order from the current visible columns. The check, drill-down and
        /// delete columns are placed at their configured indexes, in that order, and then every
        /// column is renumbered 0..n-1 by list position. The validation column is not placed here;
        /// it keeps its place from the existing order.
        /// </summary>
        private void UpdateColumnOrder()
        {
            if (
                // Nothing to do...
                ((!_hasCheckableColumn) &&
                (!_hasDrillDownColumn) &&
                (!_hasDeleteColumn))
                ||
                // ...or none of our supporting columns can be found
                ((_checkColumn == null) &&
                (_drilldownColumn == null) &&
                (_deleteColumn == null)))
            {
                return;
            }

            // Hidden columns are left out, so the final renumbering covers only visible columns
            // plus any supporting columns inserted below.
            var newColumnOrder = Columns.Cast<GridColumn>()
                .Where(column => column.Visible)
                .OrderBy(x => x.VisibleIndex)
                .ToList();

            if (HasCheckableColumn)
            {
                InsertColumnWithCheck(newColumnOrder, _checkableColumnIndex, _checkColumn);
                // The renumbering loop at the end sets the final index again from list position.
                // Because later insertions can shift earlier ones, the configured index is where
                // the column is inserted, not always where it ends up.
                SetColumnVisibleIndex(_checkColumn, _checkableColumnIndex);
            }
            else
            {
                // When a supporting column is turned off it is taken out of the list, so the
                // renumbering skips it. List.Remove on a null field simply returns false.
                newColumnOrder.Remove(_checkColumn);
            }

            if (HasDrilldownColumn)
            {
                InsertColumnWithCheck(newColumnOrder, _drilldownColumnIndex, _drilldownColumn);
                SetColumnVisibleIndex(_drilldownColumn, _drilldownColumnIndex);
            }
            else
            {
                newColumnOrder.Remove(_drilldownColumn);
            }

            if (HasDeleteColumn)
            {
                InsertColumnWithCheck(newColumnOrder, _deleteColumnIndex, _deleteColumn);
                SetColumnVisibleIndex(_deleteColumn, _deleteColumnIndex);
            }
            else
            {
                newColumnOrder.Remove(_deleteColumn);
            }

            // Reset column visible indexes to 0,1,2,... for everything
            for (var newIndex = 0; newIndex < newColumnOrder.Count; newIndex++)
            {
                var column = newColumnOrder[newIndex];
                SetColumnVisibleIndex(column, newIndex);
            }
        }

        /// <summary>
        /// Removes the column first so it appears in the list only once, then inserts it at the
        /// requested position. A negative index becomes int.MaxValue, which means append. For
        /// example, with four columns left after removal, index 2 inserts at position 2, while
        /// index 4, 10 or -1 appends as the fifth entry.
        /// </summary>
        private static void InsertColumnWithCheck(IList<GridColumn> orderedColumns, int columnIndex, ExtGridColumn column)
        {
            var columnIndexActual = columnIndex < 0 ? int.MaxValue : columnIndex;
            /* if one of the supporting columns exists, remove it from the list
                 * because if it exists and we're about to index it on the list then
                 * it'll be on the list, at least once, anyway! 
                */
            orderedColumns.Remove(column);

            // Add the supporting column to the qualifying position which can
            // be anywhere in the column order
            if (columnIndexActual > orderedColumns.Count() - 1)
            {
                orderedColumns.Add(column);
            }
            else
            {
                orderedColumns.Insert(columnIndexActual, column);
            }
        }

        /// <summary>
        /// Marks initialisation as in progress. EndInit clears the flag again.
        /// </summary>
        public override void BeginInit()
        {
            _initialising = true;
            base.BeginInit();
        }

        public override void EndInit()
        {
            // The checkable column is rebuilt before reordering, so UpdateColumnOrder sees it when
            // the base EndInit runs.
            if (HasCheckableColumn)
            {
                // This is a dreadful hack as the EndInit() call is blowing away our columns
                RefreshCheckableSettings(HasCheckableColumn);
            }

            UpdateColumnOrder();
            base.EndInit();
            // Clears focus so that no column, supporting columns included, starts focused after
            // initialisation.
            FocusedColumn = null;
            _initialising = false;
        }

        /// <summary>
        /// Returns true only when the source is an IList holding at least one editable IUICheckable
        /// and no editable one is unchecked. Read-only items are ignored. For example, [checked
        /// editable, unchecked read-only] gives true, while an empty list, a list with only
        /// read-only items, or a non-IList source gives false.
        /// </summary>
        public bool AreAllRowsChecked(object dataSource)
        {
            var collection = dataSource as IList;
            if (collection == null)
            {
                return false;
            }

            var checkables = collection.OfType<IUICheckable>();
            if (!(checkables.Any(s => !s.ReadOnly)
                && !checkables.Any(s => !s.Checked && !s.ReadOnly)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Supplies and receives values for every unbound supporting column. Each block matches one
        /// column field, so a field that is null never matches a real column.
        /// </summary>
        private void ExtGridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (e.Column == _checkColumn)
            {
                var checkable = e.Row as IUICheckable;
                if (checkable != null)
                {
                    // On a get the row's Checked flag is read. On a set only bool values are
                    // written back. In both cases the select-all state and menu text are then
                    // recalculated from the whole data source.
                    if (e.IsGetData)
                    {
                        e.Value = checkable.Checked;
                    }
                    else if (e.Value is bool)
                    {
                        checkable.Checked = (bool)e.Value;
                        if (!checkable.Checked)
                        {
                            _allChecked = false;
                        }
                    }

                    _allChecked = AreAllRowsChecked(DataSource);
                    SetToolStripSelectAllText(_allChecked);
                }
            }

            if (e.Column == _drilldownColumn)
            {
                // Special and the default case both show the blue icon, Disabled shows grey, and
                // Hidden shows an empty bitmap. DrillDownReskinCallBack runs last and can replace
                // the chosen value.
                var drillState = InvokeDrillDownState(e.Row);
                if (drillState == External.DrillDownState.Special)
                {
                    e.Value = Resources.drill_down_blue;
                }
                else if (drillState == External.DrillDownState.Disabled)
                {
                    e.Value = Resources.drill_down_grey;
                }
                else if (drillState == External.DrillDownState.Hidden)
                {
                    e.Value = EmptyBitmap;
                }
                else
                {
                    e.Value = Resources.drill_down_blue;
                }

                DrillDownReskinCallBack?.Invoke(drillState, e);
            }

            if (e.Column == _deleteColumn)
            {
                // Disabled shows the grey delete icon and any state not listed shows the normal
                // icon. Both Special and Hidden show the empty bitmap.
                var deleteState = InvokeDeleteColumnState(e.Row);
                if (deleteState == External.DeleteState.Special)
                {
                    e.Value = EmptyBitmap;
                }
                else if (deleteState == External.DeleteState.Disabled)
                {
                    e.Value = Resources.Hux16_Delete_Grey;
                }
                else if (deleteState == External.DeleteState.Hidden)
                {
                    e.Value = EmptyBitmap;
                }
                else
                {
                    e.Value = Resources.Hux16_Delete;
                }
            }

            if (e.Column == _validationBlinkyColumn)
            {
                // Rows still in their default state never show an indicator, whatever validation
                // results are stored for them.
                var objectInDefaultState = e.Row as IUIObjectInDefaultState;
                if (objectInDefaultState != null && objectInDefaultState.IsObjectInDefaultState)
                {
                    e.Value = EmptyBitmap;
                    return;
                }

                var noValidationResults = true;

                var rowKeyIsAnIUIValidatable = e.Row as IUIValidatable;

                // Errors take precedence over warnings. Rows with no stored entry, or with only
                // other severities, fall through to the empty bitmap.
                if (rowKeyIsAnIUIValidatable != null &&  rowValidationResults.TryGetValue(rowKeyIsAnIUIValidatable, out var iUIValidationResults))
                {
                    if (iUIValidationResults.Any(s => s.Severity == Severity.Error))
                    {
                        noValidationResults = false;
                        e.Value = Resources.hux_error_14x14;
                    }
                    else if (iUIValidationResults.Any(s => s.Severity == Severity.Warning))
                    {
                        noValidationResults = false;
                        e.Value = Resources.hux_warning_14x14;
                    }
                }

                if (noValidationResults)
                {
                    e.Value = EmptyBitmap;
                    return;
                }
            }
        }

        /// <summary>
        /// Together with MouseLeave and the reset in the Click handler, this flag decides whether a
        /// click on an expanded group row collapses it.
        /// </summary>
        private void ExtGridView_MouseEnter(object sender, EventArgs e)
        {
            _considerMouseEntry = true;
        }

        private void ExtGridView_MouseLeave(object sender, EventArgs e)
        {
            _considerMouseEntry = false;
        }

        private void ExtGridView_Click(object sender, EventArgs e)
        {
            // The hit test uses the current cursor position converted to grid coordinates, not
            // coordinates taken from the event args.
            var pt = GridControl.PointToClient(Control.MousePosition);
            var hitInfo = CalcHitInfo(pt);

            // Need to handle expansion of grouped rows - as a means of putting row header clicks
            // _in_ to a fold/expand mode.
            if (HandleGroupRowHeaderClick != null)
            {
                // Group-row handling runs only when a HandleGroupRowHeaderClick subscriber exists.
                // The finally block resets _considerMouseEntry after every click that reaches this
                // branch, so after the mouse enters, the first click on an expanded group row does
                // not collapse it and a later one does.
                try
                {
                    if ((hitInfo.HitTest != GridHitTest.EmptyRow)
                        && IsGroupRow(hitInfo.RowHandle))
                    {
                        if (GetRowExpanded(hitInfo.RowHandle))
                        {
                            if (!_considerMouseEntry)
                            {
                                // This specifically handles a case where a mouse click has not entered a
                                // group row collapse row before considering it a "handled" event case
                                CollapseGroupRow(hitInfo.RowHandle);
                            }
                        }
                        else
                        {
                            // A collapsed group row is passed to the subscriber rather than
                            // expanded here.
                            HandleGroupRowHeaderClick?.Invoke(hitInfo.RowHandle);
                        }

                        // Marks the click as handled so the grid does not process it further, then
                        // returns before any column logic runs.
                        var mouse = e as DXMouseEventArgs;
                        if (mouse != null)
                        {
                            mouse.Handled = true;
                        }

                        return;
                    }
                }
                finally
                {
                    _considerMouseEntry = false;
                }
            }

            var column = hitInfo.Column;
            if (column == null)
            {
                return;
            }

            var isCheckEditor = column == _checkColumn;

            // A header click, not a cell click, on an editable check column toggles all rows
            // against the current all-checked state.
            if (HasCheckableHeaderSelectAllNone
                && isCheckEditor
                && (!hitInfo.InRow)
                && (column.OptionsColumn.AllowEdit))
            {
                CheckAll(!_allChecked);
            }

            if (!hitInfo.InRow)
            {
                return;
            }

            if (column == _drilldownColumn)
            {
                // Drill-down and delete actions get the focused row handle, not hitInfo.RowHandle.
                InvokeDrillDownClicked(FocusedRowHandle);
            }
            else if (column == _deleteColumn)
            {
                InvokeDeleteColumnClicked(FocusedRowHandle);
            }
            else if (column == _validationBlinkyColumn)
            {
                // Works through the visible columns from left to right
                // and return a list where there are validation/warning ordered by visible index 
                var qualifyingColumn = Columns.Cast<GridColumn>()
                    .Where(column1 => column1.Visible)
                    .OrderBy(x => x.VisibleIndex)
                    .ToList()
                    .Where(s => GetColumnErrorType(s) == ErrorType.Critical || GetColumnErrorType(s) == ErrorType.Warning);
                // Focuses the leftmost visible column that has a critical or warning error, or
                // clears focus when no column has one.
                FocusedColumn = qualifyingColumn.FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns true when the view allows editing and at least one ExtGridColumn other than the
        /// check column has a non-picture editor and AllowEdit. This gates creation of the
        /// validation column.
        /// </summary>
        private bool IsGridEditable()
        {
            if (!OptionsBehavior.Editable)
            {
                return false;
            }

            try
            {
                var editableColumns = from column in Columns.OfType<ExtGridColumn>()
                                      where !(column.ColumnEdit is RepositoryItemPictureEdit)
                                            && column != _checkColumn
                                      where column.ColumnEdit != null || column.RealColumnEdit != null
                                      where column.OptionsColumn.AllowEdit
                                      select column;
                return editableColumns.Any();
            }
            catch (Exception e)
            {
                // Any failure while querying the columns is logged and treated as not editable, so
                // no validation column is added.
                _logger.ErrorException($"Cannot determine if any GridView columns AllowEdit. Assuming NOT AllowEdit.", e);
                return false;
            }
        }

        /// <summary>
        /// Creates the customisation form as a sizable tool window with the configured caption.
        /// </summary>
        /// <returns></returns>
        protected override DevExpress.XtraGrid.Views.Grid.Customization.CustomizationForm CreateCustomizationForm()
        {
            var baseForm = base.CreateCustomizationForm();

            baseForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            baseForm.LookAndFeel.UseWindowsXPTheme = true;
            baseForm.MaximizeBox = false;
            // Falls back to "Customisation" when the configured caption is null, empty or
            // whitespace.
            baseForm.Text = !String.IsNullOrWhiteSpace(CustomisationFormCaption)
                ? CustomisationFormCaption
                : "Customisation";

            return baseForm;
        }

        /// <summary>
        /// Subscribers can override the type-based decision made in IsColumnCurrencyColumn.
        /// </summary>
        public event CheckForCurrencyColumnEventHandler CheckForCurrencyColumn;
        /// <summary>
        /// Subscribers can supply a binding name other than the column's FieldName for amount
        /// lookups.
        /// </summary>
        public event ColumnBindingHandler ColumnBinding;

        /// <summary>
        /// For the check column, read-only checkable rows get the disabled editor and all other
        /// checkable rows get the normal one. Rows that are not IUICheckable keep the column's
        /// default editor.
        /// </summary>
        private void ExtGridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column == _checkColumn)
            {
                var checkable = GetRow(e.RowHandle) as IUICheckable;
                if (checkable != null)
                {
                    e.RepositoryItem = checkable.ReadOnly ? _disabledCheckColumnEdit : _checkColumnEdit;
                }
            }
        }

        public Action<CustomRowCellEditEventArgs> RenderSkinForCellEditing { get; set; }

        /// <summary>
        /// Hyperlink editors return at once, so they receive neither the white editing colours nor
        /// the RenderSkinForCellEditing callback.
        /// </summary>
        private void ExtGridView_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.RepositoryItem is RepositoryItemHyperLinkEdit)
            {
                return;
            }

            if (e.RepositoryItem is RepositoryItemTextEdit)
            {
                // Clearing error checkbox is important.
                SetColumnError(e.Column, "");
            }

            // Returns null unless the column is a currency column and the row exposes an amount
            // property, so the calculator setup applies only to currency cells.
            var propInfoAmount = GetIUIAmountPropertyInfo(
                rowHandle: e.RowHandle,
                column: e.Column as ExtGridColumn);

            if (propInfoAmount != null)
            {
                var amount = GetIUIAmount(propInfoAmount, e.RowHandle);

                if (amount != null)
                {
                    if (e.RepositoryItem is ExtRepositoryItemCalcEdit caculator)
                    {
                        caculator.ShowDropDown = ShowDropDown.Never;
                        caculator.ValidateOnEnterKey = true;
                        // The edit mask takes its culture from the row's amount and its format
                        // from the column's display format, so editing matches how the value is
                        // displayed.
                        caculator.Mask.Culture = CultureHelper.GetCultureInfo(amount);
                        caculator.Mask.EditMask = e.Column.DisplayFormat.FormatString;
                    }
                }
            }

            // This causes the 'white' background to appear for all cells on edit
            e.RepositoryItem.Appearance.Options.UseBackColor = true;
            e.RepositoryItem.Appearance.BackColor = Color.White;
            e.RepositoryItem.Appearance.Options.UseForeColor = true;
            e.RepositoryItem.Appearance.ForeColor = Color.Black;

            // Runs after the white and black defaults are set, so the callback can override them.
            RenderSkinForCellEditing?.Invoke(e);
        }

        private void ExtGridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // The event supplies a list-source index, so it is converted to a row handle before
            // the row's amount is looked up.
            var rowHandle = GetRowHandle(e.ListSourceRowIndex);
            var propInfoAmount = GetIUIAmountPropertyInfo(rowHandle, e.Column as ExtGridColumn);

            if (propInfoAmount == null)
            {
                return;
            }

            if (e.Value == null)
            {
                e.DisplayText = string.Empty;
                return;
            }

            var amount = GetIUIAmount(propInfoAmount, rowHandle);
            if (amount == null)
            {
                return;
            }

            // A decimal cell is shown as the amount projected from that value. When the amount
            // cannot project, the default text is kept. Any other value type is formatted from the
            // row's amount as it is.
            if (e.Value is decimal value)
            {
                var projector = amount as IUIAmountProjector;
                if (projector == null)
                {
                    return;
                }

                amount = projector.GetProjectedAmount(value);
            }

            e.DisplayText = e.Column.DisplayFormat.GetDisplayText(amount);
        }

        /// <summary>
        /// Returns null for a missing column, a null field name or a non-currency column. Otherwise
        /// it looks up the amount property on the row under the column's binding name.
        /// </summary>
        private System.Reflection.PropertyInfo GetIUIAmountPropertyInfo(int rowHandle, ExtGridColumn column)
        {
            if (column == null)
            {
                return null;
            }

            if (column.FieldName == null)
            {
                return null;
            }

            if (!IsColumnCurrencyColumn(column))
            {
                return null;
            }

            var columnBinding = GetColumnBinding(column);

            var row = GetRow(rowHandle);

            return ControlUtilities.GetIUIAmountPropertyInfo(row, columnBinding);
        }

        /// <summary>
        /// Without ColumnBinding subscribers the binding is the column's FieldName. With
        /// subscribers it is whatever BindingName the args hold after they run.
        /// </summary>
        private string GetColumnBinding(ExtGridColumn column)
        {
            if (column == null)
            {
                return null;
            }

            if (ColumnBinding == null)
            {
                return column.FieldName;
            }

            var args = new ColumnBindingArgs(column);

            ColumnBinding(column, args);

            return args.BindingName;
        }

        /// <summary>
        /// By default a column counts as currency when its type is IUIAmount, IUIMutableAmount or
        /// decimal. A CheckForCurrencyColumn subscriber receives that default in the args and may
        /// change it.
        /// </summary>
        private bool IsColumnCurrencyColumn(ExtGridColumn gridColumn)
        {
            //Default support currency columns as columns that return an IUIAmount or IUIMutableAmount
            var defaultResult = gridColumn.ColumnType == typeof(IUIAmount)
                || gridColumn.ColumnType == typeof(IUIMutableAmount)
                || gridColumn.ColumnType == typeof(decimal); //Token support for projections

            var args = new CheckForCurrencyColumnArgs(gridColumn, defaultResult);

            if (CheckForCurrencyColumn == null)
            {
                return defaultResult;
            }

            CheckForCurrencyColumn(this, args);

            return args.ColumnIsCurrencyColumn;
        }

        /// <summary>
        /// Returns null when there is no property or no row object behind the handle.
        /// </summary>
        private IUIAmount GetIUIAmount(System.Reflection.PropertyInfo propInfoAmount, int rowHandle)
        {
            if (propInfoAmount == null)
            {
                return null;
            }

            var row = GetRow(rowHandle);

            if (row == null)
            {
                return null;
            }

            return ControlUtilities.GetIUIAmount(propInfoAmount, row);
        }

        internal delegate void GridControlChangedHandler(GridControl prevControl);
        internal event GridControlChangedHandler GridControlChanged;

        /// <summary>
        /// The base handling runs before subscribers are told about the change, and they receive
        /// the previous control.
        /// </summary>
        protected override void OnGridControlChanged(GridControl prevControl)
        {
            base.OnGridControlChanged(prevControl);

            GridControlChanged?.Invoke(prevControl);
        }

        [DefaultValue(false)]
        public bool HandleDoubleClickAsSingleForGroupRows { get; set; }
    }
}
