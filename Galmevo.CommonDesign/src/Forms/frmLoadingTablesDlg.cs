/*
 * Edits the hole loading tables held by the assigned HoleLoading object, with one tab page per
 * table. The selected table appears in a read-only grid and in a stacked bar chart with one series
 * per deck. When the form is shown with a non-null Loading, UpdateView sets tab visibility and
 * captions, and SelectTable rebuilds the grid's DataTable and the chart for the chosen tab.
 * Clicking a grid column, or pressing New, opens an item dialog on one record; accepted edits
 * change Loading's tables in place, re-sort, rebuild the view and refocus the record's column.
 * Load and Save read or write all tables as XML, and any edit, clear or load makes closing report
 * OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Calnoza.Utils;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Galmevo.CommonDesign.Properties;
using Galmevo.WinForms;
using DevExpress.XtraEditors;
using SHOTPlus.Services;
using Utils = QuateLio;
using System.Drawing.Drawing2D;

namespace Galmevo.CommonDesign.Forms
{
    /// <summary>
    ///     Form for editing loading tables
    /// </summary>
    public class frmLoadingTablesDlg :
        XtraForm,
        IFormTranslationCheck
    {
#region Member variables
        /// <summary>
        /// Created in the constructor for this form; RememberForm is called on it when the form is
        /// shown and Save when it closes.
        /// </summary>
        private UserInterfacePrefsMgr _UIPrefs;
        /// <summary>
        /// Last directory picked in either file dialog. While it is empty, the dialogs keep their
        /// own initial directory.
        /// </summary>
        private string _SearchDir = "";
        /// <summary>
        /// File name, without directory, proposed by both the open and the save dialog. It is
        /// replaced after each accepted dialog.
        /// </summary>
        private string _FileName = "Save.ltab";
        /// <summary>
        /// Built by SelectTable for the current tab and bound to the grid. UpdateControls and the
        /// grid click handler read its row count, so SelectTable must have run before either is
        /// reached.
        /// </summary>
        private DataTable _Table;
        /// <summary>
        /// Set by SelectTable to Loading.NumDecks minus the decks of all earlier tables. Example:
        /// NumDecks 6 and a first table with 2 decks gives 4 when the second tab is selected. It is
        /// passed to MakeDataTable and to the item dialog.
        /// </summary>
        private int _TopDeck;
        /// <summary>
        /// Set by every accepted edit, clear or load, but not by saving. FormClosing turns it into
        /// DialogResult.OK.
        /// </summary>
        private bool _Changed;
#endregion

        /// <summary>
        ///     Constructor
        /// </summary>
        public frmLoadingTablesDlg()
        {
            InitializeComponent();

            // The manager is bound to this form; the Shown and FormClosing handlers call into it.
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        /// <summary>
        ///     Readonly property to indicate if UI can be changed.
        /// </summary>
        public bool Readonly { get; set; }

        /// <summary>
        ///     Hole Loading (including loading tables) for this dialog.
        /// </summary>
        public HoleLoading Loading { get; set; }

        /// <summary>
        /// Uses the selected tab's index directly as the table index. This works because UpdateView
        /// makes only the leading pages visible, in the same order as the tables.
        /// </summary>
        private HoleLoadingTable CurrentTable()
        {
            return Loading.LoadingTables[tabTable.SelectedTabPageIndex];
        }

        /// <summary>
        /// Returns the record's grid column, which is its position plus one, because column 0 holds
        /// the row labels; it returns null if no record matches. Example: a match at record 2 gives
        /// column 3.
        /// </summary>
        private int? GetColumnIndexOfHoleLoadingTableItem(HoleLoadingTableItem item)
        {
            int? index = null;
            var table = CurrentTable();
            for (var i = 0; i < table.NumRecords; i++)
            {
                if (table[i] == item)
                {
                    index = i + 1;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Reads into a temporary list and only replaces Loading.LoadingTables after EndDoc
        /// returns. Because of this, an exception raised while reading leaves the existing tables
        /// unchanged.
        /// </summary>
        private void LoadFromFile(string fileName)
        {
            try
            {
                using (var fs = new FileStream(fileName,
                                               FileMode.Open,
                                               FileAccess.Read,
                                               FileShare.Read))
                {
                    var xmlRdr = new XmlExtendedReader(fs);
                    // Makes the types in the assembly that contains HoleLoadingTable available to
                    // the reader, so it can create the list elements.
                    xmlRdr.AddDefaultClasses(typeof(HoleLoadingTable).Assembly);
                    // Must match the root name written by SaveToFile.
                    xmlRdr.XmlRootName = "LoadingTables";
                    xmlRdr.BeginDoc();

                    var tables = new List<HoleLoadingTable>();
                    xmlRdr.ReadList("Tables", tables);
                    xmlRdr.EndDoc();

                    Loading.LoadingTables.Clear();
                    Loading.LoadingTables.AddRange(tables);
                }
            }
            catch (Exception xe)
            {
                // Read errors are reported through IOExceptionCheck with the file name. The caller
                // goes on to UpdateView in either case.
                IOExceptionCheck.CheckReadingException(xe, fileName);
                return;
            }
        }

        /// <summary>
        /// Writes the same root name and the same "Tables" list that LoadFromFile expects.
        /// FileMode.Create truncates an existing file.
        /// </summary>
        private void SaveToFile(string fileName)
        {
            try
            {
                using (var fs = new FileStream(fileName, FileMode.Create))
                {
                    // create XmlWriter object
                    var xmlWr = new XmlExtendedWriter(fs, Encoding.UTF8);
                    xmlWr.XmlRootName = "LoadingTables";
                    xmlWr.Description = "Loading tables template";
                    xmlWr.BeginDoc();

                    // write full hole data
                    xmlWr.WriteList("Tables", Loading.LoadingTables);
                    xmlWr.EndDoc();
                    // Flushes the writer before the using block disposes the stream.
                    xmlWr.Flush();
                }
            }
            catch (Exception xe)
            {
                // Write errors are reported through IOExceptionCheck. btnSave_Click does not look
                // at the outcome.
                IOExceptionCheck.CheckWritingException(xe, fileName);
                return;
            }
        }

        /// <summary>
        /// Maps the focused grid column to a record. The label column 0, or no focused column,
        /// yields null; column n yields record n-1.
        /// </summary>
        private HoleLoadingTableItem SelectedItem()
        {
            if (gridView1.FocusedColumn == null || gridView1.FocusedColumn.AbsoluteIndex == 0)
            {
                return null;
            }
            else
            {
                return CurrentTable()[gridView1.FocusedColumn.AbsoluteIndex - 1];
            }
        }

        /// <summary>
        /// Counts the decks of the tables before itable and then rebuilds both the grid and the
        /// chart from that table.
        /// </summary>
        private void SelectTable(int itable)
        {
            int numDecksBefore = 0;
            _TopDeck = Loading.NumDecks;
            for (var i = 0; i < itable; i++)
            {
                _TopDeck -= Loading.LoadingTables[i].NumDecks;
                numDecksBefore += Loading.LoadingTables[i].NumDecks;
            }
            _Table = Loading.LoadingTables[itable].MakeDataTable(_TopDeck);

            // The grid's focused column is not reset when the data source changes, so it can
            // remain valid only for the previous data source. Clear the data source and the
            // columns before assigning the new table.
            gridControl1.DataSource = null;
            // After this clear, the grid creates new columns from _Table, so the column settings
            // below are reapplied on every call.
            gridView1.Columns.Clear();
            gridControl1.DataSource = _Table;

            // Column 0 holds the labels. It is made non-editable and non-focusable, shaded grey,
            // and fixed on the left so it stays visible while the grid scrolls.
            gridView1.Columns[0].Width = 100;
            gridView1.Columns[0].OptionsColumn.AllowEdit = false;
            gridView1.Columns[0].OptionsColumn.AllowFocus = false;
            gridView1.Columns[0].AppearanceCell.BackColor = Color.LightGray;
            gridView1.Columns[0].AppearanceCell.BackColor2 = Color.White;
            gridView1.Columns[0].AppearanceCell.GradientMode = LinearGradientMode.Vertical;
            gridView1.Columns[0].Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
            // Applies the deck-length number format to every column, including the label column.
            foreach (DevExpress.XtraGrid.Columns.GridColumn c in gridView1.Columns)
            {
                c.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                c.DisplayFormat.FormatString = UIEditControlsMgr.UINumberFormat("DECK_LENGTH");
            }

            // Adds one stacked series per deck of this table, starting at the last deck. The
            // series number is NumDecks - i - numDecksBefore, and the deck is
            // Loading.Decks[numDecksBefore + i]. Example: NumDecks 6, 2 earlier decks and 3 here
            // gives series 2, 3, 4 for decks 4, 3, 2.
            chartControl1.Series.Clear();
            for (var i = Loading.LoadingTables[itable].NumDecks - 1; i > -1; i--)
            {
                var s = new DevExpress.XtraCharts.Series($"{StrResources.stDeck} {Loading.NumDecks - i - numDecksBefore}", DevExpress.XtraCharts.ViewType.StackedBar);
                s.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
                var s_view = (DevExpress.XtraCharts.StackedBarSeriesView)s.View;
                s_view.BarWidth = 0.8;
                s_view.Border.Color = Color.Black;
                s_view.ColorEach = false;
                s_view.BarWidth = 0.1;
                // Air, or stemming that is also packaged and decoupled, is drawn solid white.
                // Other stemming is solid grey, and everything else is red hatched with white.
                if (Loading.Decks[numDecksBefore + i].ExplosiveGRID == RMLibrary.ExplResource.GRID_AIR ||
                    (Loading.Decks[numDecksBefore + i].Explosive.Stemming && Loading.Decks[numDecksBefore + i].Explosive.Packaged && Loading.Decks[numDecksBefore + i].Explosive.Decoupled))
                {
                    s_view.Color = Color.White;
                    s_view.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Solid;
                }
                else if (Loading.Decks[numDecksBefore + i].Explosive.Stemming)
                {
                    s_view.Color = Color.Gray;
                    s_view.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Solid;
                }
                else
                {
                    s_view.Color = Color.Red;
                    s_view.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Hatch;
                    ((DevExpress.XtraCharts.HatchFillOptions)s_view.FillStyle.Options).Color2 = Color.White;
                }
                // Adds one point per record. The argument is the 1-based record number, which
                // matches the grid column, and the value is the record's entry for deck i
                // converted as a mass.
                for (int iRecord = 0; iRecord < Loading.LoadingTables[itable].NumRecords; iRecord++)
                {
                    s.Points.Add(new DevExpress.XtraCharts.SeriesPoint((iRecord + 1).ToString(), Utils.UnitsMgr.Convert(Loading.LoadingTables[itable][iRecord][i], Utils.UnitType.Mass)));
                }
                chartControl1.Series.Add(s);
            }

            // Must come after _Table has been rebuilt, because UpdateControls reads its row count.
            UpdateControls();
        }

        private void UpdateControls()
        {
            // Clear needs at least one row and write access. New needs only write access, and Load
            // and Save are never disabled here.
            btnClear.Enabled = _Table.Rows.Count > 0 && !Readonly;
            btnNew.Enabled = !Readonly;
        }

        /// <summary>
        /// Shows the first Count tab pages and captions each one as a start name and an end name.
        /// The last visible page always ends at deckNames[MAX_STRATA + 1], and the earlier pages
        /// run through successive names from FirstIntercept. Example: Count 3 with FirstIntercept 1
        /// gives Collar - A, A - B, and B - deckNames[MAX_STRATA + 1].
        /// </summary>
        private void UpdateView()
        {
            string[] deckNames = { StrResources.stCollar, "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", StrResources.stToe };
            // Page k is shown when there are more than k tables, so at most 13 tables get a page.
            // CollarAPage is made visible in the Shown handler.
            ABPage.PageVisible = Loading.LoadingTables.Count > 1;
            BCPage.PageVisible = Loading.LoadingTables.Count > 2;
            CDPage.PageVisible = Loading.LoadingTables.Count > 3;
            DEPage.PageVisible = Loading.LoadingTables.Count > 4;
            EFPage.PageVisible = Loading.LoadingTables.Count > 5;
            FGPage.PageVisible = Loading.LoadingTables.Count > 6;
            GHPage.PageVisible = Loading.LoadingTables.Count > 7;
            HIPage.PageVisible = Loading.LoadingTables.Count > 8;
            IJPage.PageVisible = Loading.LoadingTables.Count > 9;
            JKPage.PageVisible = Loading.LoadingTables.Count > 10;
            KLPage.PageVisible = Loading.LoadingTables.Count > 11;
            LtoToePage.PageVisible = Loading.LoadingTables.Count > 12;

            // With a single table, the one page spans from the collar name to the end name.
            if (Loading.LoadingTables.Count == 1)
            {
                CollarAPage.Text = deckNames[0] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
            }
            else
            {
                CollarAPage.Text = deckNames[0] + " - " + deckNames[Loading.FirstIntercept];
            }
            // Each block below follows the same pattern. It captions its page only when that page
            // is visible, and it uses the end name when its page is the last one.
            if (Loading.LoadingTables.Count > 1)
            {
                if (Loading.LoadingTables.Count == 2)
                {
                    ABPage.Text = deckNames[Loading.FirstIntercept] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
                }
                else
                {
                    ABPage.Text = deckNames[Loading.FirstIntercept] + " - " + deckNames[Loading.FirstIntercept + 1];
                }
            }
            if (Loading.LoadingTables.Count > 2)
            {
                if (Loading.LoadingTables.Count == 3)
                {
                    BCPage.Text = deckNames[Loading.FirstIntercept + 1] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
                }
                else
                {
                    BCPage.Text = deckNames[Loading.FirstIntercept + 1] + " - " + deckNames[Loading.FirstIntercept + 2];
                }
            }
            if (Loading.LoadingTables.Count > 3)
            {
                if (Loading.LoadingTables.Count == 4)
                {
                    CDPage.Text = deckNames[Loading.FirstIntercept + 2] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
                }
                else
                {
                    CDPage.Text = deckNames[Loading.FirstIntercept + 2] + " - " + deckNames[Loading.FirstIntercept + 3];
                }
            }
            if (Loading.LoadingTables.Count > 4)
            {
                if (Loading.LoadingTables.Count == 5)
                {
                    DEPage.Text = deckNames[Loading.FirstIntercept + 3] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
                }
                else
                {
                    DEPage.Text = deckNames[Loading.FirstIntercept + 3] + " - " + deckNames[Loading.FirstIntercept + 4];
                }
            }
            if (Loading.LoadingTables.Count > 5)
            {
                if (Loading.LoadingTables.Count == 6)
                {
                    EFPage.Text = deckNames[Loading.FirstIntercept + 4] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
                }
                else
                {
                    EFPage.Text = deckNames[Loading.FirstIntercept + 4] + " - " + deckNames[Loading.FirstIntercept + 5];
                }
            }
            if (Loading.LoadingTables.Count > 6)
            {
                if (Loading.LoadingTables.Count == 7)
                {
                    FGPage.Text = deckNames[Loading.FirstIntercept + 5] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
                }
                else
                {
                    FGPage.Text = deckNames[Loading.FirstIntercept + 5] + " - " + deckNames[Loading.FirstIntercept + 6];
                }
            }
            if (Loading.LoadingTables.Count > 7)
            {
                if (Loading.LoadingTables.Count == 8)
                {
                    GHPage.Text = deckNames[Loading.FirstIntercept + 6] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
                }
                else
                {
                    GHPage.Text = deckNames[Loading.FirstIntercept + 6] + " - " + deckNames[Loading.FirstIntercept + 7];
                }
            }
            if (Loading.LoadingTables.Count > 8)
            {
                if (Loading.LoadingTables.Count == 9)
                {
                    HIPage.Text = deckNames[Loading.FirstIntercept + 7] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
                }
                else
                {
                    HIPage.Text = deckNames[Loading.FirstIntercept + 7] + " - " + deckNames[Loading.FirstIntercept + 8];
                }
            }
            if (Loading.LoadingTables.Count > 9)
            {
                if (Loading.LoadingTables.Count == 10)
                {
                    IJPage.Text = deckNames[Loading.FirstIntercept + 8] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
                }
                else
                {
                    IJPage.Text = deckNames[Loading.FirstIntercept + 8] + " - " + deckNames[Loading.FirstIntercept + 9];
                }
            }
            if (Loading.LoadingTables.Count > 10)
            {
                if (Loading.LoadingTables.Count == 11)
                {
                    JKPage.Text = deckNames[Loading.FirstIntercept + 9] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
                }
                else
                {
                    JKPage.Text = deckNames[Loading.FirstIntercept + 9] + " - " + deckNames[Loading.FirstIntercept + 10];
                }
            }
            if (Loading.LoadingTables.Count > 11)
            {
                if (Loading.LoadingTables.Count == 12)
                {
                    KLPage.Text = deckNames[Loading.FirstIntercept + 10] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
                }
                else
                {
                    KLPage.Text = deckNames[Loading.FirstIntercept + 10] + " - " + deckNames[Loading.FirstIntercept + 11];
                }
            }
            if (Loading.LoadingTables.Count > 12)
            {
                // The last page is only reached with 13 or more tables, so it always ends at the
                // end name.
                LtoToePage.Text = deckNames[Loading.FirstIntercept + 11] + " - " + deckNames[CDDefinitions.MAX_STRATA + 1];
            }

            // Changing the page may already raise SelectedPageChanged. The explicit call also
            // rebuilds the grid when CollarAPage was already selected and no event fires.
            tabTable.SelectedTabPage = CollarAPage;
            SelectTable(0);
        }

        /// <summary>
        ///     Gets the total number of possible views (i.e. number of dialogs/forms) usable for trabslation.
        /// </summary>
        /// <returns>Number of views</returns>
        public int GetNumTranslationViews()
        {
            // The whole form is the single translation view.
            return 1;
        }

        /// <summary>
        ///     Show translation form and make its view visible.
        /// </summary>
        /// <param name="view">The integer view number (0 .. (numviews-1))</param>
        /// <remarks>For single view forms, just implement as Show() call</remarks>
        public void ShowTranslationView(int view)
        {
            // The view number is ignored, since there is only one view.
            Show();
        }

        /// <summary>
        /// The grid and tabs are set up only when Loading has been assigned. Otherwise _Table stays
        /// null, and the grid click handler would fail on it.
        /// </summary>
        private void frmLoadingTablesDlg_Shown(object sender, EventArgs e)
        {
            AnalyticsService.Instance.TrackFormView(this);
            if (Loading != null)
            {
                // The designer hides this page. It is made visible here before UpdateView handles
                // the remaining pages.
                CollarAPage.PageVisible = true;
                _UIPrefs.RememberForm();
                UpdateView();
            }
        }

        private void frmLoadingTablesDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The preferences are saved on every close, whatever the reason.
            _UIPrefs.Save();
            // Edits act directly on Loading's tables, so any change reports OK, even when the form
            // is closed through Cancel.
            if (_Changed)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void tabTable_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // Rebuilds the grid and chart whenever the user switches tabs.
            SelectTable(tabTable.SelectedTabPageIndex);
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Adds a record before opening the dialog so the dialog can edit it in place. If the
            // dialog is cancelled, the record is deleted again.
            var ldTable = CurrentTable();
            var item = ldTable.AddRecord();

            if (frmLoadingTableItemDlg.Execute(this, item, _TopDeck))
            {
                // Sorting can move the new record, so its column is looked up after the sort and
                // before the rebuild.
                ldTable.Sort();
                var index = GetColumnIndexOfHoleLoadingTableItem(item);
                SelectTable(tabTable.SelectedTabPageIndex);
                _Changed = true;
                // A null index compares as false, so no column is focused in that case.
                if (index > 0 && index < gridView1.Columns.Count)
                {
                    gridView1.FocusedColumn = gridView1.Columns[(int)index];
                    gridView1.FocusedRowHandle = 0;
                    gridView1.Focus();
                }
            }
            else
            {
                ldTable.DeleteRecord(item);
            }
        }

        private void gridView1_Click(object sender, EventArgs e)
        {
            // Editing by click needs write access and more than one row in the built table.
            if (Readonly || _Table.Rows.Count <= 1)
            {
                return;
            }

            // If the event does not carry mouse data, me is null, and the comparison rejects the
            // click.
            var me = e as MouseEventArgs;
            if (me?.Button != MouseButtons.Left)
            {
                return;
            }

            var info = gridView1.CalcHitInfo(gridControl1.PointToClient(MousePosition));
            // Only clicks on a column header or a data cell continue.
            if (!info.InColumnPanel && !info.InRowCell)
            {
                return;
            }

            // A missing column becomes 0 and is rejected together with the label column.
            var index = info.Column?.AbsoluteIndex ?? 0;
            if (index <= 0)
            {
                return;
            }

            gridView1.FocusedColumn = info.Column;
            var item = SelectedItem();
            if (item == null)
            {
                return;
            }

            // The dialog edits a copy, so a cancelled dialog leaves the record untouched. The
            // original takes the copy's data only when the dialog is accepted.
            var working = new HoleLoadingTableItem();
            working.AssignData(item);
            // A header click uses row 0. The row is passed to the dialog and refocused after the
            // rebuild.
            var rowhandle = info.InRowCell ? info.RowHandle : 0;

            if (!frmLoadingTableItemDlg.Execute(this, working, _TopDeck, out var delete, rowhandle))
            {
                return;
            }

            int? finalIndex;
            var ldTable = CurrentTable();
            if (delete)
            {
                // Focus moves to the column left of the deleted one, but never below 1. Example:
                // deleting column 3 focuses column 2, and deleting column 1 keeps column 1.
                finalIndex = Math.Max(1, gridView1.FocusedColumn.AbsoluteIndex - 1);
                ldTable.DeleteRecord(item);
            }
            else
            {
                item.AssignData(working);
                ldTable.Sort();
                // The sort may reorder the records, so the edited record's new column is found
                // afterwards.
                finalIndex = GetColumnIndexOfHoleLoadingTableItem(item);
            }

            SelectTable(tabTable.SelectedTabPageIndex);
            _Changed = true;
            // Focus is restored only when the index still names a record column after the rebuild.
            if (finalIndex > 0 && finalIndex < gridView1.Columns.Count)
            {
                gridView1.FocusedColumn = gridView1.Columns[(int)finalIndex];
                gridView1.FocusedRowHandle = rowhandle;
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Empties only the table for the current tab; the other tables are left unchanged.
            CurrentTable().Clear();
            SelectTable(tabTable.SelectedTabPageIndex);
            _Changed = true;
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // Proposes the last used file name and folder, which are shared with the save dialog.
            openFileLoadingTables.FileName = _FileName;
            if (!string.IsNullOrEmpty(_SearchDir))
            {
                openFileLoadingTables.InitialDirectory = _SearchDir;
            }

            if (openFileLoadingTables.ShowDialog(this) == DialogResult.OK)
            {
                // Remembers the chosen folder and file name for the next open or save.
                _SearchDir = Path.GetDirectoryName(openFileLoadingTables.FileName);
                _FileName = Path.GetFileName(openFileLoadingTables.FileName);
                LoadFromFile(openFileLoadingTables.FileName);
                // Rebuilds the tab pages for the number of loaded tables and selects the first
                // one.
                UpdateView();
                UpdateControls();
                _Changed = true;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Uses the same remembered name and folder as the load dialog. Saving does not mark
            // the dialog as changed.
            saveFileLoadingTables.FileName = _FileName;
            if (!string.IsNullOrEmpty(_SearchDir))
            {
                saveFileLoadingTables.InitialDirectory = _SearchDir;
            }

            if (saveFileLoadingTables.ShowDialog(this) == DialogResult.OK)
            {
                _SearchDir = Path.GetDirectoryName(saveFileLoadingTables.FileName);
                _FileName = Path.GetFileName(saveFileLoadingTables.FileName);
                SaveToFile(saveFileLoadingTables.FileName);
            }
        }

#region Visual Studio Generated Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container along with the form.
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLoadingTablesDlg));
            DevExpress.XtraCharts.StackedBarSeriesView stackedBarSeriesView2 = new DevExpress.XtraCharts.StackedBarSeriesView();
            DevExpress.XtraCharts.HatchFillOptions hatchFillOptions2 = new DevExpress.XtraCharts.HatchFillOptions();
            DevExpress.XtraCharts.ToolTipRelativePosition toolTipRelativePosition1 = new DevExpress.XtraCharts.ToolTipRelativePosition();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.CollarAPage = new DevExpress.XtraTab.XtraTabPage();
            this.ABPage = new DevExpress.XtraTab.XtraTabPage();
            this.BCPage = new DevExpress.XtraTab.XtraTabPage();
            this.CDPage = new DevExpress.XtraTab.XtraTabPage();
            this.DEPage = new DevExpress.XtraTab.XtraTabPage();
            this.EFPage = new DevExpress.XtraTab.XtraTabPage();
            this.FGPage = new DevExpress.XtraTab.XtraTabPage();
            this.GHPage = new DevExpress.XtraTab.XtraTabPage();
            this.HIPage = new DevExpress.XtraTab.XtraTabPage();
            this.IJPage = new DevExpress.XtraTab.XtraTabPage();
            this.JKPage = new DevExpress.XtraTab.XtraTabPage();
            this.KLPage = new DevExpress.XtraTab.XtraTabPage();
            this.LtoToePage = new DevExpress.XtraTab.XtraTabPage();
            this.tabTable = new DevExpress.XtraTab.XtraTabControl();
            this.chartControl1 = new DevExpress.XtraCharts.ChartControl();
            this.btnNew = new DevExpress.XtraEditors.SimpleButton();
            this.btnClear = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnLoad = new DevExpress.XtraEditors.SimpleButton();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.openFileLoadingTables = new System.Windows.Forms.OpenFileDialog();
            this.saveFileLoadingTables = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabTable)).BeginInit();
            this.tabTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView2)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.gridControl1);
            this.splitContainerControl1.Panel1.Controls.Add(this.tabTable);
            this.splitContainerControl1.Panel1.MinSize = 511;
            resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.chartControl1);
            this.splitContainerControl1.Panel2.MinSize = 300;
            resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
            this.splitContainerControl1.SplitterPosition = 404;
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowColumnResizing = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsFind.AllowFindPanel = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.Click += new System.EventHandler(this.gridView1_Click);
            // 
            // CollarAPage
            // 
            this.CollarAPage.Name = "CollarAPage";
            this.CollarAPage.PageVisible = false;
            resources.ApplyResources(this.CollarAPage, "CollarAPage");
            // 
            // ABPage
            // 
            this.ABPage.Name = "ABPage";
            this.ABPage.PageVisible = false;
            resources.ApplyResources(this.ABPage, "ABPage");
            // 
            // BCPage
            // 
            this.BCPage.Name = "BCPage";
            this.BCPage.PageVisible = false;
            resources.ApplyResources(this.BCPage, "BCPage");
            // 
            // CDPage
            // 
            this.CDPage.Name = "CDPage";
            this.CDPage.PageVisible = false;
            resources.ApplyResources(this.CDPage, "CDPage");
            // 
            // DEPage
            // 
            this.DEPage.Name = "DEPage";
            this.DEPage.PageVisible = false;
            resources.ApplyResources(this.DEPage, "DEPage");
            // 
            // EFPage
            // 
            this.EFPage.Name = "EFPage";
            this.EFPage.PageVisible = false;
            resources.ApplyResources(this.EFPage, "EFPage");
            // 
            // FGPage
            // 
            this.FGPage.Name = "FGPage";
            resources.ApplyResources(this.FGPage, "FGPage");
            // 
            // GHPage
            // 
            this.GHPage.Name = "GHPage";
            resources.ApplyResources(this.GHPage, "GHPage");
            // 
            // HIPage
            // 
            this.HIPage.Name = "HIPage";
            resources.ApplyResources(this.HIPage, "HIPage");
            // 
            // IJPage
            // 
            this.IJPage.Name = "IJPage";
            resources.ApplyResources(this.IJPage, "IJPage");
            // 
            // JKPage
            // 
            this.JKPage.Name = "JKPage";
            this.JKPage.PageVisible = false;
            resources.ApplyResources(this.JKPage, "JKPage");
            // 
            // KLPage
            // 
            this.KLPage.Name = "KLPage";
            resources.ApplyResources(this.KLPage, "KLPage");
            // 
            // LtoToePage
            // 
            this.LtoToePage.Name = "LtoToePage";
            resources.ApplyResources(this.LtoToePage, "LtoToePage");
            // 
            // tabTable
            // 
            resources.ApplyResources(this.tabTable, "tabTable");
            this.tabTable.Name = "tabTable";
            this.tabTable.SelectedTabPage = this.CollarAPage;
            this.tabTable.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.CollarAPage,
            this.ABPage,
            this.BCPage,
            this.CDPage,
            this.DEPage,
            this.EFPage,
            this.FGPage,
            this.GHPage,
            this.HIPage,
            this.IJPage,
            this.JKPage,
            this.KLPage,
            this.LtoToePage});
            this.tabTable.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabTable_SelectedPageChanged);
            // 
            // chartControl1
            // 
            resources.ApplyResources(this.chartControl1, "chartControl1");
            this.chartControl1.Legend.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartControl1.Name = "chartControl1";
            this.chartControl1.PaletteName = "Northern Lights";
            this.chartControl1.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            stackedBarSeriesView2.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Hatch;
            hatchFillOptions2.Color2 = Color.White;
            stackedBarSeriesView2.FillStyle.Options = hatchFillOptions2;
            this.chartControl1.SeriesTemplate.View = stackedBarSeriesView2;
            this.chartControl1.ToolTipOptions.ToolTipPosition = toolTipRelativePosition1;
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnLoad
            // 
            resources.ApplyResources(this.btnLoad, "btnLoad");
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // openFileLoadingTables
            // 
            this.openFileLoadingTables.FileName = "openFileDialog";
            resources.ApplyResources(this.openFileLoadingTables, "openFileLoadingTables");
            // 
            // saveFileLoadingTables
            // 
            this.saveFileLoadingTables.DefaultExt = "ltab";
            resources.ApplyResources(this.saveFileLoadingTables, "saveFileLoadingTables");
            // 
            // frmLoadingTablesDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnNew);
            this.MinimizeBox = false;
            this.Name = "frmLoadingTablesDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.frmLoadingTablesDlg_FormClosing);
            this.Shown += new EventHandler(this.frmLoadingTablesDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabTable)).EndInit();
            this.tabTable.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(stackedBarSeriesView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        public DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        public DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraTab.XtraTabControl tabTable;
        private DevExpress.XtraTab.XtraTabPage CollarAPage;
        private DevExpress.XtraTab.XtraTabPage ABPage;
        private DevExpress.XtraTab.XtraTabPage BCPage;
        private DevExpress.XtraTab.XtraTabPage CDPage;
        private DevExpress.XtraTab.XtraTabPage DEPage;
        private DevExpress.XtraTab.XtraTabPage EFPage;
        private DevExpress.XtraTab.XtraTabPage JKPage;
        private DevExpress.XtraEditors.SimpleButton btnNew;
        private DevExpress.XtraEditors.SimpleButton btnClear;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraCharts.ChartControl chartControl1;
        private DevExpress.XtraTab.XtraTabPage FGPage;
        private DevExpress.XtraTab.XtraTabPage GHPage;
        private DevExpress.XtraTab.XtraTabPage HIPage;
        private DevExpress.XtraTab.XtraTabPage IJPage;
        private DevExpress.XtraTab.XtraTabPage KLPage;
        private DevExpress.XtraTab.XtraTabPage LtoToePage;
        private DevExpress.XtraEditors.SimpleButton btnLoad;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private System.Windows.Forms.OpenFileDialog openFileLoadingTables;
        private System.Windows.Forms.SaveFileDialog saveFileLoadingTables;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;

        /// <summary>
        /// The explicit interface members forward to the form's own Hide, Close and Location.
        /// </summary>
        void IFormTranslationCheck.Hide()
        {
            Hide();
        }

        void IFormTranslationCheck.Close()
        {
            Close();
        }

        /// <summary>
        /// Gets and sets the form's own Location.
        /// </summary>
        Point IFormTranslationCheck.Location
        {
            get { return Location; }
            set { Location = value; }
        }
        #endregion
        #endregion
    }
}
