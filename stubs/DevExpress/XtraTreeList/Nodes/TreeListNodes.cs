// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>The child nodes of a node, or the root nodes of a tree list.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();

        internal TreeListNodes(TreeList treeList)
        {
            TreeList = treeList;
        }

        public TreeList TreeList { get; }

        public int Count => _nodes.Count;

        public TreeListNode this[int index] => _nodes[index];

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Add(TreeListNode node)
        {
            _nodes.Add(node);
        }

        internal void Clear()
        {
            _nodes.Clear();
        }
    }
}
