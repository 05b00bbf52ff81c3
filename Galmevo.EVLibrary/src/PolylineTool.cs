using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

using DevExpress.XtraBars;

using QuateLio;
using Galmevo.WinForms;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// Tool for defining a polyline entity
    /// </summary>
    public class
        PolylineTool : BaseTool
    {
        /// <summary>
        /// Mouse position at the last click.  Used to constrain the cursor
        /// vertically or horizontally while the V or H key is held down.
        /// </summary>
        private Point _MouseStart;

        /// <summary>
        /// Indicates a operation is active.  At least one click has been regisitered.
        /// We need 2 clicks to create the polyline.
        /// </summary>
        private bool _Active = false;

        /// <summary>
        /// Polyline type to create
        /// </summary>
        protected PolylineClassType _PolylineType = PolylineClassType.Polyline;

        /// <summary>
        /// List of temp points to draw using OpenGL
        /// </summary>
        private List<Point> _Points =
            new List<Point>();

        /// <summary>
        /// List of coordinates defining the polyline
        /// </summary>
        protected List<T3DVector> _Coords =
            new List<T3DVector>();

        /// <summary>
        /// Cursor coordinates before entering into the snap process.  Snap may change the coordinates
        /// so this place holder is needed to remember the cursor coordinates.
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
        public PolylineTool(
            )
        {
            _ToolType = ToolMode.Design;
            _ToolName = EVLibrary.Properties.strResources.stPolyLineTool;
            _ToolHint = EVLibrary.Properties.strResources.stPolyLineToolHint;
        }

        /// <summary>
        /// Constructor with bar button link
        /// </summary>
        /// <param name="button"></param>
        public PolylineTool(
            BarButtonItem button
            )
            : base(button)
        {
            _ToolType = ToolMode.Design;
            _ToolName = EVLibrary.Properties.strResources.stPolyLineTool;
            _ToolHint = EVLibrary.Properties.strResources.stPolyLineToolHint;
        }

        /// <summary>
        /// Constructor with bar button link and create type
        /// </summary>
        /// <param name="button"></param>
        /// <param name="polylineType"></param>
        public PolylineTool(
            BarButtonItem button,
            PolylineClassType polylineType
            )
            : base(button)
        {
            _ToolType = ToolMode.Design;
            _ToolName = EVLibrary.Properties.strResources.stPolyLineTool;
            _ToolHint = EVLibrary.Properties.strResources.stPolyLineToolHint;
            _PolylineType = polylineType;
            // The name and hint depend on the create type, so they are reset after it is assigned;
            // the lines above only give the polyline defaults.
            SetName();
        }

        /// <summary>
        /// Create type assigner.  This property is the same thing as the 
        /// initial value passed into the constructor.  Works well with the
        /// ToolLauncher
        /// </summary>
        public PolylineClassType PolylineType
        {
            get
            {
                return _PolylineType;
            }
            set
            {
                _PolylineType = value;
                // Keeps the tool name and hint in step when the type is changed after
                // construction.
                SetName();
            }
        }

        /// <summary>
        /// Set the tool name and hint
        /// </summary>
        private void SetName(
            )
        {
            // Only Points and Polygon have their own text; every other type, Polyline included,
            // falls back to the polyline name and hint.
            switch (_PolylineType)
            {
                case PolylineClassType.Points:
                    _ToolName = EVLibrary.Properties.strResources.stPointCloudTool;
                    _ToolHint = EVLibrary.Properties.strResources.stPointCloudToolHint;
                    break;
                case PolylineClassType.Polygon:
                    _ToolName = EVLibrary.Properties.strResources.stPolygonTool;
                    _ToolHint = EVLibrary.Properties.strResources.stPolygonToolHint;
                    break;
                default:
                    _ToolName = EVLibrary.Properties.strResources.stPolyLineTool;
                    _ToolHint = EVLibrary.Properties.strResources.stPolyLineToolHint;
                    break;
            }
        }

        /// <summary>
        /// Override for the Cursor property to make the corsor anything we like
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                // A new stream and Cursor are built on every read of this property, so callers get
                // a fresh object each time.
                Stream stream =
                    new MemoryStream(Galmevo.EVLibrary.Properties.Resources.LineTool);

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
            // Clearing first makes this menu replace the default items instead of being appended
            // to them.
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

            // The check item is kept in a field so BeforePopup can set its checked state each time
            // the menu opens.
            _mnuCoords =
                new BarCheckItem(_Manager._BarManager, false);
            _mnuCoords.Caption =
                Galmevo.EVLibrary.Properties.strResources.stCoordsBox;
            _mnuCoords.ItemClick +=
                new ItemClickEventHandler(this.mnuCoords_Click);
            popup.AddItem(_mnuCoords);

            // This item has no click handler; picking it only lets the menu close.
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
            if (e.Button == MouseButtons.Left)
            {
                T3DVector coords = new T3DVector();

                int x, y;
                x = e.X;
                y = e.Y;

                // Holding V reuses the last click's X, so the new vertex lies on the same screen
                // column as the previous one.
                if (IsKeyPressed(Keys.V))
                {
                    x = _MouseStart.X;
                }
                // Holding H reuses the last click's Y; with both keys held the vertex lands on the
                // previous click position.
                if (IsKeyPressed(Keys.H))
                {
                    y = _MouseStart.Y;
                }

                // Order matters: screen to world first, then object snap, then grid snap only when
                // no object was snapped to, so a joined vertex stays on its target.
                _Manager.EditView.ScreenToWorld(x, y, coords);
                if (!SnapToTarget(x, y, coords))
                    _Manager.EditView.SnapPointToGrid(coords);
                // A new vector is created per click, so each stored vertex is its own object and
                // later edits to coords elsewhere do not move it.
                _Coords.Add(coords);

                // The rubber band end starts at the new vertex so the preview does not jump before
                // the next mouse move.
                _CurrentCoords.AssignData(coords);

                // A new click discards the redo stack of points removed by Backspace; they can no
                // longer be restored with Delete.
                _SavedMouseLocations.Clear();

                // The raw click location is stored, not the V/H constrained one, so the next
                // constraint is relative to where the mouse actually was.
                _MouseStart = e.Location;
                // The status bar vector is measured from the most recent vertex, not from the
                // first one.
                _Vector.AssignStart(coords);
                _Active = true;

                BaseTool.SetProgressStatus(
                    0.0,
                    EVLibrary.Properties.strResources.stEndPolyTool);
            }
        }

        /// <summary>
        /// Shows whether the hovered object can be joined and moves the mouse reference point onto
        /// it; skipped while Control is held or snapping is off.
        /// </summary>
        public override void MouseStill(MouseEventArgs e)
        {
            if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null)
            {
                return;
            }
            base.MouseStill(e);
            if (AllowSnap && _TargetObject != null && !IsControlDown() && _TargetObject.CanJoin(_TargetGrip, null))
            {
                _Manager.EditView.ViewCursor =
                    System.Windows.Forms.Cursors.Cross;
                // A grip of -1 means the join is onto the object body, so the join point comes
                // from the cursor position; otherwise the existing grip point is used.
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

        /// <summary>
        /// Detect control key presses
        /// </summary>
        /// <param name="e"></param>
        public override void KeyDown(
            System.Windows.Forms.KeyEventArgs e
            )
        {
            if (_Manager != null && _Manager.EditView != null && _Manager.EntityOwner != null)
            {
                if (e.Control)
                {
                    // While Control is held the tool cursor is restored and the join hint cleared,
                    // matching MouseStill which ignores targets while Control is down.
                    _Manager.EditView.ViewCursor = Cursor;
                    BaseTool.SetProgressStatus(0.0, "");
                }
            }
        }

        /// <summary>
        /// Detect key releases
        /// </summary>
        /// <param name="e"></param>
        public override void KeyUp(
            System.Windows.Forms.KeyEventArgs e
            )
        {
            if (_Manager != null && _Manager.EditView != null && _Manager.EntityOwner != null)
            {
                
                if (!e.Control)
                {
                    if (this.AllowSnap && this._TargetObject != null && this._TargetObject != null && this._TargetObject.CanJoin(_TargetGrip, null))
                    {
                        _Manager.EditView.ViewCursor =
                            Cursors.Cross;
                    }
                }
                _Manager.EditView.RefreshViewImmediate();
            }
        }

        /// <summary>
        /// Check the typed character for a function
        /// </summary>
        /// <param name="e"></param>
        public override void KeyPress(KeyPressEventArgs e)
        {
            if (_Manager != null && _Manager.EditView != null && _Manager.EntityOwner != null)
            {

                switch (e.KeyChar)
                {
                    case 'S':
                    case 's':
                        this.ToggleSnapToObject();
                        break;
                    // Escape with a point in progress only discards the entry; a second Escape
                    // with nothing in progress closes the tool.
                    case (char)27:
                        if (_Active)
                        {
                            _Active = false;
                            BaseTool.SetProgressStatus(0.0, "");
                            _Points.Clear();
                            _Coords.Clear();
                            _SavedMouseLocations.Clear();
                            _Manager.EditView.RefreshViewImmediate();
                            BaseTool.SetProgressStatus(0.0, "");
                        }
                        else
                        {
                            _SavedMouseLocations.Clear();
                            _Manager.CloseTool(this);
                            _Manager.EditView.RefreshViewImmediate();
                        }
                        break;
                    // Backspace removes the last vertex; Delete (127) puts back the most recently
                    // removed one.
                    case (char)8:
                        this.BackspacePressed(false);
                        break;
                    case (char)127:
                        this.BackspacePressed(true);
                        break;
                    default:
                        break;

                }
            }
        }

        /// <summary>
        /// Removed vertices go on a stack so they can be restored in reverse order; restoring does
        /// not set the tool active again.
        /// </summary>
        public override void BackspacePressed(bool controlKeyPressed)
        {
            if (controlKeyPressed)
            {
                if (_SavedMouseLocations.Count > 0)
                {
                    _Coords.Add(_SavedMouseLocations.Pop());
                    _Manager.EditView.RefreshViewImmediate();
                }
            }
            else
            {
                if (_Coords.Count > 0)
                {
                    _SavedMouseLocations.Push(_Coords[_Coords.Count - 1]);
                    _Coords.RemoveAt(_Coords.Count - 1);
                    // Removing the last remaining vertex ends the entry, so the rubber band stops
                    // drawing and ToolBusy reports idle.
                    if(_Coords.Count == 0)
                    {
                        _Active = false;
                    }
                    _Manager.EditView.RefreshViewImmediate();
                }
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
            if (_Active)
            {
                // The snap target is dropped while drawing so a stale target from hovering does
                // not affect the next click.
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

                // The preview uses the unsnapped position; object and grid snaps are applied only
                // when the point is clicked.
                _Manager.EditView.ScreenToWorld(x, y, _CurrentCoords);
                _Vector.AssignEnd(_CurrentCoords);
                // Vertical angle is shifted by pi/2 so it is shown as a plunge from horizontal: a
                // vertical angle of pi/2 displays as 0.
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
        /// Detect left mouse button up
        /// </summary>
        /// <param name="e"></param>
        public override void MouseUp(
            MouseEventArgs e
            )
        {
        }

        /// <summary>
        /// Detect right mouse button click
        /// </summary>
        /// <param name="e"></param>
        public override void MouseClick(
            MouseEventArgs e
            )
        {
        }

        /// <summary>
        /// Menu checking function to make sure menu items are consistant with the configuration
        /// of the tool.
        /// </summary>
        public override void OnClick(
            )
        {
        }

        /// <summary>
        /// Perform last minute checks and updates to the menu items before the menu is drawn
        /// </summary>
        /// <param name="menu"></param>
        public override void BeforePopup(
            PopupMenu menu
            )
        {
            _mnuCoords.Checked = _Manager.ShowCoordinates;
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
            // Closing the tool still commits whatever has been entered, as long as AddEntity
            // accepts it.
            AddEntity();

            _Active = false;
            _Points.Clear();
            _Coords.Clear();
            _SavedMouseLocations.Clear();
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
            OnCancelEntry(false);
        }

        /// <summary>
        /// Define a behavior for selecting the cancel entry feature
        /// </summary>
        /// <param name="esc"></param>
        public override void OnCancelEntry(bool esc)
        {
            if (_Active)
            {
                _Active = false;
                _Points.Clear();
                _Coords.Clear();
                _SavedMouseLocations.Clear();
                BaseTool.SetProgressStatus(0.0, "");
                _Manager.EditView.RefreshViewImmediate();
            }
            else
            {
                if(esc)
                {
                    _SavedMouseLocations.Clear();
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
            AddEntity();
            _Active = false;
            _Points.Clear();
            _Coords.Clear();
            _SavedMouseLocations.Clear();
            BaseTool.SetProgressStatus(0.0, "");
            _Manager.EditView.RefreshViewImmediate();
        }

        /// <summary>
        /// Handles the double click event
        /// </summary>
        /// <param name="e"></param>
        public override void DoubleClick(System.EventArgs e)
        {
            // A double click finishes the current entry but leaves the tool open for the next one.
            mnuFinishEntry_Click(this, e);
        }

        /// <summary>
        /// mark a fixed coordinate point into the drawing
        /// </summary>
        /// <param name="coords"></param>
        public override void MarkPoint(T3DVector coords)
        {
            // A typed coordinate gets grid snapping but no object snapping, and is stored without
            // becoming the start of the V/H constraint or the status vector.
            _Manager.EditView.SnapPointToGrid(coords);
            _Coords.Add(coords);
            _Active = true;
        }

        /// <summary>
        /// Add the final entity
        /// </summary>
        protected virtual void AddEntity(
            )
        {
            // Points closer than 0.1 are merged before counting, so a double click on one spot
            // does not leave a zero-length segment.
            EVGeometricAlgor.RemoveDuplicates(_Coords, 0.1);
            // Fewer than two distinct points are dropped silently, and a polygon needs at least
            // three.
            if(_Coords.Count < 2)
            {
                return;
            }
            if(_PolylineType == PolylineClassType.Polygon)
            {
                if(_Coords.Count < 3)
                {
                    return;
                }
            }

            // Adding the entity and marking it for undo sit inside one transaction so a single
            // undo removes the whole polyline.
            _Manager.EntityOwner.UndoManager.BeginTransaction(
                EVLibrary.Properties.strResources.stAddPolyObject);

            // New entities go on the default layer, which is made visible so the result is seen at
            // once.
            Entities.PolylineClass entity =
                new Galmevo.EVLibrary.Entities.PolylineClass(
                    _PolylineType,
                    _Manager.EntityOwner.LayerManager.DefaultLayer);
            entity.CoordsList.AddRange(_Coords);
            entity.Layer.Visible = true;

            _Manager.EntityOwner.AddEntity(
                entity, false);
            _Manager.EntityOwner.UndoManager.MarkForAddUndo(entity);

            _Manager.EntityOwner.UndoManager.CommitTransaction();

            _Manager.EntityOwner.RefreshViews();
        }

        /// <summary>
        /// Define a special afterRender features like drawing the temp object.
        /// </summary>
        /// <param name="control"></param>
        public override void AfterRender(EVOpenGLControl control)
        {
            if (!_Active)
            {
                return;
            }

            // Draw mode for DrawPolyline: 0 points, 1 open polyline, 2 for every other type,
            // polygon included.
            int polyType;
            switch (_PolylineType)
            {
                case PolylineClassType.Points:
                    polyType = 0;
                    break;
                case PolylineClassType.Polyline:
                    polyType = 1;
                    break;
                default:
                    polyType = 2;
                    break;
            }

            // Screen points are rebuilt each frame from the world coordinates, so the preview
            // follows pan and zoom.
            _Points.Clear();
            foreach (T3DVector v in _Coords)
            {
                _Points.Add(_Manager.EditView.WorldToScreen(v));
            }
            // The cursor position is appended as a trailing vertex to draw the segment still being
            // placed.
            _Points.Add(_Manager.EditView.WorldToScreen(_CurrentCoords));

            _Manager.EditView.DrawPolyline(_Points, polyType);
        }

        /// <summary>
        /// Switching away discards the entry in progress without creating an entity.
        /// </summary>
        public override void Closing()
        {
            _Points.Clear();
            _Coords.Clear();
            _SavedMouseLocations.Clear();
            _Active = false;
        }
        /// <summary>
        /// Determines if the tool is currently busy.
        /// </summary>
        /// <returns></returns>
        public override bool ToolBusy()
        {
            return _Active;
        }
    }
}
