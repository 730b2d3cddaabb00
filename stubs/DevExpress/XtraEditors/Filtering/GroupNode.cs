// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using DevExpress.Data.Filtering;

namespace DevExpress.XtraEditors.Filtering
{
    /// <summary>Conditions (and inner groups) joined by And or Or, possibly negated.</summary>
    public class GroupNode : Node
    {
        public GroupOperatorType NodeType { get; set; }

        public bool IsNot { get; set; }

        public List<Node> SubNodes { get; } = new List<Node>();
    }
}
