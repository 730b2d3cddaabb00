/*
 * Saves and restores per-view extras (group panel and auto-filter row visibility, non-searchable
 * columns, grouped columns) through an XML file, and keeps the find panel's column list in step
 * with each column's searchable flag. The loaded state is cached by file name and reapplied
 * through ProcessExtrasState, which also wires up the column events that rebuild the find settings
 * and raise RequireSaveExtras. The auto-filter row is extended so numeric and date columns accept
 * comparison prefixes and "a-b" ranges, and text can use leading wildcard characters. Filter
 * editor dialogs can be narrowed and their menus filtered. When highlighting is on, each active
 * filter change rebuilds a per-field list of the criteria that apply to it, and row validation
 * results are kept per row object.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraFilterEditor;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.FilterEditor;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public partial class ExtGridView : GridView
    {
        /// <summary>
        /// Order is cache, then disk (seeding the file from the previous version's layout folder
        /// when it is absent), then defaults; whichever state is found is applied to the view
        /// before it is cached and returned.
        /// </summary>
        public GridExtras LoadGridExtras()
        {
            FileStream readStream = null;
            var fileName = GetGridExtrasFileName();

            try
            {
                // A cached copy skips the disk read, but ProcessExtrasState below still runs, so
                // the view is brought back to the cached state on every call.
                var gridExtras = GetCachedGridExtras(fileName);
                if (gridExtras == null)
                {
                    if (!Exists(fileName))
                    {
                        // A failed or skipped copy leaves no file, and the File.Exists check below
                        // then falls through to defaults.
                        TryCopyGridExtrasFromMostPreviousVersion(fileName);
                    }

                    if (!File.Exists(fileName))
                    {
                        // With no file the view keeps its own panels, and its columns are
                        // followed as for a loaded file.
                        gridExtras = new GridExtras { IsShowingGroupingPanel = OptionsView.ShowGroupPanel, IsShowingAutoFilterRow = OptionsView.ShowAutoFilterRow };
                    }
                    else
                    {
                        var serializer = new XmlSerializer(typeof(GridExtras));

                        // The stream is kept in an outer variable so the finally block can close
                        // it whether or not deserialization throws.
                        readStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                        gridExtras = (GridExtras)serializer.Deserialize(readStream);
                    }
                }

                ProcessExtrasState(gridExtras);
                CacheGridExtras(fileName, gridExtras);
                return gridExtras;
            }
            catch (Exception ex)
            {
                // A file that does not deserialize (XmlSerializer throws InvalidOperationException) is
                // removed, so it is not read again. Other failures leave it; defaults are returned.
                if (ex is SerializationException || ex is InvalidOperationException)
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }

                // The defaults returned here are not applied to the view and not cached, so the
                // next call tries the file again unless it was deleted above.
                return new GridExtras();
            }
            finally
            {
                if (readStream != null)
                {
                    readStream.Close();
                }
            }
        }

        /// <summary>
        /// The name is built from the current context's saved layout path; with no context an empty
        /// string is returned in its place.
        /// </summary>
        private string GetGridExtrasFileName()
        {
            var context = GetCurrentContext();
            if (context == null)
            {
                return string.Empty;
            }

            return BuildFileName(context.GetSavedLayoutPath(), "GridExtras", false);
        }

        /// <summary>
        /// Copies only when a previous layout path is set and the file exists there; File.Copy is
        /// called without overwrite, and any failure is swallowed.
        /// </summary>
        private void TryCopyGridExtrasFromMostPreviousVersion(string gridExtrasFileName)
        {
            if (string.IsNullOrWhiteSpace(PreviousVersionSavedLayoutPath))
            {
                return;
            }

            var previousVersionGridExtrasFileName = BuildFileName(PreviousVersionSavedLayoutPath, "GridExtras", false);
            if (!Exists(previousVersionGridExtrasFileName))
            {
                return;
            }

            try
            {
                File.Copy(previousVersionGridExtrasFileName, gridExtrasFileName);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Builds the state to persist from the live view: panel flags are always captured, while
        /// the column lists are filled only when their matching Allow* switch is on.
        /// </summary>
        private GridExtras GetExtrasState(bool? isShowInactiveChecked)
        {
            var extrasState = new GridExtras
            {
                IsShowingGroupingPanel = OptionsView.ShowGroupPanel,
                IsShowingAutoFilterRow = OptionsView.ShowAutoFilterRow,
                IsShowInactiveChecked = isShowInactiveChecked
            };

            if (!AllowSearchableColumnCustomisation && !AllowGroupStatePersistence)
            {
                return extrasState;
            }

            // Only ExtGridColumn columns carry the searchable flag; plain GridColumn entries are
            // skipped.
            var columns = Columns.OfType<ExtGridColumn>();

            foreach (var column in columns)
            {
                if (AllowSearchableColumnCustomisation)
                {
                    if (!column.IsSearchable)
                    {
                        extrasState.NonSearchableColumns.Add(column.FieldName);
                    }
                }
            }

            if (!AllowGroupStatePersistence)
            {
                return extrasState;
            }

            // GroupedColumns is already in group order, so the stored list keeps that order;
            // ProcessExtrasState relies on it when rebuilding SortInfo.
            var groupedColumns = GroupedColumns.OfType<ExtGridColumn>();

            foreach (var column in groupedColumns)
            {
                extrasState.GroupedColumns.Add(new GroupedColumnInfo
                {
                    FieldName = column.FieldName,
                    GroupIndex = column.GroupIndex,
                    ColumnSortOrder = column.SortOrder
                });
            }

            return extrasState;
        }

        /// <summary>
        /// Applies a loaded state to the view. Column searchability can only be turned off here:
        /// columns not listed keep their current flag. Stored grouped fields with no matching
        /// column are dropped.
        /// </summary>
        private void ProcessExtrasState(GridExtras extrasState)
        {
            OptionsView.ShowGroupPanel = extrasState.IsShowingGroupingPanel;
            OptionsView.ShowAutoFilterRow = extrasState.IsShowingAutoFilterRow;
            var columnsToGroup = new List<ExtGridColumn>(extrasState.GroupedColumns.Count);

            foreach (var column in Columns)
            {
                var extColumn = column as ExtGridColumn;
                if (extColumn == null)
                {
                    continue;
                }

                if (AllowSearchableColumnCustomisation)
                {
                    // Field names are matched with ordinal string equality, so a renamed or
                    // differently cased field is not found.
                    if (extrasState.NonSearchableColumns.FirstOrDefault(a => string.Equals(a, extColumn.FieldName)) != null)
                    {
                        extColumn.IsSearchable = false;
                    }
                }
            }

            if (AllowGroupStatePersistence)
            {
                foreach (var column in extrasState.GroupedColumns)
                {
                    var extColumn = Columns.FirstOrDefault(a => string.Equals(a.FieldName, column.FieldName)) as ExtGridColumn;
                    if (extColumn == null)
                    {
                        continue;
                    }

                    // The stored GroupIndex and SortOrder are written to the column first, and
                    // SortOrder is then read back below to build the sort entries.
                    extColumn.GroupIndex = column.GroupIndex;
                    extColumn.SortOrder = column.ColumnSortOrder;
                    columnsToGroup.Add(extColumn);
                }
            }


            if (columnsToGroup.Count > 0)
            {
                var columnsSortInfo = new List<GridColumnSortInfo>(columnsToGroup.Count);
                columnsSortInfo.AddRange(
                    columnsToGroup.Select(
                        a => new GridColumnSortInfo(a, a.SortOrder)));
                // The second argument is the group count; because every entry is a grouped column,
                // the previous sorting and grouping are replaced. Example: stored fields A (index
                // 0) and B (index 1) give sort entries [A, B], both grouped.
                SortInfo.ClearAndAddRange(columnsSortInfo.ToArray(), columnsToGroup.Count);
            }

            if (AllowSearchableColumnCustomisation)
            {
                // Subscribing here means later changes to a column's searchable flag rebuild the
                // find settings and ask for the extras to be saved.
                SubscribeColumnEvents();
            }

            // Runs whether or not customisation is allowed, so the find columns always match the
            // current visible columns.
            SetSearchableFields();
        }

        /// <summary>
        /// Hooks each ExtGridColumn's IsSearchableChanged; UnsubscribeColumnEvents is the matching
        /// detach and checks the same switch.
        /// </summary>
        private void SubscribeColumnEvents()
        {
            if (!AllowSearchableColumnCustomisation)
            {
                return;
            }

            foreach (var column in Columns)
            {
                var extColumn = column as ExtGridColumn;
                if (extColumn == null)
                {
                    continue;
                }

                extColumn.IsSearchableChanged += extGridColumn_ColumnPropertyChanged;
            }
        }

        /// <summary>
        /// Toggles the flag of the column whose context menu is open; does nothing while
        /// _menuItemFeedback is set or when no column is recorded.
        /// </summary>
        private void OnSearchableChecked(object sender, EventArgs e)
        {
            if (_menuItemFeedback || _currentContextMenuColumn == null)
            {
                return;
            }

            _currentContextMenuColumn.IsSearchable = !_currentContextMenuColumn.IsSearchable;
        }
        
        /// <summary>
        /// Raised with no arguments after a column's searchable flag changes and the find settings
        /// have been rebuilt; a subscriber can then persist the extras.
        /// </summary>
        public event RequireSaveExtrasEventHandler RequireSaveExtras;

        /// <summary>
        /// Order matters: find settings and filters are refreshed first, so whatever handles
        /// RequireSaveExtras sees the updated view.
        /// </summary>
        private void extGridColumn_ColumnPropertyChanged(ExtGridColumn.ExtrasColumnPropertyChangedArgs e)
        {
            SetSearchableFieldsAndApplyFindAndColumnFilters();
            if (RequireSaveExtras == null)
            {
                return;
            }

            RequireSaveExtras();
        }

        /// <summary>
        /// Rebuilding FindFilterColumns alone does not re-run an existing search, so the find text
        /// is applied again to use the new column set.
        /// </summary>
        private void SetSearchableFieldsAndApplyFindAndColumnFilters()
        {
            SetSearchableFields();

            if (!string.IsNullOrEmpty(FindFilterText))
            {
                ApplyFindFilter(FindFilterText);
            }
            if (string.IsNullOrWhiteSpace(ActiveFilterString))
            {
                return;
            }

            // Column filters are applied again only when an active filter string exists; a blank
            // filter returns early.
            ApplyColumnsFilter();
        }

        /// <summary>
        /// Builds the find panel's column list as field names joined by ";". Example: visible
        /// columns A (searchable), B (not searchable) and the drill-down column give "A". No
        /// qualifying column gives an empty string.
        /// </summary>
        private void SetSearchableFields()
        {
            var searchableFields = new List<string>(VisibleColumns.Count);
            foreach (var column in VisibleColumns)
            {
                var extColumn = column as ExtGridColumn;
                if (extColumn == null)
                {
                    continue;
                }

                // The drill-down and validation indicator columns are service columns and are
                // always left out, whatever their flag says.
                if (!extColumn.IsSearchable || extColumn == _drilldownColumn || extColumn == _validationBlinkyColumn)
                {
                    continue;
                }

                searchableFields.Add(extColumn.FieldName);
            }

            OptionsFind.FindFilterColumns = string.Join(";", searchableFields);
        }

        private void UnsubscribeColumnEvents()
        {
            if (!AllowSearchableColumnCustomisation)
            {
                return;
            }

            foreach (var column in Columns)
            {
                var extColumn = column as ExtGridColumn;
                if (extColumn == null)
                {
                    continue;
                }

                extColumn.IsSearchableChanged -= extGridColumn_ColumnPropertyChanged;
            }
        }

        /// <summary>
        /// Results are keyed by the row object, not the row handle, so they stay with the row when
        /// sorting or filtering moves it; a second call for the same row replaces the earlier
        /// results.
        /// </summary>
        public void InjectValidationErrors(int dataSourceIndex, IEnumerable<IUIValidationResult> results)
        {
            var rowHandle = GetRowHandle(dataSourceIndex);
            rowValidationResults[GetRow(rowHandle)] = results;
            // Only the validation indicator cell of that row is redrawn.
            RefreshRowCell(rowHandle, _validationBlinkyColumn);
        }

        /// <summary>
        /// Stored results are removed under rowValidationResultsLock: either just the focused row's
        /// entry or all of them. Every column's error is cleared in both cases.
        /// </summary>
        public void ClearValidationErrors(bool focusedRowOnly)
        {
            lock (rowValidationResultsLock)
            {
                if (focusedRowOnly)
                {
                    rowValidationResults.TryRemove(GetFocusedRow(), out _);
                }
                else
                {
                    rowValidationResults.Clear();
                }
            }

            foreach (GridColumn column in Columns)
            {
                SetColumnError(column, null);
            }
        }

        /// <summary>
        /// Reinterprets an auto-filter value the helper cannot parse. Only for an ExtGridColumn
        /// with a default filter mode, a non-null value and a Default condition: a string not
        /// starting with "&gt;", "&lt;" or "=" becomes a valid BeginsWith result. Example: "abc"
        /// becomes BeginsWith "abc", while "&gt;5" is returned unchanged.
        /// </summary>
        protected override IAutoFilterParseResult<GridColumn> ParseAutoFilter(GridColumn column)
        {
            var parseResult = FilterHelper.ParseCriteriaOperator(column.FilterInfo.FilterCriteria);
            var extColumn = column as ExtGridColumn;
            if (extColumn != null && extColumn.DefaultFilterMode != null && !parseResult.IsValid && column.FilterInfo.Value != null)
            {
                if (parseResult.Condition == ColumnAutoFilterCondition.Default)
                {
                    if (column.FilterInfo.Value is string)
                    {
                        var value = (string)column.FilterInfo.Value;
                        if (value.StartsWith(">") || value.StartsWith("<") || value.StartsWith("="))
                        {
                            return parseResult;
                        }

                        parseResult = new LocalAutoFilterParseResult
                        {
                            Column = extColumn,
                            IsValid = true,
                            Condition = ColumnAutoFilterCondition.BeginsWith,
                            Value = column.FilterInfo.Value
                        };
                    }
                }
            }

            return parseResult;
        }

        /// <summary>
        /// Turns the auto-filter row text into a criterion. Text columns and '*'-prefixed text use
        /// the base logic, plain numbers use the base logic, and comparison prefixes or "a-b"
        /// ranges on numeric or date columns produce BinaryOperator or BetweenOperator. A null
        /// return means no criterion is built for this text.
        /// </summary>
        protected override CriteriaOperator CreateAutoFilterCriterion(GridColumn column, AutoFilterCondition condition, object obj, string columnAutoFilterText)
        {
            var extColumn = column as ExtGridColumn;
            var useDefaultColumnFilterMode = extColumn != null && extColumn.DefaultFilterMode != null;
            // The column is first reset to its default mode, because the wildcard branch below may
            // have switched it to DisplayText on an earlier call.
            if (useDefaultColumnFilterMode && extColumn.DefaultFilterMode != column.FilterMode)
            {
                column.FilterMode = extColumn.DefaultFilterMode.Value;
            }

            var isNumericOrDateColumn = column.ColumnType == typeof(DateTime)
                || column.ColumnType == typeof(DateTime?)
                || column.ColumnType == typeof(decimal)
                || column.ColumnType == typeof(decimal?)
                || column.ColumnType == typeof(double)
                || column.ColumnType == typeof(double?);

            // Blank text, '*'-prefixed text or a non-numeric, non-date column goes to the base
            // logic. On numeric and date columns only a '*' prefix reaches this branch.
            if (string.IsNullOrWhiteSpace(columnAutoFilterText) || columnAutoFilterText.StartsWith("*") || !isNumericOrDateColumn)
            {
                if (!string.IsNullOrWhiteSpace(columnAutoFilterText))
                {
                    // A leading "*", "%" or "_" is stripped and the condition becomes Contains.
                    // Example: "*abc" filters on Contains "abc", and with a default mode it
                    // matches against the displayed text.
                    if (columnAutoFilterText.StartsWith("*" ) || columnAutoFilterText.StartsWith("%") || columnAutoFilterText.StartsWith("_"))
                    {
                        if (useDefaultColumnFilterMode)
                        {
                            column.FilterMode = ColumnFilterMode.DisplayText;
                        }

                        condition = AutoFilterCondition.Contains;
                        columnAutoFilterText = columnAutoFilterText.Remove(0, 1);
                    }
                }

                return base.CreateAutoFilterCriterion(column, condition, obj, columnAutoFilterText);
            }

            // Numeric or date text with no comparison prefix and no "a-b" shape keeps the base
            // behaviour. With a default mode it becomes BeginsWith in that mode, so "12" matches
            // values starting with 12.
            if (!columnAutoFilterText.StartsWith(">") && !columnAutoFilterText.StartsWith("<") && !columnAutoFilterText.StartsWith("=") && !Regex.IsMatch(columnAutoFilterText, @"^[-]?\d+-[-]?\d+"))
            {
                if (useDefaultColumnFilterMode)
                {
                    condition = AutoFilterCondition.BeginsWith;
                    column.FilterMode = extColumn.DefaultFilterMode.Value;
                }

                return base.CreateAutoFilterCriterion(column, condition, obj, columnAutoFilterText);
            }

            string tempLookupText = null;
            BinaryOperatorType tempLookupOperatorType = BinaryOperatorType.Equal;
            bool tempOperatorEquals = false;

            // The checks run in order. ">=5" does not match "^>[-]?\d+" because '=' is not a
            // digit, so it falls through to the ">=" branch below. The same holds for "<=".
            if (Regex.IsMatch(columnAutoFilterText, "^>[-]?\\d+"))
            {
                tempLookupText = ">";
                tempLookupOperatorType = BinaryOperatorType.Greater;
            }
            else if (Regex.IsMatch(columnAutoFilterText, "^<[-]?\\d+"))
            {
                tempLookupText = "<";
                tempLookupOperatorType = BinaryOperatorType.Less;
            }
            else if (Regex.IsMatch(columnAutoFilterText, @"^[-]?\d+-[-]?\d+"))
            {
                try
                {
                    // The search starts at index 1 to skip a leading minus sign. Example: "-5-3"
                    // splits at index 2 into "-5" and "3"; "5--3" splits at index 1 into "5" and
                    // "-3".
                    var splitIndex = columnAutoFilterText.IndexOf('-', 1);
                    var operand1 = columnAutoFilterText.Substring(0, splitIndex);
                    var operand1Value = GetValueFromOperand(column, operand1);
                    if (operand1Value == null)
                    {
                        return null;
                    }

                    var operand2 = columnAutoFilterText.Substring(splitIndex + 1, columnAutoFilterText.Length - (splitIndex + 1));

                    var operand2Value = GetValueFromOperand(column, operand2);
                    if (operand2Value == null)
                    {
                        return null;
                    }

                    return new BetweenOperator(column.FieldName, operand1Value, operand2Value);
                }
                catch (Exception)
                {
                    // Any parse or substring failure yields no criterion rather than an exception.
                    return null;
                }
            }
            else if (Regex.IsMatch(columnAutoFilterText, "^=[-]?\\d+"))
            {
                tempLookupText = "=";
                tempOperatorEquals = true;
            }
            else if (Regex.IsMatch(columnAutoFilterText, "^>=[-]?\\d+"))
            {
                tempLookupText = ">=";
                tempLookupOperatorType = BinaryOperatorType.GreaterOrEqual;
            }
            else if (Regex.IsMatch(columnAutoFilterText, "^<=[-]?\\d+"))
            {
                tempLookupText = "<=";
                tempLookupOperatorType = BinaryOperatorType.LessOrEqual;
            }

            // Text that starts with a prefix but has no digits after it, such as ">abc", matches
            // no branch and yields no criterion.
            if (string.IsNullOrWhiteSpace(tempLookupText))
            {
                return null;
            }

            if (tempLookupOperatorType == BinaryOperatorType.Equal && !tempOperatorEquals)
            {
                return base.CreateAutoFilterCriterion(column, condition, obj, columnAutoFilterText);
            }

            // Every occurrence of the prefix is removed before parsing. Example: ">5" becomes "5",
            // and "<=-3" becomes "-3".
            var autoFilterText = columnAutoFilterText.Replace(tempLookupText, null);
            var valueOperand = GetValueFromOperand(column, autoFilterText);
            if (valueOperand == null)
            {
                return null;
            }

            return new BinaryOperator(column.FieldName, valueOperand, tempLookupOperatorType);
        }

        /// <summary>
        /// Converts operand text to the column's value type: decimal and double via TryParse with
        /// the current culture, DateTime via the short date pattern "d" of the column edit's format
        /// provider. A failed parse or any other column type gives null.
        /// </summary>
        private static object GetValueFromOperand(GridColumn column, string operand)
        {
            if (column.ColumnType == typeof(decimal) || column.ColumnType == typeof(decimal?))
            {
                decimal value;
                if (!decimal.TryParse(operand, out value))
                {
                    return null;
                }

                return value;
            }

            if (column.ColumnType == typeof(DateTime) || column.ColumnType == typeof(DateTime?))
            {
                try
                {
                    // A date typed with dots and no slashes is rewritten with slashes before
                    // parsing. Example: "1.2.2020" becomes "1/2/2020".
                    if (!operand.Contains("/") && operand.Contains("."))
                    {
                        operand = operand.Replace('.', '/');
                    }

                    return DateTime.ParseExact(operand, "d", column.RealColumnEdit.EditFormat.Format);
                }
                catch 
                {
                    return null;
                }
            }

            if (column.ColumnType == typeof(double) || column.ColumnType == typeof(double?))
            {
                double value;
                if (!double.TryParse(operand, out value))
                {
                    return null;
                }

                return value;
            }

            return null;
        }

        /// <summary>
        /// These switches all default to off, which keeps the base GridView behaviour.
        /// CustomiseFilterEditor is read by CreateFilterBuilderDialog, HighlightFilterResults by
        /// OnActiveFilterChanged, UseModifiedFilterEditor by ExtGridView_FilterEditorCreated and
        /// UseFilterEditorOnCustomFiltering by ExtGridView_CustomFilterDialog.
        /// </summary>
        [DefaultValue(false)]
        public bool CustomiseFilterEditor { get; set; }
        [DefaultValue(false)]
        public bool HighlightFilterResults { get; set; }
        [DefaultValue(false)]
        public bool UseModifiedFilterEditor { get; set; }
        [DefaultValue(false)]
        public bool UseFilterEditorOnCustomFiltering { get; set; }

        /// <summary>
        /// When enabled, opens the filter editor for the column in place of the custom filter
        /// dialog. The event is marked handled with no filter info, so the standard dialog is not
        /// shown.
        /// </summary>
        private void ExtGridView_CustomFilterDialog(object sender, CustomFilterDialogEventArgs e)
        {
            if (!UseFilterEditorOnCustomFiltering)
            {
                return;
            }
   
            var parent = sender as GridView;
            if (parent == null)
            {
                return;
            }

            parent.ShowFilterEditor(e.Column);
            e.FilterInfo = null;
            e.Handled = true;
        }

        /// <summary>
        /// With customisation on, the base find columns are narrowed to fields whose visible
        /// ExtGridColumn is searchable; hidden columns and plain GridColumns drop out.
        /// </summary>
        protected override List<IDataColumnInfo> GetFindToColumnsCollection()
        {
            var baseCollection = base.GetFindToColumnsCollection();
            if (AllowSearchableColumnCustomisation)
            {
                return baseCollection
                    .Where(a => IsSearchable(a.FieldName))
                    .ToList();
            }

            return baseCollection;
        }

        private bool IsSearchable(string fieldName)
        {
            var visibleExtColumns = VisibleColumns.OfType<ExtGridColumn>();
            return
                visibleExtColumns.FirstOrDefault(
                    a => string.Equals(a.FieldName, fieldName) && a.IsSearchable) != null;
        }

        /// <summary>
        /// The custom dialog offers only visible columns, minus the drill-down, delete and
        /// validation indicator columns, which are matched by Name rather than FieldName.
        /// </summary>
        protected override Form CreateFilterBuilderDialog(FilterColumnCollection filterColumns, FilterColumn defaultFilterColumn)
        {
            if (!CustomiseFilterEditor)
            {
                return base.CreateFilterBuilderDialog(filterColumns, defaultFilterColumn);
            }

            var customFiltererColumns = new FilterColumnCollection();
            foreach (GridColumn column in VisibleColumns)
            {
                if (string.Equals(column.Name, DrillDownColumnName) || string.Equals(column.Name, DeleteColumnName) || string.Equals(column.Name, ValidationBlinkyColumnName))
                {
                    continue;
                }

                customFiltererColumns.Add(new GridFilterColumn(column));
            }

            var frm = new FilterBuilder(customFiltererColumns, GridControl.MenuManager, GridControl.LookAndFeel, this, defaultFilterColumn);
            frm.LookAndFeel.UseWindowsXPTheme = true;
            frm.FormBorderEffect = FormBorderEffect.Default;
            frm.Text = "Customise Filter";
            return frm;
        }

        /// <summary>
        /// Attaches the menu filter to the editor's inner FilterControl and detaches it again when
        /// the editor is disposed. The editor comes either directly from the event or from the
        /// FilterBuilder's control.
        /// </summary>
        private void ExtGridView_FilterEditorCreated(object sender, FilterControlEventArgs e)
        {
            if (!UseModifiedFilterEditor)
            {
                return;
            }

            var filterEditor = e.IFilterControl as FilterEditorControl ?? ((FilterBuilder)e.FilterBuilder).FilterControl as FilterEditorControl;
            if (filterEditor == null)
            {
                return;
            }

            if (filterEditor.FilterControl != null)
            {
                filterEditor.FilterControl.PopupMenuShowing += FilterControl_PopupMenuShowing;
                // This flag is shared across editors; FilterControl_Disposed checks it before
                // unsubscribing.
                _popupMenuShowingIsSubscribed = true;
            }

            filterEditor.Disposed += FilterControl_Disposed;
        }

        /// <summary>
        /// Passes group, column and clause menus to FilterEditorMenuFilterer. A clause menu is
        /// changed only when its node is a ClauseNode; other menu types are left as they are.
        /// </summary>
        private void FilterControl_PopupMenuShowing(object sender, DevExpress.XtraEditors.Filtering.PopupMenuShowingEventArgs e)
        {
            switch (e.MenuType)
            {
                case FilterControlMenuType.Group:
                    FilterEditorMenuFilterer.FilterGroupMenu(e);
                    break;
                case FilterControlMenuType.Column:
                    FilterEditorMenuFilterer.FilterColumnMenu(e);
                    break;
                case FilterControlMenuType.Clause:
                    var clauseNode = e.CurrentNode as ClauseNode;
                    if (clauseNode == null)
                    {
                        return;
                    }

                    FilterEditorMenuFilterer.FilterClauseMenu(e, clauseNode);

                    break;
            }
        }

        /// <summary>
        /// Unhooks both handlers so the editor does not keep references to this view after it is
        /// gone.
        /// </summary>
        private void FilterControl_Disposed(object sender, EventArgs e)
        {
            var filterEditor = sender as FilterEditorControl;
            if (filterEditor == null)
            {
                return;
            }

            if (_popupMenuShowingIsSubscribed && filterEditor.FilterControl != null)
            {
                filterEditor.FilterControl.PopupMenuShowing -= FilterControl_PopupMenuShowing;
            }
            filterEditor.Disposed -= FilterControl_Disposed;
        }

        /// <summary>
        /// With highlighting on, rebuilds the per-field operator lists from the new active criteria
        /// before the base handler runs. Only the top-level operator and the direct operands of a
        /// top-level group are examined; a nested GroupOperator operand is not descended into.
        /// </summary>
        protected override void OnActiveFilterChanged(object sender, EventArgs e)
        {
            if (!HighlightFilterResults)
            {
                base.OnActiveFilterChanged(sender, e);
                return;
            }

            // Each existing operator list is emptied before the dictionary is cleared, so any
            // other holder of a ColumnHighlightingInfo reference also sees it as empty.
            foreach (var currentInfo in _currentColumnHighlightingInfo)
            {
                currentInfo.Value.Operators.Clear();
            }

            _currentColumnHighlightingInfo.Clear();

            var betweenOp = ActiveFilterCriteria as BetweenOperator;
            if (betweenOp != null)
            {
                AddBetweenOperatorToCurrentlyFilteredFieldNamesCollection(betweenOp);
            }

            var unaryOp = ActiveFilterCriteria as UnaryOperator;
            if (unaryOp != null)
            {
                AddUnaryOperatorToCurrentlyFilteredFieldNamesCollection(unaryOp);
            }

            var binaryOp = ActiveFilterCriteria as BinaryOperator;
            if (binaryOp != null)
            {
                AddBinaryOperatorToCurrentlyFilteredFieldNamesCollection(binaryOp);
            }

            var funcOp = ActiveFilterCriteria as FunctionOperator;
            if (funcOp != null)
            {
                AddFunctionOperatorToCurrentlyFilteredFieldNamesCollection(funcOp);
            }

            var groupOp = ActiveFilterCriteria as GroupOperator;
            if (groupOp != null)
            {
                foreach (var operand in groupOp.Operands)
                {
                    var between = operand as BetweenOperator;
                    if (between != null)
                    {
                        AddBetweenOperatorToCurrentlyFilteredFieldNamesCollection(between);
                        continue;
                    }

                    var unary = operand as UnaryOperator;
                    if (unary != null)
                    {
                        AddUnaryOperatorToCurrentlyFilteredFieldNamesCollection(unary);
                        continue;
                    }

                    var binary = operand as BinaryOperator;
                    if (binary != null)
                    {
                        AddBinaryOperatorToCurrentlyFilteredFieldNamesCollection(binary);
                        continue;
                    }

                    var func = operand as FunctionOperator;
                    if (func != null)
                    {
                        AddFunctionOperatorToCurrentlyFilteredFieldNamesCollection(func);
                    }
                }
            }

            base.OnActiveFilterChanged(sender, e);
        }

        /// <summary>
        /// Handles negation. A Not over a function or between operator registers it with
        /// IsNotOperatorType set. A unary over a bare "[Field]" operand is registered under that
        /// field. Any other nested unary is examined again by recursion.
        /// </summary>
        private void AddUnaryOperatorToCurrentlyFilteredFieldNamesCollection(UnaryOperator op)
        {
            if (!HighlightFilterResults)
            {
                return;
            }
    
            var func = op.Operand as FunctionOperator;
            if (func != null)
            {
                AddFunctionOperatorToCurrentlyFilteredFieldNamesCollection(func, op.OperatorType == UnaryOperatorType.Not);
            }

            var betweenOp = op.Operand as BetweenOperator;
            if (betweenOp != null)
            {
                AddBetweenOperatorToCurrentlyFilteredFieldNamesCollection(betweenOp, op.OperatorType == UnaryOperatorType.Not);
            }

            var unaryOp = op.Operand as UnaryOperator;
            if (unaryOp != null)
            {
                if (unaryOp.Operand.LegacyToString().StartsWith("[") && unaryOp.Operand.LegacyToString().EndsWith("]"))
                {
                    var fieldName = GetFieldNameFromCriteriaOperator(unaryOp.Operand);
                    // The outer operator's Not state is passed on with the inner operator.
                    // Example: Not(IsNull([A])) registers IsNull under A as negated.
                    RegisterOperatorForFieldName(fieldName, unaryOp, op.OperatorType == UnaryOperatorType.Not);
                }
                else
                {
                    AddUnaryOperatorToCurrentlyFilteredFieldNamesCollection(unaryOp);
                }
            }
        }

        /// <summary>
        /// The field comes from the left operand, which matches the BinaryOperator(fieldName,
        /// value, type) shape built by CreateAutoFilterCriterion.
        /// </summary>
        private void AddBinaryOperatorToCurrentlyFilteredFieldNamesCollection(BinaryOperator op)
        {
            var fieldName = GetFieldNameFromCriteriaOperator(op.LeftOperand);
            RegisterOperatorForFieldName(fieldName, op);
        }
        /// <summary>
        /// The field is taken from the first operand, so functions whose first argument is not a
        /// field reference are registered under whatever name that operand yields.
        /// </summary>
        private void AddFunctionOperatorToCurrentlyFilteredFieldNamesCollection(FunctionOperator op, bool opIsNotType = false)
        {
            var fieldName = GetFieldNameFromCriteriaOperator(op.Operands[0]);
            RegisterOperatorForFieldName(fieldName, op, opIsNotType);
        }
        private void AddBetweenOperatorToCurrentlyFilteredFieldNamesCollection(BetweenOperator op, bool opIsNotType = false)
        {
            var fieldName = GetFieldNameFromCriteriaOperator(op.TestExpression);
            RegisterOperatorForFieldName(fieldName, op, opIsNotType);
        }

        /// <summary>
        /// Creates the field's entry on first use. Later operators on the same field are appended,
        /// so "A &gt; 1 And A &lt; 5" gives field A two entries.
        /// </summary>
        private void RegisterOperatorForFieldName(string fieldName, CriteriaOperator op, bool opIsNotType = false)
        {
            if (!_currentColumnHighlightingInfo.ContainsKey(fieldName))
            {
                _currentColumnHighlightingInfo[fieldName] = new ColumnHighlightingInfo();
            }

            _currentColumnHighlightingInfo[fieldName].Operators.Add(new CriteriaOperatorInfo { Operator = op, IsNotOperatorType = opIsNotType });
        }
    }
}
