/*
 * Implements the mouse-driven selection tool of an OpenGL edit view: a left press picks an object
 * or one of its grips, Ctrl toggles an object's selection, and moving more than DRAG_TOLERANCE
 * pixels turns the press into a lasso polygon, a move of the selection, or a stretch of one grip.
 * The protected _ToolState drives everything: MouseDown sets a Btn state, MouseMove promotes it to
 * DrawPoly, Dragging or Stretching, MouseStill tracks the hover target and snap point, and MouseUp
 * applies moves and stretches inside undo transactions. AfterRender draws the live feedback from
 * the shared drag offset and polygon lists. Hovering starts a one-shot timer that opens an info
 * box, and a second timer closes it. PopulatePopupMenu must run before BeforePopup, which enables
 * the created items from the current selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars;

using OpenTK.Graphics.OpenGL;
using OpenTK.Platform;

using Calnoza;
using Calnoza.Utils;
using Calnoza.WinForms;

using T3DPointF = OpenTK.Vector3;
using Galmevo.EVLibrary.Properties;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// Subclasses can react to selection changes by overriding the virtual On...Select hooks, and
	/// can read the protected state, selected object and menu items.
	/// </summary>
	public class SelectTool : BaseTool
	{
		/// <summary>
		/// A Btn state means the left button is down but the pointer has not yet moved past
		/// DRAG_TOLERANCE; OnObject means hovering over an object with no drag under way.
		/// </summary>
		protected enum ToolState
		{
			Empty,
			Dragging,
			Stretching,
			/// <summary>
			/// Entered only from MouseStill when the stretched grip rests over a joinable target,
			/// and dropped back to Stretching by the next MouseMove.
			/// </summary>
			StretchingOnTarget,
			BtnEmpty,
			BtnOnGrip,
			BtnOnObject,
			OnObject,
			DrawPoly,
		}

		/// <summary>
		/// Both timer intervals are in milliseconds, so the box closes 10 seconds after being armed
		/// and opens 2 seconds after hovering starts.
		/// </summary>
		private const double INFO_DECAY_TIME = 10000.0;
		private const double INFO_START_TIME = 2000.0;
		/// <summary>
		/// A press becomes a drag once the pointer moves more than this many pixels on either axis.
		/// </summary>
		private const int DRAG_TOLERANCE = 5;

		protected ToolState _ToolState;
		/// <summary>
		/// Screen-space copy of the polygon, rebuilt from _PolyVectors before hit tests and drawing
		/// so the lasso stays put when the view is panned or zoomed.
		/// </summary>
		private List<Point> _PolyCoords = new List<Point>();
		/// <summary>
		/// World-space lasso vertices; the last entry is the rubber-band end that MouseMove keeps
		/// on the pointer.
		/// </summary>
		private List<T3DVector> _PolyVectors = new List<T3DVector>();
		/// <summary>
		/// Reset to zero on every left press and added to the move offset when a drag is released.
		/// </summary>
		private T3DVector _SnapToGridOffset = new T3DVector();
		/// <summary>
		/// An X of -1 marks that no press is active, and MouseMove will not start a drag or lasso
		/// from it.
		/// </summary>
		private Point _DragStart;
		private Point _LastDrag;
		private T3DVector _DragStartVector = new T3DVector();
		/// <summary>
		/// World offset from the press point to the current pointer, used by AfterRender for
		/// outlines and by the stretch status text.
		/// </summary>
		private T3DVector _DragOffset = new T3DVector();
		protected EVBaseViewObject _SelectedObject;
		/// <summary>
		/// Index of the grip hit by the last press, or -1 when the press hit no grip.
		/// </summary>
		private int _SelectedGrip = -1;
		private bool _AllowMoves = true;
		private bool _AllowEdits = true;
		private EVBaseViewObject _InfoObject;
		/// <summary>
		/// Both timers are one-shot; their Elapsed events are marshalled through the edit view once
		/// ShowInfo or StartHide sets SynchronizingObject.
		/// </summary>
		private System.Timers.Timer _InfoTimerHide = new System.Timers.Timer(INFO_DECAY_TIME);
		private System.Timers.Timer _InfoTimerShow = new System.Timers.Timer(INFO_START_TIME);
		private Point _InfoPosition = Point.Empty;
		private int _InfoGrip = -1;
		private frmInfoBox _InfoBox;
		protected BarItem _biEdit;
		protected BarItem _biDelete;
		private BarItem _biCopy;
		private BarItem _biCut;
		private BarItem _biHide;
		protected BarItem _biLock;
		protected BarItem _biUnLock;
		private BarItem _biPaste;
		protected BarItem _biSelectAll;
		protected BarItem _biSelectNone;
		protected BarItem _biSelectInvert;
		protected BarItem _biSelectLike;
		protected BarItem _biSelectExact;
		private BarItem _biGroup;
		private BarItem _biUnGroup;
		/// <summary>
		/// Recorded on a right press so mnuTransform_Click can pick at the point where the popup
		/// menu was opened.
		/// </summary>
		private Point _RightClick;

		public SelectTool()
		{
			_ToolType = ToolMode.Design;
			_ToolName = strResources.stSelectTool;
			_ToolHint = strResources.stSelectToolHint;

			// Both timers share OnInfoTimer, which tells them apart by the sender, and AutoReset
			// false makes each fire once per Start.
			_InfoTimerHide.Elapsed += OnInfoTimer;
			_InfoTimerHide.AutoReset = false;

			_InfoTimerShow.Elapsed += OnInfoTimer;
			_InfoTimerShow.AutoReset = false;
		}

		public SelectTool(BarButtonItem button)
			: base(button)
		{
			_ToolType = ToolMode.Design;
			_ToolName = strResources.stSelectTool;
			_ToolHint = strResources.stSelectToolHint;

			_InfoTimerHide.Elapsed += OnInfoTimer;
			_InfoTimerHide.AutoReset = false;

			_InfoTimerShow.Elapsed += OnInfoTimer;
			_InfoTimerShow.AutoReset = false;
		}

		public override Cursor Cursor
		{
			get
			{
				return Cursors.Default;
			}
		}

		public bool AllowHints
		{
			get
			{
				if (_Manager == null)
					return false;

				return _Manager.ShowHints;
			}
		}

		public bool AllowEdits
		{
			get
			{
				return _AllowEdits;
			}
			set
			{
				_AllowEdits = value;
			}
		}

		public bool AllowMoves
		{
			get
			{
				return _AllowMoves;
			}
			set
			{
				_AllowMoves = value;
			}
		}

		/// <summary>
		/// Wraps the culling check as a predicate; a true result makes the lasso skip the entity,
		/// and the same predicate is passed to CullSelection.
		/// </summary>
		private bool CullSelected(BaseEntity entity)
		{
			return entity.CheckForViewCulling(_Manager.EditView);
		}

		/// <summary>
		/// Even-odd crossing test: each polygon edge crossed by the vertical ray from p toward
		/// larger Y flips inside. For the square (0,0),(10,0),(10,10),(0,10) and p=(5,5), only the
		/// edge at Y=10 passes the test, so the result is true.
		/// </summary>
		public static bool PointInPolygon(Point p, List<Point> poly)
		{
			Point p1, p2;
			bool inside = false;

			if (poly.Count < 3) {
				return inside;
			}

			// Starting from the last vertex makes the first edge tested the closing edge from the
			// last vertex back to the first.
			var oldPoint = new Point(poly[poly.Count - 1].X, poly[poly.Count - 1].Y);
			for (int i = 0; i < poly.Count; i++) {
				var newPoint = new Point(poly[i].X, poly[i].Y);
				if (newPoint.X > oldPoint.X) {
					p1 = oldPoint;
					p2 = newPoint;
				}
				else {
					p1 = newPoint; 
					p2 = oldPoint;
				}
				// The == test is true only when p.X lies in the half-open X span of the edge, so
				// vertical edges never count and a shared vertex is counted once; the
				// cross-product check holds when p is below the edge's line in Y, and the long
				// casts keep pixel products from overflowing int.
				if ((newPoint.X < p.X) == (p.X <= oldPoint.X) && (long)(p.Y - p1.Y) * (p2.X - p1.X) < (long)(p2.Y - p1.Y) * (p.X - p1.X)) {
					inside = !inside;
				}
				oldPoint = newPoint;
			}

			return inside;
		}

		/// <summary>
		/// Schedules the hover info box rather than showing it, recording the hovered object, grip
		/// and screen position for the timer callback.
		/// </summary>
		private void ShowInfo(Point position)
		{
			if (_TargetObject == null)
				return;

			if (_Manager == null || _Manager.EditView == null)
				return;

			// Hovering the same object and grip again leaves a pending or open box alone, so the
			// show timer is only started when the target changes.
			if (_TargetObject != _InfoObject || _TargetGrip != _InfoGrip) {
				if (_InfoBox != null) {
					_InfoBox.Hide();
					_InfoBox.Dispose();
					_InfoBox = null;
				}
				_InfoObject = _TargetObject;
				_InfoGrip = _TargetGrip;
				_InfoPosition = position;
				// Setting SynchronizingObject makes Elapsed run on the edit view's thread, which
				// the form calls in the callback require.
				_InfoTimerShow.SynchronizingObject = _Manager.EditView as Control;
				_InfoTimerShow.Start();
			}
		}

		/// <summary>
		/// Timer callback that builds and opens the info box for the recorded object and grip, then
		/// arms the hide timer.
		/// </summary>
		private void ShowInfo()
		{
			_InfoTimerShow.Stop();

			if (_InfoObject != null) {
				if (_InfoBox != null) {
					_InfoBox.Hide();
					_InfoBox.Dispose();
					_InfoBox = null;
				}

				_InfoBox = new frmInfoBox();

				// Entities implementing IViewInformation also receive the view transform, so they
				// can describe themselves in view terms.
				var icsv = _InfoObject.Entity as IViewInformation;
				if (icsv != null)
					icsv.AddInformation(_InfoBox.Lines, _InfoGrip, _Manager.EditView.GetTransform());
				else
					_InfoObject.Entity.AddInformation(_InfoBox.Lines, _InfoGrip);

				_InfoBox.SetLocation(_Manager.EditView as Control, _InfoPosition);
				_InfoBox.Show(_Manager.EditView as IWin32Window);
				// Focus goes back to the edit view so keyboard input keeps reaching the tool after
				// the box opens.
				_Manager.EditView.Focus();

				StartHide();
			}
		}

		/// <summary>
		/// The hide timer is only started when a box exists; SynchronizingObject is set first so
		/// its callback runs on the view's thread.
		/// </summary>
		private void StartHide()
		{
			_InfoTimerHide.SynchronizingObject = _Manager.EditView as Control;
			if (_InfoBox != null) {
				_InfoTimerHide.Start();
			}
		}

		/// <summary>
		/// Clearing _InfoObject and _InfoGrip lets the next hover over the same object open a fresh
		/// box.
		/// </summary>
		private void HideInfo()
		{
			_InfoTimerHide.Stop();

			if (_InfoBox != null) {
				_InfoBox.Hide();
				_InfoBox.Dispose();
				_InfoBox = null;
			}

			_InfoObject = null;
			_InfoGrip = -1;
		}

		private void ClearPolygon()
		{
			_PolyCoords.Clear();
			_PolyVectors.Clear();
		}

		#region Overrides

		/// <summary>
		/// Selection hooks; in this class each one posts NotificationSelectionChanged and does
		/// nothing else.
		/// </summary>
		public virtual void OnSingleObjectSelect(BaseEntity entity)
		{
			NotificationMgr.PostNotification(new NotificationSelectionChanged());
		}

		public virtual void OnSingleObjectDeselect(BaseEntity entity)
		{
			NotificationMgr.PostNotification(new NotificationSelectionChanged());
		}

		public virtual void OnAllObjectsDeselect()
		{
			NotificationMgr.PostNotification(new NotificationSelectionChanged());
		}

		public virtual void OnGroupSelect()
		{
			NotificationMgr.PostNotification(new NotificationSelectionChanged());
		}

		public override void Closing()
		{
			HideInfo();
		}

		/// <summary>
		/// Rebuilds the whole popup each time it is called, keeping the items that BeforePopup
		/// later enables or disables in fields.
		/// </summary>
		public override void PopulatePopupMenu(PopupMenu popup)
		{
			popup.ClearLinks();
			_Manager._BarManager.ForceLinkCreate();

			var item = new BarButtonItem(_Manager._BarManager, strResources.stCloseMenu);
			item.ItemClick += mnuClose_Click;
			popup.AddItem(item);

			_biEdit = new BarButtonItem(_Manager._BarManager, strResources.stEdit);
			_biEdit.ItemClick += mnuEdit_Click;
			popup.AddItem(_biEdit);

			_biCopy = new BarButtonItem(_Manager._BarManager, strResources.stCopy);
			_biCopy.ItemClick += mnuCopy_Click;
			// BeginGroup starts a new visual group in the menu before the clipboard, layer,
			// selection, view and grouping items.
			popup.AddItem(_biCopy).BeginGroup = true;

			_biCut = new BarButtonItem(_Manager._BarManager, strResources.stCut);
			_biCut.ItemClick += mnuCut_Click;
			popup.AddItem(_biCut);

			_biPaste = new BarButtonItem(_Manager._BarManager, strResources.stPaste);
			_biPaste.ItemClick += mnuPaste_Click;
			popup.AddItem(_biPaste);

			_biDelete = new BarButtonItem(_Manager._BarManager, strResources.stDelete);
			_biDelete.ItemClick += mnuDelete_Click;
			popup.AddItem(_biDelete);

			_biHide = new BarButtonItem(_Manager._BarManager, strResources.stHideLayers);
			_biHide.ItemClick += mnuHide_Click;
			popup.AddItem(_biHide).BeginGroup = true;

			_biUnLock = new BarButtonItem(_Manager._BarManager, strResources.stUnlockLayers);
			_biUnLock.ItemClick += mnuUnlock_Click;
			popup.AddItem(_biUnLock);

			_biLock = new BarButtonItem(_Manager._BarManager, strResources.stLockLayers);
			_biLock.ItemClick += mnuLock_Click;
			popup.AddItem(_biLock);

			_biSelectAll = new BarButtonItem(_Manager._BarManager, strResources.stSelectAll);
			_biSelectAll.ItemClick += mnuAll_Click;
			popup.AddItem(_biSelectAll).BeginGroup = true;

			_biSelectLike = new BarButtonItem(_Manager._BarManager, strResources.stSelectLike);
			_biSelectLike.ItemClick += mnuLike_Click;
			popup.AddItem(_biSelectLike);

			_biSelectExact = new BarButtonItem(_Manager._BarManager, strResources.stSelectExact);
			_biSelectExact.ItemClick += mnuExact_Click;
			popup.AddItem(_biSelectExact);

			_biSelectNone = new BarButtonItem(_Manager._BarManager, strResources.stSelectNone);
			_biSelectNone.ItemClick += mnuNone_Click;
			popup.AddItem(_biSelectNone);

			_biSelectInvert = new BarButtonItem(_Manager._BarManager, strResources.stSelectInvert);
			_biSelectInvert.ItemClick += mnuInvert_Click;
			popup.AddItem(_biSelectInvert);

			item = new BarButtonItem(_Manager._BarManager, strResources.stViewLast);
			item.ItemClick += mnuViewLast_Click;
			popup.AddItem(item).BeginGroup = true;

			item = new BarButtonItem(_Manager._BarManager, strResources.stViewAll);
			item.ItemClick += mnuViewAll_Click;
			popup.AddItem(item);

			item = new BarButtonItem(_Manager._BarManager, strResources.stReverseDraw);
			item.ItemClick += mnuReverseDraw_Click;
			popup.AddItem(item);

			_biGroup = new BarButtonItem(_Manager._BarManager, strResources.stGroup);
			_biGroup.ItemClick += mnuGroup_Click;
			popup.AddItem(_biGroup).BeginGroup = true;

			_biUnGroup = new BarButtonItem(_Manager._BarManager, strResources.stUnGroup);
			_biUnGroup.ItemClick += mnuUnGroup_Click;
			popup.AddItem(_biUnGroup);
		}

		/// <summary>
		/// A timer without a SynchronizingObject was never armed by ShowInfo or StartHide, so its
		/// event is ignored; otherwise the hide timer closes the box and the show timer opens it.
		/// </summary>
		private void OnInfoTimer(object source, System.Timers.ElapsedEventArgs e)
		{
			if ((source as System.Timers.Timer).SynchronizingObject == null)
				return;

			if (source == _InfoTimerHide) {
				HideInfo();
				return;
			}

			ShowInfo();
		}

		/// <summary>
		/// Left presses decide what a later move will do, and presses in an unexpected state reset
		/// the tool.
		/// </summary>
		public override void MouseDown(MouseEventArgs e)
		{
			// A right press only records its position for the popup menu and changes no state.
			if ((e.Button & MouseButtons.Right) != 0) {
				_RightClick = e.Location;
				return;
			}

			if ((e.Button & MouseButtons.Left) == 0)
				return;

			if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null) {
				_ToolState = ToolState.Empty;
				ClearPolygon();
				HideInfo();
				return;
			}

			var glc = _Manager.EditView as EVOpenGLControl;

			// Grips are tested before whole objects, so a press on a grip wins over a press on an
			// object's body.
			_SelectedGrip = -1;
			_SelectedObject = null;
			object o;
			if (_Manager.EditView.TestGripObject(e.Location.X, e.Location.Y, out o, out _SelectedGrip)) {
				_SelectedObject = o as EVBaseViewObject;
				// A grip hit clears the entity's sub-selection, while an object hit below stores
				// the sub-selection returned by the pick.
				_SelectedObject.Entity.SubSelection = null;
			}
			else {
				object subsel;
				if (_Manager.EditView.TestPickObject(e.Location.X, e.Location.Y, out o, out subsel, false)) {
					_SelectedObject = o as EVBaseViewObject;
					_SelectedGrip = _SelectedObject.CheckGrips(e.Location.X, e.Location.Y);
					_SelectedObject.Entity.SubSelection = subsel;
				}
			}

			_SnapToGridOffset.AssignValues(0, 0, 0);

			switch (_ToolState) {
				// NO OBJECT OR NOT SELECTED YET (BUT COULD BE)
				case ToolState.Empty:
				// From an idle or hover state, a press records where any later drag starts in both
				// screen and world space.
				case ToolState.OnObject:
					_DragStart = e.Location;
					_LastDrag = e.Location;
					_DragOffset.AssignValues(0,0,0);
					glc.ScreenToWorld(e.Location.X, e.Location.Y, _DragStartVector);
					HideInfo();
					ClearPolygon();

					// HAVE NOT YET HIT AN OBJECT
					if (_SelectedObject == null) {
						_ToolState = ToolState.BtnEmpty;

						// A press on empty space clears the selection unless Ctrl is held, so Ctrl
						// plus a lasso adds to the current selection.
						if (!IsControlDown()) {
							_Manager.EntityOwner.SelectNone();
							_Manager.EntityOwner.RefreshViews();
							OnAllObjectsDeselect();
							SetProgressStatus(0, strResources.stSelectionClear);
						}
					}
					// AN OBJECT HAS BEEN HIT
					else {
						// CTRL KEY DOWN - INVERT SELECT OBJECT
						if (IsControlDown()) {
							// Ctrl plus a press toggles only this object and leaves _ToolState
							// unchanged, so a Ctrl press never starts a move or stretch.
							if (_SelectedObject.Entity.Selected) {
								_SelectedObject.Entity.Selected = false;
								OnSingleObjectDeselect(_SelectedObject.Entity);
								SetProgressStatus(0, string.Format(strResources.stObjectDeselected, _SelectedObject.Entity.GetStatusString()));
							}
							else {
								_SelectedObject.Entity.Selected = true;
								OnSingleObjectSelect(_SelectedObject.Entity);
								SetProgressStatus(0, string.Format(strResources.stObjectSelected, _SelectedObject.Entity.GetStatusString()));
							}
							_Manager.EntityOwner.RefreshViews();
						}

						// CTRL KEY UP
						else {
							// OBJECT NOT SELECTED - SELECT IT+NONE ELSE
							if (!_SelectedObject.Entity.Selected) {
								// A plain press on an unselected object makes it the only
								// selection; a press on an already selected object keeps the whole
								// selection so it can be moved together.
								_Manager.EntityOwner.SelectNone();
								OnAllObjectsDeselect();
								_SelectedObject.Entity.Selected = true;
								OnSingleObjectSelect(_SelectedObject.Entity);
								SetProgressStatus(0, string.Format(strResources.stObjectSelected, _SelectedObject.Entity.GetStatusString()));
								_Manager.EntityOwner.RefreshViews();
							}

							if (_SelectedObject.Entity.Selected) {
								// SHIFT KEY DOWN
								if (_SelectedGrip != -1) {
									// Shift swaps the default: on an object with more than one
									// grip a grip press stretches and Shift+grip moves, while on a
									// single-grip object a grip press moves and Shift+grip
									// stretches.
									if (IsShiftDown() ^ _SelectedObject.NumGrips > 1)
										_ToolState = ToolState.BtnOnGrip;
									else
										_ToolState = ToolState.BtnOnObject;
								}
								else
									_ToolState = ToolState.BtnOnObject;
							}
						}

						// A single press on a joinable grip makes that grip the mouse reference
						// point, so snapping starts from it.
						if (_SelectedObject != null && !_Manager.IsDoubleClick() && AllowSnap && _SelectedGrip > -1 && _SelectedObject.CanJoin(_SelectedGrip, _SelectedObject))
							_Manager.SetMouseRefPoint(_SelectedObject.Entity.GetGrip(_SelectedGrip), false);
					}
					break;

				// While lassoing, each click either closes the polygon where the rubber band
				// crosses an earlier edge or fixes a new vertex.
				case ToolState.DrawPoly:
					bool hitLine = false;
					int index;
					double edge = 0;

					_PolyCoords.Clear();
					foreach (var vector in _PolyVectors) {
						_PolyCoords.Add(_Manager.EditView.WorldToScreen(vector));
					}

					// Only the rubber-band segment, from the second-last to the last vertex, is
					// tested, against every earlier edge except the one sharing its start; index
					// ends one past the edge that was hit.
					for (index = 0; index < (_PolyCoords.Count - 3) && !hitLine; index++) {
						hitLine = EVVectorLib.LineIntersection(
							_PolyCoords[_PolyCoords.Count - 2].X, _PolyCoords[_PolyCoords.Count - 2].Y,
							_PolyCoords[_PolyCoords.Count - 1].X, _PolyCoords[_PolyCoords.Count - 1].Y,
							_PolyCoords[index].X, _PolyCoords[index].Y,
							_PolyCoords[index + 1].X, _PolyCoords[index + 1].Y,
							1e-6, ref edge);
					}

					if (hitLine) {
						var p1 = _PolyCoords[_PolyCoords.Count - 2];
						// edge weights the click point against the second-last vertex: with edge
						// 0.25, that vertex at (100,100) and a click at (200,100), the closing
						// point is (125,100).
						var part1 = (1.0 - edge);
						var x = Math.Round((e.Location.X * edge) + (part1 * p1.X));
						var y = Math.Round((e.Location.Y * edge) + (part1 * p1.Y));

						_PolyCoords[_PolyCoords.Count - 1] = new Point(Convert.ToInt32(x), Convert.ToInt32(y));
						// Leading vertices before the crossed edge are dropped, and its first
						// vertex and the last vertex both become the crossing point; with a hit on
						// edge 2, index is 3 here and two vertices are removed.
						for (int i = 0; i < index - 1; i++) {
							_PolyCoords.RemoveAt(0);
						}

						_PolyCoords[0] = new Point(Convert.ToInt32(x), Convert.ToInt32(y));

						if (!IsControlDown()) {
							_Manager.EntityOwner.SelectNone();
							OnAllObjectsDeselect();
						}

						// Entities on frozen layers, and those the focused view culls, are never
						// picked by the lasso.
						foreach (var entity in (_Manager.EntityOwner.LayerManager as BaseLayerManager).EnumerateVisibleEntities()) {
							if (entity.Layer.Frozen)
								continue;

							if (_Manager.EditView.HasFocusedView()) {
								if (CullSelected(entity))
									continue;
							}

							Point pt;
							// An entity is taken as soon as one of its grips falls inside the
							// polygon on screen, and the break keeps a Ctrl toggle from flipping
							// it once per grip.
							foreach (var grip in entity.Grips()) {
								if (grip == null)
									continue;

								glc.WorldToScreen(grip.X, grip.Y, grip.Z, out pt);
								if (PointInPolygon(pt, _PolyCoords)) {
									if (!IsControlDown()) {
										entity.Selected = true;
										OnSingleObjectSelect(entity);
									}
									else {
										if (entity.Selected) {
											entity.Selected = false;
											OnSingleObjectDeselect(entity);
										}
										else {
											entity.Selected = true;
											OnSingleObjectSelect(entity);
										}
									}
									break;
								}
							}
						}
						SetProgressStatus(0, string.Format(strResources.stGroupSelected, _Manager.EntityOwner.SelectionCount));

						ClearPolygon();
						HideInfo();
						_ToolState = ToolState.Empty;
						_Manager.EntityOwner.RefreshViews();
					}
					else {
						// No crossing: the click point is appended, which fixes the previous
						// rubber-band end at the click and starts a new one there.
						var world = new T3DVector();
						_Manager.EditView.ScreenToWorld(e.Location.X, e.Location.Y, world);
						_PolyVectors.Add(world); // ADD NEW SECOND VERTEX
					}

					_Manager.EditView.RefreshViewImmediate();
					break;

				// A press in a Btn, drag or stretch state abandons whatever was in progress
				// without applying it.
				default:
					_ToolState = ToolState.Empty;
					ClearPolygon();
					HideInfo();
					_Manager.EditView.RefreshViewImmediate();
					break;
			}
		}

		/// <summary>
		/// Runs when the pointer rests, refreshing the hover target; it shows info, sets snap
		/// reference points and switches stretching to its on-target state.
		/// </summary>
		public override void MouseStill(MouseEventArgs e)
		{
			if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null) {
				_ToolState = ToolState.Empty;
				return;
			}

			_TargetGrip = -1;
			_TargetObject = null;
			// SnapSelectedOnly limits the hover pick to selected objects when that option is on.
			if (_Manager.EditView.TestPickObject(e.Location.X, e.Location.Y, out var o, out var subsel, SnapSelectedOnly)) {
				_TargetObject = o as EVBaseViewObject;
				_TargetGrip = _TargetObject.CheckGrips(e.Location.X, e.Location.Y);
			}

			switch (_ToolState) {
				case ToolState.DrawPoly:
					if (_PolyCoords.Count > 1)
						_PolyCoords[_PolyCoords.Count - 1] = e.Location;
					_Manager.EditView.RefreshViewImmediate();
					break;

				// Idle hover over an object schedules the info box, snaps to a joinable grip, and
				// marks the state OnObject; hovering empty space returns to Empty.
				case ToolState.Empty:
				case ToolState.OnObject:
					if (_TargetObject != null) {
						// Cursor.Position is the pointer's screen position, which is where the
						// info box is later placed.
						if (AllowHints)
							ShowInfo(Cursor.Position);

						if (_TargetObject != null && _TargetGrip > -1 && AllowSnap &&
							!IsControlDown() && _TargetObject.CanJoin(_TargetGrip, _SelectedObject)) {
							if (!SnapSelectedOnly || _TargetObject.Entity.Selected)
								_Manager.SetMouseRefPoint(_TargetObject.Entity.GetGrip(_TargetGrip), true);
						}

						_ToolState = ToolState.OnObject;
						break;
					}

					_ToolState = ToolState.Empty;
					break;

				case ToolState.Dragging:
					// While moving, join hints are only offered when the dragged object has
					// exactly one grip.
					if (_TargetObject != null && !IsControlDown() && AllowSnap && _TargetObject.CanJoin(_TargetGrip, _SelectedObject) && _SelectedObject != null && _SelectedObject.NumGrips == 1) {
						_Manager.EditView.ViewCursor = Cursors.Cross;
						if (_TargetGrip != -1) {
							SetProgressStatus(0, strResources.stJoinPossibleGrip);
							_Manager.SetMouseRefPoint(_TargetObject.Entity.GetGrip(_TargetGrip), true);
						}
						else {
							SetProgressStatus(0, strResources.stJoinPossible);
							var tempPoint = new T3DVector();
							_Manager.EditView.ScreenToWorld(e.Location.X, e.Location.Y, tempPoint);
							_TargetObject.Join(e.Location.X, e.Location.Y, _TargetGrip, ref tempPoint);
							_Manager.SetMouseRefPoint(tempPoint, true);
						}
					}
					break;

				// A stretched grip over a joinable target snaps to the target's grip, or to the
				// join point on its body computed from the pointer.
				case ToolState.StretchingOnTarget:
				case ToolState.Stretching:
					if (_TargetObject != null && !IsControlDown() && AllowSnap && _TargetObject.CanJoin(_TargetGrip, _SelectedObject)) {
						_ToolState = ToolState.StretchingOnTarget;
						_Manager.EditView.ViewCursor = Cursors.Cross;

						if (_TargetGrip != -1) {
							SetProgressStatus(0, strResources.stJoinPossibleGrip);
							_Manager.SetMouseRefPoint(_TargetObject.Entity.GetGrip(_TargetGrip), true);
						}
						else {
							SetProgressStatus(0, strResources.stJoinPossible);
							var tempPoint = new T3DVector();
							_Manager.EditView.ScreenToWorld(e.Location.X, e.Location.Y, tempPoint);
							_TargetObject.Join(e.Location.X, e.Location.Y, _TargetGrip, ref tempPoint);
							_Manager.SetMouseRefPoint(tempPoint, true);
						}
					}
					break;
			}
		}

		public override void MouseWheel(MouseEventArgs e)
		{
			HideInfo();
		}

		public override void MouseLeave(EventArgs e)
		{
			HideInfo();
		}

		/// <summary>
		/// Tracks the pointer during a press and turns a press that moves past the tolerance into a
		/// lasso, a move or a stretch.
		/// </summary>
		public override void MouseMove(MouseEventArgs e)
		{
			if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null) {
				_ToolState = ToolState.Empty;
				return;
			}

			var p1 = _Manager.EditView.ScreenToWorld(_DragStart);
			var p2 = _Manager.EditView.ScreenToWorld(e.Location);

			// Any movement arms the hide timer, so an open info box closes after INFO_DECAY_TIME.
			StartHide();
			var glc = _Manager.EditView as EVOpenGLControl;

			switch (_ToolState) {
				case ToolState.BtnEmpty:
					// For a press at (100,100), moving to (104,104) stays a click, while (106,100)
					// exceeds the 5-pixel tolerance and starts the lasso.
					if (_DragStart.X > -1 && (Math.Abs(e.Location.X - _DragStart.X) > DRAG_TOLERANCE ||
						Math.Abs(e.Location.Y - _DragStart.Y) > DRAG_TOLERANCE)) {
						ClearPolygon();
						// The lasso starts as two vertices: the fixed press point and a
						// rubber-band end on the pointer.
						_PolyVectors.Add(p1);
						_PolyVectors.Add(p2);
						_ToolState = ToolState.DrawPoly;
						SetProgressStatus(0, strResources.stPolyStart);
						_Manager.EditView.RefreshViewImmediate();
					}
					break;

				case ToolState.Dragging:
					_LastDrag = e.Location;
					// Holding H keeps the press Y so the move is horizontal only, and holding V
					// keeps the press X so it is vertical only.
					if (IsKeyPressed(Keys.H))
						_LastDrag.Y = _DragStart.Y;
					if (IsKeyPressed(Keys.V))
						_LastDrag.X = _DragStart.X;

					_Manager.EditView.ViewCursor = Cursor;
					glc.ScreenToWorld(_LastDrag.X, _LastDrag.Y, _DragOffset);
					_DragOffset.SubVector(_DragStartVector);
					_Manager.EditView.RefreshViewImmediate();
					break;

				// Leaving the target on any move drops the snap; MouseStill sets it again if the
				// pointer rests on a target.
				case ToolState.StretchingOnTarget:
					_ToolState = ToolState.Stretching;
					_TargetObject = null;
					break;

				case ToolState.Stretching:
					_LastDrag = e.Location;
					_LastDrag = e.Location;
					if (IsKeyPressed(Keys.H))
						_LastDrag.Y = _DragStart.Y;
					if (IsKeyPressed(Keys.V))
						_LastDrag.X = _DragStart.X;

					glc.ScreenToWorld(_LastDrag.X, _LastDrag.Y, _DragOffset);
					_DragOffset.SubVector(_DragStartVector);
					_Manager.EditView.ViewCursor = Cursor;

					var text = _SelectedObject.StretchStatusText(_SelectedGrip, _DragOffset);
					if (text == null)
						SetProgressStatus(0, strResources.stStretchStart);
					else
						SetProgressStatus(0, text);

					_Manager.EditView.RefreshViewImmediate();
					break;

				// A move starts only when moves are allowed and the pressed entity is not
				// Immobile.
				case ToolState.BtnOnObject:
					if (_AllowMoves && _DragStart.X > -1 && !_SelectedObject.Entity.Immobile && (Math.Abs(e.Location.X - _DragStart.X) > DRAG_TOLERANCE ||
						Math.Abs(e.Location.Y - _DragStart.Y) > DRAG_TOLERANCE)) {
						ClearPolygon();
						_ToolState = ToolState.Dragging;
						SetProgressStatus(0, strResources.stDragStart);
						_Manager.EditView.RefreshViewImmediate();
					}
					break;

				case ToolState.BtnOnGrip:
					// An Immobile entity can still be stretched when the pressed grip reports
					// itself active.
					if (_AllowMoves && _DragStart.X > -1 && (!_SelectedObject.Entity.Immobile || _SelectedObject.Entity.GripActive(_SelectedGrip)) && (Math.Abs(e.Location.X - _DragStart.X) > DRAG_TOLERANCE ||
						Math.Abs(e.Location.Y - _DragStart.Y) > DRAG_TOLERANCE)) {
						ClearPolygon();
						SetProgressStatus(0, strResources.stStretchStart);
						_ToolState = ToolState.Stretching;
						_Manager.EditView.RefreshViewImmediate();
					}
					break;

				case ToolState.OnObject:
					_ToolState = ToolState.Empty;
					break;

				// The last vertex follows the pointer in world space, so the rubber band redraws
				// correctly even if the view changes.
				case ToolState.DrawPoly:
					if (_PolyVectors.Count > 1)
						_PolyVectors[_PolyVectors.Count - 1] = p2;
					_Manager.EditView.RefreshViewImmediate();
					break;
			}
		}

		/// <summary>
		/// Entities change only here, on release of the left button; until then drags and stretches
		/// are just drawn outlines.
		/// </summary>
		public override void MouseUp(MouseEventArgs e)
		{
			if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null)
				return;

			if ((e.Button & MouseButtons.Left) == 0)
				return;

			var p = new T3DVector();
			var snapPoint = new T3DVector();
			var glc = (EVOpenGLControl)_Manager.EditView;

			switch (_ToolState) {
				case ToolState.Empty:
					_DragStart.X = -1;
					break;
					
				case ToolState.Dragging:
					_LastDrag = e.Location;
					if(IsKeyPressed(Keys.H))
						_LastDrag.Y = _DragStart.Y;
					if(IsKeyPressed(Keys.V))
						_LastDrag.X = _DragStart.X;

					// Resetting _DragStart.X to -1 and the state to Empty before moving ends the
					// drag even if the move below fails.
					_DragStart.X = -1;
					_ToolState = ToolState.Empty;

					glc.ScreenToWorld(_LastDrag.X, _LastDrag.Y, p);
					p.SubVector(_DragStartVector);
					// The offset is the world distance from the press point to the release point
					// (after any H or V lock), plus the grid snap offset.
					p.AddVector(_SnapToGridOffset);

					// MovedFlag is cleared first so that only a flag set during the loop below
					// makes an entity be skipped.
					int cnt = 0;
					var sortList = new List<BaseEntity>();
					foreach (BaseEntity entity in _Manager.EntityOwner.Selected()) {
						if (!entity.Immobile) {
							cnt++;
							entity.MovedFlag = false;
							sortList.Add(entity);
						}
					}

					// Entities are moved in descending Rank order.
					sortList.Sort(new DynamicComparer<BaseEntity>("Rank DESC"));

					// All moves share one undo transaction, so a single undo reverts the whole
					// move; with nothing movable no transaction is opened.
					if (cnt > 0) {
						_Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stMove);
						foreach (var entity in sortList) {
							if (entity.MovedFlag == false)
								entity.Move(p, -1);
						}
						_Manager.EntityOwner.UndoManager.CommitTransaction();
						_Manager.EditView.RefreshViewImmediate();
						_Manager.EntityOwner.RefreshViews();
					}
					else {
						_Manager.EditView.RefreshViewImmediate();
					}

					SetProgressStatus(0, "");
					break;
					
				case ToolState.Stretching:
				case ToolState.StretchingOnTarget:
					_LastDrag = e.Location;
					if(IsKeyPressed(Keys.H))
						_LastDrag.Y = _DragStart.Y;
					if(IsKeyPressed(Keys.V))
						_LastDrag.X = _DragStart.X;

					_DragStart.X = -1;
					_ToolState = ToolState.Empty;

					glc.ScreenToWorld(_LastDrag.X, _LastDrag.Y, p);
					p.SubVector(_DragStartVector);

					// Unless Ctrl is held, a release over a joinable target replaces the plain
					// offset with one that lands the grip on the join point.
					if (!IsControlDown() && AllowSnap) {
						object subselTarg;
						object subselGrip;
						if (_Manager.EditView.TestPickObject(e.Location.X, e.Location.Y, out subselTarg, out subselGrip, SnapSelectedOnly)) {
							_TargetObject = subselTarg as EVBaseViewObject;
							_TargetGrip = _TargetObject.CheckGrips(e.Location.X, e.Location.Y);
							if (_TargetObject.CanJoin(_TargetGrip, _SelectedObject)) {
								if (_TargetObject.Join(e.Location.X, e.Location.Y, _TargetGrip, ref p)) {
									// Join turns p into a world point, and subtracting the grip's
									// current position turns it back into an offset: a grip at
									// (10,0,0) joined at (12,3,0) moves by (2,3,0).
									p.SubVector(_SelectedObject.Entity.GetGrip(_SelectedGrip));
								}
							}
						}
					}

					_Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stStretch);
					// Passing the grip index makes Move act on that grip only, unlike the -1 used
					// for whole-object moves.
					_SelectedObject.Entity.Move(p, _SelectedGrip);
					_Manager.EntityOwner.UndoManager.CommitTransaction();
					_Manager.EditView.RefreshViewImmediate();
					_Manager.EntityOwner.RefreshViews();
					SetProgressStatus(0, "");
					break;

				// The button was released before the drag tolerance was passed, so the press was
				// only a selection click.
				case ToolState.BtnOnObject:
					_DragStart.X = -1;
					_ToolState = ToolState.Empty;
					break;

				case ToolState.BtnOnGrip:
					_DragStart.X = -1;
					_ToolState = ToolState.Empty;
					break;

				case ToolState.BtnEmpty:
					_DragStart.X = -1;
					_ToolState = ToolState.Empty;
					break;

				// A release while hovering closes the info box.
				case ToolState.OnObject:
					HideInfo();
					_ToolState = ToolState.Empty;
					break;
			}
		}

		/// <summary>
		/// Opens the entity editor for the object and grip recorded by the latest MouseDown, but
		/// only from states that press or hover left behind.
		/// </summary>
		public override void DoubleClick(EventArgs e)
		{
			if (!_AllowEdits)
				return;

			if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null)
				return;

			switch (_ToolState) {
				case ToolState.Empty:
				case ToolState.Dragging:
				case ToolState.Stretching:
				case ToolState.StretchingOnTarget:
					return;

				case ToolState.BtnOnGrip:
				case ToolState.BtnOnObject:
				case ToolState.OnObject:
					HideInfo();
					// _SelectedObject and _SelectedGrip come from the last left press, not from
					// the current hover target.
					_Manager.EntityOwner.Edit(_Manager, _SelectedObject, _SelectedGrip);
					_Manager.EntityOwner.RefreshViews();
					break;

				case ToolState.BtnEmpty:
					_ToolState = ToolState.Empty;
					break;
			}
		}

		/// <summary>
		/// Backspace while lassoing removes the most recent fixed vertex, keeping the rubber-band
		/// end; with two or fewer vertices the lasso is abandoned.
		/// </summary>
		public override void KeyPress(KeyPressEventArgs e)
		{
			if (e.KeyChar == 8 && _ToolState == ToolState.DrawPoly) {
				if (_PolyVectors.Count <= 2) {
					_PolyVectors.Clear();
					_ToolState = ToolState.Empty;
				}
				else if (_PolyVectors.Count >= 3) {
					var p1 = _Manager.EditView.WorldToScreen(_PolyVectors[_PolyVectors.Count - 2]);
					var p2 = _Manager.EditView.WorldToScreen(_PolyVectors[_PolyVectors.Count - 1]);

					_PolyVectors.RemoveAt(_PolyVectors.Count - 2);

					// When the removed vertex was within one pixel of the rubber-band end on both
					// axes, the vertex before it goes too: from A,B,C,D with C on D, the result is
					// A,D.
					if (Math.Abs(p1.X - p2.X) < 2 && Math.Abs(p1.Y - p2.Y) < 2) {
						_PolyVectors.RemoveAt(_PolyVectors.Count - 2);
					}
				}

				_Manager.EditView.RefreshViewImmediate();
			}
		}

		/// <summary>
		/// Pressing Ctrl cancels the on-target snap feedback, matching the rule that Ctrl turns
		/// snapping off.
		/// </summary>
		public override void KeyDown(KeyEventArgs e)
		{
			if (!_AllowEdits)
				return;

			if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null)
				return;

			if (e.Control && _ToolState == ToolState.StretchingOnTarget) {
				_Manager.EditView.ViewCursor = _Manager.CurrentCursor;
				_TargetObject = null;
			}

			_Manager.EditView.RefreshViewImmediate();
		}

		/// <summary>
		/// Releasing Ctrl restores the join cursor if the target is still set and joinable.
		/// </summary>
		public override void KeyUp(KeyEventArgs e)
		{
			if (!_AllowEdits)
				return;

			if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null)
				return;

			if (!e.Control && _ToolState == ToolState.StretchingOnTarget) {
				if (_TargetObject != null && _TargetObject.CanJoin(_TargetGrip, _SelectedObject))
					_Manager.EditView.ViewCursor = Cursors.Cross;
			}

			_Manager.EditView.RefreshViewImmediate();
		}

		/// <summary>
		/// Cancelling a lasso, move or stretch just resets the state, because nothing has been
		/// applied before MouseUp.
		/// </summary>
		public override void OnCancelEntry(bool esc)
		{
			if (!_AllowEdits)
				return;

			if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null) {
				return;
			}

			switch (_ToolState) {
				case ToolState.DrawPoly:
				case ToolState.Dragging:
				case ToolState.Stretching:
				case ToolState.StretchingOnTarget:
					ClearPolygon();
					_DragStart.X = -1;
					_ToolState = ToolState.Empty;
					_Manager.EditView.RefreshViewImmediate();
					SetProgressStatus(0, "");
					break;
			}
		}

		/// <summary>
		/// The menu's close item discards any lasso or press in progress.
		/// </summary>
		protected override void mnuClose_Click(object sender, EventArgs e)
		{
			ClearPolygon();
			_DragStart.X = -1;
			_ToolState = ToolState.Empty;
			_Manager.EditView.RefreshViewImmediate();
		}

		/// <summary>
		/// A null object and grip 0 ask the owner to edit without naming a hovered object.
		/// </summary>
		protected void mnuEdit_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}

			_Manager.EntityOwner.Edit(_Manager, null, 0);
			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuDelete_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}

			_Manager.EntityOwner.Delete(true);
			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuHide_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}

			_Manager.EntityOwner.HideSelectLayers();
			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuLock_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}

			_Manager.EntityOwner.LockSelectLayers();
			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuUnlock_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}

			_Manager.EntityOwner.UnLockSelectLayers();
			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuAll_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}
			_Manager.EntityOwner.SelectAll();

			// With a focused view, the selection is reduced with the same culling predicate the
			// lasso uses.
			if (_Manager.EditView.HasFocusedView())
				_Manager.EntityOwner.CullSelection(CullSelected);

			SetProgressStatus(0, string.Format(strResources.stGroupSelected, _Manager.EntityOwner.SelectionCount));
			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuInvert_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}
			_Manager.EntityOwner.SelectInvert();

			if (_Manager.EditView.HasFocusedView())
				_Manager.EntityOwner.CullSelection(CullSelected);

			SetProgressStatus(0, string.Format(strResources.stGroupSelected, _Manager.EntityOwner.SelectionCount));
			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuLike_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}
			_Manager.EntityOwner.SelectLike();

			if (_Manager.EditView.HasFocusedView())
				_Manager.EntityOwner.CullSelection(CullSelected);

			SetProgressStatus(0, string.Format(strResources.stGroupSelected, _Manager.EntityOwner.SelectionCount));
			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuExact_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}
			_Manager.EntityOwner.SelectExact();

			if (_Manager.EditView.HasFocusedView())
				_Manager.EntityOwner.CullSelection(CullSelected);

			SetProgressStatus(0, string.Format(strResources.stGroupSelected, _Manager.EntityOwner.SelectionCount));
			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuNone_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}

			_Manager.EntityOwner.SelectNone();
			SetProgressStatus(0, strResources.stSelectionClear);
			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuGroup_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}

			_Manager.EntityOwner.Group();
			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuUnGroup_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}
			_Manager.EntityOwner.UnGroup();
			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuCopy_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}
			
			_Manager.EntityOwner.Copy();
			
			_Manager.EntityOwner.RefreshViews ();
		}

		protected void mnuCut_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}

			_Manager.EntityOwner.Cut();

			_Manager.EntityOwner.RefreshViews();
		}

		protected void mnuPaste_Click(object sender, EventArgs e)
		{
			if (_Manager.EntityOwner == null) {
				return;
			}

			_Manager.EntityOwner.Paste();

			_Manager.EntityOwner.RefreshViews();
		}

		/// <summary>
		/// Passes the owner a reference point for transforming coordinates: the picked grip under
		/// the right-click position if there is one, otherwise the vector as constructed.
		/// </summary>
		protected void mnuTransform_Click(object sender, EventArgs e) {
			if (_Manager.EntityOwner == null) {
				return;
			}

			if (_Manager.EntityOwner.SelectionCount == 0) {
				NotificationMgr.PostNotification(new NotificationInformError(strResources.stNoObjectsSelected));
			}

			object targetEntity;
			object grip;
			var p = new T3DVector();

			_SelectedGrip = -1;
			_SelectedObject = null;

			// The pick uses the right-click position recorded in MouseDown, since the menu click
			// itself carries no view position.
			if (_Manager.EditView.TestPickObject(_RightClick.X, _RightClick.Y, out targetEntity, out grip, SnapSelectedOnly)) {
				_SelectedObject = targetEntity as EVBaseViewObject;
				_SelectedGrip = _SelectedObject.CheckGrips(_RightClick.X, _RightClick.Y);

				if (_SelectedGrip > -1) {
					p.AssignData(_SelectedObject.Entity.GetGrip(_SelectedGrip));
				}
			}

			_Manager.EntityOwner.TransformCoordinates(p);
			_Manager.EntityOwner.RefreshViews();
		}

		/// <summary>
		/// Draws the feedback for the current state on top of the rendered scene.
		/// </summary>
		public override void AfterRender(EVOpenGLControl glControl)
		{
			if (_Manager == null || _Manager.EditView == null)
				return;

			switch (_ToolState) {
				case ToolState.Dragging:
					glControl.DrawDragOutlines(_DragOffset);
					break;

				case ToolState.Stretching:
					_SelectedObject.DrawStretchOutline(_SelectedGrip, _DragOffset);
					break;

				case ToolState.DrawPoly:
					// Screen points are rebuilt from the world vertices on each render, and a
					// polyline needs at least two points.
					_PolyCoords.Clear();
					foreach (var vector in _PolyVectors) {
						_PolyCoords.Add(_Manager.EditView.WorldToScreen(vector));
					}
					if (_PolyCoords.Count > 1) {
						glControl.DrawPolyline(_PolyCoords, 1);
					}
					break;
			}
		}

		/// <summary>
		/// Editing, clipboard and layer items need at least one selected entity, grouping needs
		/// two, and Paste depends on the owner having clipboard content.
		/// </summary>
		public override void BeforePopup(PopupMenu menu)
		{
			_biEdit.Enabled = _Manager.EntityOwner != null ? _Manager.EntityOwner.SelectionCount > 0 : false;
			_biDelete.Enabled = _Manager.EntityOwner != null ? _Manager.EntityOwner.SelectionCount > 0 : false;
			_biCopy.Enabled = _Manager.EntityOwner != null ? _Manager.EntityOwner.SelectionCount > 0 : false;
			_biCut.Enabled = _Manager.EntityOwner != null ? _Manager.EntityOwner.SelectionCount > 0 : false;

			_biHide.Enabled = _Manager.EntityOwner != null ? _Manager.EntityOwner.SelectionCount > 0 : false;
			_biLock.Enabled = _Manager.EntityOwner != null ? _Manager.EntityOwner.SelectionCount > 0 : false; ;
			_biUnLock.Enabled = _Manager.EntityOwner != null ? _Manager.EntityOwner.SelectionCount > 0 : false; ;

			_biGroup.Enabled = _Manager.EntityOwner != null ? _Manager.EntityOwner.SelectionCount > 1 : false;

			_biSelectAll.Enabled = _Manager.EntityOwner != null;
			_biSelectInvert.Enabled = _Manager.EntityOwner != null;
			_biSelectNone.Enabled = _Manager.EntityOwner != null;
			_biSelectExact.Enabled = _Manager.EntityOwner != null;
			_biSelectLike.Enabled = _Manager.EntityOwner != null;
			_biPaste.Enabled = _Manager.EntityOwner != null ? _Manager.EntityOwner.PasteAvailable() : false; ;

			// Ungroup is offered when at least one selected entity is a group.
			bool gflag = false;
			if (_Manager.EntityOwner != null) {
				foreach (BaseEntity entity in _Manager.EntityOwner.Selected()) {
					if (entity is BaseGroupEntity) {
						gflag = true;
						break;
					}
				}
			}

			_biUnGroup.Enabled = gflag;
		}

		/// <summary>
		/// A click on the tool's button takes no extra action here.
		/// </summary>
		public override void OnClick()
		{
			;
		}
		#endregion
	}
}
