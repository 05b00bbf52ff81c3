namespace Galmevo.SPUground.Forms
{
    partial class ucEBSFieldReport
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            DevExpress.XtraGrid.Columns.GridColumn Harness;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucEBSFieldReport));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.tab_Logger = new DevExpress.XtraTab.XtraTabControl();
            this.tab_LoggerRpt = new DevExpress.XtraTab.XtraTabPage();
            this.lbl_Current_Tot = new DevExpress.XtraEditors.LabelControl();
            this.lbl_Leakage2_Tot = new DevExpress.XtraEditors.LabelControl();
            this.lbl_Leakage1_Tot = new DevExpress.XtraEditors.LabelControl();
            this.lbl_ActualDets_Tot = new DevExpress.XtraEditors.LabelControl();
            this.lbl_Harness_Tot = new DevExpress.XtraEditors.LabelControl();
            this.lbl_DesignDets_Tot = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_TestsFiring = new DevExpress.XtraEditors.LabelControl();
            this.lbl_TestWiring = new DevExpress.XtraEditors.LabelControl();
            this.lbl_BlasterName = new DevExpress.XtraEditors.LabelControl();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.LoggerId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.DesignDets = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ActualDets = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Leakage1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Errors1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Time1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Leakage2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Errors2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Time2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Current = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Errors3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btn_FieldPrintBlank = new DevExpress.XtraEditors.SimpleButton();
            this.btn_FieldRptPrint = new DevExpress.XtraEditors.SimpleButton();
            this.tab_LoggerComments = new DevExpress.XtraTab.XtraTabPage();
            this.timFiringTime = new DevExpress.XtraEditors.TimeEdit();
            this.datFiringDate = new DevExpress.XtraEditors.DateEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
            this.tab_BlastPrintout = new DevExpress.XtraTab.XtraTabPage();
            this.btnAddTextFile = new DevExpress.XtraEditors.SimpleButton();
            this.btn_CopyUploaded = new DevExpress.XtraEditors.SimpleButton();
            this.btn_PrintUploaded = new DevExpress.XtraEditors.SimpleButton();
            this.memo_UploadReport = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.btn_BlastClear = new DevExpress.XtraEditors.SimpleButton();
            this.btn_Upload_Print = new DevExpress.XtraEditors.SimpleButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            Harness = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.tab_Logger)).BeginInit();
            this.tab_Logger.SuspendLayout();
            this.tab_LoggerRpt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.tab_LoggerComments.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timFiringTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datFiringDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.datFiringDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
            this.tab_BlastPrintout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memo_UploadReport.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // Harness
            // 
            Harness.AppearanceCell.Options.UseTextOptions = true;
            Harness.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            Harness.AppearanceHeader.Options.UseTextOptions = true;
            Harness.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(Harness, "Harness");
            Harness.DisplayFormat.FormatString = "F1";
            Harness.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            Harness.FieldName = "Harness";
            Harness.Name = "Harness";
            Harness.OptionsColumn.AllowEdit = false;
            Harness.OptionsColumn.FixedWidth = true;
            Harness.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // tab_Logger
            // 
            resources.ApplyResources(this.tab_Logger, "tab_Logger");
            this.tab_Logger.Name = "tab_Logger";
            this.tab_Logger.SelectedTabPage = this.tab_LoggerRpt;
            this.tab_Logger.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tab_LoggerRpt,
            this.tab_LoggerComments,
            this.tab_BlastPrintout});
            // 
            // tab_LoggerRpt
            // 
            this.tab_LoggerRpt.Controls.Add(this.lbl_Current_Tot);
            this.tab_LoggerRpt.Controls.Add(this.lbl_Leakage2_Tot);
            this.tab_LoggerRpt.Controls.Add(this.lbl_Leakage1_Tot);
            this.tab_LoggerRpt.Controls.Add(this.lbl_ActualDets_Tot);
            this.tab_LoggerRpt.Controls.Add(this.lbl_Harness_Tot);
            this.tab_LoggerRpt.Controls.Add(this.lbl_DesignDets_Tot);
            this.tab_LoggerRpt.Controls.Add(this.labelControl5);
            this.tab_LoggerRpt.Controls.Add(this.labelControl4);
            this.tab_LoggerRpt.Controls.Add(this.lbl_TestsFiring);
            this.tab_LoggerRpt.Controls.Add(this.lbl_TestWiring);
            this.tab_LoggerRpt.Controls.Add(this.lbl_BlasterName);
            this.tab_LoggerRpt.Controls.Add(this.gridControl1);
            this.tab_LoggerRpt.Controls.Add(this.btn_FieldPrintBlank);
            this.tab_LoggerRpt.Controls.Add(this.btn_FieldRptPrint);
            this.tab_LoggerRpt.Name = "tab_LoggerRpt";
            resources.ApplyResources(this.tab_LoggerRpt, "tab_LoggerRpt");
            // 
            // lbl_Current_Tot
            // 
            this.lbl_Current_Tot.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbl_Current_Tot.Appearance.Font")));
            this.lbl_Current_Tot.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lbl_Current_Tot, "lbl_Current_Tot");
            this.lbl_Current_Tot.Name = "lbl_Current_Tot";
            // 
            // lbl_Leakage2_Tot
            // 
            this.lbl_Leakage2_Tot.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbl_Leakage2_Tot.Appearance.Font")));
            this.lbl_Leakage2_Tot.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lbl_Leakage2_Tot, "lbl_Leakage2_Tot");
            this.lbl_Leakage2_Tot.Name = "lbl_Leakage2_Tot";
            // 
            // lbl_Leakage1_Tot
            // 
            this.lbl_Leakage1_Tot.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbl_Leakage1_Tot.Appearance.Font")));
            this.lbl_Leakage1_Tot.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lbl_Leakage1_Tot, "lbl_Leakage1_Tot");
            this.lbl_Leakage1_Tot.Name = "lbl_Leakage1_Tot";
            // 
            // lbl_ActualDets_Tot
            // 
            this.lbl_ActualDets_Tot.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbl_ActualDets_Tot.Appearance.Font")));
            this.lbl_ActualDets_Tot.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lbl_ActualDets_Tot, "lbl_ActualDets_Tot");
            this.lbl_ActualDets_Tot.Name = "lbl_ActualDets_Tot";
            // 
            // lbl_Harness_Tot
            // 
            this.lbl_Harness_Tot.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbl_Harness_Tot.Appearance.Font")));
            this.lbl_Harness_Tot.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lbl_Harness_Tot, "lbl_Harness_Tot");
            this.lbl_Harness_Tot.Name = "lbl_Harness_Tot";
            // 
            // lbl_DesignDets_Tot
            // 
            this.lbl_DesignDets_Tot.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbl_DesignDets_Tot.Appearance.Font")));
            this.lbl_DesignDets_Tot.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lbl_DesignDets_Tot, "lbl_DesignDets_Tot");
            this.lbl_DesignDets_Tot.Name = "lbl_DesignDets_Tot";
            // 
            // labelControl5
            // 
            this.labelControl5.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl5.Appearance.Font")));
            this.labelControl5.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl4.Appearance.Font")));
            this.labelControl4.Appearance.Options.UseFont = true;
            this.labelControl4.Appearance.Options.UseTextOptions = true;
            this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // lbl_TestsFiring
            // 
            this.lbl_TestsFiring.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbl_TestsFiring.Appearance.Font")));
            this.lbl_TestsFiring.Appearance.Options.UseFont = true;
            this.lbl_TestsFiring.Appearance.Options.UseTextOptions = true;
            this.lbl_TestsFiring.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.lbl_TestsFiring, "lbl_TestsFiring");
            this.lbl_TestsFiring.Name = "lbl_TestsFiring";
            // 
            // lbl_TestWiring
            // 
            this.lbl_TestWiring.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbl_TestWiring.Appearance.Font")));
            this.lbl_TestWiring.Appearance.Options.UseFont = true;
            this.lbl_TestWiring.Appearance.Options.UseTextOptions = true;
            this.lbl_TestWiring.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.lbl_TestWiring, "lbl_TestWiring");
            this.lbl_TestWiring.Name = "lbl_TestWiring";
            // 
            // lbl_BlasterName
            // 
            this.lbl_BlasterName.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbl_BlasterName.Appearance.Font")));
            this.lbl_BlasterName.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lbl_BlasterName, "lbl_BlasterName");
            this.lbl_BlasterName.Name = "lbl_BlasterName";
            // 
            // gridControl1
            // 
            gridLevelNode1.RelationName = "Level1";
            this.gridControl1.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.ID,
            this.LoggerId,
            this.DesignDets,
            Harness,
            this.ActualDets,
            this.Leakage1,
            this.Errors1,
            this.Time1,
            this.Leakage2,
            this.Errors2,
            this.Time2,
            this.Current,
            this.Errors3});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
            this.gridView1.BeforeLeaveRow += new DevExpress.XtraGrid.Views.Base.RowAllowEventHandler(this.gridView1_BeforeLeaveRow);
            // 
            // ID
            // 
            this.ID.Name = "ID";
            // 
            // LoggerId
            // 
            this.LoggerId.AppearanceCell.Options.UseTextOptions = true;
            this.LoggerId.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.LoggerId.AppearanceHeader.Options.UseTextOptions = true;
            this.LoggerId.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.LoggerId, "LoggerId");
            this.LoggerId.FieldName = "LoggerId";
            this.LoggerId.Name = "LoggerId";
            this.LoggerId.OptionsColumn.AllowEdit = false;
            this.LoggerId.OptionsColumn.AllowMove = false;
            this.LoggerId.OptionsColumn.AllowSize = false;
            this.LoggerId.OptionsColumn.FixedWidth = true;
            // 
            // DesignDets
            // 
            this.DesignDets.AppearanceCell.Options.UseTextOptions = true;
            this.DesignDets.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.DesignDets.AppearanceHeader.Options.UseTextOptions = true;
            this.DesignDets.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.DesignDets, "DesignDets");
            this.DesignDets.FieldName = "DesignDetsStr";
            this.DesignDets.Name = "DesignDets";
            this.DesignDets.OptionsColumn.AllowEdit = false;
            this.DesignDets.OptionsColumn.AllowMove = false;
            this.DesignDets.OptionsColumn.FixedWidth = true;
            this.DesignDets.OptionsColumn.ReadOnly = true;
            // 
            // ActualDets
            // 
            this.ActualDets.AppearanceCell.Options.UseTextOptions = true;
            this.ActualDets.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.ActualDets.AppearanceHeader.Options.UseTextOptions = true;
            this.ActualDets.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.ActualDets, "ActualDets");
            this.ActualDets.FieldName = "ActualDets";
            this.ActualDets.Name = "ActualDets";
            // 
            // Leakage1
            // 
            this.Leakage1.AppearanceCell.Options.UseTextOptions = true;
            this.Leakage1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Leakage1.AppearanceHeader.Options.UseTextOptions = true;
            this.Leakage1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.Leakage1, "Leakage1");
            this.Leakage1.FieldName = "Leakage1";
            this.Leakage1.Name = "Leakage1";
            // 
            // Errors1
            // 
            this.Errors1.AppearanceCell.Options.UseTextOptions = true;
            this.Errors1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Errors1.AppearanceHeader.Options.UseTextOptions = true;
            this.Errors1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.Errors1, "Errors1");
            this.Errors1.FieldName = "Errors1";
            this.Errors1.Name = "Errors1";
            // 
            // Time1
            // 
            this.Time1.AppearanceCell.Options.UseTextOptions = true;
            this.Time1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Time1.AppearanceHeader.Options.UseTextOptions = true;
            this.Time1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.Time1, "Time1");
            this.Time1.FieldName = "Time1";
            this.Time1.Name = "Time1";
            this.Time1.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            // 
            // Leakage2
            // 
            this.Leakage2.AppearanceCell.Options.UseTextOptions = true;
            this.Leakage2.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Leakage2.AppearanceHeader.Options.UseTextOptions = true;
            this.Leakage2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.Leakage2, "Leakage2");
            this.Leakage2.FieldName = "Leakage2";
            this.Leakage2.Name = "Leakage2";
            // 
            // Errors2
            // 
            this.Errors2.AppearanceCell.Options.UseTextOptions = true;
            this.Errors2.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Errors2.AppearanceHeader.Options.UseTextOptions = true;
            this.Errors2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.Errors2, "Errors2");
            this.Errors2.FieldName = "Errors2";
            this.Errors2.Name = "Errors2";
            // 
            // Time2
            // 
            this.Time2.AppearanceCell.Options.UseTextOptions = true;
            this.Time2.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Time2.AppearanceHeader.Options.UseTextOptions = true;
            this.Time2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.Time2, "Time2");
            this.Time2.FieldName = "Time2";
            this.Time2.Name = "Time2";
            this.Time2.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            // 
            // Current
            // 
            this.Current.AppearanceCell.Options.UseTextOptions = true;
            this.Current.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Current.AppearanceHeader.Options.UseTextOptions = true;
            this.Current.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.Current, "Current");
            this.Current.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.Current.FieldName = "Current";
            this.Current.Name = "Current";
            this.Current.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // Errors3
            // 
            this.Errors3.AppearanceCell.Options.UseTextOptions = true;
            this.Errors3.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Errors3.AppearanceHeader.Options.UseTextOptions = true;
            this.Errors3.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.Errors3, "Errors3");
            this.Errors3.FieldName = "Errors3";
            this.Errors3.Name = "Errors3";
            this.Errors3.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
            // 
            // btn_FieldPrintBlank
            // 
            resources.ApplyResources(this.btn_FieldPrintBlank, "btn_FieldPrintBlank");
            this.btn_FieldPrintBlank.Name = "btn_FieldPrintBlank";
            this.btn_FieldPrintBlank.Click += new System.EventHandler(this.btn_FieldRptPrintBlank_Click);
            // 
            // btn_FieldRptPrint
            // 
            resources.ApplyResources(this.btn_FieldRptPrint, "btn_FieldRptPrint");
            this.btn_FieldRptPrint.Name = "btn_FieldRptPrint";
            this.btn_FieldRptPrint.Click += new System.EventHandler(this.btn_FieldRptPrint_Click);
            // 
            // tab_LoggerComments
            // 
            this.tab_LoggerComments.Controls.Add(this.timFiringTime);
            this.tab_LoggerComments.Controls.Add(this.datFiringDate);
            this.tab_LoggerComments.Controls.Add(this.labelControl7);
            this.tab_LoggerComments.Controls.Add(this.labelControl6);
            this.tab_LoggerComments.Controls.Add(this.memoEdit1);
            this.tab_LoggerComments.Name = "tab_LoggerComments";
            resources.ApplyResources(this.tab_LoggerComments, "tab_LoggerComments");
            // 
            // timFiringTime
            // 
            resources.ApplyResources(this.timFiringTime, "timFiringTime");
            this.timFiringTime.Name = "timFiringTime";
            this.timFiringTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.timFiringTime.EditValueChanged += new System.EventHandler(this.timeEdit1_EditValueChanged);
            // 
            // datFiringDate
            // 
            resources.ApplyResources(this.datFiringDate, "datFiringDate");
            this.datFiringDate.Name = "datFiringDate";
            this.datFiringDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("datFiringDate.Properties.Buttons"))))});
            this.datFiringDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.datFiringDate.EditValueChanged += new System.EventHandler(this.dateEdit1_EditValueChanged);
            // 
            // labelControl7
            // 
            this.labelControl7.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl7.Appearance.Font")));
            this.labelControl7.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl6.Appearance.Font")));
            this.labelControl6.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // memoEdit1
            // 
            resources.ApplyResources(this.memoEdit1, "memoEdit1");
            this.memoEdit1.Name = "memoEdit1";
            // 
            // tab_BlastPrintout
            // 
            this.tab_BlastPrintout.Controls.Add(this.btnAddTextFile);
            this.tab_BlastPrintout.Controls.Add(this.btn_CopyUploaded);
            this.tab_BlastPrintout.Controls.Add(this.btn_PrintUploaded);
            this.tab_BlastPrintout.Controls.Add(this.memo_UploadReport);
            this.tab_BlastPrintout.Controls.Add(this.labelControl8);
            this.tab_BlastPrintout.Controls.Add(this.btn_BlastClear);
            this.tab_BlastPrintout.Controls.Add(this.btn_Upload_Print);
            this.tab_BlastPrintout.Name = "tab_BlastPrintout";
            resources.ApplyResources(this.tab_BlastPrintout, "tab_BlastPrintout");
            // 
            // btnAddTextFile
            // 
            resources.ApplyResources(this.btnAddTextFile, "btnAddTextFile");
            this.btnAddTextFile.Name = "btnAddTextFile";
            this.btnAddTextFile.Click += new System.EventHandler(this.btnAddTextFile_Click);
            // 
            // btn_CopyUploaded
            // 
            resources.ApplyResources(this.btn_CopyUploaded, "btn_CopyUploaded");
            this.btn_CopyUploaded.Name = "btn_CopyUploaded";
            this.btn_CopyUploaded.Click += new System.EventHandler(this.btn_CopyUploaded_Click);
            // 
            // btn_PrintUploaded
            // 
            resources.ApplyResources(this.btn_PrintUploaded, "btn_PrintUploaded");
            this.btn_PrintUploaded.Name = "btn_PrintUploaded";
            this.btn_PrintUploaded.Click += new System.EventHandler(this.btn_StatusRptPrint_Click);
            // 
            // memo_UploadReport
            // 
            resources.ApplyResources(this.memo_UploadReport, "memo_UploadReport");
            this.memo_UploadReport.Name = "memo_UploadReport";
            this.memo_UploadReport.Properties.AppearanceReadOnly.BackColor = ((System.Drawing.Color)(resources.GetObject("memo_UploadReport.Properties.AppearanceReadOnly.BackColor")));
            this.memo_UploadReport.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.memo_UploadReport.Properties.ReadOnly = true;
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // btn_BlastClear
            // 
            resources.ApplyResources(this.btn_BlastClear, "btn_BlastClear");
            this.btn_BlastClear.Name = "btn_BlastClear";
            this.btn_BlastClear.Click += new System.EventHandler(this.btn_BlastClear_Click);
            // 
            // btn_Upload_Print
            // 
            resources.ApplyResources(this.btn_Upload_Print, "btn_Upload_Print");
            this.btn_Upload_Print.Name = "btn_Upload_Print";
            this.btn_Upload_Print.Click += new System.EventHandler(this.btn_Upload_Print_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // ucEBSFieldReport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tab_Logger);
            this.Name = "ucEBSFieldReport";
            ((System.ComponentModel.ISupportInitialize)(this.tab_Logger)).EndInit();
            this.tab_Logger.ResumeLayout(false);
            this.tab_LoggerRpt.ResumeLayout(false);
            this.tab_LoggerRpt.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.tab_LoggerComments.ResumeLayout(false);
            this.tab_LoggerComments.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timFiringTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datFiringDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.datFiringDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
            this.tab_BlastPrintout.ResumeLayout(false);
            this.tab_BlastPrintout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memo_UploadReport.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl tab_Logger;
        private DevExpress.XtraTab.XtraTabPage tab_LoggerRpt;
        private DevExpress.XtraEditors.SimpleButton btn_FieldPrintBlank;
        private DevExpress.XtraEditors.SimpleButton btn_FieldRptPrint;
        private DevExpress.XtraTab.XtraTabPage tab_LoggerComments;
        private DevExpress.XtraTab.XtraTabPage tab_BlastPrintout;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.LabelControl lbl_TestWiring;
        private DevExpress.XtraEditors.LabelControl lbl_BlasterName;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl lbl_TestsFiring;
        private DevExpress.XtraEditors.LabelControl lbl_Current_Tot;
        private DevExpress.XtraEditors.LabelControl lbl_Leakage2_Tot;
        private DevExpress.XtraEditors.LabelControl lbl_Leakage1_Tot;
        private DevExpress.XtraEditors.LabelControl lbl_ActualDets_Tot;
        private DevExpress.XtraEditors.LabelControl lbl_Harness_Tot;
        private DevExpress.XtraEditors.LabelControl lbl_DesignDets_Tot;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.MemoEdit memoEdit1;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.SimpleButton btn_BlastClear;
        private DevExpress.XtraEditors.SimpleButton btn_Upload_Print;
        private DevExpress.XtraEditors.MemoEdit memo_UploadReport;
        private DevExpress.XtraEditors.TimeEdit timFiringTime;
        private DevExpress.XtraEditors.DateEdit datFiringDate;
        private DevExpress.XtraGrid.Columns.GridColumn LoggerId;
        private DevExpress.XtraGrid.Columns.GridColumn DesignDets;
        private DevExpress.XtraGrid.Columns.GridColumn ActualDets;
        private DevExpress.XtraGrid.Columns.GridColumn Leakage1;
        private DevExpress.XtraGrid.Columns.GridColumn Errors1;
        private DevExpress.XtraGrid.Columns.GridColumn Time1;
        private DevExpress.XtraGrid.Columns.GridColumn Leakage2;
        private DevExpress.XtraGrid.Columns.GridColumn Errors2;
        private DevExpress.XtraGrid.Columns.GridColumn Time2;
        private DevExpress.XtraGrid.Columns.GridColumn Current;
        private DevExpress.XtraGrid.Columns.GridColumn Errors3;
        private DevExpress.XtraEditors.SimpleButton btn_CopyUploaded;
        private DevExpress.XtraEditors.SimpleButton btn_PrintUploaded;
        private DevExpress.XtraGrid.Columns.GridColumn ID;
        private DevExpress.XtraEditors.SimpleButton btnAddTextFile;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
