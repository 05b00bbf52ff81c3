/*
 * Saves and restores the view state of a DevExpress TreeList: expanded nodes, selection, focused
 * node and top visible row. It stores each node's Tag object rather than the node, so the state
 * can be reapplied after a rebuild that keeps the same tag instances. Small TreeListOperation
 * subclasses run through the tree's NodesIterator to collect and find nodes. GetExpandedStreamable
 * and ExpandFromStream keep only expanded SPUGGroup nodes, as a JSON list of their Guid Ids. This
 * lets expansion be restored even when the tag objects are new instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using Newtonsoft.Json;
using Galmevo.SPUground.Entities;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// Class for queries on tree lists (also with database data as data source).
    /// </summary>
    public class TreeListViewState
    {
        /// <summary>
        /// Collects the Tag of every visited node that has children and is expanded.
        /// </summary>
        private class TreeListOperationSaveExpanded : TreeListOperation
        {
            public ArrayList Nodes { get; } = new ArrayList();

            public override void Execute(TreeListNode node)
            {
                if (node.HasChildren && node.Expanded) Nodes.Add(node.Tag);
            }
        }

        /// <summary>
        /// Expands a node that has children when its tag is an SPUGGroup whose Id appears in
        /// Expanded. Expanded must be set before the operation runs.
        /// </summary>
        private class TreeListOperationExpandFromStream : TreeListOperation
        {
            public List<Guid> Expanded { get; set; }

            public override void Execute(TreeListNode node)
            {
                if (node.HasChildren)
                {
                    var cont = node.Tag as SPUGGroup;
                    if (cont != null && Expanded.Contains(cont.Id)) node.Expand(false);
                }
            }
        }
        
        /// <summary>
        /// Finds the node whose Tag is the same reference as the given tag. Both sides are typed
        /// object, so == compares references, and equal but distinct objects do not match.
        /// </summary>
        private class TreeListOperationFindNodeByTag : TreeListOperation
        {
            private readonly object _tag;
            //-------------------------------------------------------------------------------------------------------------------------------
            public override bool NeedsVisitChildren(TreeListNode node)
            {
                // Once a match has been found, the children of later nodes are no longer visited.
                return Node == null;
            }

            public TreeListNode Node { get; private set; }

            public TreeListOperationFindNodeByTag(object tag)
            {
                Node = null;
                _tag = tag;
            }

            public override void Execute(TreeListNode node)
            {
                if (node.Tag == _tag) Node = node;
            }
        }

        private TreeList _TreeList;
        private ArrayList _Expanded = new ArrayList();
        private ArrayList _Selected = new ArrayList();
        private object _Focused = null;
        private object _TopNode = null;

        //-------------------------------------------------------------------------------------------------------------------------------
        public TreeListViewState() : this(null)
        {
        }

        /// <summary>
        /// The save, load and streaming methods all dereference _TreeList, so they need a tree to
        /// have been passed here.
        /// </summary>
        public TreeListViewState(TreeList treeList)
        {
            _TreeList = treeList;
            _Expanded = new ArrayList();
            _Selected = new ArrayList();
        }

        public void Clear()
        {
            _Expanded.Clear();
            _Selected.Clear();
            _Focused = null;
            _TopNode = null;
        }

        /// <summary>
        /// Only tags are kept. LoadState can find the nodes again only if their Tag objects are the
        /// same instances.
        /// </summary>
        public void SaveState()
        {
            _Expanded = GetExpanded();
            _Selected = GetSelected();
            _Focused = _TreeList.FocusedNode?.Tag;
            _TopNode = _TreeList.GetNodeByVisibleIndex(_TreeList.TopVisibleNodeIndex)?.Tag;
        }

        public void LoadState()
        {
            _TreeList.BeginUpdate();
            try
            {
                // Collapsing first makes the expanded set match the saved one exactly. Saved tags
                // that are no longer in the tree are skipped.
                _TreeList.CollapseAll();
                foreach (object o in _Expanded)
                {
                    TreeListNode n = FindNodeByTag(o);
                    if (n != null && n.HasChildren) n.Expand(false);
                }
                
                _TreeList.FocusedNode = FindNodeByTag(_Focused);
                _TreeList.Selection.UnselectAll();
                foreach (object o in _Selected)
                {
                    TreeListNode n = FindNodeByTag(o);
                    if (n != null) _TreeList.Selection.Add(n);
                }
            }
            finally
            {
                // The top row is restored after EndUpdate. If the saved top tag is no longer
                // present, the focused node is used instead.
                _TreeList.EndUpdate();
                var node = FindNodeByTag(_TopNode);
                if (node == null) node = _TreeList.FocusedNode;
                _TreeList.TopVisibleNodeIndex = _TreeList.GetVisibleIndexByNode(node);
            }
        }

        private ArrayList GetExpanded()
        {
            var op = new TreeListOperationSaveExpanded();
            _TreeList.NodesIterator.DoOperation(op);
            return op.Nodes;
        }

        private ArrayList GetSelected()
        {
            var list = new ArrayList();
            foreach (TreeListNode node in _TreeList.Selection)
                list.Add(node.Tag);
            return list;
        }

        public static TreeListNode FindNodeByTag(TreeList treeList, object tag)
        {
            var op = new TreeListOperationFindNodeByTag(tag);
            treeList.NodesIterator.DoOperation(op);
            return op.Node;
        }

        private TreeListNode FindNodeByTag(object tag)
        {
            return FindNodeByTag(_TreeList, tag);
        }
        
        /// <summary>
        /// For example, two expanded groups with Ids a and b give a JSON array of those two Guids.
        /// Expanded nodes whose tags are not SPUGGroup are left out.
        /// </summary>
        public string GetExpandedStreamable()
        {
            var expanded = GetExpanded().Cast<object>()
                .Where(x => x is SPUGGroup)
                .Select(x => (x as SPUGGroup).Id).ToList();

            return JsonConvert.SerializeObject(expanded);
        }

        public void ExpandFromStream(string s)
        {
            // Null or empty input returns before CollapseAll, so the tree is left unchanged.
            if (String.IsNullOrEmpty(s)) return;
            var expanded = JsonConvert.DeserializeObject<List<Guid>>(s);

            _TreeList.CollapseAll();

            var op = new TreeListOperationExpandFromStream();
            op.Expanded = expanded;
            _TreeList.NodesIterator.DoOperation(op);
        }

        //-------------------------------------------------------------------------------------------------------------------------------

    }
}
