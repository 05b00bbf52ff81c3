/*
 * Places connection point markers on layer 2 with left clicks. MouseDown takes the snapped
 * position and hands it to MarkPoint, which adds the marker inside a single undo transaction,
 * moves the mouse reference point and refreshes the views. MouseStill gives snap feedback, and
 * OnClick makes layer 2 visible so that new markers can be seen.
 */
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using Galmevo.EVLibrary;
using Galmevo.WinForms;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Entities;
using QuateLio;

namespace Galmevo.SPUground.Tools
{
    /// <summary>
    /// Add a hole that no one else can use - doesn't have any properties
    /// Anchor, deck loading etc
    /// </summary>
    public class SPDummyHoleTool : BaseTool
    {
        public SPDummyHoleTool()
            : base()
        {
            _ToolType = ToolMode.SelectionTool;

            _ToolName = strResources.stDummyHoleTool;
            _ToolHint = strResources.stDummyHoleToolHint;
        }

        public SPDummyHoleTool(BarButtonItem button)
            : base(button)
        {
            _ToolType = ToolMode.SelectionTool;

            _ToolName = strResources.stDummyHoleTool;
            _ToolHint = strResources.stDummyHoleToolHint;
        }

        /// <summary>
        /// A new Cursor is built from the embedded resource on every read.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                System.IO.Stream stream = new System.IO.MemoryStream(Properties.Resources.DummyHoleTool);
                return new Cursor(stream);
            }
        }

        /// <summary>
        /// The menu holds close tool, the coordinate box toggle, and a close-menu item with no
        /// click handler. _mnuCoords is recreated here and read by BeforePopup.
        /// </summary>
        public override void PopulatePopupMenu(PopupMenu popup)
        {
            popup.ClearLinks();  // remove any existing items on the popup menu

            BarItem submenu = new BarButtonItem(_Manager._BarManager, strResources.stCloseTool);
            submenu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuClose_Click);
            popup.AddItem(submenu);

            _mnuCoords = new BarCheckItem(_Manager._BarManager);
            _mnuCoords.Caption = strResources.stCoordsBox;
            _mnuCoords.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuCoords_Click);
            popup.AddItem(_mnuCoords);

            submenu = new BarButtonItem(_Manager._BarManager, strResources.stCloseMenu);
            popup.AddItem(submenu);
        }

        /// <summary>
        /// Relies on PopulatePopupMenu having created _mnuCoords.
        /// </summary>
        public override void BeforePopup(PopupMenu menu)
        {
            _mnuCoords.Checked = _Manager.ShowCoordinates;
        }



        public override void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                T3DVector coords = new T3DVector();
                // The result of SnapToTarget is not checked and no grid snap is tried, so the
                // marker goes wherever SnapToTarget places coords for this screen point.
                SnapToTarget(e.Location, coords);
                MarkPoint(coords);
            }
        }

        public override void MouseStill(MouseEventArgs e)
        {
            if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null)
                return;

            base.MouseStill(e);

            SnapToTarget(e.Location);
        }

        /// <summary>
        /// These overrides are empty and do not call the base class, so the base tool's move, up
        /// and click handling never runs for this tool.
        /// </summary>
        public override void MouseMove(MouseEventArgs e)
        { }

        public override void MouseUp(MouseEventArgs e)
        { }

        public override void MouseClick(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Layer ID 2 is the layer that MarkPoint puts markers on.
        /// </summary>
        public override void OnClick()
        {
            EnsureLayerVisible(2, true);
        }

        public override void MarkPoint(T3DVector coords)
        {
            // Begin, add, mark and commit form one transaction, so a single undo removes the
            // marker.
            _Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stAddDummyHole);
            SPConnectionPoint marker = new SPConnectionPoint(coords, _Manager.EntityOwner.LayerManager.LayerByID(2));
            _Manager.EntityOwner.AddEntity(marker, false);
            _Manager.EntityOwner.UndoManager.MarkForAddUndo(marker);
            _Manager.EntityOwner.UndoManager.CommitTransaction();
            _Manager.EditView.SetMouseRefPoint(coords);
            _Manager.EntityOwner.RefreshViews();
        }
    }
}
