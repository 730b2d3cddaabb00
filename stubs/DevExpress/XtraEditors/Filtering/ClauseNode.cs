// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.XtraEditors.Filtering
{
    /// <summary>A condition: a field, a comparison and its values.</summary>
    public class ClauseNode : Node
    {
        internal ClauseNode(FilterColumn column, ClauseType operation)
        {
            Column = column;
            Operation = operation;
        }

        public ClauseType Operation { get; set; }

        public List<object> AdditionalOperands { get; } = new List<object>();

        internal FilterColumn Column { get; set; }

        /// <summary>The field the condition tests (a FilterColumn).</summary>
        public object GetPropertyForEditing()
        {
            return Column;
        }
    }
}
