namespace Galmevo.SPUground.Forms
{
    partial class frmEBSAddSubTimeDlg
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEBSAddSubTimeDlg));
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnApply = new DevExpress.XtraEditors.SimpleButton();
            this.editTime = new DevExpress.XtraEditors.SpinEdit();
            this.rbgOption = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.editTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbgOption.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // editTime
            // 
            resources.ApplyResources(this.editTime, "editTime");
            this.editTime.Name = "editTime";
            this.editTime.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("editTime.Properties.Appearance.Font")));
            this.editTime.Properties.Appearance.Options.UseFont = true;
            this.editTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.editTime.Tag = "EBSDELAY_TIME";
            // 
            // rbgOption
            // 
            resources.ApplyResources(this.rbgOption, "rbgOption");
            this.rbgOption.Name = "rbgOption";
            this.rbgOption.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rbgOption.Properties.Items"), resources.GetString("rbgOption.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rbgOption.Properties.Items2"), resources.GetString("rbgOption.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rbgOption.Properties.Items4"), resources.GetString("rbgOption.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rbgOption.Properties.Items6"), resources.GetString("rbgOption.Properties.Items7"))});
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl1.Appearance.Font")));
            this.labelControl1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // frmEBSAddSubTimeDlg
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.rbgOption);
            this.Controls.Add(this.editTime);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEBSAddSubTimeDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEBSAddSubTimeDlg_FormClosing);
            this.Load += new System.EventHandler(this.frmEBSAddSubTimeDlg_Load);
            this.Shown += new System.EventHandler(this.frmEBSAddSubTimeDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.editTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbgOption.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnApply;
        private DevExpress.XtraEditors.SpinEdit editTime;
        private DevExpress.XtraEditors.RadioGroup rbgOption;
        private DevExpress.XtraEditors.LabelControl labelControl1;
    }
}
