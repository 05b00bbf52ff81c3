/*
 * Lets the user pick report templates from a grid, fetch only the data those reports need, and
 * then preview or print them. Execute brackets the modal dialog with the generator's reporting
 * session. Load builds a ReportCache of the Reports folder and binds it to the grid, and a file
 * watcher refreshes that cache when files change. Fetched data collections build up in
 * _DataObjects across preview and print clicks. They are discarded when the selection-mode radio
 * changes and disposed when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using Calnoza.Utils;
using Calnoza.WinForms;
using Galmevo.SPReporting.Classes;
using SHOTPlus.Services;

namespace Galmevo.SPReporting.Forms
{
    public partial class frmSelectReportDlg : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
    {
        #region Initialisation
        /// <summary>
        /// Created in the constructor; window size and position are only restored in Load and only
        /// saved on closing.
        /// </summary>
        UserInterfacePrefsMgr _UIPrefs;
        /// <summary>
        /// Grid data source, built by LoadFiles from the culture filter and re-read in place by
        /// ReportFilesChanged.
        /// </summary>
        ReportCache _Cache;
        /// <summary>
        /// Set by ShowTranslationView so that Load returns before any cache, selector or watcher
        /// setup.
        /// </summary>
        bool _TranslateChk;

        IReportDataGenerator _DataGenerator;
        /// <summary>
        /// Set once a fetch with no source names has run; after that FetchData does nothing until
        /// radioSelection resets it.
        /// </summary>
        bool _AllDataFetched;
        /// <summary>
        /// Check-mark selection over gridView1; preview, print and double-click all read or change
        /// selection through it rather than the view's own row selection.
        /// </summary>
        XtraGridCheckSelection _Selector;

        // Data fetched from SHOT+ using the reporting program
        public IReportDataGenerator DataGenerator { get { return _DataGenerator; } set { _DataGenerator = value; } }

        // Call this to start the user's report selection and printing
        public static void Execute(IWin32Window parent, IReportDataGenerator generator)
        {
            // The generator's session is opened before ShowDialog and closed after it returns, so
            // every fetch made from the dialog happens inside one session.
            using (frmSelectReportDlg dlg = new frmSelectReportDlg())
            {
                dlg._DataGenerator = generator;
                generator.BeginReportingSession();
                dlg.ShowDialog(parent);
                generator.EndReportingSession();
            }
        }

        // Call this overload start the user's report selection and printing, with a specific report name to select
        public static void Execute(IWin32Window parent, IReportDataGenerator generator, string reportName)
        {
            using (frmSelectReportDlg dlg = new frmSelectReportDlg())
            {
                dlg._DataGenerator = generator;
                generator.BeginReportingSession();
                // Read in Load to preselect this report; the default empty string preselects
                // nothing.
                dlg._ReportToSelect = reportName;
                dlg.ShowDialog(parent);
                generator.EndReportingSession();
            }
        }

        /// <summary>
        /// Data collections owned by this form; each is disposed on closing and whenever the
        /// selection mode changes.
        /// </summary>
        List<ReportDataCollection> _DataObjects = new List<ReportDataCollection>();
        /// <summary>
        /// Data source names already requested, so a source shared by several selected reports is
        /// fetched only once.
        /// </summary>
        List<string> _DataFetched = new List<string>();

        string _ReportToSelect = "";

        public frmSelectReportDlg()
        {
            InitializeComponent();

            _UIPrefs = new UserInterfacePrefsMgr(this); // Add in resizing and size/pos memory
        }

        // Implement the IFormTranslationCheck interface to handle translation checking.
        // This dialog has a single view.
        public int GetNumTranslationViews()
        {
            return 1;
        }

        public void ShowTranslationView(int view)
        {
            // Showing the form with this flag set displays its layout without loading reports or
            // starting the watcher.
            _TranslateChk = true;
            Show();
        }

        void IFormTranslationCheck.Hide()
        {
            Hide();
        }

        void IFormTranslationCheck.Close()
        {
            Close();
        }

        Point IFormTranslationCheck.Location { get { return Location; } set { Location = value; } }
        #endregion

        #region Form Loading &Unloading
        private void frmSelectReportDlg_Load(object sender, EventArgs e)
        {
            if (_TranslateChk)
                return; // Don't do anything else if this form is only shown for a translation check...

            _UIPrefs.RememberForm(Calnoza.WinForms.UIPrefsFormResize.AllowResize);

            // The selector must exist before SetSelected, which checks a row through it.
            _Selector = new XtraGridCheckSelection(gridView1);

            // Load the report files, display their names/descriptions and preselect one if requested
            LoadFiles();
            SetSelected(_ReportToSelect);

            // Puts the selector's check-mark column first in the grid.
            _Selector.CheckMarkColumn.VisibleIndex = 0;
            // The watcher's Filter, SynchronizingObject and handlers are set in the designer;
            // events are raised on the form's thread.
            fileSystemWatcher1.Path = AppUtils.GetAppDataSubfolder("Reports");
            fileSystemWatcher1.EnableRaisingEvents = true;
            gridView1.BestFitColumns();
        }

        private void frmSelectReportDlg_Shown(object sender, EventArgs e)
        {
            AnalyticsService.Instance.TrackFormView(this);
        }

        private void frmSelectReportDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Dispose every fetched collection before saving preferences and stopping the watcher.
            foreach (ReportDataCollection data in _DataObjects)
                data.Dispose();
            _UIPrefs.Save();
            fileSystemWatcher1.EnableRaisingEvents = false;
        }
        #endregion

        #region Setup
        void SetSelected(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return;

            // Returns the report's position in the cache list, or -1 when it is not found; that
            // position is turned into a grid row handle to check the row.
            int pos = _Cache.IndexOfItem(filename);
            if (pos == -1)
                return;

            _Selector.SelectRow(gridView1.GetRowHandle(pos), true);
        }

        void LoadFiles()
        {
            string CurrentCulture = "";
            // An empty culture string is what the all-cultures mode passes to the cache.
            if (!chkAllCultures.Checked)
                CurrentCulture = QuateLio.LocalizationMgr.CurrentCultureName;

            _Cache = new ReportCache(CurrentCulture);
            // Sorted by description, then culture, before binding, so the grid starts in that
            // order.
            _Cache.Reports.Sort(new DynamicComparer<ReportCacheItem>("Description ASC, Culture ASC"));
            gridReports.DataSource = _Cache.Reports;
        }

        void ReportFilesChanged()
        {
            // Updates the cache's own list, which is already the data source, so only a refresh of
            // the grid is needed.
            _Cache.Update();
            gridReports.RefreshDataSource();
        }

        /// <summary>
        /// All four watcher events lead to the same full refresh of the report list.
        /// </summary>
        private void fileSystemWatcher1_Changed(object sender, FileSystemEventArgs e)
        {
            ReportFilesChanged();
        }

        private void fileSystemWatcher1_Created(object sender, FileSystemEventArgs e)
        {
            ReportFilesChanged();
        }

        private void fileSystemWatcher1_Deleted(object sender, FileSystemEventArgs e)
        {
            ReportFilesChanged();
        }

        private void fileSystemWatcher1_Renamed(object sender, RenamedEventArgs e)
        {
            ReportFilesChanged();
        }
        #endregion

        #region Event Handlers
        private void chkAllCultures_CheckedChanged(object sender, EventArgs e)
        {
            // Changes the filter on the existing cache instead of rebuilding it, then sorts by
            // name, then culture.
            if (chkAllCultures.Checked)
                _Cache.Culture = "";
            else
                _Cache.Culture = QuateLio.LocalizationMgr.CurrentCultureName;
            _Cache.Reports.Sort(new DynamicComparer<ReportCacheItem>("Name ASC, Culture ASC"));
            gridReports.RefreshDataSource();
        }
        #endregion

        // Real functions
        ReportCacheItem SelectedReport()
        {
            // Returns null when no row has focus or when the focused row is not a ReportCacheItem.
            if (gridView1.FocusedRowHandle == GridControl.InvalidRowHandle)
                return null;
            return gridView1.GetRow(gridView1.FocusedRowHandle) as ReportCacheItem;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        void FetchData(List<string> sourceNames)
        {
            // Nothing to do once everything is fetched or when no generator is attached.
            if (_AllDataFetched || _DataGenerator == null)
                return;

            // A null list asks the generator for all sources in one call and marks everything
            // fetched.
            if (sourceNames == null) // Fetch any data that hasn't already been fetched...
            {
                _AllDataFetched = true;
                _DataGenerator.GetReportDataSources(null, _DataObjects, (ReportSelection)radioSelection.SelectedIndex, null, checkDescending.Checked);
            }
            else
                foreach (string dataSource in sourceNames)
                    if (!_DataFetched.Contains(dataSource))
                    {
                        // The name is recorded before the call, so later reports using the same
                        // source skip it.
                        _DataFetched.Add(dataSource);
                        // Each call adds its results to _DataObjects, using the current radio
                        // index as the ReportSelection and the descending check box.
                        _DataGenerator.GetReportDataSources(dataSource, _DataObjects, (ReportSelection)radioSelection.SelectedIndex, null, checkDescending.Checked);
                    }
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            // With nothing checked the user is prompted and nothing is fetched.
            if (_Selector.SelectedCount == 0)
            {
                MessageBoxEnh.Show(Properties.strResources.stPlsPickReports);
                return;
            }

            using (frmProgressBar prog = new frmProgressBar())
            {
                prog.IsMarquee = true;
                prog.CanCancel = false;
                prog.FormCaption = Properties.strResources.stPreparingReport;
                prog.Show(this);
                // Lets the marquee window paint before the fetch loop blocks the UI thread.
                Application.DoEvents();

                // Fetch the data items required
                for (int i = 0; i < _Selector.SelectedCount; i++)
                {
                    ReportCacheItem Report = _Selector.GetSelectedRow(i) as ReportCacheItem;
                    FetchData(Report.DataSources);
                }
                // The progress window closes at the end of the using block, before the preview
                // opens.
                Application.DoEvents();
            }

            // Turn the selections into filenames
            List<string> filenames = new List<string>();
            for (int i = 0; i < _Selector.SelectedCount; i++)
            {
                ReportCacheItem Report = _Selector.GetSelectedRow(i) as ReportCacheItem;
                // The report key is name, a dot, then culture; for example, name "Summary" with
                // culture "en" gives "Summary.en".
                filenames.Add(Report.Name + "." + Report.Culture);

                AnalyticsService.Instance.TrackEvent("ReportPreviewed", new Dictionary<string, string> {
                    { "Name", Report.Name },
                    { "Culture", Report.Culture },
                    { "Filename", Path.GetFileName(Report.FileName) },
                    { "IsCustom", Report.User.ToString() }
                }, null);
            }

            // All fetched collections are passed, not only those for the selected reports.
            Reporting.Instance.PreviewReports(_DataObjects, filenames);
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (_Selector.SelectedCount == 0)
            {
                MessageBoxEnh.Show(Properties.strResources.stPlsPickReports);
                return;
            }

            // Fetch the data items required
            for (int i = 0; i < _Selector.SelectedCount; i++)
            {
                ReportCacheItem Report = _Selector.GetSelectedRow(i) as ReportCacheItem;
                // Print fetches data the same way as Preview but shows no progress window.
                FetchData(Report.DataSources);
            }

            // Set blast comment...if any
            foreach (ReportDataCollection rdc in _DataObjects)
                if (rdc.Name == "RPTHeader")
                {
                    // The typed text becomes the comment of the first header item in each
                    // collection named "RPTHeader"; empty or mistyped collections are skipped.
                    List<RPTHeader> Header = rdc.Data as List<RPTHeader>;
                    if ((Header != null) && (Header.Count > 0))
                        Header[0].Comment = editComment.Text;
                }

            // Turn the selections into filenames
            List<string> filenames = new List<string>();
            for (int i = 0; i < _Selector.SelectedCount; i++)
            {
                ReportCacheItem Report = _Selector.GetSelectedRow(i) as ReportCacheItem;
                filenames.Add(Report.Name + "." + Report.Culture);

                AnalyticsService.Instance.TrackEvent("ReportPrinted", new Dictionary<string, string> {
                    { "Name", Report.Name },
                    { "Culture", Report.Culture },
                    { "Filename", Path.GetFileName(Report.FileName) },
                    { "IsCustom", Report.User.ToString() }
                }, null);
            }

            Reporting.Instance.PrintReports(_DataObjects, filenames);
        }

        /// <summary>
        /// Fills the comment box with the comment from the current blast header context.
        /// </summary>
        private void btnCopyComment_Click(object sender, EventArgs e)
        {
            editComment.Text = Galmevo.CommonDesign.BlastContext.Context.BlastHeader.Comment;
        }

        private void gridView1_DoubleClick(object sender, EventArgs e)
        {
            MouseEventArgs mouseEvent = e as MouseEventArgs;
            // Works out which cell was under the double-click, so that clicks outside row cells do
            // nothing.
            GridHitInfo hitInfo = gridView1.CalcHitInfo(mouseEvent.Location);
            if (hitInfo.InRowCell)
                _Selector.InvertRowSelection(hitInfo.RowHandle);
        }

        /// <summary>
        /// A different selection mode makes earlier fetches stale, so the generator's cache, both
        /// fetch markers and every fetched collection are cleared and the next preview or print
        /// fetches again.
        /// </summary>
        private void radioSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_DataGenerator != null)
                _DataGenerator.ClearCachedData();
            _AllDataFetched = false;
            _DataFetched.Clear();
            foreach (ReportDataCollection data in _DataObjects)
                data.Dispose();
            _DataObjects.Clear();
        }
    }
}
