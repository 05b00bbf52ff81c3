/*
 * Lets the user change the view by dragging with the left button. The abstract base tracks the
 * drag and hands each mouse move's pixel offset to Drag, and the pan, north and 3D rotate tools
 * turn that into a call on the manager's edit view, which is refreshed after every step. A drag
 * runs from MouseDown through MouseMove to MouseUp, and closing the tool also ends it; Escape
 * closes the tool. The last class is an action tool that changes the view once per click instead
 * of following the mouse.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// A view tool that changes the view while the left button is dragged: each mouse move hands
    /// the pixels moved since the last one to Drag.
    /// </summary>
    public abstract class EVViewDragTool : BaseTool
    {
        /// <summary>
        /// Mouse position at the previous step; each delta is measured from here, not from where
        /// the drag began.
        /// </summary>
        Point _Last;
        /// <summary>
        /// True from a left-button press until the next button release or until the tool closes;
        /// moves outside a drag do nothing.
        /// </summary>
        bool _Dragging;

        protected EVViewDragTool()
        {
            _ToolType = ToolMode.View;
        }

        protected EVViewDragTool(BarButtonItem button) : base(button)
        {
            _ToolType = ToolMode.View;
        }

        protected abstract void Drag(int deltaX, int deltaY);

        protected static Cursor MakeCursor(byte[] data) => new Cursor(new MemoryStream(data));

        public override void PopulatePopupMenu(PopupMenu popup)
        {
            // Existing links are cleared first, so repeated calls leave only the close item and
            // don't pile up entries.
            popup.ClearLinks();
            BarItem item = new BarButtonItem(_Manager._BarManager, Properties.strResources.stCloseTool);
            item.ItemClick += mnuClose_Click;
            popup.AddItem(item);
        }

        public override void MouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            _Dragging = true;
            _Last = e.Location;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            if (!_Dragging)
                return;
            // A press at (100, 50) followed by a move to (104, 47) gives Drag(4, -3). Storing the
            // new location next makes the following move's delta start from (104, 47).
            Drag(e.X - _Last.X, e.Y - _Last.Y);
            _Last = e.Location;
            _Manager.EditView.RefreshViewImmediate();
        }

        public override void MouseUp(MouseEventArgs e)
        {
            // Releasing any button ends the drag, not only the left one.
            _Dragging = false;
        }

        public override void Closing()
        {
            // Clearing the flag here means a later MouseMove without a new press is ignored.
            _Dragging = false;
        }

        public override void OnCancelEntry(bool esc)
        {
            if (esc)
                _Manager.CloseTool(this);
        }
    }

    /// <summary>
    /// Drags the view across the screen.
    /// </summary>
    public class EVPanTool : EVViewDragTool
    {
        public EVPanTool() : this(null) { }

        public EVPanTool(BarButtonItem button) : base(button)
        {
            _ToolName = Properties.strResources.stEVPanTool;
            _ToolHint = Properties.strResources.stEVPanToolHint;
        }

        public override Cursor Cursor => MakeCursor(Properties.Resources.Pan);

        /// <summary>
        /// The raw pixel deltas are passed straight through.
        /// </summary>
        protected override void Drag(int deltaX, int deltaY) => _Manager.EditView.Pan(deltaX, deltaY);
    }

    /// <summary>
    /// Turns the view about the vertical axis as the mouse moves sideways.
    /// </summary>
    public class EVNorthTool : EVViewDragTool
    {
        public EVNorthTool() : this(null) { }

        public EVNorthTool(BarButtonItem button) : base(button)
        {
            _ToolName = Properties.strResources.stEVNorthTool;
            _ToolHint = Properties.strResources.stEVNorthToolHint;
        }

        public override Cursor Cursor => MakeCursor(Properties.Resources.Rotate);

        /// <summary>
        /// Only sideways motion counts: 50 pixels to the right gives RotateZ(0.5), and vertical
        /// motion is dropped.
        /// </summary>
        protected override void Drag(int deltaX, int deltaY) => _Manager.EditView.RotateZ(deltaX * 0.01);
    }

    /// <summary>
    /// Turns the view in 3D about its centre as the mouse moves.
    /// </summary>
    public class EVRotate3DTool : EVViewDragTool
    {
        public EVRotate3DTool() : this(null) { }

        public EVRotate3DTool(BarButtonItem button) : base(button)
        {
            _ToolName = Properties.strResources.stEVRotate3DTool;
            _ToolHint = Properties.strResources.stEVRotate3DToolHint;
        }

        public override Cursor Cursor => MakeCursor(Properties.Resources.Rotate);

        protected override void Drag(int deltaX, int deltaY) => _Manager.EditView.Rotate(deltaX, deltaY);
    }

    /// <summary>
    /// Steps the view between the plan and the edge views.
    /// </summary>
    public class EVRotateViewsTool : BaseTool
    {
        public EVRotateViewsTool() : this(null) { }

        public EVRotateViewsTool(BarButtonItem button) : base(button)
        {
            _ToolType = ToolMode.Action;
            _ToolName = Properties.strResources.stEVRotateViewsTool;
            _ToolHint = Properties.strResources.stEVRotateViewsToolHint;
        }

        public override void OnClick()
        {
            // Refreshes straight away after the change, as the drag tools do after each step.
            _Manager.EditView.RotateViews();
            _Manager.EditView.RefreshViewImmediate();
        }
    }
}
