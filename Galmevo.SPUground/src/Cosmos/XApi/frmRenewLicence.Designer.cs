namespace Galmevo.SPUground.Cosmos.XApi {
	partial class frmRenewLicence {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

#region Windows Form Designer generated code

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRenewLicence));
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.labProgress = new System.Windows.Forms.Label();
			this.waitPic = new System.Windows.Forms.PictureBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnRetry = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelIcon = new System.Windows.Forms.Panel();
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
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnRetry
			// 
			resources.ApplyResources(this.btnRetry, "btnRetry");
			this.btnRetry.Name = "btnRetry";
			this.btnRetry.UseVisualStyleBackColor = true;
			this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// panelIcon
			// 
			this.panelIcon.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.panelIcon, "panelIcon");
			this.panelIcon.Name = "panelIcon";
			this.panelIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.panelIcon_Paint);
			// 
			// frmRenewLicence
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.panelIcon);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnRetry);
			this.Controls.Add(this.labProgress);
			this.Controls.Add(this.waitPic);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.IconOptions.ShowIcon = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmRenewLicence";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmRenewLicence_FormClosing);
			this.Shown += new System.EventHandler(this.frmImportHoleHistories_Shown);
			((System.ComponentModel.ISupportInitialize)(this.waitPic)).EndInit();
			this.ResumeLayout(false);
		}

#endregion

		private System.ComponentModel.BackgroundWorker backgroundWorker;
		private System.Windows.Forms.Label labProgress;
		private System.Windows.Forms.PictureBox waitPic;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnRetry;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel panelIcon;
	}
}
