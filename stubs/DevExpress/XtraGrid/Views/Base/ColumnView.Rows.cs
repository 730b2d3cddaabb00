// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract partial class ColumnView
    {
        /// <summary>Holds the rows back from being rebuilt until the matching EndDataUpdate.</summary>
        internal void BeginDataUpdate() => _refreshLocks++;

        internal void EndDataUpdate()
        {
            if (_refreshLocks > 0 && --_refreshLocks == 0)
            {
                RefreshRows();
            }
        }

        /// <summary>
        /// Builds the rows again: filters the data source's rows, sorts them, groups them, and
        /// lists the rows to show; keeps the focused row (or, for a new data source, focuses the
        /// first row) and raises RowCountChanged when the number of shown rows changed.
        /// </summary>
        internal void RefreshRows(bool newDataSource = false)
        {
            if (_refreshLocks > 0)
            {
                return;
            }

            BeginSynchronizationCore();
            var focusedSource = IsDataRow(_focusedRowHandle) ? _dataRows[_focusedRowHandle] : -1;
            var focusedGroup = GetGroup(_focusedRowHandle)?.Key;
            var focusedVisibleIndex = GetVisibleIndex(_focusedRowHandle);

            _dataRows.Clear();
            _handleOfSourceRow.Clear();
            _groups.Clear();
            _visibleRows.Clear();

            var count = _dataController.ListSourceRowCount;
            var criteria = GroupOperator.And(ActiveFilterCriteria, _dataController.FilterCriteria);
            var findColumns = string.IsNullOrEmpty(_findFilterText) ? null : GetFindToColumnsCollection().OfType<GridColumn>().ToList();
            for (var i = 0; i < count; i++)
            {
                var source = i;
                if (!CriteriaEvaluator.Fit(criteria, field => GetListSourceRowCellValue(source, field)))
                {
                    continue;
                }

                // The whole find text is matched as one case-insensitive substring of a cell's
                // shown text; the real find panel splits the text into words and reads column-name
                // prefixes, which this stub does not do.
                if (findColumns != null && !findColumns.Any(c => GetDisplayText(c, GetListSourceRowCellValue(source, c), source, InvalidRowHandle)
                        .IndexOf(_findFilterText, StringComparison.CurrentCultureIgnoreCase) >= 0))
                {
                    continue;
                }

                _dataRows.Add(i);
            }

            var sorts = SortInfo.Where(s => s.SortOrder != ColumnSortOrder.None).ToList();
            if (sorts.Count > 0)
            {
                var keys = _dataRows.ToDictionary(r => r, r => sorts.Select(s => GetListSourceRowCellValue(r, s.Column)).ToArray());
                _dataRows.Sort((a, b) =>
                {
                    for (var s = 0; s < sorts.Count; s++)
                    {
                        var order = CompareValues(keys[a][s], keys[b][s]);
                        if (order != 0)
                        {
                            return sorts[s].SortOrder == ColumnSortOrder.Descending ? -order : order;
                        }
                    }

                    return a.CompareTo(b);
                });
            }

            for (var handle = 0; handle < _dataRows.Count; handle++)
            {
                _handleOfSourceRow[_dataRows[handle]] = handle;
            }

            var groupColumns = GroupedColumns.ToList();
            if (groupColumns.Count > 0)
            {
                BuildGroups(groupColumns, 0, 0, _dataRows.Count, null, string.Empty);
                foreach (var group in _groups.Where(g => g.Parent == null))
                {
                    AddVisible(group);
                }
            }
            else
            {
                _visibleRows.AddRange(Enumerable.Range(0, _dataRows.Count));
            }

            _selectedSourceRows.RemoveWhere(s => s >= count);
            _selectedGroups.RemoveWhere(k => _groups.All(g => g.Key != k));
            if (newDataSource)
            {
                focusedSource = -1;
                focusedGroup = null;
                focusedVisibleIndex = 0;
            }

            RestoreFocus(focusedSource, focusedGroup, focusedVisibleIndex);
            LayoutChanged();
            EndSynchronizationCore();
            if (_lastRowCount != RowCount)
            {
                _lastRowCount = RowCount;
                RowCountChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal virtual void BeginSynchronizationCore()
        {
        }

        internal virtual void EndSynchronizationCore()
        {
        }

        internal bool GetGroupExpanded(int rowHandle) => GetGroup(rowHandle)?.Expanded ?? false;

        internal void SetGroupExpanded(int rowHandle, bool expanded, bool recursive)
        {
            var group = GetGroup(rowHandle);
            if (group == null)
            {
                return;
            }

            SetExpanded(group, expanded, recursive);
            RefreshRows();
        }

        internal void SetAllGroupsExpanded(bool expanded)
        {
            foreach (var group in _groups)
            {
                _expandedGroups[group.Key] = expanded;
            }

            RefreshRows();
        }

        /// <summary>The number of rows right under a group row: its inner groups, or its data rows.</summary>
        internal int GetGroupChildCount(int rowHandle)
        {
            var group = GetGroup(rowHandle);
            return group == null ? 0 : group.Children.Count > 0 ? group.Children.Count : group.DataRowCount;
        }

        internal int GetRowLevel(int rowHandle)
        {
            if (IsGroupRow(rowHandle))
            {
                return _groups[-rowHandle - 1].Level;
            }

            return IsDataRow(rowHandle) ? GroupCount : 0;
        }

        internal int GetParentRowHandle(int rowHandle)
        {
            if (IsGroupRow(rowHandle))
            {
                return _groups[-rowHandle - 1].Parent?.Handle ?? InvalidRowHandle;
            }

            return IsDataRow(rowHandle) ? _groups.LastOrDefault(g => g.Children.Count == 0 && rowHandle >= g.FirstDataRow && rowHandle < g.FirstDataRow + g.DataRowCount)?.Handle ?? InvalidRowHandle : InvalidRowHandle;
        }

        /// <summary>
        /// Moves the focus; raises FocusedRowChanged through RaiseFocusedRowChanged when it
        /// moved. With multi-selection the newly focused row becomes the selection, unless the
        /// caller selects itself.
        /// </summary>
        internal void SetFocusedRowHandle(int value, bool closeEditor, bool select)
        {
            if (!IsValidRowHandle(value) && value != InvalidRowHandle)
            {
                if (RowCount == 0 || value >= 0)
                {
                    value = RowCount == 0 ? InvalidRowHandle : _visibleRows[RowCount - 1];
                }
                else
                {
                    return;
                }
            }

            if (_focusedRowHandle == value)
            {
                if (select && OptionsSelection.MultiSelect && IsValidRowHandle(value))
                {
                    SelectOnly(value);
                }

                return;
            }

            if (closeEditor)
            {
                CloseEditor();
            }

            var previous = _focusedRowHandle;
            _focusedRowHandle = value;
            _columnErrors.Clear();
            if (select && OptionsSelection.MultiSelect)
            {
                SelectOnly(value);
            }

            if (IsDataRow(value) || IsGroupRow(value))
            {
                ExpandParents(value);
            }

            RaiseFocusedRowChanged(previous, value);
            OnFocusedCellChanged();
        }

        /// <summary>Makes the row the whole selection.</summary>
        private void SelectOnly(int rowHandle)
        {
            _selectedSourceRows.Clear();
            _selectedGroups.Clear();
            SetSelected(rowHandle, true);
            InvalidateView();
        }

        private void RestoreFocus(int focusedSource, string focusedGroup, int focusedVisibleIndex)
        {
            int handle;
            if (focusedSource >= 0 && _handleOfSourceRow.TryGetValue(focusedSource, out var dataHandle))
            {
                handle = dataHandle;
            }
            else if (focusedGroup != null && _groups.Any(g => g.Key == focusedGroup))
            {
                handle = _groups.First(g => g.Key == focusedGroup).Handle;
            }
            else if (_focusedRowHandle == GridControl.AutoFilterRowHandleValue && IsExtraRowShown(_focusedRowHandle))
            {
                return;
            }
            else if (RowCount == 0)
            {
                handle = InvalidRowHandle;
            }
            else
            {
                handle = _visibleRows[Math.Max(0, Math.Min(focusedVisibleIndex, RowCount - 1))];
            }

            if (handle == _focusedRowHandle)
            {
                return;
            }

            var previous = _focusedRowHandle;
            _focusedRowHandle = handle;
            RaiseFocusedRowChanged(previous, handle);
        }

        private void ExpandParents(int rowHandle)
        {
            var changed = false;
            for (var parent = GetParentRowHandle(rowHandle); IsGroupRow(parent); parent = GetParentRowHandle(parent))
            {
                var group = _groups[-parent - 1];
                if (!group.Expanded)
                {
                    SetExpanded(group, true, false);
                    changed = true;
                }
            }

            if (changed)
            {
                var focused = _focusedRowHandle;
                RefreshRows();
                _focusedRowHandle = focused;
            }
        }

        private void SetExpanded(GroupRowData group, bool expanded, bool recursive)
        {
            _expandedGroups[group.Key] = expanded;
            group.Expanded = expanded;
            if (recursive)
            {
                foreach (var child in group.Children)
                {
                    SetExpanded(child, expanded, true);
                }
            }
        }

        private void BuildGroups(List<GridColumn> groupColumns, int level, int start, int count, GroupRowData parent, string parentKey)
        {
            var column = groupColumns[level];
            var index = start;
            while (index < start + count)
            {
                var value = GetListSourceRowCellValue(_dataRows[index], column);
                var end = index + 1;
                while (end < start + count && CompareValues(GetListSourceRowCellValue(_dataRows[end], column), value) == 0)
                {
                    end++;
                }

                var key = parentKey + "|" + column.FieldName + "=" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                var group = new GroupRowData
                {
                    Handle = -(_groups.Count + 1),
                    Level = level,
                    Column = column,
                    Value = value,
                    FirstDataRow = index,
                    DataRowCount = end - index,
                    Parent = parent,
                    Key = key,
                    Expanded = _expandedGroups.TryGetValue(key, out var expanded) && expanded
                };
                _groups.Add(group);
                parent?.Children.Add(group);
                if (level + 1 < groupColumns.Count)
                {
                    BuildGroups(groupColumns, level + 1, index, end - index, group, key);
                }

                index = end;
            }
        }

        private void AddVisible(GroupRowData group)
        {
            _visibleRows.Add(group.Handle);
            if (!group.Expanded)
            {
                return;
            }

            if (group.Children.Count > 0)
            {
                foreach (var child in group.Children)
                {
                    AddVisible(child);
                }
            }
            else
            {
                _visibleRows.AddRange(Enumerable.Range(group.FirstDataRow, group.DataRowCount));
            }
        }

        /// <summary>Orders two cell values; nulls come first.</summary>
        internal static int CompareValues(object a, object b)
        {
            var aNull = a == null || a is DBNull;
            var bNull = b == null || b is DBNull;
            if (aNull || bNull)
            {
                return aNull == bNull ? 0 : aNull ? -1 : 1;
            }

            return CriteriaEvaluator.Order(a, b);
        }

        /// <summary>A group row: the rows of one value of a grouped column, within its parent group.</summary>
        internal class GroupRowData
        {
            public int Handle;
            public int Level;
            public GridColumn Column;
            public object Value;
            public int FirstDataRow;
            public int DataRowCount;
            public GroupRowData Parent;
            public string Key;
            public bool Expanded;
            public readonly List<GroupRowData> Children = new List<GroupRowData>();
        }
    }
}
