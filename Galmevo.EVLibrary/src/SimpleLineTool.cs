/*
 * Draws straight line segments with two left clicks. The first click fixes _StartCoords and sets
 * _Active. Mouse moves then drag _CurrentCoords, so AfterRender can paint a rubber-band segment
 * and the status bar can show its length and angles. The second click calls AddEntity, which
 * stores a SimpleLineClass inside one undo transaction. Each clicked point snaps to a joinable
 * object when SnapToTarget finds one, otherwise to the grid. MouseStill, KeyDown and KeyUp only
 * change the cursor and status text to show whether a join is possible, and holding Ctrl hides
 * that hint.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

using DevExpress.XtraBars;

using Galmevo.EVLibrary.Entities;
using Galmevo.WinForms;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Tool for creating a simple line entity
    /// </summary>
    public class
        SimpleLineTool : BaseTool
    {
        /// <summary>
        /// Mouse position at the last click.  Used to constrain the cursor
        /// vertically or horizontally while the V or H key is held down.
        /// </summary>
        private Point _MouseStart;

        /// <summary>
        /// Indicates a operation is active.  At least one click has been regisitered.
        /// We need 2 clicks to create the line.
        /// </summary>
        private bool _Active = false;

        /// <summary>
        /// Cursor coordinates at the beginning of the operation
        /// </summary>
        private T3DVector _StartCoords =
            new T3DVector();

        /// <summary>
        /// Cursor coordinates during operation and also end of the operation as well
        /// </summary>
        private T3DVector _CurrentCoords =
            new T3DVector();

        /// <summary>
        /// Vector utility object to help determine things like the length, azimut and plunge.
        /// </summary>
        private PolarVector _Vector =
            new PolarVector();

        /// <summary>
        /// Default constructor
        /// </summary>
        public SimpleLineTool(
            )
        {
            // Marks this as a design-mode tool and takes its name and hint from the string
            // resources. Both constructors set the same three values; the second one also hands
            // the toolbar button to BaseTool.
            _ToolType = ToolMode.Design;
            _ToolName = EVLibrary.Properties.strResources.stSimpleLineTool;
            _ToolHint = EVLibrary.Properties.strResources.stSimpleLineToolHint;
        }

        /// <summary>
        /// Constructor with bar button link
        /// </summary>
        /// <param name="button"></param>
        public SimpleLineTool(
            BarButtonItem button
            )
            : base(button)
        {
            _ToolType = ToolMode.Design;
            _ToolName = EVLibrary.Properties.strResources.stSimpleLineTool;
            _ToolHint = EVLibrary.Properties.strResources.stSimpleLineToolHint;
        }

        /// <summary>
        /// Override for the Cursor property to make the corsor anything we like
        /// </summary>
        public override Cursor Cursor
        {
            // Each read builds a new Cursor from the embedded PointTool resource bytes, so KeyDown
            // gets a fresh cursor object each time it restores the cursor.
            get
            {
                Stream stream =
                    new MemoryStream(Galmevo.EVLibrary.Properties.Resources.PointTool);

                Cursor cursor =
                    new Cursor(stream);

                return cursor;
            }
        }

        /// <summary>
        /// Create a popup menu for this tool replacing the default one
        /// </summary>
        /// <param name="popup"></param>
        public override void PopulatePopupMenu(
            PopupMenu popup
            )
        {
            // Removes the links already on the popup and puts this tool's own items in their
            // place: close tool, finish entry, cancel entry, the coordinates check item and a
            // final closing item.
            popup.ClearLinks();

            BarItem menuItem =
                new BarButtonItem(
                    _Manager._BarManager,
                    EVLibrary.Properties.strResources.stCloseTool
                    );
            menuItem.ItemClick +=
                new ItemClickEventHandler(
                    this.mnuClose_Click
                    );
            popup.AddItem(menuItem);

            menuItem =
                new BarButtonItem(
                    _Manager._BarManager,
                    Galmevo.EVLibrary.Properties.strResources.stFinishEntry
                    );
            menuItem.ItemClick +=
                new ItemClickEventHandler(
                    this.mnuFinishEntry_Click
                    );
            popup.AddItem(menuItem);

            menuItem =
                new BarButtonItem(
                    _Manager._BarManager,
                    Galmevo.EVLibrary.Properties.strResources.stCancelEntry
                    );
            menuItem.ItemClick +=
                new ItemClickEventHandler(
                    this.mnuCancelEntry_Click
                    );
            popup.AddItem(menuItem);

            // Kept in the _mnuCoords field rather than a local because BeforePopup sets its check
            // state from _Manager.ShowCoordinates each time the menu opens.
            _mnuCoords =
                new BarCheckItem(_Manager._BarManager, false);
            _mnuCoords.Caption =
                Galmevo.EVLibrary.Properties.strResources.stCoordsBox;
            _mnuCoords.ItemClick +=
                new ItemClickEventHandler(this.mnuCoords_Click);
            popup.AddItem(_mnuCoords);

            // This last item gets no click handler, so picking it runs none of the tool's code.
            menuItem =
                new BarButtonItem(
                    _Manager._BarManager,
                    EVLibrary.Properties.strResources.stCloseMenu
                    );
            popup.AddItem(menuItem);
        }

        /// <summary>
        /// Detect left mouse button click
        /// </summary>
        /// <param name="e"></param>
        public override void MouseDown(
            MouseEventArgs e
            )
        {
            // Only left clicks place points; other buttons do nothing here.
            if (e.Button == MouseButtons.Left)
            {
                T3DVector coords = new T3DVector();

                int x, y;
                x = e.X;
                y = e.Y;

                // Holding V keeps the screen X of the last click and H keeps its Y, so the point
                // moves straight up/down or sideways. Example: last click at (100, 50), cursor at
                // (140, 80) with V held gives (100, 80). Before any click _MouseStart is (0, 0).
                if (IsKeyPressed(Keys.V))
                {
                    x = _MouseStart.X;
                }
                if (IsKeyPressed(Keys.H))
                {
                    y = _MouseStart.Y;
                }

                // Converts the point to world coordinates first, then tries the object snap. The
                // grid snap runs only when SnapToTarget finds no target, so a point joined to an
                // object is not pulled off it by the grid.
                _Manager.EditView.ScreenToWorld(x, y, coords);
                if (!SnapToTarget(x, y, coords))
                    _Manager.EditView.SnapPointToGrid(coords);
                
                // Second click: the snapped point becomes the end of the segment, and the segment
                // is stored.
                if (_Active)
                {
                    _CurrentCoords.AssignData(coords);
                    AddEntity();
                    _Active = false;
                    BaseTool.SetProgressStatus(0.0, "");
                    _Manager.EditView.RefreshViewImmediate();
                    // Copying the end into the start leaves the two equal while the tool is
                    // inactive. A later Finish entry with no new start then gives AddEntity a zero
                    // length, so it adds nothing.
                    _StartCoords.AssignData(_CurrentCoords);
                }
                else
                {
                    // First click: the snapped point becomes both the start and the current point,
                    // so the preview begins as a zero-length segment until the mouse moves.
                    _Vector.AssignStart(coords);
                    _StartCoords.AssignData(coords);
                    _Active = true;
                    _CurrentCoords.AssignData(coords);
                    BaseTool.SetProgressStatus(0.0, 
                        EVLibrary.Properties.strResources.stEndArrowTool);
                }

                // Stores the real click location, not the V/H-constrained x and y, as the base for
                // the next constraint.
                _MouseStart = e.Location;
            }
        }

        /// <summary>
        /// Detect mouse movements & update working line
        /// </summary>
        /// <param name="e"></param>
        public override void MouseMove(
            MouseEventArgs e
            )
        {
            // Tracks the mouse only while a start point exists.
            if (_Active)
            {
                // Drops any snap target found at an earlier position while the segment is being
                // dragged.
                _TargetObject = null;
                
                int x = e.X;
                int y = e.Y;
                if (IsKeyPressed(Keys.V))
                {
                    x = _MouseStart.X;
                }
                if (IsKeyPressed(Keys.H))
                {
                    y = _MouseStart.Y;
                }

                // The preview end follows the raw cursor; no object or grid snap is applied until
                // the click.
                _Manager.EditView.ScreenToWorld(x, y, _CurrentCoords);
                _Vector.AssignEnd(_CurrentCoords);
                // Repaints so AfterRender draws the segment to the new end. The status bar then
                // shows the length, the horizontal angle and the vertical angle shifted by -π/2;
                // for example, a VertAngle of π/2 is shown as 0.
                _Manager.EditView.RefreshViewImmediate();

                // update status bar
                BaseTool.SetProgressStatus(0.0,
                    UIEditControlsMgr.ShowVector(
                        "", 
                        _Vector.Length, 
                        _Vector.HorzAngle(),
                        _Vector.VertAngle() - (Math.PI / 2.0)));
            }
        }

        /// <summary>
        /// Handle popup menu close click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void mnuClose_Click(
            object sender, 
            EventArgs e
            )
        {
            // Closing from the menu clears a pending start without calling AddEntity, so an
            // unfinished segment is not stored.
            _Active = false;
            _Manager.CloseTool(this);
            _Manager.EditView.RefreshViewImmediate();
        }

        /// <summary>
        /// Handle popup menu cancel entry event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuCancelEntry_Click(
            object sender,
            EventArgs e
            )
        {
            // The menu passes esc = false, so when no start is pending this call does not close
            // the tool.
            OnCancelEntry(false);
        }

        /// <summary>
        /// Define a behavior for selecting the cancel entry feature
        /// </summary>
        /// <param name="esc"></param>
        public override void OnCancelEntry(bool esc)
        {
            // A pending start is dropped and the tool stays open; the next click begins a new
            // segment.
            if (_Active)
            {
                _Active = false;
                BaseTool.SetProgressStatus(0.0, "");
                _Manager.EditView.RefreshViewImmediate();
            }
            else
            {
                // With nothing pending, only an esc request closes the tool.
                if(esc)
                {
                    _Manager.CloseTool(this);
                    _Manager.EditView.RefreshViewImmediate();
                }
            }
        }

        /// <summary>
        /// Handle popup menu finish entry event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuFinishEntry_Click(
            object sender,
            EventArgs e
            )
        {
            // Stores the segment from _StartCoords to the last point MouseMove tracked. AddEntity
            // skips it if it is shorter than 0.01.
            AddEntity();
            _Active = false;
            BaseTool.SetProgressStatus(0.0, "");
            _Manager.EditView.RefreshViewImmediate();
        }

        /// <summary>
        /// Add the final entity
        /// </summary>
        private void AddEntity(
            )
        {
            // Segments shorter than 0.01 world units are dropped. For example, start (0,0,0) and
            // end (0.005,0,0) gives a length of 0.005, so nothing is added. This also makes a
            // repeated Finish entry after a completed line do nothing.
            double length = EVGeometricAlgor.Distance3D(_CurrentCoords, _StartCoords);
            if (length < 0.01)
            {
                return;
            }

            // The add and its undo record are wrapped in one named transaction; keep
            // MarkForAddUndo between BeginTransaction and CommitTransaction.
            _Manager.EntityOwner.UndoManager.BeginTransaction(
                EVLibrary.Properties.strResources.stAddSimpleLine);

            // The line goes on the owner's default layer.
            SimpleLineClass entity =
                new SimpleLineClass(_StartCoords, _CurrentCoords,
                    _Manager.EntityOwner.LayerManager.DefaultLayer);
            // Makes that layer visible so the new line shows even if the layer was hidden.
            entity.Layer.Visible = true;

            _Manager.EntityOwner.AddEntity(
                entity, false);
            _Manager.EntityOwner.UndoManager.MarkForAddUndo(entity);

            _Manager.EntityOwner.UndoManager.CommitTransaction();

            // The end of the new line becomes the view's mouse reference point.
            _Manager.EditView.SetMouseRefPoint(_CurrentCoords);
            _Manager.EntityOwner.RefreshViews();
        }

        /// <summary>
        /// Holding Ctrl puts back the tool cursor and clears the status text, which hides the join
        /// hint; MouseStill also skips the hint while Ctrl is down.
        /// </summary>
        public override void KeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            if (_Manager != null && _Manager.EditView != null && _Manager.EntityOwner != null)
            {

                if (e.Control)
                {
                    _Manager.EditView.ViewCursor = Cursor;
                    BaseTool.SetProgressStatus(0.0, "");
                }
            }
        }

        public override void KeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            // return cursor and status bar when control key is released
            if (_Manager != null && _Manager.EditView != null && _Manager.EntityOwner != null)
            {
                // Once Ctrl is released, the cross cursor comes back only if a target that accepts
                // a join is still set. The view is repainted in either case.
                if(!e.Control)
                {
                    if(this.AllowSnap && _TargetObject != null)
                    {
                        if(_TargetObject != null)
                        {
                            if (_TargetObject.CanJoin(_TargetGrip, null))
                            {
                                _Manager.EditView.ViewCursor =
                                    System.Windows.Forms.Cursors.Cross;
                            }
                        }
                    }
                }
                _Manager.EditView.RefreshViewImmediate();
            }
        }

        /// <summary>
        /// Relies on PopulatePopupMenu having created _mnuCoords, and syncs its check mark with the
        /// manager's coordinates setting before the menu shows.
        /// </summary>
        public override void BeforePopup(PopupMenu menu)
        {
            _mnuCoords.Checked = _Manager.ShowCoordinates;
        }

        /// <summary>
        /// Returns early until the manager, its edit view and its entity owner all exist.
        /// </summary>
        public override void MouseStill(MouseEventArgs e)
        {
            if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null)
            {
                return;
            }
            // base.MouseStill runs first; the checks below read _TargetObject and _TargetGrip
            // after it.
            base.MouseStill(e);
            // The join hint needs snapping turned on, a target, Ctrl not held, and a target that
            // accepts a join at _TargetGrip.
            if (AllowSnap && _TargetObject != null && !IsControlDown() && _TargetObject.CanJoin(_TargetGrip, null))
            {
                _Manager.EditView.ViewCursor =
                    System.Windows.Forms.Cursors.Cross;
                // A grip of -1 takes the path where Join adjusts the cursor's world point against
                // the object. Any other grip value uses that grip's own coordinates as the
                // reference point.
                if (_TargetGrip == -1)
                {
                    BaseTool.SetProgressStatus(0.0,
                        Galmevo.EVLibrary.Properties.strResources.stJoinPossible);

                    T3DVector coords = new T3DVector();
                    _Manager.EditView.ScreenToWorld(e.Location.X, e.Location.Y, coords);
                    _TargetObject.Join(e.Location.X, e.Location.Y, _TargetGrip, ref coords);
                    _Manager.SetMouseRefPoint(coords, true);
                }
                else
                {
                    BaseTool.SetProgressStatus(0.0,
                        Galmevo.EVLibrary.Properties.strResources.stJoinPossibleGrip);
                    _Manager.SetMouseRefPoint(_TargetObject.Entity.GetGrip(_TargetGrip), true);
                }
            }
        }

        public override void AfterRender(EVOpenGLControl glControl)
        {
            // There is nothing to preview until a start point exists.
            if (!_Active)
            {
                return;
            }

            // Builds the rubber-band segment in screen points. Type 1 is the value
            // PolylineTool.AfterRender passes for PolylineClassType.Polyline.
            List<Point> pts =
                new List<Point>()
                {
                    _Manager.EditView.WorldToScreen(_StartCoords),
                    _Manager.EditView.WorldToScreen(_CurrentCoords)
                };

            _Manager.EditView.DrawPolyline(pts, 1);
        }

        /// <summary>
        /// Determines if the tool is currently busy.
        /// </summary>
        /// <returns></returns>
        public override bool ToolBusy()
        {
            // The tool is busy from the first click until the segment is added or cancelled.
            return _Active;
        }
    }
}
