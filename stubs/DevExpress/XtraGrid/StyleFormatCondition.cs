// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// A look given to the cells that meet a condition: the cells of Column (every column when
    /// none is set) whose value meets Condition with Value1/Value2; a condition of None applies
    /// the look to every such cell.
    /// </summary>
    public class StyleFormatCondition
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public FormatConditionEnum Condition { get; set; }

        public GridColumn Column { get; set; }

        public object Value1 { get; set; }

        public object Value2 { get; set; }

        /// <summary>A condition on the row that replaces Condition when set (a rule made from the column menu).</summary>
        internal CriteriaOperator Criteria { get; set; }

        /// <summary>True when the look applies to a cell of the column with the value, in a row whose fields the function gives.</summary>
        internal bool Applies(GridColumn column, object value, System.Func<string, object> rowValue)
        {
            if (Column != null && Column != column)
            {
                return false;
            }

            if (!ReferenceEquals(Criteria, null))
            {
                return CriteriaEvaluator.Fit(Criteria, rowValue);
            }

            switch (Condition)
            {
                case FormatConditionEnum.None:
                    return true;
                case FormatConditionEnum.Between:
                    return Fit(value, new BetweenOperator(new OperandValue(value), new OperandValue(Value1), new OperandValue(Value2)));
                default:
                    var type = Condition == FormatConditionEnum.Equal ? BinaryOperatorType.Equal
                        : Condition == FormatConditionEnum.NotEqual ? BinaryOperatorType.NotEqual
                        : Condition == FormatConditionEnum.Greater ? BinaryOperatorType.Greater : BinaryOperatorType.Less;
                    return Fit(value, new BinaryOperator(new OperandValue(value), new OperandValue(Value1), type));
            }
        }

        private static bool Fit(object value, CriteriaOperator criteria)
        {
            return CriteriaEvaluator.Fit(criteria, name => value);
        }
    }
}
