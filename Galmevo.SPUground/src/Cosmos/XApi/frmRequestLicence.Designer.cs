namespace Galmevo.SPUground.Cosmos.XApi
{
    partial class frmRequestLicence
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRequestLicence));
            this.splashScreenManager = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::Galmevo.SPUground.Forms.frmWaitDialog), true, true);
            this.Tabs = new DevExpress.XtraTab.XtraTabControl();
            this.TabPageStart = new DevExpress.XtraTab.XtraTabPage();
            this.labId = new System.Windows.Forms.Label();
            this.labMachineID = new System.Windows.Forms.Label();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.btnOptions = new DevExpress.XtraEditors.SimpleButton();
            this.btnSignIn = new DevExpress.XtraEditors.SimpleButton();
            this.TabPageError = new DevExpress.XtraTab.XtraTabPage();
            this.panelIcon = new System.Windows.Forms.Panel();
            this.labMessage = new DevExpress.XtraEditors.LabelControl();
            this.btnBack = new DevExpress.XtraEditors.SimpleButton();
            this.TabPageRequest = new DevExpress.XtraTab.XtraTabPage();
            this.gridLicences = new DevExpress.XtraGrid.GridControl();
            this.LicencesView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colAppName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExpiry = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSiteName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAddOns = new DevExpress.XtraGrid.Columns.GridColumn();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.btnRequestLicence = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.Tabs)).BeginInit();
            this.Tabs.SuspendLayout();
            this.TabPageStart.SuspendLayout();
            this.TabPageError.SuspendLayout();
            this.TabPageRequest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridLicences)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LicencesView)).BeginInit();
            this.SuspendLayout();
            // 
            // splashScreenManager
            // 
            this.splashScreenManager.ClosingDelay = 500;
            // 
            // Tabs
            // 
            resources.ApplyResources(this.Tabs, "Tabs");
            this.Tabs.Name = "Tabs";
            this.Tabs.SelectedTabPage = this.TabPageStart;
            this.Tabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.TabPageStart,
            this.TabPageError,
            this.TabPageRequest});
            this.Tabs.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.Tabs_SelectedPageChanged);
            // 
            // TabPageStart
            // 
            this.TabPageStart.Controls.Add(this.labId);
            this.TabPageStart.Controls.Add(this.labMachineID);
            this.TabPageStart.Controls.Add(this.labelControl1);
            this.TabPageStart.Controls.Add(this.btnOptions);
            this.TabPageStart.Controls.Add(this.btnSignIn);
            this.TabPageStart.Name = "TabPageStart";
            resources.ApplyResources(this.TabPageStart, "TabPageStart");
            // 
            // labId
            // 
            resources.ApplyResources(this.labId, "labId");
            this.labId.Name = "labId";
            // 
            // labMachineID
            // 
            resources.ApplyResources(this.labMachineID, "labMachineID");
            this.labMachineID.Name = "labMachineID";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl1.Appearance.Font")));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // btnOptions
            // 
            resources.ApplyResources(this.btnOptions, "btnOptions");
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // btnSignIn
            // 
            resources.ApplyResources(this.btnSignIn, "btnSignIn");
            this.btnSignIn.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("btnSignIn.Appearance.Font")));
            this.btnSignIn.Appearance.Options.UseFont = true;
            this.btnSignIn.Name = "btnSignIn";
            this.btnSignIn.Click += new System.EventHandler(this.btnSignIn_Click);
            // 
            // TabPageError
            // 
            this.TabPageError.Controls.Add(this.panelIcon);
            this.TabPageError.Controls.Add(this.labMessage);
            this.TabPageError.Controls.Add(this.btnBack);
            this.TabPageError.Name = "TabPageError";
            resources.ApplyResources(this.TabPageError, "TabPageError");
            // 
            // panelIcon
            // 
            this.panelIcon.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.panelIcon, "panelIcon");
            this.panelIcon.Name = "panelIcon";
            this.panelIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.panelIcon_Paint);
            // 
            // labMessage
            // 
            this.labMessage.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labMessage.Appearance.Font")));
            this.labMessage.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labMessage, "labMessage");
            this.labMessage.Name = "labMessage";
            // 
            // btnBack
            // 
            this.btnBack.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("btnBack.Appearance.Font")));
            this.btnBack.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // TabPageRequest
            // 
            this.TabPageRequest.Controls.Add(this.gridLicences);
            this.TabPageRequest.Controls.Add(this.labelControl2);
            this.TabPageRequest.Controls.Add(this.btnRequestLicence);
            this.TabPageRequest.Name = "TabPageRequest";
            resources.ApplyResources(this.TabPageRequest, "TabPageRequest");
            // 
            // gridLicences
            // 
            resources.ApplyResources(this.gridLicences, "gridLicences");
            this.gridLicences.MainView = this.LicencesView;
            this.gridLicences.Name = "gridLicences";
            this.gridLicences.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.LicencesView});
            // 
            // LicencesView
            // 
            this.LicencesView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colAppName,
            this.colExpiry,
            this.colSiteName,
            this.colAddOns});
            this.LicencesView.GridControl = this.gridLicences;
            this.LicencesView.Name = "LicencesView";
            this.LicencesView.OptionsBehavior.Editable = false;
            this.LicencesView.OptionsBehavior.ReadOnly = true;
            this.LicencesView.OptionsView.ShowGroupPanel = false;
            // 
            // colAppName
            // 
            resources.ApplyResources(this.colAppName, "colAppName");
            this.colAppName.FieldName = "AppName";
            this.colAppName.Name = "colAppName";
            // 
            // colExpiry
            // 
            resources.ApplyResources(this.colExpiry, "colExpiry");
            this.colExpiry.FieldName = "Expiry";
            this.colExpiry.Name = "colExpiry";
            // 
            // colSiteName
            // 
            resources.ApplyResources(this.colSiteName, "colSiteName");
            this.colSiteName.FieldName = "SiteName";
            this.colSiteName.Name = "colSiteName";
            // 
            // colAddOns
            // 
            resources.ApplyResources(this.colAddOns, "colAddOns");
            this.colAddOns.FieldName = "AddOns";
            this.colAddOns.Name = "colAddOns";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl2.Appearance.Font")));
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Appearance.Options.UseTextOptions = true;
            this.labelControl2.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // btnRequestLicence
            // 
            resources.ApplyResources(this.btnRequestLicence, "btnRequestLicence");
            this.btnRequestLicence.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("btnRequestLicence.Appearance.Font")));
            this.btnRequestLicence.Appearance.Options.UseFont = true;
            this.btnRequestLicence.Name = "btnRequestLicence";
            this.btnRequestLicence.Click += new System.EventHandler(this.btnRequestLicence_Click);
            // 
            // frmRequestLicence
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Tabs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRequestLicence";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAddEditPlanNote_FormClosing);
            this.Load += new System.EventHandler(this.frmAddEditPlanNote_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Tabs)).EndInit();
            this.Tabs.ResumeLayout(false);
            this.TabPageStart.ResumeLayout(false);
            this.TabPageStart.PerformLayout();
            this.TabPageError.ResumeLayout(false);
            this.TabPageRequest.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridLicences)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LicencesView)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager;
        private DevExpress.XtraTab.XtraTabControl Tabs;
        private DevExpress.XtraTab.XtraTabPage TabPageStart;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton btnOptions;
        private DevExpress.XtraEditors.SimpleButton btnSignIn;
        private DevExpress.XtraTab.XtraTabPage TabPageRequest;
        private DevExpress.XtraTab.XtraTabPage TabPageError;
        private DevExpress.XtraEditors.LabelControl labMessage;
        private DevExpress.XtraEditors.SimpleButton btnBack;
        private System.Windows.Forms.Panel panelIcon;
        private System.Windows.Forms.Label labId;
        private System.Windows.Forms.Label labMachineID;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SimpleButton btnRequestLicence;
        private DevExpress.XtraGrid.GridControl gridLicences;
        private DevExpress.XtraGrid.Views.Grid.GridView LicencesView;
        private DevExpress.XtraGrid.Columns.GridColumn colAppName;
        private DevExpress.XtraGrid.Columns.GridColumn colExpiry;
        private DevExpress.XtraGrid.Columns.GridColumn colSiteName;
        private DevExpress.XtraGrid.Columns.GridColumn colAddOns;
    }
}
