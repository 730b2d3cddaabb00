// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.Data.Filtering
{
    /// <summary>A property of the row, written "[Name]".</summary>
    [Serializable]
    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty()
        {
        }

        public OperandProperty(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; set; }

        public override string ToString()
        {
            return "[" + PropertyName + "]";
        }
    }
}
