using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Entities;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using System.Drawing.Drawing2D;
using QuateLio;
using Galmevo.SPUground.Classes;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Tools
{
	/// <summary>
	/// The EBS Setting Tool.
	/// </summary>
	public class SPEBSSetTool: BaseTool
	{
		/// <summary>
		/// Docked toolbar that supplies the firing time to apply and owns the saved defaults; only
		/// set by the two-argument constructor, so OnClick and Closing need that constructor.
		/// </summary>
		private Forms.ucEBSToolBar _ToolBar; 

        public CoordsTransformDelegate _CoordsTransformDelegate;
        /// <summary>
        /// When set, replaces the built-in hole search and receives the hole-track setting as its
        /// second argument.
        /// </summary>
        public FindNearestNodeDelegate _FindNearestNodeDelegate { get; set; }

        /// <summary>
        /// Decides whether the collar/toe search also tests toe points; UseVisibility derives this
        /// from the current hole visibility.
        /// </summary>
        public CheckToesSelection CheckToesFromVisibility { get; set; } = CheckToesSelection.UseVisibility;
		
		/// <summary>
		/// The default constructor for this instance
		/// </summary>
		public SPEBSSetTool()
		{
			_ToolType = ToolMode.Blast;
			_ToolName = strResources.stEBSSetTool;
			_ToolHint = strResources.stEBSSetToolHint;
		}

		/// <summary>
		/// Constructs a tool with the give button.
		/// </summary>
		/// <param name="button">The toolbar button used to activate the tool</param>
		public SPEBSSetTool( BarButtonItem /*!*/ button, Forms.ucEBSToolBar /*!*/ toolbar ): base( button )
		{
			_ToolType = ToolMode.Blast;
			_ToolName = strResources.stEBSSetTool;
			_ToolHint = strResources.stEBSSetToolHint;

			_ToolBar = toolbar;
		}
		
		/// <summary>
		/// Return the cursor for this tools used when the mouse is over the drawing area.
		/// </summary>
		public override Cursor Cursor { 
			get {
				// Each read builds a new Cursor from the embedded resource, so callers get a fresh
				// object every time.
				Stream strm = new MemoryStream(Properties.Resources.SPEBSSetTool );
				return new Cursor( strm );
			}
		}
		
		/// <summary>
		/// Populate the given popup with menu items
		/// </summary>
		/// <param name="popup">The popup menu to be populated with link items</param>
		public override void PopulatePopupMenu( PopupMenu /*!*/ popup)
		{
			// clear the popup menu
			popup.ClearLinks();

			BarItem item;

			item = new BarButtonItem( _Manager._BarManager, strResources.stCloseTool );
			item.ItemClick += this.mnuClose_Click ;
			popup.AddItem( item );
			
			item = new BarButtonItem( _Manager._BarManager, strResources.stEBSOptionsMnu );
			item.ItemClick += mnuEBSOptions_Click;
			popup.AddItem( item );

			item = new BarButtonItem( _Manager._BarManager, strResources.stCloseMenu );
			popup.AddItem( item );
		}

		private void mnuEBSOptions_Click( object sender, EventArgs e )
		{
			AppSettingsMgr.EditData( "EBS" );
		}

		/// <summary>
		/// Local implementation for a tool responding to a click from the toolbar or menu bar.
		/// </summary>
		public override void OnClick()
		{
			base.OnClick();

			// Deck selection is switched off before Sync so the toolbar refreshes in whole-hole
			// mode.
			_ToolBar.UseDecks = false;
			_ToolBar.Sync();
			(_ToolBar.Parent.Parent as DockPanel).Visibility = DockVisibility.Visible;

			(_Manager.EntityOwner as IHoleVisibilityOwner).HoleVisibilityMgr.SetVisible( SPHoleVisibilityType.InholeNominal, true);

			(_ToolBar.Parent.Parent as DockPanel).Visibility = DockVisibility.Visible;

			// Layer 2 is forced visible so the holes being timed can be seen and clicked.
			base.EnsureLayerVisible( 2, true);

			// Tells listeners the tool is active and which hole view the toolbar is showing;
			// Closing posts false to match.
			NotificationMgr.PostNotification( new Classes.NotifyEBSToolState( _ToolBar.DisplayHoleView ) );
		}

		/// <summary>
		/// Handle the mouse Down to check if a hole was clicked on
		/// </summary>
		/// <param name="e"></param>
		public override void MouseDown(MouseEventArgs e)
		{
			// find the closest hole to the mouse
			BaseNode node = FindNearestNode( e.Location );

			// if no holes are close to the clicked point, do nothing
			if ( node == null )
				return;

			
			if ( e.Button == MouseButtons.Left )
			{
				BaseHole hole = node as BaseHole;
				if (hole != null)
				{
					// Shift-click picks up an existing time instead of writing one.
					if (IsShiftDown())
					{
						// set time to match the selected hole
						double time = (node as BaseHole).FirstEBSTime();
						// MAX_FIRING_TIME and negative values mean the hole has no usable time, so
						// the toolbar keeps its value.
						if (time != BaseNode.MAX_FIRING_TIME && time >= 0.0)
						{
							_ToolBar.SetTime( time );
						}
					}
					else
					{
						// Only underground holes have a ring; any other BaseHole gives null here
						// and skips the auto-timing check.
						SPUGBasePlane parentRing = (hole as SPUGHole)?.Ring;

						// set the hole's delay value to match the spin editor's
						_Manager.EntityOwner.UndoManager.BeginTransaction( strResources.stUndoEBSSet );

						// A ring under automatic timing would recalculate this hole's time, so
						// auto timing is switched off before a manual time is set.
						if ( parentRing != null && parentRing.AutoTiming )
						{
							if ( MessageBoxEnh.Show( strResources.stAutoEBSWarning, strResources.stAutoEBSWarnCaption, 
								MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel )
							{
								// Cancel leaves the ring and hole untouched and discards the open
								// undo transaction.
								_Manager.EntityOwner.UndoManager.AbortTransaction();
								return;
							}

							// The ring is marked before AutoTiming changes so undo restores
							// automatic timing along with the hole time.
							_Manager.EntityOwner.UndoManager.MarkForEditUndo( parentRing );
							parentRing.AutoTiming = false;
						}

						_Manager.EntityOwner.UndoManager.MarkForEditUndo( hole );

						// Manual programming always writes to horizon 0, whatever horizon was
						// active before.
						BlastContext.Context.ActiveHorizon = 0;

						hole.SetHorizonToManual(BlastContext.Context.ActiveHorizon);

						// GetNextTime is read once per click, so the toolbar can advance its value
						// for the next hole.
						hole.ProgramTime = _ToolBar.GetNextTime();
						_Manager.EntityOwner.UndoManager.CommitTransaction();

						// invalidate this entity
						hole.Invalidate( UndoOperation.UndoOperationType.ProgramEBS );
						// In-hole timing is recalculated after the commit, from the new program
						// time.
						hole.CalcInholeTiming();

						// invalidate some global display items
						_Manager.EntityOwner.Invalidate( SPInvalidationSet.INVLD_HOLEDATA );
						_Manager.EntityOwner.Invalidate( SPInvalidationSet.INVLD_TIMESEQUENCE );
						_Manager.EntityOwner.Invalidate( SPInvalidationSet.INVLD_TIMING );

						// refresh the views
						hole.Owner.RefreshViews();

						// Refreshes any hover readout so it shows the time just set.
						NotificationMgr.PostNotification( new NotifyMouseOverHole( hole ) );

					}
				}
			}
		}
		public override void MouseMove(MouseEventArgs e)
		{
			base.MouseMove (e);

			IHoleVisibilityOwner owner = _Manager.EntityOwner as IHoleVisibilityOwner;
			if (owner == null)
				return;

			// Empty space clears the hover readout; a non-hole node sends nothing.
			BaseNode node = FindNearestNode( e.Location );
			BaseHole hole = node as BaseHole;
			if (hole != null)
			{
				NotificationMgr.PostNotification( new NotifyMouseOverHole( hole ) );
			}

			if (node == null)
			{
				NotificationMgr.PostNotification( new NotifyMouseOverHole( null ) );
			}
		}

		/// <summary>
		/// Intercept the closing event from the base class to save the current values as the global settings.
		/// </summary>
		public override void Closing()
		{
			base.Closing ();

			// The toolbar's current values become the defaults for the next session.
			_ToolBar.SaveDefaults();

			(_ToolBar.Parent.Parent as DockPanel).Visibility = DockVisibility.Hidden;

			NotificationMgr.PostNotification( new Classes.NotifyEBSToolState( false ) );
		}

		/// <summary>
		/// Used to perform a search for a suitable node (which is visible at the current depth) to
		/// be added to the selection because it is near the position indicated.
		/// </summary>
		/// <param name="pt">The position to test for.</param>
		/// <returns>The node near the position or null.</returns>
		private BaseNode FindNearestNode( Point pt )
		{
			if ( _FindNearestNodeDelegate != null )
			{
				// The delegate gets the hole-track flag and does the whole search itself; the
				// built-in search is skipped.
				return _FindNearestNodeDelegate(pt, BlastContext.Context.SPDesignData.EBSToolSelectHoleTrack);
			}

			if ( !BlastContext.Context.SPDesignData.EBSToolSelectHoleTrack )
				return FindNearestNodeByCollarToe( pt );

			return FindNearestNodeByTrack( pt );
		}

		private BaseNode FindNearestNodeByCollarToe(Point pt)
		{
			bool checkToes;

			switch (CheckToesFromVisibility)
			{
				case CheckToesSelection.Always:
					{
						checkToes = true;
						break;
					}

				case CheckToesSelection.Never:
					{
						checkToes = false;
						break;
					}

				default:
					{
						// Toes are tested only when grade points show and collars are hidden, so
						// clicks go to the visible end of the hole.
						checkToes = 
							(_Manager.EntityOwner as SPUGBlast).HoleVisibilityMgr.IsVisible( SPHoleVisibilityType.GradePoint )
							&& !(_Manager.EntityOwner as SPUGBlast).HoleVisibilityMgr.IsVisible( SPHoleVisibilityType.HoleCollar );
						break;
					}
			}

			return SPUGEbsLeadinTool.FindNearestNode( _Manager, pt.X, pt.Y, false, checkToes );
		}

		private BaseHole FindNearestNodeByTrack(Point pt)
		{
			double closestDist = Double.MaxValue;
			BaseHole hole = null;
			float cx = 0, cy = 0;

			// Measures the screen distance from the click to each hole's collar-to-toe segment, so
			// the hole body can be clicked, not just its ends.
			foreach (var descHole in (_Manager.EntityOwner as INodeOwner).Nodes().OfType<BaseHole>())
			{
				// calculate distance from mouse click to the hole's visible line work
				if ( descHole.IsVisible() && !descHole.UnSelectable && descHole.IsFocussed())
				{
					WorldToScreen( descHole.Coords, out var x1, out var y1);
					WorldToScreen( descHole.ToePt, out var x2, out var y2);

					var dist = EVGeometricAlgor.FindClosestApproachSegment((float)pt.X, (float)pt.Y, x1, y1, x2, y2,
						ref cx, ref cy);

					if ( dist < closestDist )
					{
						closestDist = dist;
						hole = descHole;
					}
				}
			}
			// Only a hole within 4 pixels of the click counts; otherwise null.
			return (closestDist < 4.0 ? hole : null as BaseHole);
		}

		public void WorldToScreen(T3DVector /*!*/ p, out int x, out int y)
		{
			Point pt = _Manager.EditView.WorldToScreen(p);
			x = pt.X;
			y = pt.Y;
		}

		public void WorldToScreen(BaseNode /*!*/ node, ref int x, ref int y)
		{
			// Without a transform delegate the node's own coordinates are used; a null delegate
			// result leaves x and y unchanged.
			if (_CoordsTransformDelegate == null)
			{
				var pt1 = _Manager.EditView.WorldToScreen(node.Coords);
				x = pt1.X;
				y = pt1.Y;
			}
			else
			{
				var pt = _CoordsTransformDelegate(node, true);
				if (pt != null)
				{
					var pt1 = _Manager.EditView.WorldToScreen(pt);
					x = pt1.X;
					y = pt1.Y;
				}
			}
		}

	}
}
