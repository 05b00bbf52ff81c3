namespace Galmevo.SPUground.Forms
{
    partial class frmLayoutViewWindow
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLayoutViewWindow));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.mnuPrintMgrTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainCopy = new DevExpress.XtraBars.BarButtonItem();
            this.mnuSelectTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuZoomTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuZoomInTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuZoomOutTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuPanTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuZoomAllTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuUndoZoomTool = new DevExpress.XtraBars.BarButtonItem();
            this.barRotateViewsTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainRotateNorth = new DevExpress.XtraBars.BarButtonItem();
            this.barLegendEdit = new DevExpress.XtraBars.BarButtonItem();
            this.popupControlContainer1 = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.btnTextCWise = new DevExpress.XtraEditors.SimpleButton();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.btnTextDown = new DevExpress.XtraEditors.SimpleButton();
            this.btnTextAntiCWise = new DevExpress.XtraEditors.SimpleButton();
            this.btnTextRight = new DevExpress.XtraEditors.SimpleButton();
            this.btnTextReset = new DevExpress.XtraEditors.SimpleButton();
            this.btnTextLeft = new DevExpress.XtraEditors.SimpleButton();
            this.btnTextLarger = new DevExpress.XtraEditors.SimpleButton();
            this.btnTextUp = new DevExpress.XtraEditors.SimpleButton();
            this.btnTextSmaller = new DevExpress.XtraEditors.SimpleButton();
            this.mnuEbsLeadinTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuTieTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEBSSetTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEbsDeckSetTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuHoleLegendOption = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.mnuSelectionOption = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.mnuOrderByOption = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox3 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.mnuMainShowHoleTracks = new DevExpress.XtraBars.BarCheckItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.dockEBSControls = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.ucEBSTool1 = new ucEBSToolBar();
            this.dockPanelSettings = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer1 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.checkExplColorLegend = new DevExpress.XtraEditors.CheckEdit();
            this.checkInholeTime = new DevExpress.XtraEditors.CheckEdit();
            this.checkUnchargedCollar = new DevExpress.XtraEditors.CheckEdit();
            this.checkikonDetonatorId = new DevExpress.XtraEditors.CheckEdit();
            this.checkLength = new DevExpress.XtraEditors.CheckEdit();
            this.checkHoleID = new DevExpress.XtraEditors.CheckEdit();
            this.checkShowHoleTypeLegend = new DevExpress.XtraEditors.CheckEdit();
            this.checkShowLegend = new DevExpress.XtraEditors.CheckEdit();
            this.checkShowTimeAtCollar = new DevExpress.XtraEditors.CheckEdit();
            this.checkShowFirstInholeTime = new DevExpress.XtraEditors.CheckEdit();
            this.checkShowNominalTimes = new DevExpress.XtraEditors.CheckEdit();
            this.mnuPopupCloseTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainNullTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainCopyViewSetting = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewPlanView = new DevExpress.XtraBars.BarButtonItem();
            this.mnuEbsAdjustTimingTool = new DevExpress.XtraBars.BarButtonItem();
            this.glControl = new Galmevo.EVLibrary.EVOpenGLControl();
            this.popupMenuTools = new DevExpress.XtraBars.PopupMenu(this.components);
            this.chkNumberOfDets = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainer1)).BeginInit();
            this.popupControlContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.dockEBSControls.SuspendLayout();
            this.dockPanel1_Container.SuspendLayout();
            this.dockPanelSettings.SuspendLayout();
            this.controlContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkExplColorLegend.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkInholeTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkUnchargedCollar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkikonDetonatorId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLength.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkHoleID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowHoleTypeLegend.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowLegend.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowTimeAtCollar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowFirstInholeTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowNominalTimes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTools)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkNumberOfDets.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar3});
            this.barManager1.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager1.Categories"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager1.Categories1"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager1.Categories2")))});
            this.barManager1.Controller = this.barAndDockingController1;
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockManager = this.dockManager1;
            this.barManager1.Form = this;
            this.barManager1.Images = this.imageCollection1;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.mnuPrintMgrTool,
            this.mnuMainCopy,
            this.mnuZoomAllTool,
            this.mnuMainRotateNorth,
            this.mnuPopupCloseTool,
            this.mnuMainNullTool,
            this.mnuZoomInTool,
            this.mnuZoomOutTool,
            this.mnuUndoZoomTool,
            this.mnuMainCopyViewSetting,
            this.mnuViewPlanView,
            this.mnuPanTool,
            this.barLegendEdit,
            this.mnuZoomTool,
            this.mnuHoleLegendOption,
            this.mnuSelectionOption,
            this.mnuSelectTool,
            this.mnuMainShowHoleTracks,
            this.mnuEbsLeadinTool,
            this.mnuTieTool,
            this.mnuEBSSetTool,
            this.mnuEbsDeckSetTool,
            this.mnuEbsAdjustTimingTool,
            this.mnuOrderByOption,
            this.barRotateViewsTool});
            this.barManager1.MaxItemId = 66;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox2,
            this.repositoryItemComboBox3});
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPrintMgrTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuSelectTool, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomInTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomOutTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPanTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomAllTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuUndoZoomTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.barRotateViewsTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainRotateNorth),
            new DevExpress.XtraBars.LinkPersistInfo(this.barLegendEdit, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEbsLeadinTool, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTieTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEBSSetTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuEbsDeckSetTool),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.mnuHoleLegendOption, "", true, true, true, 119),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.mnuSelectionOption, "", true, true, true, 114),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.mnuOrderByOption, "", true, true, true, 148),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainShowHoleTracks, true)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // mnuPrintMgrTool
            // 
            resources.ApplyResources(this.mnuPrintMgrTool, "mnuPrintMgrTool");
            this.mnuPrintMgrTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuPrintMgrTool.Id = 0;
            this.mnuPrintMgrTool.ImageOptions.DisabledImageIndex = 5;
            this.mnuPrintMgrTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuPrintMgrTool.ImageOptions.ImageIndex")));
            this.mnuPrintMgrTool.Name = "mnuPrintMgrTool";
            this.mnuPrintMgrTool.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainPrint_ItemClick);
            // 
            // mnuMainCopy
            // 
            resources.ApplyResources(this.mnuMainCopy, "mnuMainCopy");
            this.mnuMainCopy.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuMainCopy.Id = 1;
            this.mnuMainCopy.ImageOptions.DisabledImageIndex = 31;
            this.mnuMainCopy.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuMainCopy.ImageOptions.ImageIndex")));
            this.mnuMainCopy.Name = "mnuMainCopy";
            this.mnuMainCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainCopy_ItemClick);
            // 
            // mnuSelectTool
            // 
            this.mnuSelectTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuSelectTool, "mnuSelectTool");
            this.mnuSelectTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuSelectTool.GroupIndex = 2;
            this.mnuSelectTool.Id = 56;
            this.mnuSelectTool.ImageOptions.DisabledImageIndex = 40;
            this.mnuSelectTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuSelectTool.ImageOptions.ImageIndex")));
            this.mnuSelectTool.Name = "mnuSelectTool";
            // 
            // mnuZoomTool
            // 
            this.mnuZoomTool.AllowAllUp = true;
            resources.ApplyResources(this.mnuZoomTool, "mnuZoomTool");
            this.mnuZoomTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuZoomTool.GroupIndex = 1;
            this.mnuZoomTool.Id = 44;
            this.mnuZoomTool.ImageOptions.DisabledImageIndex = 29;
            this.mnuZoomTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuZoomTool.ImageOptions.ImageIndex")));
            this.mnuZoomTool.Name = "mnuZoomTool";
            // 
            // mnuZoomInTool
            // 
            resources.ApplyResources(this.mnuZoomInTool, "mnuZoomInTool");
            this.mnuZoomInTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuZoomInTool.Id = 34;
            this.mnuZoomInTool.ImageOptions.DisabledImageIndex = 25;
            this.mnuZoomInTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuZoomInTool.ImageOptions.ImageIndex")));
            this.mnuZoomInTool.Name = "mnuZoomInTool";
            // 
            // mnuZoomOutTool
            // 
            resources.ApplyResources(this.mnuZoomOutTool, "mnuZoomOutTool");
            this.mnuZoomOutTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuZoomOutTool.Id = 35;
            this.mnuZoomOutTool.ImageOptions.DisabledImageIndex = 27;
            this.mnuZoomOutTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuZoomOutTool.ImageOptions.ImageIndex")));
            this.mnuZoomOutTool.Name = "mnuZoomOutTool";
            // 
            // mnuPanTool
            // 
            this.mnuPanTool.AllowAllUp = true;
            this.mnuPanTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuPanTool, "mnuPanTool");
            this.mnuPanTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuPanTool.GroupIndex = 1;
            this.mnuPanTool.Id = 40;
            this.mnuPanTool.ImageOptions.DisabledImageIndex = 17;
            this.mnuPanTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuPanTool.ImageOptions.ImageIndex")));
            this.mnuPanTool.Name = "mnuPanTool";
            // 
            // mnuZoomAllTool
            // 
            resources.ApplyResources(this.mnuZoomAllTool, "mnuZoomAllTool");
            this.mnuZoomAllTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuZoomAllTool.Id = 2;
            this.mnuZoomAllTool.ImageOptions.DisabledImageIndex = 7;
            this.mnuZoomAllTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuZoomAllTool.ImageOptions.ImageIndex")));
            this.mnuZoomAllTool.Name = "mnuZoomAllTool";
            // 
            // mnuUndoZoomTool
            // 
            resources.ApplyResources(this.mnuUndoZoomTool, "mnuUndoZoomTool");
            this.mnuUndoZoomTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuUndoZoomTool.Id = 37;
            this.mnuUndoZoomTool.ImageOptions.DisabledImageIndex = 21;
            this.mnuUndoZoomTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuUndoZoomTool.ImageOptions.ImageIndex")));
            this.mnuUndoZoomTool.Name = "mnuUndoZoomTool";
            // 
            // barRotateViewsTool
            // 
            resources.ApplyResources(this.barRotateViewsTool, "barRotateViewsTool");
            this.barRotateViewsTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.barRotateViewsTool.Id = 65;
            this.barRotateViewsTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("barRotateViewsTool.ImageOptions.ImageIndex")));
            this.barRotateViewsTool.Name = "barRotateViewsTool";
            // 
            // mnuMainRotateNorth
            // 
            this.mnuMainRotateNorth.AllowAllUp = true;
            this.mnuMainRotateNorth.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuMainRotateNorth, "mnuMainRotateNorth");
            this.mnuMainRotateNorth.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuMainRotateNorth.GroupIndex = 2;
            this.mnuMainRotateNorth.Id = 3;
            this.mnuMainRotateNorth.ImageOptions.DisabledImageIndex = 1;
            this.mnuMainRotateNorth.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuMainRotateNorth.ImageOptions.ImageIndex")));
            this.mnuMainRotateNorth.Name = "mnuMainRotateNorth";
            // 
            // barLegendEdit
            // 
            this.barLegendEdit.ActAsDropDown = true;
            this.barLegendEdit.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barLegendEdit, "barLegendEdit");
            this.barLegendEdit.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.barLegendEdit.DropDownControl = this.popupControlContainer1;
            this.barLegendEdit.Id = 42;
            this.barLegendEdit.ImageOptions.ImageIndex = ((int)(resources.GetObject("barLegendEdit.ImageOptions.ImageIndex")));
            this.barLegendEdit.Name = "barLegendEdit";
            this.barLegendEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuTextBigger_ItemClick);
            // 
            // popupControlContainer1
            // 
            this.popupControlContainer1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainer1.Controls.Add(this.btnTextCWise);
            this.popupControlContainer1.Controls.Add(this.btnTextDown);
            this.popupControlContainer1.Controls.Add(this.btnTextAntiCWise);
            this.popupControlContainer1.Controls.Add(this.btnTextRight);
            this.popupControlContainer1.Controls.Add(this.btnTextReset);
            this.popupControlContainer1.Controls.Add(this.btnTextLeft);
            this.popupControlContainer1.Controls.Add(this.btnTextLarger);
            this.popupControlContainer1.Controls.Add(this.btnTextUp);
            this.popupControlContainer1.Controls.Add(this.btnTextSmaller);
            resources.ApplyResources(this.popupControlContainer1, "popupControlContainer1");
            this.popupControlContainer1.Manager = this.barManager1;
            this.popupControlContainer1.Name = "popupControlContainer1";
            // 
            // btnTextCWise
            // 
            this.btnTextCWise.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnTextCWise.ImageOptions.ImageIndex")));
            this.btnTextCWise.ImageOptions.ImageList = this.imageCollection1;
            this.btnTextCWise.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.btnTextCWise, "btnTextCWise");
            this.btnTextCWise.Name = "btnTextCWise";
            this.btnTextCWise.Click += new System.EventHandler(this.btnTextCWise_Click);
            // 
            // imageCollection1
            // 
            resources.ApplyResources(this.imageCollection1, "imageCollection1");
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "OR2746_icons_RotateNorth.png");
            this.imageCollection1.Images.SetKeyName(1, "OR2746_icons_RotateNorth_disabled.png");
            this.imageCollection1.Images.SetKeyName(2, "OR2746_icons_Copy.png");
            this.imageCollection1.Images.SetKeyName(3, "OR2746_icons_Copy_disabled.png");
            this.imageCollection1.Images.SetKeyName(4, "OR2746_icons_Print.png");
            this.imageCollection1.Images.SetKeyName(5, "OR2746_icons_Print_disabled.png");
            this.imageCollection1.Images.SetKeyName(6, "OR2746_icons_ZoomArea.png");
            this.imageCollection1.Images.SetKeyName(7, "OR2746_icons_ZoomArea_disabled.png");
            this.imageCollection1.Images.SetKeyName(8, "VCRBackToStart.png");
            this.imageCollection1.Images.SetKeyName(9, "VCRFastForward.png");
            this.imageCollection1.Images.SetKeyName(10, "VCRForwardToEnd.png");
            this.imageCollection1.Images.SetKeyName(11, "VCRPause.png");
            this.imageCollection1.Images.SetKeyName(12, "VCRPlay.png");
            this.imageCollection1.Images.SetKeyName(13, "VCRRewind.png");
            this.imageCollection1.Images.SetKeyName(14, "VCRStop.png");
            this.imageCollection1.Images.SetKeyName(15, "Camera-32.png");
            this.imageCollection1.Images.SetKeyName(16, "OR2746_icons_Hand.png");
            this.imageCollection1.Images.SetKeyName(17, "OR2746_icons_Hand_disabled.png");
            this.imageCollection1.Images.SetKeyName(18, "OR2746_Icons_Textbigger.png");
            this.imageCollection1.Images.SetKeyName(19, "OR2746_Icons_Textsmaller.png");
            this.imageCollection1.Images.SetKeyName(20, "OR2746_icons_ZoomLast.png");
            this.imageCollection1.Images.SetKeyName(21, "OR2746_icons_ZoomLast_disabled.png");
            this.imageCollection1.Images.SetKeyName(22, "OR2746_icons_ZoomArea.png");
            this.imageCollection1.Images.SetKeyName(23, "OR2746_icons_ZoomArea_disabled.png");
            this.imageCollection1.Images.SetKeyName(24, "OR2746_icons_ZoomIn.png");
            this.imageCollection1.Images.SetKeyName(25, "OR2746_icons_ZoomIn_disabled.png");
            this.imageCollection1.Images.SetKeyName(26, "OR2746_icons_ZoomOut.png");
            this.imageCollection1.Images.SetKeyName(27, "OR2746_icons_ZoomOut_disabled.png");
            this.imageCollection1.Images.SetKeyName(28, "OR2746_icons_ZoomSelected.png");
            this.imageCollection1.Images.SetKeyName(29, "OR2746_icons_ZoomSelected_disabled.png");
            this.imageCollection1.Images.SetKeyName(30, "OR2746_icons_Paste.png");
            this.imageCollection1.Images.SetKeyName(31, "OR2746_icons_Paste_disabled.png");
            this.imageCollection1.Images.SetKeyName(32, "OR2746_icons_Rotate-view_disabled.png");
            this.imageCollection1.Images.SetKeyName(33, "OR2746_icons_Rotate-view.png");
            this.imageCollection1.Images.SetKeyName(34, "VCRRecord.png");
            this.imageCollection1.Images.SetKeyName(35, "VCRRecord_disabled.png");
            this.imageCollection1.Images.SetKeyName(36, "VCRRewind.png");
            this.imageCollection1.Images.SetKeyName(37, "VCRStop.png");
            this.imageCollection1.Images.SetKeyName(38, "VCRStop_disabled.png");
            this.imageCollection1.Images.SetKeyName(39, "SP_Icon_Select.png");
            this.imageCollection1.Images.SetKeyName(40, "SP_Icon_Select_Disabled.png");
            this.imageCollection1.Images.SetKeyName(41, "SP_Icon_Add_EBS_Lead_In.png");
            this.imageCollection1.Images.SetKeyName(42, "SP_Icon_Add_EBS_Lead_In_Disabled.png");
            this.imageCollection1.Images.SetKeyName(43, "SP_Icon_Tie_Up.png");
            this.imageCollection1.Images.SetKeyName(44, "SP_Icon_Tie_Up_Disabled.png");
            this.imageCollection1.Images.SetKeyName(45, "SP_Icon_Set_EBS_Timing.png");
            this.imageCollection1.Images.SetKeyName(46, "SP_Icon_Set_EBS_Timing_Disabled.png");
            this.imageCollection1.Images.SetKeyName(47, "SP_Icon_Set_EBS_Timing.png");
            this.imageCollection1.Images.SetKeyName(48, "SP_Icon_Set_EBS_Timing_Disabled.png");
            this.imageCollection1.Images.SetKeyName(49, "SP_Icon_Adjust_EBS_Timing_Disabled.png");
            this.imageCollection1.Images.SetKeyName(50, "SP_Icon_Adjust_EBS_Timing.png");
            this.imageCollection1.Images.SetKeyName(51, "SP_Icon_Rotate_Text_Clockwise.png");
            this.imageCollection1.Images.SetKeyName(52, "SP_Icon_Rotate_Text_Anticlockwise.png");
            this.imageCollection1.Images.SetKeyName(53, "SP_Icon_Reset_Text.png");
            this.imageCollection1.Images.SetKeyName(54, "SP_Icon_Move_Text_Up.png");
            this.imageCollection1.Images.SetKeyName(55, "SP_Icon_Move_Text_Towards.png");
            this.imageCollection1.Images.SetKeyName(56, "SP_Icon_Move_Text_Down.png");
            this.imageCollection1.Images.SetKeyName(57, "SP_Icon_Move_Text_Away.png");
            this.imageCollection1.Images.SetKeyName(58, "SP_Icon_Legend_Configuration.png");
            // 
            // btnTextDown
            // 
            this.btnTextDown.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnTextDown.ImageOptions.ImageIndex")));
            this.btnTextDown.ImageOptions.ImageList = this.imageCollection1;
            this.btnTextDown.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.btnTextDown, "btnTextDown");
            this.btnTextDown.Name = "btnTextDown";
            this.btnTextDown.Click += new System.EventHandler(this.btnTextDown_Click);
            // 
            // btnTextAntiCWise
            // 
            this.btnTextAntiCWise.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnTextAntiCWise.ImageOptions.ImageIndex")));
            this.btnTextAntiCWise.ImageOptions.ImageList = this.imageCollection1;
            this.btnTextAntiCWise.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.btnTextAntiCWise, "btnTextAntiCWise");
            this.btnTextAntiCWise.Name = "btnTextAntiCWise";
            this.btnTextAntiCWise.Click += new System.EventHandler(this.btnTextAntiCWise_Click);
            // 
            // btnTextRight
            // 
            this.btnTextRight.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnTextRight.ImageOptions.ImageIndex")));
            this.btnTextRight.ImageOptions.ImageList = this.imageCollection1;
            this.btnTextRight.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.btnTextRight, "btnTextRight");
            this.btnTextRight.Name = "btnTextRight";
            this.btnTextRight.Click += new System.EventHandler(this.btnTextRight_Click);
            // 
            // btnTextReset
            // 
            this.btnTextReset.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnTextReset.ImageOptions.ImageIndex")));
            this.btnTextReset.ImageOptions.ImageList = this.imageCollection1;
            this.btnTextReset.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.btnTextReset, "btnTextReset");
            this.btnTextReset.Name = "btnTextReset";
            this.btnTextReset.Click += new System.EventHandler(this.btnTextReset_Click);
            // 
            // btnTextLeft
            // 
            this.btnTextLeft.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnTextLeft.ImageOptions.ImageIndex")));
            this.btnTextLeft.ImageOptions.ImageList = this.imageCollection1;
            this.btnTextLeft.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.btnTextLeft, "btnTextLeft");
            this.btnTextLeft.Name = "btnTextLeft";
            this.btnTextLeft.Click += new System.EventHandler(this.btnTextLeft_Click);
            // 
            // btnTextLarger
            // 
            this.btnTextLarger.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnTextLarger.ImageOptions.ImageIndex")));
            this.btnTextLarger.ImageOptions.ImageList = this.imageCollection1;
            this.btnTextLarger.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.btnTextLarger, "btnTextLarger");
            this.btnTextLarger.Name = "btnTextLarger";
            this.btnTextLarger.Click += new System.EventHandler(this.btnTextLarger_Click);
            // 
            // btnTextUp
            // 
            this.btnTextUp.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnTextUp.ImageOptions.ImageIndex")));
            this.btnTextUp.ImageOptions.ImageList = this.imageCollection1;
            this.btnTextUp.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.btnTextUp, "btnTextUp");
            this.btnTextUp.Name = "btnTextUp";
            this.btnTextUp.Click += new System.EventHandler(this.btnTextUp_Click);
            // 
            // btnTextSmaller
            // 
            this.btnTextSmaller.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnTextSmaller.ImageOptions.ImageIndex")));
            this.btnTextSmaller.ImageOptions.ImageList = this.imageCollection1;
            this.btnTextSmaller.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            resources.ApplyResources(this.btnTextSmaller, "btnTextSmaller");
            this.btnTextSmaller.Name = "btnTextSmaller";
            this.btnTextSmaller.Click += new System.EventHandler(this.btnTextSmaller_Click);
            // 
            // mnuEbsLeadinTool
            // 
            this.mnuEbsLeadinTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuEbsLeadinTool, "mnuEbsLeadinTool");
            this.mnuEbsLeadinTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuEbsLeadinTool.GroupIndex = 2;
            this.mnuEbsLeadinTool.Id = 58;
            this.mnuEbsLeadinTool.ImageOptions.DisabledImageIndex = 42;
            this.mnuEbsLeadinTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuEbsLeadinTool.ImageOptions.ImageIndex")));
            this.mnuEbsLeadinTool.Name = "mnuEbsLeadinTool";
            // 
            // mnuTieTool
            // 
            this.mnuTieTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuTieTool, "mnuTieTool");
            this.mnuTieTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuTieTool.GroupIndex = 2;
            this.mnuTieTool.Id = 59;
            this.mnuTieTool.ImageOptions.DisabledImageIndex = 44;
            this.mnuTieTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuTieTool.ImageOptions.ImageIndex")));
            this.mnuTieTool.Name = "mnuTieTool";
            // 
            // mnuEBSSetTool
            // 
            this.mnuEBSSetTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuEBSSetTool, "mnuEBSSetTool");
            this.mnuEBSSetTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuEBSSetTool.GroupIndex = 2;
            this.mnuEBSSetTool.Id = 60;
            this.mnuEBSSetTool.ImageOptions.DisabledImageIndex = 46;
            this.mnuEBSSetTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuEBSSetTool.ImageOptions.ImageIndex")));
            this.mnuEBSSetTool.Name = "mnuEBSSetTool";
            // 
            // mnuEbsDeckSetTool
            // 
            this.mnuEbsDeckSetTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuEbsDeckSetTool, "mnuEbsDeckSetTool");
            this.mnuEbsDeckSetTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuEbsDeckSetTool.GroupIndex = 2;
            this.mnuEbsDeckSetTool.Id = 61;
            this.mnuEbsDeckSetTool.ImageOptions.DisabledImageIndex = 48;
            this.mnuEbsDeckSetTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuEbsDeckSetTool.ImageOptions.ImageIndex")));
            this.mnuEbsDeckSetTool.Name = "mnuEbsDeckSetTool";
            // 
            // mnuHoleLegendOption
            // 
            resources.ApplyResources(this.mnuHoleLegendOption, "mnuHoleLegendOption");
            this.mnuHoleLegendOption.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuHoleLegendOption.Edit = this.repositoryItemComboBox1;
            this.mnuHoleLegendOption.Id = 52;
            this.mnuHoleLegendOption.Name = "mnuHoleLegendOption";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Items.AddRange(new object[] {
            resources.GetString("repositoryItemComboBox1.Items"),
            resources.GetString("repositoryItemComboBox1.Items1"),
            resources.GetString("repositoryItemComboBox1.Items2")});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox1_EditValueChanged);
            // 
            // mnuSelectionOption
            // 
            resources.ApplyResources(this.mnuSelectionOption, "mnuSelectionOption");
            this.mnuSelectionOption.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuSelectionOption.Edit = this.repositoryItemComboBox2;
            this.mnuSelectionOption.Id = 55;
            this.mnuSelectionOption.Name = "mnuSelectionOption";
            // 
            // repositoryItemComboBox2
            // 
            resources.ApplyResources(this.repositoryItemComboBox2, "repositoryItemComboBox2");
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons"))))});
            this.repositoryItemComboBox2.Items.AddRange(new object[] {
            resources.GetString("repositoryItemComboBox2.Items"),
            resources.GetString("repositoryItemComboBox2.Items1")});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            this.repositoryItemComboBox2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox2.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox2_EditValueChanged);
            // 
            // mnuOrderByOption
            // 
            resources.ApplyResources(this.mnuOrderByOption, "mnuOrderByOption");
            this.mnuOrderByOption.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuOrderByOption.Edit = this.repositoryItemComboBox3;
            this.mnuOrderByOption.Id = 64;
            this.mnuOrderByOption.Name = "mnuOrderByOption";
            // 
            // repositoryItemComboBox3
            // 
            resources.ApplyResources(this.repositoryItemComboBox3, "repositoryItemComboBox3");
            this.repositoryItemComboBox3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox3.Buttons"))))});
            this.repositoryItemComboBox3.Items.AddRange(new object[] {
            resources.GetString("repositoryItemComboBox3.Items"),
            resources.GetString("repositoryItemComboBox3.Items1"),
            resources.GetString("repositoryItemComboBox3.Items2")});
            this.repositoryItemComboBox3.Name = "repositoryItemComboBox3";
            this.repositoryItemComboBox3.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox3.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox3_EditValueChanged);
            // 
            // mnuMainShowHoleTracks
            // 
            this.mnuMainShowHoleTracks.BindableChecked = true;
            resources.ApplyResources(this.mnuMainShowHoleTracks, "mnuMainShowHoleTracks");
            this.mnuMainShowHoleTracks.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuMainShowHoleTracks.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.mnuMainShowHoleTracks.Checked = true;
            this.mnuMainShowHoleTracks.Id = 57;
            this.mnuMainShowHoleTracks.Name = "mnuMainShowHoleTracks";
            this.mnuMainShowHoleTracks.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainShowHoleTracks_CheckedChanged);
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // dockManager1
            // 
            this.dockManager1.Controller = this.barAndDockingController1;
            this.dockManager1.Form = this;
            this.dockManager1.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockEBSControls});
            this.dockManager1.MenuManager = this.barManager1;
            this.dockManager1.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanelSettings});
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl",
            "DevExpress.XtraBars.Navigation.OfficeNavigationBar",
            "DevExpress.XtraBars.Navigation.TileNavPane",
            "DevExpress.XtraBars.TabFormControl",
            "DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl",
            "DevExpress.XtraBars.ToolbarForm.ToolbarFormControl"});
            // 
            // dockEBSControls
            // 
            this.dockEBSControls.Controls.Add(this.dockPanel1_Container);
            this.dockEBSControls.Dock = DevExpress.XtraBars.Docking.DockingStyle.Top;
            this.dockEBSControls.FloatSize = new System.Drawing.Size(871, 96);
            this.dockEBSControls.FloatVertical = true;
            this.dockEBSControls.ID = new System.Guid("eb0c6c8d-2575-400f-8183-e503565173bf");
            resources.ApplyResources(this.dockEBSControls, "dockEBSControls");
            this.dockEBSControls.Name = "dockEBSControls";
            this.dockEBSControls.Options.AllowDockLeft = false;
            this.dockEBSControls.Options.AllowDockRight = false;
            this.dockEBSControls.OriginalSize = new System.Drawing.Size(200, 98);
            this.dockEBSControls.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Top;
            this.dockEBSControls.SavedIndex = 0;
            this.dockEBSControls.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Controls.Add(this.ucEBSTool1);
            resources.ApplyResources(this.dockPanel1_Container, "dockPanel1_Container");
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            // 
            // ucEBSTool1
            // 
            this.ucEBSTool1.DisplayHoleView = false;
            resources.ApplyResources(this.ucEBSTool1, "ucEBSTool1");
            this.ucEBSTool1.Name = "ucEBSTool1";
            this.ucEBSTool1.UseDecks = false;
            // 
            // dockPanelSettings
            // 
            this.dockPanelSettings.Controls.Add(this.controlContainer1);
            this.dockPanelSettings.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelSettings.ID = new System.Guid("dc1e8772-9e63-46aa-aa30-c6dbbae28379");
            resources.ApplyResources(this.dockPanelSettings, "dockPanelSettings");
            this.dockPanelSettings.Name = "dockPanelSettings";
            this.dockPanelSettings.OriginalSize = new System.Drawing.Size(200, 200);
            // 
            // controlContainer1
            // 
            this.controlContainer1.Controls.Add(this.chkNumberOfDets);
            this.controlContainer1.Controls.Add(this.checkExplColorLegend);
            this.controlContainer1.Controls.Add(this.checkInholeTime);
            this.controlContainer1.Controls.Add(this.checkUnchargedCollar);
            this.controlContainer1.Controls.Add(this.checkikonDetonatorId);
            this.controlContainer1.Controls.Add(this.checkLength);
            this.controlContainer1.Controls.Add(this.checkHoleID);
            this.controlContainer1.Controls.Add(this.checkShowHoleTypeLegend);
            this.controlContainer1.Controls.Add(this.checkShowLegend);
            this.controlContainer1.Controls.Add(this.checkShowTimeAtCollar);
            this.controlContainer1.Controls.Add(this.checkShowFirstInholeTime);
            this.controlContainer1.Controls.Add(this.checkShowNominalTimes);
            resources.ApplyResources(this.controlContainer1, "controlContainer1");
            this.controlContainer1.Name = "controlContainer1";
            // 
            // checkExplColorLegend
            // 
            resources.ApplyResources(this.checkExplColorLegend, "checkExplColorLegend");
            this.checkExplColorLegend.MenuManager = this.barManager1;
            this.checkExplColorLegend.Name = "checkExplColorLegend";
            this.checkExplColorLegend.Properties.Caption = resources.GetString("checkExplColorLegend.Properties.Caption");
            this.checkExplColorLegend.CheckedChanged += new System.EventHandler(this.checkExplColorLegend_CheckedChanged);
            // 
            // checkInholeTime
            // 
            resources.ApplyResources(this.checkInholeTime, "checkInholeTime");
            this.checkInholeTime.MenuManager = this.barManager1;
            this.checkInholeTime.Name = "checkInholeTime";
            this.checkInholeTime.Properties.Caption = resources.GetString("checkInholeTime.Properties.Caption");
            this.checkInholeTime.CheckedChanged += new System.EventHandler(this.checkInholeTime_CheckedChanged);
            // 
            // checkUnchargedCollar
            // 
            resources.ApplyResources(this.checkUnchargedCollar, "checkUnchargedCollar");
            this.checkUnchargedCollar.MenuManager = this.barManager1;
            this.checkUnchargedCollar.Name = "checkUnchargedCollar";
            this.checkUnchargedCollar.Properties.Caption = resources.GetString("checkUnchargedCollar.Properties.Caption");
            this.checkUnchargedCollar.CheckedChanged += new System.EventHandler(this.checkUnchargedCollar_CheckedChanged);
            // 
            // checkikonDetonatorId
            // 
            resources.ApplyResources(this.checkikonDetonatorId, "checkikonDetonatorId");
            this.checkikonDetonatorId.MenuManager = this.barManager1;
            this.checkikonDetonatorId.Name = "checkikonDetonatorId";
            this.checkikonDetonatorId.Properties.Caption = resources.GetString("checkikonDetonatorId.Properties.Caption");
            this.checkikonDetonatorId.CheckedChanged += new System.EventHandler(this.checkikonDetonatorId_CheckedChanged);
            // 
            // checkLength
            // 
            resources.ApplyResources(this.checkLength, "checkLength");
            this.checkLength.MenuManager = this.barManager1;
            this.checkLength.Name = "checkLength";
            this.checkLength.Properties.Caption = resources.GetString("checkLength.Properties.Caption");
            this.checkLength.CheckedChanged += new System.EventHandler(this.checkLength_CheckedChanged);
            // 
            // checkHoleID
            // 
            resources.ApplyResources(this.checkHoleID, "checkHoleID");
            this.checkHoleID.MenuManager = this.barManager1;
            this.checkHoleID.Name = "checkHoleID";
            this.checkHoleID.Properties.Caption = resources.GetString("checkHoleID.Properties.Caption");
            this.checkHoleID.CheckedChanged += new System.EventHandler(this.checkHoleID_CheckedChanged);
            // 
            // checkShowHoleTypeLegend
            // 
            resources.ApplyResources(this.checkShowHoleTypeLegend, "checkShowHoleTypeLegend");
            this.checkShowHoleTypeLegend.MenuManager = this.barManager1;
            this.checkShowHoleTypeLegend.Name = "checkShowHoleTypeLegend";
            this.checkShowHoleTypeLegend.Properties.Caption = resources.GetString("checkShowHoleTypeLegend.Properties.Caption");
            this.checkShowHoleTypeLegend.CheckedChanged += new System.EventHandler(this.checkShowHoleTypeLegend_CheckedChanged);
            // 
            // checkShowLegend
            // 
            resources.ApplyResources(this.checkShowLegend, "checkShowLegend");
            this.checkShowLegend.MenuManager = this.barManager1;
            this.checkShowLegend.Name = "checkShowLegend";
            this.checkShowLegend.Properties.Caption = resources.GetString("checkShowLegend.Properties.Caption");
            this.checkShowLegend.CheckedChanged += new System.EventHandler(this.checkShowLegend_CheckedChanged);
            // 
            // checkShowTimeAtCollar
            // 
            resources.ApplyResources(this.checkShowTimeAtCollar, "checkShowTimeAtCollar");
            this.checkShowTimeAtCollar.MenuManager = this.barManager1;
            this.checkShowTimeAtCollar.Name = "checkShowTimeAtCollar";
            this.checkShowTimeAtCollar.Properties.Caption = resources.GetString("checkShowTimeAtCollar.Properties.Caption");
            this.checkShowTimeAtCollar.CheckedChanged += new System.EventHandler(this.checkShowTimeAtCollar_CheckedChanged);
            // 
            // checkShowFirstInholeTime
            // 
            resources.ApplyResources(this.checkShowFirstInholeTime, "checkShowFirstInholeTime");
            this.checkShowFirstInholeTime.MenuManager = this.barManager1;
            this.checkShowFirstInholeTime.Name = "checkShowFirstInholeTime";
            this.checkShowFirstInholeTime.Properties.Caption = resources.GetString("checkShowFirstInholeTime.Properties.Caption");
            this.checkShowFirstInholeTime.CheckedChanged += new System.EventHandler(this.checkShowFirstInholeTime_CheckedChanged);
            // 
            // checkShowNominalTimes
            // 
            resources.ApplyResources(this.checkShowNominalTimes, "checkShowNominalTimes");
            this.checkShowNominalTimes.MenuManager = this.barManager1;
            this.checkShowNominalTimes.Name = "checkShowNominalTimes";
            this.checkShowNominalTimes.Properties.Caption = resources.GetString("checkShowNominalTimes.Properties.Caption");
            this.checkShowNominalTimes.CheckedChanged += new System.EventHandler(this.checkShowNominalTimes_CheckedChanged);
            // 
            // mnuPopupCloseTool
            // 
            resources.ApplyResources(this.mnuPopupCloseTool, "mnuPopupCloseTool");
            this.mnuPopupCloseTool.Id = 15;
            this.mnuPopupCloseTool.Name = "mnuPopupCloseTool";
            // 
            // mnuMainNullTool
            // 
            resources.ApplyResources(this.mnuMainNullTool, "mnuMainNullTool");
            this.mnuMainNullTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuMainNullTool.Id = 33;
            this.mnuMainNullTool.Name = "mnuMainNullTool";
            // 
            // mnuMainCopyViewSetting
            // 
            resources.ApplyResources(this.mnuMainCopyViewSetting, "mnuMainCopyViewSetting");
            this.mnuMainCopyViewSetting.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuMainCopyViewSetting.Id = 38;
            this.mnuMainCopyViewSetting.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuMainCopyViewSetting.ImageOptions.ImageIndex")));
            this.mnuMainCopyViewSetting.Name = "mnuMainCopyViewSetting";
            this.mnuMainCopyViewSetting.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainCopyViewSetting_ItemClick);
            // 
            // mnuViewPlanView
            // 
            resources.ApplyResources(this.mnuViewPlanView, "mnuViewPlanView");
            this.mnuViewPlanView.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuViewPlanView.Id = 39;
            this.mnuViewPlanView.Name = "mnuViewPlanView";
            // 
            // mnuEbsAdjustTimingTool
            // 
            this.mnuEbsAdjustTimingTool.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuEbsAdjustTimingTool, "mnuEbsAdjustTimingTool");
            this.mnuEbsAdjustTimingTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuEbsAdjustTimingTool.GroupIndex = 2;
            this.mnuEbsAdjustTimingTool.Id = 62;
            this.mnuEbsAdjustTimingTool.ImageOptions.DisabledImageIndex = 49;
            this.mnuEbsAdjustTimingTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuEbsAdjustTimingTool.ImageOptions.ImageIndex")));
            this.mnuEbsAdjustTimingTool.Name = "mnuEbsAdjustTimingTool";
            this.mnuEbsAdjustTimingTool.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // glControl
            // 
            this.glControl.AllowTabSelected = false;
            this.glControl.BackColor = System.Drawing.Color.Black;
            this.glControl.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.glControl, "glControl");
            this.glControl.GridMode = Galmevo.EVLibrary.EVGridMode.Hidden;
            this.glControl.Name = "glControl";
            this.glControl.Perspective = false;
            this.barManager1.SetPopupContextMenu(this.glControl, this.popupMenuTools);
            this.glControl.ShowAxes = true;
            this.glControl.ViewCursor = System.Windows.Forms.Cursors.Default;
            this.glControl.VSync = false;
            this.glControl.Load += new System.EventHandler(this.evOpenGLControl1_Load);
            this.glControl.Paint += new System.Windows.Forms.PaintEventHandler(this.evOpenGLControl1_Paint);
            this.glControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.evOpenGLControl1_KeyPress);
            this.glControl.Resize += new System.EventHandler(this.evOpenGLControl1_Resize);
            // 
            // popupMenuTools
            // 
            this.popupMenuTools.Manager = this.barManager1;
            this.popupMenuTools.Name = "popupMenuTools";
            // 
            // chkNumberOfDets
            // 
            resources.ApplyResources(this.chkNumberOfDets, "chkNumberOfDets");
            this.chkNumberOfDets.Name = "chkNumberOfDets";
            this.chkNumberOfDets.Properties.Caption = resources.GetString("chkNumberOfDets.Properties.Caption");
            this.chkNumberOfDets.CheckedChanged += new System.EventHandler(this.chkNumberOfDets_CheckedChanged);
            // 
            // frmLayoutViewWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.popupControlContainer1);
            this.Controls.Add(this.glControl);
            this.Controls.Add(this.dockPanelSettings);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmLayoutViewWindow.IconOptions.Icon")));
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "frmLayoutViewWindow";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPlanViewWindow_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmVisualiseTiming_FormClosed);
            this.Load += new System.EventHandler(this.frmPlanViewWindow_Load);
            this.Shown += new System.EventHandler(this.frmPlanViewWindow_Shown);
            this.VisibleChanged += new System.EventHandler(this.frmLayoutViewWindow_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmLayoutViewWindow_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainer1)).EndInit();
            this.popupControlContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.dockEBSControls.ResumeLayout(false);
            this.dockPanel1_Container.ResumeLayout(false);
            this.dockPanelSettings.ResumeLayout(false);
            this.controlContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkExplColorLegend.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkInholeTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkUnchargedCollar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkikonDetonatorId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLength.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkHoleID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowHoleTypeLegend.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowLegend.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowTimeAtCollar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowFirstInholeTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowNominalTimes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTools)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkNumberOfDets.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraBars.BarButtonItem mnuPrintMgrTool;
        private DevExpress.XtraBars.BarButtonItem mnuMainCopy;
        private DevExpress.XtraBars.BarButtonItem mnuZoomAllTool;
        private DevExpress.XtraBars.BarButtonItem mnuMainRotateNorth;
        private Galmevo.EVLibrary.EVOpenGLControl glControl;
        private DevExpress.XtraBars.PopupMenu popupMenuTools;
        private DevExpress.XtraBars.BarButtonItem mnuPopupCloseTool;
        private DevExpress.XtraBars.BarButtonItem mnuMainNullTool;
        private DevExpress.XtraBars.BarButtonItem mnuZoomInTool;
        private DevExpress.XtraBars.BarButtonItem mnuZoomOutTool;
        private DevExpress.XtraBars.BarButtonItem mnuUndoZoomTool;
        private DevExpress.XtraBars.BarButtonItem mnuMainCopyViewSetting;
        private DevExpress.XtraBars.BarButtonItem mnuViewPlanView;
        private DevExpress.XtraBars.BarButtonItem mnuPanTool;
        private DevExpress.XtraBars.BarButtonItem barLegendEdit;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraBars.BarButtonItem mnuZoomTool;
        private DevExpress.XtraBars.BarEditItem mnuHoleLegendOption;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarEditItem mnuSelectionOption;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraBars.BarButtonItem mnuSelectTool;
        private DevExpress.XtraBars.BarCheckItem mnuMainShowHoleTracks;
        private DevExpress.XtraBars.BarButtonItem mnuEbsLeadinTool;
        private DevExpress.XtraBars.BarButtonItem mnuTieTool;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.Docking.DockPanel dockEBSControls;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
        private ucEBSToolBar ucEBSTool1;
        private DevExpress.XtraBars.BarButtonItem mnuEBSSetTool;
        private DevExpress.XtraBars.BarButtonItem mnuEbsDeckSetTool;
        private DevExpress.XtraBars.BarButtonItem mnuEbsAdjustTimingTool;
        private DevExpress.XtraBars.BarEditItem mnuOrderByOption;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelSettings;
        private DevExpress.XtraBars.Docking.ControlContainer controlContainer1;
        private DevExpress.XtraEditors.CheckEdit checkShowHoleTypeLegend;
        private DevExpress.XtraEditors.CheckEdit checkShowLegend;
        private DevExpress.XtraEditors.CheckEdit checkShowTimeAtCollar;
        private DevExpress.XtraEditors.CheckEdit checkShowFirstInholeTime;
        private DevExpress.XtraEditors.CheckEdit checkShowNominalTimes;
        private DevExpress.XtraBars.PopupControlContainer popupControlContainer1;
        private DevExpress.XtraEditors.SimpleButton btnTextCWise;
        private DevExpress.XtraEditors.SimpleButton btnTextDown;
        private DevExpress.XtraEditors.SimpleButton btnTextAntiCWise;
        private DevExpress.XtraEditors.SimpleButton btnTextRight;
        private DevExpress.XtraEditors.SimpleButton btnTextReset;
        private DevExpress.XtraEditors.SimpleButton btnTextLeft;
        private DevExpress.XtraEditors.SimpleButton btnTextLarger;
        private DevExpress.XtraEditors.SimpleButton btnTextUp;
        private DevExpress.XtraEditors.SimpleButton btnTextSmaller;
        private DevExpress.XtraBars.BarButtonItem barRotateViewsTool;
        private DevExpress.XtraEditors.CheckEdit checkInholeTime;
        private DevExpress.XtraEditors.CheckEdit checkUnchargedCollar;
        private DevExpress.XtraEditors.CheckEdit checkikonDetonatorId;
        private DevExpress.XtraEditors.CheckEdit checkLength;
        private DevExpress.XtraEditors.CheckEdit checkHoleID;
        private DevExpress.XtraEditors.CheckEdit checkExplColorLegend;
        private DevExpress.XtraEditors.CheckEdit chkNumberOfDets;
    }
}
