// Stand-in for DevExpress.XtraTreeList.Nodes (nodes and node collections), .Nodes.Operations (operations run
// over every node) and .Columns (tree list columns).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node of a tree list: one value per column, a tag, child nodes, and its expanded, checked and selected states.</summary>
    public partial class TreeListNode
    {
        private object[] _values;
        private bool _expanded;
        private CheckState _checkState;

        internal TreeListNode(TreeList treeList, TreeListNode parent, object[] values)
        {
            TreeList = treeList;
            ParentNode = parent;
            _values = values ?? new object[0];
            Nodes = new TreeListNodes(treeList, this);
        }

        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodes Nodes { get; }
        public object Tag { get; set; }
        public bool HasChildren => Nodes.Count > 0;
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public int Id => TreeList.NodeId(this);

        public object this[int columnIndex]
        {
            get => columnIndex >= 0 && columnIndex < _values.Length ? _values[columnIndex] : null;
            set
            {
                if (columnIndex < 0) return;
                if (columnIndex >= _values.Length) Array.Resize(ref _values, columnIndex + 1);
                _values[columnIndex] = value;
                TreeList.Invalidate();
            }
        }

        public object this[TreeListColumn column]
        {
            get => this[column.AbsoluteIndex];
            set => this[column.AbsoluteIndex] = value;
        }

        public object GetValue(int columnIndex) => this[columnIndex];
        public void SetValue(int columnIndex, object value) => this[columnIndex] = value;
        /// <summary>
        /// The text comes from Convert.ToString in the current culture, with no column format
        /// applied, whereas DevExpress formats a cell's text by its column's display format and
        /// editor.
        /// </summary>
        public string GetDisplayText(int columnIndex) => Convert.ToString(this[columnIndex], CultureInfo.CurrentCulture) ?? "";
        public string GetDisplayText(TreeListColumn column) => GetDisplayText(column.AbsoluteIndex);

        public bool Expanded
        {
            get => _expanded;
            set { if (_expanded == value) return; _expanded = value; TreeList.OnNodesChanged(); }
        }

        /// <summary>Opens the node (and, when recursive, every node under it).</summary>
        public void Expand(bool recursive = false)
        {
            Expanded = true;
            if (recursive) foreach (var child in Nodes) child.Expand(true);
        }

        public void ExpandAll() => Expand(true);
        public void Collapse() => Expanded = false;

        public bool Checked { get => CheckState == CheckState.Checked; set => CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        public CheckState CheckState { get => _checkState; set { _checkState = value; TreeList.Invalidate(); } }

        public bool Selected
        {
            get => TreeList.Selection.Contains(this);
            set => TreeList.SetNodeSelected(this, value);
        }

        public bool Visible => ParentNode == null || (ParentNode.Expanded && ParentNode.Visible);
        public bool HasAsParent(TreeListNode node) => node != null && ParentNode != null && (ParentNode == node || ParentNode.HasAsParent(node));
        public TreeListNode FirstNode => Nodes.FirstOrDefault();
        public TreeListNode NextNode { get { var owner = ParentNode?.Nodes ?? TreeList.Nodes; int i = owner.IndexOf(this); return i >= 0 && i + 1 < owner.Count ? owner[i + 1] : null; } }
        public TreeListNode PrevNode { get { var owner = ParentNode?.Nodes ?? TreeList.Nodes; int i = owner.IndexOf(this); return i > 0 ? owner[i - 1] : null; } }
    }

    /// <summary>The child nodes of a node (or the top nodes of a tree list).</summary>
    public partial class TreeListNodes : Collection<TreeListNode>
    {
        private readonly TreeList _treeList;
        private readonly TreeListNode _owner;

        internal TreeListNodes(TreeList treeList, TreeListNode owner) { _treeList = treeList; _owner = owner; }

        public TreeListNode ParentNode => _owner;
        public TreeList TreeList => _treeList;

        /// <summary>Adds a node with one value for each column.</summary>
        public TreeListNode Add(params object[] nodeData)
        {
            var node = new TreeListNode(_treeList, _owner, nodeData);
            base.Add(node);
            return node;
        }

        protected override void InsertItem(int index, TreeListNode item)
        {
            item.ParentNode = _owner;
            base.InsertItem(index, item);
            _treeList.OnNodesChanged();
        }

        protected override void RemoveItem(int index)
        {
            var node = this[index];
            base.RemoveItem(index);
            _treeList.OnNodeRemoved(node);
        }

        protected override void ClearItems()
        {
            var nodes = this.ToList();
            base.ClearItems();
            foreach (var node in nodes) _treeList.OnNodeRemoved(node);
        }
    }

    /// <summary>Runs an operation over the nodes of a tree list, parents before their children.</summary>
    public partial class TreeListNodesIterator
    {
        private readonly TreeList _treeList;
        internal TreeListNodesIterator(TreeList treeList) { _treeList = treeList; }

        public void DoOperation(TreeListOperation operation) => DoLocalOperation(operation, _treeList.Nodes);

        public void DoLocalOperation(TreeListOperation operation, TreeListNodes nodes)
        {
            foreach (var node in nodes.ToList())
            {
                operation.Execute(node);
                if (node.HasChildren && operation.NeedsVisitChildren(node)) DoLocalOperation(operation, node.Nodes);
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    /// <summary>Work done on each node a nodes iterator visits; NeedsVisitChildren says whether to go below a node.</summary>
    public abstract partial class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
        public virtual bool NeedsVisitChildren(TreeListNode node) => true;
    }

    /// <summary>Finds the first node whose text in a column equals the given text.</summary>
    public partial class TreeListOperationFindNodeByText : TreeListOperation
    {
        private readonly TreeListColumn _column;
        private readonly string _text;

        public TreeListOperationFindNodeByText(TreeListColumn column, string text) { _column = column; _text = text; }

        public TreeListNode Node { get; private set; }

        public override void Execute(TreeListNode node)
        {
            if (Node == null && node.GetDisplayText(_column) == _text) Node = node;
        }

        public override bool NeedsVisitChildren(TreeListNode node) => Node == null;
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    /// <summary>A column of a tree list: shows each node's value at the column's index.</summary>
    public partial class TreeListColumn
    {
        private bool _visible;
        private int _visibleIndex = -1, _width = 75;

        public string Name { get; set; }
        public string FieldName { get; set; } = "";
        public string Caption { get; set; }
        public object Tag { get; set; }
        public TreeList TreeList { get; internal set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public int AbsoluteIndex => TreeList?.Columns.IndexOf(this) ?? -1;
        public int MinWidth { get; set; } = 20;
        public int Width { get => _width; set { _width = Math.Max(MinWidth, value); TreeList?.Invalidate(); } }
        public bool Visible { get => _visible; set { _visible = value; if (!value) _visibleIndex = -1; else if (_visibleIndex < 0) _visibleIndex = int.MaxValue; TreeList?.Invalidate(); } }
        public int VisibleIndex { get => _visible ? (TreeList?.VisibleColumns.IndexOf(this) ?? _visibleIndex) : -1; set { _visibleIndex = value; _visible = value >= 0; TreeList?.Invalidate(); } }
        internal int RawVisibleIndex => _visibleIndex;
    }

    public partial class TreeListColumnCollection : Collection<TreeListColumn>
    {
        private readonly TreeList _treeList;
        internal TreeListColumnCollection(TreeList treeList) { _treeList = treeList; }

        public TreeListColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName) ?? this.FirstOrDefault(c => c.Name == fieldName);
        public TreeListColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }

        public TreeListColumn Add()
        {
            var column = new TreeListColumn();
            Add(column);
            return column;
        }

        protected override void InsertItem(int index, TreeListColumn item)
        {
            item.TreeList = _treeList;
            base.InsertItem(index, item);
            _treeList.Invalidate();
        }
    }
}
