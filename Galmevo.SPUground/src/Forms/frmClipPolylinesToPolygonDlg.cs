/*
 * Lets the user pick one closed polygon and a set of open polylines from the blast selection, then
 * clips those polylines to the polygon onto a chosen layer. Selection arrives through
 * NotificationMgr. Each selection-changed message goes to UpdateSelection, which fills either the
 * polygon or the polyline list, depending on which radio check is on. A user close only hides the
 * form and resets its inputs, so the same instance is reused. Apply runs the clip inside one undo
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SHOTPlus.Services;
using Galmevo.CommonDesign;
using Calnoza.WinForms;
using Calnoza.Utils;
using Galmevo.SPUground.Classes;
using Galmevo.EVLibrary;
using QuateLio;
using Galmevo.WinForms;
using Galmevo.EVLibrary.Entities;
using Galmevo.EVLibrary.Forms;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Forms
{
  public class frmClipPolylinesToPolygonDlg : XtraForm, IFormTranslationCheck, INotifyObserver
  {
    /// <summary>
    /// Set in the constructor from BlastContext.Context with an 'as' cast, so it is null when the
    /// context is not an SPUGBlast; later methods dereference it without checking.
    /// </summary>
    private SPUGBlast _Blast;
    private BaseTool _Tool;
    private PolylineClass _Polygon;
    private List<PolylineClass> _Polylines = new List<PolylineClass>();
    private UserInterfacePrefsMgr _UIPrefs;
    /// <summary>
    /// Set once the form is shown as a translation view; Load, VisibleChanged and FormClosing then
    /// skip all blast-dependent work.
    /// </summary>
    private bool _TransCheck;

    private IContainer components;
    private SimpleButton btnClose;
    private SimpleButton btnApply;
    private LabelControl labelPolylines;
    private LabelControl labelPolygon;
    private CheckEdit checkPolygon;
    private CheckEdit checkPolylines;
    private CheckBox checkRetainOriginal;
    private LabelControl labelControl2;
    private ucLayerEdit ucLayerEdit1;
    private RadioGroup rgActionType;

    public frmClipPolylinesToPolygonDlg()
    {
      InitializeComponent();
      _Blast = BlastContext.Context as SPUGBlast;
      _UIPrefs = new UserInterfacePrefsMgr(this);
    }

    public SPUGBlast Blast
    {
      get { return _Blast; }
      set { _Blast = value; }
    }

    public BaseTool Tool
    {
      get { return _Tool; }
      set { _Tool = value; }
    }
    
    /// <summary>
    /// The observer registration made here lasts until a non-user close, because user closes only
    /// hide the form.
    /// </summary>
    private void frmDrillHolesBetweenLines_Load(object sender, EventArgs e)
    {
      if (_TransCheck)
        return;
      _UIPrefs.RememberForm(UIPrefsFormResize.Normal);
      NotificationMgr.RegisterObserver(this);
      SetInitialControls();
      UpdateEnableState();
    }

    private void frmDrillHolesBetweenLines_Shown(object sender, EventArgs e)
    {
      AnalyticsService.Instance.TrackFormView(this);
    }

    /// <summary>
    /// Refreshes the layer list and labels each time the hidden form is shown again, so inputs
    /// cleared on the last close show as unselected.
    /// </summary>
    private void frmDrillHolesBetweenLines_VisibleChanged(object sender, EventArgs e)
    {
      if (Visible && !_TransCheck)
      {
        SetInitialControls();
      }
    }

    private void frmDrillHolesBetweenLines_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (_TransCheck
        || BlastContext.Context == null)
        return;

      (_Tool?.Manager?.EditView as EVOpenGLControl)?.RefreshViewImmediate();
      // A user close becomes a hide. Inputs are reset, prefs are saved and the tool is closed, but
      // e.Cancel keeps the form and its observer registration alive for the next use.
      if (e.CloseReason == CloseReason.UserClosing)
      {
        ClearSettings();
        UpdateEnableState();
        _UIPrefs.Save();
        e.Cancel = true;
        Hide();
        if (_Tool != null)
          _Tool.Close();
        Owner.Focus();
      }
      else
        NotificationMgr.UnRegisterObserver(this);
    }

    private void SetInitialControls()
    {
      UIEditControlsMgr.SetUIEditors(this);

      ucLayerEdit1.LayerManager = _Blast.LayerManager as BaseLayerManager;
      ucLayerEdit1.RefreshList();
      // Falls back to layer ID 33 only when no layer is chosen, so a user's pick survives
      // re-showing until ClearSettings resets it.
      if (ucLayerEdit1.Layer == null)
        ucLayerEdit1.Layer = _Blast.LayerManager.LayerByID(33);

      SetPolygonLabel(_Polygon, labelPolygon);
      SetPolygonLabel(_Polylines, labelPolylines);
    }

    private void ClearSettings()
    {
      _Polygon = null;
      ucLayerEdit1.Layer = _Blast.LayerManager.LayerByID(33);
      _Polylines.Clear();
    }

    private void UpdateEnableState()
    {
      // All three inputs are required; for example, a polygon and a layer with zero polylines
      // leaves Apply disabled.
      btnApply.Enabled = _Polygon != null && _Polylines.Count > 0 && ucLayerEdit1.Layer != null;
    }

    #region IFormTranslationCheck Impl

    void IFormTranslationCheck.Hide()
    {
      base.Hide();
    }

    void IFormTranslationCheck.Close()
    {
      base.Close();
    }

    Point IFormTranslationCheck.Location
    {
      get { return Location; }
      set { Location = value; }
    }

    public int GetNumTranslationViews()
    {
      return 1;
    }

    public void ShowTranslationView(int view)
    {
      _TransCheck = true;
      Show();
    }   

    #endregion
    
    public void UpdateSelection()
    {
      // With the polygon radio on, the first selected polygon-type polyline is taken, or null if
      // there is none. The radio then moves to polylines, so the next selection fills the list
      // instead. Otherwise the list is replaced by every selected polyline-type item, and an empty
      // selection leaves it empty.
      if (checkPolygon.Checked)
      {
        _Polygon = _Blast.Selected()
          .OfType<PolylineClass>()
          .Where(x => x.PolylineType == PolylineClassType.ptPolygon)
          .FirstOrDefault();
        SetPolygonLabel(_Polygon, labelPolygon);
        checkPolylines.Checked = true;
      }
      else
      {
        _Polylines.Clear();
        _Polylines.AddRange(
          _Blast.Selected()
          .OfType<PolylineClass>()
          .Where(x => x.PolylineType == PolylineClassType.ptPolyline));
        SetPolygonLabel(_Polylines, labelPolylines);
      }
      UpdateEnableState();
    }

    private void SetPolygonLabel(PolylineClass polyline, LabelControl labelPolyline)
    {
      if (polyline == null)
      {
        labelPolyline.Text = strResources.stNotSelected;
        return;
      }
      labelPolyline.Text = polyline.ToString();
    }

    private void SetPolygonLabel(List<PolylineClass> polylines, LabelControl labelPolyline)
    {
      labelPolyline.Text = $"{polylines.Count} {strResources.stSelected}";
    }

    #region Event Handling


    private void btnClose_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void btnApply_Click(object sender, EventArgs e)
    {
      // Selection is cleared before the edit, and the clip is recorded as a single undo step.
      // Index 0 of rgActionType passes true as the action flag. The closing Close call goes
      // through FormClosing, which hides the form and clears the inputs.
      _Blast.SelectNone();
      _Blast.UndoManager.BeginTransaction(Galmevo.SPUground.Properties.strResources.stClipPolylinesToPolygon);
      _Blast.ClipPolylinesToPolygon(
        _Polygon, _Polylines, (_Tool.Manager.EditView as EVOpenGLControl).GetTransform(), ucLayerEdit1.Layer,
        rgActionType.SelectedIndex == 0,
        checkRetainOriginal.Checked);
      _Blast.UndoManager.CommitTransaction();
      _Blast.RefreshViews();
      Close();
    }

    private void editor_EditValueChanged(object sender, EventArgs e)
    {
      UpdateEnableState();
    }

    private void comboHoleType_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateEnableState();
    }

    public void Notification(NotificationMessage anObject)
    {
      if (anObject is NotificationSelectionChanged)
      {
        UpdateSelection();
      }
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(frmClipPolylinesToPolygonDlg));
      btnClose = new SimpleButton();
      btnApply = new SimpleButton();
      labelPolylines = new LabelControl();
      labelPolygon = new LabelControl();
      checkPolygon = new CheckEdit();
      checkPolylines = new CheckEdit();
      checkRetainOriginal = new CheckBox();
      labelControl2 = new LabelControl();
      ucLayerEdit1 = new ucLayerEdit();
      rgActionType = new RadioGroup();
      ((ISupportInitialize)checkPolygon.Properties).BeginInit();
      ((ISupportInitialize)checkPolylines.Properties).BeginInit();
      ((ISupportInitialize)rgActionType.Properties).BeginInit();
      SuspendLayout();
      // 
      // btnClose
      // 
      resources.ApplyResources(btnClose, "btnClose");
      btnClose.DialogResult = DialogResult.Cancel;
      btnClose.Name = "btnClose";
      btnClose.Click += new EventHandler(btnClose_Click);
      // 
      // btnApply
      // 
      resources.ApplyResources(btnApply, "btnApply");
      btnApply.Name = "btnApply";
      btnApply.Click += new EventHandler(btnApply_Click);
      // 
      // labelPolylines
      // 
      labelPolylines.Appearance.Options.UseTextOptions = true;
      labelPolylines.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
      labelPolylines.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(labelPolylines, "labelPolylines");
      labelPolylines.Name = "labelPolylines";
      // 
      // labelPolygon
      // 
      labelPolygon.Appearance.Options.UseTextOptions = true;
      labelPolygon.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
      labelPolygon.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      resources.ApplyResources(labelPolygon, "labelPolygon");
      labelPolygon.Name = "labelPolygon";
      // 
      // checkPolygon
      // 
      resources.ApplyResources(checkPolygon, "checkPolygon");
      checkPolygon.Name = "checkPolygon";
      checkPolygon.Properties.Caption = resources.GetString("checkPolygon.Properties.Caption");
      checkPolygon.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      checkPolygon.Properties.RadioGroupIndex = 1;
      // 
      // checkPolylines
      // 
      resources.ApplyResources(checkPolylines, "checkPolylines");
      checkPolylines.Name = "checkPolylines";
      checkPolylines.Properties.Caption = resources.GetString("checkPolylines.Properties.Caption");
      checkPolylines.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      checkPolylines.Properties.RadioGroupIndex = 1;
      checkPolylines.TabStop = false;
      // 
      // checkRetainOriginal
      // 
      resources.ApplyResources(checkRetainOriginal, "checkRetainOriginal");
      checkRetainOriginal.Name = "checkRetainOriginal";
      checkRetainOriginal.UseVisualStyleBackColor = true;
      checkRetainOriginal.CheckedChanged += new EventHandler(editor_EditValueChanged);
      // 
      // labelControl2
      // 
      resources.ApplyResources(labelControl2, "labelControl2");
      labelControl2.Name = "labelControl2";
      // 
      // ucLayerEdit1
      // 
      ucLayerEdit1.AllowNew = true;
      ucLayerEdit1.Layer = null;
      ucLayerEdit1.LayerID = -1;
      resources.ApplyResources(ucLayerEdit1, "ucLayerEdit1");
      ucLayerEdit1.Mixed = false;
      ucLayerEdit1.Name = "ucLayerEdit1";
      // 
      // rgActionType
      // 
      resources.ApplyResources(rgActionType, "rgActionType");
      rgActionType.Name = "rgActionType";
      rgActionType.Properties.Appearance.BackColor = Color.Transparent;
      rgActionType.Properties.Appearance.Options.UseBackColor = true;
      rgActionType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
        new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgActionType.Properties.Items"), resources.GetString("rgActionType.Properties.Items1")),
        new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgActionType.Properties.Items2"), resources.GetString("rgActionType.Properties.Items3"))});
      // 
      // frmClipPolylinesToPolygonDlg
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      CancelButton = btnClose;
      Controls.Add(rgActionType);
      Controls.Add(ucLayerEdit1);
      Controls.Add(checkRetainOriginal);
      Controls.Add(labelControl2);
      Controls.Add(checkPolylines);
      Controls.Add(checkPolygon);
      Controls.Add(labelPolygon);
      Controls.Add(labelPolylines);
      Controls.Add(btnApply);
      Controls.Add(btnClose);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      IconOptions.ShowIcon = false;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "frmClipPolylinesToPolygonDlg";
      ShowInTaskbar = false;
      FormClosing += new FormClosingEventHandler(frmDrillHolesBetweenLines_FormClosing);
      Load += new EventHandler(frmDrillHolesBetweenLines_Load);
      Shown += new EventHandler(frmDrillHolesBetweenLines_Shown);
      VisibleChanged += new EventHandler(frmDrillHolesBetweenLines_VisibleChanged);
      ((ISupportInitialize)checkPolygon.Properties).EndInit();
      ((ISupportInitialize)checkPolylines.Properties).EndInit();
      ((ISupportInitialize)rgActionType.Properties).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
