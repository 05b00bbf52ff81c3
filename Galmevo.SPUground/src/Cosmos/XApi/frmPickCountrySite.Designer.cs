namespace Galmevo.SPUground.Cosmos.XApi
{
    partial class frmPickCountrySite
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent ()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPickCountrySite));
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnSelect = new DevExpress.XtraEditors.SimpleButton();
            this.lblSite = new DevExpress.XtraEditors.LabelControl();
            this.splashScreenManager = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::Galmevo.SPUground.Forms.frmWaitDialog), true, true);
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cbxCountries = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxSites = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnUseCountry = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.cbxCountries.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxSites.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // lblSite
            // 
            resources.ApplyResources(this.lblSite, "lblSite");
            this.lblSite.Name = "lblSite";
            // 
            // splashScreenManager
            // 
            this.splashScreenManager.ClosingDelay = 500;
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // cbxCountries
            // 
            resources.ApplyResources(this.cbxCountries, "cbxCountries");
            this.cbxCountries.Name = "cbxCountries";
            this.cbxCountries.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxCountries.Properties.Buttons"))))});
            this.cbxCountries.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxCountries.SelectedIndexChanged += new System.EventHandler(this.cbxCountries_SelectedIndexChanged);
            // 
            // cbxSites
            // 
            resources.ApplyResources(this.cbxSites, "cbxSites");
            this.cbxSites.Name = "cbxSites";
            this.cbxSites.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxSites.Properties.Buttons"))))});
            this.cbxSites.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxSites.SelectedIndexChanged += new System.EventHandler(this.cbxSites_SelectedIndexChanged);
            // 
            // btnUseCountry
            // 
            resources.ApplyResources(this.btnUseCountry, "btnUseCountry");
            this.btnUseCountry.Name = "btnUseCountry";
            this.btnUseCountry.Click += new System.EventHandler(this.btnUseCountry_Click);
            // 
            // frmPickCountrySite
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnUseCountry);
            this.Controls.Add(this.cbxSites);
            this.Controls.Add(this.cbxCountries);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.lblSite);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPickCountrySite";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPickCountrySite_FormClosing);
            this.Load += new System.EventHandler(this.frmGetAvailableResourcesFromCosmos_Load);
            this.Shown += new System.EventHandler(this.frmGetAvailableResourcesFromCosmos_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.cbxCountries.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxSites.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnSelect;
        private DevExpress.XtraEditors.LabelControl lblSite;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit cbxCountries;
        private DevExpress.XtraEditors.ComboBoxEdit cbxSites;
        private DevExpress.XtraEditors.SimpleButton btnUseCountry;
    }
}
