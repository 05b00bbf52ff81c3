/*
 * Edits the default diameter and explosive loading for an underground hole in a modal dialog that
 * works on its own SPUGHoleDesignData copy. Execute and ExecuteTool open it, and only on OK do
 * they read the diameter back with GetControls and copy the working data out. The loading chart is
 * bound to the copy's Loading and is redrawn when the diameter or loading changes. Closing with
 * any result other than Cancel also stores the diameter as the user's default.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Controls;
using Galmevo.CommonDesign.Forms;
using Galmevo.EVLibrary;
using QuateLio;
using Galmevo.WinForms;
using Calnoza.WinForms;
using Calnoza.Utils;

namespace Galmevo.SPUground.Forms
{
  public class frmDefaultSPUGHoleProps : XtraForm, IFormTranslationCheck
  {
    Classes.SPUGHoleDesignData _HoleData = new Classes.SPUGHoleDesignData();
    UserInterfacePrefsMgr _UIPrefs;

    private IContainer components;
    private LoadingChart loadingChart;
    private GroupControl groupControl4;
    private SimpleButton btnOK;
    private SimpleButton btnCancel;
    private SimpleButton btnEditLoading;
    private LabelControl labTemplateName;
    private LabelControl labelUnitStr1;
    private ucGroupSpinEdit editDiameter;
    private LabelControl labelControl26;

    public frmDefaultSPUGHoleProps()
    {
      InitializeComponent();
      _UIPrefs = new UserInterfacePrefsMgr(this);
    }

    /// <summary>
    /// Returns a new object built from the dialog's defaults plus the edits, with LoadingType
    /// forced to Normal. On cancel, holeData is null and the result is false.
    /// </summary>
    public static bool Execute(IWin32Window owner, out Classes.SPUGHoleDesignData holeData)
    {
      using (frmDefaultSPUGHoleProps dlg = new frmDefaultSPUGHoleProps())
      {
        if (dlg.ShowDialog(owner) == DialogResult.OK)
        {
          dlg.GetControls();
          holeData = new Classes.SPUGHoleDesignData();
          holeData.AssignData(dlg._HoleData, UndoManager.AssignDataType.All);
          holeData.Loading.LoadingType = HoleLoadingType.Normal;
          return true;
        }
        holeData = null;
        return false;
      }
    }

    /// <summary>
    /// Seeds the dialog with a copy of holeData and forces LoadingType to Normal on that copy. On
    /// OK, the edits are written back into the caller's object, which is created if it was null. On
    /// cancel, the caller's object is left untouched.
    /// </summary>
    public static bool ExecuteTool(IWin32Window owner, ref Classes.SPUGHoleDesignData holeData)
    {
      using (frmDefaultSPUGHoleProps dlg = new frmDefaultSPUGHoleProps())
      {
        if (holeData != null)
        {
          dlg._HoleData.AssignData(holeData, UndoManager.AssignDataType.All);
          dlg._HoleData.Loading.LoadingType = HoleLoadingType.Normal;
        }

        if (dlg.ShowDialog(owner) == DialogResult.OK)
        {
          dlg.GetControls();
          if (holeData == null)
          {
            holeData = new Classes.SPUGHoleDesignData();
          }
          holeData.AssignData(dlg._HoleData, UndoManager.AssignDataType.All);
          return true;
        }
        return false;
      }
    }

    private void frmDefaultHoleProps_Load(object sender, EventArgs e)
    {
      if (BlastContext.Context == null)
        return;
      _UIPrefs.RememberForm(UIPrefsFormResize.Normal);
      _UIPrefs.RememberProperty(this, "_HoleType");
      _UIPrefs.RememberProperty(editDiameter, "EditValue");
      UIEditControlsMgr.SetUIEditors(this);

      labelUnitStr1.Text = UnitsMgr.UnitStr(UnitType.LongLength);
      SetControls();
    }

    private void frmDefaultHoleProps_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (BlastContext.Context == null)
        return;
      
      if (DialogResult != DialogResult.Cancel)
      {
        // Uses the same ConvertExternal call as GetControls, so the saved default is in the units
        // _HoleData.Diameter holds.
        AppUtils.UserData.SetValue("DefaultValues/DefaultHoleDiameter",
          UnitsMgr.ConvertExternal(editDiameter.DirectValue, UnitType.LongLength));
      }

      _UIPrefs.Save();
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
      Show();
    }

    #endregion

    private void SetControls()
    {
      // Convert maps the stored diameter to display units, the inverse of ConvertExternal. The
      // loading receives the stored diameter so the chart draws the hole at that width.
      double diameter = _HoleData.Diameter;
      editDiameter.DirectValue = UnitsMgr.Convert(diameter, UnitType.LongLength);

      _HoleData.Loading.Diameter = diameter;
      loadingChart.Loading = _HoleData.Loading;
      labTemplateName.Text = _HoleData.Loading.TemplateName;

      loadingChart.Refresh();

      UpdateEnableState();
    }

    private void GetControls()
    {
      _HoleData.Diameter = UnitsMgr.ConvertExternal(editDiameter.DirectValue, UnitType.LongLength);
    }

    private void btnEditLoading_Click(object sender, EventArgs e)
    {
      // Starts from flags 96, adds 256 for advanced loading rules, and adds 128 and 256 for
      // horizons. With both features on, the result is 96|256|128 = 480. The loading is edited in
      // place, so only a redraw follows.
      int flags = 96;
      if (SPFeatures.AdvLoadingRules)
        flags |= 256;
      if (SPFeatures.UseHorizons)
        flags |= 128 | 256;
      frmEditLoadingDlg.Execute(this, _HoleData.Loading, flags, null, null, null);
      loadingChart.Refresh();
    }

    private void UpdateEnableState()
    {
    }

    /// <summary>
    /// Keeps the chart's loading diameter in step with the editor before GetControls commits it to
    /// _HoleData.Diameter.
    /// </summary>
    private void editDiameter_ValueChanged(object sender, EventArgs e)
    {
      _HoleData.Loading.Diameter = UnitsMgr.ConvertExternal(editDiameter.DirectValue, UnitType.LongLength);
      loadingChart.Refresh();
    }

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
      components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(frmDefaultSPUGHoleProps));
      groupControl4 = new GroupControl();
      labelUnitStr1 = new LabelControl();
      editDiameter = new ucGroupSpinEdit();
      labelControl26 = new LabelControl();
      btnOK = new SimpleButton();
      btnCancel = new SimpleButton();
      btnEditLoading = new SimpleButton();
      labTemplateName = new LabelControl();
      loadingChart = new LoadingChart(components);
      ((ISupportInitialize)groupControl4).BeginInit();
      groupControl4.SuspendLayout();
      SuspendLayout();
      // 
      // groupControl4
      // 
      groupControl4.Controls.Add(labelUnitStr1);
      groupControl4.Controls.Add(editDiameter);
      groupControl4.Controls.Add(labelControl26);
      resources.ApplyResources(groupControl4, "groupControl4");
      groupControl4.Name = "groupControl4";
      // 
      // labelUnitStr1
      // 
      resources.ApplyResources(labelUnitStr1, "labelUnitStr1");
      labelUnitStr1.Name = "labelUnitStr1";
      // 
      // editDiameter
      // 
      editDiameter.AngleValue = 0d;
      editDiameter.DirectValue = 0d;
      editDiameter.DrillAngleValue = 0d;
      resources.ApplyResources(editDiameter, "editDiameter");
      editDiameter.Mixed = false;
      editDiameter.Name = "editDiameter";
      editDiameter.Nullable = false;
      editDiameter.ReadOnly = false;
      editDiameter.Tag = "DIAMETER";
      editDiameter.Value = 0d;
      editDiameter.ValueChanged += new EventHandler(editDiameter_ValueChanged);
      // 
      // labelControl26
      // 
      labelControl26.Appearance.Options.UseTextOptions = true;
      labelControl26.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(labelControl26, "labelControl26");
      labelControl26.Name = "labelControl26";
      // 
      // btnOK
      // 
      resources.ApplyResources(btnOK, "btnOK");
      btnOK.DialogResult = DialogResult.OK;
      btnOK.Name = "btnOK";
      // 
      // btnCancel
      // 
      resources.ApplyResources(btnCancel, "btnCancel");
      btnCancel.DialogResult = DialogResult.Cancel;
      btnCancel.Name = "btnCancel";
      // 
      // btnEditLoading
      // 
      resources.ApplyResources(btnEditLoading, "btnEditLoading");
      btnEditLoading.Name = "btnEditLoading";
      btnEditLoading.Click += new EventHandler(btnEditLoading_Click);
      // 
      // labTemplateName
      // 
      resources.ApplyResources(labTemplateName, "labTemplateName");
      labTemplateName.Name = "labTemplateName";
      // 
      // loadingChart
      // 
      loadingChart.DepthPosition = LoadDiaShowPosition.Left;
      loadingChart.ExplDataPosition = LoadDiaShowPosition.Right;
      loadingChart.HoleID = null;
      loadingChart.ISDataPosition = LoadDiaShowPosition.Left;
      loadingChart.Loading = null;
      resources.ApplyResources(loadingChart, "loadingChart");
      loadingChart.Name = "loadingChart";
      loadingChart.Printing = false;
      loadingChart.Reporting = false;
      loadingChart.ShowDiameter = true;
      loadingChart.ShowExpl = true;
      loadingChart.ShowHoleID = true;
      loadingChart.ShowIS = true;
      loadingChart.ShowInitiatorDepth = true;
      loadingChart.ShowWater = true;
      loadingChart.WaterAmt = 0d;
      // 
      // frmDefaultSPUGHoleProps
      // 
      AcceptButton = btnOK;
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      CancelButton = btnCancel;
      Controls.Add(labTemplateName);
      Controls.Add(btnEditLoading);
      Controls.Add(btnCancel);
      Controls.Add(btnOK);
      Controls.Add(groupControl4);
      Controls.Add(loadingChart);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "frmDefaultSPUGHoleProps";
      ShowIcon = false;
      ShowInTaskbar = false;
      FormClosing += new FormClosingEventHandler(frmDefaultHoleProps_FormClosing);
      Load += new EventHandler(frmDefaultHoleProps_Load);
      ((ISupportInitialize)groupControl4).EndInit();
      groupControl4.ResumeLayout(false);
      groupControl4.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
