/*
 * Hosts the main window of the blast design program. It holds at most one SPUGBlast project and
 * connects it to the 3D view, the docked panels, the tool manager and the floating data windows.
 * Menu commands are routed to project, import, export, EBS and Cosmos operations. Every state
 * change passes through SetProject, ReleaseProject and UpdateEnableState, which keep the open
 * project, the file name, the menu enable states and the window title in step. Panels and other
 * parts talk to the form through NotificationMgr messages, which Notification turns into searches,
 * ring-view changes and redraws. A timer checks the licence with the server again and can close
 * the program if the licence has been revoked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using System.Drawing;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTabbedMdi;
using Galmevo.SPUground;
using QuateLio;
using Calnoza.WinForms;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Cosmos.XApi;
using Cosmos.Authentication;
using Galmevo.SPUground.Cosmos;
using System.Threading.Tasks;
using Galmevo.SHOTPlusUG.Properties;
using Galmevo.SPReporting.Forms;
using Galmevo.SPUground.Exports;
using Galmevo.SPUground.Exports.DXF;
using Galmevo.SPUground.Exports.Excel;
using Galmevo.SPUground.Exports.Text;
using Galmevo.SPUground.Imports;
using Galmevo.SPUground.Imports.DXF;
using Galmevo.SPUground.Printing;
using Galmevo.SPUground.Tools;
using Galmevo.SPUground.ViewObjects;



namespace Galmevo.SHOTPlusUG
{
    public partial class SPUGMainForm : DevExpress.XtraEditors.XtraForm, INotifyObserver
    {
        /// <summary>
        /// Pixel height added below the ring-view controls when their panel floats, so that the
        /// whole control fits under the panel's title bar.
        /// </summary>
        const int DOCK_PANEL_HEADER_HEIGHT = 20;
        /// <summary>
        /// Minimum number of minutes between server licence checks. Each timer tick compares the
        /// elapsed time against this value, so the timer's own interval only sets how often that
        /// comparison is made.
        /// </summary>
        const double Licence_Check_Interval_Mins = 60;

        /// <summary>
        /// The one open project, or null when none is open. Most menu handlers use it without a
        /// null check, because UpdateEnableState disables their items while it is null.
        /// </summary>
        SPUGBlast _Project;
        /// <summary>
        /// Path the project was opened from or last saved to. An empty value means the project has
        /// no file yet: Save then goes to Save As, and the title shows the new-project text.
        /// </summary>
        string _FileName = "";
        /// <summary>
        /// True only while UpdateEnableState writes the hole-ID menu check. During that time the
        /// CheckedChanged handler ignores the change instead of toggling the project setting.
        /// </summary>
        bool _ManualSet;
        /// <summary>
        /// Time of the last licence check. The tick handler measures from it, and it is reset at
        /// first display and at the start of each check.
        /// </summary>
        DateTime _LastLicenceRevocationCheck = DateTime.Now;
        /// <summary>
        /// Mode, text and wildcard flag of the last search. Find Next repeats it and ignores the
        /// request while it is null. The ID dialog is prefilled from it only when the mode is ByID.
        /// </summary>
        Tuple<FindHoleMode, string, bool> lastFindHoleCriteria;
        /// <summary>
        /// Switches the active 3D editing tool. It is also registered as an observer for as long as
        /// a project is open.
        /// </summary>
        readonly ToolManager _ToolManager = new ToolManager();
        /// <summary>
        /// Floating data windows, each one created on first use by ShowDataWindow. ReleaseProject
        /// sets all of them to null, so the next project gets new windows.
        /// </summary>
        Form _Layout, _Timing, _SingleHole, _PowderFactor, _HoleTable, _Quantities, _ProjectCosts, _TimingOverlap, _EBSFieldReport, _EBSFiringSummary;

        public SPUGMainForm()
        {
            InitializeComponent();
            // Other code reaches this window through AppUtils.MainForm from here on.
            AppUtils.MainForm = this;

            // The tool manager is connected to the bars, the form, the context menu and the 3D
            // view. Each tool is then registered with the menu button that selects it.
            // ToolFromButton later maps mnuSelectTool back to its tool so it can become the
            // default.
            _ToolManager._BarManager = barManager1;
            _ToolManager._ParentForm = this;
            _ToolManager.ContextMenu = popupMenuTools;
            _ToolManager.EditView = glControl1;
            _ToolManager.AddTool(new SPUGSelectTool(mnuSelectTool));
            _ToolManager.AddTool(new EVPanTool(mnuPanTool));
            _ToolManager.AddTool(new EVZoomTool(mnuZoomTool));
            _ToolManager.AddTool(new EVZoomAllTool(mnuZoomAllTool));
            _ToolManager.AddTool(new EVRotate3DTool(mnuRotateTool));
            _ToolManager.AddTool(new RotateCardinalViewsTool(mnuCardinalViewsTool));
            _ToolManager.AddTool(new SPTieTool(mnuTieTool, ucISPalette1));
            _ToolManager.AddTool(new SPUGPlanTool(mnuPlanTool));
            _ToolManager.AddTool(new SPUGSectionTool(mnuSectionTool));
            _ToolManager.AddTool(new SPUGLoadingTool(mnuLoadingTool));
            _ToolManager.AddTool(new SPHoleLabellingTool(mnuHoleLabellingTool));
            _ToolManager.AddTool(new SPDummyHoleTool(mnuDummyHoleTool));
            _ToolManager.AddTool(new DrillDirectionArrowTool(mnuDrillArrowTool));
            _ToolManager.AddTool(new SPUGEbsLeadinTool(mnuEbsLeadinTool));
            _ToolManager.AddTool(new SPEBSSetTool(mnuEBSSetTool, ucEBSToolBar1));
            _ToolManager.AddTool(new SPEbsDeckSetTool(mnuEbsDeckSetTool, ucEBSToolBar1));
            _ToolManager.AddTool(new SPEbsDeckAddSubTool(mnuEbsDeckAddSubTool));
            _ToolManager.AddTool(new SPClipPolylineToPolygonTool(mnuClipPolylinesTool));
            _ToolManager.AddTool(new SPRelabelDuplTool(mnuRelabelDuplTool));
            _ToolManager.AddTool(new SPPrintMgrTool(mnuPrintMgrTool));
            _ToolManager.DefaultTool = _ToolManager.ToolFromButton(mnuSelectTool);

            // After every render of the 3D view, the tie legend is drawn on top, but only when a
            // project is open and its visibility manager has the legend switched on.
            glControl1.AfterRender = view =>
            {
                if (_Project != null && _Project.HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.TieLegend))
                    SPTieLegend.DrawTieLegend(_Project, view);
            };
            // The ring-view panel gets the tool manager and the 3D view now. It gets a project
            // only in SetProject.
            ucRingViewControls1.ToolManager = _ToolManager;
            ucRingViewControls1.GlControl = glControl1;
            // From here on Notification receives preference, search, view and project messages,
            // until the form actually closes.
            NotificationMgr.RegisterObserver(this);

            // The units and environment menus are synced to the current global settings. With no
            // project yet, UpdateEnableState disables the project menu items and sets the bare
            // title.
            UpdateSelectedDisplayUnits();
            UpdateSelectedCosmosEnvironment();
            UpdateEnableState();
        }

        private void SPUGMainForm_Shown(object sender, EventArgs e)
        {
            // The renewal warning is checked once, at first display. The check time is then
            // recorded, so the first timed server check comes a full interval later.
            CosmosLicenceMgr.CheckForRenewLicence(this, CosmosLicenceMgr.WARNING_DAYS);
            _LastLicenceRevocationCheck = DateTime.Now;
            timerLicenceRevocation.Start();
        }

        private void SPUGMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled when the user cancels the save prompt or the Save As dialog.
            // The form stops observing only when closing goes ahead. With no project open, nothing
            // is asked.
            if (_Project != null && !CloseFile())
                e.Cancel = true;
            else
                NotificationMgr.UnRegisterObserver(this);
        }

        /// <summary>
        /// The 3D control paints and resizes itself through its own methods.
        /// </summary>
        private void glControl1_Paint(object sender, PaintEventArgs e) => glControl1.DoPaint();

        private void glControl1_Resize(object sender, EventArgs e) => glControl1.ResizeWindow();

        #region Project

        /// <summary>Makes the project the one the window shows and works on.</summary>
        private void SetProject(SPUGBlast project)
        {
            // _Project is assigned first because the NotificationProjectChanged handler
            // (UpdateEnableState) and the panels read it.
            _Project = project;
            _Project.AttachView(glControl1);
            _ToolManager.EntityOwner = _Project;
            // The project and the tool manager become observers here. ReleaseProject unregisters
            // both.
            NotificationMgr.RegisterObserver(_Project);
            NotificationMgr.RegisterObserver(_ToolManager);
            // This message reaches this form too, whose handler runs UpdateEnableState, as well as
            // every other registered observer.
            NotificationMgr.SendNotification(new NotificationProjectChanged());
            ucRingViewControls1.Project = _Project;
            _Project.AttachView(ucLoggerAssignment1);
            _Project.AttachView(ucTimingDependency1);
            ucLoggerAssignment1.Project = ucTimingDependency1.Project = _Project;
            // The filter panel and the palette are initialised against the new project's data,
            // resources and pick lists.
            ucFilterAndSearch1.Initialise(_Project, _ToolManager);
            ucISPalette1.Initialize(_Project.Resources, _Project.PickLists);
            // Each project starts with the default select tool.
            _ToolManager.CurrentTool = _ToolManager.DefaultTool;
            // A full invalidation comes before the refresh so every layer is built for the new
            // project. The view then zooms to its extent.
            _Project.Invalidate(SPInvalidationSet.INVLD_ALL);
            _Project.RefreshViews();
            glControl1.ZoomAll();
            UpdateEnableState();
        }

        /// <summary>Opens the project file _FileName.</summary>
        private void OpenFile()
        {
            // The log line is written before loading, so it appears even when the load fails.
            AppUtils.LogInfo(string.Format(strResources.stOpenedFile, _FileName));
            try
            {
                // The constructor reads the file named in _FileName. Any exception, whether from
                // reading or from SetProject, is caught below.
                SetProject(new SPUGBlast(_FileName));
            }
            catch (Exception ex)
            {
                AppUtils.LogError(string.Format(strResources.stOpenError, _FileName), ex);
                XtraMessageBox.Show(this, string.Format(strResources.stOpenError, _FileName), strResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // ReleaseProject removes whatever SetProject attached before the exception and
                // clears _FileName. The window is left in its no-project state.
                ReleaseProject();
            }
        }

        /// <summary>Closes the project, offering to save it first; false when the user cancels.</summary>
        private bool CloseFile()
        {
            // Only a project with unsaved changes prompts. Yes saves, through Save As if there is
            // no file. No discards the changes. Cancel, or a cancelled Save As, returns false and
            // keeps the project open.
            if (_Project != null && _Project.IsDirty)
            {
                switch (XtraMessageBox.Show(this, strResources.stWishToSave, strResources.stConfirmation, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Cancel: return false;
                    case DialogResult.Yes:
                        if (!DoFileSave()) return false;
                        break;
                }
            }
            // This also runs with no project open, so the file name and the menus are reset either
            // way.
            ReleaseProject();
            return true;
        }

        private bool DoFileSave()
        {
            // A project with no file goes to Save As. Save As sets _FileName and calls back here,
            // so the second pass takes the save branch and does not loop.
            if (string.IsNullOrEmpty(_FileName))
                return DoFileSaveAs();
            // The data file manager gets the path on every save, so a name picked in Save As is
            // used.
            _Project.DataFileMgr.Filename = _FileName;
            _Project.SaveFile();
            barStaticStatus.Caption = string.Format(strResources.stFileSaved, _FileName);
            UpdateEnableState();
            return true;
        }

        private bool DoFileSaveAs()
        {
            // The dialog starts at the current path. Cancelling leaves _FileName unchanged and
            // returns false, which CloseFile treats like Cancel.
            using (var dlg = new SaveFileDialog { Title = strResources.stSPUGSaveCaption, Filter = strResources.stShotplusSaveFilter, FileName = _FileName })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return false;
                _FileName = dlg.FileName;
            }
            return DoFileSave();
        }

        /// <summary>Lets go of the project: its views, windows, tools and settings pages.</summary>
        private void ReleaseProject()
        {
            if (_Project != null)
            {
                // Ring view is left while _Project is still set, because the exit handler restores
                // the saved view through SetView, and SetView refreshes the project.
                Notification(new NotificationExitMode("RingView"));
                // The active tool is cleared before the project and the tool manager's entity
                // owner are released.
                _ToolManager.CurrentTool = null;
                FloatingWindowManager.CloseAllForms();
                // Clearing these fields makes ShowDataWindow create new windows for the next
                // project.
                _Layout = _Timing = _SingleHole = _PowderFactor = _HoleTable = _Quantities = _ProjectCosts = _TimingOverlap = _EBSFieldReport = _EBSFiringSummary = null;
                NotificationMgr.UnRegisterObserver(_Project);
                NotificationMgr.UnRegisterObserver(_ToolManager);
                // The project's settings modules are removed from the global settings manager, so
                // the settings dialog stops editing them.
                AppSettingsMgr.DeRegisterModule(_Project.SPDefaultValues);
                AppSettingsMgr.DeRegisterModule(_Project.SPDesignData);
                AppSettingsMgr.DeRegisterModule(_Project.OldLoadingRules);
                AppSettingsMgr.DeRegisterModule(_Project.UserSettings);
                _Project.ReleaseAll();
                _ToolManager.EntityOwner = null;
                ucRingViewControls1.Project = null;
                ucLoggerAssignment1.Project = ucTimingDependency1.Project = null;
                _Project = null;
                // The 3D view is redrawn at once so that nothing of the released project stays on
                // screen.
                glControl1.RefreshViewImmediate();
            }
            // These two lines run even with no project, so a close on an empty window still resets
            // the title and the menus.
            _FileName = "";
            UpdateEnableState();
        }

        /// <summary>Asks the other running copies of the program to close.</summary>
        private void CloseOtherInstances()
        {
            // This matches processes by this program's process name. It skips this process and any
            // process without a main window. CloseMainWindow asks each one to close, so each runs
            // its own closing prompts.
            var current = System.Diagnostics.Process.GetCurrentProcess();
            foreach (var process in System.Diagnostics.Process.GetProcessesByName(current.ProcessName))
                if (process.Id != current.Id && process.MainWindowHandle != IntPtr.Zero)
                    process.CloseMainWindow();
        }

        private void UpdateEnableState()
        {
            // Every bar button whose name starts with "mnu" follows whether a project is open.
            // New, New from Template, Open, Exit, Settings and Cosmos logoff are left alone
            // because they work without a project. Items that are not BarButtonItem are not
            // touched here.
            bool open = _Project != null;
            foreach (BarItem item in barManager1.Items)
                if (item is BarButtonItem && item.Name?.StartsWith("mnu") == true && item.Name != nameof(mnuFileNew) && item.Name != nameof(mnuFileNewFromTemplate) && item.Name != nameof(mnuFileOpen)
                    && item.Name != nameof(mnuFileExit) && item.Name != nameof(mnuEditSettings) && item != mnuBlastIQLogoff)
                    item.Enabled = open;
            // _ManualSet stops the hole-ID check change written here from toggling the project
            // setting through its handler.
            _ManualSet = true;
            mnuViewHoleIdsAtCollar.Enabled = open;
            mnuViewHoleIdsAtCollar.Checked = open && _Project.UserSettings.HoleIdsAtCollar;
            _ManualSet = false;
            // Examples: an open project with no file gives the display name, " - " and the
            // new-project text. With a file the path is shown. With no project only the display
            // name is shown.
            Text = SPFeatures.AppDisplayName + (open ? " - " + (string.IsNullOrEmpty(_FileName) ? strResources.stNewProject : _FileName) : "");
        }

        #endregion

        #region Find holes

        /// <summary>
        /// Shows the search result in the status bar, then refreshes the views so the found holes
        /// are drawn.
        /// </summary>
        private void AfterFindHole(string msg)
        {
            barStaticStatus.Caption = msg;
            _Project.RefreshViews();
        }

        private void AfterFindMatchingHoleByID(string criteria, bool wildcardsAllowed, int numMatches, int? matchIndex = null)
        {
            // The criteria are stored on every result, so a later Find Next repeats this search.
            lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.ByID, criteria, wildcardsAllowed);
            // Example: a next search returning match 3 of 7 gives the "next" text with 3, 7 and
            // the criteria. A search over all holes passes no index and gets the count text, and
            // so does a next search that finds zero matches.
            AfterFindHole(matchIndex.HasValue && numMatches > 0
                ? string.Format(strResources.stAfterFindNextMatchingHoleByID, matchIndex, numMatches, criteria)
                : string.Format(strResources.stAfterFindAllMatchingHolesByID, numMatches, criteria));
        }

        private void AfterFindMatchingHoleByEBSInitID(string criteria, bool wildcardsAllowed, int numMatches, int? matchIndex = null)
        {
            // Same message choice as AfterFindMatchingHoleByID, for the EBS initiator ID mode.
            lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.ByEBSInitID, criteria, wildcardsAllowed);
            AfterFindHole(matchIndex.HasValue && numMatches > 0
                ? string.Format(strResources.stAfterFindNextMatchingHoleByEBSInitID, matchIndex, numMatches, criteria)
                : string.Format(strResources.stAfterFindAllMatchingHolesByEBSInitID, numMatches, criteria));
        }

        /// <summary>Asks for an ID (wildcards allowed) and finds all holes whose initiators carry it.</summary>
        private void FindByInput(FindHoleMode mode, string caption, Action<string, bool, int, int?> afterFind)
        {
            // Cancelled or blank input does nothing. Wildcards are always allowed, and the mode
            // passed to the project chooses which ID is matched. No index is passed, so the "all"
            // message with the match count is shown.
            if (InputBoxEnh.Show(caption, caption, out string criteria) == DialogResult.OK && !string.IsNullOrWhiteSpace(criteria))
                afterFind(criteria, true, _Project.FindAllMatchingHolesByEBSInitID(criteria, true, false, mode), null);
        }

        /// <summary>Finds the holes the filter and search panel asks for; find next repeats the last search.</summary>
        private void FindHoles(NotificationFindHolesRequestType request)
        {
            // Both the panel's requests and the Edit menu come through here. With no project open,
            // the request is ignored.
            if (_Project == null) return;
            switch (request)
            {
                case NotificationFindHolesRequestType.FindByID:
                    // The ID dialog is prefilled with the last criteria and wildcard flag only
                    // when the last search was by ID. The dialog reports back through
                    // AfterFindMatchingHoleByID, which stores the new criteria.
                    new frmFindHoleByIDDlg().Show(this, _Project, AfterFindMatchingHoleByID,
                        lastFindHoleCriteria?.Item1 == FindHoleMode.ByID ? new Tuple<string, bool>(lastFindHoleCriteria.Item2, lastFindHoleCriteria.Item3) : null);
                    break;
                case NotificationFindHolesRequestType.FindByInitID:
                    FindByInput(FindHoleMode.ByEBSInitID, Galmevo.SPUground.Properties.strResources.stFindIDCaption, AfterFindMatchingHoleByEBSInitID);
                    break;
                case NotificationFindHolesRequestType.FindWirelessDrxID:
                    FindByInput(FindHoleMode.FindWirelessDrxID, strResources.stFindByWirelessDrxID, AfterFindMatchingHoleByWirelessDrxID);
                    break;
                case NotificationFindHolesRequestType.FindWirelessBoosterID:
                    FindByInput(FindHoleMode.FindWirelessBoosterID, strResources.stFindByWirelessBoosterID, AfterFindMatchingHoleByWirelessBoosterID);
                    break;
                case NotificationFindHolesRequestType.FindEmpty:
                    // Searches without text store only the mode. The criteria are null and
                    // wildcards false, and Find Next ignores both in these modes.
                    lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.Empty, null, false);
                    AfterFindHole(string.Format(strResources.stAfterFindAllEmptyHoles, _Project.FindAllEmptyHoles()));
                    break;
                case NotificationFindHolesRequestType.FindLoaded:
                    lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.ChargingData, null, false);
                    AfterFindHole(string.Format(strResources.stAfterFindAllHolesWithChargingData, _Project.FindAllHolesWithChargingData()));
                    break;
                case NotificationFindHolesRequestType.FindMisfires:
                    lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.Misfired, null, false);
                    AfterFindHole(string.Format(strResources.stAfterFindAllMisfires, _Project.FindAllMisfiredHoles()));
                    break;
                case NotificationFindHolesRequestType.FindUnprogrammed:
                    lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.UnprogrammedEBSInits, null, false);
                    AfterFindHole(string.Format(strResources.stAfterFindAllHolesWithUnprogrammedEBSInits, _Project.FindAllHolesWithUnprogrammedEBSInits()));
                    break;
                // With no earlier search this case does not match, and the request is silently
                // ignored.
                case NotificationFindHolesRequestType.FindNext when lastFindHoleCriteria != null:
                    string criteria = lastFindHoleCriteria.Item2;
                    bool wildcards = lastFindHoleCriteria.Item3;
                    // ID searches go back through their AfterFind method, which stores the same
                    // criteria again and picks the message from the index (Item1) and the count
                    // (Item2).
                    switch (lastFindHoleCriteria.Item1)
                    {
                        case FindHoleMode.ByID:
                            var found = _Project.FindNextMatchingHoleByID(criteria, wildcards);
                            AfterFindMatchingHoleByID(criteria, wildcards, found.Item2, found.Item1);
                            break;
                        case FindHoleMode.ByEBSInitID:
                            found = _Project.FindNextMatchingHoleByEBSInitID(criteria, wildcards);
                            AfterFindMatchingHoleByEBSInitID(criteria, wildcards, found.Item2, found.Item1);
                            break;
                        case FindHoleMode.FindWirelessDrxID:
                            found = _Project.FindNextMatchingHoleByWirelessDrxID(criteria, wildcards);
                            AfterFindMatchingHoleByWirelessDrxID(criteria, wildcards, found.Item2, found.Item1);
                            break;
                        case FindHoleMode.FindWirelessBoosterID:
                            found = _Project.FindNextMatchingHoleByWirelessBoosterID(criteria, wildcards);
                            AfterFindMatchingHoleByWirelessBoosterID(criteria, wildcards, found.Item2, found.Item1);
                            break;
                        case FindHoleMode.Empty:
                            // For modes without text, only Item1 of the project's result is put
                            // into the message.
                            AfterFindHole(string.Format(strResources.stAfterFindNextEmptyHole, _Project.FindNextEmptyHole().Item1));
                            break;
                        case FindHoleMode.ChargingData:
                            AfterFindHole(string.Format(strResources.stAfterFindNextHoleWithChargingData, _Project.FindNextHoleWithChargingData().Item1));
                            break;
                        case FindHoleMode.Misfired:
                            AfterFindHole(string.Format(strResources.stAfterFindNextMisfire, _Project.FindNextMisfiredHole().Item1));
                            break;
                        case FindHoleMode.UnprogrammedEBSInits:
                            AfterFindHole(string.Format(strResources.stAfterFindNextHoleWithUnprogrammedEBSInits, _Project.FindNextHoleWithUnprogrammedEBSInits().Item1));
                            break;
                    }
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Observer entry point. Each message is handled by the first case whose type and
        /// when-guard match. A failed guard skips the message silently, for example an exit-mode
        /// message when no ring is selected.
        /// </summary>
        public void Notification(NotificationMessage anObject)
        {
            switch (anObject)
            {
                case NotifyPreferencesUpdated _:
                    UpdateSelectedDisplayUnits();
                    break;
                case NotificationFindHolesRequest request:
                    FindHoles(request._Type);
                    break;
                case NotifyProjectRefreshViews _:
                    // Refresh requests may come with no project open, hence the null-conditional
                    // call.
                    _Project?.RefreshViews();
                    break;
                case NotifyImmediateRefreshGLControl _:
                    glControl1.RefreshViewImmediate();
                    break;
                // A progress message with a null text leaves the status bar as it is.
                case NotificationStatusProgress progress when progress._Message != null:
                    barStaticStatus.Caption = progress._Message;
                    break;
                case NotificationProjectChanged _:
                    UpdateEnableState();
                    break;
                // Ring view is entered only when the target can give a ring view and a project is
                // open.
                case NotificationEnterMode enter when enter._Target is IRingViewable ring && _Project != null:
                    EnterRingView(ring);
                    break;
                // Leaving ring view clears the focus on the project, the ring controls and the 3D
                // view. It then restores view "0", which was saved on entry.
                case NotificationExitMode _ when ucRingViewControls1.SelectedRing != null:
                    _Project.FocussedRing = null;
                    _Project.FocussedPlan = null;
                    _Project.UIDefaults.InRingView = false;
                    ucRingViewControls1.SelectedRing = null;
                    glControl1.FocussedObject = null;
                    SetView(_SavedViews["0"]);
                    break;
                case NotificationReverseView reverse when ucRingViewControls1.SelectedRing != null:
                    // The reversed view is computed on a clone of the viewport, so the live
                    // viewport changes only through SetView.
                    var reversed = (EVOpenGLControlState)glControl1.Viewport.Clone();
                    ucRingViewControls1.SelectedRing.ToggleViewDirection(reversed);
                    // When _Reverse is set, the project also reverses its ring views for the
                    // selected ring.
                    if (reverse._Reverse)
                        _Project.ReverseRingViews(ucRingViewControls1.SelectedRing);
                    SetView(reversed);
                    break;
                case NotificationSaveView save:
                    // The clone is stored under the message's name, replacing any earlier view of
                    // that name.
                    _SavedViews[save._Name] = (EVOpenGLControlState)glControl1.Viewport.Clone();
                    break;
                // Restoring a name that was never saved does nothing.
                case NotificationRestoreView restore when _SavedViews.TryGetValue(restore._Name, out var saved):
                    SetView(saved);
                    break;
                case NotificationRingViewOnlyCurrent _ when _Project != null:
                    // The panel's only-current-ring flag is copied to the project. Layers are
                    // rebuilt so the other rings appear or disappear.
                    _Project.ShowCurrentRingOnly = ucRingViewControls1.ShowCurrentOnly;
                    _Project.Invalidate(SPInvalidationSet.INVLD_LAYERS);
                    _Project.RefreshViews();
                    break;
            }
        }

        #region Ring view

        /// <summary>The views saved by name ("1", "2"); "0" is the view from before the ring view, given back when it is left.</summary>
        readonly Dictionary<string, EVOpenGLControlState> _SavedViews = new Dictionary<string, EVOpenGLControlState>();

        /// <summary>Focuses the ring (or plan) and shows it face on.</summary>
        private void EnterRingView(IRingViewable ring)
        {
            // View "0" is saved only when coming from the normal view. Moving from ring to ring
            // keeps the original view for the exit.
            if (ucRingViewControls1.SelectedRing == null)
                _SavedViews["0"] = (EVOpenGLControlState)glControl1.Viewport.Clone();
            // Each focus field gets the ring only if the ring is of that type, otherwise null.
            // RingViewId is Guid.Empty when the ring is not a base plane.
            _Project.FocussedRing = ring as SPUGBasePlane;
            _Project.FocussedPlan = ring as SPUGPlanClass;
            _Project.UIDefaults.InRingView = true;
            _Project.UIDefaults.RingViewId = (ring as SPUGBasePlane)?.GlobalId ?? Guid.Empty;
            ucRingViewControls1.SelectedRing = ring;
            glControl1.FocussedObject = ring;
            // The ring computes its face-on view for the current size of the control.
            SetView(ring.GetRingView(glControl1.Size));
        }

        private void SetView(EVOpenGLControlState view)
        {
            // A null view leaves the current view unchanged.
            if (view == null) return;
            glControl1.SetViewState(view);
            // The ring-view panel's direction display follows the eye line of the applied view.
            ucRingViewControls1.SetRingViewDirection(T3DVector.FromVector3(view.EyeLine));
            _Project.RefreshViews();
        }

        #endregion

        #region Menu items

        private void mnuFileNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            // New first closes the current project. If the user cancels, nothing happens.
            // ReleaseProject has already emptied _FileName, so the title shows the new-project
            // text.
            if (!CloseFile()) return;
            SetProject(new SPUGBlast());
        }

        private void mnuFileNewFromTemplate_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (var dlg = new OpenFileDialog { Filter = strResources.stShotplusTemplateFilter, InitialDirectory = SPTemplateMgr.TemplateFolder() })
            {
                // The dialog comes first, then CloseFile. Cancelling either one leaves the current
                // project open. A template-based project has no file name, so its first save asks
                // for one.
                if (dlg.ShowDialog(this) != DialogResult.OK || !CloseFile()) return;
                var project = new SPUGBlast();
                project.ReadTemplate(dlg.FileName);
                SetProject(project);
            }
        }

        private void mnuFileOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (var dlg = new OpenFileDialog { Filter = strResources.stShotplusFilter })
            {
                // The same order as the template case. OpenFile then loads the path placed in
                // _FileName.
                if (dlg.ShowDialog(this) != DialogResult.OK || !CloseFile()) return;
                _FileName = dlg.FileName;
                OpenFile();
            }
        }

        /// <summary>
        /// Save and Save As go through DoFileSave and DoFileSaveAs. Their false results are not
        /// used here.
        /// </summary>
        private void mnuFileSave_ItemClick(object sender, ItemClickEventArgs e) => DoFileSave();

        private void mnuFileSaveAs_ItemClick(object sender, ItemClickEventArgs e) => DoFileSaveAs();

        private void mnuFileSaveTemplate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A template is written to the template folder and does not change _FileName.
            using (var dlg = new SaveFileDialog { Title = strResources.stSPUGTemplateSaveCaption, Filter = strResources.stShotplusTemplateFilter, InitialDirectory = SPTemplateMgr.TemplateFolder() })
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    _Project.SaveTemplate(dlg.FileName);
        }

        private void mnuFileClose_ItemClick(object sender, ItemClickEventArgs e) => CloseFile();

        /// <summary>
        /// Close runs FormClosing, which gives the save prompt.
        /// </summary>
        private void mnuFileExit_ItemClick(object sender, ItemClickEventArgs e) => Close();

        private void AfterImport(bool zoomAll)
        {
            // Imports can add anything, so all layers are rebuilt. The view zooms to the extent
            // only when the caller asks for it.
            _Project.Invalidate(SPInvalidationSet.INVLD_ALL);
            _Project.RefreshViews();
            if (zoomAll) glControl1.ZoomAll();
        }

        private void mnuImportText_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Views are rebuilt only when the dialog reports that an import happened.
            if (frmTextImportDialog.Execute(this, _Project)) AfterImport(true);
        }

        private void mnuImportSurpac_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The Surpac dialog also decides, through zoomAll, whether the view zooms to the
            // extent.
            if (frmSurpacImportDialog.Execute(this, _Project, out bool zoomAll)) AfterImport(zoomAll);
        }

        private void mnuImportDXF_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (var dlg = new OpenFileDialog { Title = strResources.stDXFImportCaption, Filter = strResources.stDXFExportDXFFiles + " (*.dxf)|*.dxf" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                // The reader adds entities to _Project and returns the counts and the text of
                // unmatched items through out parameters. The third out value is discarded.
                SPnetDxfReader.ReadDXF(dlg.FileName, _Project, false, false, SPDxfReader.DxfPointFilter.None, out int entities, out int points, out _, out string missing);
                AfterImport(true);
                // Example: 12 entities and 30 points report 42. The missing text is added on a new
                // line only when it is not empty.
                XtraMessageBox.Show(this, string.Format(strResources.stDXFImportResult, entities + points) + (string.IsNullOrEmpty(missing) ? "" : Environment.NewLine + missing),
                                    strResources.stDXFImportCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void mnuExportText_ItemClick(object sender, ItemClickEventArgs e) => frmTextExportDialog.Execute(this, _Project);

        private void mnuExportSurpac_ItemClick(object sender, ItemClickEventArgs e) => frmExportSurpacDlg.Execute(this, _Project);

        private void mnuExportDXF_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (var dlg = new SaveFileDialog { Title = strResources.stDXFExportCaption, Filter = strResources.stDXFExportDXFFiles + " (*.dxf)|*.dxf" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                // Only visible BaseEntity objects are written, in the AutoCad2000 format with
                // surfaces as 3D faces. The out value is discarded, and the result message follows
                // every write that returns.
                SPDxfWriter.WriteDXF(dlg.FileName, _Project.Entities().OfType<BaseEntity>().Where(x => x.IsVisible()).ToList(),
                                     SPDxfWriter.DxfExportFormat.AutoCad2000, SPDxfWriter.SurfaceExportMode.Face3D, out _);
                XtraMessageBox.Show(this, strResources.stDXFExportResult, strResources.stDXFExportCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void mnuExportQuantities_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The user chooses all, visible or selected items first. Cancelling stops before the
            // file dialog opens.
            if (!frmAllOrVisibleOrSelectedDlg.Execute(this, out ItemSelection selection)) return;
            using (var dlg = new SaveFileDialog { Title = strResources.stExportQuantitiesFile, Filter = "Excel (*.xlsx)|*.xlsx|Excel 97-2003 (*.xls)|*.xls|CSV (*.csv)|*.csv" })
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    ExcelExport.ExportQuantities(dlg.FileName, _Project, selection, dlg.FilterIndex == 1 ? ExcelExportFormat.MicrosoftExcel2007
                        : dlg.FilterIndex == 2 ? ExcelExportFormat.MicrosoftExcel : ExcelExportFormat.CommaDelimitedText);
        }

        private void mnuFilePrintRings_ItemClick(object sender, ItemClickEventArgs e) =>
            frmScalePrintingDlg.Execute(this, new RingPrintManager(this, _Project, _Project.FileHeader.Title, glControl1.Size));

        private void mnuFileReports_ItemClick(object sender, ItemClickEventArgs e) => frmSelectReportDlg.Execute(this, _Project);

        private void mnuEditSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Settings stays enabled with no project, so the project is redrawn only when one is
            // open and the dialog reports saved changes.
            if (AppSettingsMgr.EditSettings(null, true, null) && _Project != null)
            {
                _Project.Invalidate(SPInvalidationSet.INVLD_ALL);
                _Project.RefreshViews();
            }
        }

        private void mnuEditLoadingRules_ItemClick(object sender, ItemClickEventArgs e) => _Project.EditRules();

        private void mnuEditApplyRules_ItemClick(object sender, ItemClickEventArgs e) => _Project.ApplyRules();

        private void mnuEditCostSchema_ItemClick(object sender, ItemClickEventArgs e) => frmEditCostSchema.Execute(this);

        private void mnuEditBlastOutcomes_ItemClick(object sender, ItemClickEventArgs e) => frmBlastOutcomesDlg.Execute(this, _Project);

        /// <summary>
        /// The Edit menu searches use the same FindHoles path as the filter panel's requests.
        /// </summary>
        private void mnuEditFindHole_ItemClick(object sender, ItemClickEventArgs e) => FindHoles(NotificationFindHolesRequestType.FindByID);

        private void mnuEditFindNext_ItemClick(object sender, ItemClickEventArgs e) => FindHoles(NotificationFindHolesRequestType.FindNext);

        private void mnuEditRelabelDupls_ItemClick(object sender, ItemClickEventArgs e) => frmRelabelDuplsDlg.Execute(this, _Project);

        /// <summary>
        /// These View items only show docked panels. The panels' own buttons hide them.
        /// </summary>
        private void mnuViewRingViewControls_ItemClick(object sender, ItemClickEventArgs e) => dockRingViewControls.Visibility = DockVisibility.Visible;

        private void mnuViewPalette_ItemClick(object sender, ItemClickEventArgs e) => dockPalette.Visibility = DockVisibility.Visible;

        private void mnuViewEBSToolBar_ItemClick(object sender, ItemClickEventArgs e) => dockEBSToolBar.Visibility = DockVisibility.Visible;

        private void mnuViewLoggerAssignment_ItemClick(object sender, ItemClickEventArgs e) => dockLoggerAssignment.Visibility = DockVisibility.Visible;

        private void mnuViewTimingDependency_ItemClick(object sender, ItemClickEventArgs e) => dockTimingDependency.Visibility = DockVisibility.Visible;

        /// <summary>Shows a window of the project's data, made on first use and kept until the project closes.</summary>
        private Form ShowDataWindow(Form window, Func<Form> create, Func<Form, IDataView> view)
        {
            // A window that was never created or has been disposed is created again, attached to
            // the project when it has a data view, and registered with the floating window
            // manager.
            if (window == null || window.IsDisposed)
            {
                window = create();
                // A null data view (the timing window) is neither attached nor updated later.
                if (view(window) != null) _Project.AttachView(view(window));
                FloatingWindowManager.AddWindow((IFloatingWindow)window);
            }
            FloatingWindowManager.ShowWindow(window);
            // The window fills itself from the project as it stands; later edits reach it through the project
            if (view(window) is IDataView data)
            {
                data.Update(SPInvalidationSet.INVLD_ALL);
                data.RefreshView();
            }
            // The window is returned so that the caller keeps it in its field for the next call.
            return window;
        }

        /// <summary>
        /// The layout window gets the project and the palette when it is created. ReleaseProject
        /// clears the field, so a later project gets a new window.
        /// </summary>
        private void mnuViewLayout_ItemClick(object sender, ItemClickEventArgs e) =>
            _Layout = ShowDataWindow(_Layout, () => new frmLayoutViewWindow { Blast = _Project, Palette = ucISPalette1 }, f => (IDataView)f);

        private void mnuViewTiming_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The timing window has no data view, so ShowDataWindow neither attaches nor updates
            // it. This handler sets up its view only when the window is visible after showing.
            _Timing = ShowDataWindow(_Timing, () => new frmVisualiseTiming { DataOwner = _Project }, f => null);
            if (!_Timing.Visible) return;
            var timing = (frmVisualiseTiming)_Timing;
            timing.InitialiseView();
            timing.ZoomAll();
            timing.InvalidateView();
        }

        private void mnuViewSingleHole_ItemClick(object sender, ItemClickEventArgs e) =>
            _SingleHole = ShowDataWindow(_SingleHole, () => new frmSingleHoleView(), f => (IDataView)f);

        // A floating window like the other views, as a user close only hides it: shown with Execute (ShowDialog) that hide ends
        // the modal loop without the FormClosed in which Mono enables the main window again, and the disposed form stays an observer.
        private void mnuViewPowderFactor_ItemClick(object sender, ItemClickEventArgs e) =>
            _PowderFactor = ShowDataWindow(_PowderFactor, () => new frmPowderFactorView(), f => (IDataView)f);

        private void mnuViewHoleTable_ItemClick(object sender, ItemClickEventArgs e) =>
            _HoleTable = ShowDataWindow(_HoleTable, () => new frmHoleTableView(), f => (IDataView)f);

        private void mnuViewQuantities_ItemClick(object sender, ItemClickEventArgs e) =>
            _Quantities = ShowDataWindow(_Quantities, () => new frmQuantitiesCalculation(), f => (IDataView)f);

        private void mnuViewProjectCosts_ItemClick(object sender, ItemClickEventArgs e) =>
            _ProjectCosts = ShowDataWindow(_ProjectCosts, () => new frmProjectCosts(), f => (IDataView)f);

        private void mnuViewTimingOverlap_ItemClick(object sender, ItemClickEventArgs e) =>
            _TimingOverlap = ShowDataWindow(_TimingOverlap, () => new frmTimingOverlap(), f => (IDataView)f);

        /// <summary>
        /// The two EBS report windows are attached and updated through their Viewer instead of
        /// through the form.
        /// </summary>
        private void mnuViewEBSFieldReport_ItemClick(object sender, ItemClickEventArgs e) =>
            _EBSFieldReport = ShowDataWindow(_EBSFieldReport, () => new frmEBSFieldReport(), f => ((frmEBSFieldReport)f).Viewer);

        private void mnuViewEBSFiringSummary_ItemClick(object sender, ItemClickEventArgs e) =>
            _EBSFiringSummary = ShowDataWindow(_EBSFiringSummary, () => new frmEBSFiringSummary(), f => ((frmEBSFiringSummary)f).Viewer);

        /// <summary>
        /// Each EBS command creates a new SPEBSUtils over the current project. Nothing is kept
        /// between commands.
        /// </summary>
        private void mnuEBSDeprogram_ItemClick(object sender, ItemClickEventArgs e) => new SPEBSUtils(_Project).DeProgramEBS2(this);

        private void mnuEBSAddSubTime_ItemClick(object sender, ItemClickEventArgs e) => new SPEBSUtils(_Project).AddSubtractTime(this);

        private void mnuEBSAddToHoles_ItemClick(object sender, ItemClickEventArgs e) => new SPEBSUtils(_Project).AddEbsToHoles(this);

        private void mnuEBSFindID_ItemClick(object sender, ItemClickEventArgs e) => new SPEBSUtils(_Project).FindID(this);

        private void mnuEBSAdjustIntervals_ItemClick(object sender, ItemClickEventArgs e) => new SPEBSUtils(_Project).AdjustIntervals(this);

        private async void mnuBlastIQGetResources_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Awaited in an async void handler. A true first item marks the project dirty, so
            // closing asks to save the downloaded resources.
            if ((await frmGetAvailableResourcesFromCosmos.ExecuteAsync(this, _Project, frmGetAvailableResourcesFromCosmos.DownloadOptions.Both)).Item1)
                _Project.IsDirty = true;
        }

        private void mnuBlastIQRefreshProducts_ItemClick(object sender, ItemClickEventArgs e) => RefreshProducts();

        private void mnuBlastIQDownloadProducts_ItemClick(object sender, ItemClickEventArgs e) => DownloadBISProducts();

        #endregion

        /// <summary>
        /// Same message choice as AfterFindMatchingHoleByID, for the wireless Drx ID mode.
        /// </summary>
        private void AfterFindMatchingHoleByWirelessDrxID(string criteria, bool wildcardsAllowed, int numMatches, int? matchIndex = null)
        {
            lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.FindWirelessDrxID, criteria, wildcardsAllowed);
            string msg;
            if (matchIndex.HasValue && numMatches > 0)
                msg = string.Format(strResources.stAfterFindNextMatchingHoleByWirelessDrxID, matchIndex, numMatches, criteria);
            else
                msg = string.Format(strResources.stAfterFindAllMatchingHolesByWirelessDrxID, numMatches, criteria);
            AfterFindHole(msg);
        }

        /// <summary>
        /// Same message choice as AfterFindMatchingHoleByID, for the wireless booster ID mode.
        /// </summary>
        private void AfterFindMatchingHoleByWirelessBoosterID(string criteria, bool wildcardsAllowed, int numMatches, int? matchIndex = null)
        {
            lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.FindWirelessBoosterID, criteria, wildcardsAllowed);
            string msg;
            if (matchIndex.HasValue && numMatches > 0)
                msg = string.Format(strResources.stAfterFindNextMatchingHoleByWirelessBoosterID, matchIndex, numMatches, criteria);
            else
                msg = string.Format(strResources.stAfterFindAllMatchingHolesByWirelessBoosterID, numMatches, criteria);
            AfterFindHole(msg);
        }


        private void mnuTieTool_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }
      


        private void dockRingViewControls_VisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            // Only a floating panel is resized, to the control's maximum size plus the header. For
            // example, 300×400 becomes 300×420. Docked positions are left alone.
            if (dockRingViewControls.Dock == DevExpress.XtraBars.Docking.DockingStyle.Float)
            {
                dockRingViewControls.Size = dockRingViewControls.FloatSize = ucRingViewControls1.MaximumSize + new Size(0, DOCK_PANEL_HEADER_HEIGHT);
            }
        }

        private void radioGridSpacing_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking a spacing always turns the grid on and records that in the project's
            // visibility manager. The selected index is then used as the EVGridDimension value,
            // the view is redrawn and the popup closes.
            glControl1.ShowGrid = true;
            _Project.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.Grid, glControl1.ShowGrid);
            glControl1.GridObject.GridDimension = (EVGridDimension)radioGridSpacing.SelectedIndex;
            glControl1.RefreshViewImmediate();
            popupControlContainer2.HidePopup();
        }

        private void popupControlContainer2_Popup(object sender, EventArgs e)
        {
            // The popup opens with the radio item at the index equal to the current grid
            // dimension. The index and the enum value are used interchangeably in both directions.
            radioGridSpacing.SelectedIndex = (int)glControl1.GridObject.GridDimension;
        }

        private void mnuViewGrid_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        #region Units

        private void UpdateSelectedDisplayUnits()
        {
            // Handlers are detached while Checked values are written. Syncing the menus then does
            // not call SetUnits or post another NotifyPreferencesUpdated, which would come back
            // here.
            mnuEditDisplayUnitsMetric.CheckedChanged -= mnuDisplayUnits_CheckedChanged;
            mnuEditDisplayUnitsImperial.CheckedChanged -= mnuDisplayUnits_CheckedChanged;
            mnuDisplayUnitsImperialFeetAndInches.CheckedChanged -= mnuDisplayUnitsImperialFeetAndInches_CheckedChanged;

            mnuEditDisplayUnitsMetric.Checked = UnitsMgr.IsMetric;
            // Feet and inches is offered only while imperial units are in use.
            mnuEditDisplayUnitsImperial.Checked = mnuDisplayUnitsImperialFeetAndInches.Enabled = !UnitsMgr.IsMetric;

            mnuDisplayUnitsImperialFeetAndInches.Checked = UnitsMgr.ImperialFeetAndInches;

            mnuEditDisplayUnitsMetric.CheckedChanged += mnuDisplayUnits_CheckedChanged;
            mnuEditDisplayUnitsImperial.CheckedChanged += mnuDisplayUnits_CheckedChanged;
            mnuDisplayUnitsImperialFeetAndInches.CheckedChanged += mnuDisplayUnitsImperialFeetAndInches_CheckedChanged;
        }

        private void mnuDisplayUnits_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Only the item becoming checked acts. Unchecking one item of the pair, or an item
            // that is not a BarCheckItem, gives true and returns.
            if (!(e.Item as BarCheckItem)?.Checked ?? true)
                return;
            var isMetric = e.Item == mnuEditDisplayUnitsMetric;
            // Picking the system already in use does nothing. A change posts
            // NotifyPreferencesUpdated, which comes back through Notification to
            // UpdateSelectedDisplayUnits.
            if (isMetric != UnitsMgr.IsMetric)
            {
                mnuDisplayUnitsImperialFeetAndInches.Enabled = !isMetric;
                UnitsMgr.SetUnits(isMetric);
                NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
            }
        }

        private void mnuDisplayUnitsImperialFeetAndInches_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Every toggle posts the update, so other observers can redraw lengths in the new
            // format.
            UnitsMgr.SetImperialFeetAndInches(mnuDisplayUnitsImperialFeetAndInches.Checked);
            NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
        }

        #endregion Units

        private void dockManager1_LayoutUpgrade(object sender, DevExpress.Utils.LayoutUpgradeEventArgs e)
        {
            // Only saved layouts of version "1" are changed. The other versions load unchanged.
            if (!string.IsNullOrEmpty(dockManager1.LayoutVersion))
            {
                if (dockManager1.LayoutVersion == "1")
                {
                    // add new panel we created before (version 1)
                    if (!hideContainerRight.Controls.Contains(dockFilterAndSearch))
                    {
                        dockManager1.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Right, dockFilterAndSearch);
                        dockFilterAndSearch.Visibility = DockVisibility.AutoHide;
                    }

                }
            }
        }

        private void mnuViewFilterAndSearch_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            dockFilterAndSearch.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
        }

        private void mnuViewHoleIdsAtCollar_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // _ManualSet skips changes written by UpdateEnableState. The setting is toggled
            // instead of read from Checked. UpdateEnableState then writes the check back from the
            // setting, so the menu and the project agree.
            if (!_ManualSet && _Project != null)
            {
                _Project.UserSettings.HoleIdsAtCollar = !_Project.UserSettings.HoleIdsAtCollar;
                _Project.Invalidate(SPInvalidationSet.INVLD_ALL);
                _Project.RefreshViews();
                UpdateEnableState();
            }
        }

        private void timerLicenceRevocation_Tick(object sender, EventArgs e)
        {
            // The comparison is strictly greater. Example: a tick 59 minutes after the last check
            // does nothing, and one at 61 minutes checks.
            if (DateTime.Now.Subtract(_LastLicenceRevocationCheck).TotalMinutes > Licence_Check_Interval_Mins)
                CheckLicenceNotRevoked();
        }

        private void CheckLicenceNotRevoked()
        {
            // The timer stops during the check, so no tick can start a second check while a dialog
            // is open. The finally block restarts it on every exit path, including the early
            // returns.
            timerLicenceRevocation.Stop();
            try
            {
                // The time is recorded before the server call, so the next check waits a full
                // interval whatever this one returns.
                _LastLicenceRevocationCheck = DateTime.Now;
                if (CosmosLicenceMgr.Instance.VerifyLicenceWithServer()) return;

                var response = MessageBoxEnh.Show(
                    string.Format(strResources.stActivationRevoked, SPFeatures.AppDisplayName),
                    strResources.stBlastIQAppLicensing, null, MessageBoxIcon.Question,
                    new[]
                    {
                    new MessageBoxEnhButton(strResources.stRelicence, (int) DialogResult.OK, strResources.stRelicenceHint, true, false),
                    new MessageBoxEnhButton(strResources.stClose, (int) DialogResult.Cancel, strResources.stLicenceCloseHint, false, true)
                    });

                // Relicensing with a successful request keeps the program running. Choosing Close,
                // or a failed request, falls through.
                if (response == (int)DialogResult.OK && CosmosLicenceMgr.RequestLicence()) return;

                // The licence file is deleted, unsaved work is offered for saving (Yes or No, no
                // Cancel), the project is released, other copies are asked to close and this
                // window closes. _Project is null by then, so FormClosing asks nothing more.
                CosmosLicenceMgr.DeleteLicenceFile(out _);

                if (_Project != null && _Project.IsDirty)
                {
                    if (XtraMessageBox.Show(this, strResources.stWishToSave, strResources.stConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) DoFileSave();
                }

                ReleaseProject();
                CloseOtherInstances();
                Close();
            }
            finally
            {
                timerLicenceRevocation.Start();
            }
        }

        //=========================================================
        // BlastIQ Menus

        private void barBlastIQ_Popup(object sender, EventArgs e)
        {
            // Set each time the menu opens, which overrides UpdateEnableState for these items:
            // logoff needs an active login and Set Site needs a project.
            mnuBlastIQLogoff.Enabled = CosmosAuthenticator.Instance.ActiveLogin != null;
            mnuBlastIQSetSite.Enabled = _Project != null;
        }

        private void UpdateSelectedCosmosEnvironment()
        {
            // Detached for the same reason as in UpdateSelectedDisplayUnits: setting Checked here
            // must not switch the environment.
            chkBlastIQEnvironmentDev.CheckedChanged -= mnuBlastIQEnvironment_checkChanged;
            chkBlastIQEnvironmentLocal.CheckedChanged -= mnuBlastIQEnvironment_checkChanged;
            chkBlastIQEnvironmentTest.CheckedChanged -= mnuBlastIQEnvironment_checkChanged;
            chkBlastIQEnvironmentProd.CheckedChanged -= mnuBlastIQEnvironment_checkChanged;

            var env = CosmosConfiguration.Environment;

            // Any environment other than Local, Test or Production checks the Dev item.
            switch (env)
            {
                case CosmosEnvironment.Local:
                    {
                        chkBlastIQEnvironmentLocal.Checked = true;
                        break;
                    }
                case CosmosEnvironment.Test:
                    {
                        chkBlastIQEnvironmentTest.Checked = true;
                        break;
                    }
                case CosmosEnvironment.Production:
                    {
                        chkBlastIQEnvironmentProd.Checked = true;
                        break;
                    }
                default:
                    {
                        chkBlastIQEnvironmentDev.Checked = true;
                        break;
                    }
            }

            chkBlastIQEnvironmentDev.CheckedChanged += mnuBlastIQEnvironment_checkChanged;
            chkBlastIQEnvironmentLocal.CheckedChanged += mnuBlastIQEnvironment_checkChanged;
            chkBlastIQEnvironmentTest.CheckedChanged += mnuBlastIQEnvironment_checkChanged;
            chkBlastIQEnvironmentProd.CheckedChanged += mnuBlastIQEnvironment_checkChanged;
        }

        private async void mnuBlastIQLogoff_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The logoff item is disabled only after a successful logout. A failure is logged
                // and the item stays enabled until the menu opens again.
                await CosmosAuthenticator.Instance.Logout();
                mnuBlastIQLogoff.Enabled = false;
            }
            catch (Exception ex)
            {
                AppUtils.LogError("Cosmos/BlastIQ Classic logout failed.", ex);
            }
        }

        private void mnuBlastIQEnvironment_checkChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var oldFilePath = "";
            if (_Project != null)
            {
                // The path is taken before CloseFile, because ReleaseProject empties _FileName.
                oldFilePath = _FileName;
                CloseFile();
            }

            try
            {
                // The first checked item in the order Dev, Local, Test, Production decides the
                // environment.
                if (chkBlastIQEnvironmentDev.Checked)
                {
                    CosmosConfiguration.ChangeEnvironmentSetting(CosmosEnvironment.Dev);
                }
                else if (chkBlastIQEnvironmentLocal.Checked)
                {
                    CosmosConfiguration.ChangeEnvironmentSetting(CosmosEnvironment.Local);
                }
                else if (chkBlastIQEnvironmentTest.Checked)
                {
                    CosmosConfiguration.ChangeEnvironmentSetting(CosmosEnvironment.Test);
                }
                else if (chkBlastIQEnvironmentProd.Checked)
                {
                    CosmosConfiguration.ChangeEnvironmentSetting(CosmosEnvironment.Production);
                }
            }
            catch (Exception ex)
            {
                // The error shows the full exception text. The project is still reopened
                // afterwards.
                XtraMessageBox.Show(this, $"{strResources.stAnErrorHasOccured} {ex}", strResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Only a project that had a file is reopened. A new, unsaved project is not restored.
            if (!string.IsNullOrEmpty(oldFilePath))
            {
                _FileName = oldFilePath;
                OpenFile();
            }
        }

        private async void mnuBlastIQSetSite_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            await BlastIQSetSiteAndResources();
        }

        private async Task<bool> BlastIQSetSiteAndResources()
        {
            // Returns false with no project open, so nothing is checked or asked.
            if (_Project == null) return false;

            // A project without a stored environment skips this check. A mismatch between the
            // stored and current environments only warns, and the site selection continues.
            if (_Project.BlastHeader.CosmosSettings != null
                && !string.IsNullOrEmpty(_Project.BlastHeader.CosmosSettings.Environment))
            {
                if (_Project.BlastHeader.CosmosSettings.Environment !=
                    CosmosConfiguration.Environment.ToString())
                {
                    XtraMessageBox.Show(
                        this,
                        string.Format(
                            strResources.stEnvironmentMismatch,
                            _Project.BlastHeader.CosmosSettings.Environment),
                        strResources.stBlastIQInvalidProducts,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }

            // The licence is checked with the server now, whatever the timer interval. If the
            // licence is revoked, this can close the window before the site selection.
            CheckLicenceNotRevoked();
            var changed = await SetSiteAndResourcesInternal();

            return changed;
        }

        private async Task<bool> SetSiteAndResourcesInternal()
        {
            // Test to see if Cosmos is reachable
            SplashScreenManager.ShowForm(this, typeof(frmWaitDialog), false, false, false, SplashFormStartPosition.Default, Location, 0, ParentFormState.Locked);
            // The wait form locks the main window during the reachability check and is closed
            // straight after it.
            SplashScreenManager.Default.SetWaitFormCaption(strResources.stIsCosmosReachable);
            var reachable = await CosmosAuthenticator.Instance.CosmosReachable(); 
            SplashScreenManager.CloseForm();

            // When Cosmos is reachable the online picker runs and true is returned whatever it
            // did. Otherwise the result of the cached picker is returned.
            if (reachable)
            {
                frmPickCountrySite.Execute(this, _Project);
                return true;
            }

            return frmPickCachedCountrySite.Execute(this, _Project);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here, and only on an explicit
            // Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
