/*
 * Left presses each hand a snapped world point to MarkPoint, which records it as an undoable point
 * entity, and hovering runs the target snap before any press. The move, up, click and OnClick
 * overrides are empty, so presses and hovering are the only pointer input it acts on. Its context
 * menu holds a close entry, a coordinates-box check item whose tick BeforePopup copies from the
 * manager's ShowCoordinates, and a close-menu entry.
 */
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Galmevo.EVLibrary.Entities;
using Galmevo.EVLibrary.Properties;
using QuateLio;
using Galmevo.WinForms;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Design tool that adds a point on the default layer at each left click, snapped to a target
    /// or else to the grid.
    /// </summary>
    public class PointTool : BaseTool
    {
        public PointTool()
        {
            _ToolType = ToolMode.Design;
            _ToolName = strResources.stPointTool;
            _ToolHint = strResources.stPointToolHint;
        }

        public PointTool(BarButtonItem button) : base(button)
        {
            _ToolType = ToolMode.Design;
            _ToolName = strResources.stPointTool;
            _ToolHint = strResources.stPointToolHint;
        }

        /// <summary>
        /// A fresh cursor is made from the embedded resource each time this is read.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                Stream stream = new MemoryStream(Properties.Resources.PointTool);
                return new Cursor(stream);
            }
        }

        public override void PopulatePopupMenu(PopupMenu popup)
        {
            popup.ClearLinks();

            BarItem tmpItem = new BarButtonItem(_Manager._BarManager, strResources.stCloseTool);
            tmpItem.ItemClick += mnuClose_Click;
            popup.AddItem(tmpItem);

            _mnuCoords = new BarCheckItem(_Manager._BarManager, false);
            _mnuCoords.Caption = strResources.stCoordsBox;
            _mnuCoords.ItemClick += mnuCoords_Click;
            popup.AddItem(_mnuCoords);

            tmpItem = new BarButtonItem(_Manager._BarManager, strResources.stCloseMenu);
            popup.AddItem(tmpItem);
        }

        public override void BeforePopup(PopupMenu menu)
        {
            // _mnuCoords is created in PopulatePopupMenu, so this relies on that having run first.
            _mnuCoords.Checked = _Manager.ShowCoordinates;
        }

        public override void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                T3DVector coords = new T3DVector();
                // Target snapping comes first, then grid snapping when no target was snapped to.
                if (!SnapToTarget(e.Location, coords))
                    _Manager.EditView.SnapPointToGrid(coords);
                MarkPoint(coords);
            }
        }

        public override void MouseStill(MouseEventArgs e)
        {
            // The base hover handling runs before the target snap at the pointer.
            base.MouseStill(e);
            SnapToTarget(e.Location);
        }

        public override void MouseMove(MouseEventArgs e)
        {
        }

        public override void MouseUp(MouseEventArgs e)
        {
        }

        public override void MouseClick(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Only Esc closes the tool; a cancel without Esc leaves it open.
        /// </summary>
        public override void OnCancelEntry(bool esc)
        {
            if (esc)
            {
                _Manager.CloseTool(this);
                _Manager.EditView.RefreshViewImmediate();
            }
        }

        public override void OnClick()
        {
        }

        /// <summary>
        /// The add and its undo mark sit in one transaction, labelled as adding a point.
        /// </summary>
        public override void MarkPoint(T3DVector coords)
        {
            _Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stAddPoint);
            PointClass point = new PointClass(coords, _Manager.EntityOwner.LayerManager.DefaultLayer);
            _Manager.EntityOwner.AddEntity(point, false);
            // Set after adding so the point shows even when the default layer was hidden.
            point.Layer.Visible = true;
            _Manager.EntityOwner.UndoManager.MarkForAddUndo(point);
            _Manager.EntityOwner.UndoManager.CommitTransaction();
            // The new point becomes the edit view's mouse reference point.
            _Manager.EditView.SetMouseRefPoint(coords);
            _Manager.EntityOwner.RefreshViews();
        }
    }
}
