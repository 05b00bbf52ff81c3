/*
 * Lets the user draw ties between nodes of an SPUGBlast, or drop dummy connection points when no
 * palette selector is chosen. A left click on a node starts a tie and a second click ends it. The
 * end node then becomes the start of the next tie, so ties can be chained. Connect picks a
 * screen-space or world-space routine depending on whether _CoordsTransformDelegate is set. In
 * multi mode, both routines also link visible nodes that lie close to the line between the two
 * clicked nodes, ordered by distance along it. All edits go through the owner's undo manager, and
 * AfterRender draws a rubber band from the start node to the mouse while a tie is open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Calnoza.WinForms;
using DevExpress.XtraBars.Docking;

using QuateLio;
using Galmevo.RMLibrary;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Forms;

using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Tools
{
	/// <summary>
	/// Tool for adding signal tubing ties
	/// </summary>
	public class SPTieTool : BaseTool
	{
		#region Private Constants ----
		/// <summary>
		/// Pixel distance the mouse must move past the press point, on either axis, before an open
		/// tie counts as dragged. For example, a press at (100,100) and a move to (106,100) gives 6
		/// &gt; 5, which starts a drag.
		/// </summary>
		private const int DRAG_TOLERANCE = 5;

		#endregion

		#region Class Variables ----

		/// <summary>
		/// True once a first node has been picked and a tie is waiting for its end node.
		/// </summary>
		private bool _Started;
		/// <summary>
		/// Position of the start node, transformed through _CoordsTransformDelegate when one is
		/// set. It is the fixed end of the rubber band drawn in AfterRender.
		/// </summary>
		private T3DVector _Coords = new T3DVector();
		/// <summary>
		/// Node the open tie starts from. After each connection it is replaced by the end node.
		/// </summary>
		private BaseNode _Node1;
		private ucISPalette _Palette = null;

		protected DevExpress.XtraBars.BarCheckItem _mnuPalette;
		protected DevExpress.XtraBars.BarCheckItem _mnuMulti;
		protected DevExpress.XtraBars.BarCheckItem _mnuAuto;
		protected DevExpress.XtraBars.BarButtonItem _mnuCancel;

		private Cursor _TieCursor;
		private Cursor _TieCursor2;
		private Cursor _TieCursor3;
		private Cursor _DummyCursor;

		/// <summary>
		/// True when a palette selector exists, so clicks make ties. False means clicks add dummy
		/// connection points instead.
		/// </summary>
		private bool _TieMode;
		private bool _Dragging;
		private bool _AutoTie = false;
		private bool _MultiTie = false;
		/// <summary>
		/// Screen position of the start node. _XStart is set to -1 while Connect runs, which stops
		/// MouseMove from starting a drag.
		/// </summary>
		private int _XStart, _YStart;
		/// <summary>
		/// Raw mouse-press location, kept separately from the node's screen position so drag
		/// detection measures real mouse travel.
		/// </summary>
		private int _XStartD, _YStartD;
		/// <summary>
		/// Latest mouse location, used as the moving end of the rubber band.
		/// </summary>
		private int _X, _Y;
		/// <summary>
		/// Remembers an "All" answer to the dummy-height prompt, so later height problems are
		/// adjusted without asking. Only mnuAuto_Click clears it.
		/// </summary>
		private bool _AdjustHeight = false;
		/// <summary>
		/// When false, ResetTool, OnClick and BeforePopup keep auto and multi tie off, and the
		/// palette menu item is hidden.
		/// </summary>
		private bool _ShowPalette = false;

		#endregion

		#region Public Properties ----
		/// <summary>
		/// Method is called to find nearest node.
		/// </summary>
		public FindNearestNodeDelegate _FindNearestNodeDelegate { get; set; }

		/// <summary>
		/// Method is called to transform world to screen coordinates.
		/// </summary>
		public CoordsTransformDelegate _CoordsTransformDelegate;

		/// <summary>
		/// Specifies which visibility filter should be applied to find the nearest holes when using the tool.
		/// </summary>
		public CheckToesSelection CheckToesFromVisibility { get; set; } = CheckToesSelection.UseVisibility;

		#endregion

		#region Constructor / Copy / Delete ----

		/// <summary>
		/// Minimal constructor
		/// </summary>
		public SPTieTool()
		{
			_ToolType = ToolMode.WorkMode;
			_ToolName = strResources.stTieTool;
			_ToolHint = strResources.stTieToolHint;
			// The four cursors are built from embedded resource bytes. No palette is attached by
			// this constructor.
			_TieCursor = new Cursor(new MemoryStream(Resources.SPTieTool));
			_TieCursor2 = new Cursor(new MemoryStream(Resources.SPTieTool2));
			_TieCursor3 = new Cursor(new MemoryStream(Resources.SPTieTool3));
			_DummyCursor = new Cursor(new MemoryStream(Resources.DummyHoleTool));
		}

		/// <summary>
		/// Create global instance of tie tool that will be referenced by the toolbar button
		/// </summary>
		/// <param name="button"></param>
		public SPTieTool(DevExpress.XtraBars.BarButtonItem button, ucISPalette palette) : base(button)
		{
			_ToolType = ToolMode.WorkMode;
			_ToolName = strResources.stTieTool;
			_ToolHint = strResources.stTieToolHint;
			_TieCursor = new Cursor(new MemoryStream(Resources.SPTieTool));
			_TieCursor2 = new Cursor(new MemoryStream(Resources.SPTieTool2));
			_TieCursor3 = new Cursor(new MemoryStream(Resources.SPTieTool3));
			_DummyCursor = new Cursor(new MemoryStream(Resources.DummyHoleTool));

			// Changing the palette selection calls PaletteItemChanged, which resets any open tie.
			_Palette = palette;
			_Palette.ucISPaletteItemChanged += new ucISPaletteItemSelectedDelegate(PaletteItemChanged);

			// With the palette hidden, tie mode starts on regardless of whether a selector exists.
			if (_ShowPalette)
				_TieMode = _Palette.CurrentSelector != null;
			else
				_TieMode = true;
		}

		#endregion

		#region Public Methods ----

		/// <summary>
		/// Chooses one of four cursors: dummy mode, tie mode waiting for a start, a tie open, or a
		/// tie open and dragged.
		/// </summary>
		public override Cursor Cursor
		{
			get
			{
                if (_TieMode)
				{
					if (_Started)
					{
						if (_Dragging)
							return _TieCursor3;
						return _TieCursor2;
					}
					return _TieCursor;
				}
				return _DummyCursor;
			}
		}

		/// <summary>
		/// Rebuilds the popup menu on each call. BeforePopup reads _mnuCancel, so this must run
		/// first.
		/// </summary>
		public override void PopulatePopupMenu(DevExpress.XtraBars.PopupMenu popup)
		{
			popup.ClearLinks();

			DevExpress.XtraBars.BarItem _mnuClose = new DevExpress.XtraBars.BarButtonItem(_Manager._BarManager, strResources.stCloseTool);
			_mnuClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuClose_Click);
			popup.AddItem(_mnuClose);

			_mnuPalette = new DevExpress.XtraBars.BarCheckItem(_Manager._BarManager, true);
			_mnuPalette.Caption = strResources.stShowPalette;
			_mnuPalette.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuData_Click);
			if (!_ShowPalette)
				_mnuPalette.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			popup.AddItem(_mnuPalette);

			_mnuCancel = new DevExpress.XtraBars.BarButtonItem(_Manager._BarManager, strResources.stCancelEntry);
			_mnuCancel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuCancelEntry_Click);
			popup.AddItem(_mnuCancel);

			// _mnuClose is reused for a second item that has no click handler, so choosing it just
			// dismisses the menu.
			_mnuClose = new DevExpress.XtraBars.BarButtonItem(_Manager._BarManager, strResources.stCloseMenu);
			popup.AddItem(_mnuClose);
        }

		public override void BeforePopup(DevExpress.XtraBars.PopupMenu menu)
		{
			if (_ShowPalette)
			{
				_mnuPalette.Checked = (_Palette.Parent.Parent as DockPanel).Visibility == DockVisibility.Visible;
			}

			// Cancel is only meaningful while a tie is open.
			_mnuCancel.Enabled = _Started;

			// These two items are not created by PopulatePopupMenu, so they are checked for null
			// before use.
			if (_mnuAuto != null)
				_mnuAuto.Checked = _AutoTie;
			if (_mnuMulti != null)
				_mnuMulti.Checked = _MultiTie;
		}

		private void mnuCancelEntry_Click(object sender, EventArgs e)
		{
			ResetTool();
		}

		public void PaletteItemChanged()
		{
			ResetTool();
		}

		/// <summary>
		/// Returns the tool to its idle state, re-reading tie mode and the auto and multi flags
		/// from the palette. It then pushes the matching cursor and status text and redraws. This
		/// is called on cancel, on Esc, on palette changes, after dummy insertion and after a
		/// finished tie.
		/// </summary>
		private void ResetTool()
		{
			_TieMode = _Palette.CurrentSelector != null;
			_Started = false;
			_Dragging = false;
			_Node1 = null;
			_Manager.EditView.ViewCursor = this.Cursor;

			// The palette values are read first, then overridden to false when the palette is
			// hidden.
			_AutoTie = _Palette.AutoConnect;
			_MultiTie = _Palette.MultiConnect;
			if (!_ShowPalette)
			{
				_AutoTie = false;
				_MultiTie = false;
			}

			if (_TieMode)
			{
				// With no selector the format shows the literal "none selected" in place of an
				// abbreviation.
				SetProgressStatus(0, string.Format(strResources.stStartTie, _Palette.CurrentSelector?.Abbreviation ?? "none selected"));
			}
			else
			{
				SetProgressStatus(0, strResources.stAddDummyMode);
			}

			_Manager.EditView.RefreshViewImmediate();
		}

		/// <summary>
		/// Activation syncs the palette with the blast context resources before tie mode is read
		/// from it. The auto and multi defaults are then pushed into the palette before ResetTool
		/// reads them back.
		/// </summary>
		public override void OnClick()
		{
			SetProgressStatus(0, strResources.stTieTool);
			
			_Palette.Sync(BlastContext.Context.Resources);
			_TieMode = _Palette.CurrentSelector != null;

			_MultiTie = BlastContext.Context.SPDefaultValues.AllowMultiTieConnect;
			_AutoTie = BlastContext.Context.SPDefaultValues.AutoTieConnect;
			if (!_ShowPalette)
			{
				_AutoTie = false;
				_MultiTie = false;
			}

			_Palette.AutoConnect = _AutoTie;
			_Palette.MultiConnect = _MultiTie;

			ResetTool();

			if (_ShowPalette)
			{
				(_Palette.Parent.Parent as DockPanel).Visibility = DockVisibility.Visible;
			}

			// Shows non-default layers while the tool is active. Closing removes this mode again.
			_Manager.EditView.ViewMode.Add(ViewObjectMode.SPNonDefaultLayers);
			EnsureLayerVisible(8, true);
		}

		/// <summary>
		/// Only an Esc cancel clears the open tie.
		/// </summary>
		public override void OnCancelEntry(bool esc)
        {
			if (esc)
				ResetTool();
        }

		/// <summary>
		/// Works out whether grade points may be picked: always, never, or only when grade points
		/// are visible and hole collars are not. A custom _FindNearestNodeDelegate takes precedence
		/// and does not receive this flag.
		/// </summary>
		private BaseNode FindNearestNode(Point pt)
		{
			bool grdPointsCanConnectTo;
			switch (CheckToesFromVisibility)
			{
				case CheckToesSelection.Always:
					grdPointsCanConnectTo = true;
					break;
				case CheckToesSelection.Never:
					grdPointsCanConnectTo = false;
					break;
				case CheckToesSelection.UseVisibility:
				default:
					grdPointsCanConnectTo = (_Manager.EntityOwner as SPUGBlast).HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.GradePoint) && !(_Manager.EntityOwner as SPUGBlast).HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleCollar);
					break;
			}

			if (_FindNearestNodeDelegate != null)
				return _FindNearestNodeDelegate(pt, false);

			return SPUGEbsLeadinTool.FindNearestNode(_Manager, pt.X, pt.Y, false, grdPointsCanConnectTo);
		}

		/// <summary>
		/// Converts a node to screen pixels, through _CoordsTransformDelegate when set. If that
		/// delegate returns null, x and y are left unchanged, so callers keep the mouse location
		/// they passed in.
		/// </summary>
		public void WorldToScreen(BaseNode node, ref int x, ref int y)
		{
			if (_CoordsTransformDelegate == null)
			{
				Point pt = _Manager.EditView.WorldToScreen(node.Coords);
				x = pt.X;
				y = pt.Y;
			}
			else
			{
				T3DVector vec = _CoordsTransformDelegate(node, true);
				if (vec != null)
				{
					Point pt = _Manager.EditView.WorldToScreen(vec);
					x = pt.X;
					y = pt.Y;
				}
			}
		}

		/// <summary>
		/// Reloads the defaults without applying the hidden-palette override and without updating
		/// the palette.
		/// </summary>
		public override void NotifyPrefsUpdate()
		{
			_MultiTie = BlastContext.Context.SPDefaultValues.AllowMultiTieConnect;
			_AutoTie = BlastContext.Context.SPDefaultValues.AutoTieConnect;
		}

		/// <summary>
		/// Event handler for show palette menu.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuData_Click(System.Object sender, System.EventArgs e)
		{
			if (_mnuPalette.Checked)
			{
				(_Palette.Parent.Parent as DockPanel).Visibility = DockVisibility.Visible;
			}
			else
			{
				(_Palette.Parent.Parent as DockPanel).Visibility = DockVisibility.Hidden;
			}
		}

		/// <summary>
		/// Stores the new setting as the context default. Turning multi off cancels any drag in
		/// progress.
		/// </summary>
		private void mnuMulti_Click(System.Object sender, System.EventArgs e)
		{
			_MultiTie = _mnuMulti.Checked;
			BlastContext.Context.SPDefaultValues.AllowMultiTieConnect = _MultiTie;
			if (!_MultiTie)
			{
				_Dragging = false;
				_Manager.EditView.RefreshViewImmediate();
			}
			_Palette.MultiConnect = _MultiTie;
		}

		private void mnuAuto_Click(System.Object sender, System.EventArgs e)
		{
			_AutoTie = _mnuAuto.Checked;
			BlastContext.Context.SPDefaultValues.AutoTieConnect = _AutoTie;
			_Palette.AutoConnect = _AutoTie;
			// Toggling auto tie also forgets a previous "All" answer to the dummy-height prompt.
			_AdjustHeight = false;
		}

		/// <summary>
		/// Persists the auto and multi flags to the context defaults only when the palette is
		/// shown.
		/// </summary>
		public override void Closing()
		{
			_Started = false;
			_Dragging = false;
			SetProgressStatus(0, "");

			(_Palette.Parent.Parent as DockPanel).Visibility = DockVisibility.Hidden;
			_Manager.EditView.ViewMode.Remove(ViewObjectMode.SPNonDefaultLayers);

			if (BlastContext.Context != null && _ShowPalette)
			{
				BlastContext.Context.SPDefaultValues.AllowMultiTieConnect = _MultiTie;
				BlastContext.Context.SPDefaultValues.AutoTieConnect = _AutoTie;
			}

			_Manager.EditView.RefreshViewImmediate();
		}

		/// <summary>
		/// Handle delayed mouse down event.
		/// </summary>
		/// <param name="e">Event Arguments.</param>
		/// <param name="doubleClick">Flag to indicate if mouse down event was associated with a double click.</param>
		public override void DelayedMouseDown(MouseEventArgs e, bool doubleClick)
		{
			// Only single left clicks act. Extra clicks of a multi-click are ignored here and
			// signalled through doubleClick instead.
			if (e.Button == MouseButtons.Left)
			{
				if (e.Clicks > 1)
					return;

				if (_TieMode)
				{
					SPUGBlast blast = _Manager.EntityOwner as SPUGBlast;

					// A click that hits no node cancels the open tie. When no tie is open, the
					// click also clears the selection.
					BaseNode node = FindNearestNode(e.Location);
					if (node == null)
					{
						if (!_Started)
							blast.SelectNone();

						ResetTool();
						return;
					}

					bool finish = false;
					if (!_Started)
					{
						// For a signal detonator selector, a tie can start only at a BaseHole that
						// still has an unassigned detonator for that selector. Any other node type
						// is rejected with a status message. Other selector types skip this check.
						if ((_Palette.CurrentSelector != null) && (_Palette.CurrentSelector.ItemType == SelectorType.SignalDetonator))
							//Not valid to start tie at a hole or gradepoint that already has a detonator
							if (node is BaseHole)
							{
								InitiationPoint ip = (node as BaseHole).GetUnassignedGolddet(_Palette.CurrentSelector);
								if (ip == null)
								{
									blast.SelectNone();
									ResetTool();
									SetProgressStatus(0, strResources.stNoGoldetAtHole);
									finish = true;
								}
							}
							//Not valid to start or end a tie of type Det at a connection point (one or both of dummy and connection point are already connected)
							else
							{
								blast.SelectNone();
								ResetTool();
								SetProgressStatus(0, strResources.stNoGoldetAtConnPt);
								finish = true;
							}
						//start tie mode 
						if (!finish)
						{
							// The cursor is refreshed after _Started is set, so it switches to the
							// open-tie cursor.
							_Started = true;
							_Manager.EditView.ViewCursor = this.Cursor;
							SetProgressStatus(0, strResources.stEndTie);
							_XStart = e.Location.X;
							_YStart = e.Location.Y;
							_XStartD = e.Location.X;
							_YStartD = e.Location.Y;
							_Node1 = node;
							// The world position is kept for the rubber band. WorldToScreen
							// overwrites the start pixels with the node's screen position, or
							// keeps the mouse location if the transform yields null.
							T3DVector vec = _CoordsTransformDelegate == null ? node.Coords : _CoordsTransformDelegate(node, true);
							WorldToScreen(node, ref _XStart, ref _YStart);
							_Coords.AssignData(vec);
							SoundManager.SetListener(_Manager.EditView.WorldViewer.ToSoundLocation(), _Manager.EditView.CentreView.ToSoundLocation(), _Manager.EditView.UpVector.ToSoundLocation());
							SoundManager.PlaySound("StartTie.WAV", node.Coords.ToSoundLocation());
							blast.SelectNone();
							return;
						}
					}
					//end tie mode
					else
					{
						// A tie is final when it was dragged, double-clicked, or made in multi
						// mode. Otherwise the chain stays open from the end node. The finish flag
						// is passed to Connect as its multi argument.
						finish = _Dragging;
						if (doubleClick || _MultiTie)
							finish = true;
						_Dragging = false;
						_XStart = -1;
						bool multi = Connect(_Node1, node, finish, _AutoTie, (SPTie.BendType)_Palette.BendIndex);
						_Manager.EditView.RefreshViewImmediate();

						// The end node becomes the start of the next tie, so consecutive clicks
						// build a chain.
						_Node1 = node;
						_XStart = e.Location.X;
						_YStart = e.Location.Y;
						_XStartD = e.Location.X;
						_YStartD = e.Location.Y;
						T3DVector vec = _CoordsTransformDelegate == null ? node.Coords : _CoordsTransformDelegate(node, true);
						WorldToScreen(node, ref _XStart, ref _YStart);
						_Coords.AssignData(vec);
						// Holding Ctrl keeps the chain open even after a finishing click.
						if (finish && !IsControlDown())
							ResetTool();

						// Connect returns true when intermediate nodes were tied in, which selects
						// the multi-tie sound.
						if (multi)
							SoundManager.PlaySound("MultiTie.WAV", node.Coords.ToSoundLocation());
						else
							SoundManager.PlaySound("EndTie.WAV", node.Coords.ToSoundLocation());
						_Manager.EntityOwner.RefreshViews();
						return;
					}
				}
				else
				{
					//Add a dummy hole
					T3DVector vec = new T3DVector();
					// Dummy mode: the click is snapped to a target and a connection point is added
					// at that position on the layer with ID 2, inside one undo transaction.
					SnapToTarget(e.Location, vec);

					_Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stAddDummyHole);
					try
					{
						SPConnectionPoint cp = new SPConnectionPoint(vec, _Manager.EntityOwner.LayerManager.LayerByID(2));
						_Manager.EntityOwner.AddEntity(cp, false);
						_Manager.EntityOwner.UndoManager.MarkForAddUndo(cp);
						_Manager.EntityOwner.UndoManager.CommitTransaction();
						_Manager.EntityOwner.RefreshViews();
					}
					catch
					{
						_Manager.EntityOwner.UndoManager.AbortTransaction();
						throw;
					}
					finally
					{
						// After a successful commit nothing is pending, so this only commits a
						// transaction that is still open.
						if (_Manager.EntityOwner.UndoManager.InTransaction())
						{
							_Manager.EntityOwner.UndoManager.CommitTransaction();
						}
					}
					ResetTool();
					_Manager.EntityOwner.RefreshViews();
				}
			}
		}

		public override void AfterRender(EVOpenGLControl glControl)
		{
			if (_Started)
			{
                // The rubber band runs from the start node's current screen position to the last
                // mouse point, so it follows view changes. It is red while dragging and navy
                // otherwise.
                List<Point> line = new List<Point> { _Manager.EditView.WorldToScreen(_Coords), new Point(_X, _Y) };

				if (_Dragging)
					_Manager.EditView.DrawPolyline(line, 1, Color.Red);
				else
					_Manager.EditView.DrawPolyline(line, 1, Color.Navy);
			}
		}

		public override void MouseMove(MouseEventArgs e)
		{
			if (_Started)
			{
				if (!_Dragging)
				{
					// Drag is only detected with the left button held and while Connect is not
					// running (_XStart is -1 during Connect).
					if ((e.Button == MouseButtons.Left) && (_XStart > -1))
					{
						if ((Math.Abs(e.Location.X - _XStartD) > DRAG_TOLERANCE) || (Math.Abs(e.Location.Y - _YStartD) > DRAG_TOLERANCE))
						{
							_Dragging = true;
							_Manager.EditView.ViewCursor = this.Cursor;
						}
					}
				}
				// The mouse point and redraw update on every move while a tie is open, whether or
				// not a drag began.
				_X = e.Location.X;
				_Y = e.Location.Y;
				_Manager.EditView.RefreshViewImmediate();
			}
		}

		public override void MouseStill(MouseEventArgs e)
		{
			// Snapping feedback is only shown in dummy mode, where clicks place points at the
			// snapped location.
			if ((_Manager == null) || (_Manager.EditView == null) || (_Manager.EntityOwner == null) || _TieMode)
				return;

			base.MouseStill(e);
			SnapToTarget(e.Location);
		}

		public override void MouseUp(MouseEventArgs e)
		{

		}

		public override void MouseClick(MouseEventArgs e)
		{
		}

		public override void DoubleClick(EventArgs e)
		{
		}

		/// <summary>
		/// Create a tie
		/// </summary>
		/// <param name="node1">Start node of tie</param>
		/// <param name="node2">End node of tie</param>
		/// <param name="multi">Flag to indicate if multi-connection is required</param>
		private bool Connect(BaseNode node1, BaseNode node2, bool multi, bool auto, SPTie.BendType bend)
		{
			// The screen-space routine ignores the auto flag, so auto-connect only happens with
			// world coordinates.
			if (_CoordsTransformDelegate != null)
				return ConnectScreenCoordinates(node1, node2, multi, bend);
			else
				return ConnectWorldCoordinates(node1, node2, multi, auto, bend);
		}

		/// <summary>
		/// Ties two ring holes in screen space. In multi mode it also includes visible holes of the
		/// same ring that lie within 4 pixels of the screen line and strictly between its ends. The
		/// return value is true when at least one intermediate hole was added.
		/// </summary>
		private bool ConnectScreenCoordinates(BaseNode node1, BaseNode node2, bool multi, SPTie.BendType bend)
		{
			// Both ends must be distinct SPUGHole instances, otherwise nothing is created.
			if ((node1 == node2) || !(node1 is SPUGHole) || !(node2 is SPUGHole))
				return false;

			var rfhole1 = node1 as SPUGHole;
			var rfhole2 = node2 as SPUGHole;

			// Multi is dropped unless both holes belong to the same non-null ring, since only that
			// ring's holes are scanned.
			if ((rfhole1.Ring == null) || (rfhole2.Ring == null) || (rfhole1.Ring != rfhole2.Ring))
				multi = false;

			_Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stUndoAddTie);
			try
			{
				SPUGBlast blast = _Manager.EntityOwner as SPUGBlast;
				List<NodeDistancePair> nodes = new List<NodeDistancePair>();

				T3DVector vec1 = _CoordsTransformDelegate(node1, true);
				T3DVector vec2 = _CoordsTransformDelegate(node2, true);

				// These early returns inside try still pass through finally, which commits the
				// transaction that was opened.
				if ((vec1 == null) || (vec2 == null))
					return false;

				Point sPt1 = _Manager.EditView.WorldToScreen(vec1);
				Point sPt2 = _Manager.EditView.WorldToScreen(vec2);

				// The direction is normalised to a unit vector so the cross and dot products below
				// give pixel distances. For example, (0,0) to (100,0) gives dist 100 and direction
				// (1,0).
				double diffX = sPt2.X - sPt1.X;
				double diffY = sPt2.Y - sPt1.Y;
				double dist = Math.Sqrt(diffX * diffX + diffY * diffY);
				if (dist == 0)
					return false;

				diffX /= dist;
				diffY /= dist;

				nodes.Add(new NodeDistancePair(0, node1));

				if (multi)
				{
					// The threshold is compared against squared distances, so 16 means 4 pixels.
					var threshold2 = 4.0 * 4.0;

					foreach (var node in rfhole1.Ring.Holes.Where(x => x.IsVisible()))
					{
						if (node == node1 || node == node2)
							continue;

						vec1 = _CoordsTransformDelegate(node, true);

						if (vec1 == null)
							continue;

						var sPt = _Manager.EditView.WorldToScreen(vec1);

						double sDiffX = sPt.X - sPt1.X;
						double sDiffY = sPt.Y - sPt1.Y;

						// The 2D cross product with the unit direction gives the perpendicular
						// pixel distance. With the example line, a hole at (50,3) gives 9, which
						// is within 16. A hole at (50,5) gives 25 and is skipped.
						double perpDist2 = Math.Pow(sDiffX * diffY - sDiffY * diffX, 2);

						if (perpDist2 > threshold2)
							continue;

						// The variable is reused for the projection along the line. Only holes
						// strictly between the ends are kept; the (50,3) hole sits at 50, inside 0
						// to 100.
						perpDist2 = sDiffX * diffX + sDiffY * diffY;

						if (perpDist2 <= 0 || perpDist2 >= dist)
							continue;

						nodes.Add(new NodeDistancePair(perpDist2, node));
					}
				}

				// The end node is added at the full length, so after sorting by distance the list
				// runs from node1 through the intermediates to node2.
				nodes.Add(new NodeDistancePair(dist, node2));
				nodes.Sort();

				//Create ties between the nodes
				for (int i = 0; i < nodes.Count - 1; i++)
				{
					// Consecutive nodes within 0.01 of each other stop the chain with a warning.
					// Ties created before that point stay in the transaction.
					if (nodes[i].Node.Coords.Equals(nodes[i + 1].Node.Coords, 0.01))
					{
						MessageBoxEnh.Show(strResources.stTieDuplHoles, strResources.stWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
					}

					// A null result from AddTie means the tie was refused. The loop stops there,
					// keeping earlier ties.
					var newTie = SPTie.AddTie(nodes[i].Node, nodes[i + 1].Node, _Palette.CurrentSelector, bend);

					if (newTie == null)
					{
						MessageBoxEnh.Show(strResources.stTieInvalidTie, strResources.stWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
					}

					//Suggest adjusting dummy height if it looks wrong
					if (nodes[i].Node is SPConnectionPoint && !(nodes[i + 1].Node is SPConnectionPoint) && (nodes[i].Node as SPConnectionPoint).HasHeightProblem(nodes[i + 1].Node))
					{
						// The prompt offers Yes, No and an extra "All" button that returns the No
						// value. A No result therefore both adjusts and sets _AdjustHeight, so
						// later problems are fixed silently. Any other result leaves the height
						// alone.
						bool process = false;
						if (!_AdjustHeight)
						{
							var result = MessageBoxEnh.Show(string.Format(strResources.stAdjustDummyZ, UnitsMgr.DisplayStrWithUnits(nodes[i].Node.Coords.Z, UnitType.Distance, "F1")), strResources.stDummyZErr, MessageBoxButtons.YesNo, MessageBoxIcon.Question, new MessageBoxEnhButton[] { new MessageBoxEnhButton(strResources.stAll, (int)DialogResult.No, "", true, false) });
							if (result == (int)DialogResult.No)
								_AdjustHeight = true;
							if (result == (int)DialogResult.No || result == (int)DialogResult.Yes)
								process = true;
						}
						else
						{
							process = true;
						}

						if (process)
						{
							_Manager.EntityOwner.UndoManager.MarkForEditUndo(nodes[i].Node);
							(nodes[i].Node as SPConnectionPoint).AdjustHeight(nodes[i + 1].Node);
						}
					}

					// The end of the pair is checked as well, so a dummy next to another dummy can
					// still be adjusted against it.
					if (nodes[i + 1].Node is SPConnectionPoint && (nodes[i + 1].Node as SPConnectionPoint).HasHeightProblem(nodes[i].Node))
					{
						bool process = false;
						int msgResult;

						if (!_AdjustHeight)
						{
							msgResult = MessageBoxEnh.Show(string.Format(strResources.stAdjustDummyZ, UnitsMgr.DisplayStrWithUnits(nodes[i + 1].Node.Coords.Z, UnitType.Distance, "F1")), strResources.stDummyZErr, MessageBoxButtons.YesNo, MessageBoxIcon.Question, new MessageBoxEnhButton[] { new MessageBoxEnhButton(strResources.stAll, (int)DialogResult.No, "", true, false) });
							if (msgResult == (int)DialogResult.No)
								_AdjustHeight = true;
							if (msgResult == (int)DialogResult.No || msgResult == (int)DialogResult.Yes)
								process = true;
						}
						else
						{
							process = true;
						}

						if (process)
						{
							_Manager.EntityOwner.UndoManager.MarkForEditUndo(nodes[i + 1].Node);
							(nodes[i + 1].Node as SPConnectionPoint).AdjustHeight(nodes[i].Node);
						}
					}
				}
				// More than two nodes means at least one intermediate node was tied in.
				return nodes.Count > 2;
			}
			catch
			{
				_Manager.EntityOwner.UndoManager.AbortTransaction();
				throw;
			}
			finally
			{
				if (_Manager.EntityOwner.UndoManager.InTransaction())
				{
					_Manager.EntityOwner.UndoManager.CommitTransaction();
				}
			}
		}
    
        /// <summary>
        /// Create a tie between two nodes
        /// </summary>
        /// <param name="node1"></param>
        /// <param name="node2"></param>
        /// <param name="multi"></param>
        private bool ConnectWorldCoordinates(BaseNode node1, BaseNode node2, bool multi, bool auto, SPTie.BendType bend)
        {
            // World-space version of the tie routine. Intermediates must lie within
            // AutoConnectDist of the 3D segment and strictly between its ends. With auto on, it
            // also extends the chains of the start node's other forward ties.
            if (node1 == node2)
				return false;

			_Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stUndoAddTie);
			try
			{
				SPUGBlast blast = _Manager.EntityOwner as SPUGBlast;
				// dist is sized to the blast's node count and holds each collected node's distance
				// along the segment, in step with nodes.
				int count = blast.Nodes.Count;
				double[] dist = new double[count];
                List<BaseNode> nodes = new List<BaseNode>();
				int nodeCount = 1;
				double diffX = node2.Coords.X - node1.Coords.X;
				double diffY = node2.Coords.Y - node1.Coords.Y;
				double diffZ = node2.Coords.Z - node1.Coords.Z;
                double distBtwnNodes = Math.Sqrt(diffX * diffX + diffY * diffY + diffZ * diffZ);
				// Coincident end nodes get a zero direction. Every candidate then projects to 0
				// and is skipped, and the duplicate check below stops the tie.
				if (distBtwnNodes != 0)
				{
					diffX /= distBtwnNodes;
					diffY /= distBtwnNodes;
					diffZ /= distBtwnNodes;
				} 
				else
				{
					diffX = 0;
					diffY = 0;
					diffZ = 0;
				}

				nodes.Add(node1);
				dist[nodeCount - 1] = 0;

				if (multi)
				{
					// AutoConnectDist is squared to compare against squared perpendicular
					// distances.
					double threshold2 = BlastContext.Context.SPDefaultValues.AutoConnectDist * BlastContext.Context.SPDefaultValues.AutoConnectDist;
					for (int i = 0; i < count; i++)
					{
						BaseNode node = blast.Nodes[i];
						if (node == node1 || node == node2 || !node.IsVisible())
							continue;

						double _mDiffX = node.Coords.X - node1.Coords.X;
						double _mDiffY = node.Coords.Y - node1.Coords.Y;
						double _mDiffZ = node.Coords.Z - node1.Coords.Z;
						// This is the squared length of the cross product of the offset with the
						// unit direction, which is the squared perpendicular distance. Example: a
						// segment from (0,0,0) to (10,0,0) and a node at (4,0.5,0) give 0.25,
						// within a threshold of 1.
						double perpDist2 = Math.Pow(_mDiffX * diffY - _mDiffY * diffX, 2) + Math.Pow(_mDiffZ * diffX - _mDiffX * diffZ, 2) + Math.Pow(_mDiffY * diffZ - _mDiffZ * diffY, 2);

						if (perpDist2 > threshold2)
							continue;

						// The projection along the segment. The example node sits at 4, strictly
						// inside 0 to 10, so it is kept.
						perpDist2 = _mDiffX * diffX + _mDiffY * diffY + _mDiffZ * diffZ;
						if (perpDist2 <= 0 || perpDist2 >= distBtwnNodes)
							continue;

						nodeCount++;
						nodes.Add(node);
						dist[nodeCount - 1] = perpDist2;
					}
				}

				nodeCount++;
				nodes.Add(node2);
				dist[nodeCount - 1] = distBtwnNodes;

				//Sort by distance
				if (nodeCount > 2)
				{
					// A selection sort on the parallel dist and nodes lists orders them by
					// distance from node1. It is skipped when only the two end nodes are present.
					double _temp;
                    BaseNode _mTemp;
					int i, j, k;

					for (i = 0; i < nodeCount - 1; i++)
					{
						k = i;
						for (j = i + 1; j < nodeCount; j++)
						{
                            if (dist[k] > dist[j])
								k = j;
						}
						_temp = dist[i];
						dist[i] = dist[k];
						dist[k] = _temp;

						_mTemp = nodes[i];
						nodes[i] = nodes[k];
						nodes[k] = _mTemp;
					}
				}

				//Create ties between the nodes
				for (int i = 0; i < nodeCount - 1; i++)
				{
					// Same duplicate and refusal stops as in the screen-space routine. Ties made
					// before the stop are kept.
					if (nodes[i].Coords.Equals(nodes[i + 1].Coords, 0.01))
					{
						MessageBoxEnh.Show(strResources.stTieDuplHoles, strResources.stWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
					}

					SPTie newTie = SPTie.AddTie(nodes[i], nodes[i + 1], _Palette.CurrentSelector, bend);

					if (newTie == null)
					{
						MessageBoxEnh.Show(strResources.stTieInvalidTie, strResources.stWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
					}

					// Every forward tie of nodes[i] other than the new one is used as a template.
					// Each is continued from nodes[i + 1] by AutoConnect.
					if (auto)
					{
                        // The ties are copied first, because AutoConnect adds ties while this list
                        // is being walked.
                        List<SPTie> oldTies = new List<SPTie>();
						foreach(SPTie tie in nodes[i].ForwardTies)
						{
							if (tie != newTie)
							{
								oldTies.Add(tie);
							}
						}

						foreach (SPTie tie in oldTies)
						{
							AutoConnect(blast, nodes[i + 1], tie);
						}
					}

					//Suggest adjusting dummy height if it looks wrong
					if (nodes[i] is SPConnectionPoint && !(nodes[i + 1] is SPConnectionPoint) && (nodes[i] as SPConnectionPoint).HasHeightProblem(nodes[i + 1]))
					{
						bool process = false;
						if (!_AdjustHeight)
						{
							var result = MessageBoxEnh.Show(string.Format(strResources.stAdjustDummyZ, UnitsMgr.DisplayStrWithUnits(nodes[i].Coords.Z, UnitType.Distance, "F1")), strResources.stDummyZErr, MessageBoxButtons.YesNo, MessageBoxIcon.Question, new MessageBoxEnhButton[] { new MessageBoxEnhButton(strResources.stAll, (int)DialogResult.No, "", true, false) });
							if (result == (int)DialogResult.No)
								_AdjustHeight = true;
							if (result == (int)DialogResult.No || result == (int)DialogResult.Yes)
								process = true;
						}
						else
						{
							process = true;
						}

						if (process)
						{
							_Manager.EntityOwner.UndoManager.MarkForEditUndo(nodes[i]);
							(nodes[i] as SPConnectionPoint).AdjustHeight(nodes[i + 1]);
						}
					}

					// Dummy-height handling mirrors the screen-space routine, including the shared
					// "All" flag.
					if (nodes[i + 1] is SPConnectionPoint && (nodes[i + 1] as SPConnectionPoint).HasHeightProblem(nodes[i]))
					{
						bool process = false;
						int msgResult;

						if (!_AdjustHeight)
						{
							msgResult = MessageBoxEnh.Show(string.Format(strResources.stAdjustDummyZ, UnitsMgr.DisplayStrWithUnits(nodes[i + 1].Coords.Z, UnitType.Distance, "F1")), strResources.stDummyZErr, MessageBoxButtons.YesNo, MessageBoxIcon.Question, new MessageBoxEnhButton[] { new MessageBoxEnhButton(strResources.stAll, (int)DialogResult.No, "", true, false) });
							if (msgResult == (int)DialogResult.No)
								_AdjustHeight = true;
							if (msgResult == (int)DialogResult.No || msgResult == (int)DialogResult.Yes)
								process = true;
						}
						else
						{
							process = true;
						}

						if (process)
						{
							_Manager.EntityOwner.UndoManager.MarkForEditUndo(nodes[i + 1]);
							(nodes[i + 1] as SPConnectionPoint).AdjustHeight(nodes[i]);
						}
					}
				}
				// Returns true only when intermediate nodes were tied in.
				return nodeCount > 2;
			}
			catch
			{
				_Manager.EntityOwner.UndoManager.AbortTransaction();
				throw;
			}
			finally
			{
				if (_Manager.EntityOwner.UndoManager.InTransaction())
				{
					_Manager.EntityOwner.UndoManager.CommitTransaction();
				}
			}
		}

            
        /// <summary>
        /// Extends a tie pattern from startNode. It first follows exampleTie's chain to collect its
        /// ties in order, then gathers nodes ahead of startNode in the example's horizontal
        /// direction. It ties them one after another, stopping at the first node that already has
        /// ties.
        /// </summary>
        private void AutoConnect(SPUGBlast blast, BaseNode startNode, SPTie exampleTie)
        {
			// Follow the "chain" of ties to this point. 
			// End up with an ordered list. 

			List<T3DVector> coords = new List<T3DVector>();
			List<BaseNode> nodes = new List<BaseNode>();
			List<SPTie> ties = new List<SPTie>();

			SPTie currTie = exampleTie;
			T3DVector vec1 = new T3DVector();
			T3DVector vec2 = new T3DVector();
			bool finishedChain;
			
			//Go to the end of the "chain" of ties, using the same bearing as the example tie
			do
			{
				// Each pass moves to a forward tie of the current end node whose unit direction
				// has a dot product above 0.75 with the current one. That is within about 41
				// degrees. The loop ends when no such tie exists.
				finishedChain = true;
				ties.Add(currTie);

				vec1.AssignData(currTie.Node2.Coords);
				vec1.SubVector(currTie.Node1.Coords);
				vec1.Normalize();

				for (int i = 0; i < currTie.Node2.ForwardTies.Count; i++)
				{
					// Both directions are normalised, so the dot product compares only their
					// bearings.
					vec2.AssignData(currTie.Node2.ForwardTies[i].Node2.Coords);
					vec2.SubVector(currTie.Node2.ForwardTies[i].Node1.Coords);
					vec2.Normalize();

					//If 2 ties have similar bearing
					if (currTie.Node2.ForwardTies[i] is SPTie && vec1.DotProduct(vec2) > 0.75)
					{
						currTie = (SPTie)currTie.Node2.ForwardTies[i];
						finishedChain = false;
						break;
					}
				}
			}
			while (!finishedChain);

			// Translate/rotate to tie direction
			T3DTransform trans = new T3DTransform();
			// startNode becomes the origin. It then maps to Y = 0 and is never collected below.
			trans.Translate(-startNode.Coords.X, -startNode.Coords.Y, -startNode.Coords.Z);

			//Rotates to "look down" the example tie, using the azimuth
			T3DVector newTieDir = new T3DVector(exampleTie.Node2.Coords);
			newTieDir.SubVector(exampleTie.Node1.Coords);

			// Rotation uses only the horizontal angle of the example tie, so elevation differences
			// do not affect which nodes count as ahead.
			trans.RotateAboutZ(newTieDir.HorzAngle());
			trans.ReadyToUse();

			//go through all holes and calculate, horizontal distance from startNode - if within tolerance add holes to a list
			foreach (BaseNode node in blast.Nodes)
			{
				T3DVector newVec = trans.Transform(node.Coords);

				// Y is distance ahead along the rotated direction, and X is the sideways offset.
				if (newVec.Y > 0.1) //greater than zero is in the forwards direction. 0.1 added as this is >max tolerance
				{
					// Nodes are kept only within AutoConnectDist sideways of the line.
					if (Math.Abs(newVec.X) < BlastContext.Context.SPDefaultValues.AutoConnectDist)
					{
						nodes.Add(node);
						coords.Add(newVec);
					}
				}
			}


            // A selection sort orders the collected nodes by Y, so the nearest node ahead is tied
            // first.
            if (nodes.Count > 1)
			{
				//ORDER FROM CLOSEST
				//Sort by distance
				for (int i = 0; i < coords.Count - 1; i++)
				{
					int k = i;
					for (int j = i + 1; j < coords.Count; j++)
					{
						if (coords[k].Y > coords[j].Y)
						{
							k = j;
						}
					}
					T3DVector vectorTemp = coords[i];
					coords[i] = coords[k];
					coords[k] = vectorTemp;
					BaseNode nodeTemp = nodes[i];
					nodes[i] = nodes[k];
					nodes[k] = nodeTemp;
				}
			}

			// startNode is put in front so each pair (i, i + 1) forms the next tie of the chain.
			nodes.Insert(0, startNode);
			for (int i = 0; i < nodes.Count - 1; i++)
			{
				//if it already has a tie leave it alone
				if (nodes[i + 1].CountTies() > 0)
				{
					// The chain stops at the first node that already has a tie, so existing
					// connections are not extended over.
					break;
				}

				// Tie i copies the selector of the i-th tie of the followed chain. Once the chain
				// runs out, the last tie's selector is reused, and every tie takes the example
				// tie's bend.
				SPTie newTie = SPTie.AddTie(nodes[i], nodes[i + 1], ties[Math.Min(i,ties.Count - 1)].Selector, exampleTie.Bent);
			}
		}

		/// <summary>
		/// Create a class to hold the pair of node and their distance (primarily used for sorting purposes by node distance)
		/// </summary>
		private class NodeDistancePair : IComparable<NodeDistancePair>
		{
			public double Dist { get; set; }

			public BaseNode Node { get; set; }

			public NodeDistancePair(double dist, BaseNode node)
			{
				this.Dist = dist;
				this.Node = node;
			}

			public int CompareTo(NodeDistancePair other)
			{
				// Orders pairs by ascending distance for List.Sort in ConnectScreenCoordinates.
				return this.Dist.CompareTo(other.Dist);
			}
		}
		#endregion
	}
}
