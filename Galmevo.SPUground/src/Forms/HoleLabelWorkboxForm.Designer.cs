namespace Galmevo.SPUground.Forms
{
    public partial class HoleLabelWorkboxForm
    {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.TextEdit textEditID;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SpinEdit spinHoleID;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        public DevExpress.XtraEditors.SpinEdit editStep;

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>Required method for Designer support.</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HoleLabelWorkboxForm));
            this.textEditID = new DevExpress.XtraEditors.TextEdit();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.spinHoleID = new DevExpress.XtraEditors.SpinEdit();
            this.editStep = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.textEditID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinHoleID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editStep.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textEditID
            // 
            resources.ApplyResources(this.textEditID, "textEditID");
            this.textEditID.Name = "textEditID";
            this.textEditID.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textEditID.Properties.Appearance.Font")));
            this.textEditID.Properties.Appearance.Options.UseFont = true;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // spinHoleID
            // 
            resources.ApplyResources(this.spinHoleID, "spinHoleID");
            this.spinHoleID.Name = "spinHoleID";
            this.spinHoleID.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("spinHoleID.Properties.Appearance.Font")));
            this.spinHoleID.Properties.Appearance.Options.UseFont = true;
            this.spinHoleID.Properties.AutoHeight = ((bool)(resources.GetObject("spinHoleID.Properties.AutoHeight")));
            this.spinHoleID.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinHoleID.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.spinHoleID.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler(this.spinHoleID_Spin);
            // 
            // editStep
            // 
            resources.ApplyResources(this.editStep, "editStep");
            this.editStep.Name = "editStep";
            this.editStep.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.editStep.Properties.IsFloatValue = false;
            this.editStep.Properties.Mask.EditMask = resources.GetString("editStep.Properties.Mask.EditMask");
            this.editStep.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.editStep.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // HoleLabelWorkboxForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.editStep);
            this.Controls.Add(this.spinHoleID);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.textEditID);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmHoleLabelWorkbox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HoleLabelWorkboxForm_FormClosing);
            this.Load += new System.EventHandler(this.HoleLabelWorkboxForm_Load);
            this.Shown += new System.EventHandler(this.HoleLabelWorkboxForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.textEditID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinHoleID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editStep.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
