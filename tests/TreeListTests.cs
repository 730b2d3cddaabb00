/*
 * Checks the extended tree list against a flat list of departments linked by Id and ParentId, and
 * checks the binding of its selected data item to a DepartmentChoice. Each test hosts a fresh tree
 * on a shown form and closes it in Dispose. The first test walks the nodes, maps nodes to records
 * and back, and moves the selection both from keys and from the bound object. The second test
 * checks that the selection ignores a tree without data and records the tree does not hold.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.External;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>
    /// Rows are keyed by Id; ParentId names the parent's Id, and null makes a root node.
    /// </summary>
    public class Department
    {
        public int Id { get; set; }

        public int? ParentId { get; set; }

        public string Name { get; set; }
    }

    /// <summary>Holds the chosen department; raises both change events, as Mono's bindings need.</summary>
    public class DepartmentChoice : INotifyPropertyChanged
    {
        private Department _current;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler CurrentChanged;

        public Department Current
        {
            get => _current;
            set
            {
                // Every assignment raises both events, even when the value does not change.
                _current = value;
                CurrentChanged?.Invoke(this, EventArgs.Empty);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Current)));
            }
        }
    }

    public class TreeListTests : IDisposable
    {
        /// <summary>
        /// Two roots: Head office, with Finance (holding Payroll) and Sales under it, and
        /// Warehouse.
        /// </summary>
        private readonly List<Department> _departments = new List<Department>
        {
            new Department { Id = 1, Name = "Head office" },
            new Department { Id = 2, ParentId = 1, Name = "Finance" },
            new Department { Id = 3, ParentId = 2, Name = "Payroll" },
            new Department { Id = 4, ParentId = 1, Name = "Sales" },
            new Department { Id = 5, Name = "Warehouse" }
        };

        private readonly ExtTreeList _tree = new ExtTreeList { KeyFieldName = "Id", ParentFieldName = "ParentId", Width = 300, Height = 150 };
        private readonly Form _form;

        public TreeListTests()
        {
            _form = UserInput.Host(_tree);
        }

        public void Dispose() => _form.Close();

        [Fact]
        public void Tree_list_walks_every_node_finds_records_and_binds_the_selected_item_both_ways()
        {
            _tree.DataSource = _departments;
            // AllNodes goes depth first, listing each parent before its children.
            Assert.Equal(new[] { "Head office", "Finance", "Payroll", "Sales", "Warehouse" },
                _tree.AllNodes.Select(n => ((Department)_tree.GetDataRecordByNode(n)).Name));
            // The filter keeps only the direct children of Head office, Finance and Sales, giving
            // 2.
            Assert.Equal(2, _tree.GetSubNodes(_tree.Nodes[0].Nodes).Count(n => n.ParentNode == _tree.Nodes[0]));
            Assert.Same(_departments[2], _tree.GetDataRecordByNode(_tree.GetNodesByDataRecord(_departments[2]).Single()));

            var choice = new DepartmentChoice();
            // The update mode is Never, yet the assertions below expect choice.Current to follow
            // the tree's focus, so the tree writes the bound object itself.
            _tree.DataBindings.Add(nameof(ExtTreeList.SelectedDataItem), choice, nameof(DepartmentChoice.Current), true, DataSourceUpdateMode.Never);
            UserInput.Focus(_tree);
            // From the first node, Down is expected to reach Warehouse, which is the next visible
            // node while Head office is collapsed.
            UserInput.Key(_tree, Keys.Down);
            Assert.Same(_departments[4], choice.Current);

            choice.Current = _departments[2];
            Assert.Same(_departments[2], _tree.SelectedDataItem);
            // Selecting Payroll from the bound object expands its parent, Finance.
            Assert.True(_tree.FocusedNode.ParentNode.Expanded);
        }

        [Fact]
        public void Selected_item_ignores_an_unbound_tree_and_records_it_does_not_hold()
        {
            // Without a DataSource the assignment is dropped and the getter returns null.
            _tree.SelectedDataItem = _departments[3];
            Assert.Null(_tree.SelectedDataItem);

            _tree.DataSource = _departments;
            var focused = _tree.FocusedNode;
            // An equal-looking copy of Sales is not a record the tree holds, so the focus stays
            // where it was; matching goes by instance, not by Id.
            _tree.SelectedDataItem = new Department { Id = 4, ParentId = 1, Name = "Sales" };
            Assert.Same(focused, _tree.FocusedNode);
            Assert.Empty(_tree.GetNodesByDataRecord(new Department()));
        }
    }
}
