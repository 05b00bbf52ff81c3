/*
 * Stops one tree-list node and everything below it from being checked. While enabled, it also
 * paints tree connector lines where those nodes' check boxes would be. The constructor hooks both
 * tree events, so the helper works from the moment it is created.
 */
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Galmevo.SPUground.Classes
{
    public class HideCheckBoxHelper
    {
        TreeList _TreeList;
        TreeListNode _NoCheckboxNode;
        bool _Enabled = true;

        public HideCheckBoxHelper(TreeList treeList)
        {
            _TreeList = treeList;
            treeList.CustomDrawNodeCheckBox += treeList_CustomDrawNodeCheckBox;
            treeList.BeforeCheckNode += treeList_BeforeCheckNode;
        }

        /// <summary>
        /// Hides the check box from the specified node
        /// </summary>
        public TreeListNode NoCheckboxNode { get { return _NoCheckboxNode; } set { _NoCheckboxNode = value; } }
        /// <summary>
        /// Refreshes the tree so the drawing change shows at once. Checking stays blocked either
        /// way, since BeforeCheckNode ignores Enabled.
        /// </summary>
        public bool Enabled { get { return _Enabled; } set { _Enabled = value; _TreeList.Refresh(); } }

        bool CanCheckNode(TreeListNode node)
        {
            return node != _NoCheckboxNode && !node.HasAsParent(_NoCheckboxNode);
        }

        void treeList_BeforeCheckNode(object sender, CheckNodeEventArgs e)
        {
            e.CanCheck = CanCheckNode(e.Node);
        }

        void treeList_CustomDrawNodeCheckBox(object sender, CustomDrawNodeCheckBoxEventArgs e)
        {
            if (!Enabled || CanCheckNode(e.Node)) return;

            // Example: bounds at top 10, height 16, with a level width of 18, give a horizontal
            // line at y 18 across the box. For an expanded node they also give a vertical line at
            // x left+9, running nine pixels down from y 18, one pixel past the box's bottom toward
            // the child rows. Handled then suppresses the default check box.
            int vLine1 = e.Bounds.Left + _TreeList.ViewInfo.RC.LevelWidth / 2;
            int hLine = e.Bounds.Top + e.Bounds.Height / 2;
            int vLine2 = e.Bounds.Height / 2 + 1;
            Rectangle hRectangle = new Rectangle(e.Bounds.Left, hLine, e.Bounds.Width, 1);
            Rectangle vRectangle = new Rectangle(vLine1, hLine, 1, vLine2);
            Brush brush = _TreeList.ViewInfo.RC.TreeLineBrush ?? Brushes.Transparent;
            e.Graphics.FillRectangle(brush, hRectangle);
            if (e.Node.Expanded) e.Graphics.FillRectangle(brush, vRectangle);
            e.Handled = true;
        }
    }
}
