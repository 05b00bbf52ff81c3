/*
 * Shows the project's loggers as a tree and lets the user reassign leadins between loggers and
 * reorder them within one logger. FillTreeList rebuilds the whole tree from the project: a project
 * root, one node per logger with its leadins, then a group of unassigned leadins. Each node's Tag
 * holds its model object, so the handlers map selections back to the model. Drag and drop moves
 * leadins onto a logger, the context menu clears a leadin's logger, and the up/down buttons swap a
 * leadin with its neighbour. Reassignments run inside undo-manager transactions, while reordering
 * edits the list directly.
 */
using Calnoza.WinForms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.ViewInfo;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Calculations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.SPUground.Forms
{
    public partial class ucLoggerAssignment : XtraUserControl, IDataView, IucTranslationCheck
    {
        public ucLoggerAssignment()
        {
            InitializeComponent();
            // Created after InitializeComponent because it wraps the tree; FillTreeList saves and
            // restores the view state through it around each rebuild.
            _TreeListViewState = new TreeListViewState(LoggerTreeList);
        }

        private SPUGBlast _Project;
        [Browsable(false)]
        public SPUGBlast Project
        {
            get { return _Project; }
            // Assigning a project rebuilds the tree at once; a null project clears the tree and
            // disables both move buttons.
            set { _Project = value; UpdateControls();
                UpdateEnableState();
            }
        }

        private DXPopupMenu _PopupMenu;
        private TreeListViewState _TreeListViewState;

        // IDataView Interface members
        public string UniqueID { get { return "LOGGER_ASSIGNMENT"; } set {; } }

        public IEntityOwner DataOwner
        {
            get
            {
                return _Project;
            }
            set
            {
                // Unlike the Project setter, this does not rebuild the tree, and an owner that is
                // not a SPUGBlast becomes null through the as cast.
                _Project = value as SPUGBlast;
            }
        }

        public ToolManager ToolManager
        {
            get
            {
                // This view has no tool manager, and assigned values are discarded.
                return null;
            }
            set
            {
            }
        }

        TimeSequenceMgr TimeSequenceMgr => _Project?.TimeSequenceMgr;

        private void UcLoggerAssignment_Load(object sender, EventArgs e)
        {
            // The popup menu is created here, so it exists only after the control has loaded.
            _PopupMenu = new DXPopupMenu();
            _PopupMenu.BeforePopup += PopupMenu_BeforePopup;
            // Adds the single menu item that PopupMenu_BeforePopup later reads at index 0.
            MakePopupMenu();
        }

        public void Update(IInvalidationSet mask)
        {
            // Only the add/delete flag rebuilds the tree; other invalidation flags are ignored by
            // this view.
            if (mask.IsInvalid(SPInvalidationSet.INVLD_ADDDELETE)) UpdateControls();
        }

        public void RefreshView()
        {
            UpdateControls();
        }

        // IucTranslationCheck Members

        public int GetNumTranslationViews()
        {
            return 1;
        }

        public void ShowTranslationView(int view)
        {
        }

        private void UpdateControls()
        {
            try
            {
                FillTreeList();
            }
            finally
            {
                // Runs in finally so the button states are refreshed even if the rebuild throws.
                UpdateEnableState();
            }
        }

        private SPUGIkonLeadin SelectedLeadin()
        {
            // Multi-selection and single selections of a logger, the project or the unassigned
            // group all give null, because only leadin nodes carry a SPUGIkonLeadin tag.
            if (LoggerTreeList.Selection.Count != 1) return null;
            return LoggerTreeList.Selection[0].Tag as SPUGIkonLeadin;
        }

        private SPUGLogger SelectedLeadinLogger()
        {
            return SelectedLeadin()?.Logger;
        }

        private void UpdateEnableState()
        {
            SPUGIkonLeadin leadin = SelectedLeadin();
            SPUGLogger logger = SelectedLeadinLogger();

            if (leadin is null || logger is null)
            {
                btnMoveUp.Enabled = false;
                btnMoveDown.Enabled = false;
                return;
            }
            // The buttons follow the leadin's index in its logger's list: with three leadins,
            // index 0 enables only down, index 2 only up, and index 1 both. Unassigned leadins
            // have no logger and disable both.
            int leadinPosition = logger.Leadins.IndexOf(leadin);
            btnMoveUp.Enabled = leadinPosition > 0;
            btnMoveDown.Enabled = leadinPosition < logger.Leadins.Count - 1;
        }

        private void FillTreeList()
        {
            if (_Project == null)
            {
                // A null project clears the tree without saving view state, so there is nothing to
                // restore on the next fill.
                LoggerTreeList.ClearNodes();
                return;
            }

            // State is saved before the nodes are cleared so LoadState can reapply it to the
            // rebuilt nodes; BeginUnboundLoad batches the appends until EndUnboundLoad.
            _TreeListViewState.SaveState();
            LoggerTreeList.BeginUnboundLoad();
            LoggerTreeList.ClearNodes();

            // An empty or null title falls back to the generic project caption.
            string projectName = string.IsNullOrEmpty(_Project.FileHeader.Title)
                                     ? strResources.stProject
                                     : _Project.FileHeader.Title;

            // The root's Tag is the project itself, which DragOver and DragDrop reject because
            // they accept only SPUGLogger tags.
            TreeListNode parent = LoggerTreeList.AppendNode(new []{projectName}, null, _Project);
           
            // Projects whose defaults report wireless label each logger node "Encoder" instead of
            // "Logger".
            string encoderOrLogger = _Project.SPDefaultValues.IsWireless() ? "Encoder" : "Logger";
            foreach (SPUGLogger logger in _Project.Loggers)
            {
                TreeListNode loggerNode =
                    LoggerTreeList.AppendNode(new[] { $"{encoderOrLogger} {logger.Name}" }, parent, logger);

                foreach (SPUGIkonLeadin leadin in logger.Leadins)
                {
                    LoggerTreeList.AppendNode(new[] {leadin.Name}, loggerNode, leadin);
                }
            }

            //Unassigned node (leadins not assigned to a logger)
            TreeListNode unassigned = LoggerTreeList.AppendNode(new[] { strResources.stUnassigned }, parent, null);

            // The unassigned group node above has a null Tag, so it is neither a drop target nor
            // draggable; dropping is the only way to move a leadin from here onto a logger.
            foreach (SPUGIkonLeadin leadin in _Project.UnassignedLeadins())
            {
                LoggerTreeList.AppendNode(new[] {leadin.Name}, unassigned, leadin);
            }

            LoggerTreeList.EndUnboundLoad();
            _TreeListViewState.LoadState();
        }

        private void MakePopupMenu()
        {
            _PopupMenu.Items.Add(new DXMenuItem(strResources.stUnassignLogger, PopupUnassignLogger));
        }

        private void PopupMenu_BeforePopup(object sender, EventArgs e)
        {
            DXMenuItem menuItem = _PopupMenu.Items[0] as DXMenuItem;

            // The item is enabled only for a single selected leadin that currently has a logger.
            menuItem.Enabled = LoggerTreeList.Selection.Count == 1 &&
                               LoggerTreeList.Selection.First()?.Tag is SPUGIkonLeadin { Logger: not null };
        }

        private void PopupUnassignLogger(object sender, EventArgs e)
        {
            var selectedLeadin = LoggerTreeList.Selection.First()?.Tag as SPUGIkonLeadin;
            if (selectedLeadin != null)
            {
                // Clearing the logger inside a transaction makes it one undo step under the menu
                // caption; layers and timing are then invalidated and views refreshed directly.
                _Project.UndoManager.BeginTransaction(strResources.stUnassignLogger);
                selectedLeadin.Logger = null;
                _Project.UndoManager.CommitTransaction();

                _Project.Invalidate(SPInvalidationSet.INVLD_LAYERS);
                _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
                _Project.RefreshViews();
                NotificationMgr.PostNotification(new NotificationUndoStateChanged());
            }
        }

        private void LoggerTreeList_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Right-click shows the menu; SelectNodesOnRightClick selects the node under the
                // cursor first, so BeforePopup sees it.
                _PopupMenu.Show(new SkinMenuManager(DevExpress.LookAndFeel.UserLookAndFeel.Default), this,
                    e.Location);
            }
        }

        private void LoggerTreeList_DragDrop(object sender, DragEventArgs e)
        {
            // Only drags that carry tree nodes are handled; other data is ignored.
            if (e.Data.GetData(typeof(IDragNodesProvider)) is not IDragNodesProvider dragProvider)
                return;

            var draggedNodes = new List<TreeListNode>(dragProvider.DragNodes);
            if (draggedNodes.Count == 0) return;

            TreeList tree = sender as TreeList;
            // Drag event coordinates are in screen space, so they are converted to client
            // coordinates before the row is hit-tested.
            RowInfo row = tree.ViewInfo.GetRowInfoByPoint(LoggerTreeList.PointToClient(new(e.X, e.Y)));
            
            // Only a logger row accepts the drop; any other target returns without opening a
            // transaction.
            if (row?.Node?.Tag is SPUGLogger dropLogger)
            {
                _Project.UndoManager.BeginTransaction(strResources.stMoveData);

                foreach (TreeListNode node in draggedNodes)
                {
                    // BeforeDragNode already rejects non-leadin nodes, but they are skipped again
                    // here.
                    if (node?.Tag is not SPUGIkonLeadin leadin)
                        continue;

                    // Leadins already in the target's list are skipped, keeping their position;
                    // all others move by setting their Logger.
                    if (!dropLogger.Leadins.Contains(leadin))
                        leadin.Logger = dropLogger;

                }
               
                // All reassignments from one drop commit as a single undo step, then other views
                // are told to refresh through notifications.
                _Project.IsDirty = true;
                _Project.UndoManager.CommitTransaction();
                _Project.Invalidate(SPInvalidationSet.INVLD_LAYERS);
                _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
                NotificationMgr.PostNotification(new NotifyProjectRefreshViews());
                NotificationMgr.PostNotification(new NotificationUndoStateChanged());
            }
        }

        private void LoggerTreeList_DragOver(object sender, DragEventArgs e)
        {
            // Defaults to None so that hovering over anything but a logger row shows the no-drop
            // cursor.
            e.Effect = DragDropEffects.None;

            TreeList tree = sender as TreeList;
            RowInfo row = tree.ViewInfo.GetRowInfoByPoint(LoggerTreeList.PointToClient(new(e.X, e.Y)));
            if (row?.Node?.Tag is SPUGLogger)
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void LoggerTreeList_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
            // A selection that mixes leadins with logger, project or group nodes cannot be dragged
            // at all.
            if (e.Nodes.Where(x => x?.Tag is not SPUGIkonLeadin).Any())
            {
                e.CanDrag = false;
                return;
            }
        }

        private void LoggerTreeList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }
        #region Move Shots Up and Down

        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            SPUGIkonLeadin leadin = SelectedLeadin();
            SPUGLogger logger = SelectedLeadinLogger();
            if (leadin is null || logger is null)
            {
                return;
            }
            int leadinPosition = logger.Leadins.IndexOf(leadin);
            // Reversing two elements starting one before the leadin swaps it with its predecessor:
            // at index 2, elements 1 and 2 exchange.
            SelectedLeadinLogger().Leadins.Reverse(leadinPosition - 1, 2);
            _Project.IsDirty = true;
            // The tree is rebuilt and the buttons are rechecked because the leadin's index has
            // changed.
            FillTreeList();
            UpdateEnableState();
            NotificationMgr.PostNotification(new NotificationProjectChanged(true));
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _Project.RefreshViews();
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            SPUGIkonLeadin leadin = SelectedLeadin();
            SPUGLogger logger = SelectedLeadinLogger();
            if (leadin is null || logger is null)
            {
                return;
            }
            int leadinPosition = logger.Leadins.IndexOf(leadin);
            // Reversing two elements starting at the leadin swaps it with its successor: at index
            // 1, elements 1 and 2 exchange.
            SelectedLeadinLogger().Leadins.Reverse(leadinPosition, 2);
            _Project.IsDirty = true;
            FillTreeList();
            UpdateEnableState();
            NotificationMgr.PostNotification(new NotificationProjectChanged(true));
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _Project.RefreshViews();
        }

        private TreeListNode SelectedNodeByPayload(object tag)
        {
            // Walks the tree through NodesIterator and returns the node whose Tag is the given
            // object, or null if none matches.
            var operation = new TreeListOperationFindNodeByTag(tag);
            LoggerTreeList.NodesIterator.DoOperation(operation);
            return operation.Node;
        }

        private void LoggerTreeList_SelectionChanged(object sender, EventArgs e)
        {
            UpdateEnableState();
        }
        #endregion

        /// <summary>
        /// Tags are compared with == on object, so only the same instance matches, not an equal
        /// copy; once a match is found, NeedsVisitChildren stops descending into children.
        /// </summary>
        private class TreeListOperationFindNodeByTag : TreeListOperation
        {
            public TreeListNode Node { get; private set; }
            private readonly object _tag;

            public override bool NeedsVisitChildren(TreeListNode node)
            {
                return Node == null;
            }

            public TreeListOperationFindNodeByTag(object tag)
            {
                Node = null;
                _tag = tag;
            }

            public override void Execute(TreeListNode node)
            {
                if (node.Tag == _tag)
                {
                    Node = node;
                }
            }
        }
    }
}
