// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.Data.Filtering
{
    /// <summary>A range test, both ends included: "[Amount] Between(2, 7)".</summary>
    [Serializable]
    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator()
        {
        }

        public BetweenOperator(CriteriaOperator testExpression, CriteriaOperator beginExpression, CriteriaOperator endExpression)
        {
            TestExpression = testExpression;
            BeginExpression = beginExpression;
            EndExpression = endExpression;
        }

        public BetweenOperator(string propertyName, object beginValue, object endValue)
            : this(new OperandProperty(propertyName), new OperandValue(beginValue), new OperandValue(endValue))
        {
        }

        public CriteriaOperator TestExpression { get; set; }

        public CriteriaOperator BeginExpression { get; set; }

        public CriteriaOperator EndExpression { get; set; }

        public override string ToString()
        {
            return Nested(TestExpression) + " Between(" + BeginExpression + ", " + EndExpression + ")";
        }
    }
}
