// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Globalization;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        /// <summary>
        /// Reads a column's filter back into the value its auto-filter cell shows (through
        /// FilterHelper.ParseCriteriaOperator).
        /// </summary>
        protected virtual IAutoFilterParseResult<GridColumn> ParseAutoFilter(GridColumn column)
        {
            return FilterHelper.ParseCriteriaOperator(column.FilterInfo.FilterCriteria);
        }

        /// <summary>
        /// Makes the filter for a value typed into a column's auto-filter cell: Contains, a
        /// BeginsWith (StartsWith, the default for text), Like, or Equals (the default for other
        /// types, with the text read as the column's type); blank text or text that does not read
        /// as the column's type gives no filter.
        /// </summary>
        protected virtual CriteriaOperator CreateAutoFilterCriterion(GridColumn column, AutoFilterCondition condition, object value, string strVal)
        {
            if (string.IsNullOrEmpty(strVal))
            {
                return null;
            }

            var property = new OperandProperty(column.FieldName);
            var isText = column.ColumnType == typeof(string) || column.FilterMode == ColumnFilterMode.DisplayText;
            if (condition == AutoFilterCondition.Default)
            {
                condition = isText ? AutoFilterCondition.BeginsWith : AutoFilterCondition.Equals;
            }

            switch (condition)
            {
                case AutoFilterCondition.Contains:
                    return new FunctionOperator(FunctionOperatorType.Contains, property, new OperandValue(strVal));
                case AutoFilterCondition.BeginsWith:
                    return new FunctionOperator(FunctionOperatorType.StartsWith, property, new OperandValue(strVal));
                case AutoFilterCondition.Like:
                    return new BinaryOperator(property, new OperandValue(strVal + "%"), BinaryOperatorType.Like);
                default:
                    var typed = ReadAs(strVal, column.ColumnType);
                    return typed == null ? null : new BinaryOperator(property, new OperandValue(typed), BinaryOperatorType.Equal);
            }
        }

        internal override bool IsExtraRowShown(int rowHandle)
        {
            return rowHandle == GridControl.AutoFilterRowHandleValue && OptionsView.ShowAutoFilterRow;
        }

        /// <summary>Filters a column by the value typed into its auto-filter cell.</summary>
        internal override void SetAutoFilterValue(GridColumn column, object value)
        {
            var text = Convert.ToString(value, CultureInfo.CurrentCulture);
            var criteria = CreateAutoFilterCriterion(column, column.OptionsFilter.AutoFilterCondition, value, text);
            column.SetFilterInfoCore(string.IsNullOrEmpty(text) ? null : new ColumnFilterInfo(criteria, value));
            OnActiveFilterChanged(this, EventArgs.Empty);
        }

        /// <summary>The value a column's auto-filter cell shows for its filter.</summary>
        internal object GetAutoFilterDisplayValue(GridColumn column)
        {
            var result = ParseAutoFilter(column);
            return result != null && result.IsValid ? result.Value : column.FilterInfo.Value;
        }

        private static object ReadAs(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }

            try
            {
                return Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return null;
            }
        }
    }
}
