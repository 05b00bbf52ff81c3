/*
 * Implements a design-mode selection tool for an OpenGL edit view as a state machine driven by
 * mouse and key events. MouseDown picks an object and updates the entity owner's selection. A drag
 * that starts on empty space begins a lasso polygon: MouseMove stretches it, later clicks add
 * vertices, and a click whose last edge crosses an earlier edge closes it and applies it to the
 * grips of every visible entity. With MeasureTape set, a Shift-press starts a tape measure that
 * MouseMove updates and the next press ends. MouseStill shows a delayed hover info box through two
 * one-shot timers and sets the snap reference point, while AfterRender draws the lasso or tape
 * over the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;

using DevExpress.XtraBars;

using OpenTK;

using Calnoza.WinForms;

using Galmevo.WinForms;

using Timer = System.Timers.Timer;
using KeyPressEventArgs = System.Windows.Forms.KeyPressEventArgs;

namespace Galmevo.EVLibrary
{
    public class EVBaseSelectTool : BaseTool
    {
        /// <summary>
        /// Interval in milliseconds of the one-shot timer that hides the info box when ShowInfo is
        /// called again for the same object and grip while the box is open.
        /// </summary>
        private const double INFO_DECAY_TIME = 50.0;
        /// <summary>
        /// Delay in milliseconds before the info box appears after the pointer rests on a new
        /// object or grip.
        /// </summary>
        private const double INFO_START_TIME = 1000.0;
        /// <summary>
        /// Screen pixels the pointer must move on either axis from the press point before a press
        /// on empty space turns into a lasso polygon.
        /// </summary>
        private const int DRAG_TOLERANCE = 5;

        /// <summary>
        /// Btn states last from a left press until MouseUp, OnObject means the pointer rests over a
        /// target, DrawPoly is an open lasso, and Measuring is an active tape measure.
        /// </summary>
        private enum ToolState
        {
            Empty,

            BtnEmpty,
            BtnOnGrip,
            BtnOnObject,

            OnObject,
            DrawPoly,

            Measuring
        }

        private ToolState _ToolState;

        /// <summary>
        /// Screen point of the last left press. MouseUp and the cancel paths set X to -1, and
        /// MouseMove then refuses to start a lasso until a fresh press.
        /// </summary>
        private Point _DragStart;
        /// <summary>
        /// Screen end of the tape measure, with any V or H axis lock applied, read by AfterRender.
        /// </summary>
        private Point _MouseCoords;

        /// <summary>
        /// Screen projection of _PolyVectors, rebuilt before each hit test or draw. The closing
        /// click trims this list in place so it holds the closed ring passed to PointInPolygon.
        /// </summary>
        private List<Point> _PolyCoords = new List<Point>();
        /// <summary>
        /// Lasso vertices in world coordinates, so the polygon stays attached to the model when the
        /// view changes. The last entry is the rubber-band point that follows the mouse.
        /// </summary>
        private List<T3DVector> _PolyVectors = new List<T3DVector>();

        /// <summary>
        /// World-space start and end of the tape measure; its length and angles go to the status
        /// bar.
        /// </summary>
        private PolarVector _Vector = new PolarVector();

        /// <summary>
        /// Index of the grip under the last left press, or -1 when no grip was hit or the pick hit
        /// a sub-element instead.
        /// </summary>
        private int _SelectedGrip = -1;
        /// <summary>
        /// Both info timers are one-shot and share OnInfoTimer, which tells them apart by sender;
        /// this one hides the box.
        /// </summary>
        private Timer _InfoTimerHide = new Timer(INFO_DECAY_TIME);
        /// <summary>
        /// Starts the delayed display of the info box for the stored target.
        /// </summary>
        private Timer _InfoTimerShow = new Timer(INFO_START_TIME);
        private Point _InfoPosition = Point.Empty;

        /// <summary>
        /// Object accepted by the last left press after the type and sub-select filters, or null.
        /// </summary>
        protected EVBaseViewObject _SelectedObject;
        /// <summary>
        /// Sub-element returned by the last pick; grips are not tested when this is set.
        /// </summary>
        protected object _Subselected;

        /// <summary>
        /// Hover window, recreated on each display and disposed by HideInfo.
        /// </summary>
        private frmInfoBox _InfoBox;
        /// <summary>
        /// Object and grip the info box describes, with -1 for no grip. ShowInfo compares the
        /// current target with these to decide whether to restart the show delay.
        /// </summary>
        private EVBaseViewObject _InfoObject;
        private int _InfoGrip = -1;

        /// <summary>
        /// Popup items are kept so BeforePopup can enable or hide them; they stay null until
        /// PopulatePopupMenu runs.
        /// </summary>
        private BarItem _biHide;
        private BarItem _biLock;
        private BarItem _biUnLock;
        private BarItem _biSelectAll;
        private BarItem _biSelectNone;
        private BarItem _biSelectLike;
        private BarItem _biSelectExact;

        private Point _RightClick;

        /// <summary>
        /// When false, selecting anything first clears the selection, and Select All, Like and
        /// Exact are hidden and ignored.
        /// </summary>
        private bool _MultiSelect;

        /// <summary>
        /// Turns on sub-element selection through the entity owner's SubSelect and SubUnSelect
        /// calls.
        /// </summary>
        private bool _SubSelect;
        /// <summary>
        /// Makes a pick with no sub-element hit count as a miss, and keeps the lasso from testing
        /// whole-entity grips.
        /// </summary>
        private bool _SubSelectOnly;
        /// <summary>
        /// When set, only entities whose runtime type equals it exactly can be picked or lassoed.
        /// Derived types are rejected because GetType is compared directly.
        /// </summary>
        private Type _TypeFilter;

        /// <summary>
        /// Lets a Shift-press start a tape measure instead of calling the SubSelect hook.
        /// </summary>
        private bool _MeasureTape;

        /// <summary>
        /// Both constructors end in Initialise; the button overload hands its toolbar button to
        /// BaseTool.
        /// </summary>
        public EVBaseSelectTool()
            : base()
        {

            Initialise();
        }

        public EVBaseSelectTool( BarButtonItem button )
            : base( button )
        {

            Initialise();
        }

        /// <summary>
        /// Sets the tool identity and wires both info timers to the shared handler. AutoReset false
        /// makes each timer fire once, so every display or hide must start its timer again.
        /// </summary>
        private void Initialise()
        {

            _ToolType = ToolMode.Design;

            _ToolName = Properties.strResources.stSelectTool;
            _ToolHint = Properties.strResources.stSelectToolHint;

            _InfoTimerHide.Elapsed += new ElapsedEventHandler( OnInfoTimer );
            _InfoTimerHide.AutoReset = false;

            _InfoTimerShow.Elapsed += new ElapsedEventHandler( OnInfoTimer );
            _InfoTimerShow.AutoReset = false;
        }

        public override Cursor Cursor
        {

            get
            {
                return Cursors.Default;
            }
        }

        /// <summary>
        /// Hints follow the manager's ShowHints setting and are off when no manager is attached.
        /// </summary>
        public bool AllowHints
        {

            get
            {
                if ( _Manager == null ) {

                    return false;
                }

                return _Manager.ShowHints;
            }
        }

        public bool AllowMultipleSelect
        {

            get
            {
                return _MultiSelect;
            }

            set
            {
                _MultiSelect = value;
            }
        }

        public bool AllowSubSelect
        {

            get
            {
                return _SubSelect;
            }
            set
            {
                _SubSelect = value;
            }
        }

        public bool SubSelectOnly
        {

            get
            {
                return _SubSelectOnly;
            }
            set
            {
                _SubSelectOnly = value;
            }
        }

        public bool MeasureTape
        {

            get
            {
                return _MeasureTape;
            }
            set
            {
                _MeasureTape = value;
            }
        }

        public Type TypeFilter
        {

            get
            {
                return _TypeFilter;
            }
            set
            {
                _TypeFilter = value;
            }
        }

        /// <summary>
        /// Even-odd crossing test on integer screen points: it flips the result for each edge
        /// crossed by a ray from p toward larger Y. Square (0,0),(10,0),(10,10),(0,10) with
        /// p=(5,5): only edge (0,10)-(10,10) passes both checks, since (5-10)*10 = -50 &lt; 0, so
        /// the result flips once to true.
        /// </summary>
        public static bool PointInPolygon( Point p, List<Point> poly )
        {

            Point p1;
            Point p2;
            bool result = false;

            // Fewer than three vertices enclose no area, so the result is false.
            if ( poly.Count < 3 ) {

                return false;
            }

            // Starting from the last vertex makes the first edge the closing edge back to vertex
            // 0, so every edge, including the wrap-around one, is visited once.
            Point oldPoint = new Point( poly[ poly.Count - 1 ].X, poly[ poly.Count - 1 ].Y );

            for ( var i = 0; i < poly.Count; i++ ) {

                Point newPoint = new Point( poly[ i ].X, poly[ i ].Y );

                // Ordering the endpoints by X keeps p2.X - p1.X non-negative, so the
                // cross-multiplied comparison below keeps its direction without a division.
                if ( newPoint.X > oldPoint.X ) {

                    p1 = oldPoint;
                    p2 = newPoint;
                }
                else {

                    p1 = newPoint;
                    p2 = oldPoint;
                }

                // The first half holds only when p.X lies in the edge's half-open X span, so
                // vertical edges never count and a shared vertex counts once. The second half
                // holds when p.Y is less than the edge's Y at p.X. The long casts keep the
                // products from overflowing int.
                if ( ( newPoint.X < p.X ) == ( p.X <= oldPoint.X ) && ( (long)p.Y - (long)p1.Y ) * ( p2.X - p1.X ) < ( (long)p2.Y - (long)p1.Y ) * ( p.X - p1.X ) ) {

                    result = !result;
                }

                oldPoint = newPoint;
            }

            return result;
        }

        /// <summary>
        /// Runs on each still moment over a target. A new object or grip hides any open box and
        /// arms the show timer with the hover position; the same target with a box already open
        /// arms the hide timer instead. Setting SynchronizingObject to the view makes Elapsed run
        /// on the view's thread.
        /// </summary>
        private void ShowInfo( Point position )
        {

            if ( _TargetObject == null || _Manager == null || _Manager.EditView == null ) {

                return;
            }

            if ( _TargetObject != _InfoObject || _TargetGrip != _InfoGrip ) {

                HideInfo();

                _InfoObject = _TargetObject;
                _InfoGrip = _TargetGrip;

                _InfoPosition = position;

                _InfoTimerShow.SynchronizingObject = _Manager.EditView as Control;
                _InfoTimerShow.Start();
            }
            else if ( _InfoBox != null ) {

                _InfoTimerHide.SynchronizingObject = _Manager.EditView as Control;
                _InfoTimerHide.Start();
            }
        }

        /// <summary>
        /// Body of the show delay. It replaces any existing box with a new one and lets the entity
        /// fill its lines, passing the view transform when the entity implements IViewInformation.
        /// It then shows the box owned by the view near the stored hover point and returns focus to
        /// the edit view.
        /// </summary>
        private void ShowInfo()
        {

            if ( _InfoObject == null ) {

                return;
            }

            if ( _InfoBox != null ) {

                _InfoBox.Hide();
                _InfoBox.Dispose();
                _InfoBox = null;
            }

            _InfoBox = new frmInfoBox();

            //check if the info object implements the special func
            if ( _InfoObject.Entity is IViewInformation infoViewObjected ) {

                infoViewObjected.AddInformation( _InfoBox.Lines, _InfoGrip, _Manager.EditView.GetTransform() );
            }
            else {

                _InfoObject.Entity.AddInformation( _InfoBox.Lines, _InfoGrip );
            }

            _InfoBox.SetLocation( _Manager.EditView as Control, _InfoPosition );
            _InfoBox.Show( _Manager.EditView as IWin32Window );

            _Manager.EditView.Focus();

        }

        /// <summary>
        /// Arms the hide timer only when a box is open; the synchronizing object is set first so
        /// the callback is marshalled to the view.
        /// </summary>
        private void StartHide()
        {

            _InfoTimerHide.SynchronizingObject = _Manager.EditView as Control;

            if ( _InfoBox != null ) {

                _InfoTimerHide.Start();
            }
        }

        /// <summary>
        /// Closes and disposes the box, forgets its target and stops both timers, so a pending show
        /// cannot open a box later. With _InfoObject null, the next ShowInfo(position) treats any
        /// target as new.
        /// </summary>
        private void HideInfo()
        {

            if ( _InfoBox != null ) {

                _InfoBox.Hide();
                _InfoBox.Dispose();
                _InfoBox = null;
            }

            _InfoObject = null;
            _InfoGrip = -1;

            _InfoTimerShow.Stop();
            _InfoTimerHide.Stop();
        }

        /// <summary>
        /// Clears the screen and world lists together because they must stay in step.
        /// </summary>
        private void ClearPolygon()
        {

            _PolyCoords.Clear();
            _PolyVectors.Clear();
        }

        /// <summary>
        /// The selection hooks below each post a NotificationSelectionChanged. An override that
        /// does not call the base version stops that notification.
        /// </summary>
        public virtual void OnSingleObjectSelect( BaseEntity entity )
        {

            NotificationMgr.PostNotification( new NotificationSelectionChanged() );
        }

        public virtual void OnSingleObjectDeselect( BaseEntity entity )
        {

            NotificationMgr.PostNotification( new NotificationSelectionChanged() );
        }

        public virtual void OnAllObjectsDeselect()
        {

            NotificationMgr.PostNotification( new NotificationSelectionChanged() );
        }

        public virtual void OnGroupSelect()
        {

            NotificationMgr.PostNotification( new NotificationSelectionChanged() );
        }

        /// <summary>
        /// Hook called on a successful pick while Shift is held and MeasureTape is off; it does
        /// nothing here.
        /// </summary>
        public virtual void SubSelect( BaseEntity selected, object subSelect )
        {

        }

        /// <summary>
        /// Closes the info box and stops its timers when the tool closes.
        /// </summary>
        public override void Closing()
        {

            HideInfo();
        }

        /// <summary>
        /// Rebuilds the context menu from scratch on each call and overwrites the item fields, so
        /// BeforePopup adjusts the items currently shown. Items with BeginGroup start a new group.
        /// Close, View Last, View All and Reverse Draw are not kept in fields, so BeforePopup
        /// leaves them unchanged.
        /// </summary>
        public override void PopulatePopupMenu( PopupMenu popup )
        {

            popup.ClearLinks();
            _ = _Manager._BarManager.ForceLinkCreate();

            var mnuItem = new BarButtonItem( _Manager._BarManager, Properties.strResources.stCloseMenu );
            mnuItem.ItemClick += new ItemClickEventHandler( mnuClose_Click );
            _ = popup.AddItem( mnuItem );

            _biHide = new BarButtonItem( _Manager._BarManager, Properties.strResources.stHideLayers );
            _biHide.ItemClick += new ItemClickEventHandler( mnuHide_Click );
            _ = popup.AddItem( _biHide ).BeginGroup = true;

            _biUnLock = new BarButtonItem( _Manager._BarManager, Properties.strResources.stUnlockLayers );
            _biUnLock.ItemClick += new ItemClickEventHandler( mnuUnlock_Click );
            _ = popup.AddItem( _biUnLock );

            _biLock = new BarButtonItem( _Manager._BarManager, Properties.strResources.stLockLayers );
            _biLock.ItemClick += new ItemClickEventHandler( mnuLock_Click );
            _ = popup.AddItem( _biLock );

            _biSelectAll = new BarButtonItem( _Manager._BarManager, Properties.strResources.stSelectAll );
            _biSelectAll.ItemClick += new ItemClickEventHandler( mnuAll_Click );
            _ = popup.AddItem( _biSelectAll ).BeginGroup = true;

            _biSelectLike = new BarButtonItem( _Manager._BarManager, Properties.strResources.stSelectLike );
            _biSelectLike.ItemClick += new ItemClickEventHandler( mnuLike_Click );
            _ = popup.AddItem( _biSelectLike );

            _biSelectExact = new BarButtonItem( _Manager._BarManager, Properties.strResources.stSelectExact );
            _biSelectExact.ItemClick += new ItemClickEventHandler( mnuExact_Click );
            _ = popup.AddItem( _biSelectExact );

            _biSelectNone = new BarButtonItem( _Manager._BarManager, Properties.strResources.stSelectNone );
            _biSelectNone.ItemClick += new ItemClickEventHandler( mnuNone_Click );
            _ = popup.AddItem( _biSelectNone );

            mnuItem = new BarButtonItem( _Manager._BarManager, Properties.strResources.stViewLast );
            mnuItem.ItemClick += new ItemClickEventHandler( mnuViewLast_Click );
            _ = popup.AddItem( mnuItem ).BeginGroup = true;

            mnuItem = new BarButtonItem( _Manager._BarManager, Properties.strResources.stViewAll );
            mnuItem.ItemClick += new ItemClickEventHandler( mnuViewAll_Click );
            _ = popup.AddItem( mnuItem );

            mnuItem = new BarButtonItem( _Manager._BarManager, Properties.strResources.stReverseDraw );
            mnuItem.ItemClick += new ItemClickEventHandler( mnuReverseDraw_Click );
            _ = popup.AddItem( mnuItem );
        }

        /// <summary>
        /// A null SynchronizingObject means the view was not a Control when the timer was armed, so
        /// the callback could run on a pool thread; it is ignored.
        /// </summary>
        private void OnInfoTimer( object source, ElapsedEventArgs e )
        {

            if ( ( source as Timer ).SynchronizingObject == null ) {

                return;
            }

            if ( source == _InfoTimerHide ) {

                HideInfo();
            }
            else {

                ShowInfo();
            }
        }

        /// <summary>
        /// Only the left button drives selection; a right press just records its location and
        /// returns.
        /// </summary>
        public override void MouseDown( MouseEventArgs e )
        {

            bool inPoly;
            double param;
            int v;
            int h;
            Point pt;

            if ( ( e.Button & MouseButtons.Right ) != 0 ) {

                _RightClick = e.Location;
                return;
            }

            if ( ( e.Button & MouseButtons.Left ) == 0 ) {

                return;
            }

            // Without a view or entity owner the tool resets to Empty and discards any lasso.
            if ( _Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null ) {

                _ToolState = ToolState.Empty;
                ClearPolygon();

                return;
            }

            // With MeasureTape on, a Shift-press starts measuring from the press point. While
            // measuring, this branch is skipped, so the press falls through to the state switch,
            // whose default case ends the measurement.
            if ( _MeasureTape && _ToolState != ToolState.Measuring && IsShiftDown() ) {

                // Start Measuring.
                _DragStart = e.Location;
                _MouseCoords = e.Location;

                HideInfo();
                ClearPolygon();

                _ToolState = ToolState.Measuring;

                _Manager.EditView.RefreshViewImmediate();

                var snapPos = new T3DVector();

                // V keeps the X of the press and H keeps its Y, locking the tape to a vertical or
                // horizontal screen line. At this moment _DragStart equals the press, so both
                // locks give the same point.
                v = e.X;
                h = e.Y;

                if ( IsKeyPressed( Keys.V ) ) {

                    v = _DragStart.X;
                }

                if ( IsKeyPressed( Keys.H ) ) {

                    h = _DragStart.Y;
                }

                // The press is converted to world space and passed to SnapToTarget, whose return
                // value is discarded. snapPos then becomes both ends of _Vector, so the tape
                // starts at zero length.
                _Manager.EditView.ScreenToWorld( v, h, snapPos );

                _ = SnapToTarget( v, h, snapPos );

                _Vector.AssignStart( snapPos );
                _Vector.AssignEnd( snapPos );

            }
            else {

                var control = _Manager.EditView as EVOpenGLControl;
                // Each press starts with no grip and no picked object.
                _SelectedGrip = -1;

                _SelectedObject = null;

                // The pick is rejected, leaving both fields null, when the hit is not an
                // EVBaseViewObject, when its entity's type differs from TypeFilter, or when
                // SubSelectOnly is set and no sub-element was hit.
                if ( _Manager.EditView.TestPickObject( e.Location.X, e.Location.Y, out object hit, out object subHit, false ) ) {

                    _SelectedObject = hit as EVBaseViewObject;

                    if ( _SelectedObject == null || ( _TypeFilter != null && _TypeFilter != _SelectedObject.Entity.GetType() ) || ( _SubSelectOnly && subHit == null ) ) {

                        _SelectedObject = null;
                        _Subselected = null;
                    }
                    else {

                        //record hits
                        _Subselected = subHit;

                        // Grips are tested only when the pick hit the object itself; _SelectedGrip
                        // stays -1 for a sub-element hit.
                        if ( _Subselected == null ) {

                            _SelectedGrip = _SelectedObject.CheckGrips( e.Location.X, e.Location.Y );
                        }

                        if ( !_MeasureTape && IsShiftDown() ) {

                            SubSelect( _SelectedObject.Entity, _Subselected );
                        }
                    }
                }

                // A press state left over from a missed MouseUp, or an active measurement, falls
                // to the default case, which resets to Empty.
                switch ( _ToolState ) {

                    case ToolState.Empty:
                    case ToolState.OnObject: {

                            // User has clicked on mouse button. Tool should now wait
                            // for either a drag to start poly, or a mouse up.

                            _DragStart = e.Location;

                            HideInfo();
                            ClearPolygon();

                            // A press on empty space waits in BtnEmpty for a drag. Without Ctrl
                            // the selection is cleared at once; with Ctrl it is kept so a lasso
                            // can add to it.
                            if ( _SelectedObject == null ) {

                                _ToolState = ToolState.BtnEmpty;

                                if ( !IsControlDown() ) {

                                    _Manager.EntityOwner.SelectNone();
                                    _Manager.EntityOwner.RefreshViews();

                                    OnAllObjectsDeselect();

                                    SetProgressStatus( 0, Properties.strResources.stSelectionClear );
                                }
                            }
                            else {
                                //clicked on something, check for option to move object around

                                //this version forces selections before moving objects
                                if ( _SelectedObject.Entity.Selected ) {

                                    // Reached only for an object that was already selected. A grip
                                    // press without Shift enters BtnOnGrip, anything else
                                    // BtnOnObject; pressing an unselected object leaves the state
                                    // unchanged and only alters the selection below.
                                    if ( _SelectedGrip != -1 && !IsShiftDown() ) {

                                        _ToolState = ToolState.BtnOnGrip;
                                    }
                                    else {

                                        _ToolState = ToolState.BtnOnObject;
                                    }
                                }

                                // Ctrl toggles instead of replacing. With sub-selection on and a
                                // sub-element hit, that element is toggled in the entity owner;
                                // otherwise the entity's Selected flag is toggled. Adding keeps
                                // the rest of the selection only when MultiSelect is on.
                                if ( IsControlDown() ) {

                                    if ( _SubSelect && _Subselected != null ) {

                                        if ( _Manager.EntityOwner.IsSubSelected( _SelectedObject.Entity, _Subselected ) ) {

                                            _Manager.EntityOwner.SubUnSelect( _SelectedObject.Entity, _Subselected );
                                        }
                                        else {

                                            if ( !_MultiSelect ) {

                                                _Manager.EntityOwner.SelectNone();

                                                OnAllObjectsDeselect();
                                            }

                                            _Manager.EntityOwner.SubSelect( _SelectedObject.Entity, _Subselected );
                                        }
                                    }
                                    else if ( _SelectedObject.Entity.Selected ) {

                                        // Deselecting the whole entity also drops the
                                        // sub-selection of the hit element, which is null when the
                                        // object itself was hit.
                                        _SelectedObject.Entity.Selected = false;

                                        if ( _SubSelect ) {

                                            _Manager.EntityOwner.SubUnSelect( _SelectedObject.Entity, _Subselected );
                                        }

                                        OnSingleObjectDeselect( _SelectedObject.Entity );

                                        SetProgressStatus( 0, string.Format( Properties.strResources.stObjectDeselected, _SelectedObject.Entity.GetStatusString() ) );
                                    }
                                    else {

                                        if ( !_MultiSelect ) {

                                            _Manager.EntityOwner.SelectNone();

                                            OnAllObjectsDeselect();
                                        }

                                        _SelectedObject.Entity.Selected = true;

                                        if ( _SubSelect ) {

                                            _Manager.EntityOwner.SubSelect( _SelectedObject.Entity, _Subselected );
                                        }

                                        OnSingleObjectSelect( _SelectedObject.Entity );

                                        SetProgressStatus( 0, string.Format( Properties.strResources.stObjectSelected, _SelectedObject.Entity.GetStatusString() ) );
                                    }

                                    _Manager.EntityOwner.RefreshViews();
                                }
                                else {

                                    // A plain click replaces the selection only when the hit
                                    // sub-element or entity is not already selected. Clicking
                                    // something already selected leaves the selection intact, so a
                                    // group can stay selected.
                                    if ( _SubSelect && _Subselected != null ) {

                                        if ( !_Manager.EntityOwner.IsSubSelected( _SelectedObject.Entity, _Subselected ) ) {

                                            _Manager.EntityOwner.SelectNone();

                                            OnAllObjectsDeselect();

                                            _Manager.EntityOwner.SubSelect( _SelectedObject.Entity, _Subselected );

                                            _Manager.EntityOwner.RefreshViews();
                                        }
                                    }
                                    else {

                                        if ( !_SelectedObject.Entity.Selected ) {

                                            _Manager.EntityOwner.SelectNone();

                                            OnAllObjectsDeselect();

                                            _SelectedObject.Entity.Selected = true;

                                            if ( _SubSelect ) {

                                                _Manager.EntityOwner.SubSelect( _SelectedObject.Entity, _Subselected );
                                            }

                                            OnSingleObjectSelect( _SelectedObject.Entity );

                                            SetProgressStatus( 0, string.Format( Properties.strResources.stObjectSelected, _SelectedObject.Entity.GetStatusString() ) );

                                            _Manager.EntityOwner.RefreshViews();
                                        }
                                    }

                                    // A grip press sets the manager's mouse reference point to
                                    // that grip's position. This is skipped during a double click,
                                    // when snapping is off, or when the object reports it cannot
                                    // join itself at that grip.
                                    if ( _SelectedObject != null && !_Manager.IsDoubleClick() && AllowSnap ) {

                                        if ( _SelectedGrip > -1 ) {

                                            if ( _SelectedObject.CanJoin( _SelectedGrip, _SelectedObject ) ) {

                                                _Manager.SetMouseRefPoint( _SelectedObject.Entity.GetGrip( _SelectedGrip ) );
                                            }
                                        }
                                    }
                                }
                            }

                            break;
                        }

                    // Each further click either closes the lasso or adds a vertex. testPoly is the
                    // same list as _PolyCoords, not a copy, so the trimming below acts on the
                    // field.
                    case ToolState.DrawPoly:
                        {

                            inPoly = false;
                            var testPoly = _PolyCoords;

                            testPoly.Clear();

                            foreach ( var vector in _PolyVectors ) {

                                testPoly.Add( _Manager.EditView.WorldToScreen( vector ) );
                            }

                            param = 0.0;
                            var i1 = 0;

                            // The last segment, from the previous vertex to the rubber-band point,
                            // is tested against earlier segments from the first one on. The Count
                            // - 3 bound leaves out the segment that shares its start vertex. The
                            // loop stops at the first crossing, leaving i1 one past the crossed
                            // segment.
                            while ( i1 < testPoly.Count - 3 && !inPoly ) {

                                inPoly = EVVectorLib.LineIntersection( testPoly[ testPoly.Count - 2 ].X, testPoly[ testPoly.Count - 2 ].Y, testPoly[ testPoly.Count - 1 ].X, testPoly[ testPoly.Count - 1 ].Y, testPoly[ i1 ].X, testPoly[ i1 ].Y, testPoly[ i1 + 1 ].X, testPoly[ i1 + 1 ].Y, 0.000001, ref param );
                                i1++;
                            }

                            // Finish on polygon completion. Perform polygon select.
                            if ( inPoly ) {
                                //complete the polygon

                                Point lastPt = testPoly[ testPoly.Count - 2 ];

                                // The closing point blends the click with the previous vertex,
                                // weighted by param: param 0 gives the vertex and 1 the click.
                                // Example: param 0.5, click (200,100) and previous vertex
                                // (100,100) give (150,100).
                                var other = 1.0 - param;

                                double cx = Math.Round( e.Location.X * param + other * lastPt.X );
                                double cy = Math.Round( e.Location.Y * param + other * lastPt.Y );

                                _PolyCoords[ _PolyCoords.Count - 1 ] = new Point( Convert.ToInt32( cx ), Convert.ToInt32( cy ) );

                                //remove all unused points
                                for ( var i = 0; i < i1 - 1; i++ ) {

                                    _PolyCoords.RemoveAt( 0 );
                                }
                                _PolyCoords[ 0 ] = new Point( Convert.ToInt32( cx ), Convert.ToInt32( cy ) );

                                // The previous selection survives only when Ctrl is held and
                                // MultiSelect is on.
                                if ( !IsControlDown() || !_MultiSelect ) {

                                    _Manager.EntityOwner.SelectNone();

                                    OnAllObjectsDeselect();
                                }

                                // Each visible entity is filtered by exact type, frozen layer,
                                // UnSelectable and, in a focused view, by CullSelected before its
                                // grips are tested.
                                foreach ( var entity in ( _Manager.EntityOwner.LayerManager as BaseLayerManager ).EnumerateVisibleEntities() ) {

                                    if ( _TypeFilter != null && _TypeFilter != entity.GetType() ) {

                                        continue;
                                    }

                                    if ( entity.Layer.Frozen || entity.UnSelectable ) {

                                        continue;
                                    }

                                    if ( _Manager.EditView.HasFocusedView() ) {

                                        if ( CullSelected( entity ) ) {

                                            continue;
                                        }
                                    }

                                    if ( !_SubSelectOnly ) {

                                        // The first grip inside the lasso decides the entity:
                                        // without Ctrl it is selected, with Ctrl its Selected flag
                                        // is toggled, and either way that entity's scan stops.
                                        // Without MultiSelect, the scan also stops at an outside
                                        // grip of an already selected entity. Null grips are
                                        // skipped.
                                        foreach ( T3DVector grip in entity.Grips() ) {

                                            if ( grip == null ) {

                                                continue;
                                            }

                                            // Each grip is projected through the GL control to
                                            // screen pixels so it can be compared with the
                                            // screen-space lasso.
                                            _ = control.WorldToScreen( grip.X, grip.Y, grip.Z, out pt );

                                            if ( PointInPolygon( pt, _PolyCoords ) ) {

                                                if ( !IsControlDown() ) {

                                                    entity.Selected = true;
                                                    OnSingleObjectSelect( entity );

                                                    if ( _MultiSelect ) {

                                                        break;
                                                    }

                                                    break;
                                                }
                                                else if ( entity.Selected ) {

                                                    entity.Selected = false;
                                                    OnSingleObjectDeselect( entity );

                                                    break;
                                                }
                                                else {

                                                    entity.Selected = true;
                                                    OnSingleObjectSelect( entity );

                                                    break;
                                                }
                                            }
                                            else if ( !_MultiSelect && entity.Selected ) {

                                                break;
                                            }
                                        }
                                    }

                                    //check if we should do sub select
                                    if ( _SubSelect ) {

                                        foreach ( SelectDataGrip subGrip in entity.SubSelectors() ) {

                                            _ = control.WorldToScreen( subGrip.Grip.X, subGrip.Grip.Y, subGrip.Grip.Z, out pt );
                                            if ( PointInPolygon( pt, _PolyCoords ) ) {

                                                if ( !IsControlDown() ) {

                                                    _Manager.EntityOwner.SubSelect( subGrip.Entity, subGrip.Data );

                                                    if ( _MultiSelect ) {

                                                        continue;
                                                    }
                                                    else {

                                                        break;
                                                    }
                                                }
                                                else if ( _Manager.EntityOwner.IsSubSelected( subGrip.Entity, subGrip.Data ) ) {

                                                    _Manager.EntityOwner.SubUnSelect( subGrip.Entity, subGrip.Data );
                                                }
                                                else {

                                                    _Manager.EntityOwner.SubSelect( subGrip.Entity, subGrip.Data );

                                                    if ( !_MultiSelect ) {

                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The group-count status message is posted only when MultiSelect
                                // is off.
                                if ( !_MultiSelect ) {

                                    SetProgressStatus( 0, string.Format( Properties.strResources.stGroupSelected, _Manager.EntityOwner.SelectionCount ) );
                                }

                                // Closing the lasso discards the polygon and returns to Empty.
                                ClearPolygon();
                                _ToolState = ToolState.Empty;

                                _Manager.EntityOwner.RefreshViews();
                            }
                            else {

                                // With no crossing, the click's world position is appended as the
                                // new rubber-band vertex. The previous last entry stays where
                                // MouseMove left it, at the clicked point.
                                T3DVector newPt = new T3DVector();

                                _Manager.EditView.ScreenToWorld( e.Location.X, e.Location.Y, newPt );

                                _PolyVectors.Add( newPt );
                            }

                            _Manager.EditView.RefreshViewImmediate();

                            break;
                        }
                    // Any other state reached by a click is reset to Empty and the view is redrawn
                    // without an overlay.
                    default:
                        {

                            _ToolState = ToolState.Empty;
                            ClearPolygon();

                            _Manager.EditView.RefreshViewImmediate();

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Acts only in Empty or OnObject. Over a target it enters OnObject and requests the info
        /// box when hints are on. Without Ctrl and with snapping on, it sets the mouse reference
        /// point to the hovered grip if the target can join it with _SelectedObject;
        /// SnapSelectedOnly limits this to selected targets.
        /// </summary>
        public override void MouseStill( MouseEventArgs e )
        {

            base.MouseStill( e );

            if ( _Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null ) {

                _ToolState = ToolState.Empty;

                return;
            }

            switch ( _ToolState ) {

                case ToolState.Empty:
                case ToolState.OnObject: {

                        if ( _TargetObject != null ) {

                            _ToolState = ToolState.OnObject;

                            if ( AllowHints ) {

                                ShowInfo( Cursor.Position );
                            }

                            if ( !IsControlDown() && AllowSnap && _TargetGrip > -1 && _TargetObject.CanJoin( _TargetGrip, _SelectedObject ) ) {
                                //need to check if we are restricting to selected objects
                                if ( SnapSelectedOnly && !_TargetObject.Entity.Selected ) {

                                    return;
                                }

                                _Manager.SetMouseRefPoint( _TargetObject.Entity.GetGrip( _TargetGrip ), true );
                            }

                        }
                        else {

                            // With no target under the pointer the hover state is dropped.
                            _ToolState = ToolState.Empty;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Scrolling hides the box and cancels pending timers, since the view may move under it.
        /// </summary>
        public override void MouseWheel( MouseEventArgs e )
        {
            HideInfo();
        }

        /// <summary>
        /// Leaving the view hides the box and cancels any pending show.
        /// </summary>
        public override void MouseLeave( EventArgs e )
        {
            HideInfo();
        }

        /// <summary>
        /// The world positions of the press and the pointer are computed first; only the BtnEmpty
        /// case uses them.
        /// </summary>
        public override void MouseMove( MouseEventArgs e )
        {

            var dragStart = new T3DVector();
            var dragEnd = new T3DVector();

            if ( _Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null ) {

                _ToolState = ToolState.Empty;

                return;
            }

            _Manager.EditView.ScreenToWorld( _DragStart.X, _DragStart.Y, dragStart );
            _Manager.EditView.ScreenToWorld( e.Location.X, e.Location.Y, dragEnd );

            EVOpenGLControl control = _Manager.EditView as EVOpenGLControl;

            switch ( _ToolState ) {

                case ToolState.BtnEmpty: {

                        // X > -1 requires a real press. Example: a press at (100,100) with the
                        // pointer at (104,106) differs by 4 in X and 6 in Y; 6 > 5, so the lasso
                        // starts with the press point and the pointer as its first two vertices.
                        if ( ( _DragStart.X > -1 ) && ( Math.Abs( e.Location.X - _DragStart.X ) > DRAG_TOLERANCE || Math.Abs( e.Location.Y - _DragStart.Y ) > DRAG_TOLERANCE ) ) {
                            //clear out the reset points
                            ClearPolygon();

                            //add a start point for the polygon
                            _PolyVectors.Add( dragStart );
                            _PolyVectors.Add( dragEnd );

                            _ToolState = ToolState.DrawPoly;

                            SetProgressStatus( 0, Properties.strResources.stPolyStart );

                            _Manager.EditView.RefreshViewImmediate();
                        }

                        break;
                    }

                // Any movement over a hovered object hides the box and returns to Empty; the next
                // MouseStill restores OnObject.
                case ToolState.OnObject: {

                        HideInfo();
                        _ToolState = ToolState.Empty;

                        break;
                    }

                case ToolState.DrawPoly: {

                        // The last vertex follows the pointer; the drag that opened the lasso
                        // always supplies two vertices.
                        if ( _PolyVectors.Count > 1 ) {

                            _PolyVectors[ _PolyVectors.Count - 1 ] = dragEnd;
                        }

                        _Manager.EditView.RefreshViewImmediate();

                        break;
                    }

                // The tape end follows the pointer, with V and H locking the axis relative to the
                // press as in MouseDown.
                case ToolState.Measuring: {

                        var snapPos = new T3DVector();

                        var v = e.X;
                        var h = e.Y;

                        if ( IsKeyPressed( Keys.V ) ) {

                            v = _DragStart.X;
                        }

                        if ( IsKeyPressed( Keys.H ) ) {

                            h = _DragStart.Y;
                        }

                        _Manager.EditView.ScreenToWorld( v, h, snapPos );

                        _Vector.AssignEnd( snapPos );

                        _MouseCoords = new Point( v, h );

                        _Manager.EditView.RefreshViewImmediate();

                        // The status shows the tape length, its horizontal angle and its vertical
                        // angle reduced by π/2.
                        SetProgressStatus( 0, UIEditControlsMgr.ShowVector( "", _Vector.Length, _Vector.HorzAngle(), _Vector.VertAngle() - Math.PI / 2 ) );

                        break;
                    }
            }
        }

        /// <summary>
        /// Releasing the left button ends a Btn state by returning to Empty and marking
        /// _DragStart.X as -1. DrawPoly and Measuring continue across releases, since later presses
        /// finish them.
        /// </summary>
        public override void MouseUp( MouseEventArgs e )
        {

            if ( _Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null ) {

                return;
            }

            if ( ( e.Button & MouseButtons.Left ) == 0 ) {

                return;
            }

            T3DVector vDrag = new T3DVector();
            T3DVector vDrop = new T3DVector();

            EVOpenGLControl control = (EVOpenGLControl)_Manager.EditView;

            switch ( _ToolState ) {

                case ToolState.Empty: {

                        _DragStart.X = -1;

                        break;
                    }

                case ToolState.BtnOnObject: {

                        _DragStart.X = -1;
                        _ToolState = ToolState.Empty;

                        break;
                    }

                case ToolState.BtnOnGrip: {

                        _DragStart.X = -1;
                        _ToolState = ToolState.Empty;

                        break;
                    }

                case ToolState.BtnEmpty: {

                        _DragStart.X = -1;
                        _ToolState = ToolState.Empty;

                        break;
                    }

                case ToolState.OnObject: {

                        // Releasing over a hovered object hides the box.
                        HideInfo();
                        _ToolState = ToolState.Empty;

                        break;
                    }

                default: {

                        break;
                    }
            }
        }

        /// <summary>
        /// A double click hides the box and cancels pending timers.
        /// </summary>
        public override void DoubleClick( EventArgs e )
        {
            HideInfo();
        }

        /// <summary>
        /// Returns the entity's own view-culling check for the edit view. The lasso skips entities
        /// for which it returns true, and it is also passed to CullSelection.
        /// </summary>
        private bool CullSelected( BaseEntity entity )
        {

            return entity.CheckForViewCulling( _Manager.EditView );
        }

        /// <summary>
        /// 'S' toggles snapping in either case. Character 27 is Escape, which abandons an open
        /// lasso and clears the status text; other states ignore it here.
        /// </summary>
        public override void KeyPress( KeyPressEventArgs e )
        {

            if ( _Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null ) {

                return;
            }

            if ( e.KeyChar == 's' || e.KeyChar == 'S' ) {

                ToggleSnapToObject();
            }
            else if ( e.KeyChar == 27 ) {

                switch ( _ToolState ) {

                    case ToolState.DrawPoly: {

                            ClearPolygon();

                            _DragStart.X = -1;
                            _ToolState = ToolState.Empty;

                            _Manager.EditView.RefreshViewImmediate();

                            SetProgressStatus( 0, "" );

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Closing from the menu discards the lasso and resets the state before the base close
        /// runs.
        /// </summary>
        protected override void mnuClose_Click( object sender, EventArgs e )
        {

            ClearPolygon();

            _DragStart.X = -1;
            _ToolState = ToolState.Empty;

            _Manager.EditView.RefreshViewImmediate();

            base.mnuClose_Click( sender, e );
        }

        /// <summary>
        /// Hide, Lock and Unlock act on the layers of the current selection through the entity
        /// owner and then refresh the views.
        /// </summary>
        protected void mnuHide_Click( object sender, EventArgs e )
        {

            if ( _Manager.EntityOwner == null ) {

                return;
            }

            _Manager.EntityOwner.HideSelectLayers();
            _Manager.EntityOwner.RefreshViews();
        }

        protected void mnuLock_Click( object sender, EventArgs e )
        {

            if ( _Manager.EntityOwner == null ) {

                return;
            }

            _Manager.EntityOwner.LockSelectLayers();
            _Manager.EntityOwner.RefreshViews();
        }

        protected void mnuUnlock_Click( object sender, EventArgs e )
        {

            if ( _Manager.EntityOwner == null ) {

                return;
            }

            _Manager.EntityOwner.UnLockSelectLayers();
            _Manager.EntityOwner.RefreshViews();
        }

        /// <summary>
        /// Select All, Like and Exact do nothing unless MultiSelect is on. In a focused view the
        /// new selection is culled with CullSelected before the group hook runs and the count
        /// message is shown.
        /// </summary>
        protected void mnuAll_Click( object sender, EventArgs e )
        {

            if ( _Manager.EntityOwner == null || !_MultiSelect ) {

                return;
            }

            _Manager.EntityOwner.SelectAll();

            if ( _Manager.EditView.HasFocusedView() ) {

                _Manager.EntityOwner.CullSelection( CullSelected );
            }

            OnGroupSelect();

            SetProgressStatus( 0, string.Format( Properties.strResources.stGroupSelected, _Manager.EntityOwner.SelectionCount ) );

            _Manager.EntityOwner.RefreshViews();
        }

        protected void mnuLike_Click( object sender, EventArgs e )
        {

            if ( _Manager.EntityOwner == null || !_MultiSelect ) {

                return;
            }

            _Manager.EntityOwner.SelectLike();

            if ( _Manager.EditView.HasFocusedView() ) {

                _Manager.EntityOwner.CullSelection( CullSelected );
            }

            OnGroupSelect();

            SetProgressStatus( 0, string.Format( Properties.strResources.stGroupSelected, _Manager.EntityOwner.SelectionCount ) );

            _Manager.EntityOwner.RefreshViews();
        }

        protected void mnuExact_Click( object sender, EventArgs e )
        {

            if ( _Manager.EntityOwner == null || !_MultiSelect ) {

                return;
            }

            _Manager.EntityOwner.SelectExact();

            if ( _Manager.EditView.HasFocusedView() ) {

                _Manager.EntityOwner.CullSelection( CullSelected );
            }


            OnGroupSelect();

            SetProgressStatus( 0, string.Format( Properties.strResources.stGroupSelected, _Manager.EntityOwner.SelectionCount ) );
            _Manager.EntityOwner.RefreshViews();
        }

        /// <summary>
        /// Clears the selection, fires the deselect hook and reports the cleared selection.
        /// </summary>
        protected void mnuNone_Click( object sender, EventArgs e )
        {

            if ( _Manager.EntityOwner == null ) {

                return;
            }

            _Manager.EntityOwner.SelectNone();

            OnAllObjectsDeselect();

            SetProgressStatus( 0, Properties.strResources.stSelectionClear );

            _Manager.EntityOwner.RefreshViews();
        }

        /// <summary>
        /// Draws the overlay after the scene. The lasso is reprojected from its world vertices on
        /// every frame so it tracks view changes, and it is drawn only once it has two points; the
        /// tape is drawn between its two screen points.
        /// </summary>
        public override void AfterRender( EVOpenGLControl glControl )
        {

            if ( _Manager == null || _Manager.EditView == null ) {

                return;
            }

            switch ( _ToolState ) {

                case ToolState.DrawPoly: {

                        _PolyCoords.Clear();

                        foreach ( var vector in _PolyVectors ) {

                            _PolyCoords.Add( _Manager.EditView.WorldToScreen( vector ) );
                        }

                        if ( _PolyCoords.Count > 1 ) {

                            glControl.DrawPolyline( _PolyCoords, 1 );
                        }

                        break;
                    }

                case ToolState.Measuring: {

                        glControl.DrawTapeMeasure( _DragStart, _MouseCoords );

                        break;
                    }
            }
        }

        /// <summary>
        /// Adjusts the stored items before the menu opens; the null checks cover the time before
        /// PopulatePopupMenu has run. Layer commands are enabled only with a non-empty selection,
        /// and group-select commands are hidden unless MultiSelect is on.
        /// </summary>
        public override void BeforePopup( PopupMenu menu )
        {
            if ( _biHide != null ) {

                _biHide.Enabled = _Manager.EntityOwner != null && _Manager.EntityOwner.SelectionCount > 0;
            }

            if ( _biLock != null ) {

                _biLock.Enabled = _Manager.EntityOwner != null && _Manager.EntityOwner.SelectionCount > 0;
            }

            if ( _biUnLock != null ) {

                _biUnLock.Enabled = _Manager.EntityOwner != null && _Manager.EntityOwner.SelectionCount > 0;
            }

            if ( _biSelectAll != null ) {

                _biSelectAll.Visibility = _Manager.EntityOwner != null && _MultiSelect ? BarItemVisibility.Always : BarItemVisibility.Never;
            }

            if ( _biSelectNone != null ) {

                _biSelectNone.Enabled = _Manager.EntityOwner != null;
            }

            if ( _biSelectExact != null ) {

                _biSelectExact.Visibility = _Manager.EntityOwner != null && _MultiSelect ? BarItemVisibility.Always : BarItemVisibility.Never;
            }

            if ( _biSelectLike != null ) {

                _biSelectLike.Visibility = _Manager.EntityOwner != null && _MultiSelect ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }

        public override void OnClick()
        {
        }

        /// <summary>
        /// Cancelling an entry abandons an open lasso in the same way as Escape; the esc flag is
        /// not consulted.
        /// </summary>
        public override void OnCancelEntry( bool esc )
        {

            if ( _Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null ) {

                return;
            }

            switch ( _ToolState ) {

                case ToolState.DrawPoly: {

                        ClearPolygon();

                        _DragStart.X = -1;
                        _ToolState = ToolState.Empty;

                        _Manager.EditView.RefreshViewImmediate();

                        SetProgressStatus( 0, "" );

                        break;
                    }
            }
        }
    }
}
