namespace Galmevo.SPUground.Forms
{
    partial class frmHoleTableView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHoleTableView));
            this.ucLoadingEditor1 = new Galmevo.CommonDesign.ucLoadingEditor();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemLengthEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColumnUnchargedCollar = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemStemmingEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colUngassedCollar = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnIsWet = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemIsWetEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColumnDepthToWater = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemDepthToWaterEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColumnHoleType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemHoleTypeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.gridColumnDeck1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemDeckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColumnDeck2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDeck3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDeck4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDeck5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDelay1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemDelayEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColumnDelay2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDelay3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDelay4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDelay5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemWetDryEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.RingsTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.comboDeckInfo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkSelectedInMainWindowOnly = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemLengthEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemStemmingEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemIsWetEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDepthToWaterEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemHoleTypeEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDeckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDelayEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemWetDryEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RingsTabControl)).BeginInit();
            this.RingsTabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboDeckInfo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkSelectedInMainWindowOnly.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // ucLoadingEditor1
            // 
            this.ucLoadingEditor1.Appearance.BackColor = System.Drawing.Color.White;
            this.ucLoadingEditor1.Appearance.Options.UseBackColor = true;
            this.ucLoadingEditor1.DepthPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Right;
            this.ucLoadingEditor1.DisplayingActual = false;
            resources.ApplyResources(this.ucLoadingEditor1, "ucLoadingEditor1");
            this.ucLoadingEditor1.ExplChoices = "";
            this.ucLoadingEditor1.ExplDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Bottom;
            this.ucLoadingEditor1.InterceptPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Left;
            this.ucLoadingEditor1.ISChoices = "";
            this.ucLoadingEditor1.ISDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Left;
            this.ucLoadingEditor1.Name = "ucLoadingEditor1";
            this.ucLoadingEditor1.RLPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Left;
            this.ucLoadingEditor1.ShowData = false;
            this.ucLoadingEditor1.ShowDiameter = true;
            this.ucLoadingEditor1.ShowExpl = true;
            this.ucLoadingEditor1.ShowGrade = true;
            this.ucLoadingEditor1.ShowHoleID = true;
            this.ucLoadingEditor1.ShowInferredValues = false;
            this.ucLoadingEditor1.ShowIS = true;
            this.ucLoadingEditor1.ShowWater = true;
            this.ucLoadingEditor1.UngassedCollarPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Right;
            this.ucLoadingEditor1.OnUpdate += new Galmevo.CommonDesign.LoadingEditorUpdateEventHandler(this.ucLoadingEditor1_OnUpdate);
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemLengthEdit,
            this.repItemStemmingEdit,
            this.repItemWetDryEdit,
            this.repItemHoleTypeEdit,
            this.repItemIsWetEdit,
            this.repItemDeckEdit,
            this.repItemDelayEdit,
            this.repItemDepthToWaterEdit});
            this.gridControl1.ToolTipController = this.toolTipController1;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            this.gridControl1.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.gridControl1_ProcessGridKey);
            // 
            // gridView1
            // 
            this.gridView1.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.gridView1.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridView1.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.gridView1.ColumnPanelRowHeight = 40;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumnLength,
            this.gridColumnUnchargedCollar,
            this.colUngassedCollar,
            this.gridColumnIsWet,
            this.gridColumnDepthToWater,
            this.gridColumnHoleType,
            this.gridColumnDeck1,
            this.gridColumnDeck2,
            this.gridColumnDeck3,
            this.gridColumnDeck4,
            this.gridColumnDeck5,
            this.gridColumnDelay1,
            this.gridColumnDelay2,
            this.gridColumnDelay3,
            this.gridColumnDelay4,
            this.gridColumnDelay5});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            this.gridView1.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.gridView1_CustomColumnDisplayText);
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.FieldName = "FullHoleID";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            // 
            // gridColumnLength
            // 
            resources.ApplyResources(this.gridColumnLength, "gridColumnLength");
            this.gridColumnLength.ColumnEdit = this.repItemLengthEdit;
            this.gridColumnLength.DisplayFormat.FormatString = "F1";
            this.gridColumnLength.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnLength.FieldName = "Length";
            this.gridColumnLength.Name = "gridColumnLength";
            // 
            // repItemLengthEdit
            // 
            this.repItemLengthEdit.AllowMouseWheel = false;
            resources.ApplyResources(this.repItemLengthEdit, "repItemLengthEdit");
            this.repItemLengthEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemLengthEdit.Buttons"))))});
            this.repItemLengthEdit.DisplayFormat.FormatString = "F1";
            this.repItemLengthEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repItemLengthEdit.EditFormat.FormatString = "F1";
            this.repItemLengthEdit.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repItemLengthEdit.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.repItemLengthEdit.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.repItemLengthEdit.Name = "repItemLengthEdit";
            // 
            // gridColumnUnchargedCollar
            // 
            resources.ApplyResources(this.gridColumnUnchargedCollar, "gridColumnUnchargedCollar");
            this.gridColumnUnchargedCollar.ColumnEdit = this.repItemStemmingEdit;
            this.gridColumnUnchargedCollar.DisplayFormat.FormatString = "F1";
            this.gridColumnUnchargedCollar.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnUnchargedCollar.FieldName = "Stemming";
            this.gridColumnUnchargedCollar.Name = "gridColumnUnchargedCollar";
            // 
            // repItemStemmingEdit
            // 
            this.repItemStemmingEdit.AllowMouseWheel = false;
            this.repItemStemmingEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.repItemStemmingEdit, "repItemStemmingEdit");
            this.repItemStemmingEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemStemmingEdit.Buttons"))))});
            this.repItemStemmingEdit.DisplayFormat.FormatString = "F1";
            this.repItemStemmingEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repItemStemmingEdit.EditFormat.FormatString = "F1";
            this.repItemStemmingEdit.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repItemStemmingEdit.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.repItemStemmingEdit.Mask.EditMask = resources.GetString("repItemStemmingEdit.Mask.EditMask");
            this.repItemStemmingEdit.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.repItemStemmingEdit.Name = "repItemStemmingEdit";
            // 
            // colUngassedCollar
            // 
            resources.ApplyResources(this.colUngassedCollar, "colUngassedCollar");
            this.colUngassedCollar.DisplayFormat.FormatString = "F1";
            this.colUngassedCollar.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colUngassedCollar.FieldName = "UngassedCollar";
            this.colUngassedCollar.Name = "colUngassedCollar";
            this.colUngassedCollar.OptionsColumn.AllowEdit = false;
            this.colUngassedCollar.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnIsWet
            // 
            resources.ApplyResources(this.gridColumnIsWet, "gridColumnIsWet");
            this.gridColumnIsWet.ColumnEdit = this.repItemIsWetEdit;
            this.gridColumnIsWet.FieldName = "IsWet";
            this.gridColumnIsWet.Name = "gridColumnIsWet";
            // 
            // repItemIsWetEdit
            // 
            resources.ApplyResources(this.repItemIsWetEdit, "repItemIsWetEdit");
            this.repItemIsWetEdit.Name = "repItemIsWetEdit";
            // 
            // gridColumnDepthToWater
            // 
            resources.ApplyResources(this.gridColumnDepthToWater, "gridColumnDepthToWater");
            this.gridColumnDepthToWater.ColumnEdit = this.repItemDepthToWaterEdit;
            this.gridColumnDepthToWater.DisplayFormat.FormatString = "F1";
            this.gridColumnDepthToWater.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDepthToWater.FieldName = "DepthToWater";
            this.gridColumnDepthToWater.Name = "gridColumnDepthToWater";
            // 
            // repItemDepthToWaterEdit
            // 
            this.repItemDepthToWaterEdit.AllowMouseWheel = false;
            this.repItemDepthToWaterEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.repItemDepthToWaterEdit, "repItemDepthToWaterEdit");
            this.repItemDepthToWaterEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemDepthToWaterEdit.Buttons"))))});
            this.repItemDepthToWaterEdit.DisplayFormat.FormatString = "F1";
            this.repItemDepthToWaterEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repItemDepthToWaterEdit.EditFormat.FormatString = "F1";
            this.repItemDepthToWaterEdit.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repItemDepthToWaterEdit.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.repItemDepthToWaterEdit.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.repItemDepthToWaterEdit.Name = "repItemDepthToWaterEdit";
            // 
            // gridColumnHoleType
            // 
            resources.ApplyResources(this.gridColumnHoleType, "gridColumnHoleType");
            this.gridColumnHoleType.ColumnEdit = this.repItemHoleTypeEdit;
            this.gridColumnHoleType.FieldName = "HoleType";
            this.gridColumnHoleType.Name = "gridColumnHoleType";
            // 
            // repItemHoleTypeEdit
            // 
            resources.ApplyResources(this.repItemHoleTypeEdit, "repItemHoleTypeEdit");
            this.repItemHoleTypeEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemHoleTypeEdit.Buttons"))))});
            this.repItemHoleTypeEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("repItemHoleTypeEdit.Columns"), resources.GetString("repItemHoleTypeEdit.Columns1"))});
            this.repItemHoleTypeEdit.DisplayMember = "Name";
            this.repItemHoleTypeEdit.Name = "repItemHoleTypeEdit";
            this.repItemHoleTypeEdit.ShowFooter = false;
            this.repItemHoleTypeEdit.ShowHeader = false;
            this.repItemHoleTypeEdit.ValueMember = "Index";
            // 
            // gridColumnDeck1
            // 
            resources.ApplyResources(this.gridColumnDeck1, "gridColumnDeck1");
            this.gridColumnDeck1.ColumnEdit = this.repItemDeckEdit;
            this.gridColumnDeck1.DisplayFormat.FormatString = "f1";
            this.gridColumnDeck1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDeck1.FieldName = "Deck1";
            this.gridColumnDeck1.Name = "gridColumnDeck1";
            this.gridColumnDeck1.OptionsColumn.AllowEdit = false;
            // 
            // repItemDeckEdit
            // 
            this.repItemDeckEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.repItemDeckEdit, "repItemDeckEdit");
            this.repItemDeckEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemDeckEdit.Buttons"))))});
            this.repItemDeckEdit.DisplayFormat.FormatString = "F2";
            this.repItemDeckEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repItemDeckEdit.EditFormat.FormatString = "F2";
            this.repItemDeckEdit.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repItemDeckEdit.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.repItemDeckEdit.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.repItemDeckEdit.Name = "repItemDeckEdit";
            // 
            // gridColumnDeck2
            // 
            resources.ApplyResources(this.gridColumnDeck2, "gridColumnDeck2");
            this.gridColumnDeck2.ColumnEdit = this.repItemDeckEdit;
            this.gridColumnDeck2.DisplayFormat.FormatString = "f1";
            this.gridColumnDeck2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDeck2.FieldName = "Deck2";
            this.gridColumnDeck2.Name = "gridColumnDeck2";
            this.gridColumnDeck2.OptionsColumn.AllowEdit = false;
            // 
            // gridColumnDeck3
            // 
            resources.ApplyResources(this.gridColumnDeck3, "gridColumnDeck3");
            this.gridColumnDeck3.ColumnEdit = this.repItemDeckEdit;
            this.gridColumnDeck3.DisplayFormat.FormatString = "f1";
            this.gridColumnDeck3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDeck3.FieldName = "Deck3";
            this.gridColumnDeck3.Name = "gridColumnDeck3";
            this.gridColumnDeck3.OptionsColumn.AllowEdit = false;
            // 
            // gridColumnDeck4
            // 
            resources.ApplyResources(this.gridColumnDeck4, "gridColumnDeck4");
            this.gridColumnDeck4.ColumnEdit = this.repItemDeckEdit;
            this.gridColumnDeck4.DisplayFormat.FormatString = "f1";
            this.gridColumnDeck4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDeck4.FieldName = "Deck4";
            this.gridColumnDeck4.Name = "gridColumnDeck4";
            this.gridColumnDeck4.OptionsColumn.AllowEdit = false;
            // 
            // gridColumnDeck5
            // 
            resources.ApplyResources(this.gridColumnDeck5, "gridColumnDeck5");
            this.gridColumnDeck5.ColumnEdit = this.repItemDeckEdit;
            this.gridColumnDeck5.DisplayFormat.FormatString = "f1";
            this.gridColumnDeck5.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDeck5.FieldName = "Deck5";
            this.gridColumnDeck5.Name = "gridColumnDeck5";
            this.gridColumnDeck5.OptionsColumn.AllowEdit = false;
            // 
            // gridColumnDelay1
            // 
            resources.ApplyResources(this.gridColumnDelay1, "gridColumnDelay1");
            this.gridColumnDelay1.ColumnEdit = this.repItemDelayEdit;
            this.gridColumnDelay1.DisplayFormat.FormatString = "f0";
            this.gridColumnDelay1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDelay1.FieldName = "Delay1";
            this.gridColumnDelay1.Name = "gridColumnDelay1";
            // 
            // repItemDelayEdit
            // 
            resources.ApplyResources(this.repItemDelayEdit, "repItemDelayEdit");
            this.repItemDelayEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemDelayEdit.Buttons"))))});
            this.repItemDelayEdit.DisplayFormat.FormatString = "f0";
            this.repItemDelayEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repItemDelayEdit.EditFormat.FormatString = "f0";
            this.repItemDelayEdit.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repItemDelayEdit.MaxValue = new decimal(new int[] {
            32000,
            0,
            0,
            0});
            this.repItemDelayEdit.Name = "repItemDelayEdit";
            // 
            // gridColumnDelay2
            // 
            resources.ApplyResources(this.gridColumnDelay2, "gridColumnDelay2");
            this.gridColumnDelay2.ColumnEdit = this.repItemDelayEdit;
            this.gridColumnDelay2.DisplayFormat.FormatString = "f0";
            this.gridColumnDelay2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDelay2.FieldName = "Delay2";
            this.gridColumnDelay2.Name = "gridColumnDelay2";
            // 
            // gridColumnDelay3
            // 
            resources.ApplyResources(this.gridColumnDelay3, "gridColumnDelay3");
            this.gridColumnDelay3.ColumnEdit = this.repItemDelayEdit;
            this.gridColumnDelay3.DisplayFormat.FormatString = "F0";
            this.gridColumnDelay3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDelay3.FieldName = "Delay3";
            this.gridColumnDelay3.Name = "gridColumnDelay3";
            // 
            // gridColumnDelay4
            // 
            resources.ApplyResources(this.gridColumnDelay4, "gridColumnDelay4");
            this.gridColumnDelay4.ColumnEdit = this.repItemDelayEdit;
            this.gridColumnDelay4.DisplayFormat.FormatString = "F0";
            this.gridColumnDelay4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDelay4.FieldName = "Delay4";
            this.gridColumnDelay4.Name = "gridColumnDelay4";
            // 
            // gridColumnDelay5
            // 
            resources.ApplyResources(this.gridColumnDelay5, "gridColumnDelay5");
            this.gridColumnDelay5.ColumnEdit = this.repItemDelayEdit;
            this.gridColumnDelay5.DisplayFormat.FormatString = "F0";
            this.gridColumnDelay5.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnDelay5.FieldName = "Delay5";
            this.gridColumnDelay5.Name = "gridColumnDelay5";
            // 
            // repItemWetDryEdit
            // 
            this.repItemWetDryEdit.AllowMouseWheel = false;
            resources.ApplyResources(this.repItemWetDryEdit, "repItemWetDryEdit");
            this.repItemWetDryEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemWetDryEdit.Buttons"))))});
            this.repItemWetDryEdit.Items.AddRange(new object[] {
            resources.GetString("repItemWetDryEdit.Items"),
            resources.GetString("repItemWetDryEdit.Items1")});
            this.repItemWetDryEdit.Name = "repItemWetDryEdit";
            this.repItemWetDryEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // toolTipController1
            // 
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
            this.toolTipController1.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(this.toolTipController1_BeforeShow);
            // 
            // RingsTabControl
            // 
            resources.ApplyResources(this.RingsTabControl, "RingsTabControl");
            this.RingsTabControl.Name = "RingsTabControl";
            this.RingsTabControl.SelectedTabPage = this.xtraTabPage1;
            this.RingsTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1});
            this.RingsTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.RingsTabControl_SelectedPageChanged);
            this.RingsTabControl.Selected += new DevExpress.XtraTab.TabPageEventHandler(this.RingsTabControl_Selected);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.comboDeckInfo);
            this.panelControl1.Controls.Add(this.checkSelectedInMainWindowOnly);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // comboDeckInfo
            // 
            resources.ApplyResources(this.comboDeckInfo, "comboDeckInfo");
            this.comboDeckInfo.Name = "comboDeckInfo";
            this.comboDeckInfo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboDeckInfo.Properties.Buttons"))))});
            this.comboDeckInfo.Properties.Items.AddRange(new object[] {
            resources.GetString("comboDeckInfo.Properties.Items"),
            resources.GetString("comboDeckInfo.Properties.Items1"),
            resources.GetString("comboDeckInfo.Properties.Items2"),
            resources.GetString("comboDeckInfo.Properties.Items3")});
            this.comboDeckInfo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboDeckInfo.SelectedIndexChanged += new System.EventHandler(this.comboDeckInfo_SelectedIndexChanged);
            // 
            // checkSelectedInMainWindowOnly
            // 
            resources.ApplyResources(this.checkSelectedInMainWindowOnly, "checkSelectedInMainWindowOnly");
            this.checkSelectedInMainWindowOnly.Name = "checkSelectedInMainWindowOnly";
            this.checkSelectedInMainWindowOnly.Properties.Caption = resources.GetString("checkSelectedInMainWindowOnly.Properties.Caption");
            this.checkSelectedInMainWindowOnly.CheckedChanged += new System.EventHandler(this.checkSelectedInMainWindowOnly_CheckedChanged);
            // 
            // frmHoleTableView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.RingsTabControl);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.ucLoadingEditor1);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmHoleTableView.IconOptions.Icon")));
            this.MinimizeBox = false;
            this.Name = "frmHoleTableView";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmHoleTableView_FormClosing);
            this.Load += new System.EventHandler(this.frmHoleTableView_Load);
            this.Shown += new System.EventHandler(this.frmHoleTableView_Shown);
            this.VisibleChanged += new System.EventHandler(this.frmHoleTableView_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemLengthEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemStemmingEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemIsWetEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDepthToWaterEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemHoleTypeEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDeckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemDelayEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemWetDryEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RingsTabControl)).EndInit();
            this.RingsTabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboDeckInfo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkSelectedInMainWindowOnly.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private CommonDesign.ucLoadingEditor ucLoadingEditor1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraTab.XtraTabControl RingsTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnLength;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnUnchargedCollar;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnIsWet;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnHoleType;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.CheckEdit checkSelectedInMainWindowOnly;
        private DevExpress.XtraEditors.ComboBoxEdit comboDeckInfo;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDeck1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDeck2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDeck3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDeck4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDeck5;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemLengthEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemStemmingEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemWetDryEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repItemHoleTypeEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repItemIsWetEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemDeckEdit;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDelay1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemDelayEdit;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDelay2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDelay3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDelay4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDelay5;
        private DevExpress.XtraGrid.Columns.GridColumn colUngassedCollar;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDepthToWater;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemDepthToWaterEdit;
    }
}
