namespace Galmevo.SPUground.Forms
{
    partial class frmEBSFieldReport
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEBSFieldReport));
            this.ucEBSFieldReport1 = new ucEBSFieldReport();
            this.SuspendLayout();
            // 
            // ucEBSFieldReport1
            // 
            this.ucEBSFieldReport1.DataOwner = null;
            resources.ApplyResources(this.ucEBSFieldReport1, "ucEBSFieldReport1");
            this.ucEBSFieldReport1.Name = "ucEBSFieldReport1";
            this.ucEBSFieldReport1.ToolManager = null;
            this.ucEBSFieldReport1.Load += new System.EventHandler(this.ucEBSFieldReport1_Load);
            // 
            // frmEBSFieldReport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ucEBSFieldReport1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEBSFieldReport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.frmEBSFieldReport_Shown);
            this.VisibleChanged += new System.EventHandler(this.frmEBSFieldReport_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEBSFieldReport_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion

        private ucEBSFieldReport ucEBSFieldReport1;
    }
}
