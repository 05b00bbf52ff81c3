namespace Galmevo.SPReporting.Forms
{
    partial class frmSelectReportDlg
    {
        private System.ComponentModel.IContainer components;
        private System.IO.FileSystemWatcher fileSystemWatcher1;
        private DevExpress.XtraGrid.GridControl gridReports;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit editComment;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SimpleButton btnPrint;
        private DevExpress.XtraEditors.SimpleButton btnPreview;
        private DevExpress.XtraEditors.CheckEdit chkAllCultures;
        private DevExpress.XtraEditors.SimpleButton btnCopyComment;
        private DevExpress.XtraEditors.CheckEdit checkDescending;
        private DevExpress.XtraEditors.RadioGroup radioSelection;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectReportDlg));
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.gridReports = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.chkAllCultures = new DevExpress.XtraEditors.CheckEdit();
            this.btnPreview = new DevExpress.XtraEditors.SimpleButton();
            this.btnPrint = new DevExpress.XtraEditors.SimpleButton();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.editComment = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.btnCopyComment = new DevExpress.XtraEditors.SimpleButton();
            this.checkDescending = new DevExpress.XtraEditors.CheckEdit();
            this.radioSelection = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridReports)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllCultures.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editComment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDescending.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioSelection.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // fileSystemWatcher1
            // 
            this.fileSystemWatcher1.EnableRaisingEvents = true;
            this.fileSystemWatcher1.Filter = "*.frx";
            this.fileSystemWatcher1.SynchronizingObject = this;
            this.fileSystemWatcher1.Changed += new System.IO.FileSystemEventHandler(this.fileSystemWatcher1_Changed);
            this.fileSystemWatcher1.Created += new System.IO.FileSystemEventHandler(this.fileSystemWatcher1_Created);
            this.fileSystemWatcher1.Deleted += new System.IO.FileSystemEventHandler(this.fileSystemWatcher1_Deleted);
            this.fileSystemWatcher1.Renamed += new System.IO.RenamedEventHandler(this.fileSystemWatcher1_Renamed);
            // 
            // gridReports
            // 
            resources.ApplyResources(this.gridReports, "gridReports");
            this.gridReports.MainView = this.gridView1;
            this.gridReports.Name = "gridReports";
            this.gridReports.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { this.repositoryItemCheckEdit1 });
            this.gridReports.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridView1 });
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { this.gridColumn1, this.gridColumn2, this.gridColumn3 });
            this.gridView1.GridControl = this.gridReports;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsDetail.EnableMasterViewMode = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.DoubleClick += new System.EventHandler(this.gridView1_DoubleClick);
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.FieldName = "Name";
            this.gridColumn1.Name = "gridColumn1";
            // 
            // gridColumn2
            // 
            this.gridColumn2.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn2.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn2.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.gridColumn2, "gridColumn2");
            this.gridColumn2.FieldName = "Culture";
            this.gridColumn2.MaxWidth = 60;
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.OptionsColumn.AllowSize = false;
            this.gridColumn2.OptionsColumn.FixedWidth = true;
            // 
            // gridColumn3
            // 
            resources.ApplyResources(this.gridColumn3, "gridColumn3");
            this.gridColumn3.FieldName = "Description";
            this.gridColumn3.Name = "gridColumn3";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // chkAllCultures
            // 
            resources.ApplyResources(this.chkAllCultures, "chkAllCultures");
            this.chkAllCultures.Name = "chkAllCultures";
            this.chkAllCultures.Properties.Caption = resources.GetString("chkAllCultures.Properties.Caption");
            this.chkAllCultures.CheckedChanged += new System.EventHandler(this.chkAllCultures_CheckedChanged);
            // 
            // btnPreview
            // 
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnPrint
            // 
            resources.ApplyResources(this.btnPrint, "btnPrint");
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // editComment
            // 
            resources.ApplyResources(this.editComment, "editComment");
            this.editComment.Name = "editComment";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl1.Name = "labelControl1";
            // 
            // btnCopyComment
            // 
            resources.ApplyResources(this.btnCopyComment, "btnCopyComment");
            this.btnCopyComment.Name = "btnCopyComment";
            this.btnCopyComment.Click += new System.EventHandler(this.btnCopyComment_Click);
            // 
            // checkDescending
            // 
            resources.ApplyResources(this.checkDescending, "checkDescending");
            this.checkDescending.Name = "checkDescending";
            this.checkDescending.Properties.Caption = resources.GetString("checkDescending.Properties.Caption");
            // 
            // radioSelection
            // 
            resources.ApplyResources(this.radioSelection, "radioSelection");
            this.radioSelection.Name = "radioSelection";
            this.radioSelection.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioSelection.Properties.Appearance.Options.UseBackColor = true;
            this.radioSelection.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioSelection.Properties.Items"))), resources.GetString("radioSelection.Properties.Items1")), new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioSelection.Properties.Items2"))), resources.GetString("radioSelection.Properties.Items3")), new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioSelection.Properties.Items4"))), resources.GetString("radioSelection.Properties.Items5")) });
            this.radioSelection.SelectedIndexChanged += new System.EventHandler(this.radioSelection_SelectedIndexChanged);
            // 
            // frmSelectReportDlg
            // 
            this.AcceptButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.radioSelection);
            this.Controls.Add(this.checkDescending);
            this.Controls.Add(this.btnCopyComment);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.editComment);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.chkAllCultures);
            this.Controls.Add(this.gridReports);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectReportDlg";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSelectReportDlg_FormClosing);
            this.Load += new System.EventHandler(this.frmSelectReportDlg_Load);
            this.Shown += new System.EventHandler(this.frmSelectReportDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridReports)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllCultures.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editComment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDescending.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioSelection.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
