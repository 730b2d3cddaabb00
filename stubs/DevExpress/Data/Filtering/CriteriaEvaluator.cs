// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// Decides whether a row meets a condition. Properties are read through the given function.
    /// Text compares without regard to case; numbers of any type compare by value; Like takes
    /// % for any run of characters and _ for one; a null value meets no comparison.
    /// </summary>
    internal static class CriteriaEvaluator
    {
        public static bool Fit(CriteriaOperator criteria, Func<string, object> getValue)
        {
            return criteria == null || IsTrue(Evaluate(criteria, getValue));
        }

        private static object Evaluate(CriteriaOperator criteria, Func<string, object> getValue)
        {
            switch (criteria)
            {
                case null:
                    return null;
                case OperandProperty property:
                    return getValue(property.PropertyName);
                case OperandValue value:
                    return value.Value;
                case GroupOperator group:
                    return group.OperatorType == GroupOperatorType.And
                        ? group.Operands.All(o => IsTrue(Evaluate(o, getValue)))
                        : group.Operands.Any(o => IsTrue(Evaluate(o, getValue)));
                case UnaryOperator unary:
                    var operand = Evaluate(unary.Operand, getValue);
                    return unary.OperatorType == UnaryOperatorType.IsNull ? IsNull(operand) : !IsTrue(operand);
                case BinaryOperator binary:
                    return Compare(Evaluate(binary.LeftOperand, getValue), Evaluate(binary.RightOperand, getValue), binary.OperatorType);
                case BetweenOperator between:
                    var tested = Evaluate(between.TestExpression, getValue);
                    return Compare(tested, Evaluate(between.BeginExpression, getValue), BinaryOperatorType.GreaterOrEqual)
                           && Compare(tested, Evaluate(between.EndExpression, getValue), BinaryOperatorType.LessOrEqual);
                case InOperator inOperator:
                    var left = Evaluate(inOperator.LeftOperand, getValue);
                    return inOperator.Operands.Any(o => Compare(left, Evaluate(o, getValue), BinaryOperatorType.Equal));
                case FunctionOperator function:
                    return EvaluateFunction(function, getValue);
                default:
                    throw new NotSupportedException(criteria.GetType().Name);
            }
        }

        private static bool EvaluateFunction(FunctionOperator function, Func<string, object> getValue)
        {
            var text = Text(Evaluate(function.Operands.ElementAtOrDefault(0), getValue));
            var part = Text(Evaluate(function.Operands.ElementAtOrDefault(1), getValue));
            if (text == null || part == null)
            {
                return false;
            }

            // Any function type other than Contains is evaluated as StartsWith on the first two
            // operands, and further operands are ignored; DevExpress evaluates each function type
            // by its own meaning, such as EndsWith.
            return function.OperatorType == FunctionOperatorType.Contains
                ? text.IndexOf(part, StringComparison.CurrentCultureIgnoreCase) >= 0
                : text.StartsWith(part, StringComparison.CurrentCultureIgnoreCase);
        }

        private static bool Compare(object left, object right, BinaryOperatorType type)
        {
            if (type == BinaryOperatorType.Like)
            {
                var text = Text(left);
                var pattern = Text(right);
                return text != null && pattern != null && Regex.IsMatch(text, LikeToRegex(pattern), RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }

            if (IsNull(left) || IsNull(right))
            {
                var bothNull = IsNull(left) && IsNull(right);
                return type == BinaryOperatorType.Equal ? bothNull : type == BinaryOperatorType.NotEqual && !bothNull;
            }

            var order = Order(left, right);
            switch (type)
            {
                case BinaryOperatorType.Equal: return order == 0;
                case BinaryOperatorType.NotEqual: return order != 0;
                case BinaryOperatorType.Greater: return order > 0;
                case BinaryOperatorType.Less: return order < 0;
                case BinaryOperatorType.GreaterOrEqual: return order >= 0;
                default: return order <= 0;
            }
        }

        /// <summary>The order of two non-null values, converting one to the other's kind where they differ.</summary>
        internal static int Order(object left, object right)
        {
            if (IsNumber(left) && IsNumber(right))
            {
                return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
            }

            if (left is DateTime leftDate && TryDate(right, out var rightDate))
            {
                return leftDate.CompareTo(rightDate);
            }

            if (right is DateTime && TryDate(left, out var date))
            {
                return date.CompareTo((DateTime)right);
            }

            if (left is bool || right is bool)
            {
                return string.Compare(Text(left), Text(right), StringComparison.OrdinalIgnoreCase);
            }

            if (IsNumber(left) && decimal.TryParse(Text(right), NumberStyles.Any, CultureInfo.CurrentCulture, out var rightNumber))
            {
                return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(rightNumber);
            }

            if (IsNumber(right) && decimal.TryParse(Text(left), NumberStyles.Any, CultureInfo.CurrentCulture, out var leftNumber))
            {
                return leftNumber.CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
            }

            if (left is IComparable comparable && left.GetType() == right.GetType() && !(left is string))
            {
                return comparable.CompareTo(right);
            }

            return string.Compare(Text(left), Text(right), StringComparison.CurrentCultureIgnoreCase);
        }

        private static bool TryDate(object value, out DateTime date)
        {
            if (value is DateTime d)
            {
                date = d;
                return true;
            }

            return DateTime.TryParse(Text(value), CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
        }

        private static string LikeToRegex(string pattern)
        {
            var result = new System.Text.StringBuilder("^");
            foreach (var c in pattern)
            {
                result.Append(c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString()));
            }

            return result.Append('$').ToString();
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is short || value is decimal || value is double || value is float || value is byte;
        }

        private static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }

        private static bool IsTrue(object value)
        {
            return value is bool b && b;
        }

        private static string Text(object value)
        {
            return IsNull(value) ? null : Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
