namespace Galmevo.SPUground.Forms
{
    partial class frmFindHoleByIDDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFindHoleByIDDlg));
            this.txtCriteria = new DevExpress.XtraEditors.TextEdit();
            this.btnFindNext = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnFindAll = new DevExpress.XtraEditors.SimpleButton();
            this.lblCriteria = new DevExpress.XtraEditors.LabelControl();
            this.chkAllowWildcards = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCriteria.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllowWildcards.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txtCriteria
            // 
            resources.ApplyResources(this.txtCriteria, "txtCriteria");
            this.txtCriteria.Name = "txtCriteria";
            this.txtCriteria.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.txtCriteria_EditValueChanging);
            // 
            // btnFindNext
            // 
            resources.ApplyResources(this.btnFindNext, "btnFindNext");
            this.btnFindNext.Name = "btnFindNext";
            this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnFindAll
            // 
            resources.ApplyResources(this.btnFindAll, "btnFindAll");
            this.btnFindAll.Name = "btnFindAll";
            this.btnFindAll.Click += new System.EventHandler(this.btnFindAll_Click);
            // 
            // lblCriteria
            // 
            resources.ApplyResources(this.lblCriteria, "lblCriteria");
            this.lblCriteria.Name = "lblCriteria";
            // 
            // chkAllowWildcards
            // 
            resources.ApplyResources(this.chkAllowWildcards, "chkAllowWildcards");
            this.chkAllowWildcards.Name = "chkAllowWildcards";
            this.chkAllowWildcards.Properties.Caption = resources.GetString("chkAllowWildcards.Properties.Caption");
            // 
            // frmFindHoleByIDDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkAllowWildcards);
            this.Controls.Add(this.lblCriteria);
            this.Controls.Add(this.btnFindAll);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnFindNext);
            this.Controls.Add(this.txtCriteria);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFindHoleByIDDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFindHoleDlg_FormClosing);
            this.Shown += new System.EventHandler(this.frmFindHoleDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.txtCriteria.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllowWildcards.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.TextEdit txtCriteria;
        private DevExpress.XtraEditors.SimpleButton btnFindNext;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnFindAll;
        private DevExpress.XtraEditors.LabelControl lblCriteria;
        private DevExpress.XtraEditors.CheckEdit chkAllowWildcards;
    }
}
