namespace Galmevo.SPUground.Cosmos
{
    partial class frmRenewLicence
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRenewLicence));
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.labProgress = new System.Windows.Forms.Label();
            this.waitPic = new System.Windows.Forms.PictureBox();
            this.panelIcon = new System.Windows.Forms.Panel();
            this.btnRetry = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnSelectLicence = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.waitPic)).BeginInit();
            this.SuspendLayout();
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerHistory_DoWork);
            // 
            // labProgress
            // 
            resources.ApplyResources(this.labProgress, "labProgress");
            this.labProgress.Name = "labProgress";
            // 
            // waitPic
            // 
            resources.ApplyResources(this.waitPic, "waitPic");
            this.waitPic.Name = "waitPic";
            this.waitPic.TabStop = false;
            // 
            // panelIcon
            // 
            this.panelIcon.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.panelIcon, "panelIcon");
            this.panelIcon.Name = "panelIcon";
            this.panelIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.panelIcon_Paint);
            // 
            // btnRetry
            // 
            resources.ApplyResources(this.btnRetry, "btnRetry");
            this.btnRetry.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("btnRetry.Appearance.Font")));
            this.btnRetry.Appearance.Options.UseFont = true;
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("btnClose.Appearance.Font")));
            this.btnClose.Appearance.Options.UseFont = true;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Appearance.Font")));
            this.btnCancel.Appearance.Options.UseFont = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSelectLicence
            // 
            resources.ApplyResources(this.btnSelectLicence, "btnSelectLicence");
            this.btnSelectLicence.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("btnSelectLicence.Appearance.Font")));
            this.btnSelectLicence.Appearance.Options.UseFont = true;
            this.btnSelectLicence.Name = "btnSelectLicence";
            this.btnSelectLicence.Click += new System.EventHandler(this.btnSelectLicence_Click);
            // 
            // frmRenewLicence
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnRetry);
            this.Controls.Add(this.panelIcon);
            this.Controls.Add(this.labProgress);
            this.Controls.Add(this.waitPic);
            this.Controls.Add(this.btnSelectLicence);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRenewLicence";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmRenewLicence_FormClosing);
            this.Shown += new System.EventHandler(this.frmRenewLicence_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.waitPic)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.Label labProgress;
        private System.Windows.Forms.PictureBox waitPic;
        private System.Windows.Forms.Panel panelIcon;
        private DevExpress.XtraEditors.SimpleButton btnRetry;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnSelectLicence;
    }
}
