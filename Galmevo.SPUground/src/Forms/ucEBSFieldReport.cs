/*
 * Builds and edits a per-logger field report for the owning blast and holds the text uploaded from
 * a blaster. RefreshView sets the grid and labels for Unitronic or standard blasters, then calls
 * LoadBlastData to build one grid row per logger slot from Blast.EBSFieldReport.LoggerData and to
 * add up the totals. Edits made in the grid go back into LoggerData when the user leaves a row.
 * The print buttons build their own row lists and pass them to SPReporting. Blaster text comes
 * from the serial logger or a text file, is appended to BlasterStatus, and is scanned for a firing
 * time the user may accept.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Properties;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using Galmevo.SPReporting.Classes;
using QuateLio;
using System.Linq;
using System.IO.Ports;
using System.IO;
using System.Text.RegularExpressions;

namespace Galmevo.SPUground.Forms
{
    public partial class ucEBSFieldReport : DevExpress.XtraEditors.XtraUserControl, IDataView, Calnoza.WinForms.IucTranslationCheck
    {
        /// <summary>
        /// Returns null when the owner is not an SPUGBlast, and nearly every method reads through
        /// it, so DataOwner must be set before any load, refresh or click.
        /// </summary>
        private SPUGBlast Blast { get { return _Owner as SPUGBlast; } }

        public const string BLASTERSTATUS_REPORT_NAME = "EBSBlasterStatus";
        public const string UTBLASTERSTATUS_REPORT_NAME = "EBSBlasterStatusUni";

        private string _UniqueID = "EBS_FIELD_REPORT";
        private BaseEntityOwner _Owner;
        private ToolManager _ToolManager;
        /// <summary>
        /// Starts true so that the first visible RefreshView loads the data; Update sets it again
        /// when timing is invalidated.
        /// </summary>
        private bool _NeedsUpdate = true;

        /// <summary>
        /// Row list built by LoadBlastDataReport for the filled-in printout, kept apart from the
        /// grid's own list.
        /// </summary>
        private List<RPTEBSFieldReport> _LstFieldData;
        /// <summary>
        /// Rows for the blank printout, which carry only layout data.
        /// </summary>
        private List<RPTEBSFieldReport> _LstFieldData2;
        /// <summary>
        /// The list the grid is bound to; its row objects are the ones BeforeLeaveRow reads edits
        /// from.
        /// </summary>
        private List<RPTEBSFieldReport> _LstFieldBlastData;
        private bool _Blank;
        /// <summary>
        /// Running totals that LoadBlastData clears and refills; Update and RefreshView show
        /// whatever values they hold at that moment.
        /// </summary>
        private int _DesignDet_Tot;
        private int _ActualDets_Tot;
        private double _Harness_Tot;
        private double _Leakage1_Tot;
        private double _Leakage2_Tot;
        double _Errors1_Tot;
        double _Errors2_Tot;
        double _Errors3_Tot;
        double _Current_Tot;


        /// <summary>
        /// Finds "Fired: " after whitespace and captures the rest of that line. Because '.' also
        /// matches '\r', the capture can end in a carriage return, which is why the value is
        /// trimmed before parsing.
        /// </summary>
        Regex rgxFiringTime;

        public ucEBSFieldReport()
        {
            InitializeComponent();
            rgxFiringTime = new Regex(@"\sFired: (?<time>.+)\s",RegexOptions.IgnoreCase);
        }


        /// <summary>
        /// Fills the grid with exactly MaxEBSSupportedLoggers rows. A slot's row uses the data at
        /// the same index i in LoggerData, while the lead-in is looked up by the one-based number
        /// i+1.
        /// </summary>
        public void LoadBlastData()
        {
            _LstFieldBlastData = new List<RPTEBSFieldReport>();

            _DesignDet_Tot = 0;
            _ActualDets_Tot = 0;
            _Harness_Tot = 0;
            _Leakage1_Tot = 0;
            _Leakage2_Tot = 0;
            _Errors1_Tot = 0;
            _Errors2_Tot = 0;
            _Errors3_Tot = 0;
            _Current_Tot = 0;

            // Every slot produces a row whether or not a lead-in exists, so ID always equals the
            // slot index plus one; BeforeLeaveRow depends on that to find the matching LoggerData
            // entry.
            for (int i = 0; i < Blast.SPDefaultValues.MaxEBSSupportedLoggers(); i++)
            {
                var objLogger = Blast.GetEBSLeadin(i + 1);

                // When _Blank is true every slot takes the placeholder branch, even if it has a
                // lead-in.
                if (objLogger != null && !_Blank)
                {
                    var objData = Blast.EBSFieldReport.LoggerData[i];
                    string loggerId = Blast.SPDefaultValues.EBSLoggerAbbrev(objLogger.ID);

                    // Error counts are kept as strings. An empty string counts as zero, and any
                    // other text goes through int.Parse.
                    var numErrs3 = (objData.ErrorsBlast == "") ? 0 : int.Parse(objData.ErrorsBlast);
                    // Only the displayed row values are rounded. The totals below add the raw
                    // values, so two leakages of 0.14 show as 0.1 each while the total shows 0.28.
                    var curBlast = Math.Round(objData.Current, 1);

                    var numErrs2 = (objData.ErrorsFinal == "") ? 0 : int.Parse(objData.ErrorsFinal);
                    var timBlast = objData.TimeFinal;
                    var leakBlast = Math.Round(objData.LeakageFinal, 1);

                    var numErrs1 = (objData.ErrorsLogging == "") ? 0 : int.Parse(objData.ErrorsLogging);
                    var timPrior = objData.TimeLogging;
                    var leakPrior = Math.Round(objData.LeakageLogging, 1);

                    var numActDets = objData.ActualDets;

                    var infoLogger = new RPTEBSFieldReport
                    {
                        Errors3 = numErrs3,
                        Current = curBlast,

                        Time2 = timBlast,
                        Errors2 = numErrs2,
                        Leakage2 = leakBlast,

                        Time1 = timPrior,
                        Errors1 = numErrs1,
                        Leakage1 = leakPrior,

                        ActualDets = numActDets,
                        LoggerId = loggerId,
                        DesignDets = objLogger.DetData.Count,
                        Harness = objLogger.HarnessWireLength,
                        ID = i + 1,
                        LeadInWireLength = Math.Round(objLogger.LeadWireLength, 1),
                        DesignDetsStr = objLogger.DetData.Count.ToString()
                    };

                    // In this method the Harness value goes into the row unrounded; its grid
                    // column shows it with one decimal through the F1 display format.
                    _LstFieldBlastData.Add(infoLogger);

                    _DesignDet_Tot += objLogger.DetData.Count;
                    _ActualDets_Tot += numActDets;
                    _Harness_Tot += objLogger.HarnessWireLength;
                    _Leakage1_Tot += objData.LeakageLogging;
                    _Leakage2_Tot += objData.LeakageFinal;

                    _Errors1_Tot += objData.ErrorsLogging == "" ? 0 : double.Parse(objData.ErrorsLogging);
                    _Errors2_Tot += objData.ErrorsFinal == "" ? 0 : double.Parse(objData.ErrorsFinal);
                    _Errors3_Tot += objData.ErrorsBlast == "" ? 0 : double.Parse(objData.ErrorsBlast);
                    _Current_Tot += objData.Current;
                }
                else
                {
                    // A slot with no lead-in gets an all-zero row whose design-detonator text
                    // reads as not in use, and nothing is added to the totals.
                    string loggerId = Blast.SPDefaultValues.EBSLoggerAbbrev(i + 1);

                    var infoLogger = new RPTEBSFieldReport
                    {
                        Errors3 = 0,
                        Current = 0,
                        Time2 = "",
                        Errors2 = 0,
                        Leakage2 = 0,
                        Time1 = "",
                        Errors1 = 0,
                        Leakage1 = 0,

                        ActualDets = 0,
                        LoggerId = loggerId,
                        DesignDets = 0,
                        Harness = 0,
                        ID = i + 1,
                        LeadInWireLength = 0,
                        DesignDetsStr = strResources.stNotInUse
                    };

                    _LstFieldBlastData.Add(infoLogger);
                }
            }

            // Binding to a new list each time replaces all earlier rows, along with any edit not
            // yet written back.
            gridControl1.DataSource = _LstFieldBlastData;

            lbl_BlasterName.Text = DefaultValues.EBSBlasterModelNames(Blast.SPDefaultValues.EBSBlasterModel);
            lbl_DesignDets_Tot.Text = _DesignDet_Tot.ToString();
            lbl_ActualDets_Tot.Text = _ActualDets_Tot.ToString();
            // Only the harness total gets a fixed one-decimal format and a length unit, so 12.345
            // is shown as "12.3" followed by the unit; the other totals use the default ToString.
            lbl_Harness_Tot.Text = string.Format("{0:0.0}", _Harness_Tot) + UnitsMgr.UnitStr(UnitType.Length);
            lbl_Leakage1_Tot.Text = _Leakage1_Tot.ToString();
            lbl_Leakage2_Tot.Text = _Leakage2_Tot.ToString();
            lbl_Current_Tot.Text = _Current_Tot.ToString();

            // When no status is stored the memo keeps whatever text it already had. NUL characters
            // are removed before the text is shown.
            if (!string.IsNullOrEmpty(Blast.EBSFieldReport.BlasterStatus))
            {
                memo_UploadReport.Text = Blast.EBSFieldReport.BlasterStatus.Replace("\0","");
            }
            
            memoEdit1.Text = Blast.EBSFieldReport.FieldComments;
        }

        /// <summary>
        /// Builds the same per-slot rows as LoadBlastData for printing, with two differences:
        /// Harness is rounded to one decimal and unused slots get an empty design-detonator string.
        /// The grid is left alone.
        /// </summary>
        public void LoadBlastDataReport()
        {
            _LstFieldData = new List<RPTEBSFieldReport>();

            for (int i = 0; i < Blast.SPDefaultValues.MaxEBSSupportedLoggers(); i++)
            {
                var objLogger = Blast.GetEBSLeadin(i+1);

                if (objLogger != null && !_Blank)
                {
                    var objData = Blast.EBSFieldReport.LoggerData[i];
                    string loggerId = Blast.SPDefaultValues.EBSLoggerAbbrev(objLogger.ID);

                    var numErrs3 = (objData.ErrorsBlast == "") ? 0 : int.Parse(objData.ErrorsBlast);
                    var curBlast = Math.Round(objData.Current, 1);

                    var numErrs2 = (objData.ErrorsFinal == "") ? 0 : int.Parse(objData.ErrorsFinal);
                    var timBlast = objData.TimeFinal;
                    var leakBlast = Math.Round(objData.LeakageFinal, 1);

                    var numErrs1 = (objData.ErrorsLogging == "") ? 0 : int.Parse(objData.ErrorsLogging);
                    var timPrior = objData.TimeLogging;
                    var leakPrior = Math.Round(objData.LeakageLogging, 1);

                    var numActDets = objData.ActualDets;

                    var infoLogger = new RPTEBSFieldReport
                    {
                        Errors3 = numErrs3,
                        Current = curBlast,

                        Time2 = timBlast,
                        Errors2 = numErrs2,
                        Leakage2 = leakBlast,

                        Time1 = timPrior,
                        Errors1 = numErrs1,
                        Leakage1 = leakPrior,

                        ActualDets = numActDets,
                        LoggerId = loggerId,
                        DesignDets = objLogger.DetData.Count,
                        Harness = Math.Round(objLogger.HarnessWireLength,1),
                        ID = i + 1,
                        LeadInWireLength = Math.Round(objLogger.LeadWireLength,1),
                        DesignDetsStr = objLogger.DetData.Count.ToString()
                    };

                    _LstFieldData.Add(infoLogger);

                    _DesignDet_Tot += objLogger.DetData.Count;
                    _ActualDets_Tot += numActDets;
                    _Harness_Tot += objLogger.HarnessWireLength;
                    _Leakage1_Tot += objData.LeakageLogging;
                    _Leakage2_Tot += objData.LeakageFinal;

                    _Errors1_Tot += objData.ErrorsLogging == "" ? 0 : double.Parse(objData.ErrorsLogging);
                    _Errors2_Tot += objData.ErrorsFinal == "" ? 0 : double.Parse(objData.ErrorsFinal);
                    _Errors3_Tot += objData.ErrorsBlast == "" ? 0 : double.Parse(objData.ErrorsBlast);
                    _Current_Tot += objData.Current;
                }
                else
                {
                    string loggerId = Blast.SPDefaultValues.EBSLoggerAbbrev(i+1);

                    var infoLogger = new RPTEBSFieldReport
                    {
                        Errors3 = 0,
                        Current = 0,
                        Time2 = "",
                        Errors2 = 0,
                        Leakage2 = 0,
                        Time1 = "",
                        Errors1 = 0,
                        Leakage1 = 0,

                        ActualDets = 0,
                        LoggerId = loggerId,
                        DesignDets = 0,
                        Harness = 0,
                        ID = i + 1,
                        LeadInWireLength = 0,
                        DesignDetsStr = ""
                    };

                    _LstFieldData.Add(infoLogger);
                }
            }
        }

        /// <summary>
        /// Does nothing unless the text has a "Fired:" value that DateTime.TryParse accepts under
        /// the current culture. Even then the editors change only if the user answers Yes.
        /// </summary>
        private void UpdateFiringTimeFromBlasterData(string blasterData) {
            if (!string.IsNullOrWhiteSpace(blasterData)) {
                Match firingTimeMatch = rgxFiringTime.Match(blasterData);
                if (firingTimeMatch.Success) {
                    DateTime firingTime;
                    if (DateTime.TryParse(firingTimeMatch.Groups["time"].Value.Trim(),out firingTime)) {
                        if (MessageBoxEnh.Show(base.ParentForm,
                            String.Format(strResources.stUpdateFiringTimeFromBlasterData,firingTime),
                            strResources.stUpdateFiringTimeFromBlasterDataCaption,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.Yes) {
                            // Setting the date and then the time fires both EditValueChanged
                            // handlers, and each one rebuilds Blast.BlastHeader.FiringTime from
                            // the two editors.
                            this.datFiringDate.DateTime = firingTime.Date;
                            this.timFiringTime.Time = firingTime;
                        }
                    }
                }
            }
        }

        #region IDataView Members

        public string UniqueID
        {
            get
            {
                return _UniqueID;
            }
            set
            {
                _UniqueID = value;
            }
        }
        [Browsable(false)]
        public IEntityOwner DataOwner
        {
            get
            {
                return _Owner;
            }
            set
            {
                // This is a direct cast, so an owner that is not a BaseEntityOwner throws
                // InvalidCastException rather than giving null.
                _Owner = (BaseEntityOwner)value;
            }
        }
        [Browsable(false)]
        public ToolManager ToolManager
        {
            get
            {
                return _ToolManager;
            }
            set
            {
                _ToolManager = value;
            }
        }
        /// <summary>
        /// Responds only to timing invalidation. It redraws the labels from the totals cached by
        /// the last load and marks the view for a full reload on the next RefreshView.
        /// </summary>
        public void Update(IInvalidationSet mask)
        {
            if (mask.IsInvalid(SPInvalidationSet.INVLD_TIMING))
            {
                _NeedsUpdate = true;

                lbl_DesignDets_Tot.Text = _DesignDet_Tot.ToString();
                lbl_ActualDets_Tot.Text = _ActualDets_Tot.ToString();
                // Unlike LoadBlastData, this harness text has no fixed format and no unit.
                lbl_Harness_Tot.Text = _Harness_Tot.ToString();
                lbl_Leakage1_Tot.Text = _Leakage1_Tot.ToString();
                lbl_Leakage2_Tot.Text = _Leakage2_Tot.ToString();
                lbl_Current_Tot.Text = _Current_Tot.ToString();

                memoEdit1.Text = Blast.EBSFieldReport.FieldComments;
            }
        }

        /// <summary>
        /// Does nothing while the control is hidden or already current. A hidden control that gets
        /// invalidated therefore reloads the first time it is refreshed while visible.
        /// </summary>
        public void RefreshView()
        {
            if (_NeedsUpdate && Visible)
            {
                if (Blast.SPDefaultValues.IsUnitronic())
                {
                    tab_LoggerRpt.Text = strResources.stScannerReport;
                    tab_Logger.TabPages[2].PageVisible = true;

                    lbl_TestsFiring.Text = strResources.stPriorFiring;
                    lbl_TestWiring.Text = strResources.stAfterHarness;

                    // Column indexes follow the AddRange order in InitializeComponent, where 8 is
                    // Leakage2 and 9 to 11 are Errors2, Time2 and Current. In Unitronic mode
                    // column 8 is rebound to the Current field and 9 to 11 are hidden, so
                    // reordering the columns in the designer changes which fields these lines
                    // affect.
                    gridView1.Columns[8].Caption = strResources.stCurrent;
                    gridView1.Columns[8].FieldName = "Current";

                    gridView1.Columns[9].Visible = false;
                    gridView1.Columns[10].Visible = false;
                    gridView1.Columns[11].Visible = false;

                    lbl_Current_Tot.Visible = false;
                    labelControl4.Visible = false;
                }
                else
                {
                    tab_LoggerRpt.Text = strResources.stLoggerReport;
                    lbl_TestsFiring.Text = strResources.stPriorFiring;
                    lbl_TestWiring.Text = strResources.stAfterWiring;

                    tab_Logger.TabPages[2].PageVisible = true;

                    // Puts column 8 back to Leakage2 and shows 9 to 11 again, undoing the
                    // Unitronic changes whenever the blaster model changes.
                    gridView1.Columns[8].Caption = strResources.stLeakage;
                    gridView1.Columns[8].FieldName = "Leakage2";

                    gridView1.Columns[9].Visible = true;
                    gridView1.Columns[10].Visible = true;
                    gridView1.Columns[11].Visible = true;

                    lbl_Current_Tot.Visible = true;
                    labelControl4.Visible = true;
                }

                // The flag is cleared before loading, so if LoadBlastData throws, the view is not
                // retried until Update marks it again.
                _NeedsUpdate = false;

                lbl_BlasterName.Text = DefaultValues.EBSBlasterModelNames(Blast.SPDefaultValues.EBSBlasterModel);

                if (Blast.BlastHeader.FiringTime != null)
                {
                    // These assignments fire the editors' change handlers, which write FiringTime
                    // back with the seconds dropped.
                    datFiringDate.DateTime = Blast.BlastHeader.FiringTime.Value;
                    timFiringTime.Time = Blast.BlastHeader.FiringTime.Value;
                }

                // These labels show the previous totals for a moment; LoadBlastData below
                // recomputes the totals and writes the labels again.
                lbl_DesignDets_Tot.Text = _DesignDet_Tot.ToString();
                lbl_ActualDets_Tot.Text = _ActualDets_Tot.ToString();
                lbl_Harness_Tot.Text = _Harness_Tot.ToString();
                lbl_Leakage1_Tot.Text = _Leakage1_Tot.ToString();
                lbl_Leakage2_Tot.Text = _Leakage2_Tot.ToString();
                lbl_Current_Tot.Text = _Current_Tot.ToString();
                memoEdit1.Text = Blast.EBSFieldReport.FieldComments;
                
                // Shows the COM port stored under "General/ComPort" in the user settings, or 2
                // when none is stored.
                labelControl8.Text = String.Format(strResources.stSelectedComPort, (AppUtils.UserData.asInteger("General/ComPort", 2)));

                LoadBlastData();

            }


        }

        #endregion



        /// <summary>
        /// Copies the focused row's values back into the LoggerData entry at ID-1. Error counts are
        /// turned back into strings and the field comments are saved as well. Placeholder rows pass
        /// the bounds check too, so their zeros and empty times are written back.
        /// </summary>
        private void gridView1_BeforeLeaveRow(object sender, DevExpress.XtraGrid.Views.Base.RowAllowEventArgs e)
        {

            int row = 0;

            var info = gridView1.GetRow(gridView1.FocusedRowHandle) as RPTEBSFieldReport;
            row = Convert.ToInt32(info.ID-1);

            if (row >= 0 && row < Blast.EBSFieldReport.LoggerData.Count)
            {
                Blast.EBSFieldReport.LoggerData[row].ActualDets = info.ActualDets;
                Blast.EBSFieldReport.LoggerData[row].LeakageLogging = info.Leakage1;
                Blast.EBSFieldReport.LoggerData[row].ErrorsLogging = info.Errors1.ToString();
                Blast.EBSFieldReport.LoggerData[row].TimeLogging = info.Time1;
                Blast.EBSFieldReport.LoggerData[row].LeakageFinal = info.Leakage2;
                Blast.EBSFieldReport.LoggerData[row].ErrorsFinal = info.Errors2.ToString();
                Blast.EBSFieldReport.LoggerData[row].TimeFinal = info.Time2;
                Blast.EBSFieldReport.LoggerData[row].Current = info.Current;
                Blast.EBSFieldReport.LoggerData[row].ErrorsBlast = info.Errors3.ToString();


                Blast.EBSFieldReport.FieldComments = memoEdit1.Text;

                // This only reloads when _NeedsUpdate was set elsewhere; otherwise RefreshView
                // returns without recomputing the totals.
                RefreshView();
            }

        }

        private void btn_FieldRptPrint_Click(object sender, EventArgs e)
        {
            SPReporting spRpt = new SPReporting();
            LoadBlastDataReport();
            spRpt.DoEBSFieldReport(Blast, _LstFieldData);
        }

        /// <summary>
        /// Every slot gets a row with only its identity, detonator count and wire lengths. All
        /// measured fields keep the defaults of RPTEBSFieldReport.
        /// </summary>
        private void btn_FieldRptPrintBlank_Click(object sender, EventArgs e)
        {
            _LstFieldData2 = new List<RPTEBSFieldReport>();

            for (int i = 0; i < Blast.SPDefaultValues.MaxEBSSupportedLoggers(); i++)
            {
                var objLogger = Blast.GetEBSLeadin(i + 1);

                if (objLogger != null) 
                {
                    var objData = Blast.EBSFieldReport.LoggerData[i];

                    var infoLogger = new RPTEBSFieldReport()
                    {
                        LoggerId = Blast.SPDefaultValues.EBSLoggerAbbrev(i + 1).ToString(),
                        DesignDets = objLogger.DetData.Count,
                        Harness = Convert.ToDouble(string.Format("{0:0.0}", objLogger.HarnessWireLength)),
                        ID = i + 1,
                        LeadInWireLength = Convert.ToDouble(string.Format("{0:0.0}", objLogger.LeadWireLength))
                    };

                    _LstFieldData2.Add(infoLogger);
                }
                else
                {
                    var infoLogger = new RPTEBSFieldReport()
                    {
                        LoggerId = Blast.SPDefaultValues.EBSLoggerAbbrev(i + 1).ToString(),
                        DesignDets = 0,
                        Harness = 0,
                        ID = i + 1,
                        LeadInWireLength = 0
                    };

                    _LstFieldData2.Add(infoLogger);
                }
            }

            SPReporting spRpt = new SPReporting();
            spRpt.DoEBSFieldReport(Blast, _LstFieldData2);
        }

        /// <summary>
        /// Wired to btn_PrintUploaded. It puts the whole stored blaster text into a single report
        /// record and picks the report layout by blaster type.
        /// </summary>
        private void btn_StatusRptPrint_Click(object sender, EventArgs e)
        {
            List<RPTEBSBlasterStatus> _LstFieldData = new List<RPTEBSBlasterStatus>();
            RPTEBSBlasterStatus fieldData = new RPTEBSBlasterStatus();
            if (!string.IsNullOrEmpty(Blast.EBSFieldReport.BlasterStatus))
            {
                fieldData.Status = Blast.EBSFieldReport.BlasterStatus.Replace("\0", "");
            }
            else
            {
                fieldData.Status = "";
            }
            _LstFieldData.Add(fieldData);
            SPReporting spRpt = new SPReporting();
            if (Blast.SPDefaultValues.IsUnitronic())
            {
                spRpt.DoEBSStatusReport(Blast, _LstFieldData, UTBLASTERSTATUS_REPORT_NAME);
            }
            else
            {
                spRpt.DoEBSStatusReport(Blast, _LstFieldData, BLASTERSTATUS_REPORT_NAME);
            }
        }

        /// <summary>
        /// Clipboard.SetText rejects empty text, and the guard skips that case. Here NUL characters
        /// become spaces, whereas the memo and the report remove them.
        /// </summary>
        private void btn_CopyUploaded_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Blast.EBSFieldReport.BlasterStatus))
            {
                Clipboard.SetText(Blast.EBSFieldReport.BlasterStatus.Replace('\0',' '));
            }
        }

        /// <summary>
        /// Clears the stored status as well as the memo, so later uploads and attached files start
        /// a new log.
        /// </summary>
        private void btn_BlastClear_Click(object sender, EventArgs e)
        {
            Blast.EBSFieldReport.BlasterStatus = "";
            memo_UploadReport.Text = "";
            memo_UploadReport.Refresh();
        }

        /// <summary>
        /// Returns true when the row's Harness cell is the text "?", and for such rows
        /// ShowingEditor cancels every cell editor.
        /// </summary>
        bool IsActiveLogger(DevExpress.XtraGrid.Views.Grid.GridView view, int row)
        {
            DevExpress.XtraGrid.Columns.GridColumn cHarness = view.Columns["Harness"];
            string cValue = view.GetRowCellValue(row, cHarness).ToString();
            return cValue == "?";
        }

        private void gridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            e.Cancel = IsActiveLogger(view, view.FocusedRowHandle);
        }

        /// <summary>
        /// The outer catch covers creating and disposing the SPLogger and reports a port error. The
        /// inner catch covers the read itself and shows the exception message. Both only show a
        /// message box, and text appended before a failure stays in place.
        /// </summary>
        private void btn_Upload_Print_Click(object sender, EventArgs e)
        {
            // A null port name goes to the SPLogger constructor; the port it then uses is whatever
            // SPLogger.PortName() reports in the messages.
            const string n_com = null;
            try
            {
                using (SPLogger GetData = new SPLogger(Handshake.None, n_com))
                {
                    try
                    {
                        Calnoza.WinForms.MessageBoxEnh.Show(
                            string.Format(strResources.stStartBlasterDump, SPLogger.PortName()),
                            strResources.stEBSUpload);

                        memo_UploadReport.Text += strResources.stStartedUpload + Environment.NewLine;
                        string str = GetData.ReadBlasterPrint();
                        str = str?.Replace("\0", "");
                        
                        // The stored status gets the same start and finish markers as the memo, so
                        // the two stay in step while the memo is not edited elsewhere.
                        Blast.EBSFieldReport.BlasterStatus += strResources.stStartedUpload + Environment.NewLine + str + Environment.NewLine +
                                                            strResources.stFinishedUpload + Environment.NewLine;

                        memo_UploadReport.Text += str;
                        memo_UploadReport.Text += strResources.stFinishedUpload + Environment.NewLine;

                        Calnoza.WinForms.MessageBoxEnh.Show(
                            String.Format(strResources.stFinishBlasterDump, str.Length),
                            strResources.stEBSUpload);

                        // Runs after both messages are shown, so the firing-time question comes
                        // last.
                        UpdateFiringTimeFromBlasterData(str);

                    }
                    catch (System.Exception Ex)
                    {
                        Calnoza.WinForms.MessageBoxEnh.Show(Ex.Message, strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch
            {
                Calnoza.WinForms.MessageBoxEnh.Show(string.Format(strResources.stLoggerComError, SPLogger.PortName()), strResources.stEBSUpload, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void dateEdit1_EditValueChanged(object sender, EventArgs e)
        {
            // Keeps only the date from the date editor and then adds the hour and minute from the
            // time editor, so a time of 14:37:52 is stored as 14:37:00 on the chosen date. The
            // time handler below does the same, so a change in either editor gives the same
            // result.
            this.Blast.BlastHeader.FiringTime = this.datFiringDate.DateTime.Date;
            this.Blast.BlastHeader.FiringTime = this.Blast.BlastHeader.FiringTime.Value.AddHours(this.timFiringTime.Time.Hour);
            this.Blast.BlastHeader.FiringTime = this.Blast.BlastHeader.FiringTime.Value.AddMinutes(this.timFiringTime.Time.Minute);
        }

        private void timeEdit1_EditValueChanged(object sender, EventArgs e)
        {
            this.Blast.BlastHeader.FiringTime = this.datFiringDate.DateTime.Date;
            this.Blast.BlastHeader.FiringTime = this.Blast.BlastHeader.FiringTime.Value.AddHours(this.timFiringTime.Time.Hour);
            this.Blast.BlastHeader.FiringTime = this.Blast.BlastHeader.FiringTime.Value.AddMinutes(this.timFiringTime.Time.Minute);
        }

        #region IucTranslationCheck Members

        public int GetNumTranslationViews() {
            // Three views, one for each tab page, so ShowTranslationView can be given indexes 0 to
            // 2.
            return 3;
        }

        /// <summary>
        /// Makes the specified view visible
        /// </summary>
        /// <param name="view">Index between 0 and GetNumTranslationViews()-1 that defines the specific view.</param>
        public void ShowTranslationView(int view) {
            this.tab_Logger.SelectedTabPageIndex = view;
        }

        #endregion

        /// <summary>
        /// Appends the chosen file, read whole as UTF-8, under a header naming the file, to both
        /// the memo and the stored status. It then scans the text for a firing time as an upload
        /// does.
        /// </summary>
        private void btnAddTextFile_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = Utilities.BuildFilterAllFiles(strResources.stTextFiles, "*.txt");
            DialogResult res = openFileDialog1.ShowDialog();
            if (res != DialogResult.OK)
                return;

            try
            {
                using (StreamReader str = new StreamReader(openFileDialog1.FileName, Encoding.UTF8))
                {
                    string textToAdd = str.ReadToEnd();
                    memo_UploadReport.Text += string.Format(strResources.stAttachedFile,Path.GetFileName(openFileDialog1.FileName)) + Environment.NewLine + textToAdd + Environment.NewLine;
                    Blast.EBSFieldReport.BlasterStatus += string.Format(strResources.stAttachedFile, Path.GetFileName(openFileDialog1.FileName)) + Environment.NewLine + textToAdd + Environment.NewLine;

                    UpdateFiringTimeFromBlasterData(textToAdd);

                }
            }
            catch
            {
                // This catch also catches exceptions from the firing-time prompt, which are
                // reported as a file read error after the text has already been appended.
                MessageBoxEnh.Show(string.Format(strResources.stAttachReadError, openFileDialog1.FileName),
                    strResources.stAttachFile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
    }
}
