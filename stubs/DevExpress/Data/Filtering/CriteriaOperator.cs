// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// A filter condition as a tree of operators. Its text form ("[Name] Like '%ab%' Or
    /// [Amount] > 5") is what filter strings hold: ToString writes it and Parse reads it back.
    /// </summary>
    [Serializable]
    public abstract class CriteriaOperator
    {
        /// <summary>Reads a criteria string; null or blank text gives null (no condition).</summary>
        internal static CriteriaOperator Parse(string criteria)
        {
            return string.IsNullOrWhiteSpace(criteria) ? null : new CriteriaParser(criteria).ParseAll();
        }

        /// <summary>The text of a condition, or an empty string for none.</summary>
        internal static string ToString(CriteriaOperator criteria)
        {
            return criteria?.ToString() ?? string.Empty;
        }

        public abstract override string ToString();

        public override bool Equals(object obj)
        {
            return obj is CriteriaOperator other && other.GetType() == GetType() && other.ToString() == ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>Writes an operand, putting parentheses around a group so it keeps its meaning.</summary>
        internal static string Nested(CriteriaOperator operand)
        {
            if (operand == null)
            {
                return "null";
            }

            return operand is GroupOperator || operand is BinaryOperator || operand is BetweenOperator || operand is InOperator
                ? "(" + operand + ")"
                : operand.ToString();
        }
    }
}
