// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node of a tree list: the record it shows, its child nodes and whether they show.</summary>
    public class TreeListNode
    {
        private bool _expanded;

        internal TreeListNode(TreeList treeList, TreeListNode parentNode, object dataRecord)
        {
            TreeList = treeList;
            ParentNode = parentNode;
            DataRecord = dataRecord;
            Nodes = new TreeListNodes(treeList);
        }

        public TreeList TreeList { get; }

        public TreeListNode ParentNode { get; }

        public TreeListNodes Nodes { get; }

        public bool HasChildren => Nodes.Count > 0;

        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;

        public bool Expanded
        {
            get => _expanded;
            set
            {
                if (_expanded != value)
                {
                    _expanded = value;
                    TreeList.OnNodesChanged();
                }
            }
        }

        internal object DataRecord { get; }
    }
}
