namespace Galmevo.SPUground.Forms
{
    partial class frmQuantitiesCalculation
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmQuantitiesCalculation));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.mnuMainPrint = new DevExpress.XtraBars.BarButtonItem();
            this.mnuMainCopy = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
            this.tabCtrlQuantities = new DevExpress.XtraTab.XtraTabControl();
            this.tabQuantities = new DevExpress.XtraTab.XtraTabPage();
            this.gridQuantities = new DevExpress.XtraGrid.GridControl();
            this.gridViewQuantities = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tabQtyByHole = new DevExpress.XtraTab.XtraTabPage();
            this.gridControlSummary = new DevExpress.XtraGrid.GridControl();
            this.gridViewSummary = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCtrlQuantities)).BeginInit();
            this.tabCtrlQuantities.SuspendLayout();
            this.tabQuantities.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridQuantities)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewQuantities)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            this.tabQtyByHole.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSummary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSummary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit2)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Images = this.imageCollection1;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.mnuMainPrint,
            this.mnuMainCopy});
            this.barManager1.MaxItemId = 3;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.FloatLocation = new System.Drawing.Point(82, 420);
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainPrint),
            new DevExpress.XtraBars.LinkPersistInfo(this.mnuMainCopy)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // mnuMainPrint
            // 
            resources.ApplyResources(this.mnuMainPrint, "mnuMainPrint");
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
            this.mnuMainCopy.Id = 1;
            this.mnuMainCopy.ImageIndexDisabled = 1;
            this.mnuMainCopy.ImageOptions.DisabledImageIndex = 1;
            this.mnuMainCopy.ImageOptions.ImageIndex = 0;
            this.mnuMainCopy.Name = "mnuMainCopy";
            this.mnuMainCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.mnuMainCopy_ItemClick_1);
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
            // 
            // printingSystem1
            // 
            this.printingSystem1.Links.AddRange(new object[] {
            this.printableComponentLink1});
            // 
            // printableComponentLink1
            // 
            this.printableComponentLink1.PaperKind = DevExpress.Drawing.Printing.DXPaperKind.A4;
            this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
            this.printableComponentLink1.CreateReportFooterArea += new DevExpress.XtraPrinting.CreateAreaEventHandler(this.printableComponentLink1_CreateReportFooterArea);
            // 
            // tabCtrlQuantities
            // 
            resources.ApplyResources(this.tabCtrlQuantities, "tabCtrlQuantities");
            this.tabCtrlQuantities.Name = "tabCtrlQuantities";
            this.tabCtrlQuantities.SelectedTabPage = this.tabQuantities;
            this.tabCtrlQuantities.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabQuantities,
            this.tabQtyByHole});
            this.tabCtrlQuantities.Selected += new DevExpress.XtraTab.TabPageEventHandler(this.tabCtrlQuantities_Selected);
            // 
            // tabQuantities
            // 
            this.tabQuantities.Controls.Add(this.gridQuantities);
            resources.ApplyResources(this.tabQuantities, "tabQuantities");
            this.tabQuantities.Name = "tabQuantities";
            // 
            // gridQuantities
            // 
            resources.ApplyResources(this.gridQuantities, "gridQuantities");
            this.gridQuantities.MainView = this.gridViewQuantities;
            this.gridQuantities.MenuManager = this.barManager1;
            this.gridQuantities.Name = "gridQuantities";
            this.gridQuantities.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoEdit1});
            this.gridQuantities.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewQuantities});
            // 
            // gridViewQuantities
            // 
            this.gridViewQuantities.Appearance.GroupRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewQuantities.Appearance.GroupRow.BackColor")));
            this.gridViewQuantities.Appearance.GroupRow.Font = ((System.Drawing.Font)(resources.GetObject("gridViewQuantities.Appearance.GroupRow.Font")));
            this.gridViewQuantities.Appearance.GroupRow.Options.UseBackColor = true;
            this.gridViewQuantities.Appearance.GroupRow.Options.UseFont = true;
            this.gridViewQuantities.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn3,
            this.gridColumn4});
            this.gridViewQuantities.GridControl = this.gridQuantities;
            this.gridViewQuantities.GroupCount = 1;
            resources.ApplyResources(this.gridViewQuantities, "gridViewQuantities");
            this.gridViewQuantities.LevelIndent = 0;
            this.gridViewQuantities.Name = "gridViewQuantities";
            this.gridViewQuantities.OptionsBehavior.AutoExpandAllGroups = true;
            this.gridViewQuantities.OptionsBehavior.Editable = false;
            this.gridViewQuantities.OptionsBehavior.ReadOnly = true;
            this.gridViewQuantities.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewQuantities.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewQuantities.OptionsCustomization.AllowFilter = false;
            this.gridViewQuantities.OptionsCustomization.AllowGroup = false;
            this.gridViewQuantities.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewQuantities.OptionsCustomization.AllowSort = false;
            this.gridViewQuantities.OptionsPrint.EnableAppearanceEvenRow = true;
            this.gridViewQuantities.OptionsPrint.EnableAppearanceOddRow = true;
            this.gridViewQuantities.OptionsPrint.PrintHeader = false;
            this.gridViewQuantities.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewQuantities.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewQuantities.OptionsView.ColumnAutoWidth = false;
            this.gridViewQuantities.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewQuantities.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewQuantities.OptionsView.RowAutoHeight = true;
            this.gridViewQuantities.OptionsView.ShowColumnHeaders = false;
            this.gridViewQuantities.OptionsView.ShowGroupPanel = false;
            this.gridViewQuantities.OptionsView.ShowIndicator = false;
            this.gridViewQuantities.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumn1, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.FieldName = "Group";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // gridColumn3
            // 
            this.gridColumn3.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn3.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            resources.ApplyResources(this.gridColumn3, "gridColumn3");
            this.gridColumn3.ColumnEdit = this.repositoryItemMemoEdit1;
            this.gridColumn3.FieldName = "Name";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // gridColumn4
            // 
            this.gridColumn4.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn4.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn4.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            resources.ApplyResources(this.gridColumn4, "gridColumn4");
            this.gridColumn4.ColumnEdit = this.repositoryItemMemoEdit1;
            this.gridColumn4.FieldName = "Data0";
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            // 
            // tabQtyByHole
            // 
            this.tabQtyByHole.Controls.Add(this.gridControlSummary);
            resources.ApplyResources(this.tabQtyByHole, "tabQtyByHole");
            this.tabQtyByHole.Name = "tabQtyByHole";
            // 
            // gridControlSummary
            // 
            resources.ApplyResources(this.gridControlSummary, "gridControlSummary");
            this.gridControlSummary.MainView = this.gridViewSummary;
            this.gridControlSummary.MenuManager = this.barManager1;
            this.gridControlSummary.Name = "gridControlSummary";
            this.gridControlSummary.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoEdit2});
            this.gridControlSummary.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewSummary});
            // 
            // gridViewSummary
            // 
            this.gridViewSummary.Appearance.GroupRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewSummary.Appearance.GroupRow.BackColor")));
            this.gridViewSummary.Appearance.GroupRow.Font = ((System.Drawing.Font)(resources.GetObject("gridViewSummary.Appearance.GroupRow.Font")));
            this.gridViewSummary.Appearance.GroupRow.Options.UseBackColor = true;
            this.gridViewSummary.Appearance.GroupRow.Options.UseFont = true;
            this.gridViewSummary.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn2,
            this.gridColumn5,
            this.gridColumn6});
            this.gridViewSummary.GridControl = this.gridControlSummary;
            this.gridViewSummary.GroupCount = 1;
            resources.ApplyResources(this.gridViewSummary, "gridViewSummary");
            this.gridViewSummary.LevelIndent = 0;
            this.gridViewSummary.Name = "gridViewSummary";
            this.gridViewSummary.OptionsBehavior.AutoExpandAllGroups = true;
            this.gridViewSummary.OptionsBehavior.Editable = false;
            this.gridViewSummary.OptionsBehavior.ReadOnly = true;
            this.gridViewSummary.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewSummary.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewSummary.OptionsCustomization.AllowFilter = false;
            this.gridViewSummary.OptionsCustomization.AllowGroup = false;
            this.gridViewSummary.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewSummary.OptionsCustomization.AllowSort = false;
            this.gridViewSummary.OptionsPrint.EnableAppearanceEvenRow = true;
            this.gridViewSummary.OptionsPrint.EnableAppearanceOddRow = true;
            this.gridViewSummary.OptionsPrint.PrintHeader = false;
            this.gridViewSummary.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewSummary.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewSummary.OptionsView.ColumnAutoWidth = false;
            this.gridViewSummary.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewSummary.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewSummary.OptionsView.RowAutoHeight = true;
            this.gridViewSummary.OptionsView.ShowColumnHeaders = false;
            this.gridViewSummary.OptionsView.ShowGroupPanel = false;
            this.gridViewSummary.OptionsView.ShowIndicator = false;
            this.gridViewSummary.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumn2, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // gridColumn2
            // 
            resources.ApplyResources(this.gridColumn2, "gridColumn2");
            this.gridColumn2.FieldName = "Group";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // gridColumn5
            // 
            this.gridColumn5.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn5.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            resources.ApplyResources(this.gridColumn5, "gridColumn5");
            this.gridColumn5.ColumnEdit = this.repositoryItemMemoEdit2;
            this.gridColumn5.FieldName = "Name";
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            // 
            // repositoryItemMemoEdit2
            // 
            this.repositoryItemMemoEdit2.Name = "repositoryItemMemoEdit2";
            // 
            // gridColumn6
            // 
            resources.ApplyResources(this.gridColumn6, "gridColumn6");
            this.gridColumn6.FieldName = "Data0";
            this.gridColumn6.Name = "gridColumn6";
            // 
            // frmQuantitiesCalculation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabCtrlQuantities);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.MinimizeBox = false;
            this.Name = "frmQuantitiesCalculation";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmQuantitiesCalculation_FormClosing);
            this.Load += new System.EventHandler(this.frmQuantitiesCalculation_Load);
            this.Shown += new System.EventHandler(this.frmQuantitiesCalculation_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCtrlQuantities)).EndInit();
            this.tabCtrlQuantities.ResumeLayout(false);
            this.tabQuantities.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridQuantities)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewQuantities)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            this.tabQtyByHole.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSummary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSummary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit2)).EndInit();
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
        private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
        private DevExpress.XtraTab.XtraTabControl tabCtrlQuantities;
        private DevExpress.XtraTab.XtraTabPage tabQuantities;
        private DevExpress.XtraGrid.GridControl gridQuantities;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewQuantities;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraTab.XtraTabPage tabQtyByHole;
        private DevExpress.XtraGrid.GridControl gridControlSummary;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewSummary;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
    }
}
