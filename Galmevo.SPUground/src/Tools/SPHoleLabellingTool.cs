using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Collections.Generic;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using Calnoza.WinForms;
using Galmevo.EVLibrary;
using QuateLio;
using Galmevo.SPUground.Classes;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Tools
{
    /// <summary>
    /// Labels holes by click: a click on one hole gives it the workbox ID, a drag from one hole to
    /// another labels every visible hole along that line in order. Each label advances the workbox
    /// ID by its step.
    /// </summary>
    public class SPHoleLabellingTool : BaseTool
    {

        #region Working Workbox form

        private void mnuShowWorkbox_Click( object sender, EventArgs e )
        {
            if ( _Workbox == null )
                OnClick();
            else if ( !_Workbox.Visible )
                _Workbox.Show( AppUtils.MainForm );
        }

        public override void OnClick()
        {
            // The workbox is created on first use and kept until ClearProject, so its ID and step
            // survive closing and reopening the tool.
            if (_Workbox == null)
            {
                _Workbox = new Forms.HoleLabelWorkboxForm
                {
                    Owner = AppUtils.MainForm
                };
                // Links the form back to this tool; _HoleLabelWorkboxForm is only a cast view of
                // _Workbox.
                _HoleLabelWorkboxForm.Tool = this;
            }

            _Workbox.Show( AppUtils.MainForm );
	        SetProgressStatus( 0.0, strResources.stHoleLabelLeftLabel );

			(_Manager.EntityOwner as SPUGBlast).HoleVisibilityMgr.SetVisible( SPHoleVisibilityType.HoleLabels, true);
			base.EnsureLayerVisible( 2, true);

        }

	     Forms.HoleLabelWorkboxForm _HoleLabelWorkboxForm 
		{
			get { return _Workbox as Forms.HoleLabelWorkboxForm;}
        }
  
        #endregion

        public override void Closing()
        {
            // The workbox is hidden, not disposed, so OnClick can show it again with its values.
            if ( _Workbox != null )
                _Workbox.Hide();
        }

        #region Internal Data Structures

        private HoleLabellingState _ToolState;
        private readonly List<Point> _PolyCoords = new List<Point>();
        /// <summary>
        /// -32768 marks that no drag point has been recorded since the last completed label.
        /// </summary>
        private int _LastX = -32768, _LastY;
        private int _HoleX, _HoleY;
        private BaseHole _Hole1;
        private BarItem _ShowWorkboxMenu;
        private Form _Workbox;
        #endregion

        #region Default Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public SPHoleLabellingTool()
        {
            _ToolType = ToolMode.Blast;
            _ToolName = strResources.stHoleLabellingTool;
            _ToolHint = strResources.stHoleLabellingToolHint;
        }
	
        /// <summary>
        /// Construct a tool with the given button.
        /// </summary>
        /// <param name="button">The toolbar button used to activate the tool</param>
        public SPHoleLabellingTool( BarButtonItem button ) : base( button )
        {
            _ToolType = ToolMode.Blast;
            _ToolName = strResources.stHoleLabellingTool;
            _ToolHint = strResources.stHoleLabellingToolHint;
        }

        #endregion Default Constructors

        #region Public Standard Tool Interface
	
        /// <summary>
        /// Return the cursor for this tools used when the mouse is over the drawing area.
        /// </summary>
        public override Cursor Cursor {
            get{
                Stream strm = new MemoryStream(Resources.HoleLabel);
                return new Cursor( strm );
            }
        }

        /// <summary>
        /// Populate the given popup menu with menu items.
        /// </summary>
        /// <param name="popup">The popup to be populated with PopupLink objects.</param>
        public override void PopulatePopupMenu( PopupMenu /*!*/ popup)
        {
            // clear the popup menu
            popup.ClearLinks();

            BarItem item;

            // close the tool
            item = new BarButtonItem( _Manager._BarManager, strResources.stCloseTool );
            item.ItemClick += mnuClose_Click;
            popup.AddItem(item);

            popup.AddItem( _Manager._BarManager.Items["mnuViewAll"]);
            popup.AddItem(_Manager._BarManager.Items["mnuZoomAllTool"]);
            popup.AddItem(_Manager._BarManager.Items["mnuZoomInTool"]);
            popup.AddItem(_Manager._BarManager.Items["mnuZoomOutTool"]);
            popup.AddItem(_Manager._BarManager.Items["mnuUndoZoomTool"]);

            _ShowWorkboxMenu = new BarButtonItem( _Manager._BarManager, strResources.stShowLabelWB );
            _ShowWorkboxMenu.ItemClick += mnuShowWorkbox_Click;
            popup.AddItem( _ShowWorkboxMenu );

            // show close menu
            item = new BarButtonItem( _Manager._BarManager, strResources.stCloseMenu );
            popup.AddItem(item).BeginGroup = true;
        }

        public override void BeforePopup(PopupMenu menu)
        {
            if (_ShowWorkboxMenu != null && _Workbox != null)
            {
                // The show item is disabled while the workbox is already open.
                _ShowWorkboxMenu.Enabled = !_Workbox.Visible;
            }
        }

        public override void MouseClick(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Handle the mouse down event as the user clicks in the drawing area
        /// </summary>
        /// <param name="e"></param>
        public override void MouseDown( MouseEventArgs e )
        {
            // find the closest hole to the mouse
            BaseHole node = (SPUGEbsLeadinTool.FindNearestNode( _Manager, e.X, e.Y, true, false) as BaseHole);

            // States go EmptyState to Hole1Defined on press, to LabellingRow after a drag of more
            // than 4 pixels, to Hole2Defined on a press during the drag, and back to EmptyState on
            // release.
            switch ( _ToolState )
            {
                case HoleLabellingState.EmptyState:
                    if (node == null)
                        break;

                    // Ctrl-click copies the hole's ID into the workbox without labelling anything,
                    // so numbering can continue from an existing hole.
                    if (IsControlDown() && node != null)
                    {
                        // if control down then just update from selected hole
                        if ( _Workbox != null )
                            _HoleLabelWorkboxForm.HoleID = node.HoleID;
                    }
                    else
                    {
                        // set hole 1 to the found hole
                        _ToolState = HoleLabellingState.Hole1Defined;
                        _Hole1 = node;
                        // The press position is kept to tell a click from a drag and to anchor the
                        // drawn row line.
                        _HoleX = e.X;
                        _HoleY = e.Y;
                        SetProgressStatus(0.0, strResources.stRowLabelStart);
                    }
                    break;
				  
                case HoleLabellingState.LabellingRow:
                        // set hole 2
                    if ( node != null && node != null)
                    {
                        _ToolState = HoleLabellingState.Hole2Defined;
                    }
                    break;
            }
        }

        /// <summary>
        /// Handle the mouse move event as the user pans around the drawing area
        /// </summary>
        /// <param name="e"></param>
        public override void MouseMove( MouseEventArgs e )
        {
            switch ( _ToolState )
            {
                case HoleLabellingState.Hole1Defined:
                    // check if the mouse moved away from hole1... means we want to label a row
                    if ( Math.Abs(e.X - _HoleX) > 4 || Math.Abs(e.Y - _HoleY) > 4 )
                    {
                        // start row labelling
                        _ToolState = HoleLabellingState.LabellingRow;
                    }
                    break;
                case HoleLabellingState.LabellingRow:
                    // clear polygon selection
                    if (_LastX != -32768)
                    {
                        _PolyCoords.Clear();
                        _PolyCoords.Add( new Point(_HoleX, _HoleY) );
                        _PolyCoords.Add( new Point(_LastX, _LastY) );
                    }

                    // keep polygon
                    _PolyCoords.Clear();
                    _PolyCoords.Add( new Point(_HoleX, _HoleY) );
                    _PolyCoords.Add( new Point(e.X, e.Y) );
                    _LastX = e.X;
                    _LastY = e.Y;
                    // Immediate refresh makes the line follow the mouse while dragging.
                    _Manager.EditView.RefreshViewImmediate();
                    break;
            }
        }

        /// <summary>
        /// Handle the mouse upevent as the user clicks to select 2 holes for a bench
        /// </summary>
        /// <param name="e"></param>
        public override void MouseUp( MouseEventArgs e )
        {
            // find the closest hole
            BaseHole node = (SPUGEbsLeadinTool.FindNearestNode(_Manager, e.X, e.Y, true, false) as BaseHole);

            switch ( _ToolState )
            {
                case HoleLabellingState.Hole1Defined:
                    // update the hole if it has been selected from the last click
                    // ... indicating we do not want to do a row
                    if ( node != null && node != null)
                    {
                        // update start hole in the same way a group id is changed
                        _Manager.EntityOwner.UndoManager.BeginTransaction( strResources.stHoleLabelUndo );
                        _Manager.EntityOwner.UndoManager.MarkForEditUndo( _Hole1 );
                        // The ID goes in its own undo transaction, and timing is invalidated
                        // because timing output depends on hole IDs.
                        _Hole1.HoleID = _HoleLabelWorkboxForm.HoleID;
                        _Manager.EntityOwner.Invalidate( SPInvalidationSet.INVLD_TIMING );
                        _Manager.EntityOwner.UndoManager.CommitTransaction();

                        // change the ID in the workbox (Analogy: PC increment)
                        if ( _Workbox != null )
                        {
                            string newID = _HoleLabelWorkboxForm.HoleID;
                            // The step is converted to int before use; for example an ID ending in
                            // 5 with step 2 becomes the ID for the next hole.
                            newID = BaseHole.ChangeHoleIDHole( newID, Convert.ToInt32(_HoleLabelWorkboxForm.editStep.Value));
                            _HoleLabelWorkboxForm.HoleID = newID;
                        }
                        _Hole1.InvalidateDisplay();
                        _Manager.EntityOwner.RefreshViews();
                        _Manager.EntityOwner.IsDirty = true;

                        // reset the last mouse position
                        _LastX = -32768;
                    }
                    // The tool returns to EmptyState after any release here, even when no hole was
                    // found.
                    _ToolState = HoleLabellingState.EmptyState;
                    break;

                case HoleLabellingState.Hole2Defined: // labelling row
                    // make sure the mouse up is over a hole to signify end of row labelling
                    if (node != null && node != _Hole1)
                    {
                        SetRow( _Hole1, node );
                        _Manager.EntityOwner.RefreshViews();
                        _Manager.EntityOwner.IsDirty = true;

                        // reset the last mouse position
                        _LastX = -32768;
                        _ToolState = HoleLabellingState.EmptyState;
                        _Manager.EntityOwner.RefreshViews();
                    }
                    break;
            }
        }

        public override void AfterRender( EVOpenGLControl glControl )
        {
            if (_Manager == null || _Manager.EditView == null)
                return;

            if ( _ToolState == HoleLabellingState.LabellingRow )
            {
                // draw all selected pattern segments
                if (_PolyCoords.Count > 1)
                    glControl.DrawPolyline(_PolyCoords, 1);
            }
        }

        #endregion Public Standard tool interface

        #region Tool-specific Functions

        /// <summary>
        /// Label a row of holes.
        /// </summary>
        /// <param name="node1">The first hole for the row.</param>
        /// <param name="node2">The second hole for the row.</param>
        private void SetRow(BaseHole /*!*/ node1, BaseHole /*!*/ node2)
        {
            var owner = _Manager.EntityOwner as SPUGBlast;
            _Manager.EntityOwner.UndoManager.BeginTransaction( strResources.stHoleLabelRowUndo );

            // hole id list
            List<BaseHole> holeIDs = new List<BaseHole>();
            // Sized to all nodes so every hole on the line plus both ends fits.
            double[] projectionDists= new double[ owner.Nodes.Count ];

            int count = 0;
            double length = 0.0;

            // only do this if we have 2 different nodes...
            if (node1 != node2)
            {
                // hole 1 goes into the list with a distance of 0
                count++;
                holeIDs.Add( node1 );
                projectionDists[count-1] = 0.0;

                // find distance and direction between intervals
                double dx = node2.Coords.X - node1.Coords.X;
                double dy = node2.Coords.Y - node1.Coords.Y;
                double dz = node2.Coords.Z - node1.Coords.Z;
                length = Math.Sqrt(dx * dx + dy * dy + dz * dz);
                // If both holes share a position the direction is zeroed, so no other hole passes
                // the 0 to length test and only the two ends are labelled.
                if (length != 0.0)
                {
                    dx /= length;
                    dy /= length;
                    dz /= length;
                }
                else
                {
                    dx = dy = dz = 0.0;
                }
                // The cutoff is squared to compare directly with the squared perpendicular
                // distance below; an AutoConnectDist of 0.5 gives 0.25.
                double CUTOFF = Math.Pow(BlastContext.Context.SPDefaultValues.AutoConnectDist, 2.0);

                // for all nodes in the drawing but not node 1 or node 2, project the node's co-ords
                // onto the line defined by node1 and node2 and if the distance fits between node1 and node2
                // add this hole and its distance to the lists
                foreach ( BaseNode nodeX in owner.Nodes )
                {
                    if ( !(nodeX is BaseHole) )
                        continue;
                    BaseHole holeX = (nodeX as BaseHole);

                    if ( nodeX == node1 || nodeX == node2 || !holeX.IsVisible())
                        continue;

                    // use the line intersection formula to determine the distance
                    double sxy = holeX.Coords.X - node1.Coords.X;
                    double szx = holeX.Coords.Y - node1.Coords.Y;
                    double svz = holeX.Coords.Z - node1.Coords.Z;

                    // Squared length of the cross product of the offset with the unit direction,
                    // which is the squared distance from the hole to the line.
                    double crossSqr = Math.Pow(sxy * dy - szx * dx, 2.0) + Math.Pow(svz * dx - sxy * dz, 2.0) + Math.Pow(szx * dz - svz * dy, 2.0);

                    if (crossSqr > CUTOFF)
                        continue;

                    double dotPrd = sxy * dx+ szx * dy + svz * dz;

                    // Only holes that project strictly between hole 1 (0) and hole 2 (length) are
                    // kept; ends are added separately.
                    if ( dotPrd > 0.0 && dotPrd < length )
                    {
                        // hole is in the line
                        count++;
                        holeIDs.Add( holeX );
                        projectionDists[count-1] = dotPrd;
                    }
                }
            }

            // hole 2 goes at the end of the list with a distance of the length between hole 1 and 2
            count++;
            holeIDs.Add( node2 );
            // Hole 2 gets the full length, so after sorting it is labelled last.
            projectionDists[count-1] = length;

            // only sort if there is some actual need to do this...
            if ( count > 1 )
            {
                // sorting holes by projection distance
                for (int i=0; i< count-1; i++)
                {
                    // Selection sort on projection distance, moving the matching hole with each
                    // distance, so labels run from hole 1 toward hole 2.
                    int lowIndex = i;
                    for (int j=i+1; j<count; j++)
                    {
                        if ( projectionDists[lowIndex] > projectionDists[j])
                            lowIndex = j;
                    }

                    // swap values...
                    length = projectionDists[i];
                    projectionDists[i] = projectionDists[lowIndex];
                    projectionDists[lowIndex] = length;
                    BaseHole tempHole = holeIDs[i];
                    holeIDs[i] = holeIDs[lowIndex];
                    holeIDs[lowIndex] = tempHole;
                }
            }

            // set hole ids
            foreach ( BaseHole hole in holeIDs )
            {
                _Manager.EntityOwner.UndoManager.MarkForEditUndo( hole );

                // Each hole takes the current workbox ID, then the workbox advances by the step,
                // giving consecutive IDs along the row.
                hole.HoleID = _HoleLabelWorkboxForm.HoleID;
                if ( _Workbox != null )
                {
                    string newID = _HoleLabelWorkboxForm.HoleID;
                    newID = BaseHole.ChangeHoleIDHole( newID, Convert.ToInt32(_HoleLabelWorkboxForm.editStep.Value));
                    _HoleLabelWorkboxForm.HoleID = newID;
                }
                hole.InvalidateDisplay();
            }
            _Manager.EntityOwner.Invalidate( SPInvalidationSet.INVLD_TIMING );
            owner.UndoManager.CommitTransaction();
        }

        /// <summary>
        /// Clear project
        /// </summary>
        public override void ClearProject()
        {
            // Drops the workbox so the next OnClick builds a fresh one for the new project.
            _Workbox = null;
        }
        #endregion Tool-specific Functions
    }
}
