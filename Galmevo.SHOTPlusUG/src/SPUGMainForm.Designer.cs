namespace Galmevo.SHOTPlusUG
{
    partial class SPUGMainForm
    {
        private System.ComponentModel.IContainer components = null;
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barMainMenu = new DevExpress.XtraBars.Bar();
            this.barTools = new DevExpress.XtraBars.Bar();
            this.barStatus = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.mnuFile = new DevExpress.XtraBars.BarSubItem();
            this.mnuFileNew = new DevExpress.XtraBars.BarButtonItem();
            this.mnuFileNewFromTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.mnuFileOpen = new DevExpress.XtraBars.BarButtonItem();
            this.mnuFileSave = new DevExpress.XtraBars.BarButtonItem();
            this.mnuFileSaveAs = new DevExpress.XtraBars.BarButtonItem();
            this.mnuFileSaveTemplate = new DevExpress.XtraBars.BarButtonItem();
            this.mnuFileClose = new DevExpress.XtraBars.BarButtonItem();
            this.mnuImport = new DevExpress.XtraBars.BarSubItem();
            this.mnuImportText = new DevExpress.XtraBars.BarButtonItem();
            this.mnuImportSurpac = new DevExpress.XtraBars.BarButtonItem();
            this.mnuImportDXF = new DevExpress.XtraBars.BarButtonItem();
            this.mnuExport = new DevExpress.XtraBars.BarSubItem();
            this.mnuExportText = new DevExpress.XtraBars.BarButtonItem();
            this.mnuExportSurpac = new DevExpress.XtraBars.BarButtonItem();
            this.mnuExportDXF = new DevExpress.XtraBars.BarButtonItem();
            this.mnuExportQuantities = new DevExpress.XtraBars.BarButtonItem();
            this.mnuFilePrintRings = new DevExpress.XtraBars.BarButtonItem();
            this.mnuFileReports = new DevExpress.XtraBars.BarButtonItem();
            this.mnuFileExit = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEdit = new DevExpress.XtraBars.BarSubItem();
            this.mnuEditDisplayUnits = new DevExpress.XtraBars.BarSubItem();
            this.mnuEditDisplayUnitsMetric = new DevExpress.XtraBars.BarCheckItem();
            this.mnuEditDisplayUnitsImperial = new DevExpress.XtraBars.BarCheckItem();
            this.mnuDisplayUnitsImperialFeetAndInches = new DevExpress.XtraBars.BarCheckItem();
            this.mnuEditSettings = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEditLoadingRules = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEditApplyRules = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEditCostSchema = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEditBlastOutcomes = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEditFindHole = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEditFindNext = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEditRelabelDupls = new DevExpress.XtraBars.BarButtonItem();
            this.mnuView = new DevExpress.XtraBars.BarSubItem();
            this.mnuViewGrid = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewHoleIdsAtCollar = new DevExpress.XtraBars.BarCheckItem();
            this.mnuViewFilterAndSearch = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewRingViewControls = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewPalette = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewEBSToolBar = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewLoggerAssignment = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewTimingDependency = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewLayout = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewTiming = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewSingleHole = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewPowderFactor = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewHoleTable = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewQuantities = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewProjectCosts = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewTimingOverlap = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewEBSFieldReport = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewEBSFiringSummary = new DevExpress.XtraBars.BarButtonItem();
            this.mnuTools = new DevExpress.XtraBars.BarSubItem();
            this.mnuSelectTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuPanTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuZoomTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuZoomAllTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuRotateTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuCardinalViewsTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuTieTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuPlanTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuSectionTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuLoadingTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuHoleLabellingTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuDummyHoleTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuDrillArrowTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEbsLeadinTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEBSSetTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEbsDeckSetTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEbsDeckAddSubTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuClipPolylinesTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuRelabelDuplTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuPrintMgrTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEBS = new DevExpress.XtraBars.BarSubItem();
            this.mnuEBSDeprogram = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEBSAddSubTime = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEBSAddToHoles = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEBSFindID = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEBSAdjustIntervals = new DevExpress.XtraBars.BarButtonItem();
            this.barBlastIQ = new DevExpress.XtraBars.BarSubItem();
            this.mnuBlastIQSetSite = new DevExpress.XtraBars.BarButtonItem();
            this.mnuBlastIQGetResources = new DevExpress.XtraBars.BarButtonItem();
            this.mnuBlastIQRefreshProducts = new DevExpress.XtraBars.BarButtonItem();
            this.mnuBlastIQDownloadProducts = new DevExpress.XtraBars.BarButtonItem();
            this.mnuBlastIQLogoff = new DevExpress.XtraBars.BarButtonItem();
            this.mnuBlastIQEnvironment = new DevExpress.XtraBars.BarSubItem();
            this.chkBlastIQEnvironmentDev = new DevExpress.XtraBars.BarCheckItem();
            this.chkBlastIQEnvironmentLocal = new DevExpress.XtraBars.BarCheckItem();
            this.chkBlastIQEnvironmentTest = new DevExpress.XtraBars.BarCheckItem();
            this.chkBlastIQEnvironmentProd = new DevExpress.XtraBars.BarCheckItem();
            this.barStaticStatus = new DevExpress.XtraBars.BarStaticItem();
            this.popupMenuTools = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupControlContainer2 = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.radioGridSpacing = new DevExpress.XtraEditors.RadioGroup();
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.hideContainerRight = new DevExpress.XtraBars.Docking.AutoHideContainer();
            this.dockRingViewControls = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockRingViewControls_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.ucRingViewControls1 = new Galmevo.SPUground.Forms.ucRingViewControls();
            this.dockPalette = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPalette_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.ucISPalette1 = new Galmevo.SPUground.Forms.ucISPalette();
            this.dockEBSToolBar = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockEBSToolBar_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.ucEBSToolBar1 = new Galmevo.SPUground.Forms.ucEBSToolBar();
            this.dockLoggerAssignment = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockLoggerAssignment_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.ucLoggerAssignment1 = new Galmevo.SPUground.Forms.ucLoggerAssignment();
            this.dockTimingDependency = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockTimingDependency_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.ucTimingDependency1 = new Galmevo.SPUground.Forms.ucTimingDependency();
            this.dockFilterAndSearch = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockFilterAndSearch_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.ucFilterAndSearch1 = new Galmevo.SPUground.Forms.ucFilterAndSearch();
            this.glControl1 = new Galmevo.EVLibrary.EVOpenGLControl();
            this.timerLicenceRevocation = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barMainMenu,
            this.barTools,
            this.barStatus});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockManager = this.dockManager1;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.mnuFile,
            this.mnuFileNew,
            this.mnuFileNewFromTemplate,
            this.mnuFileOpen,
            this.mnuFileSave,
            this.mnuFileSaveAs,
            this.mnuFileSaveTemplate,
            this.mnuFileClose,
            this.mnuImport,
            this.mnuImportText,
            this.mnuImportSurpac,
            this.mnuImportDXF,
            this.mnuExport,
            this.mnuExportText,
            this.mnuExportSurpac,
            this.mnuExportDXF,
            this.mnuExportQuantities,
            this.mnuFilePrintRings,
            this.mnuFileReports,
            this.mnuFileExit,
            this.mnuEdit,
            this.mnuEditDisplayUnits,
            this.mnuEditDisplayUnitsMetric,
            this.mnuEditDisplayUnitsImperial,
            this.mnuDisplayUnitsImperialFeetAndInches,
            this.mnuEditSettings,
            this.mnuEditLoadingRules,
            this.mnuEditApplyRules,
            this.mnuEditCostSchema,
            this.mnuEditBlastOutcomes,
            this.mnuEditFindHole,
            this.mnuEditFindNext,
            this.mnuEditRelabelDupls,
            this.mnuView,
            this.mnuViewGrid,
            this.mnuViewHoleIdsAtCollar,
            this.mnuViewFilterAndSearch,
            this.mnuViewRingViewControls,
            this.mnuViewPalette,
            this.mnuViewEBSToolBar,
            this.mnuViewLoggerAssignment,
            this.mnuViewTimingDependency,
            this.mnuViewLayout,
            this.mnuViewTiming,
            this.mnuViewSingleHole,
            this.mnuViewPowderFactor,
            this.mnuViewHoleTable,
            this.mnuViewQuantities,
            this.mnuViewProjectCosts,
            this.mnuViewTimingOverlap,
            this.mnuViewEBSFieldReport,
            this.mnuViewEBSFiringSummary,
            this.mnuTools,
            this.mnuSelectTool,
            this.mnuPanTool,
            this.mnuZoomTool,
            this.mnuZoomAllTool,
            this.mnuRotateTool,
            this.mnuCardinalViewsTool,
            this.mnuTieTool,
            this.mnuPlanTool,
            this.mnuSectionTool,
            this.mnuLoadingTool,
            this.mnuHoleLabellingTool,
            this.mnuDummyHoleTool,
            this.mnuDrillArrowTool,
            this.mnuEbsLeadinTool,
            this.mnuEBSSetTool,
            this.mnuEbsDeckSetTool,
            this.mnuEbsDeckAddSubTool,
            this.mnuClipPolylinesTool,
            this.mnuRelabelDuplTool,
            this.mnuPrintMgrTool,
            this.mnuEBS,
            this.mnuEBSDeprogram,
            this.mnuEBSAddSubTime,
            this.mnuEBSAddToHoles,
            this.mnuEBSFindID,
            this.mnuEBSAdjustIntervals,
            this.barBlastIQ,
            this.mnuBlastIQSetSite,
            this.mnuBlastIQGetResources,
            this.mnuBlastIQRefreshProducts,
            this.mnuBlastIQDownloadProducts,
            this.mnuBlastIQLogoff,
            this.mnuBlastIQEnvironment,
            this.chkBlastIQEnvironmentDev,
            this.chkBlastIQEnvironmentLocal,
            this.chkBlastIQEnvironmentTest,
            this.chkBlastIQEnvironmentProd,
            this.barStaticStatus});
            this.barManager1.MainMenu = this.barMainMenu;
            this.barManager1.StatusBar = this.barStatus;
            // 
            // barMainMenu
            // 
            this.barMainMenu.BarName = "Main menu";
            this.barMainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMainMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuView),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTools),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBS),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBlastIQ)});
            this.barMainMenu.OptionsBar.UseWholeRow = true;
            // 
            // barTools
            // 
            this.barTools.BarName = "Tools";
            this.barTools.DockRow = 1;
            this.barTools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileOpen),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileSave),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewGrid),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuSelectTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPanTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomAllTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuRotateTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTieTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSSetTool)});
            // 
            // barStatus
            // 
            this.barStatus.BarName = "Status bar";
            this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticStatus)});
            this.barStatus.OptionsBar.UseWholeRow = true;
            // 
            // mnuFile
            // 
            this.mnuFile.Caption = "&File";
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileNewFromTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileOpen),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileSave),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileSaveAs),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileSaveTemplate),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileClose),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuExport),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFilePrintRings),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileReports),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuFileExit)});
            // 
            // mnuFileNew
            // 
            this.mnuFileNew.Caption = "&New";
            this.mnuFileNew.Name = "mnuFileNew";
            this.mnuFileNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileNew_ItemClick);
            // 
            // mnuFileNewFromTemplate
            // 
            this.mnuFileNewFromTemplate.Caption = "New from &template...";
            this.mnuFileNewFromTemplate.Name = "mnuFileNewFromTemplate";
            this.mnuFileNewFromTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileNewFromTemplate_ItemClick);
            // 
            // mnuFileOpen
            // 
            this.mnuFileOpen.Caption = "&Open...";
            this.mnuFileOpen.Name = "mnuFileOpen";
            this.mnuFileOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileOpen_ItemClick);
            // 
            // mnuFileSave
            // 
            this.mnuFileSave.Caption = "&Save";
            this.mnuFileSave.Name = "mnuFileSave";
            this.mnuFileSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileSave_ItemClick);
            // 
            // mnuFileSaveAs
            // 
            this.mnuFileSaveAs.Caption = "Save &as...";
            this.mnuFileSaveAs.Name = "mnuFileSaveAs";
            this.mnuFileSaveAs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileSaveAs_ItemClick);
            // 
            // mnuFileSaveTemplate
            // 
            this.mnuFileSaveTemplate.Caption = "Save as te&mplate...";
            this.mnuFileSaveTemplate.Name = "mnuFileSaveTemplate";
            this.mnuFileSaveTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileSaveTemplate_ItemClick);
            // 
            // mnuFileClose
            // 
            this.mnuFileClose.Caption = "&Close";
            this.mnuFileClose.Name = "mnuFileClose";
            this.mnuFileClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileClose_ItemClick);
            // 
            // mnuImport
            // 
            this.mnuImport.Caption = "&Import";
            this.mnuImport.Name = "mnuImport";
            this.mnuImport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuImportText),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuImportSurpac),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuImportDXF)});
            // 
            // mnuImportText
            // 
            this.mnuImportText.Caption = "Text or CSV...";
            this.mnuImportText.Name = "mnuImportText";
            this.mnuImportText.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuImportText_ItemClick);
            // 
            // mnuImportSurpac
            // 
            this.mnuImportSurpac.Caption = "Surpac STR...";
            this.mnuImportSurpac.Name = "mnuImportSurpac";
            this.mnuImportSurpac.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuImportSurpac_ItemClick);
            // 
            // mnuImportDXF
            // 
            this.mnuImportDXF.Caption = "DXF...";
            this.mnuImportDXF.Name = "mnuImportDXF";
            this.mnuImportDXF.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuImportDXF_ItemClick);
            // 
            // mnuExport
            // 
            this.mnuExport.Caption = "&Export";
            this.mnuExport.Name = "mnuExport";
            this.mnuExport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuExportText),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuExportSurpac),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuExportDXF),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuExportQuantities)});
            // 
            // mnuExportText
            // 
            this.mnuExportText.Caption = "Text...";
            this.mnuExportText.Name = "mnuExportText";
            this.mnuExportText.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuExportText_ItemClick);
            // 
            // mnuExportSurpac
            // 
            this.mnuExportSurpac.Caption = "Surpac STR...";
            this.mnuExportSurpac.Name = "mnuExportSurpac";
            this.mnuExportSurpac.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuExportSurpac_ItemClick);
            // 
            // mnuExportDXF
            // 
            this.mnuExportDXF.Caption = "DXF...";
            this.mnuExportDXF.Name = "mnuExportDXF";
            this.mnuExportDXF.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuExportDXF_ItemClick);
            // 
            // mnuExportQuantities
            // 
            this.mnuExportQuantities.Caption = "Quantities (Excel or CSV)...";
            this.mnuExportQuantities.Name = "mnuExportQuantities";
            this.mnuExportQuantities.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuExportQuantities_ItemClick);
            // 
            // mnuFilePrintRings
            // 
            this.mnuFilePrintRings.Caption = "&Print rings...";
            this.mnuFilePrintRings.Name = "mnuFilePrintRings";
            this.mnuFilePrintRings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFilePrintRings_ItemClick);
            // 
            // mnuFileReports
            // 
            this.mnuFileReports.Caption = "&Reports...";
            this.mnuFileReports.Name = "mnuFileReports";
            this.mnuFileReports.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileReports_ItemClick);
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Caption = "E&xit";
            this.mnuFileExit.Name = "mnuFileExit";
            this.mnuFileExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuFileExit_ItemClick);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Caption = "&Edit";
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditDisplayUnits),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditSettings),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditLoadingRules),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditApplyRules),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditCostSchema),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditBlastOutcomes),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditFindHole),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditFindNext),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditRelabelDupls)});
            // 
            // mnuEditDisplayUnits
            // 
            this.mnuEditDisplayUnits.Caption = "Display &units";
            this.mnuEditDisplayUnits.Name = "mnuEditDisplayUnits";
            this.mnuEditDisplayUnits.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditDisplayUnitsMetric),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEditDisplayUnitsImperial),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuDisplayUnitsImperialFeetAndInches)});
            // 
            // mnuEditDisplayUnitsMetric
            // 
            this.mnuEditDisplayUnitsMetric.Caption = "Metric";
            this.mnuEditDisplayUnitsMetric.Name = "mnuEditDisplayUnitsMetric";
            this.mnuEditDisplayUnitsMetric.GroupIndex = 1;
            // 
            // mnuEditDisplayUnitsImperial
            // 
            this.mnuEditDisplayUnitsImperial.Caption = "Imperial";
            this.mnuEditDisplayUnitsImperial.Name = "mnuEditDisplayUnitsImperial";
            this.mnuEditDisplayUnitsImperial.GroupIndex = 1;
            // 
            // mnuDisplayUnitsImperialFeetAndInches
            // 
            this.mnuDisplayUnitsImperialFeetAndInches.Caption = "Feet and inches";
            this.mnuDisplayUnitsImperialFeetAndInches.Name = "mnuDisplayUnitsImperialFeetAndInches";
            // 
            // mnuEditSettings
            // 
            this.mnuEditSettings.Caption = "&Settings...";
            this.mnuEditSettings.Name = "mnuEditSettings";
            this.mnuEditSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditSettings_ItemClick);
            // 
            // mnuEditLoadingRules
            // 
            this.mnuEditLoadingRules.Caption = "Loading rules...";
            this.mnuEditLoadingRules.Name = "mnuEditLoadingRules";
            this.mnuEditLoadingRules.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditLoadingRules_ItemClick);
            // 
            // mnuEditApplyRules
            // 
            this.mnuEditApplyRules.Caption = "Apply loading rules...";
            this.mnuEditApplyRules.Name = "mnuEditApplyRules";
            this.mnuEditApplyRules.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditApplyRules_ItemClick);
            // 
            // mnuEditCostSchema
            // 
            this.mnuEditCostSchema.Caption = "Cost schema...";
            this.mnuEditCostSchema.Name = "mnuEditCostSchema";
            this.mnuEditCostSchema.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditCostSchema_ItemClick);
            // 
            // mnuEditBlastOutcomes
            // 
            this.mnuEditBlastOutcomes.Caption = "Blast outcomes...";
            this.mnuEditBlastOutcomes.Name = "mnuEditBlastOutcomes";
            this.mnuEditBlastOutcomes.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditBlastOutcomes_ItemClick);
            // 
            // mnuEditFindHole
            // 
            this.mnuEditFindHole.Caption = "&Find hole by ID...";
            this.mnuEditFindHole.Name = "mnuEditFindHole";
            this.mnuEditFindHole.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditFindHole_ItemClick);
            // 
            // mnuEditFindNext
            // 
            this.mnuEditFindNext.Caption = "Find ne&xt";
            this.mnuEditFindNext.Name = "mnuEditFindNext";
            this.mnuEditFindNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditFindNext_ItemClick);
            // 
            // mnuEditRelabelDupls
            // 
            this.mnuEditRelabelDupls.Caption = "Relabel duplicate IDs...";
            this.mnuEditRelabelDupls.Name = "mnuEditRelabelDupls";
            this.mnuEditRelabelDupls.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEditRelabelDupls_ItemClick);
            // 
            // mnuView
            // 
            this.mnuView.Caption = "&View";
            this.mnuView.Name = "mnuView";
            this.mnuView.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewHoleIdsAtCollar),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewFilterAndSearch),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewRingViewControls),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewPalette),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewEBSToolBar),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewLoggerAssignment),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewTimingDependency),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewLayout),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewTiming),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewSingleHole),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewPowderFactor),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewHoleTable),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewQuantities),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewProjectCosts),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewTimingOverlap),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewEBSFieldReport),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuViewEBSFiringSummary)});
            // 
            // mnuViewGrid
            // 
            this.mnuViewGrid.Caption = "&Grid spacing";
            this.mnuViewGrid.Name = "mnuViewGrid";
            this.mnuViewGrid.ActAsDropDown = true;
            this.mnuViewGrid.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.mnuViewGrid.DropDownControl = this.popupControlContainer2;
            this.mnuViewGrid.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewGrid_ItemClick);
            // 
            // mnuViewHoleIdsAtCollar
            // 
            this.mnuViewHoleIdsAtCollar.Caption = "Hole IDs at collar";
            this.mnuViewHoleIdsAtCollar.Name = "mnuViewHoleIdsAtCollar";
            this.mnuViewHoleIdsAtCollar.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewHoleIdsAtCollar_CheckedChanged);
            // 
            // mnuViewFilterAndSearch
            // 
            this.mnuViewFilterAndSearch.Caption = "&Filter and search";
            this.mnuViewFilterAndSearch.Name = "mnuViewFilterAndSearch";
            this.mnuViewFilterAndSearch.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewFilterAndSearch_ItemClick);
            // 
            // mnuViewRingViewControls
            // 
            this.mnuViewRingViewControls.Caption = "&Ring view controls";
            this.mnuViewRingViewControls.Name = "mnuViewRingViewControls";
            this.mnuViewRingViewControls.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewRingViewControls_ItemClick);
            // 
            // mnuViewPalette
            // 
            this.mnuViewPalette.Caption = "Initiation &palette";
            this.mnuViewPalette.Name = "mnuViewPalette";
            this.mnuViewPalette.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewPalette_ItemClick);
            // 
            // mnuViewEBSToolBar
            // 
            this.mnuViewEBSToolBar.Caption = "&EBS tool bar";
            this.mnuViewEBSToolBar.Name = "mnuViewEBSToolBar";
            this.mnuViewEBSToolBar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewEBSToolBar_ItemClick);
            // 
            // mnuViewLoggerAssignment
            // 
            this.mnuViewLoggerAssignment.Caption = "&Logger assignment";
            this.mnuViewLoggerAssignment.Name = "mnuViewLoggerAssignment";
            this.mnuViewLoggerAssignment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewLoggerAssignment_ItemClick);
            // 
            // mnuViewTimingDependency
            // 
            this.mnuViewTimingDependency.Caption = "Timing &dependency";
            this.mnuViewTimingDependency.Name = "mnuViewTimingDependency";
            this.mnuViewTimingDependency.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewTimingDependency_ItemClick);
            // 
            // mnuViewLayout
            // 
            this.mnuViewLayout.Caption = "Ring &layout";
            this.mnuViewLayout.Name = "mnuViewLayout";
            this.mnuViewLayout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewLayout_ItemClick);
            // 
            // mnuViewTiming
            // 
            this.mnuViewTiming.Caption = "Timing play&back";
            this.mnuViewTiming.Name = "mnuViewTiming";
            this.mnuViewTiming.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewTiming_ItemClick);
            // 
            // mnuViewSingleHole
            // 
            this.mnuViewSingleHole.Caption = "&Single hole";
            this.mnuViewSingleHole.Name = "mnuViewSingleHole";
            this.mnuViewSingleHole.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewSingleHole_ItemClick);
            // 
            // mnuViewPowderFactor
            // 
            this.mnuViewPowderFactor.Caption = "Powder factor";
            this.mnuViewPowderFactor.Name = "mnuViewPowderFactor";
            this.mnuViewPowderFactor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewPowderFactor_ItemClick);
            // 
            // mnuViewHoleTable
            // 
            this.mnuViewHoleTable.Caption = "&Hole table";
            this.mnuViewHoleTable.Name = "mnuViewHoleTable";
            this.mnuViewHoleTable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewHoleTable_ItemClick);
            // 
            // mnuViewQuantities
            // 
            this.mnuViewQuantities.Caption = "&Quantities";
            this.mnuViewQuantities.Name = "mnuViewQuantities";
            this.mnuViewQuantities.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewQuantities_ItemClick);
            // 
            // mnuViewProjectCosts
            // 
            this.mnuViewProjectCosts.Caption = "Project &costs";
            this.mnuViewProjectCosts.Name = "mnuViewProjectCosts";
            this.mnuViewProjectCosts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewProjectCosts_ItemClick);
            // 
            // mnuViewTimingOverlap
            // 
            this.mnuViewTimingOverlap.Caption = "&Timing overlap";
            this.mnuViewTimingOverlap.Name = "mnuViewTimingOverlap";
            this.mnuViewTimingOverlap.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewTimingOverlap_ItemClick);
            // 
            // mnuViewEBSFieldReport
            // 
            this.mnuViewEBSFieldReport.Caption = "EBS field &report";
            this.mnuViewEBSFieldReport.Name = "mnuViewEBSFieldReport";
            this.mnuViewEBSFieldReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewEBSFieldReport_ItemClick);
            // 
            // mnuViewEBSFiringSummary
            // 
            this.mnuViewEBSFiringSummary.Caption = "EBS firing &summary";
            this.mnuViewEBSFiringSummary.Name = "mnuViewEBSFiringSummary";
            this.mnuViewEBSFiringSummary.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewEBSFiringSummary_ItemClick);
            // 
            // mnuTools
            // 
            this.mnuTools.Caption = "&Tools";
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuSelectTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPanTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomAllTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuRotateTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCardinalViewsTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTieTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPlanTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuSectionTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuLoadingTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuHoleLabellingTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuDummyHoleTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuDrillArrowTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEbsLeadinTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSSetTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEbsDeckSetTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEbsDeckAddSubTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuClipPolylinesTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuRelabelDuplTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPrintMgrTool)});
            // 
            // mnuSelectTool
            // 
            this.mnuSelectTool.Caption = "Select";
            this.mnuSelectTool.Name = "mnuSelectTool";
            this.mnuSelectTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuPanTool
            // 
            this.mnuPanTool.Caption = "Pan";
            this.mnuPanTool.Name = "mnuPanTool";
            this.mnuPanTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuZoomTool
            // 
            this.mnuZoomTool.Caption = "Zoom";
            this.mnuZoomTool.Name = "mnuZoomTool";
            this.mnuZoomTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuZoomAllTool
            // 
            this.mnuZoomAllTool.Caption = "Zoom all";
            this.mnuZoomAllTool.Name = "mnuZoomAllTool";
            this.mnuZoomAllTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuRotateTool
            // 
            this.mnuRotateTool.Caption = "Rotate";
            this.mnuRotateTool.Name = "mnuRotateTool";
            this.mnuRotateTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuCardinalViewsTool
            // 
            this.mnuCardinalViewsTool.Caption = "Cardinal views";
            this.mnuCardinalViewsTool.Name = "mnuCardinalViewsTool";
            this.mnuCardinalViewsTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuTieTool
            // 
            this.mnuTieTool.Caption = "Tie";
            this.mnuTieTool.Name = "mnuTieTool";
            this.mnuTieTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mnuTieTool.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuTieTool_ItemClick);
            // 
            // mnuPlanTool
            // 
            this.mnuPlanTool.Caption = "Plan";
            this.mnuPlanTool.Name = "mnuPlanTool";
            this.mnuPlanTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuSectionTool
            // 
            this.mnuSectionTool.Caption = "Section";
            this.mnuSectionTool.Name = "mnuSectionTool";
            this.mnuSectionTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuLoadingTool
            // 
            this.mnuLoadingTool.Caption = "Loading";
            this.mnuLoadingTool.Name = "mnuLoadingTool";
            this.mnuLoadingTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuHoleLabellingTool
            // 
            this.mnuHoleLabellingTool.Caption = "Hole labelling";
            this.mnuHoleLabellingTool.Name = "mnuHoleLabellingTool";
            this.mnuHoleLabellingTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuDummyHoleTool
            // 
            this.mnuDummyHoleTool.Caption = "Dummy hole";
            this.mnuDummyHoleTool.Name = "mnuDummyHoleTool";
            this.mnuDummyHoleTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuDrillArrowTool
            // 
            this.mnuDrillArrowTool.Caption = "Drill direction arrow";
            this.mnuDrillArrowTool.Name = "mnuDrillArrowTool";
            this.mnuDrillArrowTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuEbsLeadinTool
            // 
            this.mnuEbsLeadinTool.Caption = "EBS lead-in";
            this.mnuEbsLeadinTool.Name = "mnuEbsLeadinTool";
            this.mnuEbsLeadinTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuEBSSetTool
            // 
            this.mnuEBSSetTool.Caption = "EBS time";
            this.mnuEBSSetTool.Name = "mnuEBSSetTool";
            this.mnuEBSSetTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuEbsDeckSetTool
            // 
            this.mnuEbsDeckSetTool.Caption = "EBS deck time";
            this.mnuEbsDeckSetTool.Name = "mnuEbsDeckSetTool";
            this.mnuEbsDeckSetTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuEbsDeckAddSubTool
            // 
            this.mnuEbsDeckAddSubTool.Caption = "EBS deck time add or subtract";
            this.mnuEbsDeckAddSubTool.Name = "mnuEbsDeckAddSubTool";
            this.mnuEbsDeckAddSubTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuClipPolylinesTool
            // 
            this.mnuClipPolylinesTool.Caption = "Clip polylines";
            this.mnuClipPolylinesTool.Name = "mnuClipPolylinesTool";
            this.mnuClipPolylinesTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuRelabelDuplTool
            // 
            this.mnuRelabelDuplTool.Caption = "Relabel duplicates";
            this.mnuRelabelDuplTool.Name = "mnuRelabelDuplTool";
            this.mnuRelabelDuplTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuPrintMgrTool
            // 
            this.mnuPrintMgrTool.Caption = "Print";
            this.mnuPrintMgrTool.Name = "mnuPrintMgrTool";
            this.mnuPrintMgrTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            // 
            // mnuEBS
            // 
            this.mnuEBS.Caption = "E&BS";
            this.mnuEBS.Name = "mnuEBS";
            this.mnuEBS.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSDeprogram),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSAddSubTime),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSAddToHoles),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSFindID),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSAdjustIntervals)});
            // 
            // mnuEBSDeprogram
            // 
            this.mnuEBSDeprogram.Caption = "Deprogram...";
            this.mnuEBSDeprogram.Name = "mnuEBSDeprogram";
            this.mnuEBSDeprogram.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEBSDeprogram_ItemClick);
            // 
            // mnuEBSAddSubTime
            // 
            this.mnuEBSAddSubTime.Caption = "Add or subtract time...";
            this.mnuEBSAddSubTime.Name = "mnuEBSAddSubTime";
            this.mnuEBSAddSubTime.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEBSAddSubTime_ItemClick);
            // 
            // mnuEBSAddToHoles
            // 
            this.mnuEBSAddToHoles.Caption = "Add EBS to holes...";
            this.mnuEBSAddToHoles.Name = "mnuEBSAddToHoles";
            this.mnuEBSAddToHoles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEBSAddToHoles_ItemClick);
            // 
            // mnuEBSFindID
            // 
            this.mnuEBSFindID.Caption = "Find detonator ID...";
            this.mnuEBSFindID.Name = "mnuEBSFindID";
            this.mnuEBSFindID.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEBSFindID_ItemClick);
            // 
            // mnuEBSAdjustIntervals
            // 
            this.mnuEBSAdjustIntervals.Caption = "Adjust intervals...";
            this.mnuEBSAdjustIntervals.Name = "mnuEBSAdjustIntervals";
            this.mnuEBSAdjustIntervals.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuEBSAdjustIntervals_ItemClick);
            // 
            // barBlastIQ
            // 
            this.barBlastIQ.Caption = "&Cloud";
            this.barBlastIQ.Name = "barBlastIQ";
            this.barBlastIQ.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQSetSite),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQGetResources),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQRefreshProducts),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQDownloadProducts),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQLogoff),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuBlastIQEnvironment)});
            this.barBlastIQ.Popup += new System.EventHandler(this.barBlastIQ_Popup);
            // 
            // mnuBlastIQSetSite
            // 
            this.mnuBlastIQSetSite.Caption = "Set site...";
            this.mnuBlastIQSetSite.Name = "mnuBlastIQSetSite";
            this.mnuBlastIQSetSite.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQSetSite_ItemClick);
            // 
            // mnuBlastIQGetResources
            // 
            this.mnuBlastIQGetResources.Caption = "Get site resources...";
            this.mnuBlastIQGetResources.Name = "mnuBlastIQGetResources";
            this.mnuBlastIQGetResources.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQGetResources_ItemClick);
            // 
            // mnuBlastIQRefreshProducts
            // 
            this.mnuBlastIQRefreshProducts.Caption = "Refresh products";
            this.mnuBlastIQRefreshProducts.Name = "mnuBlastIQRefreshProducts";
            this.mnuBlastIQRefreshProducts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQRefreshProducts_ItemClick);
            // 
            // mnuBlastIQDownloadProducts
            // 
            this.mnuBlastIQDownloadProducts.Caption = "Check product substitutions";
            this.mnuBlastIQDownloadProducts.Name = "mnuBlastIQDownloadProducts";
            this.mnuBlastIQDownloadProducts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQDownloadProducts_ItemClick);
            // 
            // mnuBlastIQLogoff
            // 
            this.mnuBlastIQLogoff.Caption = "Log off";
            this.mnuBlastIQLogoff.Name = "mnuBlastIQLogoff";
            this.mnuBlastIQLogoff.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuBlastIQLogoff_ItemClick);
            // 
            // mnuBlastIQEnvironment
            // 
            this.mnuBlastIQEnvironment.Caption = "Environment";
            this.mnuBlastIQEnvironment.Name = "mnuBlastIQEnvironment";
            this.mnuBlastIQEnvironment.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.chkBlastIQEnvironmentDev),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkBlastIQEnvironmentLocal),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkBlastIQEnvironmentTest),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkBlastIQEnvironmentProd)});
            // 
            // chkBlastIQEnvironmentDev
            // 
            this.chkBlastIQEnvironmentDev.Caption = "Dev";
            this.chkBlastIQEnvironmentDev.Name = "chkBlastIQEnvironmentDev";
            this.chkBlastIQEnvironmentDev.GroupIndex = 2;
            // 
            // chkBlastIQEnvironmentLocal
            // 
            this.chkBlastIQEnvironmentLocal.Caption = "Local";
            this.chkBlastIQEnvironmentLocal.Name = "chkBlastIQEnvironmentLocal";
            this.chkBlastIQEnvironmentLocal.GroupIndex = 2;
            // 
            // chkBlastIQEnvironmentTest
            // 
            this.chkBlastIQEnvironmentTest.Caption = "Test";
            this.chkBlastIQEnvironmentTest.Name = "chkBlastIQEnvironmentTest";
            this.chkBlastIQEnvironmentTest.GroupIndex = 2;
            // 
            // chkBlastIQEnvironmentProd
            // 
            this.chkBlastIQEnvironmentProd.Caption = "Production";
            this.chkBlastIQEnvironmentProd.Name = "chkBlastIQEnvironmentProd";
            this.chkBlastIQEnvironmentProd.GroupIndex = 2;
            // 
            // barStaticStatus
            // 
            this.barStaticStatus.Name = "barStaticStatus";
            // 
            // popupControlContainer2
            // 
            this.popupControlContainer2.Controls.Add(this.radioGridSpacing);
            this.popupControlContainer2.Manager = this.barManager1;
            this.popupControlContainer2.Name = "popupControlContainer2";
            this.popupControlContainer2.Size = new System.Drawing.Size(90, 150);
            this.popupControlContainer2.Popup += new System.EventHandler(this.popupControlContainer2_Popup);
            // 
            // radioGridSpacing
            // 
            this.radioGridSpacing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radioGridSpacing.Name = "radioGridSpacing";
            this.radioGridSpacing.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "1 m"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "2 m"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "5 m"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(3, "10 m"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(4, "20 m"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(5, "50 m")});
            this.radioGridSpacing.SelectedIndexChanged += new System.EventHandler(this.radioGridSpacing_SelectedIndexChanged);
            // 
            // popupMenuTools
            // 
            this.popupMenuTools.Manager = this.barManager1;
            this.popupMenuTools.Name = "popupMenuTools";
            // 
            // dockManager1
            // 
            this.dockManager1.Form = this;
            this.dockManager1.LayoutVersion = "2";
            this.dockManager1.MenuManager = this.barManager1;
            this.dockManager1.AutoHideContainers.Add(this.hideContainerRight);
            this.dockManager1.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockRingViewControls,
            this.dockPalette,
            this.dockEBSToolBar,
            this.dockLoggerAssignment,
            this.dockTimingDependency,
            this.dockFilterAndSearch});
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl"});
            // 
            // hideContainerRight
            // 
            this.hideContainerRight.Controls.Add(this.dockFilterAndSearch);
            this.hideContainerRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.hideContainerRight.Name = "hideContainerRight";
            // 
            // dockRingViewControls
            // 
            this.dockRingViewControls.Controls.Add(this.dockRingViewControls_Container);
            this.dockRingViewControls.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockRingViewControls.Name = "dockRingViewControls";
            this.dockRingViewControls.OriginalSize = new System.Drawing.Size(230, 400);
            this.dockRingViewControls.Size = new System.Drawing.Size(230, 400);
            this.dockRingViewControls.Text = "Ring view";
            this.dockRingViewControls.VisibilityChanged += new DevExpress.XtraBars.Docking.VisibilityChangedEventHandler(this.dockRingViewControls_VisibilityChanged);
            this.dockRingViewControls_Container.Controls.Add(this.ucRingViewControls1);
            this.dockRingViewControls_Container.Name = "dockRingViewControls_Container";
            this.ucRingViewControls1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucRingViewControls1.Name = "ucRingViewControls1";
            // 
            // dockPalette
            // 
            this.dockPalette.Controls.Add(this.dockPalette_Container);
            this.dockPalette.Dock = DevExpress.XtraBars.Docking.DockingStyle.Top;
            this.dockPalette.Name = "dockPalette";
            this.dockPalette.OriginalSize = new System.Drawing.Size(700, 90);
            this.dockPalette.Size = new System.Drawing.Size(700, 90);
            this.dockPalette.Text = "Initiation palette";
            this.dockPalette.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.dockPalette_Container.Controls.Add(this.ucISPalette1);
            this.dockPalette_Container.Name = "dockPalette_Container";
            this.ucISPalette1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucISPalette1.Name = "ucISPalette1";
            // 
            // dockEBSToolBar
            // 
            this.dockEBSToolBar.Controls.Add(this.dockEBSToolBar_Container);
            this.dockEBSToolBar.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockEBSToolBar.Name = "dockEBSToolBar";
            this.dockEBSToolBar.OriginalSize = new System.Drawing.Size(200, 410);
            this.dockEBSToolBar.Size = new System.Drawing.Size(200, 410);
            this.dockEBSToolBar.Text = "EBS tool bar";
            this.dockEBSToolBar.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.dockEBSToolBar_Container.Controls.Add(this.ucEBSToolBar1);
            this.dockEBSToolBar_Container.Name = "dockEBSToolBar_Container";
            this.ucEBSToolBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucEBSToolBar1.Name = "ucEBSToolBar1";
            // 
            // dockLoggerAssignment
            // 
            this.dockLoggerAssignment.Controls.Add(this.dockLoggerAssignment_Container);
            this.dockLoggerAssignment.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockLoggerAssignment.Name = "dockLoggerAssignment";
            this.dockLoggerAssignment.OriginalSize = new System.Drawing.Size(260, 420);
            this.dockLoggerAssignment.Size = new System.Drawing.Size(260, 420);
            this.dockLoggerAssignment.Text = "Logger assignment";
            this.dockLoggerAssignment.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.dockLoggerAssignment_Container.Controls.Add(this.ucLoggerAssignment1);
            this.dockLoggerAssignment_Container.Name = "dockLoggerAssignment_Container";
            this.ucLoggerAssignment1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucLoggerAssignment1.Name = "ucLoggerAssignment1";
            // 
            // dockTimingDependency
            // 
            this.dockTimingDependency.Controls.Add(this.dockTimingDependency_Container);
            this.dockTimingDependency.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockTimingDependency.Name = "dockTimingDependency";
            this.dockTimingDependency.OriginalSize = new System.Drawing.Size(320, 440);
            this.dockTimingDependency.Size = new System.Drawing.Size(320, 440);
            this.dockTimingDependency.Text = "Timing dependency";
            this.dockTimingDependency.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.dockTimingDependency_Container.Controls.Add(this.ucTimingDependency1);
            this.dockTimingDependency_Container.Name = "dockTimingDependency_Container";
            this.ucTimingDependency1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucTimingDependency1.Name = "ucTimingDependency1";
            // 
            // dockFilterAndSearch
            // 
            this.dockFilterAndSearch.Controls.Add(this.dockFilterAndSearch_Container);
            this.dockFilterAndSearch.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockFilterAndSearch.Name = "dockFilterAndSearch";
            this.dockFilterAndSearch.OriginalSize = new System.Drawing.Size(260, 400);
            this.dockFilterAndSearch.Size = new System.Drawing.Size(260, 400);
            this.dockFilterAndSearch.Text = "Filter and search";
            this.dockFilterAndSearch.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            this.dockFilterAndSearch_Container.Controls.Add(this.ucFilterAndSearch1);
            this.dockFilterAndSearch_Container.Name = "dockFilterAndSearch_Container";
            this.ucFilterAndSearch1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucFilterAndSearch1.Name = "ucFilterAndSearch1";
            // 
            // glControl1
            // 
            this.glControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.glControl1.Name = "glControl1";
            this.glControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.glControl1_Paint);
            this.glControl1.Resize += new System.EventHandler(this.glControl1_Resize);
            // 
            // timerLicenceRevocation
            // 
            this.timerLicenceRevocation.Interval = 60000;
            this.timerLicenceRevocation.Tick += new System.EventHandler(this.timerLicenceRevocation_Tick);
            // 
            // SPUGMainForm
            // 
            this.ClientSize = new System.Drawing.Size(1200, 800);
            this.Controls.Add(this.glControl1);
            this.Controls.Add(this.popupControlContainer2);
            this.Controls.Add(this.hideContainerRight);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "SPUGMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SPUGMainForm_FormClosing);
            this.Shown += new System.EventHandler(this.SPUGMainForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar barMainMenu;
        private DevExpress.XtraBars.Bar barTools;
        private DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarSubItem mnuFile;
        private DevExpress.XtraBars.BarButtonItem mnuFileNew;
        private DevExpress.XtraBars.BarButtonItem mnuFileNewFromTemplate;
        private DevExpress.XtraBars.BarButtonItem mnuFileOpen;
        private DevExpress.XtraBars.BarButtonItem mnuFileSave;
        private DevExpress.XtraBars.BarButtonItem mnuFileSaveAs;
        private DevExpress.XtraBars.BarButtonItem mnuFileSaveTemplate;
        private DevExpress.XtraBars.BarButtonItem mnuFileClose;
        private DevExpress.XtraBars.BarSubItem mnuImport;
        private DevExpress.XtraBars.BarButtonItem mnuImportText;
        private DevExpress.XtraBars.BarButtonItem mnuImportSurpac;
        private DevExpress.XtraBars.BarButtonItem mnuImportDXF;
        private DevExpress.XtraBars.BarSubItem mnuExport;
        private DevExpress.XtraBars.BarButtonItem mnuExportText;
        private DevExpress.XtraBars.BarButtonItem mnuExportSurpac;
        private DevExpress.XtraBars.BarButtonItem mnuExportDXF;
        private DevExpress.XtraBars.BarButtonItem mnuExportQuantities;
        private DevExpress.XtraBars.BarButtonItem mnuFilePrintRings;
        private DevExpress.XtraBars.BarButtonItem mnuFileReports;
        private DevExpress.XtraBars.BarButtonItem mnuFileExit;
        private DevExpress.XtraBars.BarSubItem mnuEdit;
        private DevExpress.XtraBars.BarSubItem mnuEditDisplayUnits;
        private DevExpress.XtraBars.BarCheckItem mnuEditDisplayUnitsMetric;
        private DevExpress.XtraBars.BarCheckItem mnuEditDisplayUnitsImperial;
        private DevExpress.XtraBars.BarCheckItem mnuDisplayUnitsImperialFeetAndInches;
        private DevExpress.XtraBars.BarButtonItem mnuEditSettings;
        private DevExpress.XtraBars.BarButtonItem mnuEditLoadingRules;
        private DevExpress.XtraBars.BarButtonItem mnuEditApplyRules;
        private DevExpress.XtraBars.BarButtonItem mnuEditCostSchema;
        private DevExpress.XtraBars.BarButtonItem mnuEditBlastOutcomes;
        private DevExpress.XtraBars.BarButtonItem mnuEditFindHole;
        private DevExpress.XtraBars.BarButtonItem mnuEditFindNext;
        private DevExpress.XtraBars.BarButtonItem mnuEditRelabelDupls;
        private DevExpress.XtraBars.BarSubItem mnuView;
        private DevExpress.XtraBars.BarButtonItem mnuViewGrid;
        private DevExpress.XtraBars.BarCheckItem mnuViewHoleIdsAtCollar;
        private DevExpress.XtraBars.BarButtonItem mnuViewFilterAndSearch;
        private DevExpress.XtraBars.BarButtonItem mnuViewRingViewControls;
        private DevExpress.XtraBars.BarButtonItem mnuViewPalette;
        private DevExpress.XtraBars.BarButtonItem mnuViewEBSToolBar;
        private DevExpress.XtraBars.BarButtonItem mnuViewLoggerAssignment;
        private DevExpress.XtraBars.BarButtonItem mnuViewTimingDependency;
        private DevExpress.XtraBars.BarButtonItem mnuViewLayout;
        private DevExpress.XtraBars.BarButtonItem mnuViewTiming;
        private DevExpress.XtraBars.BarButtonItem mnuViewSingleHole;
        private DevExpress.XtraBars.BarButtonItem mnuViewPowderFactor;
        private DevExpress.XtraBars.BarButtonItem mnuViewHoleTable;
        private DevExpress.XtraBars.BarButtonItem mnuViewQuantities;
        private DevExpress.XtraBars.BarButtonItem mnuViewProjectCosts;
        private DevExpress.XtraBars.BarButtonItem mnuViewTimingOverlap;
        private DevExpress.XtraBars.BarButtonItem mnuViewEBSFieldReport;
        private DevExpress.XtraBars.BarButtonItem mnuViewEBSFiringSummary;
        private DevExpress.XtraBars.BarSubItem mnuTools;
        private DevExpress.XtraBars.BarButtonItem mnuSelectTool;
        private DevExpress.XtraBars.BarButtonItem mnuPanTool;
        private DevExpress.XtraBars.BarButtonItem mnuZoomTool;
        private DevExpress.XtraBars.BarButtonItem mnuZoomAllTool;
        private DevExpress.XtraBars.BarButtonItem mnuRotateTool;
        private DevExpress.XtraBars.BarButtonItem mnuCardinalViewsTool;
        private DevExpress.XtraBars.BarButtonItem mnuTieTool;
        private DevExpress.XtraBars.BarButtonItem mnuPlanTool;
        private DevExpress.XtraBars.BarButtonItem mnuSectionTool;
        private DevExpress.XtraBars.BarButtonItem mnuLoadingTool;
        private DevExpress.XtraBars.BarButtonItem mnuHoleLabellingTool;
        private DevExpress.XtraBars.BarButtonItem mnuDummyHoleTool;
        private DevExpress.XtraBars.BarButtonItem mnuDrillArrowTool;
        private DevExpress.XtraBars.BarButtonItem mnuEbsLeadinTool;
        private DevExpress.XtraBars.BarButtonItem mnuEBSSetTool;
        private DevExpress.XtraBars.BarButtonItem mnuEbsDeckSetTool;
        private DevExpress.XtraBars.BarButtonItem mnuEbsDeckAddSubTool;
        private DevExpress.XtraBars.BarButtonItem mnuClipPolylinesTool;
        private DevExpress.XtraBars.BarButtonItem mnuRelabelDuplTool;
        private DevExpress.XtraBars.BarButtonItem mnuPrintMgrTool;
        private DevExpress.XtraBars.BarSubItem mnuEBS;
        private DevExpress.XtraBars.BarButtonItem mnuEBSDeprogram;
        private DevExpress.XtraBars.BarButtonItem mnuEBSAddSubTime;
        private DevExpress.XtraBars.BarButtonItem mnuEBSAddToHoles;
        private DevExpress.XtraBars.BarButtonItem mnuEBSFindID;
        private DevExpress.XtraBars.BarButtonItem mnuEBSAdjustIntervals;
        private DevExpress.XtraBars.BarSubItem barBlastIQ;
        private DevExpress.XtraBars.BarButtonItem mnuBlastIQSetSite;
        private DevExpress.XtraBars.BarButtonItem mnuBlastIQGetResources;
        private DevExpress.XtraBars.BarButtonItem mnuBlastIQRefreshProducts;
        private DevExpress.XtraBars.BarButtonItem mnuBlastIQDownloadProducts;
        private DevExpress.XtraBars.BarButtonItem mnuBlastIQLogoff;
        private DevExpress.XtraBars.BarSubItem mnuBlastIQEnvironment;
        private DevExpress.XtraBars.BarCheckItem chkBlastIQEnvironmentDev;
        private DevExpress.XtraBars.BarCheckItem chkBlastIQEnvironmentLocal;
        private DevExpress.XtraBars.BarCheckItem chkBlastIQEnvironmentTest;
        private DevExpress.XtraBars.BarCheckItem chkBlastIQEnvironmentProd;
        private DevExpress.XtraBars.BarStaticItem barStaticStatus;
        private DevExpress.XtraBars.PopupMenu popupMenuTools;
        private DevExpress.XtraBars.PopupControlContainer popupControlContainer2;
        private DevExpress.XtraEditors.RadioGroup radioGridSpacing;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.Docking.AutoHideContainer hideContainerRight;
        private DevExpress.XtraBars.Docking.DockPanel dockRingViewControls;
        private DevExpress.XtraBars.Docking.ControlContainer dockRingViewControls_Container;
        private Galmevo.SPUground.Forms.ucRingViewControls ucRingViewControls1;
        private DevExpress.XtraBars.Docking.DockPanel dockPalette;
        private DevExpress.XtraBars.Docking.ControlContainer dockPalette_Container;
        private Galmevo.SPUground.Forms.ucISPalette ucISPalette1;
        private DevExpress.XtraBars.Docking.DockPanel dockEBSToolBar;
        private DevExpress.XtraBars.Docking.ControlContainer dockEBSToolBar_Container;
        private Galmevo.SPUground.Forms.ucEBSToolBar ucEBSToolBar1;
        private DevExpress.XtraBars.Docking.DockPanel dockLoggerAssignment;
        private DevExpress.XtraBars.Docking.ControlContainer dockLoggerAssignment_Container;
        private Galmevo.SPUground.Forms.ucLoggerAssignment ucLoggerAssignment1;
        private DevExpress.XtraBars.Docking.DockPanel dockTimingDependency;
        private DevExpress.XtraBars.Docking.ControlContainer dockTimingDependency_Container;
        private Galmevo.SPUground.Forms.ucTimingDependency ucTimingDependency1;
        private DevExpress.XtraBars.Docking.DockPanel dockFilterAndSearch;
        private DevExpress.XtraBars.Docking.ControlContainer dockFilterAndSearch_Container;
        private Galmevo.SPUground.Forms.ucFilterAndSearch ucFilterAndSearch1;
        private Galmevo.EVLibrary.EVOpenGLControl glControl1;
        private System.Windows.Forms.Timer timerLicenceRevocation;
    }
}
