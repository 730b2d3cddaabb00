// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Reads filters back into auto-filter values.</summary>
    public static class FilterHelper
    {
        /// <summary>
        /// A column filter of the forms the auto-filter row makes (StartsWith, Contains, = or
        /// Like on one property with a value) as its value and condition; anything else is invalid.
        /// </summary>
        public static IAutoFilterParseResult<GridColumn> ParseCriteriaOperator(CriteriaOperator criteria)
        {
            switch (criteria)
            {
                case FunctionOperator function when function.Operands.Count == 2 && function.Operands[0] is OperandProperty && function.Operands[1] is OperandValue value:
                    return new ParseResult(true, value.Value, function.OperatorType == FunctionOperatorType.Contains ? ColumnAutoFilterCondition.Contains : ColumnAutoFilterCondition.BeginsWith);
                case BinaryOperator binary when binary.LeftOperand is OperandProperty && binary.RightOperand is OperandValue value
                                                && (binary.OperatorType == BinaryOperatorType.Equal || binary.OperatorType == BinaryOperatorType.Like):
                    return new ParseResult(true, value.Value, binary.OperatorType == BinaryOperatorType.Equal ? ColumnAutoFilterCondition.Equals : ColumnAutoFilterCondition.Like);
                default:
                    return new ParseResult(false, null, ColumnAutoFilterCondition.Default);
            }
        }

        private class ParseResult : IAutoFilterParseResult<GridColumn>
        {
            public ParseResult(bool isValid, object value, ColumnAutoFilterCondition condition)
            {
                IsValid = isValid;
                Value = value;
                Condition = condition;
            }

            public GridColumn Column => null;

            public bool IsValid { get; }

            public object Value { get; }

            public ColumnAutoFilterCondition Condition { get; }
        }
    }
}
