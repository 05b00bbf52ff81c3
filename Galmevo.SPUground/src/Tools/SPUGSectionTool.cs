/*
 * Draws a section line between two clicked points and adds it to the blast's focussed plan. The
 * first left click stores the start and sets _Active. Mouse moves then track the cursor into
 * _CurrentCoords and _Vector and show length and angles in the status bar, while AfterRender draws
 * a preview line. The second click, or Finish Entry, calls AddEntity, which wraps SectionClass
 * creation in an undo transaction, and _Active is then cleared; Cancel Entry and Close clear it
 * without adding anything. Holding V or H fixes the screen X or Y to that of the previous click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraBars;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Properties;
using Galmevo.WinForms;

namespace Galmevo.SPUground.Tools
{
  #pragma warning disable 1591
  public class SPUGSectionTool : BaseTool
    {
    /// <summary>
    /// Focussed plan taken from the blast in OnClick; it stays null when the owner is not a
    /// SPUGBlast, and AddEntity then adds nothing.
    /// </summary>
    private SPUGPlanClass _Plan;
    private bool _Active;
    private T3DVector _StartCoords = new T3DVector();
    private T3DVector _CurrentCoords = new T3DVector();
    /// <summary>
    /// Polar vector from the start to the cursor, used only for the status text.
    /// </summary>
    private PolarVector _Vector = new PolarVector();
    /// <summary>
    /// Screen location of the last left click, used by the V and H locks.
    /// </summary>
    private Point _MouseStart;

    
		public SPUGSectionTool()
			{
			_ToolType = Galmevo.EVLibrary.ToolMode.Click;
			_ToolName = strResources.stSectionTool;
			_ToolHint = strResources.stSectionToolHint;
			}
		public SPUGSectionTool(BarButtonItem button) : base (button)
			{
			_ToolType = Galmevo.EVLibrary.ToolMode.Click;
			_ToolName = strResources.stSectionTool;
			_ToolHint = strResources.stSectionToolHint;
			}

		public override Cursor Cursor
			{
			get
				{
				Stream stream = new MemoryStream(Properties.Resources.SectionTool);
				return new Cursor(stream);
				}
			}


    public override void PopulatePopupMenu(PopupMenu popup)
			{
			popup.ClearLinks();
			BarItem Il = new BarButtonItem(_Manager._BarManager, strResources.stCloseTool);
			Il.ItemClick += new ItemClickEventHandler(mnuClose_Click);
			popup.AddItem(Il);
			Il = new BarButtonItem(_Manager._BarManager, strResources.stFinishEntry);
			Il.ItemClick += new ItemClickEventHandler(mnuFinishEntry_Click);
			popup.AddItem(Il);
			Il = new BarButtonItem(_Manager._BarManager, strResources.stCancelEntry);
			Il.ItemClick += new ItemClickEventHandler(mnuCancelEntry_Click);
			popup.AddItem(Il);
			popup.AddItem(_Manager._BarManager.Items["mnuZoomAllTool"]);
			popup.AddItem(_Manager._BarManager.Items["mnuZoomInTool"]);
			popup.AddItem(_Manager._BarManager.Items["mnuZoomOutTool"]);
			popup.AddItem(_Manager._BarManager.Items["mnuUndoZoomTool"]);
			Il = new BarButtonItem(_Manager._BarManager, strResources.stCloseMenu);
			popup.AddItem(Il);
			}

		public override void OnClick()
			{
      SPUGBlast blast = _Manager.EntityOwner as SPUGBlast;
      _Plan = (blast != null) ? blast.FocussedPlan : null;
      EnsureLayerVisible(72, true);
      }

    public override void MouseDown(MouseEventArgs e)
      {
      if (e.Button == MouseButtons.Left)
        {
        T3DVector coords = new T3DVector();

        int eX = e.X;
        int eY = e.Y;
        // Example: with the previous click at (200,150) and the cursor at (240,310), holding V
        // gives the point (200,310) and holding H gives (240,150). Before any click, _MouseStart
        // is (0,0).
        if (IsKeyPressed(Keys.V))
          {
          eX = _MouseStart.X;
          }
        if (IsKeyPressed(Keys.H))
          {
          eY = _MouseStart.Y;
          }

        _Manager.EditView.ScreenToWorld(eX, eY, coords);
        // The point is snapped to a target, and to the grid only when no target was snapped to.
        if (!SnapToTarget(eX, eY, coords))
          _Manager.EditView.SnapPointToGrid(coords);

        if (_Active)
          {
          _CurrentCoords.AssignData(coords);
          AddEntity();
          _Active = false;
          SetProgressStatus(0, "");
          _Manager.EditView.RefreshViewImmediate();
          // Making the start equal the end means a later Finish Entry without a new first click
          // gives zero length and adds nothing.
          _StartCoords.AssignData(_CurrentCoords);
          }
        else
          {
          _Vector.AssignStart(coords);
          _StartCoords.AssignData(coords);
          _Active = true;
          _CurrentCoords.AssignData(coords);
          SetProgressStatus(0, strResources.stEndSectionTool);
          }
        // _MouseStart is updated only after the locks above have used its previous value.
        _MouseStart = e.Location;
        }
      }


    public override void MouseMove(MouseEventArgs e)
      {
      if (_Active)
        {
        // Moves convert the cursor without target or grid snapping, so the preview end can differ
        // from the snapped point that a click records.
        _TargetObject = null;
        int eX = e.X;
        int eY = e.Y;
        if (IsKeyPressed(Keys.V))
          {
          eX = _MouseStart.X;
          }
        if (IsKeyPressed(Keys.H))
          {
          eY = _MouseStart.Y;
          }
        _Manager.EditView.ScreenToWorld(eX, eY, _CurrentCoords);
        _Vector.AssignEnd(_CurrentCoords);
        _Manager.EditView.RefreshViewImmediate();
        // The vertical angle is shown less π/2 radians.
        SetProgressStatus(0,
                          UIEditControlsMgr.ShowVector("",
                                                       _Vector.Length,
                                                       _Vector.HorzAngle(),
                                                       _Vector.VertAngle() - Math.PI / 2));
        }
      }
    public override void AfterRender(EVOpenGLControl glControl)
    {
      if (_Active)
      {
        // draw section preview line
        List<Point> pointList = new List<Point> {
          _Manager.EditView.WorldToScreen(_StartCoords),
          _Manager.EditView.WorldToScreen(_CurrentCoords)
        };
        _Manager.EditView.DrawPolyline(pointList, 1);
      }
    }

      /// <summary>
      /// The tool counts as busy from the first click until the line is added, cancelled or the
      /// tool is closed.
      /// </summary>
      public override bool ToolBusy()
			{
			return _Active;
			}

    protected override void mnuClose_Click(object sender, EventArgs e)
    {
      // Clearing _Active first stops AfterRender from drawing the preview once the tool closes.
      _Active = false;
      _Manager.CloseTool(this);
      _Manager.EditView.RefreshViewImmediate();
    }

    private void mnuCancelEntry_Click(object sender, EventArgs e)
      {
      OnCancelEntry(false);
      }


    public override void OnCancelEntry(bool esc)
    {
      if (_Active)
      {
        _Active = false;
        SetProgressStatus(0, "");
        _Manager.EditView.RefreshViewImmediate();
      }
    }

    private void mnuFinishEntry_Click(object sender, EventArgs e)
      {
      // The end point is whatever the last mouse move set, with no snapping.
      AddEntity();
      _Active = false;
      SetProgressStatus(0, "");
      _Manager.EditView.RefreshViewImmediate();
      }

    private void AddEntity()
      {
      double length = EVGeometricAlgor.Distance3D(_CurrentCoords, _StartCoords);
      // Lines shorter than 0.01 in world units are dropped, so a double click on one spot adds
      // nothing; without a plan in view (the blast's FocussedPlan) nothing is added either.
      if (length < 0.01 || _Plan == null)
        {
        return;
        }

      _Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stAddSection);
      // The plan is marked for edit undo before AddSection, so the undo records it as it was
      // before the section was added.
      _Manager.EntityOwner.UndoManager.MarkForEditUndo(_Plan);

      SectionClass section = new SectionClass(_Plan, _StartCoords, _CurrentCoords);
      _Plan.AddSection(section);
      _Manager.EntityOwner.UndoManager.CommitTransaction();
      _Manager.EditView.SetMouseRefPoint(_CurrentCoords);
      _Manager.EntityOwner.RefreshViews();
      }

    public override void KeyDown(KeyEventArgs e)
      {
      if ((_Manager != null) && (_Manager.EditView != null) && (_Manager.EntityOwner != null) && e.Control)
        {
        // A key press with Ctrl down puts back the tool's cursor and clears the status text.
        _Manager.EditView.ViewCursor = Cursor;
        SetProgressStatus(0, "");
        }
      }

    public override void KeyUp(KeyEventArgs e)
      {
      if ((_Manager != null) && (_Manager.EditView != null) && (_Manager.EntityOwner != null))
        {
        // The cross cursor is shown only when Ctrl is released, snapping is allowed and the
        // current target can join at _TargetGrip; the view is redrawn either way.
        if (!e.Control && AllowSnap &&
            (_TargetObject != null) &&
            (_TargetObject != null) && _TargetObject.CanJoin(_TargetGrip, null))
          {
          _Manager.EditView.ViewCursor = Cursors.Cross;
          }

        _Manager.EditView.RefreshViewImmediate();
        }
      }

		}
}
