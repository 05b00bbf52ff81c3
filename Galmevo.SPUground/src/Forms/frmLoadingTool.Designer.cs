namespace Galmevo.SPUground.Forms
{
    partial class frmLoadingTool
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLoadingTool));
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.checkManuallyLoadedHoles = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.labelUnitStr3 = new DevExpress.XtraEditors.LabelControl();
            this.labelUnitStr2 = new DevExpress.XtraEditors.LabelControl();
            this.labelUnitStr1 = new DevExpress.XtraEditors.LabelControl();
            this.labHoleTypeName = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelHoleLength = new DevExpress.XtraEditors.LabelControl();
            this.labelToeSpacing = new DevExpress.XtraEditors.LabelControl();
            this.labelUnchargedCollar = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.chkSelectedOnly = new DevExpress.XtraEditors.CheckEdit();
            this.btnEmpty = new DevExpress.XtraEditors.SimpleButton();
            this.btnEditHole = new DevExpress.XtraEditors.SimpleButton();
            this.btnReleaseHole = new DevExpress.XtraEditors.SimpleButton();
            this.btnApplyRules = new DevExpress.XtraEditors.SimpleButton();
            this.btnEmptyAll = new DevExpress.XtraEditors.SimpleButton();
            this.btnEditLoading = new DevExpress.XtraEditors.SimpleButton();
            this.btnLoadAll = new DevExpress.XtraEditors.SimpleButton();
            this.btnPrev = new DevExpress.XtraEditors.SimpleButton();
            this.btnNext = new DevExpress.XtraEditors.SimpleButton();
            this.cbxHoleID = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ucLoadingEditor1 = new Galmevo.CommonDesign.ucLoadingEditor();
            this.labelUnitStr4 = new DevExpress.XtraEditors.LabelControl();
            this.labelUngassedCollar = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkManuallyLoadedHoles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSelectedOnly.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxHoleID.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.checkManuallyLoadedHoles);
            this.panelControl1.Controls.Add(this.groupControl1);
            this.panelControl1.Controls.Add(this.chkSelectedOnly);
            this.panelControl1.Controls.Add(this.btnEmpty);
            this.panelControl1.Controls.Add(this.btnEditHole);
            this.panelControl1.Controls.Add(this.btnReleaseHole);
            this.panelControl1.Controls.Add(this.btnApplyRules);
            this.panelControl1.Controls.Add(this.btnEmptyAll);
            this.panelControl1.Controls.Add(this.btnEditLoading);
            this.panelControl1.Controls.Add(this.btnLoadAll);
            this.panelControl1.Controls.Add(this.btnPrev);
            this.panelControl1.Controls.Add(this.btnNext);
            this.panelControl1.Controls.Add(this.cbxHoleID);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // checkManuallyLoadedHoles
            // 
            resources.ApplyResources(this.checkManuallyLoadedHoles, "checkManuallyLoadedHoles");
            this.checkManuallyLoadedHoles.Name = "checkManuallyLoadedHoles";
            this.checkManuallyLoadedHoles.Properties.Caption = resources.GetString("checkManuallyLoadedHoles.Properties.Caption");
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.labelUnitStr4);
            this.groupControl1.Controls.Add(this.labelUngassedCollar);
            this.groupControl1.Controls.Add(this.labelControl6);
            this.groupControl1.Controls.Add(this.labelUnitStr3);
            this.groupControl1.Controls.Add(this.labelUnitStr2);
            this.groupControl1.Controls.Add(this.labelUnitStr1);
            this.groupControl1.Controls.Add(this.labHoleTypeName);
            this.groupControl1.Controls.Add(this.labelControl2);
            this.groupControl1.Controls.Add(this.labelHoleLength);
            this.groupControl1.Controls.Add(this.labelToeSpacing);
            this.groupControl1.Controls.Add(this.labelUnchargedCollar);
            this.groupControl1.Controls.Add(this.labelControl7);
            this.groupControl1.Controls.Add(this.labelControl3);
            this.groupControl1.Controls.Add(this.labelControl1);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // labelUnitStr3
            // 
            resources.ApplyResources(this.labelUnitStr3, "labelUnitStr3");
            this.labelUnitStr3.Name = "labelUnitStr3";
            // 
            // labelUnitStr2
            // 
            resources.ApplyResources(this.labelUnitStr2, "labelUnitStr2");
            this.labelUnitStr2.Name = "labelUnitStr2";
            // 
            // labelUnitStr1
            // 
            resources.ApplyResources(this.labelUnitStr1, "labelUnitStr1");
            this.labelUnitStr1.Name = "labelUnitStr1";
            // 
            // labHoleTypeName
            // 
            this.labHoleTypeName.Appearance.Options.UseTextOptions = true;
            this.labHoleTypeName.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labHoleTypeName, "labHoleTypeName");
            this.labHoleTypeName.Name = "labHoleTypeName";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelHoleLength
            // 
            this.labelHoleLength.Appearance.Options.UseTextOptions = true;
            this.labelHoleLength.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelHoleLength, "labelHoleLength");
            this.labelHoleLength.Name = "labelHoleLength";
            // 
            // labelToeSpacing
            // 
            this.labelToeSpacing.Appearance.Options.UseTextOptions = true;
            this.labelToeSpacing.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelToeSpacing, "labelToeSpacing");
            this.labelToeSpacing.Name = "labelToeSpacing";
            // 
            // labelUnchargedCollar
            // 
            this.labelUnchargedCollar.Appearance.Options.UseTextOptions = true;
            this.labelUnchargedCollar.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelUnchargedCollar, "labelUnchargedCollar");
            this.labelUnchargedCollar.Name = "labelUnchargedCollar";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // chkSelectedOnly
            // 
            resources.ApplyResources(this.chkSelectedOnly, "chkSelectedOnly");
            this.chkSelectedOnly.Name = "chkSelectedOnly";
            this.chkSelectedOnly.Properties.Caption = resources.GetString("chkSelectedOnly.Properties.Caption");
            // 
            // btnEmpty
            // 
            resources.ApplyResources(this.btnEmpty, "btnEmpty");
            this.btnEmpty.Name = "btnEmpty";
            this.btnEmpty.Click += new System.EventHandler(this.btnEmpty_Click);
            // 
            // btnEditHole
            // 
            resources.ApplyResources(this.btnEditHole, "btnEditHole");
            this.btnEditHole.Name = "btnEditHole";
            this.btnEditHole.Click += new System.EventHandler(this.btnEditHole_Click);
            // 
            // btnReleaseHole
            // 
            resources.ApplyResources(this.btnReleaseHole, "btnReleaseHole");
            this.btnReleaseHole.Name = "btnReleaseHole";
            // 
            // btnApplyRules
            // 
            resources.ApplyResources(this.btnApplyRules, "btnApplyRules");
            this.btnApplyRules.Name = "btnApplyRules";
            this.btnApplyRules.Click += new System.EventHandler(this.btnApplyRules_Click);
            // 
            // btnEmptyAll
            // 
            resources.ApplyResources(this.btnEmptyAll, "btnEmptyAll");
            this.btnEmptyAll.Name = "btnEmptyAll";
            this.btnEmptyAll.Click += new System.EventHandler(this.btnEmptyAll_Click);
            // 
            // btnEditLoading
            // 
            resources.ApplyResources(this.btnEditLoading, "btnEditLoading");
            this.btnEditLoading.Name = "btnEditLoading";
            this.btnEditLoading.Click += new System.EventHandler(this.btnEditLoading_Click);
            // 
            // btnLoadAll
            // 
            resources.ApplyResources(this.btnLoadAll, "btnLoadAll");
            this.btnLoadAll.Name = "btnLoadAll";
            this.btnLoadAll.Click += new System.EventHandler(this.btnLoadAll_Click);
            // 
            // btnPrev
            // 
            this.btnPrev.ImageOptions.Image = Galmevo.SPUground.Properties.Resources.OR2746_icons_Polyline_previous;
            resources.ApplyResources(this.btnPrev, "btnPrev");
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnNext
            // 
            this.btnNext.ImageOptions.Image = Galmevo.SPUground.Properties.Resources.OR2746_icons_Polyline_next;
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // cbxHoleID
            // 
            resources.ApplyResources(this.cbxHoleID, "cbxHoleID");
            this.cbxHoleID.Name = "cbxHoleID";
            this.cbxHoleID.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxHoleID.Properties.Buttons"))))});
            this.cbxHoleID.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cbxHoleID.SelectedIndexChanged += new System.EventHandler(this.cbxHoleID_SelectedIndexChanged);
            // 
            // ucLoadingEditor1
            // 
            this.ucLoadingEditor1.Appearance.BackColor = System.Drawing.Color.White;
            this.ucLoadingEditor1.Appearance.Options.UseBackColor = true;
            this.ucLoadingEditor1.DepthPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Left;
            this.ucLoadingEditor1.DisplayingActual = false;
            resources.ApplyResources(this.ucLoadingEditor1, "ucLoadingEditor1");
            this.ucLoadingEditor1.ExplChoices = "";
            this.ucLoadingEditor1.ExplDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Right;
            this.ucLoadingEditor1.InterceptPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.None;
            this.ucLoadingEditor1.ISChoices = "";
            this.ucLoadingEditor1.ISDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Left;
            this.ucLoadingEditor1.Name = "ucLoadingEditor1";
            this.ucLoadingEditor1.RLPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.None;
            this.ucLoadingEditor1.ShowData = false;
            this.ucLoadingEditor1.ShowDiameter = true;
            this.ucLoadingEditor1.ShowExpl = true;
            this.ucLoadingEditor1.ShowGrade = true;
            this.ucLoadingEditor1.ShowHoleID = true;
            this.ucLoadingEditor1.ShowInferredValues = false;
            this.ucLoadingEditor1.ShowIS = true;
            this.ucLoadingEditor1.ShowWater = true;
            this.ucLoadingEditor1.UngassedCollarPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Left;
            // 
            // labelUnitStr4
            // 
            resources.ApplyResources(this.labelUnitStr4, "labelUnitStr4");
            this.labelUnitStr4.Name = "labelUnitStr4";
            // 
            // labelUngassedCollar
            // 
            this.labelUngassedCollar.Appearance.Options.UseTextOptions = true;
            this.labelUngassedCollar.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelUngassedCollar, "labelUngassedCollar");
            this.labelUngassedCollar.Name = "labelUngassedCollar";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // frmLoadingTool
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ucLoadingEditor1);
            this.Controls.Add(this.panelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.IconOptions.ShowIcon = false;
            this.Name = "frmLoadingTool";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmLoadingTool_FormClosing);
            this.Load += new System.EventHandler(this.frmLoadingTool_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkManuallyLoadedHoles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSelectedOnly.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxHoleID.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton btnPrev;
        private DevExpress.XtraEditors.SimpleButton btnNext;
        private DevExpress.XtraEditors.ComboBoxEdit cbxHoleID;
        private Galmevo.CommonDesign.ucLoadingEditor ucLoadingEditor1;
        private DevExpress.XtraEditors.SimpleButton btnEmptyAll;
        private DevExpress.XtraEditors.SimpleButton btnEditLoading;
        private DevExpress.XtraEditors.SimpleButton btnLoadAll;
        private DevExpress.XtraEditors.SimpleButton btnApplyRules;
        private DevExpress.XtraEditors.SimpleButton btnEditHole;
        private DevExpress.XtraEditors.SimpleButton btnReleaseHole;
        private DevExpress.XtraEditors.SimpleButton btnEmpty;
        private DevExpress.XtraEditors.CheckEdit chkSelectedOnly;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl labHoleTypeName;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelHoleLength;
        private DevExpress.XtraEditors.LabelControl labelToeSpacing;
        private DevExpress.XtraEditors.LabelControl labelUnchargedCollar;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelUnitStr3;
        private DevExpress.XtraEditors.LabelControl labelUnitStr2;
        private DevExpress.XtraEditors.LabelControl labelUnitStr1;
        private DevExpress.XtraEditors.CheckEdit checkManuallyLoadedHoles;
        private DevExpress.XtraEditors.LabelControl labelUnitStr4;
        private DevExpress.XtraEditors.LabelControl labelUngassedCollar;
        private DevExpress.XtraEditors.LabelControl labelControl6;
    }
}
