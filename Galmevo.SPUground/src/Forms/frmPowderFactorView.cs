/*
 * Shows a powder factor heatmap for one ring of a blast, with the ring's holes and charges drawn
 * over it. A ring is chosen when the form becomes visible, when a ring is picked in a tree list,
 * or when a mode-enter notification targets a ring. SetRing then cancels any running worker,
 * clears the heatmap and starts an SPUPowderFactorThread on a new thread, which sends extents and
 * grid data back through SetExtents and ReportProgress. The heatmap's ScaleFactor comes from the
 * ring burden spin, the rock density when powder factor is per tonne, and a unit conversion when
 * units aren't metric. A user close only hides the form, so it stays registered as an observer
 * until ForceClose or another close reason ends it.
 */
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.EVLibrary.Classes;
using Galmevo.EVLibrary.Clipper;
using Galmevo.SPUground.Calculations;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using QuateLio;
using Galmevo.WinForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Galmevo.SPUground.Forms
{
  public partial class frmPowderFactorView : DevExpress.XtraEditors.XtraForm, INotifyObserver, IFormTranslationCheck, IFloatingWindow, IDataView
  {
    /// <summary>
    /// Passed as the grid dimension to every SPUPowderFactorThread started by SetRing.
    /// </summary>
    private const int GRID_DIMENSION = 60;

    /// <summary>
    /// Blast whose header supplies the rock density label, set by Execute, the Blast property or
    /// DataOwner.
    /// </summary>
    private Galmevo.SPUground.Classes.SPUGBlast _Project = null;
    /// <summary>
    /// Ring now shown; while null, SetScaleFactor uses 1 and AfterRender draws nothing.
    /// </summary>
    private SPUGRingClass _Ring = null;
    /// <summary>
    /// Most recent worker; SetRing replaces it and the old one is only flagged for cancellation.
    /// </summary>
    private SPUPowderFactorThread _WorkerThread = null;
    private readonly UserInterfacePrefsMgr _UIPrefs;
    /// <summary>
    /// Set by ForceClose so FormClosing lets the form really close instead of hiding it.
    /// </summary>
    private bool _ForcedClose = false;
    /// <summary>
    /// Set by ShowTranslationView; makes Load skip all setup.
    /// </summary>
    private bool _TransCheck = false;

    public Galmevo.SPUground.Classes.SPUGBlast Blast
    {
      get
      {
        return _Project;
      }
      set
      {
        _Project = value;
      }
    }

    /// <summary>
    /// Show modally.
    /// </summary>
    public static bool Execute(IWin32Window parent, Galmevo.SPUground.Classes.SPUGBlast project)
    {
      // Returns true only when the dialog ends with OK; the using block disposes the form
      // afterwards.
      using (frmPowderFactorView frm = new frmPowderFactorView())
      {
        frm._Project = project;
        if (frm.ShowDialog(parent) == DialogResult.OK)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Default key for UniqueID; the UniqueID setter can overwrite it.
    /// </summary>
    private string UNIQUE_ID = "Powder factor view";

    public frmPowderFactorView()
    {
      InitializeComponent();

      // The preferences manager is given this form; FormClosing saves it on every close, hidden or
      // real.
      _UIPrefs = new UserInterfacePrefsMgr(this);
    }

    private void frmPowderFactorView_Load(object sender, EventArgs e)
    {
      // In translation-check mode, nothing below runs: no observer registration, no unit labels
      // and no scale setup.
      if (_TransCheck) return;
      _UIPrefs.RememberForm(); //Before adding the delegate for form resizing
      UIEditControlsMgr.SetUIEditors(this);
      // Paired with UnRegisterObserver in FormClosing, which runs only on a real close.
      NotificationMgr.RegisterObserver(this);

      labelUnitStr1.Text = UnitsMgr.UnitStr(UnitType.UT_LENGTH);
      labelUnitStr2.Text = UnitsMgr.UnitStr(UnitType.UT_DENSITY);
      // The density label reads _Project's header, while the enabled states and heatmap units
      // below read BlastContext.Context's header.
      labelRockDensity.Text = UnitsMgr.Convert(_Project.BlastHeader.RockDensity, UnitType.UT_DENSITY).ToString("F2");
      // The density labels are enabled only for per-tonne powder factor, the only case in which
      // SetScaleFactor uses rock density.
      labelControl2.Enabled = BlastContext.Context.BlastHeader.PowderFactorAsPerTonne;
      labelRockDensity.Enabled = BlastContext.Context.BlastHeader.PowderFactorAsPerTonne;
      labelUnitStr2.Enabled = BlastContext.Context.BlastHeader.PowderFactorAsPerTonne;

      heatmapControl1.Units = BlastContext.Context.BlastHeader.PowderFactorAsPerTonne ? UnitsMgr.UnitStr(UnitType.UT_POWDERFACTOR_MASS) : UnitsMgr.UnitStr(UnitType.UT_POWDERFACTOR);

      // _Ring may still be null here, and then SetScaleFactor resets ScaleFactor to 1.
      SetScaleFactor();
      SetControls();
      UpdateEnableState();
    }

    private void frmPowderFactorView_VisibleChanged(object sender, EventArgs e)
    {
      // On becoming visible, shows the blast's focussed ring; a null project, a null focus or a
      // non-ring focus keeps the current ring.
      if (Visible)
      {
        SPUGRingClass ring;
        ring = _Project?.FocussedRing as SPUGRingClass;
        if (ring is object)
          SetRing(ring);
      }
      UpdateEnableState();
    }

    private void frmPowderFactorView_FormClosing(object sender, FormClosingEventArgs e)
    {
      _UIPrefs.Save();

      // A user close without ForceClose clears the heatmap, cancels the close and hides the form,
      // so it can be shown again with its registration intact.
      if (e.CloseReason == CloseReason.UserClosing && !_ForcedClose)
      {
        heatmapControl1.Clear();
        e.Cancel = true;
        Hide();
        Owner.Focus();
      }
      else
        NotificationMgr.UnRegisterObserver(this);
    }

    /// <summary>
    /// Call this to positively close this dialog.
    /// </summary>
    public void ForceClose()
    {
      // The flag must be set before Close, because FormClosing reads it.
      _ForcedClose = true;
      Close();
    }

    #region IFloatingWindow implementation

    public string Caption
    {
      get
      {
        // The getter always returns the resource string; the setter only changes the form's Text.
        return strResources.stPowderFactorView;
      }
      set
      {
        Text = value;
      }
    }

    public string SubCaption
    {
      get
      {
        return string.Empty;
      }
    }

    public System.Drawing.Bitmap SmallImage
    {
      get
      {
        return Resources.icon_2D_view_V3_16_x_16;
      }
    }
    public System.Drawing.Bitmap LargeImage
    {
      get
      {
        return Resources.icon_2D_view_V3_32_x_32;
      }
    }
    public ToolManager ToolManager
    {
      get
      {
        // No tool manager is provided; assigned values are ignored.
        return null;
      }
      set
      {
      }
    }
    public string UniqueID
    {
      get
      {
        return UNIQUE_ID;
      }
      set
      {
        UNIQUE_ID = value;
      }
    }

    #endregion IFloatingWindow implementation

    #region IDataView implementation

    public IEntityOwner DataOwner
    {
      get { return _Project; }
      // Goes through SetDataOwner, which also unlocks the bins.
      set { SetDataOwner(value); }
    }

    public void Update(IInvalidationSet mask)
    {
      // Only a selection invalidation repaints the heatmap; all other masks are ignored.
      if (mask.IsInvalid(SPInvalidationSet.INVLD_SELECTION))
      {
        heatmapControl1.Refresh();
      }
    }

    public void RefreshView()
    {
      heatmapControl1.Refresh();
    }

    private void RingsTreeList_GetSelectImage(object sender, DevExpress.XtraTreeList.GetSelectImageEventArgs e)
    {
      // Root nodes get image 1, groups and plans 0, base planes, unassigned rings and sections 2;
      // other tags keep the default index.
      if (e.Node.Level == 0)
      {
        e.NodeImageIndex = 1;
      }
      else if (e.Node.Tag is SPUGGroup)
      {
        e.NodeImageIndex = 0;
      }
      else if (e.Node.Tag is SPUGBasePlane || e.Node.Tag is UnassignedRing)
      {
        e.NodeImageIndex = 2;
      }
      else if (e.Node.Tag is SPUGPlanClass)
      {
        e.NodeImageIndex = 0;
      }
      else if (e.Node.Tag is Galmevo.SPUground.Classes.SectionClass)
      {
        e.NodeImageIndex = 2;
      }
    }

    private void RingsTreeList_GetStateImage(object sender, DevExpress.XtraTreeList.GetStateImageEventArgs e)
    {
      // Same mapping as the select-image handler, applied to state images.
      if (e.Node.Level == 0)
      {
        e.NodeImageIndex = 1;
      }
      else if (e.Node.Tag is SPUGGroup)
      {
        e.NodeImageIndex = 0;
      }
      else if (e.Node.Tag is SPUGBasePlane || e.Node.Tag is UnassignedRing)
      {
        e.NodeImageIndex = 2;
      }
      else if (e.Node.Tag is SPUGPlanClass)
      {
        e.NodeImageIndex = 0;
      }
      else if (e.Node.Tag is Galmevo.SPUground.Classes.SectionClass)
      {
        e.NodeImageIndex = 2;
      }
    }

    private void RingsTreeList_SelectionChanged_1(object sender, EventArgs e)
    {
      DevExpress.XtraTreeList.TreeList treeList = sender as DevExpress.XtraTreeList.TreeList;
      // The ring is taken from the node under the mouse cursor, not from the tree's focused node;
      // if no ring node is there, the ring stays the same.
      var hit = treeList.CalcHitInfo(treeList.PointToClient(Control.MousePosition));

      if (hit.Node != null)
      {
        SPUGRingClass ring = hit.Node.Tag as SPUGRingClass;
        if (ring != null)
          SetRing(ring);
      }

      Invalidate();
    }

    private void RingsTreeList_SelectionChanged(object sender, EventArgs e)
    {
      UpdateEnableState();
    }

    #endregion IDataView implementation

    private void SetDataOwner(IEntityOwner entityOwner)
    {
      // An owner that isn't an SPUGBlast leaves _Project null; a new owner always starts with bins
      // unlocked.
      _Project = entityOwner as Galmevo.SPUground.Classes.SPUGBlast;
      btnLockBins.Checked = false;
      heatmapControl1.BinsLocked = false;
    }

    private void SetScaleFactor()
    {
      if (_Ring is null)
      {
        heatmapControl1.ScaleFactor = 1.0;
        heatmapControl1.Invalidate();
      }
      else
      {
        // The spin holds display units, so the value is converted back to internal length first.
        double ringBurden = UnitsMgr.ConvertExternal(Convert.ToDouble(spinRingBurden.Value), UnitType.UT_LENGTH);
        var header = (_Ring.Owner as Galmevo.SPUground.Classes.SPUGBlast).BlastHeader as BlastHeader;
        double powderFactorUnits = header.PowderFactorAsPerTonne ? 1.0 / header.RockDensity : 1.0; // to convert to same units, need to adjust the height of the bench by rock density
        if (UnitsMgr.IsMetric)
        {
          // Example: burden 2.5, per tonne with density 2.5 gives (1 / 2.5) / 2.5 = 0.16; per
          // volume it would be 1 / 2.5 = 0.4. A zero burden gives an infinite double rather than
          // an exception.
          heatmapControl1.ScaleFactor = powderFactorUnits / ringBurden;
        }
        else
        {
          // get powder factor in kg/m3 as the base unit
          double powderFactorConversion = BlastContext.Context.BlastHeader.PowderFactorAsPerTonne ? UnitsMgr.GetConversion(UnitType.UT_POWDERFACTOR_MASS) : UnitsMgr.GetConversion(UnitType.UT_POWDERFACTOR); // Base powder factors are kg/m3
          // Same ratio as the metric branch, multiplied by the conversion factor of whichever
          // powder factor unit is in use.
          heatmapControl1.ScaleFactor = powderFactorConversion * powderFactorUnits / ringBurden;
        }
      }
    }

    private void SetControls()
    {
      UpdateEnableState();
    }

    private void SetRing(SPUGRingClass ring)
    {
      // The old worker is flagged before _Ring changes and the heatmap is cleared.
      CancelWorker();
      _Ring = ring;
      heatmapControl1.Clear();
      heatmapControl1.Invalidate();
      // With no ring or no holes, no worker starts. If setting the spin changes its value,
      // EditValueChanged writes the default burden into a hole-less _Ring.
      if (ring is null || ring.Holes.Count == 0)
      {
        spinRingBurden.Value = System.Convert.ToDecimal(UnitsMgr.Convert(2.0, UnitType.UT_LENGTH));
        heatmapControl1.Refresh();
        return;
      }

      System.Console.WriteLine("Ring " + ring.ID);
      // Changing the spin value makes EditValueChanged write the converted burden back to the
      // ring. SetScaleFactor is also called directly because that event fires only when the value
      // changes.
      spinRingBurden.Value = System.Convert.ToDecimal(UnitsMgr.Convert(ring.RingBurden, UnitType.UT_LENGTH));
      SetScaleFactor();

      // The worker receives the ring and grid size; its extents arrive in SetExtents and its grids
      // in ReportProgress.
      _WorkerThread = new SPUPowderFactorThread(ring, GRID_DIMENSION, new ThreadCallbackExtents(SetExtents), new ThreadCallbackData(ReportProgress));
      Thread backgroundThread = new Thread(new ThreadStart(_WorkerThread.DoWork));
      backgroundThread.Start();
    }

    private void UpdateEnableState()
    {
      // The caption names the action a click will take: Unlock while checked, Lock otherwise.
      btnLockBins.Text = (btnLockBins.Checked) ? strResources.stUnlockBins : strResources.stLockBins;
    }

    private void spinRingBurden_EditValueChanged(object sender, EventArgs e)
    {
      // Also runs when code sets the spin value, so SetRing and preference updates write the
      // burden back into _Ring.
      double ringBurden = UnitsMgr.ConvertExternal(Convert.ToDouble(spinRingBurden.Value), UnitType.UT_LENGTH);
      if (_Ring is object)
      {
        _Ring.RingBurden = ringBurden;
      }
      SetScaleFactor();
    }

    private void AfterRender(object sender, PaintEventArgs e)
    {
      if (_Ring is null)
      {
        return;
      }

      // Hole points are mapped through the ring's transform, and only the transformed X and Y are
      // placed on the heatmap.
      var transform = _Ring.GetTransform();
      using (Pen chargePen = new Pen(Color.Navy, 4.0f))
      {
        foreach (SPUGHole hole in _Ring.Holes)
        {
          T3DVector point1 = transform.Transform(hole.Coords);
          T3DVector point2 = transform.Transform(hole.ToePt);
          // Each hole is drawn from collar to toe in thin black, and each charge interval over it
          // in 4-pixel navy.
          e.Graphics.DrawLine(Pens.Black, heatmapControl1.GetScreenCoordinates(point1.X, point1.Y), heatmapControl1.GetScreenCoordinates(point2.X, point2.Y));

          foreach (var charge in hole.Charges)
          {
            T3DVector charge1 = transform.Transform(hole.GetPointDownHole(charge.StartDepth, false));
            T3DVector charge2 = transform.Transform(hole.GetPointDownHole(charge.EndDepth, false));
            e.Graphics.DrawLine(chargePen, heatmapControl1.GetScreenCoordinates(charge1.X, charge1.Y), heatmapControl1.GetScreenCoordinates(charge2.X, charge2.Y));
          }
        }
      }

      using (Font font = new Font("Tahoma", 24.0f, FontStyle.Bold))
      {
        SizeF size = e.Graphics.MeasureString(_Ring.ID, font);
        // The ring ID is drawn 10 pixels in from the heatmap's lower-right corner, placed by its
        // measured size.
        e.Graphics.DrawString(_Ring.ID, font, Brushes.Black, heatmapControl1.LowerRightHandCorner - new SizeF(size.Width + 10, size.Height + 10));
      }
    }

    private void RenderUnionHoleRegion(Graphics gr, T3DTransform transform)
    {
      List<EVPolyline> holeContours = new List<EVPolyline>();
      foreach (SPUGHole hole in _Ring.Holes)
      {
        foreach (var charge in hole.Charges)
        {
          T3DVector charge1 = transform.Transform(hole.GetPointDownHole(charge.StartDepth, false));
          T3DVector charge2 = transform.Transform(hole.GetPointDownHole(charge.EndDepth, false));
          // Each charge segment is offset by DIAMETER_MULTIPLIER times the diameter divided by
          // 1000; for example, 89 becomes 0.089 times the multiplier.
          holeContours.AddRange(Clipper2Interface.OffsetPolyline(new EVPolyline(false, new T3DVector[] { charge1, charge2 }.ToList()), SPUPowderFactorCalcRelaxed.DIAMETER_MULTIPLIER * hole.Diameter / 1000.0));
        }
      }

      using (Pen contourPen = new Pen(Color.Yellow, 4.0f))
      {
        // All charge outlines are merged before drawing, so overlapping charges show one yellow
        // boundary.
        List<EVPolyline> unionContours = ClipperInterface.UnionMany(holeContours);
        foreach (var contour in unionContours)
        {
          gr.DrawPolygon(contourPen, contour.CoordsList.Select(x => heatmapControl1.GetScreenCoordinates(x.X, x.Y)).ToArray());
        }
      }
    }

    private void RenderHoleRegions(Graphics gr, T3DTransform transform)
    {
      using (Pen contourPen = new Pen(Color.Yellow, 4.0f))
      {
        foreach (SPUGHole hole in _Ring.Holes)
        {
          foreach (var charge in hole.Charges)
          {
            T3DVector charge1 = transform.Transform(hole.GetPointDownHole(charge.StartDepth, false));
            T3DVector charge2 = transform.Transform(hole.GetPointDownHole(charge.EndDepth, false));
            // Same offset as RenderUnionHoleRegion, but each charge is outlined on its own, so
            // overlapping outlines cross.
            List<EVPolyline> contours = Clipper2Interface.OffsetPolyline(new EVPolyline(false, new T3DVector[] { charge1, charge2 }.ToList()), SPUPowderFactorCalcRelaxed.DIAMETER_MULTIPLIER * hole.Diameter / 1000.0);

            foreach (var contour in contours)
            {
              gr.DrawPolygon(contourPen, contour.CoordsList.Select(x => heatmapControl1.GetScreenCoordinates(x.X, x.Y)).ToArray());
            }
          }
        }
      }
    }

    /// <summary>
    /// Copies a grid to the clipboard, one line per first-index row, with tab-separated values to
    /// two decimals. Clipboard access needs the UI thread.
    /// </summary>
    private void DebugOutput(double[,] data)
    {
      StringBuilder stringBuilder = new StringBuilder();
      for (int i = 0; i < data.GetLength(0); i++)
      {
        for (int j = 0; j < data.GetLength(1); j++)
        {
          stringBuilder.Append($"{data[i, j]:F2}\t");
        }
        stringBuilder.AppendLine();
      }

      Clipboard.SetText(stringBuilder.ToString());
    }

    #region IFormTranslationCheck implementation

    public int GetNumTranslationViews()
    {
      return 1;
    }

    public void ShowTranslationView(int view)
    {
      // Only sets the flag, so it affects Load only if called before the form loads.
      _TransCheck = true;
    }
    #endregion IFormTranslationCheck implementation

    #region INotifyObserver implementation

    public void Notification(NotificationMessage anObject)
    {
      if (anObject is NotificationEnterMode)
      {
        NotificationEnterMode tabNotif = anObject as NotificationEnterMode;
        // An enter-mode notification whose target isn't a ring is ignored.
        SPUGRingClass ring = tabNotif._Target as SPUGRingClass;

        if (ring != null)
          SetRing(ring);
      }

      if (anObject is NotificationExitMode)
      {
        // Clearing the ring also cancels the worker and resets the burden spin.
        SetRing(null);
      }

      if (anObject is NotifyPreferencesUpdated)
      {
        labelUnitStr1.Text = UnitsMgr.UnitStr(UnitType.UT_LENGTH);
        labelUnitStr2.Text = UnitsMgr.UnitStr(UnitType.UT_DENSITY);
        labelRockDensity.Text = UnitsMgr.Convert(_Project.BlastHeader.RockDensity, UnitType.UT_DENSITY).ToString("F2");
        if (_Ring != null)
          spinRingBurden.Value = System.Convert.ToDecimal(UnitsMgr.Convert(_Ring.RingBurden, UnitType.UT_LENGTH));
        else
          spinRingBurden.Value = 2.0m;
        // Needed when the spin value didn't change, since EditValueChanged then doesn't recompute
        // the scale.
        SetScaleFactor();
        heatmapControl1.Units = BlastContext.Context.BlastHeader.PowderFactorAsPerTonne ? UnitsMgr.UnitStr(UnitType.UT_POWDERFACTOR_MASS) : UnitsMgr.UnitStr(UnitType.UT_POWDERFACTOR);
        labelControl2.Enabled = BlastContext.Context.BlastHeader.PowderFactorAsPerTonne;
        labelRockDensity.Enabled = BlastContext.Context.BlastHeader.PowderFactorAsPerTonne;
        labelUnitStr2.Enabled = BlastContext.Context.BlastHeader.PowderFactorAsPerTonne;
        heatmapControl1.Refresh();
      }
    }

    #endregion INotifyObserver implementation

    private void CancelWorker()
    {
      if (_WorkerThread != null)
      {
        // Only sets the worker's flag and drops the reference; the thread isn't waited for.
        _WorkerThread.IsCancellationRequested = true;
        _WorkerThread = null;
      }
    }

    private void SetExtents(T3DRectPrism extents)
    {
      // The heatmap's axis ranges follow the worker's extents; Z is ignored.
      heatmapControl1.SetXRange(extents.MinX, extents.MaxX);
      heatmapControl1.SetYRange(extents.MinY, extents.MaxY);
    }

    private void ReportProgress(object data)
    {
      if (InvokeRequired)
      {
        // Invoke blocks the worker until the UI thread applies the data; reports that arrive after
        // disposal are dropped.
        if (IsDisposed == false)
          Invoke(new Action<object>(ReportProgress), data);
      }
      else
      {
        // Data that isn't a double[,] sets the heatmap data to null.
        heatmapControl1.Data = data as double[,];
        heatmapControl1.Invalidate();
      }
    }

    private void btnLockBins_CheckedChanged(object sender, EventArgs e)
    {
      // While locked, the heatmap keeps its bins; UpdateEnableState then updates the caption.
      heatmapControl1.BinsLocked = btnLockBins.Checked;
      UpdateEnableState();
    }
  }
}
