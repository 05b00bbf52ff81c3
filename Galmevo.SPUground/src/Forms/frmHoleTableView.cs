/*
 * Shows the blast's holes in an editable grid, one row per hole, with ring tabs and a "selected in
 * main window only" check deciding which holes appear, and writes grid edits back to the holes
 * under an undo transaction. A full refresh runs GetRings to rebuild the tabs, GetHoles to filter
 * holes for the selected tab, and UpdateDataList to rebuild the row objects bound to the grid,
 * then UpdateEnableState to fit the columns to the rows. Lighter events (tab, check box, deck-info
 * combo) repeat only the later steps. The flags _StartUp, _Updating, _BlastUpdate and _TransCheck
 * gate the event handlers so that rebuilding tabs, first display and refreshes caused by this
 * form's own edits do not start further rebuilds. Closing by the user only hides the form; it is
 * really closed through ForceClose or a non-user close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Calnoza.WinForms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;

using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Controls;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPReporting;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Properties;
using QuateLio;
using SHOTPlus;
using SHOTPlus.Services;

namespace Galmevo.SPUground.Forms
{
    /// <summary>
    /// View of the blast holes
    /// </summary>
    public partial class frmHoleTableView : XtraForm, IFloatingWindow, INotifyObserver, IDataView, IFormTranslationCheck
    {
        /// <summary>
        /// Null when the owner is not an SPUGBlast; most methods here use it without a null check,
        /// so a blast owner must be set before the form loads, except in translation-check mode.
        /// </summary>
        private SPUGBlast Blast => _Owner as SPUGBlast;

        /// <summary>
        /// Tag values for the special tabs; ring tabs carry the ring ID as their tag, and GetHoles
        /// compares the selected tag against these two, so no ring ID may equal either string.
        /// </summary>
        public const string INDEPENDENT_FLAG = "%%%%";
        public const string ALLHOLES_FLAG = "&&&&";

        #region IDataView Implementation

        /// <summary>
        /// Set through DataOwner; any value that is not a BaseEntityOwner is stored as null.
        /// </summary>
        private BaseEntityOwner _Owner;

        /// <summary>
        /// Unique ID when Serializing/deserializing Data View
        /// </summary>
        public string UniqueID { get; set; } = "HOLE_TABLE_VIEW";

        // Container class
        public IEntityOwner DataOwner
        {
            set { _Owner = value as BaseEntityOwner; }
            get { return _Owner; }
        }

        // Tool Manager
        public ToolManager ToolManager
        {
            get; set;
        }

        // Caption, used to set the caption of the parent window.
        public string Caption
        {
            set { Text = value; }
            get { return Text; }
        }

        // Sub-caption, Displayed in a second line bellow the caption if defined.
        public string SubCaption => "";

        // Small icon, used to retrieved from this UI Object the icon to be placed beside the caption.
        public Bitmap SmallImage => Resources.OR3576_ShotPlus_HoleTable_16x16;

        // Large icon
        public Bitmap LargeImage => Resources.OR3576_ShotPlus_HoleTable_32x32;

        /// <summary>
        /// Force a close  from the data owner
        /// </summary>
        public void ForceClose()
        {
            // The flag makes FormClosing let the close go ahead and unregister the observer, where
            // a plain user close would only hide the form.
            _ForcedClose = true;
            Close();
        }
        #endregion


        #region IFormTranslationCheck Members

        /// <summary>
        /// Return the number of viewes available for translation checking
        /// </summary>
        /// <returns></returns>
        public int GetNumTranslationViews()
        {
            return 1;
        }
        /// <summary>
        /// Show the view at the index indicated in view.
        /// </summary>
        /// <param name="view"></param>
        public void ShowTranslationView(int view)
        {
            // Setting this flag makes Load, Shown, FormClosing and VisibleChanged return at once,
            // so the form can be shown without touching blast data.
            _TransCheck = true;
            Show();
        }

        #endregion


        /// <summary>
        /// Update the holes displayed
        /// </summary>
        public void RefreshView()
        {
            // While _BlastUpdate is set (around Blast.RefreshViews in gridView1_CellValueChanged)
            // the rows are not rebuilt, so an edit in progress keeps its row objects; the loading
            // editor is still refreshed.
            if (Visible)
            {
                if (!_BlastUpdate)
                {
                    UpdateData();
                }
                UpdateLoadingEditor();
            }
        }

        public void Update(IInvalidationSet mask)
        {
        }

        /// <summary>
        /// True only while this form's own cell edit is pushing a refresh to every view of the
        /// blast.
        /// </summary>
        private bool _BlastUpdate;
        private UserInterfacePrefsMgr _UIPrefs;
        /// <summary>
        /// Translation-check mode, entered through ShowTranslationView.
        /// </summary>
        private bool _TransCheck;
        private bool _ForcedClose;

        /// <summary>
        /// Bound as the grid's DataSource once; later refreshes clear and refill this same list, so
        /// the grid only needs RefreshDataSource.
        /// </summary>
        private List<HoleTableData> _DataList = new List<HoleTableData>();
        /// <summary>
        /// Holes that pass the current filters, in blast order; UpdateDataList makes one row per
        /// entry, in the same order.
        /// </summary>
        private List<SPUGHole> _Holes = new List<SPUGHole>();

        public frmHoleTableView()
        {
            InitializeComponent();
            // Remembers and saves the form's layout; Load calls RememberForm and FormClosing calls
            // Save.
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        private void frmHoleTableView_Load(object sender, EventArgs e)
        {
            if (_TransCheck)
                return;
            // Registers for NotificationMgr messages, handled in Notification, until the form is
            // really closed.
            _UIPrefs.RememberForm();
            NotificationMgr.RegisterObserver(this);
            // set the loading editor prefrences
            ucLoadingEditor1.SetOptions(Blast.SPDefaultValues.LoadingChartPrefs);
            ucLoadingEditor1.chkActual.Visible = false;
            repItemHoleTypeEdit.DisplayMember = "Name";
            repItemHoleTypeEdit.ValueMember = "Index";
            // The first tab is the designer's page; tagging it here is needed before any GetHoles
            // call, which reads the selected tab's tag.
            if (RingsTabControl.TabPages[0] != null)
            {
                RingsTabControl.TabPages[0].Tag = ALLHOLES_FLAG;
            }
        }

        private void frmHoleTableView_Shown(object sender, EventArgs e)
        {
            if (_TransCheck)
                return;

            // Clearing _StartUp here is what lets the tab, check box, combo and visibility
            // handlers start acting; before this they return without refreshing.
            AnalyticsService.Instance.TrackFormView(this);
            _StartUp = false;
            // The hole-type lookup is filled before the grid is bound so the HoleType column can
            // show names instead of indices.
            FillHoleTypeCombo();
            UpdateData(true, true);
        }

        private void frmHoleTableView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_TransCheck)
                return;
            // Preferences are saved on every closing attempt, including ones that only hide the
            // form.
            _UIPrefs.Save();
            if ((e.CloseReason == CloseReason.UserClosing) && (!_ForcedClose))
            {
                // A user close is turned into a hide, so the form and its observer registration
                // survive and can be shown again.
                e.Cancel = true;
                Hide();
                Owner.Focus();
            }
            else
            {
                NotificationMgr.UnRegisterObserver(this);
            }
        }

        private void frmHoleTableView_VisibleChanged(object sender, EventArgs e)
        {
            if (_TransCheck)
                return;
            // Skipped before the first Shown, because Shown does the first full fill itself.
            if (_StartUp)
                return;
            if (Visible)
            {
                // Each time the hidden form is shown again, the tabs and rows are rebuilt, since
                // the blast may have changed while it was hidden.
                UpdateData(clearSelection: true);
            }
        }

        public void Notification(NotificationMessage anObject)
        {
            // New preferences can change hole-type names and loading chart options, so both are
            // reloaded before the rows are rebuilt.
            if (anObject is NotifyPreferencesUpdated preferencesUpdated)
            {
                FillHoleTypeCombo();
                ucLoadingEditor1.SetOptions(Blast.SPDefaultValues.LoadingChartPrefs);
                UpdateData(true);
            }
            else if (anObject is RMLibraryUnitsChange)
            {
                // Rows hold values already converted to display units by UnitsMgr, so a units
                // change needs a full rebuild.
                UpdateData(true);
            }
            else if (anObject is NotificationCultureChanged)
            {
                var resources = new ComponentResourceManager(GetType());
                resources.ApplyResources(this, "$this");
                LocalizationMgr.RefreshControlResources(resources, this);
            }
        }

        private void UpdateData(bool populateGrids = false, bool clearSelection = false)
        {
            // The selected tab's tag is saved before GetRings removes and re-adds the ring tabs,
            // so the same ring can be selected again afterwards.
            var selectedTab = (string)RingsTabControl.SelectedTabPage.Tag;
            GetRings();
            GetHoles();
            UpdateDataList();
            gridControl1.RefreshDataSource();
            // Tabs are matched by tag, not title, because titles can gain or lose the "*" prefix
            // between rebuilds.
            var tab = RingsTabControl.TabPages.OfType<XtraTabPage>().Where(x => (string)x.Tag == selectedTab).FirstOrDefault();
            if (tab != null)
            {
                // _Updating is false here, so a change of selection fires
                // RingsTabControl_SelectedPageChanged, which filters the rows again for this tab.
                RingsTabControl.SelectedTabPage = tab;
            }

            UpdateLoadingEditor();
            if (populateGrids)
            {
                // The first call binds the list; later calls keep the binding and rely on
                // RefreshDataSource above.
                gridControl1.DataSource = _DataList;
                if (tab != null)
                {
                    RingsTabControl.SelectedTabPage = tab;
                }
            }
            if (clearSelection)
            {
                gridView1.ClearSelection();
            }

            UpdateEnableState();
        }

        private void UpdateDataList()
        {
            // Rows are rebuilt from scratch, so any row object held elsewhere goes stale after
            // this call.
            _DataList.Clear();
            foreach (var h in _Holes)
            {
                var data = new HoleTableData(h);
                UpdateHole(data);

                _DataList.Add(data);
            }

            if (_DataList.Any())
            {
                UpdateLoadingEditor();
            }
        }

        private void UpdateLoadingEditor(int? rowHandle = null)
        {
            // int.MinValue is the grid's invalid row handle; for it the loading editor keeps its
            // current hole. A null argument means the focused row.
            if (rowHandle != int.MinValue)
            {
                SPUGHole hole = GetRowData(rowHandle ?? gridView1.FocusedRowHandle)?.Hole;
                UpdateLoadingEditor(hole);
            }
        }

        private void UpdateLoadingEditor(IBlastHoleData hole)
        {
            // A null hole leaves the editor showing the previous hole.
            if (hole != null)
            {
                ucLoadingEditor1.SetBlasthole(hole);
            }
        }
        private bool CheckHole(SPUGHole hole)
        {
            HoleDesignData status = hole.GetDesignData();
            return true;
        }

        /// <summary>
        /// True until the first Shown event.
        /// </summary>
        private bool _StartUp = true;

        private void GetRings()
        {
            // Maps each ring ID to whether any of its holes failed CheckHole; for example a ring
            // whose first hole passes is added as false and becomes true when a later hole fails,
            // and never goes back to false.
            var rings = new Dictionary<string, bool>();
            int independentHoles = 0;
            var selectedOnly = (bool)checkSelectedInMainWindowOnly.EditValue;
            bool independentHoleMissingDesign = false;
            foreach (var h in Blast.GetOrderedHoleList(ReportSelection.All))
            {
                if (selectedOnly && !h.Selected)
                {
                    continue;
                }

                // Holes with no ring are only counted here; they get a tab of their own further
                // down.
                if (h.Ring == null)
                {
                    independentHoles++;
                    if (!CheckHole(h))
                    {
                        independentHoleMissingDesign = true;
                    }
                    continue;
                }

                bool check = CheckHole(h);
                var ring = h.Ring;
                if (ring.ID != null && !rings.ContainsKey(ring.ID))
                {
                    rings.Add(ring.ID, !check);
                }
                else
                {
                    if (!check && ring.ID != null)
                    {
                        rings[ring.ID] = !check;
                    }
                }
            }

            // _Updating makes the tab event handlers ignore the selection changes caused by
            // removing tabs.
            _Updating = true;
            //need to remove all self except the first
            while (RingsTabControl.TabPages.Count > 1)
            {
                RingsTabControl.TabPages.RemoveAt(RingsTabControl.TabPages.Count - 1);
            }
            _Updating = false;

            int selectedTabIndex = -1;
            // Tabs are made for every ring the ring manager lists, even rings none of whose holes
            // passed the selection filter above.
            foreach (var ring in Blast.RingManager.GetOrderedRingList())
            {
                string ringTitle;
                // An ID that already begins with "ring" (any case) is used as the title as it is;
                // for example an ID of "5" becomes the localized ring word followed by " 5".
                if (ring.ID?.ToLower().StartsWith("ring") ?? false)
                {
                    ringTitle = ring.ID;
                }
                else
                {
                    ringTitle = strResources.stRing + " " + ring.ID;
                }

                if ((ring.ID != null) && rings.ContainsKey(ring.ID) && rings[ring.ID])
                {
                    ringTitle = "*" + ringTitle;
                }
                RingsTabControl.TabPages.Add(ringTitle);
                RingsTabControl.TabPages[RingsTabControl.TabPages.Count - 1].Tag = ring.ID;
                // _SelectedRing holds the last tab title the user picked, "*" included, so a ring
                // whose mark changed since then is not reselected here.
                if (ringTitle == _SelectedRing)
                {
                    selectedTabIndex = RingsTabControl.TabPages.Count - 1;
                }
            }

            // The independent-holes tab is added only when such holes exist and at least one ring
            // tab was added; with no rings they are all on the first tab anyway.
            if ((independentHoles > 0) && (RingsTabControl.TabPages.Count > 1))
            {
                var independentTitle = strResources.stIndependentHoles;
                if (independentHoleMissingDesign)
                {
                    independentTitle = "*" + independentTitle;
                }
                RingsTabControl.TabPages.Add(independentTitle);
                RingsTabControl.TabPages[RingsTabControl.TabPages.Count - 1].Tag = INDEPENDENT_FLAG;
            }

            _Updating = true;
            if (selectedTabIndex > -1)
            {
                RingsTabControl.SelectedTabPageIndex = selectedTabIndex;
            }
            _Updating = false;

            RingsTabControl.Visible = true;
        }

        /// <summary>
        /// Title of the tab last selected by the user; set in RingsTabControl_Selected and matched
        /// in GetRings.
        /// </summary>
        private string _SelectedRing = "";
            
        private List<HoleTypeLookup> _HoleTypeLookups = new List<HoleTypeLookup>();
        /// <summary>
        /// Builds Index/Name pairs from the blast's hole-type names, so a hole's HoleType value is
        /// an index into Blast.HoleTypeNames.
        /// </summary>
        private void FillHoleTypeCombo()
        {
            _HoleTypeLookups.Clear();
            for (int i = 0; i < Blast.HoleTypeNames.Length; i++)
            {
                _HoleTypeLookups.Add(new HoleTypeLookup { Index = i, Name = Blast.HoleTypeNames[i] });
            }

            // The same list instance is reused, so the data source is cleared before being set
            // again to make the assignment a change.
            repItemHoleTypeEdit.DataSource = null;
            repItemHoleTypeEdit.DataSource = _HoleTypeLookups;

            gridControl1.RefreshDataSource();

            gridView1.RefreshData();
            gridControl1.Invalidate();
        }

        private void GetHoles()
        {
            // Clearing the sort shows the rows in the blast's hole order after every refilter.
            gridView1.ClearSorting();
            _Holes.Clear();
            bool selectedOnly = (bool)checkSelectedInMainWindowOnly.EditValue;
            foreach (var h in Blast.GetOrderedHoleList(ReportSelection.All))
            {
                if (selectedOnly && !h.Selected)
                {
                    continue;
                }
                // Holes without a ring appear only on the all-holes tab and the independent-holes
                // tab.
                if ((h.Ring == null) && (RingsTabControl.SelectedTabPage.Tag as string != ALLHOLES_FLAG) &&
                    (RingsTabControl.SelectedTabPage.Tag as string != INDEPENDENT_FLAG))
                {
                    continue;
                }
                // Holes with a ring appear on the all-holes tab and on the tab whose tag equals
                // their ring ID; on the independent tab this test always drops them, since no ring
                // ID equals that tag.
                if ((h.Ring != null) && (RingsTabControl.SelectedTabPage.Tag as string != ALLHOLES_FLAG) && (h.Ring.ID != (RingsTabControl.SelectedTabPage.Tag as string)))
                {
                    continue;
                }
                _Holes.Add(h);
            }
        }

        private HoleTableData GetRowData(int rowHandle)
        {
            // Returns null whenever the grid has no focused row, whatever row handle was passed.
            if (gridView1.FocusedRowHandle == int.MinValue)
            {
                return null;
            }

            // The argument is passed to GetVisibleRowHandle as a visible index, then turned into a
            // data source index, which picks the entry of _DataList; an index out of range gives
            // null.
            rowHandle = gridView1.GetVisibleRowHandle(rowHandle);
            int index = gridView1.GetDataSourceRowIndex(rowHandle);
            var retVal = _DataList?.ElementAtOrDefault(index);
            return retVal;
        }

        private void UpdateHole(HoleTableData data)
        {
            if (data.Hole == null)
            {
                return;
            }
            data.HoleID = data.Hole.HoleID;
            data.FullHoleID = data.Hole.FullHoleID;
            // Lengths and angles are converted from the blast's internal units to display units;
            // gridView1_CellValueChanged converts edited values back with ConvertExternal.
            data.DesignLength = UnitsMgr.Convert(data.Hole.DesignLength, UnitType.Length);
            data.Length = UnitsMgr.Convert(data.Hole.Length, UnitType.Length);
            data.Angle = UnitsMgr.Convert(data.Hole.Angle, UnitType.Angle);
            data.HoleType = data.Hole.HoleType;
            data.MatType = Blast.SPDefaultValues.MaterialTypes[data.Hole.MaterialType];
            data.DepthToWater = data.Hole.DepthToWater;
            data.IsWet = data.Hole.WetState == WetStateType.Wet;
            // Only the first five initiation points get a column; a hole with fewer leaves the
            // rest null, and gridView1_ShowingEditor blocks editing those cells.
            data.Delay1 = data.Hole.Loading.NumInitPoints >= 1 ? data.Hole.Loading.InitPoints[0].ProgramTime : (double?)null;
            data.Delay2 = data.Hole.Loading.NumInitPoints >= 2 ? data.Hole.Loading.InitPoints[1].ProgramTime : (double?)null;
            data.Delay3 = data.Hole.Loading.NumInitPoints >= 3 ? data.Hole.Loading.InitPoints[2].ProgramTime : (double?)null;
            data.Delay4 = data.Hole.Loading.NumInitPoints >= 4 ? data.Hole.Loading.InitPoints[3].ProgramTime : (double?)null;
            data.Delay5 = data.Hole.Loading.NumInitPoints >= 5 ? data.Hole.Loading.InitPoints[4].ProgramTime : (double?)null;

            data.Hole.CalcPowderFactor(out var mass, out var pf);
            data.PF = pf;
            // A powder factor of 9999 is stored in the row as 0.
            if (data.PF == 9999)
                data.PF = 0;
            data.Hole.CalcVolume(out var volDesign, out var volActual);
            data.Comment = data.Hole.Comment;

            data.TemplateName = data.Hole.Loading.TemplateName;

            // Eight slots start at -1; GetDeckData writes the deck index of each explosive deck it
            // finds, so -1 marks a deck the hole does not have.
            data.DeckIns = new int[8];
            for (int i = 0; i < 8; i++)
            {
                data.DeckIns[i] = -1;
            }
            data.Deck1 = GetDeckData(data.Hole, 1, data.DeckIns);
            data.Deck2 = GetDeckData(data.Hole, 2, data.DeckIns);
            data.Deck3 = GetDeckData(data.Hole, 3, data.DeckIns);
            data.Deck4 = GetDeckData(data.Hole, 4, data.DeckIns);
            data.Deck5 = GetDeckData(data.Hole, 5, data.DeckIns);
            data.Deck6 = GetDeckData(data.Hole, 6, data.DeckIns);
            data.Deck7 = GetDeckData(data.Hole, 7, data.DeckIns);
            data.Deck8 = GetDeckData(data.Hole, 8, data.DeckIns);

            // A null uncharged collar stays null instead of being converted.
            data.Stemming = data.Hole.Loading.GetUnchargedCollar() ==null ? null : (double?)UnitsMgr.Convert(
                (double)data.Hole.Loading.GetUnchargedCollar(), UnitType.Length);
            data.UngassedCollar = null;
            // The ungassed collar is filled only with variable density enabled and when the first
            // explosive deck has critical density data; otherwise it stays null and the grid shows
            // "--".
            if (Blast.SPDefaultValues.VariableDensitySettings.EnableVariableDensity)
            {
                var firstExplosiveDeck = data.Hole.Loading.Decks.FirstOrDefault(x => !x.IsNonExplosive);
                if (firstExplosiveDeck != null)
                {
                    if (firstExplosiveDeck.Explosive?.CalculatedDensityData?.CriticalDensities?.Count > 0)
                    {
                        data.UngassedCollar = firstExplosiveDeck.DeckEnd - firstExplosiveDeck.UngassedLength;
                    }
                }
            }
        }

        private double? GetDeckData(SPUGHole hole, int deckNumber, int[] deckins)
        {
            // Deck number 0 gives the first deck's length when that deck is non-empty stemming;
            // UpdateHole asks only for decks 1 to 8.
            if (deckNumber == 0)
            {
                // stemming visible
                HoleLoadingDeck firstDeck = hole.Loading.Decks[0];
                if (!firstDeck.IsStemming || firstDeck.IsEmpty)
                {
                    return null;
                }

                return UnitsMgr.Convert(firstDeck.Length, UnitType.Length);
            }
                
            // Deck numbers count explosive decks, so deck 2 is the second explosive deck in the
            // hole; a hole without it gives null.
            var result = hole.Loading.GetExplosiveDeck(deckNumber);
            if (result == null)
            {
                return null;
            }
            deckins[deckNumber - 1] = result.DeckInx;
                
            // comboDeckInfo picks the quantity: 0 weight, 1 deck start depth, 2 item count (not
            // unit-converted), 3 deck length; any other index, such as -1 with nothing selected,
            // gives null.
            switch (comboDeckInfo.SelectedIndex)
            {
                case 0:
                    return UnitsMgr.Convert(result.Weight, UnitType.Weight);
                case 1:
                    return UnitsMgr.Convert(result.DeckStart, UnitType.Length);
                case 2:
                    return result.NItems;
                case 3:
                    return UnitsMgr.Convert(result.Length, UnitType.Length);
                default:
                    return null;
            }
        }

        /// <summary>
        /// True while GetRings changes the tabs, so the tab handlers neither refilter rows nor
        /// overwrite _SelectedRing.
        /// </summary>
        private bool _Updating;
        private void RingsTabControl_Selected(object sender, TabPageEventArgs e)
        {
            if (_Updating)
            {
                return;
            }

            if (RingsTabControl.SelectedTabPage != null)
            {
                // The title is kept with any "*" prefix, which is how GetRings compares it.
                _SelectedRing = RingsTabControl.SelectedTabPage.Text;
            }
        }

        private void RingsTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (_StartUp || _Updating)
            {
                return;
            }
            // A tab change refilters holes and rebuilds rows but does not rebuild the tabs
            // themselves.
            GetHoles();
            UpdateDataList();
            gridControl1.RefreshDataSource();
            UpdateEnableState();
        }

        private void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (e.FocusedRowHandle == int.MinValue)
            {
                return;
            }
            // The new focused row's hole goes to the loading editor; rows without a hole leave it
            // unchanged.
            SPUGHole hole = GetRowData(e.FocusedRowHandle)?.Hole;
            if (hole != null)
            {
                UpdateLoadingEditor(hole);
            }
        }

        private void checkSelectedInMainWindowOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (_StartUp)
            {
                return;
            }

            // The check box is read in GetHoles, so the rows are refiltered; the tab set is left
            // as it is until the next full UpdateData.
            GetHoles();
            UpdateDataList();
            gridControl1.RefreshDataSource();
            UpdateEnableState();
        }

        private void comboDeckInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_StartUp)
            {
                return;
            }
            // The deck columns show whichever quantity the combo selects, so every row is rebuilt;
            // UpdateEnableState then switches the number format.
            UpdateDataList();
            gridControl1.RefreshDataSource();
            UpdateEnableState();
        }

        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // The row object already holds the edited value, written by the grid binding; the code
            // below copies it from there to the hole.
            var item = GetRowData(e.RowHandle);
            var hole = item?.Hole;
            // If things that don't involve loading changed then leave.
            if (new[] { 0, 3, 7 }.Contains(e.Column.AbsoluteIndex))
            {
                return;
            }
            Blast.UndoManager.BeginTransaction(strResources.stHoleTableEdit);
            // The hole is marked before any change so undo can restore its earlier state.
            Blast.UndoManager.MarkForEditUndo(hole);
            if (e.Column == gridColumnLength)
            {
                // Editing the length also sets the drill method to drilled; the value is converted
                // back from display units.
                hole.DrillMethod = DrillingMethodType.Drilled;
                hole.Length = UnitsMgr.ConvertExternal(item.Length, UnitType.Length);
            }
            else if (e.Column == gridColumnUnchargedCollar)
            {
                SetDeck(hole, 0, item.Stemming);
            }
            else if (e.Column == colUngassedCollar)
            {
                // no set for ungassed.
            }
            else if (e.Column == gridColumnIsWet)
            {
                // The wet state changes only when the check differs from the hole: checked sets
                // Wet and unchecked sets AssumeDry.
                if (!hole.IsWet && item.IsWet)
                {
                    hole.WetState = WetStateType.Wet;
                }
                else if (hole.IsWet && !item.IsWet)
                {
                    hole.WetState = WetStateType.AssumeDry;
                }
            }
            else if (e.Column == gridColumnDepthToWater)
            {
                hole.DepthToWater = item.DepthToWater;
            }
            else if (e.Column == gridColumnHoleType)
            {
                hole.HoleType = item.HoleType;
            }
            else if (e.Column == gridColumnDeck1)
            {
                SetDeck(hole, 1, item.Deck1);
            }
            else if (e.Column == gridColumnDelay1)
            {
                SetInitPoint(hole, item, 0, item.Delay1);
            }
            else if (e.Column == gridColumnDelay2)
            {
                SetInitPoint(hole, item, 1, item.Delay2);
            }
            else if (e.Column == gridColumnDelay3)
            {
                SetInitPoint(hole, item, 2, item.Delay3);
            }
            else if (e.Column == gridColumnDelay4)
            {
                SetInitPoint(hole, item, 3, item.Delay4);
            }
            else if (e.Column == gridColumnDelay5)
            {
                SetInitPoint(hole, item, 4, item.Delay5);
            }
            // After any handled edit the hole's display, hole data, layers and timing are
            // invalidated on the blast before the transaction is committed.
            hole.InvalidateDisplay();

            Blast.Invalidate(SPInvalidationSet.INVLD_HOLEDATA);
            Blast.Invalidate(SPInvalidationSet.INVLD_LAYERS);
            Blast.Invalidate(SPInvalidationSet.INVLD_TIMESEQUENCE);
            Blast.Invalidate(SPInvalidationSet.INVLD_TIMING);

            Blast.UndoManager.CommitTransaction();
            // The flag stops this form's own RefreshView from rebuilding all rows while the blast
            // refreshes its views; only the edited row is recomputed afterwards.
            _BlastUpdate = true;
            Blast.RefreshViews();
            _BlastUpdate = false;
            UpdateHole(item);
            gridControl1.RefreshDataSource();
            gridView1.Invalidate();
        }

        private void SetInitPoint(SPUGHole hole, HoleTableData item, int initPtIndex, double? delay)
        {
            // Only an initiation point the hole already has is changed; for a higher index nothing
            // happens.
            if (hole.Loading.NumInitPoints > initPtIndex)
            {
                var plane = hole?.Ring;
                // Editing a delay in a ring with automatic timing asks for confirmation; the ring
                // is switched to manual timing so the typed value is kept.
                if (plane!=null && plane.AutoTiming)
                {
                    if (MessageBoxEnh.Show(strResources.stAutoEBSWarning, strResources.stAutoEBSWarnCaption,
                        MessageBoxButtons.OKCancel,MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            // Cancel aborts the undo transaction and reloads the row from the
                            // hole, so the grid shows the unchanged delay again.
                            Blast.UndoManager.AbortTransaction();
                            UpdateHole(item);
                            gridControl1.RefreshDataSource();
                            gridView1.Invalidate();
                            return;
                        }
                        else
                        {
                            //Plane will be forced to manual timing.
                            Blast.UndoManager.MarkForEditUndo(plane);

                            plane.AutoTiming = false;

                        }

                }
                // A cleared cell sets the point to ISResource.EBS_UNDEF_TIME; in-hole timing is
                // then recalculated from the new value.
                hole.Loading.InitPoints[initPtIndex].ProgramTime = delay ?? ISResource.EBS_UNDEF_TIME;
                hole.CalcInholeTiming();
            }
        }

        private void SetDeck(SPUGHole hole, int deck, double? value)
        {
            if (deck == 0)// stemming
            {
                // Deck 0 means the uncharged collar: it is stored on the hole and applied to the
                // loading, which is then marked as manual.
                hole.UnchargedCollar = value;
                hole.ApplyUnchargedCollar();
                hole.Loading.SetManualLoading();
                hole.Invalidate(SPInvalidationSet.INVLD_HOLEDATA);
                return;
            }

            // The value is written according to what comboDeckInfo currently shows, the same
            // choice GetDeckData used to fill the cell.
            int selected = comboDeckInfo.SelectedIndex;
            HoleLoadingDeck result = hole.Loading.GetExplosiveDeck(deck);
            if (result == null)
            {
                return;
            }

            if (selected == 0)
            {
                result.Weight = UnitsMgr.ConvertExternal(value.Value, UnitType.Weight);
            }
            else if (selected == 1)
            {
                // Changing the deck start moves the deck through SetHorizon instead of setting a
                // field.
                result.SetHorizon(UnitsMgr.ConvertExternal(value.Value, UnitType.Length));
            }
            else if (selected == 2)
            {
                result.NItems = value.Value;
            }
            else if (selected == 3)
            {
                result.Length = UnitsMgr.ConvertExternal(value.Value, UnitType.Length);
            }

            // Any deck edit turns the loading into manual loading.
            hole.Loading.SetManualLoading();
            hole.Invalidate( SPInvalidationSet.INVLD_HOLEDATA );
        }

        private void gridControl1_ProcessGridKey(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter moves focus down one row and Shift+Enter up one, and only that row stays
                // selected; Handled stops the grid's own Enter handling.
                gridView1.FocusedRowHandle += e.Shift ? -1 : 1;

                gridView1.ClearSelection();
                gridView1.SelectRow(gridView1.FocusedRowHandle);
                e.Handled = true;
            }
        }

        private void ucLoadingEditor1_OnUpdate(object sender, LoadingEditorUpdateEventArgs args)
        {
            // mark hole before editing if hole is not null
            if (args.Hole != null)
            {
                // The hole is marked on the context's undo manager before the loading editor's
                // change, and its logging exceptions are updated.
                BlastContext.Context.UndoManager.MarkForEditUndo(args.Hole);
                // update LTL as well
                args.Hole.UpdateLoggingExceptions();
            }
        }

        private void toolTipController1_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
        {
        }

        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Display tool tip only if a grid view is hovered
            if ((e.SelectedControl is GridControl grid))
            {
                // Tooltips appear only over cells of the depth-to-water and uncharged-collar
                // columns.
                GridHitInfo hitInfo = gridView1.CalcHitInfo(e.ControlMousePosition);
                if (hitInfo.HitTest == GridHitTest.RowCell)
                {
                    // The tooltip id joins hit type and row handle, such as "RowCell12", so each
                    // row counts as a different object for the tooltip controller.
                    string id = hitInfo.HitTest.ToString() + hitInfo.RowHandle;
                    if (hitInfo.Column == gridColumnDepthToWater)
                    {
                        e.Info = new ToolTipControlInfo(id, strResources.stUseCtrlDelToClearDepthToWater);
                    }
                    else if (hitInfo.Column == gridColumnUnchargedCollar)
                    {
                        e.Info = new ToolTipControlInfo(id, strResources.stUseCtrlDelToClearUnchargedCollar);
                    }
                }
            }
        }

        private void gridView1_ShowingEditor(object sender, CancelEventArgs e)
        {
            // With no hole under the focused row, the editor opens as normal.
            if (!(GetRowData(gridView1.FocusedRowHandle)?.Hole is SPUGHole hole))
            {
                return;
            }

            if (gridView1.FocusedColumn == gridColumnDelay1)
            {
                // A delay cell can be edited only if the hole has that initiation point; for
                // example with two points Delay3 to Delay5 are blocked.
                e.Cancel = hole.Loading.NumInitPoints < 1;
            }

            if (gridView1.FocusedColumn == gridColumnDelay2)
            {
                e.Cancel = hole.Loading.NumInitPoints < 2;
            }

            if (gridView1.FocusedColumn == gridColumnDelay3)
            {
                e.Cancel = hole.Loading.NumInitPoints < 3;
            }

            if (gridView1.FocusedColumn == gridColumnDelay4)
            {
                e.Cancel = hole.Loading.NumInitPoints < 4;
            }

            if (gridView1.FocusedColumn == gridColumnDelay5)
            {
                e.Cancel = hole.Loading.NumInitPoints < 5;
            }

            if (gridView1.FocusedColumn == gridColumnIsWet)
            {
                // The wet check cannot be edited while the wet state is Determine.
                e.Cancel = hole.WetState == WetStateType.Determine;
            }
        }

        private void gridView1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // make nulls '--' in display
            if (e.Column == colUngassedCollar && e.Value == null)
            {
                e.DisplayText = "--";
            }
        }

        private void UpdateEnableState()
        {
            // Uses the largest deck count among the filtered holes, or 0 when there are none; for
            // example a maximum of 3 shows Deck1 to Deck3 and hides Deck4 and Deck5.
            int maxDecks = _Holes.Select(x => x.Loading.NumDecks).DefaultIfEmpty(0).Max();
            gridColumnDeck1.Visible = maxDecks > 0;
            gridColumnDeck2.Visible = maxDecks > 1;
            gridColumnDeck3.Visible = maxDecks > 2;
            gridColumnDeck4.Visible = maxDecks > 3;
            gridColumnDeck5.Visible = maxDecks > 4;

            // The ungassed collar column is shown only with variable density enabled, the only
            // case where UpdateHole fills it.
            colUngassedCollar.Visible = Blast?.SPDefaultValues.VariableDensitySettings.EnableVariableDensity ?? false;

            // Item counts (combo index 2) use whole numbers and every other quantity one decimal,
            // replacing the formats set in the designer.
            repItemDeckEdit.DisplayFormat.FormatString = comboDeckInfo.SelectedIndex == 2 ? "F0" : "F1";
            repItemDeckEdit.EditFormat.FormatString = comboDeckInfo.SelectedIndex == 2 ? "F0" : "F1";
            gridColumnDeck1.DisplayFormat.FormatString = comboDeckInfo.SelectedIndex == 2 ? "F0" : "F1";
            gridColumnDeck2.DisplayFormat.FormatString = comboDeckInfo.SelectedIndex == 2 ? "F0" : "F1";
            gridColumnDeck3.DisplayFormat.FormatString = comboDeckInfo.SelectedIndex == 2 ? "F0" : "F1";
            gridColumnDeck4.DisplayFormat.FormatString = comboDeckInfo.SelectedIndex == 2 ? "F0" : "F1";
            gridColumnDeck5.DisplayFormat.FormatString = comboDeckInfo.SelectedIndex == 2 ? "F0" : "F1";
        }
    }
}
