using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraLayout.Utils;
using Newtonsoft.Json;
using Galmevo.CommonDesign;
using static Galmevo.CommonDesign.CDDefinitions;
using Galmevo.CommonDesign.Classes;
using Galmevo.CommonDesign.Extensions;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Classes;
using Galmevo.SPReporting;
using Galmevo.SPReporting.Classes;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Extensions;
using Galmevo.SPUground.Properties;
using Galmevo.SPUground.WebGen;
using QuateLio;
using static QuateLio.UndoOperation;
using Galmevo.WinForms;

namespace Galmevo.SPUground.Forms
{
    public partial class ucEBSFiringSummary : XtraUserControl, IDataView, IucTranslationCheck
	{
		#region Class members
		private SPUGBlast _Blast
		{
			get { return _Owner as SPUGBlast; }
		}

		private string _UniqueID = "EBS_FIRING_SUMMARY";
		private bool   _TransCheck = false;
        private bool _NeedsUpdate = true;
        private BaseEntityOwner _Owner = null;
        private ToolManager _ToolManager = null;
        private List<SPUGLogger> _Leadins;

        private const bool WEBGEN_FINGERPRINT = true;
        public const string UPLOAD_REPORT_NAME            = "EBSUploadikon";
        public const string UPLOAD_WEBGEN100_REPORT_NAME  = "EBSUploadWebGen100";
        public const string UPLOAD_WEBGEN200_REPORT_NAME  = "EBSUploadWebGen200";
        public const string DOWNLOAD_REPORT_NAME          = "EBSDownloadikon";
        public const string UTDOWNLOAD_REPORT_NAME        = "EBSDownloadUni";
        public const string DOWNLOAD_WEBGEN100_REPORT_NAME = "EBSWebGen100";
        public const string DOWNLOAD_WEBGEN200_REPORT_NAME = "EBSWebGen200";
        public const string LoggerII_File_Extension = "lgf";
        public const int MAX_LOGGERII_FILENAME_LENGTH = 64;
        public const int MAX_LOGGERII_FILENAME_TITLE_LENGTH = 16;
        public const string DOWNLOAD_FILENAME_FORMAT = "SP5_{0}_{1}";
        
        private readonly bool WEBGEN_ENCRYPT = true;

        private bool _ChangingLoggers = false;

        public int SelectedLoggerID { get; set; }

        public string RecentFolder { get; set; }

        public bool ChangingLoggers
        {
            get { return _ChangingLoggers; }
        }

        private enum rgUpDown
        {
            Export = 0,
            Import = 1,
        }
        #endregion

		#region IUITranslationCheck Members
		public int GetNumTranslationViews()
		{
			return 1;
		}

		public void ShowTranslationView( int view )
		{
			_TransCheck=true;
		}
		#endregion

		public ucEBSFiringSummary()
		{
			InitializeComponent();
		}

        private void ucEBSFiringSummary_Load(object sender, EventArgs e)
        {
            if (_TransCheck)
            {
                return;
            }
            ApplyUIClasses();
        }

		#region IDataView Members

        public string UniqueID
        {
            get { return _UniqueID; }
            set { _UniqueID = value; }
        }

        [Browsable(false)]
        public IEntityOwner DataOwner
        {
            get { return _Owner; }
            set { _Owner = (BaseEntityOwner)value; }
        }

        [Browsable(false)]
        public ToolManager ToolManager
        {
            get { return _ToolManager; }
            set { _ToolManager = value; }
        }

        public void Update(IInvalidationSet mask)
        {
            // Only timing changes mark this view as stale.
            if (mask.IsInvalid(SPInvalidationSet.INVLD_TIMING))
            {
                _NeedsUpdate = true;
            }
        }

        public void RefreshView()
        {
            // Ensure the settings for this window reflect the selected blast type and logger settings
            ConfigureForWiredOrWireless();

            // Work is done only when a timing invalidation is pending and the control is visible.
            // A hidden view stays marked until it is shown.
            if (_NeedsUpdate && Visible)
            {
                _ChangingLoggers = true;
                this._Leadins = _Blast.GetEBSLeadins();
                int loggerId;

                try
                {
                    bool anyLoggerII = false;
                    foreach (SPUGLogger logger in _Leadins)
                    {
                        anyLoggerII |= logger.LoggerType == EBSLoggerType.LoggerII;
                    }
                    cbxLoggerType.Properties.Items.Clear();
                    cbxLoggerType.Properties.Items.Add("i-kon logger I");
                    if (SPFeatures.AllowLoggerII)
                    {
                        cbxLoggerType.Properties.Items.Add("i-kon logger II");
                    }
                }
                finally
                {
                    _ChangingLoggers = false;
                }

                ValidateWirelessConnection();

                loggerId = -1;
                // The selection is remembered by logger ID, not by index, so it survives the list
                // being rebuilt. If that logger is gone, the first one is selected.
                if (cb_Loggers.SelectedItem != null)
                {
                    loggerId = (cb_Loggers.SelectedItem as ListItemHelper<int>).Payload;
                }
                cb_Loggers.Properties.Items.Clear();
                foreach (SPUGLogger logger in _Leadins)
                {
                    cb_Loggers.Properties.Items.Add(new ListItemHelper<int>(_Blast.SPDefaultValues.EBSLoggerAbbrev(logger.ID), logger.ID));
                }
                cb_Loggers.SelectedIndex = ListItemHelper<int>.FindInList(cb_Loggers.Properties.Items, loggerId);
                if (cb_Loggers.SelectedIndex < 0 && cb_Loggers.Properties.Items.Count > 0)
                {
                    cb_Loggers.SelectedIndex = 0;
                }
                if (rg_UpDown.SelectedIndex < 0)
                {
                    rg_UpDown.SelectedIndex = 0;
                }
                // The flag is cleared before populateGrid so that events raised by grid changes do
                // not repeat the rebuild.
                _NeedsUpdate = false;
                if (cb_Loggers.SelectedItem != null)
                {
                    populateGrid((cb_Loggers.SelectedItem as ListItemHelper<int>).Payload);
                }
                else
                {
                    populateGrid(-1);
                }
            }
        }
        #endregion

		#region IUIExtension Members

		public void ApplyUIClasses()
		{
			// Without design data in the context nothing is applied, and the column keeps its Tag
			// from the designer.
			if (BlastContext.Context?.SPDesignData == null) { return; } 

            // The Tag selects how delays are shown, with sub-millisecond precision when the design
            // allows it.
            colDelay.Tag = BlastContext.Context.SPDesignData.AllowSubMSTiming
                    ? "EBSDELAY_TIME_SUBMILLISECOND"
                    : "EBSDELAY_TIME";

            UIEditControlsMgr.SetUIEditor( gd_LoggerData );
        }

        #endregion
        private void ConfigureForWiredOrWireless()
        {
            // This runs on every refresh and at the end of populateGrid, so these settings
            // override the column choices made earlier there.
            bool isWireless = _Blast.SPDefaultValues.IsWireless();
            bool isW100 = BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eW100;
            bool isW200 = BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eW200;
            bool isDownload = rg_UpDown.SelectedIndex == (int)rgUpDown.Import;

            cbxLoggerType.Enabled = !isWireless;
            colDrxID.Visible = isWireless;
            colBoosterID.Visible = isWireless;
            colDeckNum.Visible = isWireless && !isDownload;
            colPosition.Visible = isWireless && !isDownload;
            colDepth.Visible = isWireless && !isDownload;
            if (isWireless)
            {
                colLatitude.Visible = !isDownload;
                colLongitude.Visible = !isDownload;
            }

            labComPort.Visible = !isWireless;
            labComPort.Enabled = !isWireless;
            btnEBSPrefs.Enabled = !isWireless;
            btnEBSPrefs.Visible = !isWireless;
            btnImportExportForLogger.Enabled = !isWireless;
            btnImportExportForLogger.Visible = !isWireless;
            btnImportExportForEncoder.Visible = isWireless;
            btnImportExportForEncoder.Enabled = isWireless;
            lbl_FirmwareVersion.Visible = !isWireless;
            lbl_LoggerName.Text = isWireless ? strResources.stEncoderData : strResources.stLoggerData;
            labelLoggerType.Text = isWireless ? strResources.stEncoderType : strResources.stLoggerName;
            rg_UpDown.Properties.Items[(int)rgUpDown.Export].Description = isWireless ? strResources.stExportEncoder : strResources.stExportLogger;
            rg_UpDown.Properties.Items[(int)rgUpDown.Import].Description = isWireless ? strResources.stImportEncoder : strResources.stImportLogger;

            // Update the ikon logger types
            cbxLoggerType.Properties.Items.Clear();
            if (isWireless)
            {
                if (isW100) { cbxLoggerType.Properties.Items.Add(strResources.stWebGen100Encoder); }
                if (isW200) { cbxLoggerType.Properties.Items.Add(strResources.stWebGen200Encoder); }
                btnImportExportForEncoder.Text = isDownload ? strResources.stImportEncoder : strResources.stExportEncoder;
            }
            else
            {
                cbxLoggerType.Properties.Items.Add("i-kon logger I");
                if (SPFeatures.AllowLoggerII)
                {
                    cbxLoggerType.Properties.Items.Add("i-kon logger II");
                }
            }
            // Hide the DRx display on wired blast types
            lbl_DrxUnits.Visible = isWireless;
            // Show or hide the encoder export button
            btnExportWebGen.Visible = isWireless;
        }

        private void LoadLoggerDetails(int _loggerId)
        {
            gd_LoggerData.DataSource = null;
            SPUGLogger _logger = _Blast.GetEBSLeadin(_loggerId);
            if (_logger == null)
            {
                gd_LoggerData.DataSource = null;
                gd_LoggerData.RefreshDataSource();
                btnImportExportForLogger.Enabled = false;
                btnPreview.Enabled = false;
                btnPrintAll.Enabled = false;
                return;
            }
            else
            {
                btnImportExportForLogger.Enabled = true;
                btnPreview.Enabled = true;
                btnPrintAll.Enabled = true;
            }
            
            if (rg_UpDown.SelectedIndex == (int)rgUpDown.Import)
            {
                // Import mode shows uploaded results, and export mode shows the delays to be sent.
                gd_LoggerData.DataSource = MakeImportData(_loggerId);
            }
            else
            {
                gd_LoggerData.DataSource = MakeExportData(_loggerId);
            }

        }

        private void cb_Loggers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cb_Loggers.SelectedItem != null)
            {
                populateGrid((cb_Loggers.SelectedItem as ListItemHelper<int>).Payload);
            }
        }

        private void populateGrid(int _loggerId)
        {
            int num;
            SPUGLogger _logger = _Blast.GetEBSLeadin(_loggerId);
            if (_Blast.SPDefaultValues.IsUnitronic())
            {
                lbl_LoggerName.Text = strResources.stUnitronicScanner;
                lbl_FirmwareVersion.Visible = false;
                colRow.Visible = true;
                colDetId.Visible = false;
                colStatus.Visible = false;
                colFlag.Visible = false;
                colLatitude.Visible = false;
                colLongitude.Visible = false;
                colTimestamp.Visible = false;
                colCurrent.Visible = false;
                colNotes.Visible = false;
                colExceptionComment.Visible = false;
                colExceptionReason.Visible = false;

                labComPort.Visible = false;
                btnEBSPrefs.Visible = false;
                btnImportExportForLogger.Visible = false;
                rg_UpDown.SelectedIndex = (int)rgUpDown.Export;
                rg_UpDown.Visible = false;
                chkUploadTimes.Visible = false;
                chkAllLoggers.Visible = false;
                labelLoggerType.Visible = false;
                lbLoggerModel.Visible = false;
                lbl_ConnectedDets.Visible = false;
            }
            else
            {
                if (_Blast.SPDefaultValues.IsWireless())
                {
                    lbl_FirmwareVersion.Visible = true;
                    gridView1.Columns["RowID"].Visible = true;
                    gridView1.Columns["DetID"].Visible = true;
                    gridView1.Columns["Status"].Visible = true;
                    gridView1.Columns["Flag"].Visible = true;
                    gridView1.Columns["Notes"].Visible = false;
                    GridColumn colLatitude = gridView1.Columns["Latitude"];
                    GridColumn colLongitude = gridView1.Columns["Longitude"];
                    GridColumn colTimestamp = gridView1.Columns["Timestamp"];
                    // The exception columns and the timestamp/location columns are visible only in
                    // import mode.
                    bool bVisible = ((colExceptionComment.Visible = (colExceptionReason.Visible = rg_UpDown.SelectedIndex == (int)rgUpDown.Import)));
                    colTimestamp.Visible = bVisible;
                    colLongitude.Visible = bVisible;
                    colLatitude.Visible = bVisible;
                    gridView1.Columns["LastCurrent"].Visible = false;
                    gridView1.Columns["Notes"].Visible = rg_UpDown.SelectedIndex == 1;
                    num = 0;
                    // Visible columns are renumbered 0, 1, 2… in collection order, so the
                    // on-screen column order follows the designer's column order.
                    for (int i = 0; i < gridView1.Columns.Count; i++)
                    {
                        if (gridView1.Columns[i].Visible)
                        {
                            gridView1.Columns[i].VisibleIndex = num;
                            num++;
                        }
                    }
                    btnImportExportForLogger.Visible = true;
                    rg_UpDown.Visible = true;
                    chkUploadTimes.Visible = rg_UpDown.SelectedIndex == 1 && BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads;
                    chkAllLoggers.Visible = _logger != null && _logger.LoggerType == EBSLoggerType.LoggerII;
                    labelLoggerType.Visible = true;
                    cbxLoggerType.Visible = true;
                    lbl_ConnectedDets.Visible = true;

                }
                else 
                {
                    lbl_LoggerName.Text = strResources.stikonLogger;
                    lbl_FirmwareVersion.Visible = true;
                    colRow.Visible = true;
                    colDetId.Visible = true;
                    colStatus.Visible = true;
                    colFlag.Visible = true;
                    GridColumn colLatitude = this.colLatitude;
                    GridColumn colLongitude = this.colLongitude;
                    GridColumn colTimestamp = this.colTimestamp;
                    // Wired loggers show timestamps and locations only on import, and only for
                    // Logger II or III.
                    bool bVisible = _logger != null && rg_UpDown.SelectedIndex == (int)rgUpDown.Import && (_logger.LoggerType == EBSLoggerType.LoggerII || _logger.LoggerType == EBSLoggerType.LoggerIII);
                    colTimestamp.Visible = bVisible;
                    colLongitude.Visible = bVisible;
                    colLatitude.Visible = bVisible;
                    colCurrent.Visible = false;
                    colNotes.Visible = rg_UpDown.SelectedIndex == (int)rgUpDown.Import;
                    colExceptionComment.Visible = false;
                    colExceptionReason.Visible = false;
                    num = 0;
                    for (int i = 0; i < gridView1.Columns.Count; i++)
                    {
                        if (gridView1.Columns[i].Visible)
                        {
                            gridView1.Columns[i].VisibleIndex = num;
                            num++;
                        }
                    }
                    btnImportExportForLogger.Visible = true;
                    rg_UpDown.Visible = true;
                    chkUploadTimes.Visible = rg_UpDown.SelectedIndex == (int)rgUpDown.Import && BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads;
                    chkAllLoggers.Visible = _logger != null && _logger.LoggerType == EBSLoggerType.LoggerII;
                    labelLoggerType.Visible = true;
                    lbLoggerModel.Visible = true;
                    lbl_ConnectedDets.Visible = true;
                }               
            }

            // Called last so the wired or wireless settings win over the mode-specific visibility
            // set above.
            ConfigureForWiredOrWireless();

            // Ensure allloggers is false if not visible
         
            if (!chkAllLoggers.Visible)
                chkAllLoggers.Checked = false;

            if (_logger != null && rg_UpDown.SelectedIndex == (int)rgUpDown.Export)
            {
                int detNum = _logger.Count;
                lbl_ConnectedDets.Text = strResources.stNumConnectDets + " " + detNum.ToString();
                lbl_LoggedDets.Text = strResources.stNumLoggedDets + " " + _logger.HarnessLogCount.ToString();
                lbl_DrxUnits.Text = strResources.stNumDrxUnits + " " + _logger.DrxUnitsCount.ToString();
                lbl_FirmwareVersion.Text = "";
            }
            else if (_logger != null && rg_UpDown.SelectedIndex != (int)rgUpDown.Export)
            {
                int dets = _logger.UploadedData.Count;
                lbl_ConnectedDets.Text = strResources.stUploadedDets + " " + dets.ToString();
                lbl_LoggedDets.Text = strResources.stNumLoggedDets + " " + _logger.HarnessLogCount.ToString();
                lbl_DrxUnits.Text = strResources.stNumDrxUnits + " " + _logger.DrxUnitsCount.ToString();
                lbl_FirmwareVersion.Text = strResources.stFirmware + " " + _logger.Firmware.ToString();
            }
            else
            {
                lbl_ConnectedDets.Text = strResources.stNoDets;
                lbl_LoggedDets.Text = strResources.stNoLogDets;
                lbl_DrxUnits.Text = strResources.stNoDrxUnits;
                lbl_FirmwareVersion.Text = "";
            }

            LoadLoggerDetails(_loggerId);

            // COM port 2 is used when no port is saved.
            labComPort.Text = "COM" + AppUtils.UserData.asInteger("General/ComPort", 2).ToString();

            if (_logger != null)
            {
                _logger.ConfirmLoggerType();

                // Set the combobox type - don't cause a change event loop
                _ChangingLoggers = true;
                try
                {
                    switch (_logger.LoggerType)
                    {
                        case EBSLoggerType.LoggerII:
                            // If Logger II is not enabled, index 1 does not exist, so the first
                            // entry is selected.
                            if (SPFeatures.AllowLoggerII)
                            {
                                cbxLoggerType.SelectedIndex = 1;
                            }
                            else
                            {
                                cbxLoggerType.SelectedIndex = 0;
                            }

                            lbLoggerModel.Text = cbxLoggerType.Text;
                            break;
                        default:
                            cbxLoggerType.SelectedIndex = 0;
                            lbLoggerModel.Text = cbxLoggerType.Text;
                            break;
                    }
                }
                finally
                {
                    _ChangingLoggers = false;
                }
            }
        }

        private void rg_UpDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rg_UpDown.SelectedIndex == (int)rgUpDown.Export)
            {
                btnImportExportForLogger.Text = strResources.stDownload;
                chkUploadTimes.Visible = false;
            }
            else
            {
                btnImportExportForLogger.Text = strResources.stUpload;
                chkUploadTimes.Visible = BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads;
            }
            if (cb_Loggers.SelectedItem != null)
            {
                populateGrid((cb_Loggers.SelectedItem as ListItemHelper<int>).Payload);
            }
        }

        private void btn_Preview_Click(object sender, EventArgs e)
        {
            if (cb_Loggers.SelectedIndex > -1)
            {
                LoadLoggerDetailReport((cb_Loggers.SelectedItem as ListItemHelper<int>).Payload);
                if (_ReportData.Count == 0)
                    return;
                SPReporting _SPReporting = new SPReporting();
                LogFile.Add( LogLevel.INFORMATION, "Previewing report " + _ReportName );
                _SPReporting.DoEBSLoggerReport( _Blast, _Header, _ReportData, _ReportName );
            }
        }

        private string _ReportName;
        private readonly RPTEBSLoggerHeader _Header = new RPTEBSLoggerHeader();
        private List<RPTEBSLogger> _ReportData = new List<RPTEBSLogger>();

        private void LoadLoggerDetailReport(int _loggerId)
        {
            string tempDet;
            double lastdelay;
            string lastHole;
            string lastRow;
            SPUGLogger _logger = _Blast.GetEBSLeadin(_loggerId);
            // An early return leaves _ReportData empty, and the print and preview buttons then
            // skip this logger's report.
            _ReportData = new List<RPTEBSLogger>();
            if (_logger == null || (_logger.UploadedData.Count < 1 && _logger.DetData.Count == 0))
            {
                return;
            }
            int seqnum = 1;

            if (rg_UpDown.SelectedIndex == (int)rgUpDown.Import)
            {
                if (_logger.UploadedData.Count < 1)
                    return;

                _Header.LoggerSerial = $"#{_logger.LogSerialNum}";
                _Header.Mode = SPUGLogger.IkonMode(_logger.LogMode);
                _Header.NumDets = _logger.UploadedData.Count;
                // Wireless blasts count logged detonators as uploaded minus missing. Wired blasts
                // use the logger's own count.
                _Header.NumLogDets = _Blast.SPDefaultValues.IsWireless() ? _logger.UploadedData.Count - _logger.LogMissingDets : _logger.LogCount;
                _Header.MissingDets = _logger.LogMissingDets;
                _Header.Firmware = _logger.Firmware;

                _Header.Fired = _logger.LogFired ? Galmevo.SPUground.Properties.strResources.stFired : " - ";
                _Header.Current = _logger.LogCurrent > 0 ? _logger.LogCurrent : 0;

                if (_Blast.SPDefaultValues.IsUnitronic())
                {
                    _Header.LoggerID = string.Format("{1} #{0}", _logger.ID.ToString(), Galmevo.SPUground.Properties.strResources.stScanner);
                    _Header.HarnessLen = UnitsMgr.Convert(_logger.HarnessWireLength, UnitType.Depth);
                }
                else if (_Blast.SPDefaultValues.IsWireless())
                {
                    _Header.LoggerID = string.Format("{0} {1}", Galmevo.SPUground.Properties.strResources.stEncoder, BlastContext.Context.SPDefaultValues.EBSLoggerAbbrev(_logger.ID));
                    _Header.HarnessLen = 0;
                }
                else
                {
                    _Header.LoggerID = string.Format("{0} {1}", Galmevo.SPUground.Properties.strResources.stLogger, BlastContext.Context.SPDefaultValues.EBSLoggerAbbrev(_logger.ID));
                    _Header.HarnessLen = UnitsMgr.Convert(_logger.HarnessWireLength, UnitType.Depth);
                }

                List<RPTEBSLogger> _FilteredData = new List<RPTEBSLogger>();

                lastdelay = -1;
                lastHole = "";
                lastRow = "";
                foreach(SPIkonDetUpData _UploadedData in _logger.UploadedData)
                {
                    var rpt = new RPTEBSLogger
                    {
                        ID = seqnum,
                    };

                    // A detonator ID of 0 is shown as "?" in the report.
                    if (_UploadedData.DetID == 0)
                    {
                        tempDet = "?";
                    }
                    else
                    {
                        tempDet = string.Format("{0:x}", _UploadedData.DetID).ToUpper();
                    }
                    rpt.Flag = SPUGLogger.IkonFlag(_UploadedData.Flag);

                    // Flag 0xFF on a known detonator is shown as an empty flag.
                    if (_UploadedData.DetID != ISResource.EBS_UNDEF_ID && _UploadedData.Flag == 0xff)
                        rpt.Flag = "";

                    // These flags mark detonators that were not tested, so the report leaves the
                    // status blank.
                    if (_UploadedData.Flag == 0x13 || _UploadedData.Flag == 0x12 || _UploadedData.Flag == 0x14 || _UploadedData.Flag == 0x11 || _UploadedData.Flag == 0x10 || _UploadedData.Flag == 0xff)
                    {
                        rpt.Status = "";
                    }
                    else
                    {
                        rpt.Status = SPUGLogger.IkonStatus(_UploadedData, _logger.Programmed, _logger.Format);
                    }

                    rpt.DetID = tempDet;
                    rpt.DrxID = _UploadedData.DrxID;
                    rpt.Delay = _UploadedData.Delay;
                    rpt.Detpos = _UploadedData.DetNum.ToString();
                    rpt.Seqnum = _UploadedData.SequenceNum;
                    if (_UploadedData.Leakage == 1)
                    {
                        tempDet = "*" + tempDet;
                    }

                    if (_Blast.SPDefaultValues.IsWireless())
                    {
                        rpt.HoleID = _UploadedData.HoleSubID;
                        rpt.RowID = _UploadedData.RowID;
                    }
                    else
                    {
                        rpt.HoleID = _UploadedData.HoleString?.Trim();
                    }

                    // When the hole ID changes, we clear the row name (as the bulk of the row name is redundant)
                    if (rpt.HoleID == lastHole && rpt.RowID == lastRow)
                    {
                        rpt.HoleID = "";
                        rpt.RowID = "";
                    }
                    else
                    {
                        lastHole = rpt.HoleID;
                        lastRow = rpt.RowID;
                    }

                    // The same first-row rule and signed increment as in MakeImportData.
                    if (lastdelay == -1)
                    {
                        rpt.Incr = " ";
                    }
                    else if ((_UploadedData.Delay - lastdelay) >= 0)
                    {
                        rpt.Incr = "+" + (_UploadedData.Delay - lastdelay);
                    }
                    else
                    {
                        rpt.Incr = (_UploadedData.Delay - lastdelay).ToString();
                    }
                    lastdelay = _UploadedData.Delay;

                    _FilteredData.Add(rpt);
                    seqnum++;
                }

                _ReportData = _FilteredData;
                if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eW100)
                    _ReportName = UPLOAD_WEBGEN100_REPORT_NAME;
                else if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eW200)
                    _ReportName = UPLOAD_WEBGEN200_REPORT_NAME;
                else
                    _ReportName = UPLOAD_REPORT_NAME;
            }
            else
            {
                if (_logger.Count < 1)
                    return;

                _logger = _Blast.GetEBSLeadin(_loggerId);

                if (_Blast.SPDefaultValues.IsUnitronic())
                {
                    _Header.LoggerID = string.Format("{1} #{0}", _logger.ID.ToString(), Galmevo.SPUground.Properties.strResources.stScanner);
                }
                else 
                { 
                    _Header.LoggerID = string.Format("{0} {1}", Galmevo.SPUground.Properties.strResources.stLogger, BlastContext.Context.SPDefaultValues.EBSLoggerAbbrev(_logger.ID));
                }

                _Header.Descr1 = _logger.Descr1;
                _Header.Descr2 = _logger.Descr2;
                _Header.NumDets = _logger.Count;
                _Header.HarnessLen = UnitsMgr.Convert(_logger.HarnessWireLength, UnitType.Depth);
                if (_Blast.SPDefaultValues.IsUnitronic())
                {
                    _ReportName = UTDOWNLOAD_REPORT_NAME;
                }
                else if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eW100)
                    _ReportName = DOWNLOAD_WEBGEN100_REPORT_NAME;
                else if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eW200)
                    _ReportName = DOWNLOAD_WEBGEN200_REPORT_NAME;
                else
                {
                    _ReportName = DOWNLOAD_REPORT_NAME;
                }

                var filteredData = new List<RPTEBSLogger>();

                lastdelay = -1;
                lastHole = "";
                {
                    string lastRWid = "";

                    foreach (SPIkonDetUpData _LoggerData in _logger.DetData)
                    {
                        var rpt = new RPTEBSLogger
                        {
                            ID = seqnum,
                            Seqnum = _LoggerData.SequenceNum + 1,
                            DetID = "?",
                            Flag = SPUGLogger.IkonFlag(_LoggerData.Flag)
                        };

                        if (_LoggerData.DetID != ISResource.EBS_UNDEF_ID && _LoggerData.Flag == 0xff)
                            rpt.Flag = "";

                        rpt.Status = SPUGLogger.IkonStatus(_LoggerData, _LoggerData.ProgramStatus, _LoggerData.Format);

                        if (_LoggerData.Flag == 0xff ||
                            _LoggerData.Flag == 0x13 ||
                            _LoggerData.Flag == 0x12 ||
                            _LoggerData.Flag == 0x10 ||
                            _LoggerData.Flag == 0x11 ||
                            _LoggerData.Flag == 0x14)
                            rpt.Status = "";

                        if (_Blast.SPDefaultValues.IsWireless())
                        {
                            rpt.HoleID = _LoggerData.HoleSubID;
                            rpt.RowID = _LoggerData.RowID;
                        }
                        else
                        {
                            rpt.HoleID = _LoggerData.HoleString?.Trim();
                            rpt.RowID = _LoggerData.RowID;
                        }

                        // Only show the hole ID when it changes
                        if (rpt.HoleID == lastHole && rpt.RowID == lastRWid)
                        {
                            rpt.HoleID = "";
                        }
                        else
                        {
                            lastHole = rpt.HoleID;
                            lastRWid = rpt.RowID;
                        }

                        // Detonator number 0 is the surface position and is shown with its
                        // abbreviation.
                        if (_LoggerData.DetNum == 0)
                        {
                            rpt.Detpos = Galmevo.SPUground.Properties.strResources.stSurfaceAbbrev;
                        }
                        else
                        {
                            rpt.Detpos = _LoggerData.DetNum.ToString();
                        }
                        rpt.Delay = _LoggerData.Delay;
                        
                        if (lastdelay == -1)
                        {
                            rpt.Incr = " ";
                        }
                        else if ((_LoggerData.Delay - lastdelay) >= 0)
                        {
                            rpt.Incr = "+" + (_LoggerData.Delay - lastdelay);
                        }
                        else
                        {
                            rpt.Incr = (_LoggerData.Delay - lastdelay).ToString();
                        }

                        rpt.Depth = _LoggerData.Depth;
                        rpt.DetPosition = (int)_LoggerData.Position;
                        
                        lastdelay = _LoggerData.Delay;
                        filteredData.Add(rpt);

                        seqnum++;
                    }

                    _ReportData = filteredData;
                }
            }

        }

        private void bt_PrintAll_Click(object sender, EventArgs e)
        {
            SPReporting _SPReporting = new SPReporting();

            // Always print all loggers
            _Leadins = _Blast.GetEBSLeadins();

            LogFile.Add( LogLevel.INFORMATION, "Print all using report " + _ReportName );
            Reporting.Instance.ClearPrintSettings();
            foreach (SPUGLogger ikon in _Leadins)
            {
                // Each logger's report data is loaded into the shared fields and printed before
                // the next one replaces it; a logger with none to report is skipped.
                LoadLoggerDetailReport(ikon.ID);
                if (_ReportData.Count > 0)
                    _SPReporting.PrintEBSLoggerReport( _Blast, _Header, _ReportData, _ReportName );
            }
        }

        private void btn_Download_Click(object sender, EventArgs e)
        {            

            if (cb_Loggers.Properties.Items.Count == 0)
                return;

            if (cb_Loggers.SelectedItem == null)
                return;

            int id = (cb_Loggers.SelectedItem as ListItemHelper<int>).Payload;
            SPUGLogger _logger = _Blast.GetEBSLeadin(id);

            if (rg_UpDown.SelectedIndex == (int)rgUpDown.Import)
            {
                int master = 1;
                // Logger II uploads read from files and never ask for a master. Other types ask
                // only on multi-blaster models, and master stays 1 otherwise.
                bool _selectMasterSlave = _logger.LoggerType != EBSLoggerType.LoggerII;
                if (_selectMasterSlave)
                {
                    bool isChallenger = _Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eChallenger;
                    if (isChallenger || _Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eBlaster2400S || 
                        _Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eBlaster2400SX)
                    {
                        if (!frmLoggerSelectorDlg.Execute(AppUtils.MainForm, isChallenger, out master))
                        {
                            return;
                        }
                    }

                }

                Upload(_logger, master);
                // The blast is marked modified even when the upload was cancelled or failed.
                _Owner.SetModified();
            }
            else
            {
                DownLoad(_logger);   
            }
       }

        /// <summary>
        /// Only a removable drive whose root has both "import" and "export" folders counts, and the
        /// first such drive is used. FindMC3ImportFolder applies the same test.
        /// </summary>
        public string FindMC3ExportFolder()
        {
            DriveInfo[] drives = DriveInfo.GetDrives();
            foreach (DriveInfo drive in drives)
            {
                if (drive.DriveType == DriveType.Removable &&
                    drive.RootDirectory.Exists &&
                    Directory.Exists(drive.RootDirectory.Name + "import") &&
                    Directory.Exists(drive.RootDirectory.Name + "export"))
                {
                    return drive.RootDirectory.Name + "export";
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the newest matching file by last write time, or null if none match. On a tie the
        /// first file enumerated is kept.
        /// </summary>
        public string FindLogFile(string folder, string fileExtension = "bin")
        {
            DateTime latest = DateTime.MinValue;
            string latestFileName = null;
            foreach (string fileName in Directory.EnumerateFiles(folder, $"SP5_*.{fileExtension}"))
            {
                DateTime lastWriteTime = File.GetLastWriteTime(fileName);
                if (lastWriteTime > latest)
                {
                    latestFileName = fileName;
                    latest = lastWriteTime;
                }
            }
	        
            return latestFileName;
        }

        public List<string> FindLogFiles(string folder, string fileExtension = "bin")
        {
            List<string> files = new List<string>();
            foreach (string fileName in Directory.EnumerateFiles(folder, $"SP5_*.{fileExtension}"))
            {
                files.Add(fileName);
            }
            return files;
        }

        private void Upload(SPUGLogger selectedlogger, int master)
        {
            if (selectedlogger == null)
                return;

            string fileName = null;
            List<string> files = null;
            if (selectedlogger.LoggerType == EBSLoggerType.LoggerII)
            {
                // Find the MC3 export folder on a removable drive, otherwise ask the user
                string folder = FindMC3ExportFolder();
                if (folder == null)
                {
                    MessageBoxEnh.Show(Galmevo.SPUground.Properties.strResources.stMC3ExportNotFound, Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    using (FolderBrowserDialog fbd = new FolderBrowserDialog())
                    {
                        fbd.ShowNewFolderButton = false;
                        fbd.SelectedPath = RecentFolder;
                        if (fbd.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                        folder = fbd.SelectedPath;
                    }
                }

                fileName = FindLogFile(folder, LoggerII_File_Extension);

                files = FindLogFiles(folder, LoggerII_File_Extension);

                if (fileName == null)
                {
                    MessageBoxEnh.Show(Galmevo.SPUground.Properties.strResources.stMC3LogFileNotFound, Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                RecentFolder = Path.GetDirectoryName(fileName);

                // Without all-loggers, only the newest file is read, even when the folder holds
                // several.
                if (!chkAllLoggers.Checked)
                {
                    files.Clear();
                    files.Add(fileName);
                }
            }
            
            try
            {
                if (selectedlogger.LoggerType == EBSLoggerType.LoggerII)
                {
                    foreach(string f in files)
                    { 
                        // Each file needs its own Yes. Answering No skips that file and moves on
                        // to the next.
                        if (MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stMC3Uploading, Path.GetFileName(f)), Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            using (SPLogger _SPLogger = new SPLogger(Handshake.None, f))
                            {
                                try
                                {

                                    _SPLogger._logger = new SPUGLogger();
                                    _SPLogger.ReadXmlData();
                                    int id = _SPLogger._logger.ID;

                                    // Same master/slave offset as the serial upload below.
                                    // Challenger master numbers are not applied to Logger II files
                                    // here.
                                    if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eBlaster2400S && master == 2)
                                    {
                                        id += 8;
                                    }
                                    else if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eBlaster2400SX && master == 2)
                                    {
                                        id += 12;
                                    }

                                    SPUGLogger dest = _Blast.GetEBSLeadin(id);

                                    if (dest == null)
                                    {
                                        MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLoggerNotAvail, _Blast.SPDefaultValues.EBSLoggerAbbrev(id)));
                                        // An ID the blast does not have ends the whole batch. A
                                        // logger that is not a Logger II only skips that file.
                                        break;
                                    }

                                    if (dest.LoggerType != EBSLoggerType.LoggerII)
                                    {
                                        MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLoggerNotLogger2, _Blast.SPDefaultValues.EBSLoggerAbbrev(id)));
                                        continue;
                                    }

                                    dest.AssignUpload(_SPLogger._logger);

                                    //always select logger just uploaded
                                    cb_Loggers.SelectedIndex = ListItemHelper<int>.FindInList(cb_Loggers.Properties.Items, id);
                                    if (cb_Loggers.SelectedIndex < 0 && cb_Loggers.Properties.Items.Count > 0)
                                    {
                                        cb_Loggers.SelectedIndex = 0;
                                        id = (cb_Loggers.Properties.Items[0] as ListItemHelper<int>).Payload;
                                    }

                                    if (BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads)
                                    {
                                        // Delays are taken over only when the checkbox is ticked.
                                        // The IDs are imported whenever the design setting is on.
                                        _Blast.ImportIkonData(this.Parent, dest, chkUploadTimes.Checked && BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads);
                                    }

                                    // Check for duplicate dets, which can happen if masters and slaves are both set to MC3.
                                    var _DuplicateDets = CheckForDuplicateDetonators();
                                    if (_DuplicateDets.Any())
                                    {
                                        MessageBoxEnh.Show(
                                            $"Blast is not valid. {_DuplicateDets.Count()} set(s) of duplicate detonators found.",
                                            "Duplicate Detonators", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }

                                    populateGrid(id);
                                    MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stReadLoggerSuccess, _Blast.SPDefaultValues.EBSLoggerName(id), dest.LogCount, dest.LogListCount));
                                }
                                catch (InvalidOperationException exp)
                                {
                                    LogFile.Instance.Log(LogLevel.ERROR, exp.ToString());
                                    MessageBoxEnh.Show(exp.Message, Galmevo.SPUground.Properties.strResources.stLoggerBadSignature, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    break;
                                }
                                catch (Exception exp)
                                {
                                    LogFile.Instance.Log(LogLevel.ERROR, exp.ToString());
                                    MessageBoxEnh.Show(exp.Message, Galmevo.SPUground.Properties.strResources.stLoggerReadError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {

                    using (SPLogger _SPLogger = new SPLogger(Handshake.None))
                    {
                        try
                        {
                            _SPLogger._logger = new SPUGLogger();
                            _SPLogger.ReadData(selectedlogger.LoggerType == EBSLoggerType.LoggerIV);
                            int id = _SPLogger._logger.ID;
                            // Offset the logger ID according to the master that was read
                            if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eBlaster2400S && master == 2)
                            {
                                // Logger IDs on the slave of this model follow the 8 master IDs.
                                // Example: slave logger 3 becomes blast logger 11.
                                id += 8;
                            }
                            else if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eBlaster2400SX && master == 2)
                            {
                                // Logger IDs on the slave of this model follow the 12 master IDs.
                                // Example: slave logger 3 becomes blast logger 15.
                                id += 12;
                            }
                            else if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eChallenger)
                            {
                                // A Challenger holds 12 loggers per blaster, so the master number
                                // picks the block. Example: logger 5 read from master 3 becomes 5
                                // + 12 * 2 = 29.
                                id += (12 * (master - 1));
                            }
                            SPUGLogger dest = _Blast.GetEBSLeadin(id);
                            if (dest == null)
                            {
                                MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLoggerNotAvail, _Blast.SPDefaultValues.EBSLoggerAbbrev(id)));
                                return;
                            }

                            dest.AssignUpload(_SPLogger._logger);

                            cb_Loggers.SelectedIndex = ListItemHelper<int>.FindInList(cb_Loggers.Properties.Items, id);
                            if (cb_Loggers.SelectedIndex < 0 && cb_Loggers.Properties.Items.Count > 0)
                            {
                                cb_Loggers.SelectedIndex = 0;
                                id = (cb_Loggers.Properties.Items[0] as ListItemHelper<int>).Payload;
                            }

                            if (BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads)
                            {
                                _Blast.ImportIkonData(this.Parent, dest, chkUploadTimes.Checked && BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads);
                            }

                            populateGrid(id);
                            MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stReadLoggerSuccess, _Blast.SPDefaultValues.EBSLoggerName(id), dest.LogCount, dest.LogListCount));
                        }
                        catch (InvalidOperationException exp)
                        {
                            LogFile.Instance.Log(LogLevel.ERROR, exp.ToString());
                            MessageBoxEnh.Show(exp.Message, Galmevo.SPUground.Properties.strResources.stLoggerBadSignature, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        catch (Exception exp)
                        {
                            LogFile.Instance.Log(LogLevel.ERROR, exp.ToString());
                            MessageBoxEnh.Show(exp.Message, Galmevo.SPUground.Properties.strResources.stLoggerReadError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                LogFile.Instance.Log(LogLevel.ERROR, exp.ToString());
                if (fileName != null)
                {
                    MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLoggerImportError, fileName, exp.GetType().Name), Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLoggerComError, SPLogger.PortName()), Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Detonator ID 0 is ignored. Each ID that occurs more than once is returned once. The
        /// check uses _Leadins as last loaded by RefreshView or print-all.
        /// </summary>
        private List<uint> CheckForDuplicateDetonators()
        {
            List<InitiationPoint> allInitPoints = new List<InitiationPoint>();      
            foreach (SPUGLogger l in _Leadins)
            {
                foreach (SPUGIkonLeadin ikonLeadin in l.Leadins)
                {
                    var pts = ikonLeadin.GetInitPoints();
                    if (pts.Any())
                    {
                        allInitPoints.AddRange(pts);
                    }
                }       
            }

            // Example: IDs {0, 0, 5, 7, 7, 7} give [7], because the zeros are skipped.
            return allInitPoints.Where(x => x.IkonID != 0).
                GroupBy(x => x.IkonID).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
        }
               
        public string FindMC3ImportFolder()
        {
            DriveInfo[] drives = DriveInfo.GetDrives();
            foreach (DriveInfo drive in drives)
            {
                if (drive.DriveType == DriveType.Removable &&
                    drive.RootDirectory.Exists &&
                    Directory.Exists(drive.RootDirectory.Name + "import") &&
                    Directory.Exists(drive.RootDirectory.Name + "export"))
                {
                    return drive.RootDirectory.Name + "import";
                }
            }
            return null;
        }

        public static readonly Regex ACCEPTED_FILENAME_CHARACTERS = new Regex(@"[0-9A-Z_]", RegexOptions.IgnoreCase);


        private void DownLoad(SPUGLogger _logger)
        {
            bool StopDueToUndefined(IEnumerable<BaseHole> baseHoles)
            {
                bool doCancel = false;
                var initNeedingDelays = baseHoles
                    .SelectMany(hole => hole.InitPoints)
                    .Where(ip => ip.EBS)
                    .Where(ip => ip.InitPt.ProgramTime == ISResource.EBS_UNDEF_TIME)
                    .ToList();
                if (initNeedingDelays.Any())
                    doCancel = MessageBoxEnh.Show(
                                   string.Format(Galmevo.SPUground.Properties.strResources.stConfirmExportUndefinedDelays, initNeedingDelays.Count),
                                   Galmevo.SPUground.Properties.strResources.stConfirmation,
                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
                return doCancel;
            }

            bool StopDueToDuplicateHoleIDs(IEnumerable<BaseHole> baseHoles)
            {
                // Duplicate full hole IDs block export only for these blaster models. Other models
                // skip this check.
                if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eBlaster400 ||
                    _Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eBlaster2400SX ||
                    _Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eUnitronic ||
                    _Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eChallenger)
                {
                    var duplicateHoleIDs = baseHoles
                        .GroupBy(hole => hole.FullHoleID)
                        .Where(group => group.Count() > 1)
                        .Select(group => group.Key)
                        .ToList();
                    if (duplicateHoleIDs.Count > 0)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(string.Join(Environment.NewLine,
                            Galmevo.SPUground.Properties.strResources.stDuplicateHoleIdsForUpload,
                            string.Join(",", duplicateHoleIDs)));
                        return true;
                    }
                }
                return false;
            }

            if (_logger == null)
                return;

            // In all-loggers mode the delay and hole-ID checks cover every hole in the blast, not
            // only this logger's harness.
            if (chkAllLoggers.Checked)
            {
                if (StopDueToUndefined(_Blast.Holes()))
                    return;
                if (StopDueToDuplicateHoleIDs(_Blast.Holes()))
                    return;
            }
            else
            {
                if (StopDueToUndefined(_logger.HarnessNodes().OfType<BaseHole>()))
                    return;
                if (StopDueToDuplicateHoleIDs(_logger.HarnessNodes().OfType<BaseHole>()))
                    return;
            }


            // LogID must be set before any filename is built or any data is sent.
            SetLogID(_logger);

            Dictionary<CountHoleTypes, int> countHoles = _Blast.CountHoles();
            if (countHoles[CountHoleTypes.BlockedHoles] != 0 ||
                countHoles[CountHoleTypes.DerrickedHoles] != 0 ||
                countHoles[CountHoleTypes.DuplicateHoles] != 0)
            {
                DialogResult res = MessageBoxEnh.Show(Galmevo.SPUground.Properties.strResources.stLogWarning,
                        Galmevo.SPUground.Properties.strResources.stEmptyHoles,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                if (res == DialogResult.Cancel)
                    return;
            }
            if (_logger == null)
                return;

            // "MaxEBSDetonatorsWithMissing" must be set to a value of greater than 0 in shotplus.ini to turn on validation.
            if (BlastContext.Context.SPDefaultValues.EBSMaxDetsPerLoggerWithMissing(_logger.LoggerType) > 0 &&
                _logger.Count > BlastContext.Context.SPDefaultValues.EBSMaxDetsPerLoggerWithMissing(_logger.LoggerType))
            {
                MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLogWarnToMany, BlastContext.Context.SPDefaultValues.EBSMaxDetsPerLoggerWithMissing(_logger.LoggerType)), Galmevo.SPUground.Properties.strResources.stDetCountWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // "MaxEBSDetonators" must be set to a value of greater than 0 in shotplus.ini to turn on validation.
            if (BlastContext.Context.SPDefaultValues.EBSMaxDetsPerLogger(_logger.LoggerType) > 0 &&
                _logger.ConnectedCount() > BlastContext.Context.SPDefaultValues.EBSMaxDetsPerLogger(_logger.LoggerType))
            {
                MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLogWarnToManyLogged, BlastContext.Context.SPDefaultValues.EBSMaxDetsPerLogger(_logger.LoggerType)), Galmevo.SPUground.Properties.strResources.stDetCountWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (_logger.MaxDelay() > BlastContext.Context.SPDefaultValues.EBSMaxDelayTime(_logger.LoggerType))
            {
                MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLogWarnTooLongDelay, _logger.MaxDelay(), BlastContext.Context.SPDefaultValues.EBSMaxDelayTime(_logger.LoggerType)), Galmevo.SPUground.Properties.strResources.stDetCountWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (_logger.MaxDetsPerHole() > BlastContext.Context.SPDefaultValues.EBSMaxDetsInHole(_logger.LoggerType))
            {
                MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLogWarnTooManyInHole, _logger.MaxDetsPerHole(), BlastContext.Context.SPDefaultValues.EBSMaxDetsInHole(_logger.LoggerType)), Galmevo.SPUground.Properties.strResources.stDetCountWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // This warns only when the logger already has known IDs, is not a Logger II, and
            // reload mode is off. OK goes on with the export.
            if (_logger.GetNumIdsKnown() > 0 && _logger.LoggerType != EBSLoggerType.LoggerII && !BlastContext.Context.SPDesignData.SupportIkonReload)
            {
                if (MessageBoxEnh.Show(Galmevo.SPUground.Properties.strResources.stNoReloadMode, Galmevo.SPUground.Properties.strResources.stWarning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    return;
            }

            // Check for duplicate dets
            var _DuplicateDets = CheckForDuplicateDetonators();
            if (_DuplicateDets.Any())
            {
                MessageBoxEnh.Show($"Blast is not valid. {_DuplicateDets.Count()} set(s) of duplicate detonators found. Export halted.", "Duplicate Detonators", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string filename = null;
            string selectedFolder = null;

            if (_logger.LoggerType == EBSLoggerType.LoggerII)
            {
                // Find the MC3 import folder on a removable drive, otherwise ask the user
                selectedFolder = FindMC3ImportFolder();
                if (selectedFolder == null)
                {
                    MessageBoxEnh.Show(Galmevo.SPUground.Properties.strResources.stMC3ImportNotFound, Galmevo.SPUground.Properties.strResources.stEBSDownload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    using (FolderBrowserDialog fbd = new FolderBrowserDialog())
                    {
                        fbd.ShowNewFolderButton = false;
                        fbd.SelectedPath = RecentFolder;
                        if (fbd.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                        selectedFolder = fbd.SelectedPath;
                    }
                }
                // only add the logger ID in the filename if we are not doing the whole blast
                if (!chkAllLoggers.Checked)
                {
                    string loggerIDString = GetLoggerNameForDownloadFilename(_logger);
                    string blastTitle = GetTitleForDownloadFilename(EBSLoggerType.LoggerII);

                    // Example: title "Level3North" and logger "02S" give
                    // "SP5_Level3North_02S.lgf". That matches the SP5_* pattern that FindLogFile
                    // searches for.
                    string downloadFileName = string.Format(DOWNLOAD_FILENAME_FORMAT, blastTitle, loggerIDString) + "." + LoggerII_File_Extension;
                    filename = Path.Combine(selectedFolder, downloadFileName);

                    // The checks below run on the built name before anything is written. Any
                    // failure returns with no file produced.
                    if (!BaseHole.IsValidISO(downloadFileName))
                    {
                        string msg = $"Auto generated download filename: {downloadFileName} contains unsupported Logger II characters. Please change the blast title: {blastTitle} to support ISO-8859-1 characters";
                        MessageBoxEnh.Show(msg, Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        
                        return;
                    }

                    if (blastTitle.Length > MAX_LOGGERII_FILENAME_TITLE_LENGTH)
                    {
                        string msg = $"Auto generated download filename: {downloadFileName} exceeds character limit for title. Please change the blast title: {blastTitle} to {MAX_LOGGERII_FILENAME_TITLE_LENGTH} characters";
                        MessageBoxEnh.Show(msg, Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;

                    }

                    //Logger II filename length check
                    var byteStringLength = downloadFileName.Length - MAX_LOGGERII_FILENAME_LENGTH;
                    if (byteStringLength > 0)
                    {
                        string msg = $"Auto generated download filename: {downloadFileName} exceeds {MAX_LOGGERII_FILENAME_LENGTH} character maximum";

                        // The hint about shortening the title is added only when this value is
                        // positive.
                        byteStringLength = blastTitle.Length - byteStringLength;
                        if (byteStringLength > 0)
                        {
                            msg += $". Reducing the length of the blast title by {byteStringLength} characters should resolve this"; 
                        }

                        MessageBoxEnh.Show(msg, Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        return;
                    }
                    RecentFolder = Path.GetDirectoryName(filename);

                    if (MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stMC3Downloading, filename), Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }
                }
            }

            try
            {
                if (_logger.LoggerType == EBSLoggerType.LoggerII)
                {
                    int loggersSent = 0;
                    string msg = string.Empty;
                    //
                    // Send the Logger II xml files
                    //
                    if (chkAllLoggers.Checked)
                    {
                        foreach (SPUGLogger logger in _Leadins)
                        {
                            if (logger.LoggerType == EBSLoggerType.LoggerII)
                            {
                                loggersSent++;
                                // Must run before GetLoggerNameForDownloadFilename, which reads
                                // LogID.
                                SetLogID(logger);

                                string loggerIDString = GetLoggerNameForDownloadFilename(logger);
                                string blastTitle = GetTitleForDownloadFilename(EBSLoggerType.LoggerII);
                                // In all-loggers mode each Logger II gets its own .xml file, and
                                // each name is checked again because the logger part differs. A
                                // failed check returns and leaves the loggers not yet sent
                                // unwritten.
                                string downloadFileName = string.Format(DOWNLOAD_FILENAME_FORMAT, blastTitle, loggerIDString)+ ".xml";
                                // This builds the same name as downloadFileName, placed in the
                                // chosen folder.
                                filename = Path.Combine(selectedFolder, $"SP5_{blastTitle}_{loggerIDString}.xml");

                                if (!BaseHole.IsValidISO(downloadFileName))
                                {
                                    string warningMessage = $"Auto generated download filename: {downloadFileName} contains unsupported Logger II characters. Please change the blast title: {blastTitle} to support ISO-8859-1 characters";
                                    MessageBoxEnh.Show(warningMessage, Galmevo.SPUground.Properties.strResources.stEBSUpload,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }

                                if (blastTitle.Length > MAX_LOGGERII_FILENAME_TITLE_LENGTH)
                                {
                                    string warningMessage = $"Auto generated download filename: {downloadFileName} exceeds character limit for title. Please change the blast title: {blastTitle} to {MAX_LOGGERII_FILENAME_TITLE_LENGTH} characters";
                                    MessageBoxEnh.Show(warningMessage, Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }


                                var pointerToFilenameLengthLimit = downloadFileName.Length - MAX_LOGGERII_FILENAME_LENGTH;
                                if (pointerToFilenameLengthLimit > 0)
                                {
                                    string warningMessage = $"Auto generated download filename: {downloadFileName} exceeds {MAX_LOGGERII_FILENAME_LENGTH} character maximum";
                                    pointerToFilenameLengthLimit = blastTitle.Length - pointerToFilenameLengthLimit;
                                    if (pointerToFilenameLengthLimit > 0)
                                    {
                                        warningMessage += $". Reducing the length of the blast title by {pointerToFilenameLengthLimit} characters should resolve this";
                                    }

                                    MessageBoxEnh.Show(warningMessage, Galmevo.SPUground.Properties.strResources.stEBSUpload,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }

                                RecentFolder = Path.GetDirectoryName(filename);
                               
                                using (SPLogger _SPLogger = new SPLogger(Handshake.None, filename))
                                {
                                    _SPLogger._logger = logger;
                                    _SPLogger.SendData(EBSLoggerType.LoggerII , out msg);
                                    if (msg.IsNotNullOrEmpty())
                                    {
                                        // A non-empty message from SendData counts as a failed
                                        // send, so it is not counted in the success total.
                                        loggersSent--;
                                        MessageBoxEnh.Show(msg);
                                    }
                                }
                            }
                        }

                        MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stExportLoggerSuccess2, loggersSent));
                    }
                    else
                    {
                        using (SPLogger _SPLogger = new SPLogger(Handshake.None, filename))
                        {
                            _SPLogger._logger = _logger;
                            _SPLogger.SendData(EBSLoggerType.LoggerII, out msg);
                            MessageBoxEnh.Show( msg.IsNotNullOrEmpty() ? msg : string.Format(Galmevo.SPUground.Properties.strResources.stSendLoggerSuccess, _Blast.SPDefaultValues.EBSLoggerAbbrev(_logger.ID), _logger.Count));
                        }
                    }
                }
                else
                {

                    // The non-Logger II path uses XOn/XOff handshaking. A null filename means a
                    // serial port is used, and the error messages choose between port and file on
                    // that basis.
                    using (SPLogger _SPLogger = new SPLogger(Handshake.XOnXOff, filename))
                    {
                        try
                        {
                            _SPLogger._logger = _logger;
                            _SPLogger.SendData(_logger.LoggerType == EBSLoggerType.LoggerIV);
                            MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stSendLoggerSuccess, _Blast.SPDefaultValues.EBSLoggerAbbrev(_logger.ID), _logger.Count));
                        }
                        catch (Exception exp)
                        {
                            LogFile.Instance.Log(LogLevel.ERROR, exp.ToString());
                            if (filename == null)
                            {
                                MessageBoxEnh.Show(exp.Message, Galmevo.SPUground.Properties.strResources.stLoggerWriteError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                MessageBoxEnh.Show(exp.Message, Galmevo.SPUground.Properties.strResources.stLoggerExportError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }

                    }
                }
            }
            catch (NotSupportedException exp)
            {
                LogFile.Instance.Log(LogLevel.ERROR, exp.ToString());
                if (filename == null)
                {
                    MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLoggerComError, SPLogger.PortName()), Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLoggerFileExportError, filename, exp.Message), Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception exp)
            {
                LogFile.Instance.Log(LogLevel.ERROR, exp.ToString());
                if (filename == null)
                {
                    MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLoggerComError, SPLogger.PortName()), Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLoggerFileExportError, filename, exp.GetType().Name), Galmevo.SPUground.Properties.strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Sets the logger's ID on its own blaster from the logger ID in the blast,
        /// according to the number of loggers each blaster of the selected model supports.
        /// </summary>
        private void SetLogID(SPUGLogger logger)
        {
            if (logger != null)
            {
                if(_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eBlaster2400SX)
                {
                    // Maps the blast-wide logger ID to the ID on its own blaster, which takes 12
                    // loggers on this model. Example: ID 14 gives ((14 - 1) % 12) + 1 = 2, the
                    // second logger on the slave.
                    logger.LogID = ((logger.ID - 1) % 12) + 1;
                }
                else if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eBlaster2400S)
                {
                    // This model takes 8 loggers per blaster. Example: ID 10 gives ((10 - 1) % 8)
                    // + 1 = 2.
                    logger.LogID = ((logger.ID - 1) % 8) + 1;
                }
                else if(_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eChallenger)
                {
                    // A Challenger also takes 12 loggers per blaster. Example: ID 27 gives ((27 -
                    // 1) % 12) + 1 = 3, the third logger on blaster 3.
                    logger.LogID = ((logger.ID - 1) % 12) + 1;
                }
                else
                {
                    // Other models use one blaster, so the on-blaster ID is the blast ID itself.
                    logger.LogID = logger.ID;
                }
            }
        }

        private string GetLoggerNameForDownloadFilename(SPUGLogger _logger)
        {
            // This depends on LogID, so SetLogID must run on this logger first. DownLoad does this
            // before it builds any filename.
            String loggerIDString = _logger.LogID.ToString("d2");

            // Master/slave mode with twelve loggers per blaster. Add S for slave or M for master
            if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eBlaster2400SX)
            {
                // Example: blast logger 14 with LogID 2 gives "02S", and logger 5 gives "05M".
                if (_logger.ID > 12)
                    loggerIDString += "S";
                else
                    loggerIDString += "M";
            }
            // Master/slave mode with eight loggers per blaster. Add S for slave or M for master
            else if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eBlaster2400S)
            {
                // On this model the ID is not zero-padded. Example: blast logger 3 gives "3M".
                loggerIDString = _logger.LogID.ToString();
                if (_logger.ID > 8)
                    loggerIDString += "S";
                else
                    loggerIDString += "M";
            }
            // Challenger Blaster mode. Add B1, B2, B3 or B4
            else if (_Blast.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eChallenger)
            {
                // The blaster number is (ID - 1) / 12 + 1. Example: blast logger 27 with LogID 3
                // gives "03B3". A Logger II gets an "L" prefix, which gives "L03B3".
                loggerIDString = _logger.LogID.ToString("d2") + "B" + (((_logger.ID - 1) / 12) + 1);

                if (_logger.LoggerType == EBSLoggerType.LoggerII)
                {
                    loggerIDString = "L" + loggerIDString;
                }
            }

            return loggerIDString;
        }

        private string GetTitleForDownloadFilename(EBSLoggerType loggerType)
        {
            // A null title becomes empty before filtering.
            string blastTitle = _Blast.FileHeader.Title?.Trim() ?? string.Empty;
            
            //remove unsupported characters from blast title
            blastTitle = string.Join("", blastTitle.Where(c => ACCEPTED_FILENAME_CHARACTERS.IsMatch(c.ToString())));
            // If nothing usable is left, a fixed default is used, so the filename never has an
            // empty title part.
            if (string.IsNullOrWhiteSpace(blastTitle))
            {
                blastTitle = loggerType == EBSLoggerType.LoggerII ? "DWNLD" : "download";
            }

            return blastTitle;
        }

        private void btn_Close_Click(object sender, EventArgs e)
        {
            ParentForm.Close();
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            if (cb_Loggers.SelectedItem == null)
                return;

            MessageBox.Show("Beta test - stimulate upload again");

            int id = (cb_Loggers.SelectedItem as ListItemHelper<int>).Payload;
            SPUGLogger _logger = _Blast.GetEBSLeadin(id);

            // Recheck if the times should to be updated
            if (BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads)
            {
                _Blast.ImportIkonData(this.Parent, _logger, chkUploadTimes.Checked && BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads);
            }
            else
                MessageBox.Show("Beta test - You arent in retiming mode - update not performed");


            // Refresh the grid
            populateGrid(_logger.ID);
        }

        private void btnEBSPrefs_Click(object sender, EventArgs e)
        {
            AppSettingsMgr.EditData("EBS");
            labComPort.Text = "COM" + AppUtils.UserData.asInteger("General/ComPort", 2).ToString();
        }

        private void simpleButton1_Click_1(object sender, EventArgs e)
        {
            MessageBox.Show("Beta test - clear all dets");
            if (cb_Loggers.SelectedItem == null)
                return;

            int id = (cb_Loggers.SelectedItem as ListItemHelper<int>).Payload;
            SPUGLogger _logger = _Blast.GetEBSLeadin(id);

            var _Dets = _logger.GetInitPoints();
            foreach (InitiationPoint _Det in _Dets)
            {
                _Det.IkonID = ISResource.EBS_UNDEF_ID;
                _Det.IkonFlag = 0xff;

                _Det.DetData[0] = 0x00;
                _Det.DetData[1] = 0x00;
                _Det.DetData[2] = 0x00;
                _Det.DetData[3] = 0x00;
            }

            var _Holes = _Blast.GetHarnessHoles(_logger);
            foreach (BaseHole _Hole in _Holes)
            {
                _Hole.Invalidate(UndoOperationType.EntityEdit_JumbledPropertyChange);
            }

            // Refresh the grid
            _Blast.RefreshViews();
        }

        private void cbxLoggerType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void simpleButton1_Click_2(object sender, EventArgs e)
        {
            MessageBox.Show("Beta test - clear deleted and reset flags");
            if (cb_Loggers.SelectedItem == null)
                return;

            int id = (cb_Loggers.SelectedItem as ListItemHelper<int>).Payload;
            SPUGLogger _logger = _Blast.GetEBSLeadin(id);

            var _Dets = _logger.GetInitPoints();
            foreach (InitiationPoint _Det in _Dets)
            {
                if (_Det.IkonFlag == 0x14)
                    _Det.IkonFlag = 0x00;
            }

            var _Holes = _Blast.GetHarnessHoles(_logger);
            foreach (BaseHole _Hole in _Holes)
            {
                _Hole.UpdateLoggingExceptions();
                _Hole.Invalidate(UndoOperationType.EntityEdit_JumbledPropertyChange);
            }

            // Refresh the grid
            _Blast.RefreshViews();
        }


        private void simpleButton3_Click(object sender, EventArgs e)
        {
            int id = (cb_Loggers.SelectedItem as ListItemHelper<int>).Payload;
            SPUGLogger _logger = _Blast.GetEBSLeadin(id);

            try
            {
                using (Stream _Stream = new FileStream("uploaddata.xml", FileMode.Create))
                {
                    XmlExtendedWriter _Writer = new XmlExtendedWriter(_Stream, Encoding.UTF8);
                    _Writer.XmlRootName = "UploadData";
                    _Writer.Description = "ikon upload";

                    _Writer.BeginDoc();

                    _Writer.WriteList("upload", _logger.UploadedData);

                    _Writer.EndDoc();

                    _Writer.Flush();

                    _Stream.Close();
                }
            }
            catch (Exception _Exp)
            {
                IOExceptionCheck.CheckWritingException(_Exp, "uploaddata.xml");
            }
        }

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            int id = (cb_Loggers.SelectedItem as ListItemHelper<int>).Payload;
            SPUGLogger _logger = _Blast.GetEBSLeadin(id);

            try
            {
                using (Stream _Stream = new FileStream("uploaddata.xml", FileMode.Open, FileAccess.Read, FileShare.Read))
                {

                    XmlExtendedReader _Reader = new XmlExtendedReader(_Stream);
                    _Reader.AddDefaultClasses(GetType().Assembly);

                    _Reader.XmlRootName = "UploadData";
                    _Reader.BeginDoc();

                    var upData = new List<SPIkonDetUpData>();
                    _Reader.ReadList("upload", upData);
                    _Reader.EndDoc();

                    _Stream.Close();
                    _logger.UploadedData = upData;
                }
            }
            catch (Exception _Exp)
            {
                IOExceptionCheck.CheckReadingException(_Exp, "uploaddata.xml");
            }

            // Refresh the grid
            _Blast.RefreshViews();
        }

        private void panelControl2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void btnImportExportForEncoder_Click(object sender, EventArgs e)
        {
          
            int id = (cb_Loggers.SelectedItem as ListItemHelper<int>).Payload;
            // Two-digit encoder ID. Example: 3 gives "03", so the suggested name is
            // "SP_<blast>_E03".
            string wirelessId = id.ToString("00");
            string outerExtension = ".lgf";
            string innerXmlFile = "webgen_info";           

            //Export blast file for Encoder
            if (rg_UpDown.SelectedIndex == (int)rgUpDown.Export)
            {
                
                var holeCounts = _Blast.CountHoles();
                // Blocked, derricked or duplicate holes only warn. OK goes on with the export.
                if (holeCounts[CountHoleTypes.BlockedHoles] != 0 ||
                    holeCounts[CountHoleTypes.DerrickedHoles] != 0 ||
                    holeCounts[CountHoleTypes.DuplicateHoles] != 0)
                {
                    DialogResult res = MessageBoxEnh.Show(Galmevo.SPUground.Properties.strResources.stLogWarningWebGen,
                            Galmevo.SPUground.Properties.strResources.stWarning,
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Cancel)
                        return;
                }

                if (BlastContext.Context.SPDefaultValues.EBSBlasterModel == EBSBlasterType.eW100)
                {
                    ExportToEncoder100();
                }
                else
                {
                    ExportToEncoder200(id, wirelessId, outerExtension);
                }
            }
            //Import encoder file
            else
            {
                ImportFromEncoder(id, wirelessId, outerExtension, innerXmlFile);
            }
        }

        /*
         * This export used W200
         */
        private void ExportToEncoder200(int encoderId, string encoderIdStr, string outerExtension)
        {
            //Validated blast data for delays before export
            var encoder = BlastContext.Context.As<SPUGBlast>().Loggers.FirstOrDefault(x => x.ID == encoderId); 
            if (encoder != null && encoder.HarnessNodes().OfType<SPUGHole>().SelectMany(o => o.InitPoints).Where(o => o.EBS).Any(o => o.InitPt.ProgramTime == ISResource.EBS_UNDEF_TIME))
            {
                MessageBoxEnh.Show(Galmevo.SPUground.Properties.strResources.stAllInitiatorsMustHaveADelayBeforeExport, Galmevo.SPUground.Properties.strResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.Title = Galmevo.SPUground.Properties.strResources.stExportForWebGen;
                    // Suggested name: "SP_", then the blast file name without extension, then "_E"
                    // and the two-digit encoder ID.
                    dlg.FileName = "SP_" + Path.GetFileNameWithoutExtension(_Blast.FileName) + "_E" + encoderIdStr;
                    dlg.DefaultExt = outerExtension;
                    dlg.Filter = Utilities.BuildFilter(Galmevo.SPUground.Properties.strResources.stWebGenFiles, "*" + outerExtension);
                    dlg.FilterIndex = 0;

                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    var wirelessDto = new WirelessDto(BlastContext.Context.As<SPUGBlast>(), encoderId);
                    // The name is rebuilt with outerExtension, so the file always gets that
                    // extension whatever the user typed.
                    var fileName = Path.GetDirectoryName(dlg.FileName) + @"\" + Path.GetFileNameWithoutExtension(dlg.FileName) + outerExtension;

                    // Use WebGenFileInterface to handle both blaster or encoder serialisations
                    WebGenFileInterface.WriteFile(fileName, wirelessDto, WEBGEN_ENCRYPT);
                }
            }
            catch (Exception exp)
            {
                LogFile.Instance.Log(LogLevel.ERROR, exp.ToString());
                MessageBoxEnh.Show(exp.Message, Galmevo.SPUground.Properties.strResources.stLoggerReadError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void ImportFromEncoder(int encoderId, string encoderIdStr, string outerExtension, string innerFileName)
        {
            try
            {
                Pattern pattern;
                bool imported = false;
                // The loop ends either with a read file or with a return. Every failure path
                // returns, so the dialog is not shown again.
                do
                {
                    using (var openFileDialog = new OpenFileDialog())
                    {
                        openFileDialog.Title = Galmevo.SPUground.Properties.strResources.stImportForWebGen;
                        openFileDialog.FileName = "SP_" + Path.GetFileNameWithoutExtension(_Blast.FileName) + "_E" + encoderIdStr;
                        openFileDialog.DefaultExt = outerExtension;
                        openFileDialog.Filter = Utilities.BuildFilter(Galmevo.SPUground.Properties.strResources.stWebGenFiles, "*" + outerExtension);
                        openFileDialog.FilterIndex = 0;

                        if (openFileDialog.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }

                        var fileName = Path.GetDirectoryName(openFileDialog.FileName) + @"\" + Path.GetFileNameWithoutExtension(openFileDialog.FileName) + outerExtension;

                        bool isZipped;
                        bool hasFingerprint;
                        var wirelessDto = WebGenFileInterface.ReadFile(fileName, out isZipped, out hasFingerprint);

                        // For debugging
                        if (Debugger.IsAttached)
                        {
                            try
                            {
                                string json = JsonConvert.SerializeObject(wirelessDto, Formatting.Indented);
                                // Written only when a debugger is attached. Any write failure is
                                // ignored.
                                File.WriteAllText(Path.GetDirectoryName(openFileDialog.FileName) + @"\wirelessdto.json", json);
                            }
                            catch (Exception) { }
                        }

                        if (wirelessDto == null)
                        {
                            XtraMessageBox.Show(Galmevo.SPUground.Properties.strResources.stWebGenBadFile, Galmevo.SPUground.Properties.strResources.stWebGenBadFileCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        pattern = wirelessDto.Pattern;
                        // A zipped file must carry a fingerprint to be accepted. Unzipped files
                        // are accepted without one.
                        if (isZipped && !hasFingerprint)
                        {

                            MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stWebGenBadFingerprint,fileName), Galmevo.SPUground.Properties.strResources.stWebGenBadFingerprintCaption,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        imported = true;
                    }
                } while (!imported);
                // The encoder import is wrapped in one undo transaction, so it can be undone as a
                // single step.
                _Blast.UndoManager.BeginTransaction(strResources.stUndoImportWebGenData1);

                var logger = _Blast.GetEBSLeadin(encoderId);

                if (logger == null)
                {
                    MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stLoggerNotAvail, _Blast.SPDefaultValues.EBSLoggerAbbrev(encoderId)));
                    _Blast.UndoManager.AbortTransaction();
                    return;
                }
                // Every row imported from an encoder is tagged with format 5.
                logger.Format = 5;

                if (logger.LoggerType != EBSLoggerType.eEncoder &&
                    logger.LoggerType != EBSLoggerType.eWebGen200Encoder)
                {
                    MessageBoxEnh.Show(string.Format(Galmevo.SPUground.Properties.strResources.stEncoderNotWebGenEncoder, pattern.Blaster.Encoder.SerialNo));
                    _Blast.UndoManager.AbortTransaction();
                    return;
                }

                // Regardless of the encoder that is imported, copy to the properties according to the current installation settings
                // Since there is no blaster-EBS details file type to differentiate between W100/W200 - the data is copied to the
                // correct place if the user says that the blast is W200 in Design Data
                logger.Firmware = pattern?.Blaster?.Encoder?.Version ?? pattern?.Blaster?.BlasterW?.Version ?? string.Empty;
                logger.UploadedData.Clear();
                var number = 0;
                // This reads pattern.Blaster.Encoder, so the file must have an Encoder section
                // even when the firmware came from BlasterW.
                foreach (var hole in pattern.Blaster.Encoder.Holes)
                {
                    var bValidData = false;

                    foreach (var primer in hole.Primers)
                    {
                        EncoderData.WebGenTestResultType result;
                        // A missing or unknown test result is treated as OK.
                        if (!Enum.TryParse(primer.TestResult ?? string.Empty, out result))
                        {
                            result = EncoderData.WebGenTestResultType.OK;
                        }

                        // Can be missing det, missing hole, extra det (or hole) payload is a string naming the reason
                        ushort flags = 0x00;
                        if (primer.ExceptionType == "MISSING_DET")
                        {
                            if (primer.ExceptionReason == "BLOCKED_HOLE")
                            {
                                flags |= 0x10;
                            }
                            else if (primer.ExceptionReason == "NOT_DRILLED")
                            {
                                flags |= 0x30;
                            }
                            else if (primer.ExceptionReason == "DELETED")
                            {
                                flags |= 0x14;// IKON's exception flag for deleted dets is 20.
                            }
                            else if (primer.ExceptionReason == "CANNOT_LOG")
                            {
                                flags |= 0x31;
                            }
                            else
                            {
                                flags |= 0x12; // Missing det - all other reasons
                            }
                        }

                        if (primer.ExceptionType == "MISSING_HOLE")
                        {
                            if (primer.ExceptionReason == "BLOCKED_HOLE")
                            {
                                flags |= 0x10;
                            }
                            else if (primer.ExceptionReason == "NOT_DRILLED")
                            {
                                flags |= 0x30;
                            }
                            else if (primer.ExceptionReason == "DELETED")
                            {
                                flags |= 0x14;// IKON's exception flag for deleted dets is 20.
                            }
                            else if (primer.ExceptionReason == "CANNOT_LOG")
                            {
                                flags |= 0x31;
                            }
                            else
                            {
                                flags |= 0x12; // Missing hole - all other reasons
                            }
                        }
                        if (primer.ExceptionType == "EXTRA_DET")
                            flags |= 0x20;  // Extra Det

                        if (primer.ExceptionType == "EXTRA_HOLE")
                            flags |= 0x21;  // Extra Hole

                        var comment = primer.ExceptionComment;
                        // This JSON fragment is dropped from the comment so it does not show as an
                        // exception comment.
                        if (comment.Contains("{\"delayProgrammedEdited\":false}"))
                        {
                            comment = "";
                        }

                        // number counts holes, not primers, so all primers in one hole share the
                        // same value.
                        var data = new SPIkonDetUpData(flags, 
                            hole.Ring, 
                            number, 
                            primer.DetNumber,
                            0, // rowIDHex
                            SafeGetHex(primer.DetRimId), // holeIDHex
                            primer.DelayProgrammed, // delayMS
                            (byte)SafeGetHex(primer.DetStatus, 0xff), // det status
                            (byte)0, // flagBits
                            0, // currentmA
                            0, // timestampMs
                            0, // power
                            0, // energy,
                            hole.Ring + "/" + hole.Name,// holeString
                            primer.Lat,
                            primer.Long,
                            EBSLoggerType.eWebGen200Encoder,
                            primer.Timestamp,
                            hole.Uuid,
                            null, //unit
                            null, //det flags repeat
                            null, // test result
                            bValidData, // inholeValidFlag
                            null, // timestamp mumPrimer
                            null, //exception
                            primer.DrxId,
                            primer.BoosterId,
                            -1, // deck num
                            InitPointPosition.Bottom,
                            0, // depth
                            0, // chargeNum,
                            primer.ExceptionType,
                            comment,
                            primer.ExceptionReason,
                            result);

                        logger.UploadedData.Add(data);
                    }
                    // Incremented once per hole, after all of that hole's primers.
                    number++;
                }          
                // Only the checkbox decides whether delays are applied. The undo text is passed so
                // this step sits inside the open transaction.
                _Blast.ImportIkonData(this.Parent, logger, chkUploadTimes.Checked && BlastContext.Context.SPDesignData.EBSApplyIDsAndDelaysFromUploads, strResources.stUndoImportWebGenData);

                _Blast.UndoManager.CommitTransaction();
                NotificationMgr.PostNotification(new NotificationUndoStateChanged());
             
                populateGrid(logger.ID);
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp);              
                _Blast.UndoManager.AbortTransaction();
                throw;
            }
        }

        /*
         * This export used W100
         */
        private void ExportToEncoder100()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Title = Galmevo.SPUground.Properties.strResources.stExport;
                dlg.Filter = Utilities.BuildFilter(Galmevo.SPUground.Properties.strResources.stCsvFiles, "*.csv");
                dlg.DefaultExt = "csv";

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    ExportWirelessToCsv(dlg.FileName);
                }
            }
        }

        /*
         * CSV format used by the first generation W100 encoder
         */
        private void ExportWirelessToCsv(string filename)
        {
            int id = (cb_Loggers.SelectedItem as ListItemHelper<int>).Payload;
            SPUGLogger logger = _Blast.GetEBSLeadin(id);

            using (CSVWriter _Writer = new CSVWriter(filename,false))
            {
                _Writer.WriteItem("Mine");
                _Writer.WriteItem(_Blast.BlastHeader.Mine);
                _Writer.WriteItem(null);
                _Writer.NewLine();

                _Writer.WriteItem("Level");
                _Writer.WriteItem(_Blast.FileHeader.Title);
                _Writer.WriteItem(null);
                _Writer.NewLine();

                _Writer.WriteItem("Ore drive");
                _Writer.WriteItem(null);
                _Writer.WriteItem(null);
                _Writer.NewLine();

                _Writer.WriteItem(null);
                _Writer.WriteItem(null);
                _Writer.WriteItem(null);
                _Writer.NewLine();

                _Writer.WriteItem("Logger ID");
                _Writer.WriteItem("ID");
                _Writer.WriteItem("Det delay");
                _Writer.WriteItem("Charge Num");
                _Writer.NewLine();

                foreach (SPIkonDetUpData nodeData in logger.DetData)
                {
                    string nodeRow;
                    string nodeTag;
                    SPUGHole.SplitHoleID(nodeData.HoleString ?? string.Empty, out nodeRow, out nodeTag);
                    _Writer.WriteItem( logger?.ID);
                     
                    // Dashes are removed from the row. Example: row "R-12", tag "5", detonator 2
                    // give "R12_5_2".
                    _Writer.WriteItem($"{nodeRow.Replace("-","")}_{nodeTag}_{nodeData.DetNum}");
                    // The delay is rounded to whole units with "F0".
                    _Writer.WriteItem(nodeData.Delay.ToString("F0"));
                    // The charge number is written 1-based.
                    _Writer.WriteItem((nodeData.ChargeNum + 1).ToString());
                    _Writer.NewLine();
                }
            }
        }

        #region conditional ikon code areas

        /// <summary>
        /// Validates that the combination of logger type and drx/booster type supported.
        /// This ensures future proof-ness without cluttering up Design Data, for blasters that 
        /// do not support mixing both types.
        /// </summary>
        /// <returns></returns>
        private bool ValidateWirelessConnection()
        {
            // Wired blasts are not checked here.
            if (!_Blast.SPDefaultValues.IsWireless()) return true;

            var btype = _Blast.SPDefaultValues.EBSBlasterModel;
            var loggerType = _Blast.SPDefaultValues.EBSLoggerModel;

            // Logger validation
            if (_Blast.Loggers.Any(x => x.LoggerType != loggerType))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Galmevo.SPUground.Properties.strResources.stWirelessLoggerValidation1);
                return false;
            }

            // Only the W100 encoder type counts as the 100 family, and every other type is checked
            // as 200.
            var is100 = loggerType == EBSLoggerType.eEncoder;

            // DRx unit validation
            if (_Blast.Holes().SelectMany(x => x.Loading.InitPoints).Where(x => x.Drx != null)
                .Where(x => 
                    (is100 && x.Drx.WirelessDrxIs200()) || (!is100 && x.Drx.WirelessDrxIs100()))
                .Any())
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Galmevo.SPUground.Properties.strResources.stWirelessLoggerValidation2);
                return false;
            }

            // Booster validation
            if ((_Blast.Holes().SelectMany(x => x.Loading.InitPoints).Where(x => x.Primer != null)
                .Where(x => (is100 && x.Primer.WirelessBoosterIs200()) || (!is100 && x.Primer.WirelessBoosterIs100()))
                .Any()))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Galmevo.SPUground.Properties.strResources.stWirelessLoggerValidation3);
                return false;
            }
            return true;
        }
        #endregion

        private void gridView1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column == colTimestamp)
            {
                object o = e.Value;
                if (o is DateTime)
                {
                    DateTime input = (DateTime)o;
                    // DateTime.MinValue and the Unix epoch date stand for no timestamp and are
                    // shown blank.
                    if (input.Date == new DateTime(1, 1, 1).Date || input.Date == new DateTime(1970, 1, 1).Date)
                    {
                        e.DisplayText = string.Empty;
                    }
                }
            }

            if (e.Column == colPosition)
            {
                switch ((int)e.Value)
                {
                    case (int)InitPointPosition.Bottom:
                        e.DisplayText = strResources.stPositionBottom; break;
                    case (int)InitPointPosition.Custom: 
                        e.DisplayText = strResources.stPositionCustom; break;
                    case (int)InitPointPosition.Grade: 
                        e.DisplayText = strResources.stPositionGrade; break;
                    case (int)InitPointPosition.Middle: 
                        e.DisplayText = strResources.stPositionMiddle; break;
                    case (int)InitPointPosition.Top: 
                        e.DisplayText = strResources.stPositionTop; break;
                    case (int)InitPointPosition.Percent:
                        e.DisplayText = strResources.stPositionPercent; break;
                    case (int)InitPointPosition.FromToe:
                        e.DisplayText = strResources.stPositionFromToe; break;
                }
            }

            if (e.Column == colDeckNum)
            {
                object o = e.Value;
                if (o is int)
                {
                    int value = (int)o;
                    // -1 is the no-deck value and is shown blank.
                    if (value == -1)
                    {
                        e.DisplayText = string.Empty;
                    }
                }
            }
        }

        #region Download

        private List<RPTEBSLogger> MakeImportData(int _loggerId)
        {
            int seqnum = 1;
            SPUGLogger _logger = _Blast.GetEBSLeadin(_loggerId);
            List<RPTEBSLogger> _FilteredData = new List<RPTEBSLogger>();
            double lastdelay = -1;

            foreach (SPIkonDetUpData _UploadedData in _logger.UploadedData)
            {
                var rptEbsLogger = new RPTEBSLogger
                {
                    ID = seqnum
                };

                // Detonator IDs are shown as uppercase hex. Example: 0x1a2b gives "1A2B", and the
                // undefined ID gives "?".
                var tempDet = _UploadedData.DetID == ISResource.EBS_UNDEF_ID ? "?" : $"{_UploadedData.DetID:x}".ToUpper();
                if (_logger.LoggerType == EBSLoggerType.eEncoder || _logger.LoggerType == EBSLoggerType.eWebGen200Encoder)
                {
                    rptEbsLogger.Flag = _UploadedData.WgExceptionType;
                    rptEbsLogger.Status = EncoderData.WebGenStatus(_UploadedData);                    
                    rptEbsLogger.ExceptionComment = _UploadedData.WgExceptionComment;
                    rptEbsLogger.ExceptionReason = _UploadedData.WgExceptionReason;
                }
                else if (_logger.LoggerType == EBSLoggerType.LoggerII)
                {
                    rptEbsLogger.Status = _UploadedData.LoggerIIDetStatusSummary;
                    rptEbsLogger.Flag = _UploadedData.LoggerIIDetFlagSummary;
                }
                else
                {
                    rptEbsLogger.Flag = SPUGLogger.IkonFlag(_UploadedData.Flag);
                    if (_UploadedData.DetID != ISResource.EBS_UNDEF_ID && _UploadedData.Flag == 0xff)
                        rptEbsLogger.Flag = "";
                    if (_UploadedData.Flag == 0xff)
                    {
                        rptEbsLogger.Status = "";
                    }
                    else if (_UploadedData.Flag == 0x13 || _UploadedData.Flag == 0x12 ||
                             _UploadedData.Flag == 0x14 || _UploadedData.Flag == 0x11 ||
                             _UploadedData.Flag == 0x10)
                    {
                        rptEbsLogger.Status = strResources.stNotTested;
                    }
                    else
                    {
                        rptEbsLogger.Status = SPUGLogger.IkonStatus(_UploadedData, _logger.Programmed, _logger.Format);
                    }
                }

                rptEbsLogger.DetID = tempDet;
                rptEbsLogger.Delay = _UploadedData.Delay;
                rptEbsLogger.Detpos = _UploadedData.DetNum.ToString();
                rptEbsLogger.Notes = _UploadedData.Notes;
                rptEbsLogger.Seqnum = seqnum;
                rptEbsLogger.DrxID = _UploadedData.DrxID;
                rptEbsLogger.BoosterID = _UploadedData.BoosterID;
                rptEbsLogger.Depth = _UploadedData.Depth;
                rptEbsLogger.DeckNum = _UploadedData.DeckNum;
                rptEbsLogger.DetPosition = (int) _UploadedData.Position;
                rptEbsLogger.ChargeNum = _UploadedData.ChargeNum;

                if (_UploadedData.Timestamp.HasValue)
                {
                    rptEbsLogger.Timestamp = _UploadedData.Timestamp.Value;
                }


                // A negative sequence number is shown as 0.
                if (_UploadedData.SequenceNum < 0)
                {
                    rptEbsLogger.Seqnum = 0;
                }
                else
                {
                    rptEbsLogger.Seqnum = _UploadedData.SequenceNum;
                }

                if (_UploadedData.Leakage == 1)
                {
                    tempDet = "*" + tempDet;
                }

                // Format 2 rows and Logger II rows keep the full hole string, so row and hole are
                // split out of it.
                if (_UploadedData.Format == 2 || _logger.LoggerType == EBSLoggerType.LoggerII)
                {
                    // Fired dets show the correct row ID and hole ID in the grid
                    string row;
                    string tag;
                    string end;

                    BaseHole.SplitHoleID(_UploadedData.HoleString ?? string.Empty, out row, out tag, out end);
                    rptEbsLogger.HoleID = end;
                    rptEbsLogger.RowID = row;
                }
                else if (_logger.LoggerType == EBSLoggerType.eEncoder || _logger.LoggerType == EBSLoggerType.eWebGen200Encoder)
                {
                    rptEbsLogger.HoleID = _UploadedData.HoleSubID;
                    rptEbsLogger.RowID = _UploadedData.RowID;
                }
                else
                {
                    rptEbsLogger.HoleID = _UploadedData.HoleID.ToString();
                    rptEbsLogger.RowID = _UploadedData.RowID?.Trim();
                }
               

                // Delay increment from the previous det
                if (lastdelay == -1)
                {
                    rptEbsLogger.Incr = " ";
                }
                else if ((_UploadedData.Delay - lastdelay) >= 0)
                {
                    rptEbsLogger.Incr = "+" + (_UploadedData.Delay - lastdelay);
                }
                else
                {
                    rptEbsLogger.Incr = (_UploadedData.Delay - lastdelay).ToString();
                }
                lastdelay = _UploadedData.Delay;

                _FilteredData.Add(rptEbsLogger);

                seqnum++;
            }
            return _FilteredData;
        }

        private List<RPTEBSLogger> MakeExportData(int _loggerId)
        {

            int seqnum = 1;
            SPUGLogger _logger = _Blast.GetEBSLeadin(_loggerId);
            // A logger with no detonators gives a null data source, which clears the grid.
            if (_logger.Count < 1)
            {
                return null;
            }

            List<RPTEBSLogger> _FilteredData = new List<RPTEBSLogger>();

            double lastdelay = -1;

            foreach (SPIkonDetUpData _LoggerData in _logger.DetData)
            {
                var _RPTDownloadPrint = new RPTEBSLogger
                {
                    ID = seqnum,
                    Seqnum = _LoggerData.SequenceNum + 1,
                    DetID = _LoggerData.DetID == ISResource.EBS_UNDEF_ID ? "?" : $"{_LoggerData.DetID:X8}"
                };

                if (_logger.LoggerType == EBSLoggerType.eEncoder || _logger.LoggerType == EBSLoggerType.eWebGen200Encoder)
                {
                    _RPTDownloadPrint.Status = _LoggerData.DetStatus != 0 ? EncoderData.WebGenStatus(_LoggerData) : _LoggerData.WgExceptionComment;
                    if (_LoggerData.DetID == ISResource.EBS_UNDEF_ID)
                        _RPTDownloadPrint.Flag = "";
                    _RPTDownloadPrint.Flag = _LoggerData.WgExceptionReason;
                }
                else if (_logger.LoggerType == EBSLoggerType.LoggerII)
                {
                    _RPTDownloadPrint.Status = _LoggerData.LoggerIIDetStatusSummary;
                    _RPTDownloadPrint.Flag = _LoggerData.LoggerIIDetFlagSummary;
                }
                else
                {
                    _RPTDownloadPrint.Flag = SPUGLogger.IkonFlag(_LoggerData.Flag);
                    if (_LoggerData.DetID != ISResource.EBS_UNDEF_ID && _LoggerData.Flag == 0xff)
                        _RPTDownloadPrint.Flag = "";
                    _RPTDownloadPrint.Status = SPUGLogger.IkonStatus(_LoggerData, _LoggerData.ProgramStatus,
                        _LoggerData.Format);
                    if (_LoggerData.Flag == 0xff ||
                        _LoggerData.Flag == 0x13 ||
                        _LoggerData.Flag == 0x12 ||
                        _LoggerData.Flag == 0x10 ||
                        _LoggerData.Flag == 0x11 ||
                        _LoggerData.Flag == 0x14)
                        _RPTDownloadPrint.Status = strResources.stNotTested;
                }

                if (_LoggerData.Format == 2) 
                {
                    string row;
                    string tag;
                    string end;
                    BaseHole.SplitHoleID(_LoggerData.HoleString ?? string.Empty, out row, out tag, out end);
                    _RPTDownloadPrint.HoleID = end;
                    _RPTDownloadPrint.RowID = row;
                }
                else
                {
                    string row;
                    string tag;
                    SPUGHole.SplitHoleID(_LoggerData.HoleString ?? string.Empty, out row, out tag);
                    _RPTDownloadPrint.HoleID = tag;
                    _RPTDownloadPrint.RowID = row;
                }
                _RPTDownloadPrint.Notes = "";

                if (_LoggerData.DetNum == 0)
                {
                    _RPTDownloadPrint.Detpos = strResources.stSurfaceAbbrev;
                }
                else
                {
                    _RPTDownloadPrint.Detpos = _LoggerData.DetNum.ToString();
                }
                _RPTDownloadPrint.Delay = _LoggerData.Delay;

                if (lastdelay == -1)
                {
                    _RPTDownloadPrint.Incr = " ";
                }
                else if ((_LoggerData.Delay - lastdelay) >= 0)
                {
                    _RPTDownloadPrint.Incr = "+" + (_LoggerData.Delay - lastdelay);
                }
                else
                {
                    _RPTDownloadPrint.Incr = (_LoggerData.Delay - lastdelay).ToString();
                }

                _RPTDownloadPrint.Seqnum = seqnum;
                _RPTDownloadPrint.DrxID = _LoggerData.DrxID;
                _RPTDownloadPrint.BoosterID = _LoggerData.BoosterID;
                _RPTDownloadPrint.Depth = _LoggerData.Depth;
                _RPTDownloadPrint.DeckNum = _LoggerData.DeckNum;
                _RPTDownloadPrint.DetPosition = (int) _LoggerData.Position;
                _RPTDownloadPrint.ChargeNum = _LoggerData.ChargeNum;

                lastdelay = _LoggerData.Delay;

                _FilteredData.Add(_RPTDownloadPrint);

                seqnum++;
            }

            return _FilteredData;
        }

        /// <summary>
        /// Returns 0 for null, empty or non-hex text. Example: "1A" gives 26. Parsing uses the
        /// current culture.
        /// </summary>
        private uint SafeGetHex(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return 0;
            }

            uint result;
            if (uint.TryParse(field, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result))
            {
                return result;
            }

            return 0;
        }

        /// <summary>
        /// Same as above but returns defaultValue on null, empty or non-hex text.
        /// </summary>
        private uint SafeGetHex(string field, uint defaultValue)
        {
            if (string.IsNullOrEmpty(field))
            {
                return defaultValue;
            }

            uint result;
            if (uint.TryParse(field, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out result))
            {
                return result;
            }

            return defaultValue;
        }
        #endregion

        private void btnExportWebGen_Click(object sender, EventArgs e)
        {
            string exportFileName;
            switch (GetExportFileName(out exportFileName))
            {
                case DialogResult.Yes:
                    // Yes appends rows with no header to an existing file. No writes a new file
                    // with the header.
                    File.AppendAllText(exportFileName, GetWebGenDeviceRecord(false));
                    break;
                case DialogResult.No:
                    try
                    {
                        File.WriteAllText(exportFileName, GetWebGenDeviceRecord(true));
                    }
                    catch (IOException)
                    {
                        XtraMessageBox.Show(ParentForm, Galmevo.SPUground.Properties.strResources.stWebGenExportFileInUse, Galmevo.SPUground.Properties.strResources.stError);
                    }
                    break;
           }
        }

        private string GetWebGenDeviceRecord(bool includeHeader)
        {
            var sb = new StringBuilder();
            if (includeHeader)
            {
                sb.AppendLine("\"Filename\",\"Mine\",\"Location\",\"Ring ID\",\"Hole ID\",\"Det ID\",\"DRX ID\",\"Hole type\",\"Logger\"");
            }
            // The record covers every logger in the list, not only the selected one.
            foreach (var item in cb_Loggers.Properties.Items)
            {
                int id = (item as ListItemHelper<int>).Payload;
                GetWebGenDeviceRecord(sb, id);
            }
            return sb.ToString();
        }

        private void GetWebGenDeviceRecord(StringBuilder sb, int _loggerId)
        {
            var logger = _Blast.GetEBSLeadin(_loggerId);

            foreach (var loggerData in logger.DetData)
            {
                string row;
                string tag;
                SPUGHole.SplitHoleID(loggerData.HoleString?? string.Empty, out row, out tag);
                var hole = _Blast.FindHoleByID(loggerData.HoleString);

                sb.AppendLine(string.Join(",", new[]
                {
                    "\"" + Path.GetFileName(BlastContext.Context.FileName) + "\"",
                    "\"" + BlastContext.Context.BlastHeader.Mine + "\"",
                    "\"" + BlastContext.Context.BlastHeader.Location + "\"",
                    row,
                    tag,
                    loggerData.DetID.ToString("X"),
                    loggerData.DrxID,
                    hole == null ? string.Empty : _Blast.HoleTypeNames[hole.HoleType],
                    _Blast.SPDefaultValues.EBSLoggerAbbrev(_loggerId)
                }));
            }
        }

        private DialogResult GetExportFileName(out string filename)
        {
            using (var dlg = new SaveFileDialog())
            {
                dlg.Title = Galmevo.SPUground.Properties.strResources.stExportWebGenDeviceRecord;
                dlg.DefaultExt = "csv";
                dlg.Filter = Utilities.BuildFilter(Galmevo.SPUground.Properties.strResources.stExportWebGenFileFilter, "*.csv", "*.txt");
                // Overwrite is confirmed by this method's own Yes/No/Cancel prompt. Yes means
                // append and No means replace.
                dlg.OverwritePrompt = false;

                if (dlg.ShowDialog(ParentForm) == DialogResult.OK)
                {
                    filename = dlg.FileName;
                    if (File.Exists(dlg.FileName))
                    {
                        return XtraMessageBox.Show(Galmevo.SPUground.Properties.strResources.stExportWebGenAppend, Galmevo.SPUground.Properties.strResources.stConfirmation, MessageBoxButtons.YesNoCancel);
                    }
                    else
                    {
                        // A file that does not exist yet is treated as No, so it is created with a
                        // header.
                        return DialogResult.No;
                    }
                }

                filename = string.Empty;
                return DialogResult.Cancel;
            }
        }
    }
}
