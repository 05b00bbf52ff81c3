/*
 * A DevExpress grid lists the items of the project's time sequence and lets the user reorder them,
 * chain them, pin fixed start times, reverse a span, re-parent one item by drag and drop, and edit
 * the underlying rings. Setting Project binds the grid to TimeSequenceMgr.Items(). Each edit runs
 * the same steps: begin an undo transaction, call a TimeSequenceMgr method, commit, raise
 * INVLD_TIMESEQUENCE and INVLD_TIMING, then call RefreshViews. Update reacts to those same two
 * flags by calling UpdateControls, which refreshes the grid, restores any selection remembered in
 * _Selected and recomputes the button states.
 */
using Calnoza;
using Calnoza.WinForms;
using DevExpress.Data;
using DevExpress.Export.Xl;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Calculations;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.SPUground.Forms
{
    public class ucTimingDependency : XtraUserControl, IDataView, IucTranslationCheck
    {

        #region Private Fields

        /// <summary>
        /// Supplies the TimeSequenceMgr behind every grid row; it is null until Project or
        /// DataOwner is set, and the editing handlers assume it has been set.
        /// </summary>
        private SPUGBlast _Project = null;
        private DXPopupMenu _PopupMenu;
        /// <summary>
        /// Set by MouseDown only for a plain left press on a valid row; MouseMove reads it to start
        /// a drag and then clears it.
        /// </summary>
        private GridHitInfo downHitInfo;

        /// <summary>
        /// Row to reselect on the next UpdateControls, or -1 for none. Up and Down store the
        /// selected row and shift it by one when the move succeeds, so the selection follows the
        /// moved item.
        /// </summary>
        private int _Selected = -1;


        #endregion Private Fields


        #region Public Constructors

        public ucTimingDependency()
        {
            InitializeComponent();
        }

        #endregion Public Constructors


        #region Public Properties

        [Browsable(false)]
        public SPUGBlast Project
        {
            get
            {
                return _Project;
            }
            set
            {
                _Project = value;
                // With no project, TimeSequenceMgr is null, so the grid is bound to null and shows
                // no rows.
                GridTimingDependency.DataSource = TimeSequenceMgr?.Items();
                UpdateEnableState();
            }
        }

        /// <summary>
        /// A fixed key; the setter ignores any value.
        /// </summary>
        public string UniqueID
        {
            get
            {
                return "TIMING_DEPENDENCY";
            }
            set { }
        }

        /// <summary>
        /// Unlike Project, this setter neither rebinds the grid nor updates the buttons, and an
        /// owner that is not a SPUGBlast leaves _Project null.
        /// </summary>
        public IEntityOwner DataOwner
        {
            get
            {
                return _Project;
            }
            set
            {
                _Project = value as SPUGBlast;
            }
        }

        /// <summary>
        /// Always null; EditRings passes this value to BaseEntity.Edit.
        /// </summary>
        public ToolManager ToolManager
        {
            get
            {
                return null;
            }
            set { }
        }

        #endregion Public Properties

        /// <summary>
        /// Null whenever no project is set.
        /// </summary>
        public TimeSequenceMgr TimeSequenceMgr
        {
            get { return _Project?.TimeSequenceMgr; }
        }

        #region Private Methods

        #region Event Handlers

        private void ucTimingDependency_Load(object sender, EventArgs e)
        {
            // The menu is built on Load, so it must exist before a right-button MouseUp tries to
            // show it.
            _PopupMenu = new DXPopupMenu();
            _PopupMenu.BeforePopup += _PopupMenu_BeforePopup;
            MakePopupMenu();
        }


        public void Update(IInvalidationSet mask)
        {
            // Only time-sequence or timing invalidations refresh this view; other flags are
            // ignored.
            if (mask.IsInvalid(SPInvalidationSet.INVLD_TIMESEQUENCE) || mask.IsInvalid(SPInvalidationSet.INVLD_TIMING))
            {
                UpdateControls();
            }
        }


        public void RefreshView()
        {
            UpdateControls();
        }

        /// <summary>
        /// Supports IucTranslationCheck
        /// </summary>
        public int GetNumTranslationViews()
        {
            return 1;
        }

        /// <summary>
        /// Supports IucTranslationCheck
        /// </summary>
        /// <param name="view">From 0 to GetNumTranslationViews()-1</param>
        public void ShowTranslationView(int view)
        {
        }

        /// <summary>
        /// The enable state is recomputed in the finally block, so the buttons are updated even if
        /// refreshing the data source throws.
        /// </summary>
        private void UpdateControls()
        {
            try
            {
                GridTimingDependency.RefreshDataSource();

                if(_Selected > -1)
                {
                    TimingDependencyGridView.ClearSelection();
                    // _Selected came from GetSelectedRows and is passed to GetRowHandle as a
                    // data-source index. The two coincide while rows are not sorted, grouped or
                    // filtered, and the designer settings turn off all three.
                    TimingDependencyGridView.SelectRow(TimingDependencyGridView.GetRowHandle(_Selected));
                    // Reset so the reselection happens once and later refreshes keep the user's
                    // own selection.
                    _Selected = -1;
                }
            }
            finally
            {
                UpdateEnableState();
            }
        }

        private void UpdateEnableState()
        {
            // Both buttons start disabled and stay that way unless exactly one row is selected.
            UpButton.Enabled = false;
            DownButton.Enabled = false;
            if(TimingDependencyGridView.SelectedRowsCount == 1)
            {
                TimeSequenceItem item = TimingDependencyGridView.GetRow(TimingDependencyGridView.GetSelectedRows()[0]) as TimeSequenceItem;
                // Up needs an auto-timed ring with a parent; Down needs an auto-timed ring with a
                // child.
                UpButton.Enabled = item.Ring.AutoTiming && item.Ring.ParentTiming != null;
                DownButton.Enabled = item.Ring.AutoTiming && item.Ring.ChildTiming != null;
            }
        }

        /// <summary>
        /// Example: with row 3 selected and a successful move, _Selected becomes 2, and the next
        /// UpdateControls reselects row 2. On failure it becomes -1 and no reselection happens.
        /// </summary>
        private void UpButton_Click(object sender, EventArgs e)
        {
            if (TimingDependencyGridView.SelectedRowsCount == 1)
            {
                _Selected = TimingDependencyGridView.GetSelectedRows().First();
            }

            // The transaction is committed whether or not the move succeeds.
            _Project.UndoManager.BeginTransaction(strResources.stPopupMoveUpInChain);
            // Only the first selected item is moved; the button is enabled only when exactly one
            // row is selected.
            if (TimeSequenceMgr.MoveUpInSequence(GetSelectedRows().First(), true))
            {
                if (_Selected > -1)
                    _Selected--;
            }
            else
            {
                _Selected = -1;
            }
            _Project.UndoManager.CommitTransaction();
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _Project.RefreshViews();
        }

        /// <summary>
        /// Mirrors UpButton_Click: a successful move raises _Selected by one, so row 3 becomes row
        /// 4.
        /// </summary>
        private void DownButton_Click(object sender, EventArgs e)
        {
            if (TimingDependencyGridView.SelectedRowsCount == 1)
            {
                _Selected = TimingDependencyGridView.GetSelectedRows().First();
            }
            _Project.UndoManager.BeginTransaction(strResources.stPopupMoveDownInChain);
            if (TimeSequenceMgr.MoveDownInSequence(GetSelectedRows().First(), true))
            {
                if (_Selected > -1)
                    _Selected++;
            }
            else
            {
                _Selected = -1;
            }
            _Project.UndoManager.CommitTransaction();
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
            _Project.RefreshViews();
        }

        /// <summary>
        /// Changes no data; it only raises both flags so that every view recomputes.
        /// </summary>
        private void BtnApply_Click(object sender, EventArgs e)
        {
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
            _Project.RefreshViews();
        }

        /// <summary>
        /// The grid's row handles are passed straight to ItemsAtIndices as item indices.
        /// </summary>
        IEnumerable<TimeSequenceItem> GetSelectedRows()
        {
            return TimeSequenceMgr.ItemsAtIndices(TimingDependencyGridView.GetSelectedRows());
        }

        private void TimingDependencyGridView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Which menu items are enabled is decided in BeforePopup, just before the menu
                // appears.
                _PopupMenu.Show(new SkinMenuManager(UserLookAndFeel.Default), this, e.Location);
            }
        }


        private void TimingDependencyGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateEnableState();
        }

        /// <summary>
        /// Selected rows keep the grid's selection colours. Other rows are coloured AntiqueWhite if
        /// invalid; otherwise fixed-start rows get the slate or steel shade and the rest the plain
        /// grey or blue shade, with the grey pair used for highlighted rows.
        /// </summary>
        private void TimingDependencyGridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            GridView view = sender as GridView;
            TimeSequenceItem row = view.GetRow(e.RowHandle) as TimeSequenceItem;
            if (!view.IsRowSelected(e.RowHandle))
            {
                if (row.ItemType == ItemTimingMode.Invalid)
                {
                    e.Appearance.BackColor = Color.AntiqueWhite;
                }
                else if (row.HighLite)
                {
                    if (row.ItemType == ItemTimingMode.FixedStart)
                        e.Appearance.BackColor = Color.LightSlateGray;
                    else
                        e.Appearance.BackColor = Color.LightGray;
                }
                else
                {
                    if (row.ItemType == ItemTimingMode.FixedStart)
                        e.Appearance.BackColor = Color.LightSteelBlue;
                    else
                        e.Appearance.BackColor = Color.LightBlue;
                }
            }
        }

        /// <summary>
        /// BeforePopup addresses these items by index 0 to 4, so their order here must not change.
        /// </summary>
        private void MakePopupMenu()
        {
            _PopupMenu.Items.Add(new DXMenuItem(strResources.stPopupMakeTimingChain, new EventHandler(PopupMakeTimingChain)));
            _PopupMenu.Items.Add(new DXMenuItem(strResources.stPopupDisconnectFromChain, new EventHandler(PopupDisconnectFromChain)));
            _PopupMenu.Items.Add(new DXMenuItem(strResources.stPopupAssignFixedTime, new EventHandler(PopupAssignFixedTime)));
            _PopupMenu.Items.Add(new DXMenuItem(strResources.stPopupReverseOrder, new EventHandler(PopupReverseOrder)));
            _PopupMenu.Items.Add(new DXMenuItem(strResources.stPopupEdit, new EventHandler(PopupEdit)));
        }

        private void _PopupMenu_BeforePopup(object sender, EventArgs e)
        {
            // item is the first selected row, or null when nothing is selected.
            TimeSequenceItem item = TimingDependencyGridView.SelectedRowsCount > 0 ? TimingDependencyGridView.GetRow(TimingDependencyGridView.GetSelectedRows()[0]) as TimeSequenceItem : null;
            _PopupMenu.Items[0].Enabled = TimingDependencyGridView.SelectedRowsCount > 1;
            // The && short-circuit ensures item is read only when a row is selected. Example: with
            // two rows selected, Make chain and Edit are enabled, Disconnect and Fixed time are
            // disabled, and Reverse depends on whether the first item is auto-timed.
            _PopupMenu.Items[1].Enabled = TimingDependencyGridView.SelectedRowsCount == 1 && item.Ring.ParentTiming != null;
            _PopupMenu.Items[2].Enabled = TimingDependencyGridView.SelectedRowsCount == 1;
            _PopupMenu.Items[3].Enabled = TimingDependencyGridView.SelectedRowsCount > 1 && item.Ring.AutoTiming;
            _PopupMenu.Items[4].Enabled = TimingDependencyGridView.SelectedRowsCount > 0;
        }

        private void PopupMakeTimingChain(object sender, EventArgs e)
        {
            _Project.UndoManager.BeginTransaction(strResources.stPopupMakeTimingChain);
            // Every selected item is chained, in the order the grid reports the selection.
            TimeSequenceMgr.AddTimingChain(GetSelectedRows().ToArray(), null, true);
            _Project.UndoManager.CommitTransaction();
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _Project.RefreshViews();
        }

        private void PopupDisconnectFromChain(object sender, EventArgs e)
        {
            // Only the first selected item is used; the menu enables this command only for a
            // single selection.
            TimeSequenceItem ring = GetSelectedRows().First();
            if (ring == null)
                return;

            _Project.UndoManager.BeginTransaction(strResources.stPopupMakeTimingChain);
            // Disconnecting is done by pinning the item at its current StartTime, so its start
            // time stays the same. The undo label reuses the Make chain text.
            TimeSequenceMgr.SetRingFixedStart(ring, ring.StartTime, true);
            _Project.UndoManager.CommitTransaction();
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _Project.RefreshViews();
        }

        private void PopupAssignFixedTime(object sender, EventArgs e)
        {
            TimeSequenceItem ring = GetSelectedRows().First();
            if (ring == null)
                return;

            double newStartTime;
            // The dialog opens with the current StartTime and asks for milliseconds. Cancelling
            // returns before any transaction is opened.
            if (!frmEnterDoubleValue.Execute(this.FindForm(), strResources.stEnterFixedStartTime, strResources.stStartTime, strResources.stUnitsMilliseconds, "DELAY_TIME", ring.StartTime, out newStartTime))
                return;

            _Project.UndoManager.BeginTransaction(strResources.stPopupAssignFixedTime);
            TimeSequenceMgr.SetRingFixedStart(ring, newStartTime, true);
            _Project.UndoManager.CommitTransaction();
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _Project.RefreshViews();
        }

        private void PopupReverseOrder(object sender, EventArgs e)
        {
            _Project.UndoManager.BeginTransaction(strResources.stPopupMakeTimingChain);
            // Row handles are converted to data-source indices. The reversed span runs from the
            // lowest to the highest index and includes any unselected rows between them. Example:
            // rows 2 and 5 selected gives ReverseOrder(2, 5) over four items.
            int[] selected = TimingDependencyGridView.GetSelectedRows().Select(h => TimingDependencyGridView.GetDataSourceRowIndex(h)).ToArray();
            TimeSequenceMgr.ReverseOrder(selected.Min(), selected.Max(), true);
            _Project.UndoManager.CommitTransaction();
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _Project.RefreshViews();
        }

        private void PopupEdit(object sender, EventArgs e)
        {
            EditRings(TimingDependencyGridView.GetSelectedRows());
        }

        private void GridTimingDependency_DragOver(object sender, DragEventArgs e)
        {
            // The effect is cleared first, so every early return refuses the drop.
            e.Effect = DragDropEffects.None;//not allow drop 
            if (GetSelectedRows().Count() != 1)
                return;

            if (!e.Data.GetDataPresent(typeof(GridHitInfo)))
                return;

            if (!(e.Data.GetData(typeof(GridHitInfo)) is GridHitInfo hi))
                return;

            GridControl grid = sender as GridControl;
            GridView view = grid.MainView as GridView;
            // e.X and e.Y are screen coordinates, so they are converted to grid client coordinates
            // before hit testing.
            GridHitInfo overHitInfo = view.CalcHitInfo(grid.PointToClient(new Point(e.X, e.Y)));
            // A drop is allowed only on a real row that is not the row being dragged.
            if (overHitInfo.InRow && overHitInfo.RowHandle != hi.RowHandle && overHitInfo.RowHandle != GridControl.InvalidRowHandle)
                e.Effect = DragDropEffects.Move;//allow drop
            else
                e.Effect = DragDropEffects.None;//not allow drop
        }

        /// <summary>
        /// The dragged item is made a child of the item it is dropped on. This relies on DragOver
        /// having already rejected drops onto the same row or outside a row.
        /// </summary>
        private void GridTimingDependency_DragDrop(object sender, DragEventArgs e)
        {
            GridControl grid = sender as GridControl;
            GridView view = grid.MainView as GridView;
            GridHitInfo sourceHitInfo = e.Data.GetData(typeof(GridHitInfo)) as GridHitInfo; //dragged object
            GridHitInfo overHitInfo = view.CalcHitInfo(grid.PointToClient(new Point(e.X, e.Y))); //destination object
            int sourceHandle = sourceHitInfo.RowHandle;
            int overHandle = overHitInfo.RowHandle;
            _Project.UndoManager.BeginTransaction(strResources.stPopupAssignFixedTime);
            // Both row handles are mapped through GetDataSourceRowIndex before the items are
            // looked up.
            TimeSequenceMgr.SetRingParent(TimeSequenceMgr.ItemAtIndex(view.GetDataSourceRowIndex(sourceHandle)), TimeSequenceMgr.ItemAtIndex(view.GetDataSourceRowIndex(overHandle)), true);
            _Project.UndoManager.CommitTransaction();
            // As with the other edits, the invalidation flags are raised before RefreshViews.
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
            _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
            _Project.RefreshViews();
        }

        private void GridTimingDependency_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // The drag continues only while exactly one item is selected.
            if (GetSelectedRows().Count() == 1)
                e.Action = DragAction.Continue;
            else
                e.Action = DragAction.Cancel;
        }

        private void TimingDependencyGridView_MouseDown(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            // Cleared on every press, so a stale hit can never start a drag.
            downHitInfo = null;
            GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
            // Any modifier key, such as Ctrl or Shift for multi-selection, stops this press from
            // starting a drag.
            if (Control.ModifierKeys != Keys.None)
                return;
            if (e.Button == MouseButtons.Left && hitInfo.InRow && hitInfo.RowHandle != GridControl.InvalidRowHandle)
                downHitInfo = hitInfo;
        }

        private void TimingDependencyGridView_MouseMove(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.Button == MouseButtons.Left && downHitInfo != null)
            {
                Size dragSize = SystemInformation.DragSize;
                // The rectangle is SystemInformation.DragSize centred on the press point. Example:
                // a 4x4 size and a press at (100,50) give a rectangle from (98,48), so moving to
                // (103,50) starts the drag.
                Rectangle dragRect = new Rectangle(new Point(downHitInfo.HitPoint.X - dragSize.Width / 2, downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);

                if (!dragRect.Contains(new Point(e.X, e.Y)))
                {
                    // DoDragDrop does not return until the drag ends; clearing downHitInfo
                    // afterwards means one press starts at most one drag.
                    view.GridControl.DoDragDrop(downHitInfo, DragDropEffects.All);
                    downHitInfo = null;
                }
            }
        }

        private void GridTimingDependency_DoubleClick(object sender, EventArgs e)
        {
            GridControl grid = sender as GridControl;
            GridView view = grid.MainView as GridView;
            int[] rowhandles = view.GetSelectedRows();
            // Double-click uses the same editing path as the Edit button and the popup menu.
            EditRings(rowhandles);
        }

        #endregion Event Handlers

        #region Helper Methods

        private void btnEdit_Click(object sender, EventArgs e)
        {
            int[] rowhandles = TimingDependencyGridView.GetSelectedRows();
            EditRings(rowhandles);
        }

        private void EditRings(int[] rowhandles)
        {
            // Returning on an empty selection guarantees that rings[0] exists below.
            if (rowhandles.Length == 0)
                return;

            List<BaseEntity> rings = new List<BaseEntity>();
            foreach (int rowhandle in rowhandles)
            {
                // Here row handles are converted to data-source indices, unlike in
                // GetSelectedRows.
                TimeSequenceItem item = TimeSequenceMgr.ItemAtIndex(TimingDependencyGridView.GetDataSourceRowIndex(rowhandle));
                rings.Add(item.Ring);
            }
            _Project.UndoManager.BeginTransaction(strResources.stEditRingData);
            foreach (BaseEntity ring in rings)
                _Project.UndoManager.MarkForEditUndo(ring);

            // The first ring's Edit receives the whole list and edits every ring together. If it
            // returns false, the transaction is aborted and the marks are dropped.
            if (rings[0].Edit(this.ToolManager, rings, null, -1))
            {
                _Project.UndoManager.CommitTransaction();
                foreach (BaseEntity ring in rings)
                    ring.Invalidate(QuateLio.UndoOperation.UndoOperationType.UNDO_DATA);

                _Project.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
                _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
                _Project.RefreshViews();
            }
            else
                _Project.UndoManager.AbortTransaction();
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The popup menu and the other fields
            // are not.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTimingDependency));
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.btnEdit = new DevExpress.XtraEditors.SimpleButton();
            this.DownButton = new DevExpress.XtraEditors.SimpleButton();
            this.UpButton = new DevExpress.XtraEditors.SimpleButton();
            this.GridTimingDependency = new DevExpress.XtraGrid.GridControl();
            this.TimingDependencyGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridTimingDependency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimingDependencyGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.btnEdit);
            this.panelControl1.Controls.Add(this.DownButton);
            this.panelControl1.Controls.Add(this.UpButton);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // btnEdit
            // 
            this.btnEdit.AppearanceDisabled.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Down_Disabled;
            this.btnEdit.AppearanceDisabled.Options.UseImage = true;
            this.btnEdit.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.icon_arch_stepped_16px;
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // DownButton
            // 
            this.DownButton.AppearanceDisabled.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Down_Disabled;
            this.DownButton.AppearanceDisabled.Options.UseImage = true;
            this.DownButton.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Down;
            resources.ApplyResources(this.DownButton, "DownButton");
            this.DownButton.Name = "DownButton";
            this.DownButton.Click += new System.EventHandler(this.DownButton_Click);
            // 
            // UpButton
            // 
            this.UpButton.AppearanceDisabled.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Up_Disabled;
            this.UpButton.AppearanceDisabled.Options.UseImage = true;
            this.UpButton.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Up;
            resources.ApplyResources(this.UpButton, "UpButton");
            this.UpButton.Name = "UpButton";
            this.UpButton.Click += new System.EventHandler(this.UpButton_Click);
            // 
            // GridTimingDependency
            // 
            this.GridTimingDependency.AllowDrop = true;
            resources.ApplyResources(this.GridTimingDependency, "GridTimingDependency");
            this.GridTimingDependency.MainView = this.TimingDependencyGridView;
            this.GridTimingDependency.Name = "GridTimingDependency";
            this.GridTimingDependency.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.TimingDependencyGridView});
            this.GridTimingDependency.DragDrop += new System.Windows.Forms.DragEventHandler(this.GridTimingDependency_DragDrop);
            this.GridTimingDependency.DragOver += new System.Windows.Forms.DragEventHandler(this.GridTimingDependency_DragOver);
            this.GridTimingDependency.DoubleClick += new System.EventHandler(this.GridTimingDependency_DoubleClick);
            // 
            // TimingDependencyGridView
            // 
            this.TimingDependencyGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4});
            this.TimingDependencyGridView.GridControl = this.GridTimingDependency;
            this.TimingDependencyGridView.Name = "TimingDependencyGridView";
            this.TimingDependencyGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.TimingDependencyGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.TimingDependencyGridView.OptionsBehavior.Editable = false;
            this.TimingDependencyGridView.OptionsCustomization.AllowColumnMoving = false;
            this.TimingDependencyGridView.OptionsCustomization.AllowFilter = false;
            this.TimingDependencyGridView.OptionsCustomization.AllowGroup = false;
            this.TimingDependencyGridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.TimingDependencyGridView.OptionsCustomization.AllowSort = false;
            this.TimingDependencyGridView.OptionsSelection.MultiSelect = true;
            this.TimingDependencyGridView.OptionsSelection.UseIndicatorForSelection = false;
            this.TimingDependencyGridView.OptionsView.ShowDetailButtons = false;
            this.TimingDependencyGridView.OptionsView.ShowGroupPanel = false;
            this.TimingDependencyGridView.OptionsView.ShowIndicator = false;
            this.TimingDependencyGridView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.TimingDependencyGridView_RowCellStyle);
            this.TimingDependencyGridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.TimingDependencyGridView_SelectionChanged);
            this.TimingDependencyGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TimingDependencyGridView_MouseDown);
            this.TimingDependencyGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TimingDependencyGridView_MouseUp);
            this.TimingDependencyGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TimingDependencyGridView_MouseMove);
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.FieldName = "DisplayId";
            this.gridColumn1.Name = "gridColumn1";
            // 
            // gridColumn2
            // 
            resources.ApplyResources(this.gridColumn2, "gridColumn2");
            this.gridColumn2.FieldName = "Mode";
            this.gridColumn2.Name = "gridColumn2";
            // 
            // gridColumn3
            // 
            resources.ApplyResources(this.gridColumn3, "gridColumn3");
            this.gridColumn3.FieldName = "OffsetTime";
            this.gridColumn3.Name = "gridColumn3";
            // 
            // gridColumn4
            // 
            resources.ApplyResources(this.gridColumn4, "gridColumn4");
            this.gridColumn4.FieldName = "StartTime";
            this.gridColumn4.Name = "gridColumn4";
            // 
            // ucTimingDependency
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GridTimingDependency);
            this.Controls.Add(this.panelControl1);
            this.Name = "ucTimingDependency";
            this.Load += new System.EventHandler(this.ucTimingDependency_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GridTimingDependency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimingDependencyGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code

        private PanelControl panelControl1;
        /// <summary>
        /// Enabled state of this button and DownButton is driven only by UpdateEnableState.
        /// </summary>
        private SimpleButton UpButton;
        private SimpleButton DownButton;
        private GridControl GridTimingDependency;
        /// <summary>
        /// Configured read-only and multi-select, with no sorting, grouping or filtering, so row
        /// positions follow the order of the time sequence.
        /// </summary>
        private GridView TimingDependencyGridView;
        private GridColumn gridColumn1;
        private GridColumn gridColumn2;
        private GridColumn gridColumn3;
        private GridColumn gridColumn4;
        private SimpleButton btnEdit;

        #endregion Helper Methods

        #endregion Private Methods
    }
}
