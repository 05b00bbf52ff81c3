using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraBars;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// A tool of a view: its button, name, hint and type, and the mouse, key and popup menu
    /// handlers its ToolManager passes on while it is the current tool. It also holds the snap
    /// target under the mouse (_TargetObject and _TargetGrip) that drawing tools join to.
    /// </summary>
    public abstract class BaseTool
    {
        protected ToolManager _Manager;
        protected BarItem _Button;
        protected ToolMode _ToolType = ToolMode.Design;
        protected string _ToolName = "";
        protected string _ToolHint = "";
        protected EVBaseViewObject _TargetObject;
        protected int _TargetGrip = -1;
        protected BarCheckItem _mnuCoords;
        /// <summary>
        /// Points entered so far that Backspace can take back.
        /// </summary>
        protected Stack<T3DVector> _SavedMouseLocations = new Stack<T3DVector>();

        protected BaseTool()
        {
        }

        protected BaseTool(BarItem button)
        {
            _Button = button;
        }

        public ToolManager Manager
        {
            get { return _Manager; }
            internal set { _Manager = value; }
        }

        public BarItem Button => _Button;
        public ToolMode ToolType => _ToolType;
        public string ToolName => _ToolName;
        public string ToolHint => _ToolHint;
        public bool IsClosing { get; internal set; }

        /// <summary>
        /// Whether new points snap to the grip or body of the object under the mouse.
        /// </summary>
        public bool AllowSnap { get; set; } = true;

        /// <summary>
        /// Limits snapping to the selected objects.
        /// </summary>
        public bool SnapSelectedOnly { get; set; }

        public virtual Cursor Cursor => Cursors.Default;

        #region Handlers the tools override

        public virtual void OnClick() { }
        public virtual void Closing() { }
        public virtual void ClearProject() { }
        public virtual void NotifyPrefsUpdate() { }
        public virtual void SetState() { }
        public virtual bool ToolBusy() { return false; }
        public virtual void OnCancelEntry(bool esc) { }
        public virtual void BackspacePressed(bool controlKeyPressed) { }
        public virtual void MarkPoint(T3DVector coords) { }
        public virtual void AfterRender(EVOpenGLControl glControl) { }
        public virtual void PopulatePopupMenu(PopupMenu popup) { popup.ClearLinks(); }
        public virtual void BeforePopup(PopupMenu menu) { }

        public virtual void MouseDown(MouseEventArgs e) { }
        public virtual void MouseUp(MouseEventArgs e) { }
        public virtual void MouseClick(MouseEventArgs e) { }
        public virtual void MouseWheel(MouseEventArgs e) { }
        public virtual void MouseLeave(EventArgs e) { }
        public virtual void DoubleClick(EventArgs e) { }
        public virtual void KeyDown(KeyEventArgs e) { }
        public virtual void KeyUp(KeyEventArgs e) { }
        public virtual void KeyPress(KeyPressEventArgs e) { }

        /// <summary>
        /// Called once the double-click time has passed after a press; doubleClick tells whether a
        /// second press followed.
        /// </summary>
        public virtual void DelayedMouseDown(MouseEventArgs e, bool doubleClick) { }

        public virtual void MouseMove(MouseEventArgs e) { }

        /// <summary>
        /// The mouse has rested: the object under it becomes the snap target, with the grip under
        /// the mouse or -1 for its body.
        /// </summary>
        public virtual void MouseStill(MouseEventArgs e)
        {
            FindTarget(e.X, e.Y);
        }

        #endregion

        #region Helpers for the tools

        /// <summary>
        /// Shows a message (and a progress percentage) in the status bar of the main window.
        /// </summary>
        public static void SetProgressStatus(double percent, string message)
        {
            NotificationMgr.PostNotification(new NotificationStatusProgress(percent, message));
        }

        protected bool IsKeyPressed(Keys key)
        {
            return _Manager != null && _Manager.IsKeyPressed(key);
        }

        protected static bool IsControlDown()
        {
            return (Control.ModifierKeys & Keys.Control) != 0;
        }

        protected static bool IsShiftDown()
        {
            return (Control.ModifierKeys & Keys.Shift) != 0;
        }

        protected void ToggleSnapToObject()
        {
            AllowSnap = !AllowSnap;
        }

        bool FindTarget(int x, int y)
        {
            _TargetObject = null;
            _TargetGrip = -1;
            if (_Manager?.EditView == null || !AllowSnap || IsControlDown())
                return false;
            if (!_Manager.EditView.TestPickObject(x, y, out object picked, out object data, SnapSelectedOnly))
                return false;
            _TargetObject = picked as EVBaseViewObject;
            if (_TargetObject == null)
                return false;
            _TargetGrip = _TargetObject.CheckGrips(x, y);
            return true;
        }

        /// <summary>
        /// Finds the snap target under the mouse.
        /// </summary>
        protected bool SnapToTarget(Point location)
        {
            return FindTarget(location.X, location.Y);
        }

        protected bool SnapToTarget(Point location, T3DVector coords)
        {
            return SnapToTarget(location.X, location.Y, coords);
        }

        /// <summary>
        /// Sets coords to the world point under the mouse, moved onto the grip or body of a
        /// joinable target there; true when it snapped.
        /// </summary>
        protected bool SnapToTarget(int x, int y, T3DVector coords)
        {
            if (_Manager?.EditView == null)
                return false;
            _Manager.EditView.ScreenToWorld(x, y, coords);
            if (!FindTarget(x, y) || !_TargetObject.CanJoin(_TargetGrip, null))
                return false;
            if (_TargetGrip >= 0)
            {
                coords.AssignData(_TargetObject.Entity.GetGrip(_TargetGrip));
                return true;
            }
            return _TargetObject.Join(x, y, _TargetGrip, ref coords);
        }

        /// <summary>
        /// Makes the layer with the given id visible (refreshing the views when it was hidden).
        /// </summary>
        protected void EnsureLayerVisible(int layerId, bool refresh)
        {
            ILayer layer = _Manager?.EntityOwner?.LayerManager.LayerByID(layerId);
            if (layer == null || layer.Visible)
                return;
            layer.Visible = true;
            layer.Invalidate(SPInvalidationSet.INVLD_LAYERS);
            if (refresh)
                _Manager.EntityOwner.RefreshViews();
        }

        /// <summary>
        /// Adds the bar manager's item of that name to the popup, when the form has one.
        /// </summary>
        protected void SafeAddPopupItem(PopupMenu popup, string itemName)
        {
            BarItem item = _Manager?._BarManager?.Items[itemName];
            if (item != null)
                popup.AddItem(item);
        }

        public void Close()
        {
            _Manager?.CloseTool(this);
        }

        #endregion

        #region Popup menu handlers

        protected virtual void mnuClose_Click(object sender, EventArgs e)
        {
            _Manager.CloseTool(this);
            _Manager.EditView?.RefreshViewImmediate();
        }

        protected void mnuCoords_Click(object sender, EventArgs e)
        {
            _Manager.ShowCoordinates = !_Manager.ShowCoordinates;
        }

        protected void mnuViewLast_Click(object sender, ItemClickEventArgs e)
        {
            _Manager.EditView.UndoZoom();
        }

        protected void mnuViewAll_Click(object sender, ItemClickEventArgs e)
        {
            _Manager.EditView.ZoomAll();
        }

        protected void mnuReverseDraw_Click(object sender, ItemClickEventArgs e)
        {
            _Manager.EditView.ReverseDrawOrder = !_Manager.EditView.ReverseDrawOrder;
            _Manager.EditView.RefreshView();
        }

        #endregion
    }
}
