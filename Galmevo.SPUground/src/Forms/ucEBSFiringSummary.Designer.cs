namespace Galmevo.SPUground.Forms
{
    partial class ucEBSFiringSummary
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucEBSFiringSummary));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.btnExportWebGen = new DevExpress.XtraEditors.SimpleButton();
            this.lbl_DrxUnits = new DevExpress.XtraEditors.LabelControl();
            this.lbLoggerModel = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.chkAllLoggers = new DevExpress.XtraEditors.CheckEdit();
            this.chkUploadTimes = new DevExpress.XtraEditors.CheckEdit();
            this.cbxLoggerType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelLoggerType = new DevExpress.XtraEditors.LabelControl();
            this.btnClearDets = new DevExpress.XtraEditors.SimpleButton();
            this.lbl_LoggedDets = new DevExpress.XtraEditors.LabelControl();
            this.btnEBSPrefs = new DevExpress.XtraEditors.SimpleButton();
            this.labComPort = new DevExpress.XtraEditors.LabelControl();
            this.btnReupload = new DevExpress.XtraEditors.SimpleButton();
            this.rg_UpDown = new DevExpress.XtraEditors.RadioGroup();
            this.lbl_FirmwareVersion = new DevExpress.XtraEditors.LabelControl();
            this.btn_Close = new DevExpress.XtraEditors.SimpleButton();
            this.btnPrintAll = new DevExpress.XtraEditors.SimpleButton();
            this.btnPreview = new DevExpress.XtraEditors.SimpleButton();
            this.btnImportExportForLogger = new DevExpress.XtraEditors.SimpleButton();
            this.lbl_ConnectedDets = new DevExpress.XtraEditors.LabelControl();
            this.cb_Loggers = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lbl_LoggerName = new DevExpress.XtraEditors.LabelControl();
            this.btnImportExportForEncoder = new DevExpress.XtraEditors.SimpleButton();
            this.gd_LoggerData = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLogId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRow = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colHole = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDet = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDelay = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDetId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDeckNum = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPosition = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDepth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDrxID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBoosterID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFlag = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLatitude = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLongitude = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTimestamp = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCurrent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNotes = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExceptionComment = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExceptionReason = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllLoggers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUploadTimes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxLoggerType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rg_UpDown.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_Loggers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gd_LoggerData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.btnExportWebGen);
            this.panelControl2.Controls.Add(this.lbl_DrxUnits);
            this.panelControl2.Controls.Add(this.lbLoggerModel);
            this.panelControl2.Controls.Add(this.simpleButton3);
            this.panelControl2.Controls.Add(this.simpleButton2);
            this.panelControl2.Controls.Add(this.simpleButton1);
            this.panelControl2.Controls.Add(this.chkAllLoggers);
            this.panelControl2.Controls.Add(this.chkUploadTimes);
            this.panelControl2.Controls.Add(this.cbxLoggerType);
            this.panelControl2.Controls.Add(this.labelLoggerType);
            this.panelControl2.Controls.Add(this.btnClearDets);
            this.panelControl2.Controls.Add(this.lbl_LoggedDets);
            this.panelControl2.Controls.Add(this.btnEBSPrefs);
            this.panelControl2.Controls.Add(this.labComPort);
            this.panelControl2.Controls.Add(this.btnReupload);
            this.panelControl2.Controls.Add(this.rg_UpDown);
            this.panelControl2.Controls.Add(this.lbl_FirmwareVersion);
            this.panelControl2.Controls.Add(this.btn_Close);
            this.panelControl2.Controls.Add(this.btnPrintAll);
            this.panelControl2.Controls.Add(this.btnPreview);
            this.panelControl2.Controls.Add(this.btnImportExportForLogger);
            this.panelControl2.Controls.Add(this.lbl_ConnectedDets);
            this.panelControl2.Controls.Add(this.cb_Loggers);
            this.panelControl2.Controls.Add(this.lbl_LoggerName);
            this.panelControl2.Controls.Add(this.btnImportExportForEncoder);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Paint += new System.Windows.Forms.PaintEventHandler(this.panelControl2_Paint);
            // 
            // btnExportWebGen
            // 
            resources.ApplyResources(this.btnExportWebGen, "btnExportWebGen");
            this.btnExportWebGen.Name = "btnExportWebGen";
            this.btnExportWebGen.Click += new System.EventHandler(this.btnExportWebGen_Click);
            // 
            // lbl_DrxUnits
            // 
            this.lbl_DrxUnits.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lbl_DrxUnits, "lbl_DrxUnits");
            this.lbl_DrxUnits.Name = "lbl_DrxUnits";
            // 
            // lbLoggerModel
            // 
            this.lbLoggerModel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbLoggerModel.Appearance.Font")));
            this.lbLoggerModel.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lbLoggerModel, "lbLoggerModel");
            this.lbLoggerModel.Name = "lbLoggerModel";
            // 
            // simpleButton3
            // 
            resources.ApplyResources(this.simpleButton3, "simpleButton3");
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Click += new System.EventHandler(this.simpleButton3_Click);
            // 
            // simpleButton2
            // 
            resources.ApplyResources(this.simpleButton2, "simpleButton2");
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
            // 
            // simpleButton1
            // 
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click_2);
            // 
            // chkAllLoggers
            // 
            resources.ApplyResources(this.chkAllLoggers, "chkAllLoggers");
            this.chkAllLoggers.Name = "chkAllLoggers";
            this.chkAllLoggers.Properties.Caption = resources.GetString("chkAllLoggers.Properties.Caption");
            // 
            // chkUploadTimes
            // 
            resources.ApplyResources(this.chkUploadTimes, "chkUploadTimes");
            this.chkUploadTimes.Name = "chkUploadTimes";
            this.chkUploadTimes.Properties.Caption = resources.GetString("chkUploadTimes.Properties.Caption");
            // 
            // cbxLoggerType
            // 
            resources.ApplyResources(this.cbxLoggerType, "cbxLoggerType");
            this.cbxLoggerType.Name = "cbxLoggerType";
            this.cbxLoggerType.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("cbxLoggerType.Properties.Appearance.Font")));
            this.cbxLoggerType.Properties.Appearance.Options.UseFont = true;
            this.cbxLoggerType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxLoggerType.Properties.Buttons"))))});
            this.cbxLoggerType.SelectedIndexChanged += new System.EventHandler(this.cbxLoggerType_SelectedIndexChanged);
            // 
            // labelLoggerType
            // 
            resources.ApplyResources(this.labelLoggerType, "labelLoggerType");
            this.labelLoggerType.Name = "labelLoggerType";
            // 
            // btnClearDets
            // 
            resources.ApplyResources(this.btnClearDets, "btnClearDets");
            this.btnClearDets.Name = "btnClearDets";
            this.btnClearDets.Click += new System.EventHandler(this.simpleButton1_Click_1);
            // 
            // lbl_LoggedDets
            // 
            this.lbl_LoggedDets.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbl_LoggedDets.Appearance.Font")));
            this.lbl_LoggedDets.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lbl_LoggedDets, "lbl_LoggedDets");
            this.lbl_LoggedDets.Name = "lbl_LoggedDets";
            // 
            // btnEBSPrefs
            // 
            resources.ApplyResources(this.btnEBSPrefs, "btnEBSPrefs");
            this.btnEBSPrefs.Name = "btnEBSPrefs";
            this.btnEBSPrefs.Click += new System.EventHandler(this.btnEBSPrefs_Click);
            // 
            // labComPort
            // 
            this.labComPort.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labComPort.Appearance.Font")));
            this.labComPort.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labComPort, "labComPort");
            this.labComPort.Name = "labComPort";
            // 
            // btnReupload
            // 
            resources.ApplyResources(this.btnReupload, "btnReupload");
            this.btnReupload.Name = "btnReupload";
            this.btnReupload.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // rg_UpDown
            // 
            resources.ApplyResources(this.rg_UpDown, "rg_UpDown");
            this.rg_UpDown.Name = "rg_UpDown";
            this.rg_UpDown.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rg_UpDown.Properties.Appearance.BackColor2 = ((System.Drawing.Color)(resources.GetObject("rg_UpDown.Properties.Appearance.BackColor2")));
            this.rg_UpDown.Properties.Appearance.Options.UseBackColor = true;
            this.rg_UpDown.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rg_UpDown.Properties.Columns = 1;
            this.rg_UpDown.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rg_UpDown.Properties.Items"), resources.GetString("rg_UpDown.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rg_UpDown.Properties.Items2"), resources.GetString("rg_UpDown.Properties.Items3"))});
            this.rg_UpDown.SelectedIndexChanged += new System.EventHandler(this.rg_UpDown_SelectedIndexChanged);
            // 
            // lbl_FirmwareVersion
            // 
            resources.ApplyResources(this.lbl_FirmwareVersion, "lbl_FirmwareVersion");
            this.lbl_FirmwareVersion.Name = "lbl_FirmwareVersion";
            // 
            // btn_Close
            // 
            resources.ApplyResources(this.btn_Close, "btn_Close");
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            // 
            // btnPrintAll
            // 
            resources.ApplyResources(this.btnPrintAll, "btnPrintAll");
            this.btnPrintAll.Name = "btnPrintAll";
            this.btnPrintAll.Click += new System.EventHandler(this.bt_PrintAll_Click);
            // 
            // btnPreview
            // 
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Click += new System.EventHandler(this.btn_Preview_Click);
            // 
            // btnImportExportForLogger
            // 
            resources.ApplyResources(this.btnImportExportForLogger, "btnImportExportForLogger");
            this.btnImportExportForLogger.Name = "btnImportExportForLogger";
            this.btnImportExportForLogger.Click += new System.EventHandler(this.btn_Download_Click);
            // 
            // lbl_ConnectedDets
            // 
            this.lbl_ConnectedDets.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lbl_ConnectedDets.Appearance.Font")));
            this.lbl_ConnectedDets.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lbl_ConnectedDets, "lbl_ConnectedDets");
            this.lbl_ConnectedDets.Name = "lbl_ConnectedDets";
            // 
            // cb_Loggers
            // 
            resources.ApplyResources(this.cb_Loggers, "cb_Loggers");
            this.cb_Loggers.Name = "cb_Loggers";
            this.cb_Loggers.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("cb_Loggers.Properties.Appearance.Font")));
            this.cb_Loggers.Properties.Appearance.Options.UseFont = true;
            this.cb_Loggers.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cb_Loggers.Properties.Buttons"))))});
            this.cb_Loggers.SelectedIndexChanged += new System.EventHandler(this.cb_Loggers_SelectedIndexChanged);
            // 
            // lbl_LoggerName
            // 
            resources.ApplyResources(this.lbl_LoggerName, "lbl_LoggerName");
            this.lbl_LoggerName.Name = "lbl_LoggerName";
            // 
            // btnImportExportForEncoder
            // 
            resources.ApplyResources(this.btnImportExportForEncoder, "btnImportExportForEncoder");
            this.btnImportExportForEncoder.Name = "btnImportExportForEncoder";
            this.btnImportExportForEncoder.Click += new System.EventHandler(this.btnImportExportForEncoder_Click);
            // 
            // gd_LoggerData
            // 
            resources.ApplyResources(this.gd_LoggerData, "gd_LoggerData");
            gridLevelNode1.RelationName = "Level1";
            this.gd_LoggerData.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gd_LoggerData.MainView = this.gridView1;
            this.gd_LoggerData.Name = "gd_LoggerData";
            this.gd_LoggerData.TabStop = false;
            this.gd_LoggerData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colID,
            this.colLogId,
            this.colRow,
            this.colHole,
            this.colDet,
            this.colDelay,
            this.colDetId,
            this.colDeckNum,
            this.colPosition,
            this.colDepth,
            this.colDrxID,
            this.colBoosterID,
            this.colStatus,
            this.colFlag,
            this.colLatitude,
            this.colLongitude,
            this.colTimestamp,
            this.colCurrent,
            this.colNotes,
            this.colExceptionComment,
            this.colExceptionReason});
            this.gridView1.DetailHeight = 239;
            this.gridView1.FixedLineWidth = 1;
            this.gridView1.GridControl = this.gd_LoggerData;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.gridView1_CustomColumnDisplayText);
            // 
            // colID
            // 
            this.colID.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.colID.AppearanceCell.Options.UseBackColor = true;
            this.colID.MinWidth = 13;
            this.colID.Name = "colID";
            resources.ApplyResources(this.colID, "colID");
            // 
            // colLogId
            // 
            this.colLogId.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.colLogId.AppearanceCell.Options.UseBackColor = true;
            resources.ApplyResources(this.colLogId, "colLogId");
            this.colLogId.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colLogId.FieldName = "ID";
            this.colLogId.MinWidth = 13;
            this.colLogId.Name = "colLogId";
            this.colLogId.OptionsColumn.AllowEdit = false;
            this.colLogId.OptionsColumn.ReadOnly = true;
            // 
            // colRow
            // 
            resources.ApplyResources(this.colRow, "colRow");
            this.colRow.FieldName = "RowID";
            this.colRow.MinWidth = 13;
            this.colRow.Name = "colRow";
            this.colRow.OptionsColumn.AllowEdit = false;
            this.colRow.OptionsColumn.ReadOnly = true;
            // 
            // colHole
            // 
            resources.ApplyResources(this.colHole, "colHole");
            this.colHole.FieldName = "HoleID";
            this.colHole.MinWidth = 13;
            this.colHole.Name = "colHole";
            this.colHole.OptionsColumn.AllowEdit = false;
            this.colHole.OptionsColumn.ReadOnly = true;
            // 
            // colDet
            // 
            resources.ApplyResources(this.colDet, "colDet");
            this.colDet.FieldName = "Detpos";
            this.colDet.MinWidth = 13;
            this.colDet.Name = "colDet";
            this.colDet.OptionsColumn.AllowEdit = false;
            this.colDet.OptionsColumn.ReadOnly = true;
            // 
            // colDelay
            // 
            resources.ApplyResources(this.colDelay, "colDelay");
            this.colDelay.FieldName = "Delay";
            this.colDelay.MinWidth = 13;
            this.colDelay.Name = "colDelay";
            this.colDelay.OptionsColumn.AllowEdit = false;
            this.colDelay.OptionsColumn.ReadOnly = true;
            this.colDelay.Tag = "EBSDELAY_TIME";
            // 
            // colDetId
            // 
            this.colDetId.AppearanceCell.Options.UseTextOptions = true;
            this.colDetId.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colDetId, "colDetId");
            this.colDetId.FieldName = "DetID";
            this.colDetId.MinWidth = 13;
            this.colDetId.Name = "colDetId";
            this.colDetId.OptionsColumn.AllowEdit = false;
            this.colDetId.OptionsColumn.ReadOnly = true;
            // 
            // colDeckNum
            // 
            resources.ApplyResources(this.colDeckNum, "colDeckNum");
            this.colDeckNum.FieldName = "DeckNum";
            this.colDeckNum.Name = "colDeckNum";
            // 
            // colPosition
            // 
            resources.ApplyResources(this.colPosition, "colPosition");
            this.colPosition.FieldName = "DetPosition";
            this.colPosition.Name = "colPosition";
            // 
            // colDepth
            // 
            resources.ApplyResources(this.colDepth, "colDepth");
            this.colDepth.DisplayFormat.FormatString = "F1";
            this.colDepth.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colDepth.FieldName = "Depth";
            this.colDepth.Name = "colDepth";
            // 
            // colDrxID
            // 
            resources.ApplyResources(this.colDrxID, "colDrxID");
            this.colDrxID.FieldName = "DrxID";
            this.colDrxID.Name = "colDrxID";
            this.colDrxID.OptionsColumn.AllowEdit = false;
            this.colDrxID.OptionsColumn.ReadOnly = true;
            // 
            // colBoosterID
            // 
            resources.ApplyResources(this.colBoosterID, "colBoosterID");
            this.colBoosterID.FieldName = "BoosterID";
            this.colBoosterID.Name = "colBoosterID";
            this.colBoosterID.OptionsColumn.AllowEdit = false;
            this.colBoosterID.OptionsColumn.ReadOnly = true;
            // 
            // colStatus
            // 
            this.colStatus.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.colStatus.AppearanceCell.Options.UseBackColor = true;
            resources.ApplyResources(this.colStatus, "colStatus");
            this.colStatus.FieldName = "Status";
            this.colStatus.MinWidth = 13;
            this.colStatus.Name = "colStatus";
            this.colStatus.OptionsColumn.AllowEdit = false;
            this.colStatus.OptionsColumn.ReadOnly = true;
            // 
            // colFlag
            // 
            this.colFlag.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.colFlag.AppearanceCell.Options.UseBackColor = true;
            resources.ApplyResources(this.colFlag, "colFlag");
            this.colFlag.FieldName = "Flag";
            this.colFlag.MinWidth = 13;
            this.colFlag.Name = "colFlag";
            this.colFlag.OptionsColumn.AllowEdit = false;
            this.colFlag.OptionsColumn.ReadOnly = true;
            // 
            // colLatitude
            // 
            resources.ApplyResources(this.colLatitude, "colLatitude");
            this.colLatitude.FieldName = "Latitude";
            this.colLatitude.MinWidth = 13;
            this.colLatitude.Name = "colLatitude";
            // 
            // colLongitude
            // 
            resources.ApplyResources(this.colLongitude, "colLongitude");
            this.colLongitude.FieldName = "Longitude";
            this.colLongitude.MinWidth = 13;
            this.colLongitude.Name = "colLongitude";
            // 
            // colTimestamp
            // 
            resources.ApplyResources(this.colTimestamp, "colTimestamp");
            this.colTimestamp.DisplayFormat.FormatString = "dd/MM/yyyy HH:mm:ss";
            this.colTimestamp.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colTimestamp.FieldName = "Timestamp";
            this.colTimestamp.MinWidth = 13;
            this.colTimestamp.Name = "colTimestamp";
            // 
            // colCurrent
            // 
            resources.ApplyResources(this.colCurrent, "colCurrent");
            this.colCurrent.FieldName = "LastCurrent";
            this.colCurrent.MinWidth = 13;
            this.colCurrent.Name = "colCurrent";
            // 
            // colNotes
            // 
            resources.ApplyResources(this.colNotes, "colNotes");
            this.colNotes.FieldName = "Notes";
            this.colNotes.MinWidth = 13;
            this.colNotes.Name = "colNotes";
            this.colNotes.OptionsColumn.AllowEdit = false;
            // 
            // colExceptionComment
            // 
            resources.ApplyResources(this.colExceptionComment, "colExceptionComment");
            this.colExceptionComment.FieldName = "ExceptionComment";
            this.colExceptionComment.Name = "colExceptionComment";
            // 
            // colExceptionReason
            // 
            resources.ApplyResources(this.colExceptionReason, "colExceptionReason");
            this.colExceptionReason.FieldName = "ExceptionReason";
            this.colExceptionReason.Name = "colExceptionReason";
            // 
            // ucEBSFiringSummary
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gd_LoggerData);
            this.Controls.Add(this.panelControl2);
            this.Name = "ucEBSFiringSummary";
            this.Load += new System.EventHandler(this.ucEBSFiringSummary_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllLoggers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUploadTimes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxLoggerType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rg_UpDown.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_Loggers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gd_LoggerData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.ComboBoxEdit cb_Loggers;
        private DevExpress.XtraEditors.LabelControl lbl_LoggerName;
        private DevExpress.XtraEditors.SimpleButton btnPrintAll;
        private DevExpress.XtraEditors.SimpleButton btnPreview;
        private DevExpress.XtraEditors.SimpleButton btnImportExportForLogger;
        private DevExpress.XtraEditors.LabelControl lbl_ConnectedDets;
        private DevExpress.XtraEditors.SimpleButton btn_Close;
        private DevExpress.XtraEditors.LabelControl lbl_FirmwareVersion;
        private DevExpress.XtraEditors.RadioGroup rg_UpDown;
        private DevExpress.XtraGrid.GridControl gd_LoggerData;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colID;
        private DevExpress.XtraGrid.Columns.GridColumn colLogId;
        private DevExpress.XtraGrid.Columns.GridColumn colRow;
        private DevExpress.XtraGrid.Columns.GridColumn colHole;
        private DevExpress.XtraGrid.Columns.GridColumn colDet;
        private DevExpress.XtraGrid.Columns.GridColumn colDelay;
        private DevExpress.XtraGrid.Columns.GridColumn colDetId;
        private DevExpress.XtraGrid.Columns.GridColumn colFlag;
        private DevExpress.XtraGrid.Columns.GridColumn colStatus;
        private DevExpress.XtraGrid.Columns.GridColumn colNotes;
        private DevExpress.XtraEditors.SimpleButton btnReupload;
        private DevExpress.XtraEditors.SimpleButton btnEBSPrefs;
        private DevExpress.XtraEditors.LabelControl labComPort;
        private DevExpress.XtraEditors.LabelControl lbl_LoggedDets;
        private DevExpress.XtraEditors.SimpleButton btnClearDets;
        private DevExpress.XtraEditors.ComboBoxEdit cbxLoggerType;
        private DevExpress.XtraEditors.LabelControl labelLoggerType;
        private DevExpress.XtraEditors.CheckEdit chkUploadTimes;
        private DevExpress.XtraGrid.Columns.GridColumn colLatitude;
        private DevExpress.XtraGrid.Columns.GridColumn colLongitude;
        private DevExpress.XtraGrid.Columns.GridColumn colTimestamp;
        private DevExpress.XtraGrid.Columns.GridColumn colCurrent;
        private DevExpress.XtraEditors.CheckEdit chkAllLoggers;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.LabelControl lbLoggerModel;
        private DevExpress.XtraEditors.SimpleButton btnImportExportForEncoder;
        private DevExpress.XtraGrid.Columns.GridColumn colDrxID;
        private DevExpress.XtraGrid.Columns.GridColumn colBoosterID;
        private DevExpress.XtraGrid.Columns.GridColumn colDeckNum;
        private DevExpress.XtraGrid.Columns.GridColumn colPosition;
        private DevExpress.XtraGrid.Columns.GridColumn colDepth;
        private DevExpress.XtraGrid.Columns.GridColumn colExceptionComment;
        private DevExpress.XtraGrid.Columns.GridColumn colExceptionReason;
        private DevExpress.XtraEditors.LabelControl lbl_DrxUnits;
        private DevExpress.XtraEditors.SimpleButton btnExportWebGen;
    }
}
