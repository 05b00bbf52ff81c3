namespace Galmevo.SPUground.Forms
{
    partial class frmAllOrVisibleOrSelectedDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAllOrVisibleOrSelectedDlg));
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.rgpItems = new DevExpress.XtraEditors.RadioGroup();
            this.chkBox = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.rgpItems.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // rgpItems
            // 
            resources.ApplyResources(this.rgpItems, "rgpItems");
            this.rgpItems.Name = "rgpItems";
            this.rgpItems.Properties.Columns = 1;
            this.rgpItems.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpItems.Properties.Items"), resources.GetString("rgpItems.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpItems.Properties.Items2"), resources.GetString("rgpItems.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpItems.Properties.Items4"), resources.GetString("rgpItems.Properties.Items5"))});
            // 
            // chkBox
            // 
            resources.ApplyResources(this.chkBox, "chkBox");
            this.chkBox.Name = "chkBox";
            this.chkBox.Properties.Caption = resources.GetString("chkBox.Properties.Caption");
            // 
            // frmAllOrVisibleOrSelectedDlg
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.chkBox);
            this.Controls.Add(this.rgpItems);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAllOrVisibleOrSelectedDlg";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.frmAllOrSelectedDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.rgpItems.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkBox.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.RadioGroup rgpItems;
        private DevExpress.XtraEditors.CheckEdit chkBox;
    }
}
