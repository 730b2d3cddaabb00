// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// A tree of records with columns. Each record of DataSource (a list) becomes a node; with
    /// KeyFieldName and ParentFieldName set, a record goes under the record whose key is its parent
    /// value. The rows are the expanded nodes in depth-first order; the focused one is set through
    /// FocusedRowIndex, by FocusedNode, a click or Up and Down (Left and Right fold and unfold).
    /// </summary>
    public class TreeList : BaseControl
    {
        private const int RowHeight = 20;
        private const int HeaderHeight = 22;
        private const int LevelIndent = 18;
        private object _dataSource;
        private int _focusedRowIndex = -1;
        private List<TreeListNode> _rows = new List<TreeListNode>();
        /// <summary>
        /// Key and parent field names start empty in this stub, so a data source gives a flat list
        /// until both are set; DevExpress's TreeList starts them as ID and ParentID.
        /// </summary>
        private string _keyFieldName = string.Empty;
        private string _parentFieldName = string.Empty;

        public TreeList()
        {
            SetStyle(ControlStyles.Selectable, true);
            TabStop = true;
            BackColor = SystemColors.Window;
            Nodes = new TreeListNodes(this);
            Columns = new TreeListColumnCollection(this);
        }

        public event EventHandler FocusedNodeChanged;

        public TreeListNodes Nodes { get; }

        public TreeListColumnCollection Columns { get; }

        public string KeyFieldName
        {
            get => _keyFieldName;
            set { _keyFieldName = value ?? string.Empty; PopulateNodes(); }
        }

        public string ParentFieldName
        {
            get => _parentFieldName;
            set { _parentFieldName = value ?? string.Empty; PopulateNodes(); }
        }

        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                PopulateNodes();
            }
        }

        public TreeListNode FocusedNode
        {
            get => _focusedRowIndex >= 0 && _focusedRowIndex < _rows.Count ? _rows[_focusedRowIndex] : null;
            set
            {
                if (value == null || value.TreeList != this || value == FocusedNode)
                {
                    return;
                }

                for (var parent = value.ParentNode; parent != null; parent = parent.ParentNode)
                {
                    parent.Expanded = true;
                }

                FocusedRowIndex = _rows.IndexOf(value);
            }
        }

        /// <summary>The index of the focused row among the shown rows; -1 for none.</summary>
        protected virtual int FocusedRowIndex
        {
            get => _focusedRowIndex;
            set
            {
                value = Math.Max(-1, Math.Min(value, _rows.Count - 1));
                if (_focusedRowIndex == value)
                {
                    return;
                }

                _focusedRowIndex = value;
                Invalidate();
                FocusedNodeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object GetDataRecordByNode(TreeListNode node)
        {
            return node?.DataRecord;
        }

        public void ExpandAll()
        {
            foreach (var node in Walk(Nodes))
            {
                node.Expanded = true;
            }
        }

        /// <summary>The value of the record's field the column shows.</summary>
        public object GetValue(TreeListNode node, TreeListColumn column)
        {
            return ReadField(node?.DataRecord, column.FieldName);
        }

        internal void OnNodesChanged()
        {
            var focused = FocusedNode;
            _rows = Rows(Nodes).ToList();
            _focusedRowIndex = focused == null ? -1 : _rows.IndexOf(focused);
            Invalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            var node = FocusedNode;
            switch (e.KeyCode)
            {
                case Keys.Up:
                    FocusedRowIndex = Math.Max(0, _focusedRowIndex - 1);
                    break;
                case Keys.Down:
                    FocusedRowIndex = _focusedRowIndex + 1;
                    break;
                case Keys.Left when node != null:
                    if (node.Expanded) node.Expanded = false;
                    else if (node.ParentNode != null) FocusedNode = node.ParentNode;
                    break;
                case Keys.Right when node != null:
                    node.Expanded = true;
                    break;
                default:
                    return;
            }

            e.Handled = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            var index = (e.Y - HeaderHeight) / RowHeight;
            if (e.Y < HeaderHeight || index >= _rows.Count)
            {
                return;
            }

            var node = _rows[index];
            var glyphLeft = 4 + node.Level * LevelIndent;
            if (node.HasChildren && e.X >= glyphLeft && e.X < glyphLeft + LevelIndent)
            {
                node.Expanded = !node.Expanded;
                return;
            }

            FocusedRowIndex = index;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            var columns = Columns.Where(c => c.Visible).ToList();
            var x = 0;
            foreach (var column in columns)
            {
                var header = new Rectangle(x, 0, column.Width, HeaderHeight);
                g.FillRectangle(SystemBrushes.Control, header);
                g.DrawRectangle(SystemPens.ControlDark, header.X, header.Y, header.Width - 1, header.Height - 1);
                TextRenderer.DrawText(g, column.Caption, Font, Rectangle.Inflate(header, -4, 0), SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                x += column.Width;
            }

            for (var i = 0; i < _rows.Count; i++)
            {
                var node = _rows[i];
                var row = new Rectangle(0, HeaderHeight + i * RowHeight, Width, RowHeight);
                var focused = i == _focusedRowIndex;
                if (focused)
                {
                    g.FillRectangle(Focused ? SystemBrushes.Highlight : SystemBrushes.ControlLight, row);
                }

                var fore = focused && Focused ? SystemColors.HighlightText : ForeColor;
                var left = 0;
                for (var c = 0; c < columns.Count; c++)
                {
                    var indent = c == 0 ? 4 + node.Level * LevelIndent + LevelIndent : 4;
                    if (c == 0 && node.HasChildren)
                    {
                        TextRenderer.DrawText(g, node.Expanded ? "-" : "+", Font, new Rectangle(indent - LevelIndent, row.Y, LevelIndent, RowHeight), fore, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
                    }

                    var cell = new Rectangle(left + indent, row.Y, columns[c].Width - indent, RowHeight);
                    TextRenderer.DrawText(g, Convert.ToString(GetValue(node, columns[c])), Font, cell, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    left += columns[c].Width;
                }
            }

            base.OnPaint(e);
        }

        private void PopulateNodes()
        {
            Nodes.Clear();
            var records = (_dataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            if (Columns.Count == 0 && records.Count > 0)
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(records[0]))
                {
                    if (property.Name != _keyFieldName && property.Name != _parentFieldName)
                    {
                        Columns.Add(new TreeListColumn { FieldName = property.Name });
                    }
                }
            }

            var hierarchical = _keyFieldName.Length > 0 && _parentFieldName.Length > 0;
            var keys = hierarchical ? records.Select(r => ReadField(r, _keyFieldName)).ToList() : null;
            void AddChildren(TreeListNodes nodes, TreeListNode parent, object parentKey)
            {
                foreach (var record in records)
                {
                    var parentValue = hierarchical ? ReadField(record, _parentFieldName) : null;
                    var isRoot = !hierarchical || parentValue == null || !keys.Contains(parentValue);
                    if (parent == null ? isRoot : !isRoot && Equals(parentValue, parentKey))
                    {
                        var node = new TreeListNode(this, parent, record);
                        nodes.Add(node);
                        if (hierarchical)
                        {
                            AddChildren(node.Nodes, node, ReadField(record, _keyFieldName));
                        }
                    }
                }
            }

            AddChildren(Nodes, null, null);
            _focusedRowIndex = -1;
            OnNodesChanged();
            if (_rows.Count > 0)
            {
                FocusedRowIndex = 0;
            }
        }

        private static IEnumerable<TreeListNode> Rows(TreeListNodes nodes)
        {
            foreach (var node in nodes)
            {
                yield return node;
                if (node.Expanded)
                {
                    foreach (var child in Rows(node.Nodes))
                    {
                        yield return child;
                    }
                }
            }
        }

        private static IEnumerable<TreeListNode> Walk(TreeListNodes nodes)
        {
            return nodes.SelectMany(n => new[] { n }.Concat(Walk(n.Nodes)));
        }

        private static object ReadField(object record, string fieldName)
        {
            return record == null || string.IsNullOrEmpty(fieldName) ? null : TypeDescriptor.GetProperties(record)[fieldName]?.GetValue(record);
        }
    }
}
