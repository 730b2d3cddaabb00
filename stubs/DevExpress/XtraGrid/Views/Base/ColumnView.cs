// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Controls;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// A view of rows and columns over its grid's data source. Rows are known by handles: a data
    /// row's handle is its place among the filtered and sorted rows (0, 1, ...), a group row's
    /// is negative (-1, -2, ... in the order the groups show). The view filters (its filter,
    /// the find text, the data controller's filter), sorts, groups, keeps the focused row and
    /// column and the selection, and edits cells in place through the columns' editors.
    /// </summary>
    public abstract partial class ColumnView : BaseView
    {
        public const int InvalidRowHandle = int.MinValue;

        private readonly DataController _dataController;
        private readonly List<int> _dataRows = new List<int>();
        private readonly Dictionary<int, int> _handleOfSourceRow = new Dictionary<int, int>();
        private readonly List<GroupRowData> _groups = new List<GroupRowData>();
        private readonly List<int> _visibleRows = new List<int>();
        private readonly Dictionary<string, bool> _expandedGroups = new Dictionary<string, bool>();
        private readonly HashSet<int> _selectedSourceRows = new HashSet<int>();
        private readonly HashSet<string> _selectedGroups = new HashSet<string>();
        private readonly Dictionary<GridColumn, KeyValuePair<string, ErrorType>> _columnErrors = new Dictionary<GridColumn, KeyValuePair<string, ErrorType>>();
        private GridColumnCollection _columns;
        private object _dataSource;
        private int _focusedRowHandle = InvalidRowHandle;
        private GridColumn _focusedColumn;
        private CriteriaOperator _viewFilter;
        private string _findFilterText = string.Empty;
        private int _refreshLocks;
        private int _lastRowCount;
        private FindControl _findPanel;

        protected ColumnView()
        {
            _dataController = new DataController(() => RowCount);
            _dataController.ListChanged += (s, e) => OnDataController_ListChanged(s, e);
            _dataController.DataSourceChanged += (s, e) =>
            {
                PopulateColumnsIfEmpty();
                RefreshRows(true);
                OnDataController_DataSourceChanged(s, e);
            };
            _dataController.FilterChanged += (s, e) => RefreshRows();
            SortInfo = new GridColumnSortInfoCollection(this);
            OptionsBehavior.Changed += (s, e) => LayoutChanged();
            OptionsSelection.Changed += (s, e) => OnSelectionOptionsChanged();
            OptionsFilter.Changed += (s, e) => LayoutChanged();
            OptionsFind.Changed += (s, e) => OnFindOptionsChanged();
        }

        public event CustomColumnDataEventHandler CustomUnboundColumnData;

        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        public event FocusedColumnChangedEventHandler FocusedColumnChanged;

        public event CellValueChangedEventHandler CellValueChanged;

        public event CellValueChangedEventHandler CellValueChanging;

        public event CancelEventHandler ShowingEditor;

        public event EventHandler ColumnFilterChanged;

        public event EventHandler<InvalidValueExceptionEventArgs> InvalidValueException;

        public event EventHandler RowCountChanged;

        public event EventHandler DataSourceChanged;

        /// <summary>Raised with the column as sender when its place among the shown columns changes.</summary>
        public event EventHandler ColumnPositionChanged;

        public event ColumnEventHandler ColumnWidthChanged;

        public event CustomRowCellEditEventHandler CustomRowCellEdit;

        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;

        public GridColumnCollection Columns => _columns ?? (_columns = CreateColumnCollection());

        /// <summary>The shown columns in their order.</summary>
        public GridColumnReadOnlyCollection VisibleColumns { get; } = new GridColumnReadOnlyCollection();

        /// <summary>The columns the rows are grouped by, outermost first.</summary>
        public GridColumnReadOnlyCollection GroupedColumns { get; } = new GridColumnReadOnlyCollection();

        public GridColumnSortInfoCollection SortInfo { get; }

        public int GroupCount => SortInfo.GroupCount;

        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();

        public ColumnViewOptionsSelection OptionsSelection { get; } = new ColumnViewOptionsSelection();

        public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();

        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();

        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();

        public DataController DataController => _dataController;

        /// <summary>The list the view shows: its grid control's data source.</summary>
        public object DataSource => _dataSource;

        /// <summary>The number of rows the view shows, group rows included.</summary>
        public int RowCount => _visibleRows.Count;

        /// <summary>The number of data rows that pass the filters.</summary>
        public int DataRowCount => _dataRows.Count;

        public StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditionCollection();

        public int FocusedRowHandle
        {
            get => _focusedRowHandle;
            set => SetFocusedRowHandle(value, true, true);
        }

        public GridColumn FocusedColumn
        {
            get => _focusedColumn;
            set
            {
                if (value != null && (value.View != this || !value.Visible))
                {
                    return;
                }

                if (_focusedColumn == value)
                {
                    return;
                }

                CloseEditor();
                var previous = _focusedColumn;
                _focusedColumn = value;
                FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(previous, value));
                OnFocusedCellChanged();
            }
        }

        /// <summary>The find panel, once the view has shown one.</summary>
        protected FindControl FindPanel => _findPanel;

        internal FindControl FindPanelCore => _findPanel;

        /// <summary>The user closed the find panel (it shows again when asked for).</summary>
        internal bool FindPanelHidden { get; set; }

        public string FindFilterText => _findFilterText;

        public string ActiveFilterString
        {
            get => CriteriaOperator.ToString(ActiveFilterCriteria);
            set => ActiveFilterCriteria = CriteriaOperator.Parse(value);
        }

        /// <summary>
        /// The view's filter: the columns' filters and what concerns no single column, joined by
        /// And. Setting it hands each part that names one column to that column.
        /// </summary>
        public CriteriaOperator ActiveFilterCriteria
        {
            get => GroupOperator.And(Columns.Select(c => c.FilterInfo.FilterCriteria).Concat(new[] { _viewFilter }).ToArray());
            set
            {
                foreach (var column in Columns)
                {
                    column.SetFilterInfoCore(null);
                }

                _viewFilter = null;
                var rest = new List<CriteriaOperator>();
                var parts = value is GroupOperator group && group.OperatorType == GroupOperatorType.And ? group.Operands.ToList() : new List<CriteriaOperator> { value };
                foreach (var part in parts.Where(p => !ReferenceEquals(p, null)))
                {
                    var names = CriteriaColumns.PropertyNames(part).Distinct().ToList();
                    var column = names.Count == 1 ? Columns.ColumnByFieldName(names[0]) : null;
                    if (column != null && ReferenceEquals(column.FilterInfo.FilterCriteria, null))
                    {
                        column.SetFilterInfoCore(new ColumnFilterInfo(part));
                    }
                    else
                    {
                        rest.Add(part);
                    }
                }

                _viewFilter = GroupOperator.And(rest.ToArray());
                OnActiveFilterChanged(this, EventArgs.Empty);
            }
        }

        public bool IsValidRowHandle(int rowHandle)
        {
            return IsDataRow(rowHandle) || IsGroupRow(rowHandle) || IsExtraRowShown(rowHandle);
        }

        public bool IsDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < _dataRows.Count;

        public bool IsGroupRow(int rowHandle) => rowHandle < 0 && rowHandle >= -_groups.Count;

        public bool IsNewItemRow(int rowHandle) => rowHandle == GridControl.NewItemRowHandleValue;

        public object GetRow(int rowHandle)
        {
            return IsDataRow(rowHandle) ? _dataController.GetListSourceRow(_dataRows[rowHandle]) : null;
        }

        public object GetFocusedRow() => GetRow(_focusedRowHandle);

        /// <summary>The handle of the row at a data source index, or InvalidRowHandle when it is filtered out.</summary>
        public int GetRowHandle(int dataSourceIndex)
        {
            return _handleOfSourceRow.TryGetValue(dataSourceIndex, out var handle) ? handle : InvalidRowHandle;
        }

        public int GetDataSourceRowIndex(int rowHandle) => IsDataRow(rowHandle) ? _dataRows[rowHandle] : -1;

        /// <summary>The handle of the row shown at a position, or InvalidRowHandle past the end.</summary>
        public int GetVisibleRowHandle(int visibleIndex)
        {
            return visibleIndex >= 0 && visibleIndex < _visibleRows.Count ? _visibleRows[visibleIndex] : InvalidRowHandle;
        }

        /// <summary>The position a row shows at, or -1 when it is not shown (filtered out, in a collapsed group).</summary>
        public int GetVisibleIndex(int rowHandle) => _visibleRows.IndexOf(rowHandle);

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (column == null)
            {
                return null;
            }

            if (IsDataRow(rowHandle))
            {
                return GetListSourceRowCellValue(_dataRows[rowHandle], column);
            }

            if (IsGroupRow(rowHandle))
            {
                var group = _groups[-rowHandle - 1];
                return group.Column == column ? group.Value : null;
            }

            return rowHandle == GridControl.AutoFilterRowHandleValue ? column.FilterInfo.Value : null;
        }

        /// <summary>Writes a cell: to the row's property, or through CustomUnboundColumnData for an unbound column.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (column == null)
            {
                return;
            }

            if (rowHandle == GridControl.AutoFilterRowHandleValue)
            {
                SetAutoFilterValue(column, value);
                return;
            }

            if (!IsDataRow(rowHandle))
            {
                return;
            }

            var sourceIndex = _dataRows[rowHandle];
            var row = _dataController.GetListSourceRow(sourceIndex);
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, sourceIndex, row, value, false));
            }
            else
            {
                var property = _dataController.FindProperty(column.FieldName);
                if (property == null || property.IsReadOnly)
                {
                    return;
                }

                property.SetValue(row, ConvertValue(value, property.PropertyType));
            }

            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            InvalidateView();
        }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            if (column == null)
            {
                return string.Empty;
            }

            var value = GetRowCellValue(rowHandle, column);
            return GetDisplayText(column, value, IsDataRow(rowHandle) ? _dataRows[rowHandle] : -1, IsGroupRow(rowHandle) ? rowHandle : InvalidRowHandle);
        }

        public void SelectRow(int rowHandle)
        {
            if (!OptionsSelection.MultiSelect)
            {
                FocusedRowHandle = rowHandle;
                return;
            }

            if (SetSelected(rowHandle, true))
            {
                InvalidateView();
            }
        }

        public void UnselectRow(int rowHandle)
        {
            if (SetSelected(rowHandle, false))
            {
                InvalidateView();
            }
        }

        /// <summary>Selects every row, group rows included (with multi-selection on).</summary>
        public void SelectAll()
        {
            if (!OptionsSelection.MultiSelect)
            {
                return;
            }

            foreach (var handle in AllRowHandles())
            {
                SetSelected(handle, true);
            }

            InvalidateView();
        }

        public void ClearSelection()
        {
            _selectedSourceRows.Clear();
            _selectedGroups.Clear();
            InvalidateView();
        }

        public bool IsRowSelected(int rowHandle)
        {
            if (!OptionsSelection.MultiSelect)
            {
                return rowHandle == _focusedRowHandle && IsValidRowHandle(rowHandle);
            }

            return IsDataRow(rowHandle) ? _selectedSourceRows.Contains(_dataRows[rowHandle]) : IsGroupRow(rowHandle) && _selectedGroups.Contains(_groups[-rowHandle - 1].Key);
        }

        /// <summary>The selected rows' handles in the order they show (the focused row without multi-selection).</summary>
        public int[] GetSelectedRows()
        {
            if (!OptionsSelection.MultiSelect)
            {
                return IsValidRowHandle(_focusedRowHandle) ? new[] { _focusedRowHandle } : new int[0];
            }

            return AllRowHandles().Where(IsRowSelected).ToArray();
        }

        public int SelectedRowsCount => GetSelectedRows().Length;

        /// <summary>Rebuilds the rows from the data source and redraws.</summary>
        public void RefreshData()
        {
            RefreshRows();
        }

        public void RefreshRow(int rowHandle)
        {
            // The row handle is ignored and the whole view is only redrawn, while the real
            // RefreshRow updates just the given row.
            InvalidateView();
        }

        public void RefreshRowCell(int rowHandle, GridColumn column)
        {
            // The row handle and column are ignored and the whole view is redrawn, while the real
            // RefreshRowCell updates just that one cell.
            InvalidateView();
        }

        /// <summary>Applies the find text: rows whose shown text in a searched column contains it stay.</summary>
        public void ApplyFindFilter(string filter)
        {
            _findFilterText = filter ?? string.Empty;
            _findPanel?.SetFindText(_findFilterText);
            RefreshRows();
            ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Filters the rows again by the columns' filters.</summary>
        public void ApplyColumnsFilter()
        {
            RefreshRows();
        }

        /// <summary>Marks a column's cell in the focused row with an error, shown as an icon with the text as its hint.</summary>
        public void SetColumnError(GridColumn column, string errorText)
        {
            SetColumnError(column, errorText, string.IsNullOrEmpty(errorText) ? ErrorType.None : ErrorType.Default);
        }

        public void SetColumnError(GridColumn column, string errorText, ErrorType errorType)
        {
            // A null column does nothing in this stub, unlike DevExpress, where a null column sets
            // the error for the whole focused row.
            if (column == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(errorText) || errorType == ErrorType.None)
            {
                _columnErrors.Remove(column);
            }
            else
            {
                _columnErrors[column] = new KeyValuePair<string, ErrorType>(errorText, errorType);
            }

            InvalidateView();
        }

        public string GetColumnError(GridColumn column)
        {
            // A null column gives an empty string here, while in DevExpress a null column reads
            // the error set for the whole row.
            return column != null && _columnErrors.TryGetValue(column, out var error) ? error.Key : string.Empty;
        }

        public ErrorType GetColumnErrorType(GridColumn column)
        {
            return column != null && _columnErrors.TryGetValue(column, out var error) ? error.Value : ErrorType.None;
        }

        /// <summary>Gives the column its place among the shown columns (shifting the others); -1 hides it.</summary>
        public void SetColumnVisibleIndex(GridColumn column, int newIndex)
        {
            if (column == null || column.View != this)
            {
                return;
            }

            var shown = VisibleColumns.Where(c => c != column).ToList();
            if (newIndex >= 0)
            {
                shown.Insert(Math.Min(newIndex, shown.Count), column);
            }
            else
            {
                column.SetVisibleIndexCore(-1);
                if (_focusedColumn == column)
                {
                    FocusedColumn = null;
                }
            }

            var moved = newIndex < 0 || column.VisibleIndex != shown.IndexOf(column);
            for (var i = 0; i < shown.Count; i++)
            {
                shown[i].SetVisibleIndexCore(i);
            }

            UpdateVisibleColumns();
            if (moved)
            {
                OnColumnPositionChanged(column);
            }
        }

        protected virtual GridColumnCollection CreateColumnCollection()
        {
            return new GridColumnCollection(this);
        }

        /// <summary>Makes the find panel when the view first shows it.</summary>
        protected virtual FindControl CreateFindPanel(object findPanelProperties)
        {
            return new FindControl(this, findPanelProperties);
        }

        /// <summary>The columns the find text searches: the shown columns named by OptionsFind.FindFilterColumns ("*" for all).</summary>
        protected virtual List<IDataColumnInfo> GetFindToColumnsCollection()
        {
            var names = OptionsFind.FindFilterColumns;
            var all = string.IsNullOrEmpty(names) || names == "*";
            var fields = all ? null : new HashSet<string>(names.Split(';').Select(n => n.Trim()));
            return VisibleColumns.Where(c => all || fields.Contains(c.FieldName)).Cast<IDataColumnInfo>().ToList();
        }

        /// <summary>Called when the view's filter changed: filters the rows again and raises ColumnFilterChanged.</summary>
        protected virtual void OnActiveFilterChanged(object sender, EventArgs e)
        {
            RefreshRows();
            ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Called when the data source's list changed: takes the rows again.</summary>
        protected virtual void OnDataController_ListChanged(object sender, ListChangedEventArgs e)
        {
            RefreshRows();
        }

        /// <summary>Called when the view got another data source, once its rows are taken (the first focused): raises DataSourceChanged.</summary>
        protected virtual void OnDataController_DataSourceChanged(object sender, EventArgs e)
        {
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises CellValueChanging while an editor's value changes, before it is posted.</summary>
        protected virtual void RaiseCellValueChanging(CellValueChangedEventArgs e)
        {
            CellValueChanging?.Invoke(this, e);
        }

        /// <summary>Raises FocusedRowChanged.</summary>
        protected virtual void RaiseFocusedRowChanged(int prevFocused, int focusedRowHandle)
        {
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prevFocused, focusedRowHandle));
        }

        /// <summary>Raises InvalidValueException; true when the handler let the value be ignored.</summary>
        internal bool RaiseInvalidValueException(InvalidValueExceptionEventArgs e)
        {
            InvalidValueException?.Invoke(this, e);
            return e.ExceptionMode == ExceptionMode.Ignore || e.ExceptionMode == ExceptionMode.NoAction;
        }

        internal override void SetDataSource(object dataSource)
        {
            CloseEditor();
            _dataSource = dataSource;
            if (ReferenceEquals(_dataController.DataSource, dataSource))
            {
                return;
            }

            _dataController.DataSource = dataSource;
        }

        internal void RaiseCellValueChangingCore(CellValueChangedEventArgs e) => RaiseCellValueChanging(e);

        internal bool RaiseShowingEditor()
        {
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            return !e.Cancel;
        }

        internal RepositoryItem RaiseCustomRowCellEdit(int rowHandle, GridColumn column, RepositoryItem item, bool forEditing)
        {
            var handler = forEditing ? CustomRowCellEditForEditing : CustomRowCellEdit;
            if (handler == null)
            {
                return item;
            }

            var e = new CustomRowCellEditEventArgs(rowHandle, column, item, GetRowCellValue(rowHandle, column));
            handler(this, e);
            return e.RepositoryItem ?? item;
        }

        /// <summary>Raises ColumnPositionChanged for a column and lays the view out again.</summary>
        internal void OnColumnPositionChanged(GridColumn column)
        {
            UpdateVisibleColumns();
            ColumnPositionChanged?.Invoke(column, EventArgs.Empty);
            LayoutChanged();
        }

        internal virtual void OnColumnWidthChanged(GridColumn column)
        {
            ColumnWidthChanged?.Invoke(this, new ColumnEventArgs(column));
            LayoutChanged();
        }

        internal void OnColumnAdded(GridColumn column)
        {
            if (column.VisibleIndex >= 0)
            {
                var index = column.VisibleIndex;
                column.SetVisibleIndexCore(-1);
                SetColumnVisibleIndex(column, index);
            }

            if (column.GroupIndex >= 0)
            {
                var groupIndex = column.GroupIndex;
                column.SetGroupIndexCore(-1);
                SortInfo.SetGroupIndex(column, groupIndex);
            }
            else if (column.SortOrder != ColumnSortOrder.None)
            {
                SortInfo.SetSortOrder(column, column.SortOrder, true);
            }

            UpdateVisibleColumns();
            LayoutChanged();
        }

        internal void OnColumnRemoved(GridColumn column)
        {
            if (_focusedColumn == column)
            {
                _focusedColumn = null;
            }

            _columnErrors.Remove(column);
            if (SortInfo.Any(s => s.Column == column))
            {
                SortInfo.Remove(column);
            }

            if (column.Visible)
            {
                column.SetVisibleIndexCore(-1);
                var shown = VisibleColumns.Where(c => c != column).ToList();
                for (var i = 0; i < shown.Count; i++)
                {
                    shown[i].SetVisibleIndexCore(i);
                }
            }

            UpdateVisibleColumns();
            LayoutChanged();
        }

        internal void OnColumnDataChanged(GridColumn column)
        {
            InvalidateView();
        }

        internal void OnColumnAppearanceChanged(GridColumn column)
        {
            LayoutChanged();
        }

        internal void OnColumnFilterChanged(GridColumn column)
        {
            OnActiveFilterChanged(this, EventArgs.Empty);
        }

        internal void OnColumnSortChanged(GridColumn column)
        {
            SortInfo.SetSortOrder(column, column.SortOrder, true);
        }

        internal void SetColumnGroupIndex(GridColumn column, int groupIndex)
        {
            if (column.GroupIndex == groupIndex)
            {
                return;
            }

            SortInfo.SetGroupIndex(column, groupIndex);
        }

        /// <summary>Takes the sorting and grouping from SortInfo into the columns and regroups the rows.</summary>
        internal virtual void OnSortInfoChanged(List<GridColumn> columnsBefore)
        {
            var groupsBefore = GroupedColumns.ToList();
            foreach (var column in columnsBefore.Concat(Columns).Distinct())
            {
                column.SetSortOrderCore(ColumnSortOrder.None);
                column.SetGroupIndexCore(-1);
            }

            var index = 0;
            foreach (var info in SortInfo)
            {
                info.Column.SetSortOrderCore(info.SortOrder);
                if (index < SortInfo.GroupCount)
                {
                    info.Column.SetGroupIndexCore(index);
                }

                index++;
            }

            // The grouped columns are the new ones by the time the rows start to regroup.
            var groupsAfter = SortInfo.GroupColumns.ToList();
            var groupingChanged = !groupsBefore.SequenceEqual(groupsAfter);
            GroupedColumns.Set(groupsAfter);
            if (groupingChanged)
            {
                OnStartGrouping();
            }

            UpdateVisibleColumns();
            RefreshRows();
            if (groupingChanged)
            {
                OnEndGrouping();
            }
        }

        internal virtual void OnStartGrouping()
        {
        }

        internal virtual void OnEndGrouping()
        {
        }

        /// <summary>
        /// This empty body leaves the column's width unchanged, whereas the real best fit sizes a
        /// column to fit its content.
        /// </summary>
        internal virtual void BestFitColumn(GridColumn column)
        {
        }

        /// <summary>The type of a column's values: its property's type, its unbound type, or object.</summary>
        internal Type GetColumnType(GridColumn column)
        {
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                return GridColumn.UnboundTypeToType(column.UnboundType);
            }

            return _dataController.FindProperty(column.FieldName)?.PropertyType ?? typeof(object);
        }

        /// <summary>The editor a column of the type shows its values with when it has none of its own.</summary>
        internal RepositoryItem GetDefaultEditor(Type type)
        {
            return DefaultEditors.For(type);
        }

        /// <summary>A cell's value by the row's data source index.</summary>
        internal object GetListSourceRowCellValue(int sourceIndex, GridColumn column)
        {
            var row = _dataController.GetListSourceRow(sourceIndex);
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                var e = new CustomColumnDataEventArgs(column, sourceIndex, row, null, true);
                CustomUnboundColumnData?.Invoke(this, e);
                return e.Value;
            }

            var property = _dataController.FindProperty(column.FieldName);
            return row == null || property == null ? null : property.GetValue(row);
        }

        internal object GetListSourceRowCellValue(int sourceIndex, string fieldName)
        {
            var column = Columns.ColumnByFieldName(fieldName);
            if (column != null)
            {
                return GetListSourceRowCellValue(sourceIndex, column);
            }

            var row = _dataController.GetListSourceRow(sourceIndex);
            var property = _dataController.FindProperty(fieldName);
            return row == null || property == null ? null : property.GetValue(row);
        }

        /// <summary>The text shown for a value: the column's display format or its editor's, then CustomColumnDisplayText.</summary>
        internal string GetDisplayText(GridColumn column, object value, int sourceIndex, int groupRowHandle)
        {
            string text;
            if (column.DisplayFormat.FormatType != DevExpress.Utils.FormatType.None && !string.IsNullOrEmpty(column.DisplayFormat.FormatString))
            {
                text = column.DisplayFormat.GetDisplayText(value);
            }
            else
            {
                text = column.RealColumnEdit.GetDisplayText(value);
            }

            if (CustomColumnDisplayText == null)
            {
                return text;
            }

            var e = new CustomColumnDisplayTextEventArgs(column, value, text, sourceIndex, groupRowHandle);
            CustomColumnDisplayText(this, e);
            return e.DisplayText ?? string.Empty;
        }

        internal List<int> VisibleRowHandles => _visibleRows;

        internal GroupRowData GetGroup(int rowHandle) => IsGroupRow(rowHandle) ? _groups[-rowHandle - 1] : null;

        /// <summary>Redraws without laying out again.</summary>
        internal void InvalidateView()
        {
            if (!IsLockUpdate)
            {
                GridControl?.Invalidate();
            }
        }

        internal virtual void OnFocusedCellChanged()
        {
            InvalidateView();
        }

        internal virtual bool IsExtraRowShown(int rowHandle) => false;

        internal virtual void SetAutoFilterValue(GridColumn column, object value)
        {
        }

        internal void ShowFindPanelCore()
        {
            EnsureFindPanel();
            LayoutChanged();
        }

        /// <summary>Makes the find panel through CreateFindPanel the first time the view shows it.</summary>
        internal FindControl EnsureFindPanel()
        {
            if (_findPanel == null)
            {
                _findPanel = CreateFindPanel(null);
                // Made hidden: the view info shows it once it sits in the grid, so the panel hears
                // VisibleChanged as it appears.
                _findPanel.Visible = false;
                _findPanel.SetFindText(_findFilterText);
            }

            return _findPanel;
        }

        private void OnFindOptionsChanged()
        {
            LayoutChanged();
        }

        private void OnSelectionOptionsChanged()
        {
            if (!OptionsSelection.MultiSelect)
            {
                _selectedSourceRows.Clear();
                _selectedGroups.Clear();
            }

            InvalidateView();
        }

        private IEnumerable<int> AllRowHandles()
        {
            return _groups.Count == 0 ? _visibleRows : AllRowHandles(_groups.Where(g => g.Parent == null));
        }

        private IEnumerable<int> AllRowHandles(IEnumerable<GroupRowData> groups)
        {
            foreach (var group in groups)
            {
                yield return group.Handle;
                foreach (var child in group.Children.Count > 0 ? AllRowHandles(group.Children) : Enumerable.Range(group.FirstDataRow, group.DataRowCount))
                {
                    yield return child;
                }
            }
        }

        private bool SetSelected(int rowHandle, bool selected)
        {
            if (IsDataRow(rowHandle))
            {
                return selected ? _selectedSourceRows.Add(_dataRows[rowHandle]) : _selectedSourceRows.Remove(_dataRows[rowHandle]);
            }

            if (IsGroupRow(rowHandle))
            {
                var key = _groups[-rowHandle - 1].Key;
                return selected ? _selectedGroups.Add(key) : _selectedGroups.Remove(key);
            }

            return false;
        }

        internal void UpdateVisibleColumns()
        {
            VisibleColumns.Set(Columns.Where(c => c.Visible).OrderBy(c => c.Fixed == FixedStyle.Left ? 0 : c.Fixed == FixedStyle.Right ? 2 : 1).ThenBy(c => c.VisibleIndex));
        }

        private void PopulateColumnsIfEmpty()
        {
            if (Columns.Count > 0 || !OptionsBehavior.AutoPopulateColumns || _dataController.DataSource == null)
            {
                return;
            }

            foreach (PropertyDescriptor property in _dataController.Properties)
            {
                if (!property.IsBrowsable)
                {
                    continue;
                }

                var column = Columns.CreateColumnCore();
                column.FieldName = property.Name;
                column.Caption = property.DisplayName;
                Columns.Add(column);
                column.Visible = true;
            }
        }

        private static object ConvertValue(object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }

            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
            {
                return value;
            }

            if (target.IsEnum)
            {
                return value is string text ? Enum.Parse(target, text) : Enum.ToObject(target, value);
            }

            if (value is string s && string.IsNullOrWhiteSpace(s) && Nullable.GetUnderlyingType(type) != null)
            {
                return null;
            }

            return Convert.ChangeType(value, target, System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}
