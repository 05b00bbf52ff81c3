namespace Galmevo.CommonDesign
{
    partial class frmEditExplDeckDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditExplDeckDlg));
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.chkDecoupled = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labUnits1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.editLength = new DevExpress.XtraEditors.SpinEdit();
            this.chkPillow = new DevExpress.XtraEditors.CheckEdit();
            this.cbxExplosive = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labUnits3 = new DevExpress.XtraEditors.LabelControl();
            this.editWeight = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.editItems = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labUnits2 = new DevExpress.XtraEditors.LabelControl();
            this.editTol = new DevExpress.XtraEditors.SpinEdit();
            this.chkVariable = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.editLoadingFactor = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDecoupled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editLength.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPillow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxExplosive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editWeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editItems.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editTol.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkVariable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editLoadingFactor.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            // 
            // chkDecoupled
            // 
            resources.ApplyResources(this.chkDecoupled, "chkDecoupled");
            this.chkDecoupled.Name = "chkDecoupled";
            this.chkDecoupled.Properties.Caption = resources.GetString("chkDecoupled.Properties.Caption");
            this.chkDecoupled.EditValueChanged += new System.EventHandler(this.chkDecoupled_EditValueChanged);
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Options.UseTextOptions = true;
            this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labUnits1
            // 
            resources.ApplyResources(this.labUnits1, "labUnits1");
            this.labUnits1.Name = "labUnits1";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // editLength
            // 
            resources.ApplyResources(this.editLength, "editLength");
            this.editLength.Name = "editLength";
            this.editLength.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.editLength.Tag = "DECK_LENGTH";
            this.editLength.EditValueChanged += new System.EventHandler(this.editLength_EditValueChanged);
            // 
            // chkPillow
            // 
            resources.ApplyResources(this.chkPillow, "chkPillow");
            this.chkPillow.Name = "chkPillow";
            this.chkPillow.Properties.Caption = resources.GetString("chkPillow.Properties.Caption");
            this.chkPillow.EditValueChanged += new System.EventHandler(this.chkPillow_EditValueChanged);
            // 
            // cbxExplosive
            // 
            resources.ApplyResources(this.cbxExplosive, "cbxExplosive");
            this.cbxExplosive.Name = "cbxExplosive";
            this.cbxExplosive.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxExplosive.Properties.Buttons"))))});
            this.cbxExplosive.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxExplosive.SelectedIndexChanged += new System.EventHandler(this.cbxExplosive_SelectedIndexChanged);
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Options.UseTextOptions = true;
            this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labUnits3
            // 
            resources.ApplyResources(this.labUnits3, "labUnits3");
            this.labUnits3.Name = "labUnits3";
            // 
            // editWeight
            // 
            resources.ApplyResources(this.editWeight, "editWeight");
            this.editWeight.Name = "editWeight";
            this.editWeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.editWeight.Tag = "DECK_WEIGHT";
            this.editWeight.EditValueChanged += new System.EventHandler(this.editWeight_EditValueChanged);
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.Options.UseTextOptions = true;
            this.labelControl6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // editItems
            // 
            resources.ApplyResources(this.editItems, "editItems");
            this.editItems.Name = "editItems";
            this.editItems.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.editItems.Properties.DisplayFormat.FormatString = "0.##";
            this.editItems.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.editItems.Properties.EditFormat.FormatString = "0.##";
            this.editItems.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.editItems.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.editItems.Properties.Mask.EditMask = resources.GetString("editItems.Properties.Mask.EditMask");
            this.editItems.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.editItems.EditValueChanged += new System.EventHandler(this.editItems_EditValueChanged);
            // 
            // labelControl8
            // 
            this.labelControl8.Appearance.Options.UseTextOptions = true;
            this.labelControl8.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // labUnits2
            // 
            resources.ApplyResources(this.labUnits2, "labUnits2");
            this.labUnits2.Name = "labUnits2";
            // 
            // editTol
            // 
            resources.ApplyResources(this.editTol, "editTol");
            this.editTol.Name = "editTol";
            this.editTol.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.editTol.Tag = "DECK_TOLERANCE";
            // 
            // chkVariable
            // 
            resources.ApplyResources(this.chkVariable, "chkVariable");
            this.chkVariable.Name = "chkVariable";
            this.chkVariable.Properties.Caption = resources.GetString("chkVariable.Properties.Caption");
            this.chkVariable.EditValueChanged += new System.EventHandler(this.chkVariable_EditValueChanged);
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Options.UseTextOptions = true;
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // editLoadingFactor
            // 
            resources.ApplyResources(this.editLoadingFactor, "editLoadingFactor");
            this.editLoadingFactor.Name = "editLoadingFactor";
            this.editLoadingFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.editLoadingFactor.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.editLoadingFactor.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.editLoadingFactor.Tag = "LOADING_FACTOR";
            this.editLoadingFactor.EditValueChanged += new System.EventHandler(this.editLoadingFactor_EditValueChanged);
            // 
            // frmEditExplDeckDlg
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.editLoadingFactor);
            this.Controls.Add(this.chkVariable);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.labUnits2);
            this.Controls.Add(this.editTol);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.editItems);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.labUnits3);
            this.Controls.Add(this.editWeight);
            this.Controls.Add(this.chkDecoupled);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labUnits1);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.editLength);
            this.Controls.Add(this.chkPillow);
            this.Controls.Add(this.cbxExplosive);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditExplDeckDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEditExplDeckDlg_FormClosing);
            this.Load += new System.EventHandler(this.frmEditExplDeckDlg_Load);
            this.Shown += new System.EventHandler(this.frmEditExplDeckDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.chkDecoupled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editLength.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPillow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxExplosive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editWeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editItems.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editTol.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkVariable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editLoadingFactor.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
