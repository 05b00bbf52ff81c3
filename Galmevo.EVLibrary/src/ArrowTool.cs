using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraBars;
using OpenTK;
using System.Drawing;
using Galmevo.WinForms;
using QuateLio;
using Galmevo.EVLibrary.Entities;

namespace Galmevo.EVLibrary
{
   /// <summary>
   /// This class defines a tool for drawing arrow
   /// </summary>
   public class ArrowTool : BaseTool
   {
      /// <summary>
      /// The coordinates of the arrow start point (UI frame referential)
      /// </summary>
      private System.Drawing.Point _MouseStart;
      /// <summary>
      /// True if the tool is active
      /// </summary>
      private Boolean _Active;
      /// <summary>
      /// The coordinates of the arrow start (World referential)
      /// </summary>
      private readonly T3DVector _StartCoords = new T3DVector();
      /// <summary>
      /// The coordinates of the arrow end
      /// </summary>
      private readonly T3DVector _CurrentCoords = new T3DVector();
      /// <summary>
      /// The intermediate vector
      /// </summary>
      private readonly PolarVector _Vector = new PolarVector();
      /// <summary>
      /// Constructor
      /// </summary>
      public ArrowTool()
      {
         _ToolType = ToolMode.Design;
         _ToolName = Properties.strResources.stArrowTool;
         _ToolHint = Properties.strResources.stArrowToolHint;
      }
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="button">The button associated to this tool</param>
      public ArrowTool(BarButtonItem button) : base(button)
      {
         _ToolType = ToolMode.Design;
         _ToolName = Properties.strResources.stArrowTool;
         _ToolHint = Properties.strResources.stArrowToolHint;
      }
      /// <summary>
      /// Returns the default cursor used by this tool
      /// </summary>
      public override Cursor Cursor
      {
         get
         {
            Stream s = new MemoryStream(Properties.Resources.PointTool);  // Utilisation du même curseur que le point
            return new Cursor(s);
         }
      }
      /// <summary>
      /// Populates the popup menu displayed the the right mouse button click
      /// </summary>
      /// <param name="popup">The popup menu</param>
      public override void PopulatePopupMenu(PopupMenu popup)
      {
         popup.ClearLinks();
         BarItem item = new BarButtonItem(_Manager._BarManager, Properties.strResources.stCloseTool);
         item.ItemClick += new ItemClickEventHandler(mnuClose_Click);
         popup.AddItem(item);
         item = new BarButtonItem(_Manager._BarManager, Properties.strResources.stFinishEntry);
         item.ItemClick += new ItemClickEventHandler(mnuFinishEntry_Click);
         popup.AddItem(item);
         item = new BarButtonItem(_Manager._BarManager, Properties.strResources.stCancelEntry);
         item.ItemClick += new ItemClickEventHandler(mnuCancelEntry_Click);
         popup.AddItem(item);
         // Affichage dynamique des coordonnées
         _mnuCoords = new BarCheckItem(_Manager._BarManager, false);
         _mnuCoords.Caption = Properties.strResources.stCoordsBox;
         _mnuCoords.ItemClick += new ItemClickEventHandler(mnuCoords_Click);
         popup.AddItem(_mnuCoords);
         // Close menu
         item = new BarButtonItem(_Manager._BarManager, Properties.strResources.stCloseMenu);
         popup.AddItem(item);
      }
      /// <summary>
      /// Mouse down message
      /// </summary>
      /// <param name="e">Message parameters</param>
      public override void MouseDown(MouseEventArgs e)
      {
         if (e.Button == MouseButtons.Left)
         {
            T3DVector cur = new T3DVector();
            int X = e.X;
            int Y = e.Y;
            if (IsKeyPressed(Keys.V))
            {
               // Holding V locks the screen X to the previous click, so the point moves only
               // vertically on screen; this needs a prior click, and before the first one
               // _MouseStart is the default (0,0).
               X = _MouseStart.X;
            }
            if (IsKeyPressed(Keys.H))
            {
               // Holding H locks the screen Y to the previous click, giving a horizontal screen
               // constraint; holding both V and H pins the point to the last click location.
               Y = _MouseStart.Y;
            }
            _Manager.EditView.ScreenToWorld(X, Y, cur);
            // The grid snap applies only when no target was snapped to, so a click on a joinable
            // entity keeps the joined point.
            if (!SnapToTarget(X, Y, cur))
               _Manager.EditView.SnapPointToGrid(cur);
            if (_Active)
            {
               // The second click fixes the arrow end from the snapped point, not from the
               // unsnapped preview that MouseMove wrote into _CurrentCoords.
               _CurrentCoords.AssignData(cur);
               AddEntity();
               _Active = false;
               SetProgressStatus(0, "");
               _Manager.EditView.RefreshViewImmediate();
               // The new start is set to the end just placed, but _Active is already false, so the
               // next click still starts a fresh arrow at its own point.
               _StartCoords.AssignData(_CurrentCoords);
            }
            else
            {
               // _Vector only feeds the length and angle readout during MouseMove; the entity
               // itself is built from _StartCoords and _CurrentCoords.
               _Vector.AssignStart(cur);
               _StartCoords.AssignData(cur);
               _Active = true;
               _CurrentCoords.AssignData(cur);
               SetProgressStatus(0, Properties.strResources.stEndArrowTool);
            }
            // The raw screen location, not the snapped one, becomes the reference for the V and H
            // locks on the next move or click.
            _MouseStart = e.Location;
         }
      }
      /// <summary>
      /// Mouse move message
      /// </summary>
      /// <param name="e">Message parameters</param>
      public override void MouseMove(MouseEventArgs e)
      {
         if (_Active)
         {
            // Dropping the target during drag means a snap candidate is only picked up again by a
            // later MouseStill.
            _TargetObject = null;
            int X = e.X;
            int Y = e.Y;
            if (IsKeyPressed(Keys.V))
            {
               X = _MouseStart.X;
            }
            if (IsKeyPressed(Keys.H))
            {
               Y = _MouseStart.Y;
            }
            // The preview is neither grid- nor target-snapped, so the rubber band can differ
            // slightly from the point the next click commits.
            _Manager.EditView.ScreenToWorld(X, Y, _CurrentCoords);
            _Vector.AssignEnd(_CurrentCoords);
            _Manager.EditView.RefreshViewImmediate();
            // The vertical angle is shifted by pi/2 before display; for example a raw VertAngle of
            // pi/2 shows as 0.
            SetProgressStatus(0, UIEditControlsMgr.ShowVector("", _Vector.Length, _Vector.HorzAngle(), _Vector.VertAngle() - Math.PI / 2.0));
         }
      }
      /// <summary>
      /// Close tool message
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      protected override void mnuClose_Click(Object sender, EventArgs e)
      {
         _Active = false;
         _Manager.CloseTool(this);
         _Manager.EditView.RefreshViewImmediate();
      }
      /// <summary>
      /// Cancel entering message
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void mnuCancelEntry_Click(object sender, EventArgs e)
      {
         OnCancelEntry(false);
      }
      /// <summary>
      /// Cancel entering message
      /// </summary>
      /// <param name="esc">Escape key message</param>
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
      /// Finish entering message
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void mnuFinishEntry_Click(object sender, EventArgs e)
      {
         // This adds whatever preview segment is pending even when no entry is active; AddEntity
         // drops it only if it is shorter than 0.01.
         AddEntity();
         _Active = false;
         SetProgressStatus(0, "");
         _Manager.EditView.RefreshViewImmediate();
      }
      /// <summary>
      /// Adds the arrow entity to the owner
      /// </summary>
      private void AddEntity()
      {
         double arrowLength = EVGeometricAlgor.Distance3D(_CurrentCoords, _StartCoords);
         // Arrows under 0.01 world units are ignored, which covers a double click on the same
         // point or finishing with nothing drawn.
         if (arrowLength < 0.01)
         {
            return;
         }
         // Adding inside one undo transaction makes a single undo step remove the whole arrow.
         _Manager.EntityOwner.UndoManager.BeginTransaction(Properties.strResources.stAddArrow);
         ArrowClass ent = new ArrowClass(_StartCoords, _CurrentCoords, _Manager.EntityOwner.LayerManager.DefaultLayer);
         // The default layer is forced visible so the new arrow is not added to a hidden layer.
         ent.Layer.Visible = true;
         _Manager.EntityOwner.AddEntity(ent, false);
         _Manager.EntityOwner.UndoManager.MarkForAddUndo(ent);
         _Manager.EntityOwner.UndoManager.CommitTransaction();
         // The arrow end becomes the mouse reference point, so later relative input starts from
         // the tip.
         _Manager.EditView.SetMouseRefPoint(_CurrentCoords);
         _Manager.EntityOwner.RefreshViews();
      }
      /// <summary>
      /// Key down message
      /// </summary>
      /// <param name="e">Message parameters</param>
      public override void KeyDown(KeyEventArgs e)
      {
         if (_Manager != null && _Manager.EditView != null && _Manager.EntityOwner != null)
         {
            if (e.Control)
            {
               _Manager.EditView.ViewCursor = Cursor;
               SetProgressStatus(0, "");
            }
         }
      }
      /// <summary>
      /// Key up message
      /// </summary>
      /// <param name="e">Message parameters</param>
      public override void KeyUp(KeyEventArgs e)
      {
         if (_Manager != null && _Manager.EditView != null && _Manager.EntityOwner != null)
         {
            // The cross cursor comes back on Ctrl release only when a joinable snap target is
            // still held.
            if (!e.Control && AllowSnap && _TargetObject != null && _TargetObject != null && _TargetObject.CanJoin(_TargetGrip, null))
            {
               _Manager.EditView.ViewCursor = Cursors.Cross;
            }
            _Manager.EditView.RefreshViewImmediate();
         }
      }
      /// <summary>
      /// Before popup message
      /// </summary>
      /// <param name="menu">The popup menu displayed from right button</param>
      public override void BeforePopup(PopupMenu menu)
      {
         // _mnuCoords is created in PopulatePopupMenu, so that method must run before this one.
         _mnuCoords.Checked = _Manager.ShowCoordinates;
      }
      /// <summary>
      /// Displays potential join location during the stil state
      /// </summary>
      /// <param name="e">Message parameters</param>
      public override void MouseStill(MouseEventArgs e)
      {
         if (_Manager == null || _Manager.EditView == null || _Manager.EntityOwner == null)
         {
            return;
         }
         base.MouseStill(e);
         if (AllowSnap && _TargetObject != null && !IsControlDown() && _TargetObject.CanJoin(_TargetGrip, null))
         {
            _Manager.EditView.ViewCursor = Cursors.Cross;
            // Grip -1 means a join somewhere along the entity, so the join point is computed from
            // the cursor; otherwise the grip position itself is used.
            if (_TargetGrip == -1)
            {
               SetProgressStatus(0, Properties.strResources.stJoinPossible);
               T3DVector p = new T3DVector();
               _Manager.EditView.ScreenToWorld(e.Location.X, e.Location.Y, p);
               _TargetObject.Join(e.Location.X, e.Location.Y, _TargetGrip, ref p);
               _Manager.SetMouseRefPoint(p, true);
            }
            else
            {
               SetProgressStatus(0, Properties.strResources.stJoinPossibleGrip);
               _Manager.SetMouseRefPoint(_TargetObject.Entity.GetGrip(_TargetGrip), true);
            }
         }
      }
      /// <summary>
      /// After render message
      /// </summary>
      /// <param name="control">GL control which sends the message</param>
      public override void AfterRender(EVOpenGLControl control)
      {
         if (_Active)
         {
            List<System.Drawing.Point> LinePoints = new List<System.Drawing.Point>
                        {
                            _Manager.EditView.WorldToScreen(_StartCoords),
                            _Manager.EditView.WorldToScreen(_CurrentCoords)
                        };
            // The rubber band is drawn in screen space after the scene render, so it is never part
            // of the model.
            _Manager.EditView.DrawPolyline(LinePoints, 1);
         }
      }
      /// <summary>
      /// Whether tool is busy
      /// </summary>
      /// <returns></returns>
      public override bool ToolBusy()
      {
         // While a first point is held, the tool reports busy so the manager can treat the entry
         // as unfinished.
         return _Active;
      }
   }
}
