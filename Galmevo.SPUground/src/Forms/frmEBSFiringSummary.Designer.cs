namespace Galmevo.SPUground.Forms
{
    partial class frmEBSFiringSummary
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEBSFiringSummary));
            this.ucEBSFiringSummary1 = new ucEBSFiringSummary();
            this.SuspendLayout();
            // 
            // ucEBSFiringSummary1
            // 
            resources.ApplyResources(this.ucEBSFiringSummary1, "ucEBSFiringSummary1");
            this.ucEBSFiringSummary1.DataOwner = null;
            this.ucEBSFiringSummary1.Name = "ucEBSFiringSummary1";
            this.ucEBSFiringSummary1.RecentFolder = null;
            this.ucEBSFiringSummary1.SelectedLoggerID = 0;
            this.ucEBSFiringSummary1.ToolManager = null;
            this.ucEBSFiringSummary1.UniqueID = "EBS_FIRING_SUMMARY";
            // 
            // frmEBSFiringSummary
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ucEBSFiringSummary1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEBSFiringSummary";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEBSFiringSummary_FormClosing);
            this.Shown += new System.EventHandler(this.frmEBSFiringSummary_Shown);
            this.VisibleChanged += new System.EventHandler(this.frmEBSFiringSummary_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ucEBSFiringSummary ucEBSFiringSummary1;
    }
}
