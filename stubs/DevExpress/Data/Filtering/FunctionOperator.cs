// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.Data.Filtering
{
    /// <summary>A text function on a property: "Contains([Name], 'ab')", "StartsWith([Name], 'A')".</summary>
    [Serializable]
    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator()
        {
        }

        public FunctionOperator(FunctionOperatorType operatorType, params CriteriaOperator[] operands)
        {
            OperatorType = operatorType;
            Operands = new CriteriaOperatorCollection(operands);
        }

        public FunctionOperatorType OperatorType { get; set; }

        public CriteriaOperatorCollection Operands { get; set; } = new CriteriaOperatorCollection();

        public override string ToString()
        {
            return OperatorType + "(" + string.Join(", ", Operands) + ")";
        }
    }
}
