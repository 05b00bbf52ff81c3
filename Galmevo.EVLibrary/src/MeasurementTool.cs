/*
 * Two-click measuring between world points, optionally leaving a dimension entity behind. The
 * first left press anchors _StartCoords and sets _Active; while active, mouse moves and hover
 * snapping update _CurrentCoords and the polar vector, which feed the status text, the workbox and
 * the tape measure drawn in AfterRender. The second press ends the measurement and, for the
 * dimension variant, adds a dimension. OnClick has to run before measuring, since the move and
 * snap paths cast _Workbox and call into it. Holding V or H pins the screen X or Y to _MouseStart.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Galmevo.EVLibrary.Entities;
using Galmevo.EVLibrary.Forms;
using Galmevo.EVLibrary.Properties;
using QuateLio;
using Galmevo.WinForms;
using System.Linq;
using Calnoza.WinForms;

namespace Galmevo.EVLibrary
{
    public class MeasurementTool : BaseTool
    {
        bool _IsDimensionTool;
        Form _Workbox;
        /// <summary>
        /// World end points of the current or last measurement; _CurrentCoords is also where the
        /// add-point menu entry places its point.
        /// </summary>
        T3DVector _StartCoords = new T3DVector();                                                                   
        T3DVector _CurrentCoords = new T3DVector();
        /// <summary>
        /// The last press location is stored in _MouseStart, but while active AfterRender
        /// overwrites both fields with screen projections of the world ends.
        /// </summary>
        Point _MouseStart;
        Point _MouseEnd;

        /// <summary>
        /// True between the first and second press; ToolBusy reports it and AfterRender draws only
        /// while it is set.
        /// </summary>
        bool _Active = false;
        /// <summary>
        /// When false, the popup omits the add-point entry.
        /// </summary>
        bool _AllowNewPoints = true;

        IEditView _StartView; 
        PolarVector _Vector = new PolarVector();
        /// <summary>
        /// Optional target layer for new dimensions and points; GetLayer falls back to the default
        /// layer when it is null.
        /// </summary>
        ILayer _DimensionLayer;

        public MeasurementTool(BarButtonItem button, bool isDimension = false)
            : base(button)
        {
            _IsDimensionTool = isDimension;

            _ToolType = ToolMode.Design;
            // The dimension flag picks the name and hint, later the workbox caption, whether the
            // second press adds a dimension, and whether add-point is offered.
            _ToolName = _IsDimensionTool ? strResources.stDimensionTool : strResources.stMeasurementTool;
            _ToolHint = _IsDimensionTool ? strResources.stDimensionToolHint : strResources.stMeasurementToolHint;
        }

        public MeasurementTool(BarButtonItem button, bool isDimension, ILayer dimensionLayer) : this(button, isDimension)
        {
            _DimensionLayer = dimensionLayer;
        }

        public MeasurementTool(BarButtonItem button, bool isDimension, bool allowNewPoints) : this(button, isDimension)
        {
            _AllowNewPoints = allowNewPoints;
        }

        public override Cursor Cursor
        {
            get
            {
                Stream stream = new MemoryStream(Properties.Resources.MeasureTool);
                return new Cursor(stream);
            }
        }

        public override void PopulatePopupMenu(PopupMenu popup)
        {
            popup.ClearLinks();

            BarItem tmpItem = new BarButtonItem(_Manager._BarManager, strResources.stCloseTool);
            tmpItem.ItemClick += mnuClose_Click;
            popup.AddItem(tmpItem);

            if (!_IsDimensionTool && _AllowNewPoints)
            {
                tmpItem = new BarButtonItem(_Manager._BarManager, strResources.stPopupAddPoint);
                tmpItem.ItemClick += mnuAddPoint_Click;
                popup.AddItem(tmpItem);
            }

            tmpItem = new BarButtonItem(_Manager._BarManager, strResources.stCancelEntry);
            tmpItem.ItemClick += CancelEntry_Click;
            popup.AddItem(tmpItem);

            popup.AddItem(_Manager._BarManager.Items["mnuZoomAllTool"]);
            popup.AddItem(_Manager._BarManager.Items["mnuZoomInTool"]);
            popup.AddItem(_Manager._BarManager.Items["mnuZoomOutTool"]);
            popup.AddItem(_Manager._BarManager.Items["mnuUndoZoomTool"]);
        }

        private void CancelEntry_Click(object sender, EventArgs e)
        {
            OnCancelEntry(false);
        }

        public override void OnCancelEntry(bool esc)
        {
            // During a measurement any cancel, from Esc or the menu, abandons it without closing
            // the tool; when idle only Esc closes the tool.
            if (_Active)
            {
                _Active = false;
                SetProgressStatus(0, "");
                _Manager.EditView.RefreshViewImmediate();
                SetProgressStatus(0, "");
            }
            else
            {
                if (esc)
                {
                    _Manager.CloseTool(this);
                    _Manager.EditView.RefreshViewImmediate();
                }
            }
        }

        public override void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                T3DVector coord = new T3DVector();
                int x = e.X;
                int y = e.Y;

                // With V held the X of _MouseStart is reused, giving a vertical line on screen; H
                // likewise fixes Y.
                if (IsKeyPressed(Keys.V))
                    x = _MouseStart.X;

                if (IsKeyPressed(Keys.H))
                    y = _MouseStart.Y;

                _Manager.EditView.ScreenToWorld(x, y, coord);
                SnapToTarget(x, y, coord);

                // Second press: the end point is taken, a dimension is added for the dimension
                // variant, and the end becomes the new start.
                if (_Active)
                {
                    _CurrentCoords.AssignData(coord);
                    if (_IsDimensionTool)
                        AddEntity();
                    
                    _Active = false;
                    SetProgressStatus(0, "");
                    
                    _Manager.EditView.RefreshViewImmediate();
                    _StartCoords.AssignData(_CurrentCoords);
                    _StartView = _Manager.EditView;
                }
                else
                {
                    // First press: start, current and both vector ends collapse to one point, so
                    // the measured length starts at zero.
                    _Vector.AssignStart(coord);
                    _StartCoords.AssignData(coord);

                    _Active = true;
                    _CurrentCoords.AssignData(coord);
                    _Vector.AssignEnd(coord);

                    SetProgressStatus(0, strResources.stEndDimensionTool);
                    _MouseEnd = e.Location;
                }
                _MouseStart = e.Location;
            }
        }

        public override void MouseMove(MouseEventArgs e)
        {
            if (_Active)
            {
                // Clearing _TargetObject on each move while active means the snap branch in
                // MouseStill and the cross cursor in KeyUp see no target until it is set again.
                _TargetObject = null;
                int x = e.X;
                int y = e.Y;

                if (IsKeyPressed(Keys.V))
                    x = _MouseStart.X;

                if (IsKeyPressed(Keys.H))
                    y = _MouseStart.Y;

                _Manager.EditView.ScreenToWorld(x, y, _CurrentCoords);
                _Vector.AssignEnd(_CurrentCoords);
                _MouseEnd = new Point(x, y);

                _Manager.EditView.RefreshViewImmediate();

                (_Workbox as frmMeasurementWorkbox).SetCoordinates(_StartCoords, _CurrentCoords);
                // The vertical angle is shifted by π/2 before display, so a VertAngle of π/2 shows
                // as 0.
                SetProgressStatus(0, UIEditControlsMgr.ShowVector("", _Vector.Length, _Vector.HorzAngle(), _Vector.VertAngle() - (Math.PI / 2)));
            }
        }

        public override void OnClick()
        {
            // The workbox is created once and reused; ClearProject drops it so the next click
            // builds a new one.
            if (_Workbox == null)
            {
                _Workbox = new frmMeasurementWorkbox(this);
                _Workbox.Owner = Manager._ParentForm ?? AppUtils.MainForm;
            }

            _Workbox.WindowState = FormWindowState.Normal;
            _Workbox.Text = _IsDimensionTool ? strResources.stDimensionToolCaption : strResources.stMeasurementToolCaption;

            _Workbox.Show(Manager._ParentForm ?? AppUtils.MainForm);
        }

        protected override void mnuClose_Click(object sender, EventArgs e)
        {
            // Deactivating first stops AfterRender drawing the tape on the refresh that follows.
            _Active = false;
            _Manager.CloseTool(this);
            _Manager.EditView.RefreshViewImmediate();
        }

        /// <summary>
        /// Adds a point at _CurrentCoords, the last press, move or snapped hover position, as one
        /// undo step on the layer GetLayer picks.
        /// </summary>
        protected void mnuAddPoint_Click(object sender, EventArgs e)
        {
            _Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stAddPoint);
            PointClass point = new PointClass(_CurrentCoords, GetLayer());
            _Manager.EntityOwner.AddEntity(point, false);
            _Manager.EntityOwner.UndoManager.MarkForAddUndo(point);
            _Manager.EntityOwner.UndoManager.CommitTransaction();
            _Manager.EntityOwner.RefreshViews();
        }

        void AddEntity()
        {
            // Ends closer than 0.01 apart add nothing; for example, a second press 0.005 from the
            // first leaves no dimension.
            double dist = EVGeometricAlgor.Distance3D(_CurrentCoords, _StartCoords);
            if (dist < 0.01)
                return;

            _Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stAddDimension);
            EVDimensionClass dimension = new EVDimensionClass(_StartCoords, _CurrentCoords, GetLayer());
            // The layer is made visible so the new dimension shows even on a hidden layer.
            dimension.Layer.Visible = true;

            _Manager.EntityOwner.AddEntity(dimension, false);
            _Manager.EntityOwner.UndoManager.MarkForAddUndo(dimension);
            _Manager.EntityOwner.UndoManager.CommitTransaction();
            _Manager.EntityOwner.RefreshViews();
        }

        public override void KeyDown(KeyEventArgs e)
        {
            if ((_Manager != null) && (_Manager.EditView != null) && (_Manager.EntityOwner != null))
            {
                // Holding Control restores the tool's own cursor and clears the status text;
                // MouseStill also skips snapping while Control is down.
                if (e.Control)
                {
                    _Manager.EditView.ViewCursor = Cursor;
                    SetProgressStatus(0, "");
                }
            }
        }

        public override void KeyUp(KeyEventArgs e)
        {
            if ((_Manager != null) && (_Manager.EditView != null) && (_Manager.EntityOwner != null))
            {
                // On release of Control the cross cursor returns only when snapping is allowed and
                // the target can join at its grip.
                if (!e.Control)
                {
                    if (AllowSnap && (_TargetObject != null) && (_TargetObject != null) && _TargetObject.CanJoin(_TargetGrip, null))
                        _Manager.EditView.ViewCursor = Cursors.Cross;
                }
                _Manager.EditView.RefreshViewImmediate();
            }
        }

        public override void MouseStill(MouseEventArgs e)
        {
            if ((_Manager == null) || (_Manager.EditView == null) || (_Manager.EntityOwner == null))
            {
                return;
            }

            T3DVector coord = new T3DVector();
            int x = e.X;
            int y = e.Y;

            if (IsKeyPressed(Keys.V))
                x = _MouseStart.X;

            if (IsKeyPressed(Keys.H))
                y = _MouseStart.Y;

            _Manager.EditView.ScreenToWorld(x, y, coord);

            // base.MouseStill runs before the snap test reads _TargetObject and _TargetGrip.
            base.MouseStill(e);
            // This branch runs whether or not a measurement is active, so hovering on a snap point
            // also moves _CurrentCoords, which the add-point entry uses.
            if (AllowSnap && (_TargetObject != null) && !IsControlDown() && _TargetObject.CanJoin(_TargetGrip, null))
            {
                _Manager.EditView.ViewCursor = Cursors.Cross;
                _TargetObject.Join(x, y, _TargetGrip, ref coord);
                _Manager.SetMouseRefPoint(coord, true);

                _CurrentCoords.AssignData(coord);
                _Vector.AssignEnd(_CurrentCoords);
                _MouseEnd = new Point(x, y);
                _Manager.EditView.RefreshViewImmediate();

                // Workbox and status are updated only when the snapped end is not within 0.1 of
                // the start.
                if (!_StartCoords.Equals(_CurrentCoords, 0.1))
                {
                    (_Workbox as frmMeasurementWorkbox).SetCoordinates(_StartCoords, _CurrentCoords);
                    SetProgressStatus(0, UIEditControlsMgr.ShowVector("", _Vector.Length, _Vector.HorzAngle(), _Vector.VertAngle() - (Math.PI / 2)));
                }
            }
        }

        public override void AfterRender(EVOpenGLControl control)
        {
            if (!_Active)
                return;

            // Recomputing the screen ends from world points on every render keeps the tape on the
            // measured points after the view zooms or pans.
            _MouseStart = _Manager.EditView.WorldToScreen(_StartCoords);
            _MouseEnd = _Manager.EditView.WorldToScreen(_CurrentCoords);
            control.DrawTapeMeasure(_MouseStart, _MouseEnd);
        }

        public override void Closing()
        {
            // Hidden rather than dropped, so OnClick can show the same form again.
            if (_Workbox != null)
                _Workbox.Hide();

            _Active = false;
        }

        void DebugCoord(string s, T3DVector p)
        {
            Console.WriteLine(s + "\t" + UIEditControlsMgr.ShowCoords((string)null, p.X, p.Y, p.Z));
        }

        public override bool ToolBusy()
        {
            return _Active;
        }

        public override void ClearProject()
        {
            _Workbox = null;
        }

        ILayer GetLayer()
        {
            return _DimensionLayer ?? _Manager.EntityOwner.LayerManager.DefaultLayer;
        }
    }
}
