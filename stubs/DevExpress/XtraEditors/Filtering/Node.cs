// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Filtering
{
    /// <summary>A line of a filter editor's tree: a group of conditions, or a condition.</summary>
    public abstract class Node
    {
        public GroupNode ParentNode { get; internal set; }

        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
    }
}
