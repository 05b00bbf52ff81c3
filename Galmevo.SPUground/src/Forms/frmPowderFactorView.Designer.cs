namespace Galmevo.SPUground.Forms
{
  partial class frmPowderFactorView
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPowderFactorView));
      this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
      this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
      this.labelRockDensity = new DevExpress.XtraEditors.LabelControl();
      this.labelUnitStr2 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.spinRingBurden = new DevExpress.XtraEditors.SpinEdit();
      this.labelUnitStr1 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.btnLockBins = new DevExpress.XtraEditors.CheckButton();
      this.heatmapControl1 = new Galmevo.WinForms.HeatmapControl();
      ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
      this.panelControl3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.spinRingBurden.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.heatmapControl1)).BeginInit();
      this.SuspendLayout();
      // 
      // imageCollection1
      // 
      this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
      this.imageCollection1.Images.SetKeyName(0, "tunnelscan16x16.png");
      this.imageCollection1.Images.SetKeyName(1, "OR2746_Icons_Overviewmap.png");
      this.imageCollection1.Images.SetKeyName(2, "OR3934_16x16_HoleLayoutTool.png");
      // 
      // panelControl3
      // 
      this.panelControl3.Controls.Add(this.btnLockBins);
      this.panelControl3.Controls.Add(this.labelRockDensity);
      this.panelControl3.Controls.Add(this.labelUnitStr2);
      this.panelControl3.Controls.Add(this.labelControl2);
      this.panelControl3.Controls.Add(this.spinRingBurden);
      this.panelControl3.Controls.Add(this.labelUnitStr1);
      this.panelControl3.Controls.Add(this.labelControl1);
      resources.ApplyResources(this.panelControl3, "panelControl3");
      this.panelControl3.Name = "panelControl3";
      // 
      // labelRockDensity
      // 
      this.labelRockDensity.Appearance.Options.UseTextOptions = true;
      this.labelRockDensity.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      resources.ApplyResources(this.labelRockDensity, "labelRockDensity");
      this.labelRockDensity.Name = "labelRockDensity";
      // 
      // labelUnitStr2
      // 
      resources.ApplyResources(this.labelUnitStr2, "labelUnitStr2");
      this.labelUnitStr2.Name = "labelUnitStr2";
      // 
      // labelControl2
      // 
      resources.ApplyResources(this.labelControl2, "labelControl2");
      this.labelControl2.Name = "labelControl2";
      // 
      // spinRingBurden
      // 
      resources.ApplyResources(this.spinRingBurden, "spinRingBurden");
      this.spinRingBurden.Name = "spinRingBurden";
      this.spinRingBurden.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinRingBurden.Properties.Buttons"))))});
      this.spinRingBurden.Tag = "BENCH_MEASURE";
      this.spinRingBurden.EditValueChanged += new System.EventHandler(this.spinRingBurden_EditValueChanged);
      // 
      // labelUnitStr1
      // 
      resources.ApplyResources(this.labelUnitStr1, "labelUnitStr1");
      this.labelUnitStr1.Name = "labelUnitStr1";
      // 
      // labelControl1
      // 
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Name = "labelControl1";
      // 
      // btnLockBins
      // 
      resources.ApplyResources(this.btnLockBins, "btnLockBins");
      this.btnLockBins.Name = "btnLockBins";
      this.btnLockBins.CheckedChanged += new System.EventHandler(this.btnLockBins_CheckedChanged);
      // 
      // heatmapControl1
      // 
      this.heatmapControl1.AxisFont = new System.Drawing.Font("Tahoma", 8F);
      this.heatmapControl1.BinsLocked = false;
      this.heatmapControl1.Data = null;
      resources.ApplyResources(this.heatmapControl1, "heatmapControl1");
      this.heatmapControl1.Name = "heatmapControl1";
      this.heatmapControl1.ScaleFactor = 1D;
      this.heatmapControl1.ShowAxes = false;
      this.heatmapControl1.ShowLegend = true;
      this.heatmapControl1.Units = "";
      this.heatmapControl1.AfterRender += new System.Windows.Forms.PaintEventHandler(this.AfterRender);
      // 
      // frmPowderFactorView
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.heatmapControl1);
      this.Controls.Add(this.panelControl3);
      this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmPowderFactorView.IconOptions.Icon")));
      this.KeyPreview = true;
      this.MinimizeBox = false;
      this.Name = "frmPowderFactorView";
      this.ShowInTaskbar = false;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPowderFactorView_FormClosing);
      this.Load += new System.EventHandler(this.frmPowderFactorView_Load);
      this.VisibleChanged += new System.EventHandler(this.frmPowderFactorView_VisibleChanged);
      ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
      this.panelControl3.ResumeLayout(false);
      this.panelControl3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.spinRingBurden.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.heatmapControl1)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private Galmevo.WinForms.HeatmapControl heatmapControl1;
    private DevExpress.Utils.ImageCollection imageCollection1;
    private DevExpress.XtraEditors.PanelControl panelControl3;
    private DevExpress.XtraEditors.SpinEdit spinRingBurden;
    private DevExpress.XtraEditors.LabelControl labelUnitStr1;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.LabelControl labelUnitStr2;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.LabelControl labelRockDensity;
    private DevExpress.XtraEditors.CheckButton btnLockBins;
  }
}
