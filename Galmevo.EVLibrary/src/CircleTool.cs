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
   /// This class defines a tool for drawing a circle
   /// </summary>
   public class CircleTool : BaseTool
   {
      /// <summary>
      /// The coordinates of the mouse start point (UI frame referential)
      /// </summary>
      private System.Drawing.Point _MouseStart;
      /// <summary>
      /// True if the tool is active
      /// </summary>
      private Boolean _Active;
      /// <summary>
      /// True if the fine mode has been checked
      /// </summary>
      private Boolean _FineMode;
      /// <summary>
      /// The coordinates of the circle center
      /// </summary>
      private T3DVector _StartCoords = new T3DVector();
      /// <summary>
      /// The coordinates of the circle end
      /// </summary>
      private T3DVector _CurrentCoords = new T3DVector();
      /// <summary>
      /// Constructor
      /// </summary>
      public CircleTool()
      {
         _ToolType = ToolMode.Design;
         _ToolName = Properties.strResources.stCircleTool;
         _ToolHint = Properties.strResources.stCircleToolHint;
      }
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="button">The button associated to this tool</param>
      public CircleTool(BarButtonItem button) : base(button)
      {
         _ToolType = ToolMode.Design;
         _ToolName = Properties.strResources.stCircleTool;
         _ToolHint = Properties.strResources.stCircleToolHint;
      }
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="button">The button associated to this tool</param>
      /// <param name="fineMode">True if the circle is in fine mode</param>
      public CircleTool(BarButtonItem button, Boolean fineMode) : base(button)
      {
         _ToolType = ToolMode.Design;
         _ToolName = Properties.strResources.stCircleTool;
         _ToolHint = Properties.strResources.stCircleToolHint;
         // Fine mode is only passed through to CircleClass when the entity is created.
         _FineMode = fineMode;
      }
      /// <summary>
      /// Returns the default cursor used by this tool
      /// </summary>
      public override Cursor Cursor
      {
         get
         {
            Stream s = new MemoryStream(Properties.Resources.PointTool);  // Same cursor as point tool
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
            // V and H lock the screen axes to the previous click, as in the arrow tool; grid
            // snapping applies only when no target was snapped to.
            T3DVector cur = _Manager.EditView.ScreenToWorld(new System.Drawing.Point(X, Y));
            if (!SnapToTarget(X, Y, cur))
               _Manager.EditView.SnapPointToGrid(cur);
            if (_Active)
            {
               // The radius point is taken from the snapped click, not from the unsnapped preview
               // built during MouseMove.
               _CurrentCoords.AssignData(cur);
               AddEntity();
               _Active = false;
               SetProgressStatus(0, "");
               _Manager.EditView.RefreshViewImmediate();
               // The end is reset to the center, so a later Finish or Close with no new entry sees
               // zero radius and adds nothing.
               _CurrentCoords.AssignData(_StartCoords);
            }
            else
            {
               // The first click fixes the center; the radius comes from the distance to the
               // second click.
               _StartCoords.AssignData(cur);
               _Active = true;
               _CurrentCoords.AssignData(cur);
               SetProgressStatus(0, Properties.strResources.stEndCircleTool);
            }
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
            // The preview point is not snapped, so the displayed radius can differ from what the
            // next snapped click commits.
            _Manager.EditView.ScreenToWorld(X, Y, _CurrentCoords);
            _Manager.EditView.RefreshViewImmediate();
            // The live readout shows the 3D distance from the center, which is the radius before
            // it is clamped.
            SetProgressStatus(0, String.Format(Properties.strResources.stEndCircleTool, UIEditControlsMgr.ShowMeasure("{0} {1}", T3DVector.Distance3D(_StartCoords, _CurrentCoords))));
         }
      }
      /// <summary>
      /// Close tool message
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      protected override void mnuClose_Click(Object sender, EventArgs e)
      {
         // The last value is set when closing tool
         AddEntity();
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
         _Active = false;
         _CurrentCoords.AssignData(_StartCoords);
         SetProgressStatus(0, "");
         _Manager.EditView.RefreshViewImmediate();
      }
      /// <summary>
      /// Finish entering message
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void mnuFinishEntry_Click(object sender, EventArgs e)
      {
         AddEntity();
         _Active = false;
         SetProgressStatus(0, "");
         _Manager.EditView.RefreshViewImmediate();
      }
      /// <summary>
      /// Adds the circle entity to the owner
      /// </summary>
      private void AddEntity()
      {
         // The radius is a full 3D distance, so points at different depths still make a circle of
         // that size in the screen plane.
         double ray = EVGeometricAlgor.Distance3D(_CurrentCoords, _StartCoords);
         // A radius under 0.01 is treated as no entry and nothing is added.
         if (ray < 0.01)
         {
            return;
         }
         // The radius is clamped into the CircleClass MIN_RADIUS to MAX_RADIUS range, so an
         // extreme drag yields a boundary-sized circle.
         ray = Math.Max(CircleClass.MIN_RADIUS, ray);
         ray = Math.Min(CircleClass.MAX_RADIUS, ray);
         _Manager.EntityOwner.UndoManager.BeginTransaction(Properties.strResources.stAddCircle);
         // The circle lies in the plane facing the current view, since ScreenNormal is read when
         // it is created.
         CircleClass ent = new CircleClass(_StartCoords, _Manager.EditView.ScreenNormal, ray, _Manager.EntityOwner.LayerManager.DefaultLayer, _FineMode);
         ent.Layer.Visible = true;
         _Manager.EntityOwner.AddEntity(ent, false);
         _Manager.EntityOwner.UndoManager.MarkForAddUndo(ent);
         _Manager.EntityOwner.UndoManager.CommitTransaction();
         _Manager.EditView.SetMouseRefPoint(_CurrentCoords);
         _Manager.EntityOwner.RefreshViews();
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
            _CurrentCoords.AssignData(_StartCoords);
            SetProgressStatus(0, "");
            _Manager.EditView.RefreshViewImmediate();
            SetProgressStatus(0, "");
         }
         else
         {
            // Without an entry in progress any cancel closes the tool, including the menu path,
            // which here never reaches this method.
            _Manager.CloseTool(this);
            _Manager.EditView.RefreshViewImmediate();
         }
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
            // Grip -1 means a join along the entity, with the point taken from the cursor;
            // otherwise the grip position is used.
            if (_TargetGrip == -1)
            {
               SetProgressStatus(0, Properties.strResources.stJoinPossible);
               T3DVector p = _Manager.EditView.ScreenToWorld(e.Location);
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
      /// <param name="glControl">GL control which sends the message</param>
      public override void AfterRender(EVOpenGLControl glControl)
      {
         if (_Active)
         {
            List<System.Drawing.Point> LinePoints = new List<System.Drawing.Point>
                        {
                            _Manager.EditView.WorldToScreen(_StartCoords),
                            _Manager.EditView.WorldToScreen(_CurrentCoords)
                        };
            // The preview shows only the radius segment from the center to the cursor, not the
            // circle.
            _Manager.EditView.DrawPolyline(LinePoints, 1);
         }
      }
      /// <summary>
      /// Whether tool is busy
      /// </summary>
      /// <returns>True if the tool is busy</returns>
      public override bool ToolBusy()
      {
         return _Active;
      }
   }
}
