/*
 * Adds one plan-class rectangle to the owning entity set per activation. OnClick asks for a plan
 * class through frmAddPlanClass and closes the tool on cancel; the chosen plan supplies the
 * elevation and ID. A left press starts a drag, mouse moves resize _DragRect and redraw it, and
 * AfterRender draws the rectangle while dragging. On release, MarkPoint turns the rectangle's
 * screen corners into world extents and adds a new SPUGPlanClass on layer 72 inside an undo
 * transaction, then closes the tool.
 */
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
	public class SPUGPlanTool : BaseTool
	{
    private SPUGPlanClass _Plan;
    private bool _Dragging;
    private Point _MouseStart;
    private Rectangle _DragRect;


		/// <summary>
		/// Unlike the button constructor, this one sets no tool type, name or hint.
		/// </summary>
		public SPUGPlanTool()
			{
			}
		public SPUGPlanTool(BarButtonItem button) : base (button)
			{
			_ToolType = Galmevo.EVLibrary.ToolMode.Click;
			_ToolName = strResources.stPlanTool;
			_ToolHint = strResources.stPlanToolHint;
			}


		public override Cursor Cursor
			{
			get
				{
				Stream stream = new MemoryStream(Properties.Resources.PlanTool);
				return new Cursor(stream);
				}
			}
		public override void PopulatePopupMenu(PopupMenu popup)
			{
			popup.ClearLinks();
			BarItem Il = new BarButtonItem(_Manager._BarManager, strResources.stCloseTool);
			Il.ItemClick += new ItemClickEventHandler(mnuClose_Click);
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
		  if (!frmAddPlanClass.Execute(AppUtils.MainForm, out SPUGPlanClass plan))
				{
				_Manager.CloseTool(this);
				return;
				}
			_Plan = plan;
      EnsureLayerVisible(72, true);
      }

    public override void MouseDown(MouseEventArgs e)
      {
      if (e.Button == MouseButtons.Left)
        {
        _Dragging = true;
        _MouseStart = e.Location;
        _DragRect.Location = e.Location;
        }
      }

    public override void MouseMove(MouseEventArgs e)
      {
      if (_Dragging)
        {
        // Width and Height are signed offsets from the press point, so dragging up or left gives
        // negative values; for a press at (50,40) and a move to (20,90) they are -30 and 50.
        _DragRect.Width = e.Location.X - _MouseStart.X;
        _DragRect.Height = e.Location.Y - _MouseStart.Y;
        _Manager.EditView.RefreshViewImmediate();
        }
      }

    public override void MouseUp(MouseEventArgs e)
      {
      // _Dragging is set only in MouseDown, so a release without a left press adds nothing. A
      // click without movement still calls MarkPoint, with a zero-sized rectangle.
      if (_Dragging)
        {
        MarkPoint();
        }
      _Dragging = false;
      _DragRect = new Rectangle();
      _Manager.EditView.RefreshViewImmediate();
      }

    public override void Closing()
      {
      _Dragging = false;
      }

    public override void AfterRender(EVOpenGLControl glControl)
      {
      if (_Dragging)
        {
        _Manager.EditView.DrawSelectRectangle(_DragRect);
        }
      }

    private void MarkPoint()
      {
      _Manager.EntityOwner.UndoManager.BeginTransaction(strResources.stAddPlanClass);

      // The new plan goes on layer 72 and copies only the elevation and ID of the dialog's plan;
      // _Plan itself is not added.
      SPUGPlanClass plan = new SPUGPlanClass(_Manager.EntityOwner.LayerManager.LayerByID(72),
                                             _Plan.Elevation,
                                             _Plan.ID);
      // All four corners are converted, so the extents follow the dragged area whatever the sign
      // of Width and Height.
      plan.Extents.Include(_Manager.EditView.ScreenToWorld(new Point(_DragRect.Left, _DragRect.Top)));
      plan.Extents.Include(_Manager.EditView.ScreenToWorld(new Point(_DragRect.Right, _DragRect.Bottom)));
      plan.Extents.Include(_Manager.EditView.ScreenToWorld(new Point(_DragRect.Left, _DragRect.Bottom)));
      plan.Extents.Include(_Manager.EditView.ScreenToWorld(new Point(_DragRect.Right, _DragRect.Top)));
      plan.SetExtentsElevation();
      _Manager.EntityOwner.AddEntity(plan, false);
      _Manager.EntityOwner.UndoManager.MarkForAddUndo(plan);
      
      _Manager.EntityOwner.UndoManager.CommitTransaction();

      _Manager.EntityOwner.RefreshViews();
      _Manager.CloseTool(this);
      }
		}

}
