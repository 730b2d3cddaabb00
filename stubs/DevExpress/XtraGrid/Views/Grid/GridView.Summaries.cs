// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        /// <summary>A group summary over the data rows of a group.</summary>
        internal object CalcGroupSummary(int groupRowHandle, GridGroupSummaryItem item)
        {
            var group = GetGroup(groupRowHandle);
            if (group == null)
            {
                return null;
            }

            return CalcSummary(item.SummaryType, item.FieldName, Enumerable.Range(group.FirstDataRow, group.DataRowCount));
        }

        /// <summary>A column's footer summary over every data row that passes the filters.</summary>
        internal object CalcTotalSummary(GridColumn column, GridColumnSummaryItem item)
        {
            var field = string.IsNullOrEmpty(item.FieldName) ? column.FieldName : item.FieldName;
            return CalcSummary(item.SummaryType, field, Enumerable.Range(0, DataRowCount));
        }

        /// <summary>The last row shown under a group row (the group row itself when collapsed).</summary>
        internal int GetLastDescendant(int groupRowHandle)
        {
            var group = GetGroup(groupRowHandle);
            while (group != null && group.Expanded)
            {
                if (group.Children.Count == 0)
                {
                    return group.FirstDataRow + group.DataRowCount - 1;
                }

                group = group.Children[group.Children.Count - 1];
            }

            return group?.Handle ?? InvalidRowHandle;
        }

        /// <summary>A summary's text: its format ("{0} Items", "{0:c2}") with the value, or the value's own text.</summary>
        internal static string FormatSummary(string displayFormat, object value)
        {
            if (string.IsNullOrEmpty(displayFormat))
            {
                return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
            }

            try
            {
                return string.Format(CultureInfo.CurrentCulture, displayFormat, value);
            }
            catch (FormatException)
            {
                return displayFormat;
            }
        }

        private object CalcSummary(SummaryItemType type, string fieldName, IEnumerable<int> dataRowHandles)
        {
            var handles = dataRowHandles.ToList();
            if (type == SummaryItemType.Count)
            {
                return handles.Count;
            }

            var values = handles.Select(h => GetListSourceRowCellValue(GetDataSourceRowIndex(h), fieldName)).Where(v => v != null && !(v is DBNull)).ToList();
            switch (type)
            {
                case SummaryItemType.Sum:
                    return values.Sum(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
                case SummaryItemType.Average:
                    return values.Count == 0 ? (object)null : values.Average(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
                case SummaryItemType.Min:
                    return values.Count == 0 ? null : values.Aggregate((a, b) => CompareValues(a, b) <= 0 ? a : b);
                case SummaryItemType.Max:
                    return values.Count == 0 ? null : values.Aggregate((a, b) => CompareValues(a, b) >= 0 ? a : b);
                default:
                    return null;
            }
        }
    }
}
