namespace Galmevo.SPUground.Forms
{
  partial class ucRingViewControls
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucRingViewControls));
      this.rangeTrackBarControl1 = new DevExpress.XtraEditors.RangeTrackBarControl();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
      this.labelRingID = new DevExpress.XtraEditors.LabelControl();
      this.btnReset = new DevExpress.XtraEditors.SimpleButton();
      this.btnMoveDown = new DevExpress.XtraEditors.SimpleButton();
      this.btnMoveUp = new DevExpress.XtraEditors.SimpleButton();
      this.btnView2 = new DevExpress.XtraEditors.SimpleButton();
      this.btnView1 = new DevExpress.XtraEditors.SimpleButton();
      this.btnMemory2 = new DevExpress.XtraEditors.SimpleButton();
      this.btnMemory1 = new DevExpress.XtraEditors.SimpleButton();
      this.btnCloseRingView = new DevExpress.XtraEditors.SimpleButton();
      this.btnReverseView = new DevExpress.XtraEditors.SimpleButton();
      this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
      this.labelPrincipalViewDirection = new DevExpress.XtraEditors.LabelControl();
      this.chkCurrentOnly = new DevExpress.XtraEditors.CheckEdit();
      this.btnReverseAll = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.rangeTrackBarControl1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rangeTrackBarControl1.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
      this.panelControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
      this.panelControl2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkCurrentOnly.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // rangeTrackBarControl1
      // 
      resources.ApplyResources(this.rangeTrackBarControl1, "rangeTrackBarControl1");
      this.rangeTrackBarControl1.Name = "rangeTrackBarControl1";
      this.rangeTrackBarControl1.Properties.LabelAppearance.Options.UseTextOptions = true;
      this.rangeTrackBarControl1.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.rangeTrackBarControl1.Properties.Maximum = 100;
      this.rangeTrackBarControl1.Properties.TickFrequency = 2;
      this.rangeTrackBarControl1.Value = new DevExpress.XtraEditors.Repository.TrackBarRange(25, 75);
      this.rangeTrackBarControl1.EditValueChanged += new System.EventHandler(this.RangeTrackBarControl1_EditValueChanged);
      // 
      // labelControl1
      // 
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Name = "labelControl1";
      // 
      // panelControl1
      // 
      this.panelControl1.Controls.Add(this.btnReverseAll);
      this.panelControl1.Controls.Add(this.btnCloseRingView);
      this.panelControl1.Controls.Add(this.labelRingID);
      this.panelControl1.Controls.Add(this.btnReset);
      this.panelControl1.Controls.Add(this.btnMoveDown);
      this.panelControl1.Controls.Add(this.btnMoveUp);
      this.panelControl1.Controls.Add(this.btnView2);
      this.panelControl1.Controls.Add(this.btnView1);
      this.panelControl1.Controls.Add(this.btnMemory2);
      this.panelControl1.Controls.Add(this.btnMemory1);
      this.panelControl1.Controls.Add(this.btnReverseView);
      resources.ApplyResources(this.panelControl1, "panelControl1");
      this.panelControl1.Name = "panelControl1";
      // 
      // labelRingID
      // 
      resources.ApplyResources(this.labelRingID, "labelRingID");
      this.labelRingID.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelRingID.Appearance.Font")));
      this.labelRingID.Appearance.Options.UseFont = true;
      this.labelRingID.Appearance.Options.UseTextOptions = true;
      this.labelRingID.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.labelRingID.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this.labelRingID.Name = "labelRingID";
      // 
      // btnReset
      // 
      resources.ApplyResources(this.btnReset, "btnReset");
      this.btnReset.Name = "btnReset";
      this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
      // 
      // btnMoveDown
      // 
      this.btnMoveDown.AppearanceDisabled.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Down_Disabled;
      this.btnMoveDown.AppearanceDisabled.Options.UseImage = true;
      this.btnMoveDown.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Down;
      resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
      this.btnMoveDown.Name = "btnMoveDown";
      this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
      // 
      // btnMoveUp
      // 
      this.btnMoveUp.AppearanceDisabled.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Up_Disabled;
      this.btnMoveUp.AppearanceDisabled.Options.UseImage = true;
      this.btnMoveUp.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.OR2746_Icons_Up;
      resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
      this.btnMoveUp.Name = "btnMoveUp";
      this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
      // 
      // btnView2
      // 
      this.btnView2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("btnView2.Appearance.Font")));
      this.btnView2.Appearance.Options.UseFont = true;
      resources.ApplyResources(this.btnView2, "btnView2");
      this.btnView2.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.zoom2;
      this.btnView2.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
      this.btnView2.LookAndFeel.UseDefaultLookAndFeel = false;
      this.btnView2.Name = "btnView2";
      this.btnView2.Click += new System.EventHandler(this.btnView2_Click);
      // 
      // btnView1
      // 
      this.btnView1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("btnView1.Appearance.Font")));
      this.btnView1.Appearance.Options.UseFont = true;
      resources.ApplyResources(this.btnView1, "btnView1");
      this.btnView1.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.zoom1;
      this.btnView1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
      this.btnView1.LookAndFeel.UseDefaultLookAndFeel = false;
      this.btnView1.Name = "btnView1";
      this.btnView1.Click += new System.EventHandler(this.btnView1_Click);
      // 
      // btnMemory2
      // 
      resources.ApplyResources(this.btnMemory2, "btnMemory2");
      this.btnMemory2.Name = "btnMemory2";
      this.btnMemory2.Click += new System.EventHandler(this.btmMemory2_Click);
      // 
      // btnMemory1
      // 
      resources.ApplyResources(this.btnMemory1, "btnMemory1");
      this.btnMemory1.Name = "btnMemory1";
      this.btnMemory1.Click += new System.EventHandler(this.btnMemory1_Click);
      // 
      // btnCloseRingView
      // 
      resources.ApplyResources(this.btnCloseRingView, "btnCloseRingView");
      this.btnCloseRingView.Name = "btnCloseRingView";
      this.btnCloseRingView.Click += new System.EventHandler(this.btnCloseRingView_Click);
      // 
      // btnReverseView
      // 
      resources.ApplyResources(this.btnReverseView, "btnReverseView");
      this.btnReverseView.Name = "btnReverseView";
      this.btnReverseView.Click += new System.EventHandler(this.btnReverseView_Click);
      // 
      // panelControl2
      // 
      this.panelControl2.Controls.Add(this.labelPrincipalViewDirection);
      this.panelControl2.Controls.Add(this.chkCurrentOnly);
      this.panelControl2.Controls.Add(this.rangeTrackBarControl1);
      this.panelControl2.Controls.Add(this.labelControl1);
      resources.ApplyResources(this.panelControl2, "panelControl2");
      this.panelControl2.Name = "panelControl2";
      // 
      // labelPrincipalViewDirection
      // 
      resources.ApplyResources(this.labelPrincipalViewDirection, "labelPrincipalViewDirection");
      this.labelPrincipalViewDirection.Appearance.Options.UseTextOptions = true;
      this.labelPrincipalViewDirection.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.labelPrincipalViewDirection.Name = "labelPrincipalViewDirection";
      // 
      // chkCurrentOnly
      // 
      resources.ApplyResources(this.chkCurrentOnly, "chkCurrentOnly");
      this.chkCurrentOnly.Name = "chkCurrentOnly";
      this.chkCurrentOnly.Properties.Caption = resources.GetString("chkCurrentOnly.Properties.Caption");
      this.chkCurrentOnly.CheckedChanged += new System.EventHandler(this.chkCurrentOnly_CheckedChanged);
      // 
      // btnReverseAll
      // 
      resources.ApplyResources(this.btnReverseAll, "btnReverseAll");
      this.btnReverseAll.Name = "btnReverseAll";
      this.btnReverseAll.Click += new System.EventHandler(this.btnReverseAll_Click);
      // 
      // ucRingViewControls
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panelControl2);
      this.Controls.Add(this.panelControl1);
      this.Name = "ucRingViewControls";
      ((System.ComponentModel.ISupportInitialize)(this.rangeTrackBarControl1.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rangeTrackBarControl1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
      this.panelControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
      this.panelControl2.ResumeLayout(false);
      this.panelControl2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkCurrentOnly.Properties)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private DevExpress.XtraEditors.RangeTrackBarControl rangeTrackBarControl1;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.PanelControl panelControl1;
    private DevExpress.XtraEditors.PanelControl panelControl2;
    private DevExpress.XtraEditors.SimpleButton btnCloseRingView;
    private DevExpress.XtraEditors.SimpleButton btnReverseView;
    private DevExpress.XtraEditors.SimpleButton btnMemory2;
    private DevExpress.XtraEditors.SimpleButton btnMemory1;
    private DevExpress.XtraEditors.SimpleButton btnView2;
    private DevExpress.XtraEditors.SimpleButton btnView1;
    private DevExpress.XtraEditors.SimpleButton btnMoveUp;
    private DevExpress.XtraEditors.SimpleButton btnMoveDown;
    private DevExpress.XtraEditors.SimpleButton btnReset;
    private DevExpress.XtraEditors.CheckEdit chkCurrentOnly;
    private DevExpress.XtraEditors.LabelControl labelRingID;
    private DevExpress.XtraEditors.LabelControl labelPrincipalViewDirection;
    private DevExpress.XtraEditors.SimpleButton btnReverseAll;
  }
}
