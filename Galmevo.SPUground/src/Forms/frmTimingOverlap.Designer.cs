namespace Galmevo.SPUground.Forms
{
    partial class frmTimingOverlap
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTimingOverlap));
            DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.PointSeriesLabel pointSeriesLabel1 = new DevExpress.XtraCharts.PointSeriesLabel();
            DevExpress.XtraCharts.AreaSeriesView areaSeriesView1 = new DevExpress.XtraCharts.AreaSeriesView();
            DevExpress.XtraCharts.Series series2 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.SwiftPlotSeriesView swiftPlotSeriesView1 = new DevExpress.XtraCharts.SwiftPlotSeriesView();
            DevExpress.XtraCharts.PointSeriesLabel pointSeriesLabel2 = new DevExpress.XtraCharts.PointSeriesLabel();
            DevExpress.XtraCharts.AreaSeriesView areaSeriesView2 = new DevExpress.XtraCharts.AreaSeriesView();
            DevExpress.XtraCharts.ChartTitle chartTitle1 = new DevExpress.XtraCharts.ChartTitle();
            DevExpress.XtraCharts.ChartTitle chartTitle2 = new DevExpress.XtraCharts.ChartTitle();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.mnuMainPrint = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainCopy = new DevExpress.XtraBars.BarButtonItem();
            this.mnuCheckCharges = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.mnuCheckWeight = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.mnuCheckPPV = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCheckEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.editTimeWindow = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.labelMICValue = new DevExpress.XtraBars.BarStaticItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.mnuStatusZoomAll = new DevExpress.XtraBars.BarButtonItem();
            this.mnuStatusZoomIn = new DevExpress.XtraBars.BarButtonItem();
            this.mnuStatusZoomOut = new DevExpress.XtraBars.BarButtonItem();
            this.mnuStatusPanLeft = new DevExpress.XtraBars.BarButtonItem();
            this.mnuStatusPanRight = new DevExpress.XtraBars.BarButtonItem();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection();
            this.chartControl1 = new DevExpress.XtraCharts.ChartControl();
            this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem();
            this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(areaSeriesView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(swiftPlotSeriesView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(areaSeriesView2)).BeginInit();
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
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager1.Categories1")))});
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
            this.mnuCheckCharges,
            this.mnuCheckWeight,
            this.editTimeWindow,
            this.labelMICValue,
            this.mnuStatusZoomAll,
            this.mnuStatusZoomIn,
            this.mnuStatusZoomOut,
            this.mnuStatusPanLeft,
            this.mnuStatusPanRight,
            this.mnuCheckPPV});
            this.barManager1.MaxItemId = 17;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit2,
            this.repositoryItemCheckEdit3,
            this.repositoryItemSpinEdit1,
            this.repositoryItemCheckEdit4});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCheckCharges, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCheckWeight),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuCheckPPV),
            new DevExpress.XtraBars.LinkPersistInfo(this.editTimeWindow),
            new DevExpress.XtraBars.LinkPersistInfo(this.labelMICValue)});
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
            this.mnuMainPrint.CategoryGuid = new System.Guid("0935ff03-c44a-4ea1-b6bf-23c0addbe98b");
            this.mnuMainPrint.Id = 0;
            this.mnuMainPrint.ImageIndexDisabled = 3;
            this.mnuMainPrint.ImageOptions.DisabledImageIndex = 3;
            this.mnuMainPrint.ImageOptions.ImageIndex = 2;
            this.mnuMainPrint.Name = "mnuMainPrint";
            this.mnuMainPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainPrint_ItemClick);
            // 
            // mnuMainCopy
            // 
            resources.ApplyResources(this.mnuMainCopy, "mnuMainCopy");
            this.mnuMainCopy.CategoryGuid = new System.Guid("0935ff03-c44a-4ea1-b6bf-23c0addbe98b");
            this.mnuMainCopy.Id = 1;
            this.mnuMainCopy.ImageIndexDisabled = 17;
            this.mnuMainCopy.ImageOptions.DisabledImageIndex = 17;
            this.mnuMainCopy.ImageOptions.ImageIndex = 16;
            this.mnuMainCopy.Name = "mnuMainCopy";
            this.mnuMainCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainCopy_ItemClick_1);
            // 
            // mnuCheckCharges
            // 
            resources.ApplyResources(this.mnuCheckCharges, "mnuCheckCharges");
            this.mnuCheckCharges.CategoryGuid = new System.Guid("0935ff03-c44a-4ea1-b6bf-23c0addbe98b");
            this.mnuCheckCharges.Edit = this.repositoryItemCheckEdit2;
            this.mnuCheckCharges.EditValue = true;
            this.mnuCheckCharges.Id = 4;
            this.mnuCheckCharges.Name = "mnuCheckCharges";
            this.mnuCheckCharges.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemCheckEdit2
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
            this.repositoryItemCheckEdit2.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            this.repositoryItemCheckEdit2.RadioGroupIndex = 0;
            this.repositoryItemCheckEdit2.CheckedChanged += new System.EventHandler(this.repositoryItemCheckEdit2_CheckedChanged);
            // 
            // mnuCheckWeight
            // 
            resources.ApplyResources(this.mnuCheckWeight, "mnuCheckWeight");
            this.mnuCheckWeight.CategoryGuid = new System.Guid("0935ff03-c44a-4ea1-b6bf-23c0addbe98b");
            this.mnuCheckWeight.Edit = this.repositoryItemCheckEdit3;
            this.mnuCheckWeight.Id = 5;
            this.mnuCheckWeight.Name = "mnuCheckWeight";
            this.mnuCheckWeight.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemCheckEdit3
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit3, "repositoryItemCheckEdit3");
            this.repositoryItemCheckEdit3.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
            this.repositoryItemCheckEdit3.RadioGroupIndex = 0;
            this.repositoryItemCheckEdit3.CheckedChanged += new System.EventHandler(this.repositoryItemCheckEdit3_CheckedChanged);
            // 
            // mnuCheckPPV
            // 
            resources.ApplyResources(this.mnuCheckPPV, "mnuCheckPPV");
            this.mnuCheckPPV.CategoryGuid = new System.Guid("0935ff03-c44a-4ea1-b6bf-23c0addbe98b");
            this.mnuCheckPPV.Edit = this.repositoryItemCheckEdit4;
            this.mnuCheckPPV.Id = 15;
            this.mnuCheckPPV.Name = "mnuCheckPPV";
            this.mnuCheckPPV.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // repositoryItemCheckEdit4
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit4, "repositoryItemCheckEdit4");
            this.repositoryItemCheckEdit4.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.repositoryItemCheckEdit4.Name = "repositoryItemCheckEdit4";
            this.repositoryItemCheckEdit4.RadioGroupIndex = 0;
            this.repositoryItemCheckEdit4.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEdit4_EditValueChanged);
            // 
            // editTimeWindow
            // 
            resources.ApplyResources(this.editTimeWindow, "editTimeWindow");
            this.editTimeWindow.CategoryGuid = new System.Guid("0935ff03-c44a-4ea1-b6bf-23c0addbe98b");
            this.editTimeWindow.Edit = this.repositoryItemSpinEdit1;
            this.editTimeWindow.Id = 6;
            this.editTimeWindow.Name = "editTimeWindow";
            this.editTimeWindow.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.DisplayFormat.FormatString = "f0";
            this.repositoryItemSpinEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit1.EditFormat.FormatString = "f0";
            this.repositoryItemSpinEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            this.repositoryItemSpinEdit1.EditValueChanged += new System.EventHandler(this.repositoryItemSpinEdit1_EditValueChanged);
            // 
            // labelMICValue
            // 
            this.labelMICValue.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.labelMICValue, "labelMICValue");
            this.labelMICValue.CategoryGuid = new System.Guid("0935ff03-c44a-4ea1-b6bf-23c0addbe98b");
            this.labelMICValue.Id = 7;
            this.labelMICValue.Name = "labelMICValue";
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuStatusZoomAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuStatusZoomIn),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuStatusZoomOut),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuStatusPanLeft),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuStatusPanRight)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar3, "bar3");
            // 
            // mnuStatusZoomAll
            // 
            resources.ApplyResources(this.mnuStatusZoomAll, "mnuStatusZoomAll");
            this.mnuStatusZoomAll.CategoryGuid = new System.Guid("a76bf126-de31-46d1-b731-6519293d85cf");
            this.mnuStatusZoomAll.Id = 9;
            this.mnuStatusZoomAll.ImageIndexDisabled = 9;
            this.mnuStatusZoomAll.ImageOptions.DisabledImageIndex = 9;
            this.mnuStatusZoomAll.ImageOptions.ImageIndex = 8;
            this.mnuStatusZoomAll.Name = "mnuStatusZoomAll";
            this.mnuStatusZoomAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuStatusZoomAll_ItemClick);
            // 
            // mnuStatusZoomIn
            // 
            resources.ApplyResources(this.mnuStatusZoomIn, "mnuStatusZoomIn");
            this.mnuStatusZoomIn.CategoryGuid = new System.Guid("a76bf126-de31-46d1-b731-6519293d85cf");
            this.mnuStatusZoomIn.Id = 10;
            this.mnuStatusZoomIn.ImageIndexDisabled = 7;
            this.mnuStatusZoomIn.ImageOptions.DisabledImageIndex = 7;
            this.mnuStatusZoomIn.ImageOptions.ImageIndex = 6;
            this.mnuStatusZoomIn.Name = "mnuStatusZoomIn";
            this.mnuStatusZoomIn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuStatusZoomIn_ItemClick);
            // 
            // mnuStatusZoomOut
            // 
            resources.ApplyResources(this.mnuStatusZoomOut, "mnuStatusZoomOut");
            this.mnuStatusZoomOut.CategoryGuid = new System.Guid("a76bf126-de31-46d1-b731-6519293d85cf");
            this.mnuStatusZoomOut.Id = 11;
            this.mnuStatusZoomOut.ImageIndexDisabled = 5;
            this.mnuStatusZoomOut.ImageOptions.DisabledImageIndex = 5;
            this.mnuStatusZoomOut.ImageOptions.ImageIndex = 4;
            this.mnuStatusZoomOut.Name = "mnuStatusZoomOut";
            this.mnuStatusZoomOut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuStatusZoomOut_ItemClick);
            // 
            // mnuStatusPanLeft
            // 
            resources.ApplyResources(this.mnuStatusPanLeft, "mnuStatusPanLeft");
            this.mnuStatusPanLeft.CategoryGuid = new System.Guid("a76bf126-de31-46d1-b731-6519293d85cf");
            this.mnuStatusPanLeft.Id = 12;
            this.mnuStatusPanLeft.ImageIndexDisabled = 11;
            this.mnuStatusPanLeft.ImageOptions.DisabledImageIndex = 11;
            this.mnuStatusPanLeft.ImageOptions.ImageIndex = 10;
            this.mnuStatusPanLeft.Name = "mnuStatusPanLeft";
            this.mnuStatusPanLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuStatusPanLeft_ItemClick);
            // 
            // mnuStatusPanRight
            // 
            resources.ApplyResources(this.mnuStatusPanRight, "mnuStatusPanRight");
            this.mnuStatusPanRight.CategoryGuid = new System.Guid("a76bf126-de31-46d1-b731-6519293d85cf");
            this.mnuStatusPanRight.Id = 13;
            this.mnuStatusPanRight.ImageIndexDisabled = 13;
            this.mnuStatusPanRight.ImageOptions.DisabledImageIndex = 13;
            this.mnuStatusPanRight.ImageOptions.ImageIndex = 12;
            this.mnuStatusPanRight.Name = "mnuStatusPanRight";
            this.mnuStatusPanRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuStatusPanRight_ItemClick);
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
            this.barAndDockingController1.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
            this.barAndDockingController1.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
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
            // imageCollection1
            // 
            resources.ApplyResources(this.imageCollection1, "imageCollection1");
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "OR2746_icons_Copy.png");
            this.imageCollection1.Images.SetKeyName(1, "OR2746_icons_Copy_disabled.png");
            this.imageCollection1.Images.SetKeyName(2, "OR2746_icons_Print.png");
            this.imageCollection1.Images.SetKeyName(3, "OR2746_icons_Print_disabled.png");
            this.imageCollection1.Images.SetKeyName(4, "OR2746_icons_ZoomOut.png");
            this.imageCollection1.Images.SetKeyName(5, "OR2746_icons_ZoomOut_disabled.png");
            this.imageCollection1.Images.SetKeyName(6, "OR2746_icons_ZoomIn.png");
            this.imageCollection1.Images.SetKeyName(7, "OR2746_icons_ZoomIn_disabled.png");
            this.imageCollection1.Images.SetKeyName(8, "OR2746_icons_ZoomSelected.png");
            this.imageCollection1.Images.SetKeyName(9, "OR2746_icons_ZoomSelected_disabled.png");
            this.imageCollection1.Images.SetKeyName(10, "OR2746_icons_Polyline-previous.png");
            this.imageCollection1.Images.SetKeyName(11, "OR2746_icons_Polyline-previous_disabled.png");
            this.imageCollection1.Images.SetKeyName(12, "OR2746_icons_Polyline-next.png");
            this.imageCollection1.Images.SetKeyName(13, "OR2746_icons_Polyline-next_disabled.png");
            this.imageCollection1.Images.SetKeyName(14, "OR2746_Icons_Export_disabled.png");
            this.imageCollection1.Images.SetKeyName(15, "OR2746_Icons_Export.png");
            this.imageCollection1.Images.SetKeyName(16, "OR2746_icons_Paste.png");
            this.imageCollection1.Images.SetKeyName(17, "OR2746_icons_Paste_disabled.png");
            // 
            // chartControl1
            // 
            this.chartControl1.CrosshairEnabled = DevExpress.Utils.DefaultBoolean.False;
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisX.WholeRange.AutoSideMargins = false;
            xyDiagram1.AxisX.WholeRange.SideMarginsValue = 0D;
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            this.chartControl1.Diagram = xyDiagram1;
            resources.ApplyResources(this.chartControl1, "chartControl1");
            this.chartControl1.Legend.Name = "Default Legend";
            this.chartControl1.Name = "chartControl1";
            this.chartControl1.OptionsPrint.SizeMode = DevExpress.XtraCharts.Printing.PrintSizeMode.Zoom;
            this.chartControl1.PaletteBaseColorNumber = 2;
            this.chartControl1.PaletteName = "Aspect";
            this.chartControl1.RuntimeHitTesting = true;
            series1.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
            pointSeriesLabel1.LineVisibility = DevExpress.Utils.DefaultBoolean.True;
            series1.Label = pointSeriesLabel1;
            series1.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(series1, "series1");
            series1.ShowInLegend = false;
            areaSeriesView1.MarkerVisibility = DevExpress.Utils.DefaultBoolean.False;
            series1.View = areaSeriesView1;
            resources.ApplyResources(series2, "series2");
            swiftPlotSeriesView1.LineStyle.Thickness = 2;
            series2.View = swiftPlotSeriesView1;
            series2.Visible = false;
            this.chartControl1.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
            series1,
            series2};
            pointSeriesLabel2.LineVisibility = DevExpress.Utils.DefaultBoolean.True;
            this.chartControl1.SeriesTemplate.Label = pointSeriesLabel2;
            this.chartControl1.SeriesTemplate.View = areaSeriesView2;
            this.chartControl1.Titles.AddRange(new DevExpress.XtraCharts.ChartTitle[] {
            chartTitle1,
            chartTitle2});
            this.chartControl1.Scroll += new DevExpress.XtraCharts.ChartScrollEventHandler(this.chartControl1_Scroll);
            this.chartControl1.Zoom += new DevExpress.XtraCharts.ChartZoomEventHandler(this.chartControl1_Zoom);
            this.chartControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.chartControl1_Paint);
            this.chartControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chartControl1_MouseDown);
            this.chartControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartControl1_MouseMove);
            this.chartControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chartControl1_MouseUp);
            // 
            // printingSystem1
            // 
            this.printingSystem1.Links.AddRange(new object[] {
            this.printableComponentLink1});
            // 
            // printableComponentLink1
            // 
            this.printableComponentLink1.Component = this.chartControl1;
            this.printableComponentLink1.PaperKind = DevExpress.Drawing.Printing.DXPaperKind.A4;
            this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
            this.printableComponentLink1.CreateReportFooterArea += new DevExpress.XtraPrinting.CreateAreaEventHandler(this.printableComponentLink1_CreateReportFooterArea);
            // 
            // frmTimingOverlap
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chartControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.MinimizeBox = false;
            this.Name = "frmTimingOverlap";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTimingOverlap_FormClosing);
            this.Load += new System.EventHandler(this.frmTimingOverlap_Load);
            this.Shown += new System.EventHandler(this.frmTimingOverlap_Shown);
            this.VisibleChanged += new System.EventHandler(this.frmTimingOverlap_VisibleChanged);
            this.Resize += new System.EventHandler(this.frmTimingOverlap_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(areaSeriesView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(swiftPlotSeriesView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(areaSeriesView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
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
        private DevExpress.XtraBars.BarButtonItem mnuMainPrint;
        private DevExpress.XtraBars.BarButtonItem mnuMainCopy;
        private DevExpress.XtraCharts.ChartControl chartControl1;
        private DevExpress.XtraBars.BarEditItem mnuCheckCharges;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.XtraBars.BarEditItem mnuCheckWeight;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private DevExpress.XtraBars.BarEditItem editTimeWindow;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraBars.BarStaticItem labelMICValue;
        private DevExpress.XtraBars.BarButtonItem mnuStatusZoomAll;
        private DevExpress.XtraBars.BarButtonItem mnuStatusZoomIn;
        private DevExpress.XtraBars.BarButtonItem mnuStatusZoomOut;
        private DevExpress.XtraBars.BarButtonItem mnuStatusPanLeft;
        private DevExpress.XtraBars.BarButtonItem mnuStatusPanRight;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
        private DevExpress.XtraBars.BarEditItem mnuCheckPPV;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit4;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
    }
}
