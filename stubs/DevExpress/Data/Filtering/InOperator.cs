// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    /// <summary>A test for one of several values: "[Kind] In ('Cash', 'Card')".</summary>
    internal class InOperator : CriteriaOperator
    {
        public InOperator(CriteriaOperator leftOperand, params CriteriaOperator[] operands)
        {
            LeftOperand = leftOperand;
            Operands = new CriteriaOperatorCollection(operands);
        }

        public CriteriaOperator LeftOperand { get; set; }

        public CriteriaOperatorCollection Operands { get; set; } = new CriteriaOperatorCollection();

        public override string ToString()
        {
            return Nested(LeftOperand) + " In (" + string.Join(", ", Operands.Select(o => o.ToString())) + ")";
        }
    }
}
