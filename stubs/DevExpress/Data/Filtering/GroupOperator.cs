// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    /// <summary>Conditions joined by And or Or; an empty group holds nothing.</summary>
    [Serializable]
    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator()
        {
        }

        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            OperatorType = type;
            Operands = new CriteriaOperatorCollection(operands.Where(o => o != null));
        }

        public GroupOperatorType OperatorType { get; set; }

        public CriteriaOperatorCollection Operands { get; set; } = new CriteriaOperatorCollection();

        /// <summary>
        /// Joins conditions with And; null ones are left out, one condition stays as it is and
        /// none gives null.
        /// </summary>
        internal static CriteriaOperator And(params CriteriaOperator[] operands)
        {
            return Combine(GroupOperatorType.And, operands);
        }

        internal static CriteriaOperator Or(params CriteriaOperator[] operands)
        {
            return Combine(GroupOperatorType.Or, operands);
        }

        public override string ToString()
        {
            var separator = OperatorType == GroupOperatorType.And ? " And " : " Or ";
            return string.Join(separator, Operands.Select(o => o is GroupOperator ? "(" + o + ")" : o.ToString()));
        }

        private static CriteriaOperator Combine(GroupOperatorType type, CriteriaOperator[] operands)
        {
            var present = operands.Where(o => o != null).ToArray();
            return present.Length == 0 ? null : present.Length == 1 ? present[0] : new GroupOperator(type, present);
        }
    }
}
