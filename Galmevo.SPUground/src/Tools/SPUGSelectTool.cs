/*
 * Extends the general select tool with context-menu items for working with the selected holes and
 * planes of a SPUGBlast. PopulatePopupMenu creates the items and stores them in fields.
 * BeforePopup then enables or shows them from the current selection, so it relies on
 * PopulatePopupMenu having run first. The ring and plane handlers call into the blast and show its
 * reasons text on failure. They post a NotificationProjectChanged whether or not the call
 * succeeded.
 */
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraBars;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPReporting;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using DevExpress.XtraEditors;

namespace Galmevo.SPUground.Tools
{
  #pragma warning disable 1591

    public class SPUGSelectTool : SelectTool
    {
    private BarItem _biCreateRingFromHoles;
    private BarItem _biCreatePlaneFromHoles;
    private BarItem _biAddHolesToRing;
    private BarItem _biEnterRingMode;
    private BarItem _biReloadHoles;
      private SPUGBlast Blast
      {
        get
          {
          return _Manager.EntityOwner as SPUGBlast;
          }
      }
      public SPUGSelectTool()
      {
      
      }

    public SPUGSelectTool(BarButtonItem button) : base(button)
      {
      }


    public override void PopulatePopupMenu(PopupMenu popup)
      {
      base.PopulatePopupMenu(popup);
      
      _biAddHolesToRing = new BarButtonItem(_Manager._BarManager, strResources.stAddHolesToRing);
      _biAddHolesToRing.ItemClick += mnuAddHolesToRing_Click;
      // BeginGroup starts a separate group after the items added by the base menu.
      popup.AddItem(_biAddHolesToRing).BeginGroup = true;
      _biCreateRingFromHoles = new BarButtonItem(_Manager._BarManager, strResources.stMakeRingFromSelected);
      _biCreateRingFromHoles.ItemClick += mnuCreateRingFromHoles_Click;
      popup.AddItem(_biCreateRingFromHoles);
      _biCreatePlaneFromHoles = new BarButtonItem(_Manager._BarManager, strResources.stMakePlaneFromSelected);
      _biCreatePlaneFromHoles.ItemClick += mnuCreatePlaneFromHoles_Click;
      popup.AddItem(_biCreatePlaneFromHoles);
      _biEnterRingMode = new BarButtonItem(_Manager._BarManager, strResources.stEnterRingMode);
      _biEnterRingMode.ItemClick += mnuEnterRingMode_Click;
      popup.AddItem(_biEnterRingMode);
      _biReloadHoles = new BarButtonItem(_Manager._BarManager, strResources.stReloadHoles);
      _biReloadHoles.ItemClick += mnuReloadHoles_Click;
      popup.AddItem(_biReloadHoles);

      }

    public override void BeforePopup(PopupMenu menu)
      {
      base.BeforePopup(menu);

      // Both items need only a non-empty selection; the plane item is left unchanged here.
      _biAddHolesToRing.Enabled = (_Manager.EntityOwner != null) && (_Manager.EntityOwner.SelectionCount > 0);
      _biCreateRingFromHoles.Enabled = (_Manager.EntityOwner != null) && (_Manager.EntityOwner.SelectionCount > 0);

      SPUGBasePlane plane = null;
      // Enter Ring Mode is shown only when exactly one entity is selected and it is a
      // SPUGBasePlane.
      if (Blast != null && Blast.SelectionCount == 1)
        plane = Blast.GetFirstSelected() as SPUGBasePlane;

      _biEnterRingMode.Visibility = IsVisible(plane != null);

      // show Reload Holes menu if any hole is selected
      bool onlyHoles = false;
      if (Blast != null)
      foreach(var obj in Blast.Selected())
        {
        // The loop stops at the first hole, so a mixed selection still shows the item.
        if (obj is SPUGHole)
          {
          onlyHoles = true;
          break;
          }
        }
      _biReloadHoles.Visibility = IsVisible(onlyHoles);
      }

    private void mnuAddHolesToRing_Click(object sender, ItemClickEventArgs e)
      {
      string reasons;
      if (!Blast.AddHolesToRing(out reasons))
        {
          XtraMessageBox.Show(reasons);
        }
      NotificationMgr.PostNotification(new NotificationProjectChanged());
      } // AddHolesToRing

    private void mnuCreateRingFromHoles_Click(object sender, ItemClickEventArgs e)
      {
      string reasons;

      // The same MakeRingFromSelected call builds either a ring or a plane, chosen by its last
      // argument: false here and true in the plane handler. A null result means failure.
      if (Blast.MakeRingFromSelected(out reasons,false) == null)
        {
          XtraMessageBox.Show(reasons);
        }
      NotificationMgr.PostNotification(new NotificationProjectChanged());
      } // RingFromHoles

    private void mnuCreatePlaneFromHoles_Click(object sender, ItemClickEventArgs e)
      {
      string reasons;

      if (Blast.MakeRingFromSelected(out reasons,true) == null)
        {
          XtraMessageBox.Show(reasons);
        }
      NotificationMgr.PostNotification(new NotificationProjectChanged());
      } // PlaneFromHoles

    private void mnuEnterRingMode_Click(object sender, ItemClickEventArgs e)
      {
      SPUGBasePlane plane = null;
      // The selection is checked again when the item is clicked rather than reusing BeforePopup's
      // result; without a single selected plane nothing is posted.
      if (Blast.SelectionCount == 1)
        plane = Blast.GetFirstSelected() as SPUGBasePlane;

      if (plane != null)
        {
        NotificationMgr.PostNotification(new NotificationEnterMode("RingView", plane));
        }
      }

    private void mnuReloadHoles_Click(object sender, ItemClickEventArgs e)
      {
      Blast.UndoManager.BeginTransaction(strResources.stUndoApplyRules);
      // All rule changes go into one undo transaction, and ApplyRules reports how many holes were
      // marked and moved. The message shows these counts after the views refresh, and
      // VerifyLoading runs after that.
      Blast.ApplyRules(false, out int holesMarked, out int holesMoved, true, true);
      Blast.UndoManager.CommitTransaction();
      Blast.RefreshViews();
      MessageBoxEnh.Show(string.Format(strResources.stApplyRulesResult, holesMarked, holesMoved));
      Blast.VerifyLoading();
      } // ReloadHoles

    /// <summary>
    /// Maps true to Always and false to Never.
    /// </summary>
    private DevExpress.XtraBars.BarItemVisibility IsVisible(bool b)
      {
      return b ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
      }

    }
}
