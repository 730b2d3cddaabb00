// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.Data.Filtering
{
    /// <summary>An operator on one operand: "Not (...)", "[Name] Is Null".</summary>
    [Serializable]
    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator()
        {
        }

        public UnaryOperator(UnaryOperatorType operatorType, CriteriaOperator operand)
        {
            OperatorType = operatorType;
            Operand = operand;
        }

        public UnaryOperator(UnaryOperatorType operatorType, string propertyName)
            : this(operatorType, new OperandProperty(propertyName))
        {
        }

        public CriteriaOperator Operand { get; set; }

        public UnaryOperatorType OperatorType { get; set; }

        public override string ToString()
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.IsNull:
                    return Nested(Operand) + " Is Null";
                default:
                    return "Not " + (Operand is OperandProperty || Operand is FunctionOperator ? Operand.ToString() : "(" + Operand + ")");
            }
        }
    }
}
