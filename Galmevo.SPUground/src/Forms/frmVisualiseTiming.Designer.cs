namespace Galmevo.SPUground.Forms
{
    partial class frmVisualiseTiming
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraBars.BarButtonItem mnuMainPrint;
        private DevExpress.XtraBars.BarButtonItem mnuMainCopy;
        private DevExpress.XtraBars.BarButtonItem mnuZoomAllTool;
        private DevExpress.XtraBars.BarButtonItem mnuMainRotateNorth;
        private Galmevo.EVLibrary.EVOpenGLControl glControl;
        private DevExpress.XtraBars.PopupMenu popupMenuTools;
        private DevExpress.XtraBars.BarButtonItem mnuPopupCloseTool;
        private DevExpress.XtraBars.BarButtonItem mnuVCRBackToStart;
        private DevExpress.XtraBars.BarButtonItem mnuVCRPause;
        private DevExpress.XtraBars.BarButtonItem mnuVCRPlay;
        private DevExpress.XtraBars.BarButtonItem mnuVCRForwardToEnd;
        private DevExpress.XtraBars.BarStaticItem mnuMainTimeLabel;
        private DevExpress.XtraBars.BarEditItem mnuMainSpeed;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
        private System.Windows.Forms.Timer timer1;
        private DevExpress.XtraBars.BarButtonItem mnuMainSoundOn;
        private DevExpress.XtraBars.BarButtonItem mnuMainSoundOff;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private DevExpress.XtraBars.BarEditItem barShowCollarsOnly;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit4;
        private DevExpress.XtraBars.BarButtonItem mnuMain3DRotate;
        private DevExpress.XtraBars.BarButtonItem mnuMainNullTool;
        private DevExpress.XtraBars.BarButtonItem mnuZoomInTool;
        private DevExpress.XtraBars.BarButtonItem mnuZoomOutTool;
        private DevExpress.XtraBars.BarButtonItem mnuViewResetOrientation;
        private DevExpress.XtraBars.BarButtonItem mnuUndoZoomTool;
        private DevExpress.XtraBars.BarButtonItem mnuMainCopyViewSetting;
        private DevExpress.XtraBars.BarButtonItem mnuViewPlanView;
        private DevExpress.XtraBars.BarButtonItem mnuPanTool;
        private DevExpress.XtraBars.BarButtonItem mnuTextBigger;
        private DevExpress.XtraBars.BarButtonItem mnuTextSmaller;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraBars.BarButtonItem mnuZoomTool;
        private DevExpress.XtraBars.BarButtonItem mnuRotateViewsTool;
        private DevExpress.XtraBars.BarEditItem mnuMainProgress2;
        private Calnoza.WinForms.WinControls.RepositoryItemClickableTrackBarControl repositoryItemClickableTrackBarControl2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmVisualiseTiming));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.mnuMainPrint = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainCopy = new DevExpress.XtraBars.BarButtonItem();
            this.mnuZoomTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuZoomInTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuZoomOutTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuPanTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuZoomAllTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuUndoZoomTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuRotateViewsTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainRotateNorth = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMain3DRotate = new DevExpress.XtraBars.BarButtonItem();
            this.mnuTextBigger = new DevExpress.XtraBars.BarButtonItem();
            this.mnuTextSmaller = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainCopyViewSetting = new DevExpress.XtraBars.BarButtonItem();
            this.mnuVCRBackToStart = new DevExpress.XtraBars.BarButtonItem();
            this.mnuVCRPause = new DevExpress.XtraBars.BarButtonItem();
            this.mnuVCRPlay = new DevExpress.XtraBars.BarButtonItem();
            this.mnuVCRForwardToEnd = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainSpeed = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.mnuMainSoundOn = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainSoundOff = new DevExpress.XtraBars.BarButtonItem();
            this.barShowCollarsOnly = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCheckEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.mnuMainTimeLabel = new DevExpress.XtraBars.BarStaticItem();
            this.mnuMainProgress2 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemClickableTrackBarControl2 = new Calnoza.WinForms.WinControls.RepositoryItemClickableTrackBarControl();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.mnuPopupCloseTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainNullTool = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewResetOrientation = new DevExpress.XtraBars.BarButtonItem();
            this.mnuViewPlanView = new DevExpress.XtraBars.BarButtonItem();
            this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.popupMenuTools = new DevExpress.XtraBars.PopupMenu(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            this.glControl = new Galmevo.EVLibrary.EVOpenGLControl();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemClickableTrackBarControl2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTools)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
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
            this.barManager1.Form = this;
            this.barManager1.Images = this.imageCollection1;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.mnuMainPrint,
            this.mnuMainCopy,
            this.mnuZoomAllTool,
            this.mnuMainRotateNorth,
            this.mnuPopupCloseTool,
            this.mnuVCRBackToStart,
            this.mnuVCRPause,
            this.mnuVCRPlay,
            this.mnuVCRForwardToEnd,
            this.mnuMainTimeLabel,
            this.mnuMainSpeed,
            this.mnuMainSoundOn,
            this.mnuMainSoundOff,
            this.barShowCollarsOnly,
            this.mnuMain3DRotate,
            this.mnuMainNullTool,
            this.mnuZoomInTool,
            this.mnuZoomOutTool,
            this.mnuViewResetOrientation,
            this.mnuUndoZoomTool,
            this.mnuMainCopyViewSetting,
            this.mnuViewPlanView,
            this.mnuPanTool,
            this.mnuTextBigger,
            this.mnuTextSmaller,
            this.mnuZoomTool,
            this.mnuRotateViewsTool,
            this.mnuMainProgress2});
            this.barManager1.MaxItemId = 49;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit2,
            this.repositoryItemCheckEdit3,
            this.repositoryItemCheckEdit4,
            this.repositoryItemClickableTrackBarControl2});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainPrint),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomInTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomOutTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuPanTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuZoomAllTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuUndoZoomTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuRotateViewsTool),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainRotateNorth),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMain3DRotate),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTextBigger, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuTextSmaller),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainCopyViewSetting),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuVCRBackToStart, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuVCRPause),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuVCRPlay),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuVCRForwardToEnd),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainSpeed, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainSoundOn, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainSoundOff, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barShowCollarsOnly)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // mnuMainPrint
            // 
            resources.ApplyResources(this.mnuMainPrint, "mnuMainPrint");
            this.mnuMainPrint.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuMainPrint.Id = 0;
            this.mnuMainPrint.ImageOptions.DisabledImageIndex = 5;
            this.mnuMainPrint.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuMainPrint.ImageOptions.ImageIndex")));
            this.mnuMainPrint.Name = "mnuMainPrint";
            this.mnuMainPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainPrint_ItemClick);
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
            // mnuZoomTool
            // 
            resources.ApplyResources(this.mnuZoomTool, "mnuZoomTool");
            this.mnuZoomTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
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
            this.mnuPanTool.GroupIndex = 2;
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
            // mnuRotateViewsTool
            // 
            resources.ApplyResources(this.mnuRotateViewsTool, "mnuRotateViewsTool");
            this.mnuRotateViewsTool.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuRotateViewsTool.Id = 45;
            this.mnuRotateViewsTool.ImageOptions.DisabledImageIndex = 32;
            this.mnuRotateViewsTool.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuRotateViewsTool.ImageOptions.ImageIndex")));
            this.mnuRotateViewsTool.Name = "mnuRotateViewsTool";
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
            // mnuMain3DRotate
            // 
            this.mnuMain3DRotate.AllowAllUp = true;
            this.mnuMain3DRotate.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.mnuMain3DRotate, "mnuMain3DRotate");
            this.mnuMain3DRotate.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuMain3DRotate.GroupIndex = 2;
            this.mnuMain3DRotate.Id = 32;
            this.mnuMain3DRotate.ImageOptions.DisabledImage = ((System.Drawing.Image)(resources.GetObject("mnuMain3DRotate.ImageOptions.DisabledImage")));
            this.mnuMain3DRotate.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("mnuMain3DRotate.ImageOptions.Image")));
            this.mnuMain3DRotate.Name = "mnuMain3DRotate";
            // 
            // mnuTextBigger
            // 
            resources.ApplyResources(this.mnuTextBigger, "mnuTextBigger");
            this.mnuTextBigger.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuTextBigger.Id = 42;
            this.mnuTextBigger.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuTextBigger.ImageOptions.ImageIndex")));
            this.mnuTextBigger.Name = "mnuTextBigger";
            this.mnuTextBigger.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuTextBigger_ItemClick);
            // 
            // mnuTextSmaller
            // 
            resources.ApplyResources(this.mnuTextSmaller, "mnuTextSmaller");
            this.mnuTextSmaller.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuTextSmaller.Id = 43;
            this.mnuTextSmaller.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuTextSmaller.ImageOptions.ImageIndex")));
            this.mnuTextSmaller.Name = "mnuTextSmaller";
            this.mnuTextSmaller.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuTextSmaller_ItemClick);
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
            // mnuVCRBackToStart
            // 
            resources.ApplyResources(this.mnuVCRBackToStart, "mnuVCRBackToStart");
            this.mnuVCRBackToStart.CategoryGuid = new System.Guid("99300202-0864-4537-ade1-efead87e3c40");
            this.mnuVCRBackToStart.Id = 19;
            this.mnuVCRBackToStart.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuVCRBackToStart.ImageOptions.ImageIndex")));
            this.mnuVCRBackToStart.Name = "mnuVCRBackToStart";
            this.mnuVCRBackToStart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuVCRBackToStart_ItemClick);
            // 
            // mnuVCRPause
            // 
            resources.ApplyResources(this.mnuVCRPause, "mnuVCRPause");
            this.mnuVCRPause.CategoryGuid = new System.Guid("99300202-0864-4537-ade1-efead87e3c40");
            this.mnuVCRPause.Id = 20;
            this.mnuVCRPause.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuVCRPause.ImageOptions.ImageIndex")));
            this.mnuVCRPause.Name = "mnuVCRPause";
            this.mnuVCRPause.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuVCRPause_ItemClick);
            // 
            // mnuVCRPlay
            // 
            resources.ApplyResources(this.mnuVCRPlay, "mnuVCRPlay");
            this.mnuVCRPlay.CategoryGuid = new System.Guid("99300202-0864-4537-ade1-efead87e3c40");
            this.mnuVCRPlay.Id = 21;
            this.mnuVCRPlay.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuVCRPlay.ImageOptions.ImageIndex")));
            this.mnuVCRPlay.Name = "mnuVCRPlay";
            this.mnuVCRPlay.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuVCRPlay_ItemClick);
            // 
            // mnuVCRForwardToEnd
            // 
            resources.ApplyResources(this.mnuVCRForwardToEnd, "mnuVCRForwardToEnd");
            this.mnuVCRForwardToEnd.CategoryGuid = new System.Guid("99300202-0864-4537-ade1-efead87e3c40");
            this.mnuVCRForwardToEnd.Id = 22;
            this.mnuVCRForwardToEnd.ImageOptions.ImageIndex = ((int)(resources.GetObject("mnuVCRForwardToEnd.ImageOptions.ImageIndex")));
            this.mnuVCRForwardToEnd.Name = "mnuVCRForwardToEnd";
            this.mnuVCRForwardToEnd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuVCRForwardToEnd_ItemClick);
            // 
            // mnuMainSpeed
            // 
            resources.ApplyResources(this.mnuMainSpeed, "mnuMainSpeed");
            this.mnuMainSpeed.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuMainSpeed.Edit = this.repositoryItemSpinEdit2;
            this.mnuMainSpeed.Id = 26;
            this.mnuMainSpeed.Name = "mnuMainSpeed";
            this.mnuMainSpeed.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemSpinEdit2
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
            this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit2.IsFloatValue = false;
            this.repositoryItemSpinEdit2.Mask.EditMask = resources.GetString("repositoryItemSpinEdit2.Mask.EditMask");
            this.repositoryItemSpinEdit2.MaxValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.repositoryItemSpinEdit2.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            this.repositoryItemSpinEdit2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repositoryItemSpinEdit2.EditValueChanged += new System.EventHandler(this.repositoryItemSpinEdit2_EditValueChanged);
            // 
            // mnuMainSoundOn
            // 
            resources.ApplyResources(this.mnuMainSoundOn, "mnuMainSoundOn");
            this.mnuMainSoundOn.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuMainSoundOn.Id = 27;
            this.mnuMainSoundOn.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.VolumeOn;
            this.mnuMainSoundOn.Name = "mnuMainSoundOn";
            this.mnuMainSoundOn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainSoundOn_ItemClick);
            // 
            // mnuMainSoundOff
            // 
            resources.ApplyResources(this.mnuMainSoundOff, "mnuMainSoundOff");
            this.mnuMainSoundOff.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuMainSoundOff.Id = 28;
            this.mnuMainSoundOff.ImageOptions.Image = global::Galmevo.SPUground.Properties.Resources.VolumeMuted;
            this.mnuMainSoundOff.Name = "mnuMainSoundOff";
            this.mnuMainSoundOff.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainSoundOff_ItemClick);
            // 
            // barShowCollarsOnly
            // 
            resources.ApplyResources(this.barShowCollarsOnly, "barShowCollarsOnly");
            this.barShowCollarsOnly.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.barShowCollarsOnly.Edit = this.repositoryItemCheckEdit4;
            this.barShowCollarsOnly.EditValue = true;
            this.barShowCollarsOnly.Id = 31;
            this.barShowCollarsOnly.Name = "barShowCollarsOnly";
            this.barShowCollarsOnly.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemCheckEdit4
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit4, "repositoryItemCheckEdit4");
            this.repositoryItemCheckEdit4.Name = "repositoryItemCheckEdit4";
            this.repositoryItemCheckEdit4.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEdit4_EditValueChanged);
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainTimeLabel),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainProgress2)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // mnuMainTimeLabel
            // 
            this.mnuMainTimeLabel.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.mnuMainTimeLabel, "mnuMainTimeLabel");
            this.mnuMainTimeLabel.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuMainTimeLabel.Id = 24;
            this.mnuMainTimeLabel.Name = "mnuMainTimeLabel";
            // 
            // mnuMainProgress2
            // 
            this.mnuMainProgress2.AutoFillWidth = true;
            resources.ApplyResources(this.mnuMainProgress2, "mnuMainProgress2");
            this.mnuMainProgress2.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuMainProgress2.Edit = this.repositoryItemClickableTrackBarControl2;
            this.mnuMainProgress2.EditHeight = 22;
            this.mnuMainProgress2.Id = 48;
            this.mnuMainProgress2.Name = "mnuMainProgress2";
            // 
            // repositoryItemClickableTrackBarControl2
            // 
            this.repositoryItemClickableTrackBarControl2.AutoSize = false;
            this.repositoryItemClickableTrackBarControl2.LabelAppearance.Options.UseTextOptions = true;
            this.repositoryItemClickableTrackBarControl2.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.repositoryItemClickableTrackBarControl2.Maximum = 500;
            this.repositoryItemClickableTrackBarControl2.Name = "repositoryItemClickableTrackBarControl2";
            this.repositoryItemClickableTrackBarControl2.TickFrequency = 5;
            this.repositoryItemClickableTrackBarControl2.EditValueChanged += new System.EventHandler(this.repositoryItemClickableTrackBarControl2_EditValueChanged);
            this.repositoryItemClickableTrackBarControl2.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repositoryItemTrackBar1_EditValueChanging);
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Manager = this.barManager1;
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
            // mnuViewResetOrientation
            // 
            resources.ApplyResources(this.mnuViewResetOrientation, "mnuViewResetOrientation");
            this.mnuViewResetOrientation.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuViewResetOrientation.Id = 36;
            this.mnuViewResetOrientation.Name = "mnuViewResetOrientation";
            this.mnuViewResetOrientation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuViewResetOrientation_ItemClick);
            // 
            // mnuViewPlanView
            // 
            resources.ApplyResources(this.mnuViewPlanView, "mnuViewPlanView");
            this.mnuViewPlanView.CategoryGuid = new System.Guid("c56a5bf8-d839-4829-b161-227ae02b74b4");
            this.mnuViewPlanView.Id = 39;
            this.mnuViewPlanView.Name = "mnuViewPlanView";
            // 
            // repositoryItemCheckEdit3
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit3, "repositoryItemCheckEdit3");
            this.repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
            this.repositoryItemCheckEdit3.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEdit3_EditValueChanged);
            // 
            // popupMenuTools
            // 
            this.popupMenuTools.Manager = this.barManager1;
            this.popupMenuTools.Name = "popupMenuTools";
            // 
            // timer1
            // 
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // glControl
            // 
            this.glControl.AllowTabSelected = false;
            this.glControl.BackColor = System.Drawing.Color.Black;
            this.glControl.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.glControl, "glControl");
            this.glControl.GridMode = Galmevo.EVLibrary.EVGridMode.Snap;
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
            // frmVisualiseTiming
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.glControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmVisualiseTiming.IconOptions.Icon")));
            this.MinimizeBox = false;
            this.Name = "frmVisualiseTiming";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmOverviewWindow_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmVisualiseTiming_FormClosed);
            this.Load += new System.EventHandler(this.frmTimingCalculation_Load);
            this.Shown += new System.EventHandler(this.frmTimingCalculation_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemClickableTrackBarControl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTools)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
