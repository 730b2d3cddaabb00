// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    /// <summary>The properties a condition names.</summary>
    internal static class CriteriaColumns
    {
        public static IEnumerable<string> PropertyNames(CriteriaOperator criteria)
        {
            switch (criteria)
            {
                case OperandProperty property:
                    return new[] { property.PropertyName };
                case BinaryOperator binary:
                    return PropertyNames(binary.LeftOperand).Concat(PropertyNames(binary.RightOperand));
                case BetweenOperator between:
                    return PropertyNames(between.TestExpression).Concat(PropertyNames(between.BeginExpression)).Concat(PropertyNames(between.EndExpression));
                case UnaryOperator unary:
                    return PropertyNames(unary.Operand);
                case FunctionOperator function:
                    return function.Operands.SelectMany(PropertyNames);
                case GroupOperator group:
                    return group.Operands.SelectMany(PropertyNames);
                case InOperator inOperator:
                    return PropertyNames(inOperator.LeftOperand).Concat(inOperator.Operands.SelectMany(PropertyNames));
                default:
                    return Enumerable.Empty<string>();
            }
        }
    }
}
