/*
 * Lets the user draw a drill direction arrow on the current blast with two left clicks. The first
 * click stores a snapped start point and makes the tool active. While it is active, each mouse
 * move updates the end point and the shared PolarVector, refreshes the view and shows length and
 * angles in the status bar, and AfterRender draws the line from those same fields. The second
 * click, or Finish entry on the popup menu, passes start and end to the blast through AddEntity,
 * marks the blast dirty and posts a project-changed notification. Holding V or H locks the screen
 * X or Y to the last click.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using System.Windows.Forms;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.Classes;
using Galmevo.EVLibrary;
using Galmevo.WinForms;
using Calnoza.WinForms;
using QuateLio;

namespace Galmevo.SPUground.Tools
{
    public class DrillDirectionArrowTool : BaseTool
    {
        /// <summary>
        /// Screen position of the last left click; it supplies the fixed coordinate while V or H is
        /// held.
        /// </summary>
        private Point _MouseStart = new Point();
        /// <summary>
        /// True between the first and second click; ToolBusy, AfterRender, MouseMove and both
        /// cancel paths all depend on it.
        /// </summary>
        private bool _Active = false;
        private readonly T3DVector _StartCoords = new T3DVector();
        private readonly T3DVector _CurrentCoords = new T3DVector();
        /// <summary>
        /// Tracks start and end only so MouseMove can report length and angles; AddEntity uses
        /// _StartCoords and _CurrentCoords instead.
        /// </summary>
        private readonly PolarVector _Vector = new PolarVector();

        public DrillDirectionArrowTool()
            : base()
        {
            _ToolType = ToolMode.SelectionTool;

            _ToolName = strResources.stDrillDirectionArrowTool;
            _ToolHint = strResources.stDrillDirectionArrowToolHint;
        }

        public DrillDirectionArrowTool(BarButtonItem button)
            : base(button)
        {
            _ToolType = ToolMode.SelectionTool;

            _ToolName = strResources.stDrillDirectionArrowTool;
            _ToolHint = strResources.stDrillDirectionArrowToolHint;
        }

        /// <summary>
        /// A new Cursor is built from the embedded resource on every read of this property.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                System.IO.Stream stream = new System.IO.MemoryStream(Properties.Resources.PointTool);
                return new Cursor(stream);
            }
        }

        /// <summary>
        /// The items are close tool, finish, cancel, the coordinate box toggle, and a close-menu
        /// item with no click handler attached. _mnuCoords is recreated here on each call and later
        /// read by BeforePopup.
        /// </summary>
        public override void PopulatePopupMenu(PopupMenu popup)
        {
            popup.ClearLinks();  // remove any existing items on the popup menu

            BarItem submenu = new BarButtonItem(_Manager._BarManager, strResources.stCloseTool);
            submenu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuClose_Click);
            popup.AddItem(submenu);

            submenu = new BarButtonItem(_Manager._BarManager, strResources.stFinishEntry);
            submenu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuFinishEntry_Click);
            popup.AddItem(submenu);

            submenu = new BarButtonItem(_Manager._BarManager, strResources.stCancelEntry);
            submenu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCancelEntry_Click);
            popup.AddItem(submenu);

            _mnuCoords = new BarCheckItem(_Manager._BarManager);
            _mnuCoords.Caption = strResources.stCoordsBox;
            _mnuCoords.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(mnuCoords_Click);
            popup.AddItem(_mnuCoords);

            submenu = new BarButtonItem(_Manager._BarManager, strResources.stCloseMenu);
            popup.AddItem(submenu);
        }

        public override void MouseDown(MouseEventArgs e)
        {
            T3DVector coords = new T3DVector();
            if (e.Button == MouseButtons.Left)
            {
                int x_pos = e.X;
                int y_pos = e.Y;
                // Example: with V held and the last click at (120, 80), a press at (200, 150) is
                // treated as (120, 150), giving a vertical line on screen; with H held it is
                // treated as (200, 80) instead.
                if (IsKeyPressed(Keys.V))
                    x_pos = _MouseStart.X;
                if (IsKeyPressed(Keys.H))
                    y_pos = _MouseStart.Y;

                _Manager.EditView.ScreenToWorld(x_pos, y_pos, coords);   // where the drill is

                // Snapping is applied after the raw screen-to-world conversion, then grid
                // snapping only when no snap target is found. A snap target wins over both.
                if (!SnapToTarget(x_pos, y_pos, coords))
                    _Manager.EditView.SnapPointToGrid(coords);

                // On the second click the end point is this snapped click position, not the
                // unsnapped point left by the last MouseMove.
                if (_Active)
                {
                    _CurrentCoords.AssignData(coords);
                    AddEntity();
                    _Active = false;
                    SetProgressStatus(0, "");
                    _Manager.EditView.RefreshViewImmediate();
                    // save the last coordinates for the next iteration
                    _StartCoords.AssignData(_CurrentCoords);
                }
                else
                {
                    _Vector.AssignStart(coords);
                    _StartCoords.AssignData(coords);
                    _Active = true;
                    _CurrentCoords.AssignData(coords);
                    SetProgressStatus(0, strResources.stEndArrowTool);
                }
                // Updated on both clicks, so V and H locks always refer to the most recent click.
                _MouseStart = e.Location;
            }
        }

        public override void MouseMove(MouseEventArgs e)
        {
            if (_Active)
            {
                _TargetObject = null;
                int x_pos = e.X;
                int y_pos = e.Y;
                if (IsKeyPressed(Keys.V))
                    x_pos = _MouseStart.X;
                if (IsKeyPressed(Keys.H))
                    y_pos = _MouseStart.Y;

                // need this to get rid of any snapped points
                _Manager.EditView.ScreenToWorld(x_pos, y_pos, _CurrentCoords);   // where the drill will end

                _Vector.AssignEnd(_CurrentCoords);
                _Manager.EditView.RefreshViewImmediate();
                // The vertical angle has π/2 subtracted before display; for example, a VertAngle
                // of π/2 is shown as 0.
                SetProgressStatus(0, UIEditControlsMgr.ShowVector("", _Vector.Length, _Vector.HorzAngle(), _Vector.VertAngle() - Math.PI / 2));
            }
        }

        /// <summary>
        /// Clears the in-progress state before closing, so after the refresh no rubber-band line is
        /// drawn.
        /// </summary>
        protected override void mnuClose_Click(object sender, EventArgs e)
        {
            _Active = false;
            _Manager.CloseTool(this);
            _Manager.EditView.RefreshViewImmediate();
        }

        private void mnuCancelEntry_Click(object sender, EventArgs e)
        {
            OnCancelEntry(false);
        }

        /// <summary>
        /// Cancelling happens in two stages: the first cancel only abandons an arrow in progress,
        /// and only Escape while idle closes the tool. The menu item passes false, so it never
        /// closes the tool.
        /// </summary>
        public override void OnCancelEntry(bool esc)
        {
            if (_Active)
            {
                _Active = false;
                SetProgressStatus(0, "");
                _Manager.EditView.RefreshViewImmediate();
            }
            else if (esc)
            {
                _Manager.CloseTool(this);
                _Manager.EditView.RefreshViewImmediate();
            }
        }


        /// <summary>
        /// Commits whatever start and end are currently held, even when no arrow is in progress,
        /// then resets the tool to idle.
        /// </summary>
        private void mnuFinishEntry_Click(object sender, EventArgs e)
        {
            AddEntity();
            _Active = false;
            SetProgressStatus(0, "");
            _Manager.EditView.RefreshViewImmediate();
        }

        private void AddEntity()
        {
            // Arrows shorter than 0.01 world units are ignored. For example, start (0,0,0) and end
            // (0.005,0,0) give a length of 0.005, so the blast is not changed, not marked dirty
            // and no notification is posted.
            double vector_length = EVGeometricAlgor.Distance3D(_CurrentCoords, _StartCoords);
            if (vector_length < 0.01)
                return;
            
            (_Manager.EntityOwner as SPUGBlast).ApplyDrillDirectionArrow(_StartCoords, _CurrentCoords, _Manager.EditView);
            // Requires the entity owner to be an SPUGBlast; the blast applies the arrow itself,
            // using the edit view passed in.
            _Manager.EntityOwner.RefreshViews();
            (_Manager.EntityOwner as SPUGBlast).IsDirty = true;
            Calnoza.WinForms.NotificationMgr.PostNotification(new NotificationProjectChanged());
        }

        /// <summary>
        /// Pressing Ctrl restores the tool's own cursor and clears the status line; MouseStill also
        /// offers no joins while Ctrl is down.
        /// </summary>
        public override void KeyDown(KeyEventArgs e)
        {
            if (_Manager != null &&
                _Manager.EditView != null &&
                _Manager.EntityOwner != null)
            {
                if (e.Control)
                {
                    _Manager.EditView.ViewCursor = Cursor;
                    SetProgressStatus(0, "");
                }
            }
        }

        /// <summary>
        /// When Ctrl is released, the cross cursor comes back only if snapping is allowed and the
        /// current snap target can join. The view is refreshed whenever the manager, view and owner
        /// all exist.
        /// </summary>
        public override void KeyUp(KeyEventArgs e)
        {
            if (_Manager != null &&
                _Manager.EditView != null &&
                _Manager.EntityOwner != null)
            {
                if (!e.Control && AllowSnap && _TargetObject != null && _TargetObject != null && _TargetObject.CanJoin(_TargetGrip, null))
                    _Manager.EditView.ViewCursor = Cursors.Cross;
                _Manager.EditView.RefreshViewImmediate();
            }
        }

        /// <summary>
        /// Relies on PopulatePopupMenu having created _mnuCoords before the menu opens.
        /// </summary>
        public override void BeforePopup(PopupMenu menu)
        {
            _mnuCoords.Checked = _Manager.ShowCoordinates;
        }


        public override void MouseStill(MouseEventArgs e)
        {
            if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null)
                return;

            // need this for construction lines so that snapping doesn't show all the time
            base.MouseStill(e);

            // Gives snap feedback: when the target under the mouse can join and Ctrl is not held,
            // the cursor becomes a cross and the mouse reference point moves to the join position.
            if (AllowSnap)
            {
                if (_TargetObject != null && !IsControlDown() && _TargetObject.CanJoin(_TargetGrip, null))
                {
                    _Manager.EditView.ViewCursor = Cursors.Cross;
                    // A grip of -1 means a join somewhere along the object rather than at a grip.
                    // In that case the mouse position is converted to world coordinates and Join
                    // adjusts them onto the object; otherwise the grip's own coordinates are used.
                    if (_TargetGrip == -1)
                    {
                        SetProgressStatus(0, strResources.stJoinPossible);
                        T3DVector coords = new T3DVector();
                        _Manager.EditView.ScreenToWorld(e.Location.X, e.Location.Y, coords);
                        _TargetObject.Join(e.Location.X, e.Location.Y, _TargetGrip, ref coords);
                        _Manager.SetMouseRefPoint(coords, true);
                    }
                    else
                    {
                        SetProgressStatus(0, strResources.stJoinPossibleGrip);
                        _Manager.SetMouseRefPoint(_TargetObject.Entity.GetGrip(_TargetGrip), true);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the line only while an arrow is in progress. An OpenGL control gets a red solid
        /// line of width 2; otherwise the edit view draws a polyline with its own default styling.
        /// </summary>
        public override void AfterRender(EVOpenGLControl glControl)
        {
            if (!_Active)
                return;

            // draw the drill direction arrow
            if (glControl != null)
                glControl.DrawPolyline(new List<System.Drawing.Point> { _Manager.EditView.WorldToScreen(_StartCoords),
                                                           _Manager.EditView.WorldToScreen(_CurrentCoords) }
                                       , 1, Color.Red, BaseLayer.LayerLineStyle.Solid, 2f);
            else
                _Manager.EditView.DrawPolyline(new List<System.Drawing.Point> { _Manager.EditView.WorldToScreen(_StartCoords),
                                                           _Manager.EditView.WorldToScreen(_CurrentCoords) }
                                       , 1);
        }

        /// <summary>
        /// Reports busy while an arrow is half entered.
        /// </summary>
        public override bool ToolBusy()
        {
            return _Active;
        }


        /// <summary>
        /// Writes a label, a tab and the formatted coordinates of the point to the console.
        /// </summary>
        private void DebugCoord(string s, T3DVector p)
        {
            Console.WriteLine(s + "\t" + UIEditControlsMgr.ShowCoords(null, p.X, p.Y, p.Z));
        }
    }
}
