/*
 * Toolbar for the ring view. The host assigns Project, ToolManager and GlControl, then sets
 * SelectedRing, which updates the ID label and which buttons are enabled. The range slider sets
 * near and far clip planes in clip-space Z, measured from the grips of the project's visible
 * holes. ResetTrackbarLimits moves the slider to a requested Z range and re-applies the clip
 * planes. Most buttons do nothing to the view themselves; they post notifications through
 * NotificationMgr. GlControl and Project must be set before the slider handler or either
 * ResetTrackbarLimits overload runs, because both use them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Tools;
using Calnoza.WinForms;

namespace Galmevo.SPUground.Forms
{
  #region ucRingViewControls

  public partial class ucRingViewControls : DevExpress.XtraEditors.XtraUserControl, IucTranslationCheck
  {
    private SPUGBlast _Project;
    private ToolManager _ToolManager;
    private EVOpenGLControl _GlControl;
    /// <summary>
    /// The ring currently shown. It may be null or any IRingViewable, and each handler checks its
    /// runtime type.
    /// </summary>
    private IRingViewable _Selected;
    #region Constructor

    public ucRingViewControls()
    {
      InitializeComponent();
    }

    #endregion

    #region Control Properties
    [Browsable(false)]
    public SPUGBlast Project { get { return _Project; } set { _Project = value; } }
    [Browsable(false)]
    public ToolManager ToolManager { get { return _ToolManager; } set { _ToolManager = value; } }
    [Browsable(false)]
    public EVOpenGLControl GlControl { get { return _GlControl; } set { _GlControl = value; } }
    /// <summary>
    /// Setting this changes the check box, so a changed value also runs
    /// chkCurrentOnly_CheckedChanged and posts its notification.
    /// </summary>
    [Browsable(false)]
    public bool ShowCurrentOnly { get { return chkCurrentOnly.Checked; } set { chkCurrentOnly.Checked = value; } }
    [Browsable(false)]
    public IRingViewable SelectedRing
    {
      get
      {
        return _Selected;
      }

      set
      {
        SetSelected(value);
      }
    }

    /// <summary>
    /// Only a SPUGBasePlane enables the memory, view, move and current-only controls. Reverse is
    /// disabled only for a SPUGPlanClass, and the ID label is hidden only for a SectionClass.
    /// </summary>
    private void UpdateEnableState()
    {
      btnReverseView.Enabled = !(_Selected is SPUGPlanClass);
      labelRingID.Visible = !(_Selected is SectionClass);

      btnMemory1.Enabled = _Selected is SPUGBasePlane;
      btnMemory2.Enabled = _Selected is SPUGBasePlane;
      btnView1.Enabled = _Selected is SPUGBasePlane;
      btnView2.Enabled = _Selected is SPUGBasePlane;
      btnMoveUp.Enabled = _Selected is SPUGBasePlane;
      btnMoveDown.Enabled = _Selected is SPUGBasePlane;
      chkCurrentOnly.Enabled = _Selected is SPUGBasePlane;
    }

    /// <summary>
    /// A base plane resets the label font to 32 points before the fitting loop, so a small size
    /// left by an earlier long ID is not kept. A plan class sets only the text, and other types
    /// keep the previous text. A null selection hides the direction label and returns before the
    /// fitting loop and the enable states run.
    /// </summary>
    private void SetSelected(IRingViewable selected)
    {
      _Selected = selected;
      if (selected is SPUGBasePlane)
      {
        labelRingID.Text = (selected as SPUGBasePlane)?.ID ?? "";
        labelRingID.Font = new System.Drawing.Font(labelRingID.Font.FontFamily, 32);
      }
      else if (selected is SPUGPlanClass)
      {
        labelRingID.Text = (selected as SPUGPlanClass).ID;
      }

      labelPrincipalViewDirection.Visible = (_Selected != null);
      if (_Selected == null) return;

      if (labelRingID.Visible == true)
      {
        var sizeSetting = TextRenderer.MeasureText(labelRingID.Text, labelRingID.Appearance.Font);
        while (sizeSetting.Width > labelRingID.Width || sizeSetting.Height > labelRingID.Height)
        {
          // The size cannot drop below 4 points, and the break at 4 ends the loop even if the text
          // still does not fit.
          labelRingID.Font = new System.Drawing.Font(labelRingID.Font.FontFamily, Math.Max(4, labelRingID.Font.Size - 1));
          sizeSetting = TextRenderer.MeasureText(labelRingID.Text, labelRingID.Appearance.Font);
          if (labelRingID.Font.Size == 4) break;
        }
      }

      UpdateEnableState();
    }

    #endregion
    #region IucTranslationCheck Members

    /// <summary>
    /// One translation view is reported, and showing a view does nothing.
    /// </summary>
    public int GetNumTranslationViews()
    {
      return 1;
    }

    public void ShowTranslationView(int view)
    {
    }

    #endregion
    #region Clipping Plane Settings

    private void RangeTrackBarControl1_EditValueChanged(object sender, EventArgs e)
    {

      double minZ, zRange;
      // Only the three ring types drive clipping. For any other selection, including null, the
      // slider change is ignored.
      if (_Selected is SPUGBasePlane || _Selected is SPUGPlanClass || _Selected is SectionClass)
      {
        double mz;
        GetZExtents(GlControl, _Project.Holes().Where(x=>x.IsVisible()), out minZ, out mz);
        zRange = mz - minZ;
        // A Z span below 2 is widened to 2 around its midpoint, so 0.3..0.9 becomes -0.4..1.6.
        // With no visible holes the extents stay MaxValue and MinValue, their sum is 0, and this
        // gives -1..1.
        if(zRange < 2)
        {
          zRange = 2;
          minZ = (minZ + mz)/2 - 1;
        }
      }
      else
      { 
        return;
      }

      double minBar = rangeTrackBarControl1.Properties.Maximum - rangeTrackBarControl1.Properties.Minimum;
      // The slider position maps linearly onto the Z span, with 0.5 of margin added on each side.
      // With a 0..100 slider, a span of -1..1 and a value of 25..75, the planes are -1.0 and 1.0.
      GlControl.SetClipPlanes(
          minZ + (rangeTrackBarControl1.Value.Minimum - rangeTrackBarControl1.Properties.Minimum) * zRange / minBar - 0.5,
          minZ + (rangeTrackBarControl1.Value.Maximum - rangeTrackBarControl1.Properties.Minimum) * zRange / minBar + 0.5);
      GlControl.InvalidateView();
    }

    public void SetRingViewDirection(T3DVector eyeLine)
    {
      // Since we're arranging with the plane (and not the viewer), it's easiest 
      // to work with the eyeline reversed (so lookng 'along' plane).
      eyeLine.Normalize();
      eyeLine = eyeLine.Reverse();
      labelPrincipalViewDirection.Text = Properties.strResources.stDirectionLooking + " " + CardinalDirections.DirectionStringFromVector(eyeLine);
    }

    /// <summary>
    /// Finds slider positions that select minZ..maxZ in clip Z, using the same extents and widening
    /// as the slider handler. It returns unchanged when GetZExtents found no grips.
    /// </summary>
    public void ResetTrackbarLimits(double minZ, double maxZ)
    {
      double minimumZ;
      double maximumZ;
      GetZExtents(_GlControl, _Project.Holes().Where(x => x.IsVisible()), out minimumZ, out maximumZ);

      if (double.IsNaN(minimumZ) || double.IsNaN(maximumZ) || minimumZ == double.MaxValue || maximumZ == double.MinValue)
      {
        return;
      }

      double trackbarZscale = rangeTrackBarControl1.Properties.Maximum - rangeTrackBarControl1.Properties.Minimum;
      // The requested range is kept inside the hole extents, which the slider handler maps
      // Minimum..Maximum onto, so that both computed slider positions fall inside Minimum..Maximum.
      minZ = Math.Min(Math.Max(minZ, minimumZ), maximumZ);
      maxZ = Math.Max(Math.Min(maxZ, maximumZ), minimumZ);

      double zRange = maximumZ - minimumZ;

      if(zRange < 2 )
      {
        zRange = 2;
        minimumZ = (minimumZ + maximumZ)/2 - 1;
      }

      // Floor and ceiling round outward, so the slider covers the whole request. With extents
      // 0..4, a request of 1..3 and a scale of 100, the result is 25..75.
      int trackLower = Convert.ToInt32(Math.Floor(rangeTrackBarControl1.Properties.Minimum + (minZ - minimumZ) * trackbarZscale / zRange));
      int trackHigher = Convert.ToInt32(Math.Ceiling(rangeTrackBarControl1.Properties.Minimum + (maxZ - minimumZ) * trackbarZscale / zRange));
      rangeTrackBarControl1.Value = new TrackBarRange(trackLower, trackHigher);
      // Applies the new positions to the clip planes straight away.
      RangeTrackBarControl1_EditValueChanged(this, new EventArgs());
    }

    /// <summary>
    /// Each grip point is projected with WorldToClipZ. If there are no entities or no grips, minZ
    /// stays MaxValue and maxZ stays MinValue.
    /// </summary>
    public void GetZExtents(EVOpenGLControl glControl, IEnumerable<BaseEntity> entities, out double minZ, out double maxZ)
    {
      minZ = double.MaxValue;
      maxZ = double.MinValue;
      foreach (BaseEntity entity in entities)
      {
        foreach (T3DVector corner in entity.Grips())
        {
          double cz = glControl.WorldToClipZ(corner);
          minZ = Math.Min(minZ, cz);
          maxZ = Math.Max(maxZ, cz);
        }
      }
    }

    /// <summary>
    /// Puts the slider at 40% to 60% of its scale, which is 40..60 on a 0..100 slider, and then
    /// applies the clip planes.
    /// </summary>
    public void ResetTrackbarLimits()
    {
      double trackbarZscale = rangeTrackBarControl1.Properties.Maximum - rangeTrackBarControl1.Properties.Minimum;
      int trackLower = Convert.ToInt32(Math.Floor(rangeTrackBarControl1.Properties.Minimum + .40 * trackbarZscale));
      int trackHigher = Convert.ToInt32(Math.Ceiling(rangeTrackBarControl1.Properties.Minimum + .60 * trackbarZscale));
      rangeTrackBarControl1.Value = new TrackBarRange(trackLower, trackHigher);
      RangeTrackBarControl1_EditValueChanged(this, new EventArgs());
    }

    #endregion 

    private void btnReverseView_Click(object sender, System.EventArgs e)
    {
      // The two reverse buttons differ only in the flag passed to NotificationReverseView.
      NotificationMgr.PostNotification(new NotificationReverseView(false));
    }

    private void btnReverseAll_Click(object sender, System.EventArgs e)
    {
      NotificationMgr.PostNotification(new NotificationReverseView(true));
    }
    private void btnCloseRingView_Click(object sender, System.EventArgs e)
    {
      // A SPUGEbsLeadinTool that is still active is cleared before the mode exits.
      if (_ToolManager.CurrentTool is SPUGEbsLeadinTool)
        _ToolManager.CurrentTool = null;

      NotificationMgr.PostNotification(new NotificationExitMode("RingView"));
    }

    private void btnView1_Click(object sender, System.EventArgs e)
    {
      // The view buttons restore slots "1" and "2", the memory buttons save them, and Reset
      // restores slot "0".
      NotificationMgr.PostNotification(new NotificationRestoreView("1"));
    }

    private void btnView2_Click(object sender, System.EventArgs e)
    {
      NotificationMgr.PostNotification(new NotificationRestoreView("2"));
    }

    private void btnMemory1_Click(object sender, System.EventArgs e)
    {
      NotificationMgr.PostNotification(new NotificationSaveView("1"));
    }

    private void btmMemory2_Click(object sender, System.EventArgs e)
    {
      NotificationMgr.PostNotification(new NotificationSaveView("2"));
    }

    private void btnMoveUp_Click(object sender, System.EventArgs e)
    {
      // If the selection is not a base plane, the as cast passes null to PrevRing. When PrevRing
      // returns null, ring view exits instead of moving.
      SPUGBasePlane basePlane = _Project.RingManager.PrevRing(_Selected as SPUGBasePlane);
      if (basePlane == null)
      {
        NotificationMgr.PostNotification(new NotificationExitMode("RingView"));
      }
      else
      {
        NotificationMgr.PostNotification(new NotificationEnterMode("RingView", basePlane));
      }
    }

    private void btnMoveDown_Click(object sender, System.EventArgs e)
    {
      // Mirrors btnMoveUp_Click, using NextRing.
      SPUGBasePlane basePlane = _Project.RingManager.NextRing(_Selected as SPUGBasePlane);
      if (basePlane == null)
      {
        NotificationMgr.PostNotification(new NotificationExitMode("RingView"));
      }
      else
      {
        NotificationMgr.PostNotification(new NotificationEnterMode("RingView", basePlane));
      }
    }

    private void btnReset_Click(object sender, System.EventArgs e)
    {
      NotificationMgr.PostNotification(new NotificationRestoreView("0"));
    }

    private void chkCurrentOnly_CheckedChanged(object sender, EventArgs e)
    {
      // The notification carries no checked state.
      NotificationMgr.PostNotification(new NotificationRingViewOnlyCurrent());
    }
  }
  #endregion
}
