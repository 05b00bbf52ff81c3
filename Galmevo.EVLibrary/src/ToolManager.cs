/*
 * Routes one edit view's input to whichever tool is current. Setting EditView moves the event
 * handlers from the old view to the new one. Setting CurrentTool closes the old tool, presses the
 * new tool's button and posts NotifyToolChanged. Two WinForms timers turn mouse events into later
 * calls, which are skipped once the view control is disposed. A set of held keys lets tools ask
 * which keys are down.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraBars;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Holds the tools of one edit view and the current one. It takes the view's mouse and key
    /// events and passes them to the current tool, raises MouseStill when the mouse rests and
    /// DelayedMouseDown once the double-click time has passed, shows the tool's popup menu on a
    /// right click, and switches tools when their buttons are clicked.
    /// </summary>
    public class ToolManager : INotifyObserver
    {
        /// <summary>
        /// Milliseconds the mouse must rest without moving before MouseStill; every move restarts
        /// the count.
        /// </summary>
        const int MOUSE_STILL_INTERVAL = 300;

        readonly List<BaseTool> _Tools = new List<BaseTool>();
        /// <summary>
        /// Key codes held in the view: added on KeyDown and removed on KeyUp.
        /// </summary>
        readonly HashSet<Keys> _KeysDown = new HashSet<Keys>();
        readonly Timer _StillTimer = new Timer { Interval = MOUSE_STILL_INTERVAL };
        /// <summary>
        /// Its interval is reset to the system double-click time on each first left press.
        /// </summary>
        readonly Timer _DelayTimer = new Timer();
        IEditView _EditView;
        BaseTool _CurrentTool;
        MouseEventArgs _StillArgs, _DelayedArgs;
        /// <summary>
        /// _DelayedDoubleClick records that a second left press came while the delay timer ran.
        /// _LastDoubleClick records that the latest press, of any button, had more than one click.
        /// </summary>
        bool _DelayedDoubleClick, _LastDoubleClick;

        public BarManager _BarManager;
        public Form _ParentForm;

        public ToolManager()
        {
            // The timers may fire after the view's window has closed: the tools then leave it alone.
            _StillTimer.Tick += (s, e) =>
            {
                _StillTimer.Stop();
                if (_StillArgs != null && !ViewClosed)
                    _CurrentTool?.MouseStill(_StillArgs);
            };
            _DelayTimer.Tick += (s, e) =>
            {
                _DelayTimer.Stop();
                if (!ViewClosed)
                    _CurrentTool?.DelayedMouseDown(_DelayedArgs, _DelayedDoubleClick);
            };
        }

        public IEntityOwner EntityOwner { get; set; }
        public BaseTool DefaultTool { get; set; }
        /// <summary>
        /// The menu a right click in the view shows, filled by the current tool.
        /// </summary>
        public PopupMenu ContextMenu { get; set; }
        /// <summary>
        /// Whether the drawing tools show the coordinates entry (their popup's check item).
        /// </summary>
        public bool ShowCoordinates { get; set; }
        public bool ShowHints { get; set; } = true;
        /// <summary>
        /// Set when the owning window is being closed for good: a closed tool then hands over to
        /// no tool instead of the default one.
        /// </summary>
        public bool OwnerForceClose { get; set; }

        public IEnumerable<BaseTool> Tools => _Tools;

        /// <summary>
        /// Also true when no view is set or the view isn't a Control, so the timers then call no
        /// tool.
        /// </summary>
        bool ViewClosed => (_EditView as Control)?.IsDisposed ?? true;

        public IEditView EditView
        {
            get { return _EditView; }
            set
            {
                if (_EditView == value)
                    return;
                // Handlers move from the old view to the new one, so a view that is replaced no
                // longer drives the tools.
                if (_EditView != null)
                    Hook(_EditView, false);
                _EditView = value;
                if (_EditView != null)
                {
                    Hook(_EditView, true);
                    _EditView.ViewCursor = CurrentCursor;
                    // Tools update their state only once a view is attached; AddTool does the same
                    // for tools added later.
                    foreach (BaseTool tool in _Tools)
                        tool.SetState();
                }
            }
        }

        public BaseTool CurrentTool
        {
            get { return _CurrentTool; }
            set
            {
                if (_CurrentTool == value)
                    return;
                BaseTool old = _CurrentTool;
                if (old != null)
                {
                    // IsClosing is reset in finally, so an exception from Closing doesn't leave
                    // the tool marked as closing. _CurrentTool still names the old tool while it
                    // closes.
                    old.IsClosing = true;
                    try { old.Closing(); }
                    finally { old.IsClosing = false; }
                    SetDown(old, false);
                }
                _CurrentTool = value;
                if (value != null)
                {
                    SetDown(value, true);
                    // The shared context menu is refilled by each tool made current, so its items
                    // are those of that tool.
                    if (ContextMenu != null)
                        value.PopulatePopupMenu(ContextMenu);
                    value.OnClick();
                }
                if (_EditView != null)
                {
                    _EditView.ViewCursor = CurrentCursor;
                    _EditView.RefreshView();
                }
                // Also posted with null, when a tool closes without a successor.
                NotificationMgr.PostNotification(new NotifyToolChanged(value));
            }
        }

        public Cursor CurrentCursor => _CurrentTool?.Cursor ?? Cursors.Default;

        public void AddTool(BaseTool tool)
        {
            tool.Manager = this;
            _Tools.Add(tool);
            // Each AddTool call adds a click handler and a list entry; nothing checks whether the
            // tool is already there.
            if (tool.Button != null)
                tool.Button.ItemClick += (s, e) => ToolClicked(tool);
            if (_EditView != null)
                tool.SetState();
        }

        public BaseTool ToolFromButton(BarItem button)
        {
            // Null when no tool owns the button.
            return _Tools.Find(t => t.Button == button);
        }

        /// <summary>
        /// Action and state tools act on their click; the others become the current tool.
        /// </summary>
        void ToolClicked(BaseTool tool)
        {
            // Action, state and view manipulation tools act without replacing the current tool. A
            // mode tool that is already current only has its check button pressed again, since its
            // own click may have released it.
            if (tool.ToolType == ToolMode.Action || tool.ToolType == ToolMode.State || tool.ToolType == ToolMode.ViewManipulationTool)
                tool.OnClick();
            else if (_CurrentTool == tool)
                SetDown(tool, true);
            else
                CurrentTool = tool;
        }

        /// <summary>
        /// Ends the tool: the default tool takes over when it was the current one.
        /// </summary>
        public void CloseTool(BaseTool tool)
        {
            // Example: if the default tool closes, or any tool closes while OwnerForceClose is
            // set, no tool is left current. Any other tool hands over to DefaultTool. A tool that
            // isn't current is left alone.
            if (_CurrentTool == tool)
                CurrentTool = OwnerForceClose || tool == DefaultTool ? null : DefaultTool;
        }

        static void SetDown(BaseTool tool, bool down)
        {
            // Only check-style buttons show a down state; other kinds of button are left as they
            // are.
            if (tool.Button is BarButtonItem button && button.ButtonStyle == BarButtonStyle.Check)
                button.Down = down;
        }

        /// <summary>
        /// Whether the last press in the view was the second of a double click.
        /// </summary>
        public bool IsDoubleClick()
        {
            return _LastDoubleClick;
        }

        internal bool IsKeyPressed(Keys key)
        {
            return _KeysDown.Contains(key);
        }

        public void SetMouseRefPoint(T3DVector refPoint)
        {
            _EditView?.SetMouseRefPoint(refPoint);
        }

        public void SetMouseRefPoint(T3DVector refPoint, bool moveMouse)
        {
            _EditView?.SetMouseRefPoint(refPoint, moveMouse);
        }

        public void AfterRender(EVOpenGLControl glControl)
        {
            _CurrentTool?.AfterRender(glControl);
        }

        #region View events

        void Hook(IEditView view, bool on)
        {
            if (on)
            {
                view.MouseDown += View_MouseDown;
                view.MouseMove += View_MouseMove;
                view.MouseUp += View_MouseUp;
                view.MouseClick += View_MouseClick;
                view.MouseWheel += View_MouseWheel;
                view.MouseLeave += View_MouseLeave;
                view.DoubleClick += View_DoubleClick;
                view.KeyDown += View_KeyDown;
                view.KeyUp += View_KeyUp;
                view.KeyPress += View_KeyPress;
            }
            else
            {
                view.MouseDown -= View_MouseDown;
                view.MouseMove -= View_MouseMove;
                view.MouseUp -= View_MouseUp;
                view.MouseClick -= View_MouseClick;
                view.MouseWheel -= View_MouseWheel;
                view.MouseLeave -= View_MouseLeave;
                view.DoubleClick -= View_DoubleClick;
                view.KeyDown -= View_KeyDown;
                view.KeyUp -= View_KeyUp;
                view.KeyPress -= View_KeyPress;
            }
        }

        void View_MouseDown(object sender, MouseEventArgs e)
        {
            _StillTimer.Stop();
            // Recorded for every button, so IsDoubleClick also answers for right and middle
            // presses.
            _LastDoubleClick = e.Clicks > 1;
            if (e.Button == MouseButtons.Left)
            {
                // Example with a 500 ms double-click time: a left press at 0 ms stores its args
                // and starts the delay timer. A second press at 200 ms (Clicks 2) only sets the
                // flag, so at 500 ms the tool gets DelayedMouseDown with the first press's args
                // and true. A second press after the timer has fired starts nothing.
                if (_LastDoubleClick && _DelayTimer.Enabled)
                    _DelayedDoubleClick = true;
                else if (!_LastDoubleClick)
                {
                    _DelayedArgs = e;
                    _DelayedDoubleClick = false;
                    _DelayTimer.Interval = SystemInformation.DoubleClickTime;
                    _DelayTimer.Start();
                }
            }
            // The tool gets MouseDown at once; DelayedMouseDown follows later, and only for left
            // presses.
            _CurrentTool?.MouseDown(e);
        }

        void View_MouseMove(object sender, MouseEventArgs e)
        {
            _CurrentTool?.MouseMove(e);
            // Stopping and starting restarts the count, so MouseStill comes 300 ms after the last
            // move, with that move's args.
            _StillArgs = e;
            _StillTimer.Stop();
            _StillTimer.Start();
        }

        void View_MouseUp(object sender, MouseEventArgs e)
        {
            _CurrentTool?.MouseUp(e);
            // The menu opens after the tool's MouseUp, at the cursor's screen position, and only
            // for a right release while a tool is current.
            if (e.Button == MouseButtons.Right && ContextMenu != null && _CurrentTool != null)
            {
                _CurrentTool.BeforePopup(ContextMenu);
                ContextMenu.ShowPopup(Control.MousePosition);
            }
        }

        void View_MouseClick(object sender, MouseEventArgs e) => _CurrentTool?.MouseClick(e);
        void View_MouseWheel(object sender, MouseEventArgs e) => _CurrentTool?.MouseWheel(e);
        void View_DoubleClick(object sender, EventArgs e) => _CurrentTool?.DoubleClick(e);
        void View_KeyPress(object sender, KeyPressEventArgs e) => _CurrentTool?.KeyPress(e);

        void View_MouseLeave(object sender, EventArgs e)
        {
            // This keeps MouseStill from firing for a mouse that has left the view.
            _StillTimer.Stop();
            _CurrentTool?.MouseLeave(e);
        }

        void View_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are tracked even with no current tool, so IsKeyPressed is right for a tool that
            // becomes current while a key is held.
            _KeysDown.Add(e.KeyCode);
            if (_CurrentTool == null)
                return;
            // Escape cancels the entry, and Backspace passes whether Ctrl is held; both run before
            // the tool's own KeyDown.
            if (e.KeyCode == Keys.Escape)
                _CurrentTool.OnCancelEntry(true);
            else if (e.KeyCode == Keys.Back)
                _CurrentTool.BackspacePressed(e.Control);
            // Checked again because the handlers above may have closed the tool.
            _CurrentTool?.KeyDown(e);
        }

        void View_KeyUp(object sender, KeyEventArgs e)
        {
            _KeysDown.Remove(e.KeyCode);
            _CurrentTool?.KeyUp(e);
        }

        #endregion

        #region INotifyObserver

        public void Notification(NotificationMessage anObject)
        {
            if (anObject is NotifyPreferencesUpdated)
                foreach (BaseTool tool in _Tools)
                    tool.NotifyPrefsUpdate();
            else if (anObject is NotificationProjectChanged)
                foreach (BaseTool tool in _Tools)
                    tool.ClearProject();
        }

        #endregion
    }
}
