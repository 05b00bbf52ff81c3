/*
 * Lets the user click near a hole or other node in the edit view and passes that node to
 * SPUGIkonLeadin.AddToNode for the owning SPUGBlast. The views are refreshed only when that call
 * reports success. MouseDown calls the private FindNearestNode, which either defers to an injected
 * delegate or runs the static screen-space search. That search keeps the node with the smallest
 * squared pixel distance to the click. When toes are checked, it tests each hole's collar, its toe
 * point and the collar-to-toe line on screen. CheckToesFromVisibility decides whether toes count,
 * and by default it follows the blast's grade-point and collar visibility.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Calnoza.Utils;
using Calnoza.WinForms;
using DevExpress.XtraBars;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPReporting;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using DevExpress.XtraEditors;
using Newtonsoft.Json;


#pragma warning disable 1591

namespace Galmevo.SPUground.Tools
{
public class SPUGEbsLeadinTool : BaseTool
	{
    /// <summary>
    /// Half-width in screen pixels of the square pick box; a point is a candidate only when both
    /// its X and Y offsets from the click are strictly below 16.
    /// </summary>
    const int HOLE_SELECT_BOXSIZE = 16;

    public CheckToesSelection CheckToesFromVisibility { get; set; } = CheckToesSelection.UseVisibility;

    /// <summary>
    /// When set, this replaces the built-in search entirely; it is called with the click point and
    /// false, and the toe setting worked out in FindNearestNode is not passed to it.
    /// </summary>
    public FindNearestNodeDelegate _FindNearestNodeDelegate { get; set; } = null;

    public SPUGEbsLeadinTool()
      {
        _ToolType = Galmevo.EVLibrary.ToolMode.Click;
        _ToolName = strResources.stEBSLeadinTool;
        _ToolHint = strResources.stEBSLeadinToolHint;
      }

    public SPUGEbsLeadinTool(BarButtonItem button) : base(button)
      {
        _ToolType = Galmevo.EVLibrary.ToolMode.Click;
        _ToolName = strResources.stEBSLeadinTool;
        _ToolHint = strResources.stEBSLeadinToolHint;
      }

    public override Cursor Cursor
      {
      get
        {
        // A new Cursor is built from the embedded resource bytes on every read of this property.
        Stream stream = new MemoryStream(Properties.Resources.SPEBSLeadin);
        return new Cursor(stream);
        }
      }

      
     public override void PopulatePopupMenu(PopupMenu popup)
      {
      popup.ClearLinks();
      BarItem Il = new BarButtonItem(_Manager._BarManager, strResources.stCloseTool);
      Il.ItemClick += mnuClose_Click;
      popup.AddItem(Il);
      Il = new BarButtonItem(_Manager._BarManager, strResources.stCloseMenu);
      popup.AddItem(Il);
      }

      public override void MouseDown(MouseEventArgs e)
      {
      if (e.Button == MouseButtons.Left)
        {
        BaseNode node = FindNearestNode(e.Location);
        // AddToNode receives the owner cast to SPUGBlast, and the views are refreshed only when it
        // returns true.
        if ((node != null) && SPUGIkonLeadin.AddToNode(_Manager.EntityOwner as SPUGBlast, node))
          {
          _Manager.EntityOwner.RefreshViews();
          }
        }
      }

			public override void OnClick()
			{
			EnsureLayerVisible(13, false);
			EnsureLayerVisible(2, true);
			}


      private void mnuID_Click(object sender, EventArgs e)
      {
      }

    private BaseNode FindNearestNode(Point pt)
      {
      bool checkToes;
      switch (CheckToesFromVisibility)
        {
        case CheckToesSelection.Always:
          checkToes = true;
          break;

        case CheckToesSelection.Never:
          checkToes = false;
          break;

        default:
        case CheckToesSelection.UseVisibility:
          // With UseVisibility, toes are tested only when grade points are shown and collars are
          // hidden.
          checkToes = (_Manager.EntityOwner as SPUGBlast).HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.GradePoint) &&
                   !(_Manager.EntityOwner as SPUGBlast).HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleCollar);
          break;
        }

      return _FindNearestNodeDelegate != null ?
                  _FindNearestNodeDelegate(pt, false) :
                  FindNearestNode(_Manager, pt.X, pt.Y, false, checkToes);

      }

    public static BaseNode FindNearestNode(ToolManager mgr, int x, int y, bool holesOnly, bool checkToes)
      {
      return FindNearestNode(mgr.EntityOwner as INodeOwner, mgr.EditView, x, y, holesOnly, checkToes);
      }

    public static BaseNode FindNearestNode(INodeOwner entityOwner, IEditView editView, int x, int y, bool holesOnly, bool checkToes)
      {
      double best = double.MaxValue;
      BaseNode nearest = null;

      // Only visible, selectable, focussed nodes are considered, and when holesOnly is set any
      // node that is not a BaseHole is skipped. Ties keep the node met first, since each test uses
      // a strict less-than.
      foreach (BaseNode entity in entityOwner.Nodes())
        {
        if (entity.IsVisible() && !entity.UnSelectable && entity.IsFocussed())
          {
          BaseHole hole = entity as BaseHole;
          if ((hole == null) && holesOnly)
            {
            continue;
            }
          float createX = 0, createY = 0;
          if (editView.WorldToScreen(entity.Coords, out createX, out createY))
            {
            if ((Math.Abs(createX - x) < HOLE_SELECT_BOXSIZE) && (Math.Abs(createY - y) < HOLE_SELECT_BOXSIZE))
              {
              // Example: a click at (100,100) with the collar drawn at (110,105) gives offsets of
              // 10 and 5, which pass the box test, and a squared distance of 100 + 25 = 125.
              double distance = Math.Pow(Convert.ToDouble(x - createX), 2) + Math.Pow(Convert.ToDouble(y - createY), 2);
              if (distance < best)
                {
                best = distance;
                nearest = entity;
                }
              }
            // The toe and line tests run only when the collar itself projected onto the screen,
            // since they sit inside that branch.
            if ((hole != null) && checkToes)
              {
              // check grade point
              float toeX = 0, toeY = 0;
              if (editView.WorldToScreen(hole.ToePt, out toeX, out toeY))
                {
                if ((Math.Abs(toeX - x) < HOLE_SELECT_BOXSIZE) && (Math.Abs(toeY - y) < HOLE_SELECT_BOXSIZE))
                  {
                  double distance = Math.Pow(Convert.ToDouble(x - toeX), 2) + Math.Pow(Convert.ToDouble(y - toeY), 2);
                  if (distance < best)
                    {
                    best = distance;
                    nearest = entity;
                    }
                  }
                // check line, use mouse
                float px = 0, py = 0;
                // The distance to the collar-to-toe segment must lie within the pick box size, so a
                // click near any part of a drawn hole can pick it. It is squared before being
                // compared against the squared point distances held in best.
                double distToLine = EVGeometricAlgor.FindClosestApproachSegment(x, y, createX, createY, toeX, toeY, ref px, ref py);
                if ((distToLine < HOLE_SELECT_BOXSIZE) && (distToLine * distToLine < best))
                  {
                  best = distToLine * distToLine;
                  nearest = entity;
                  }
                }
              }
            }
          }
        }

      return nearest;
      }
    }


}
