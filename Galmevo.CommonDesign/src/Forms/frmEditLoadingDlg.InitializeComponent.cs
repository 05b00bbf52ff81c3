/*
 * Builds the dialog's controls: a grid with a detail level bound through the
 * "AlternateRuleLoadings" relation, a second grid, a loading chart and buttons, with events wired
 * to handlers in the partial class.
 */
using System;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Galmevo.CommonDesign.Forms
{
    public partial class frmEditLoadingDlg : XtraForm, Calnoza.WinForms.IFormTranslationCheck
    {
        /// <summary>
        /// Grids, repository editors and combo properties are configured between BeginInit and
        /// EndInit, with layout suspended, so their settings take effect together.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditLoadingDlg));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions5 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn22 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn23 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn24 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridExpl = new DevExpress.XtraGrid.GridControl();
            this.gridExplView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryCheckVary = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryExplLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.gridColumn12 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryEditLength = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryEditTol = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryEditWeight = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemEditItems = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColumn9 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemEditLF = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColumn25 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemDensityBtn = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gridColumn10 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryStdCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColumn11 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn19 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColumn21 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryEditPF = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColumn20 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryImagesStrata = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.repositoryItemImageEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.EmptyEditor = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
            this.repositoryItemDensity = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridIS = new DevExpress.XtraGrid.GridControl();
            this.gridISView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colIdx = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInitiator = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryInitiatorLookUp = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colPosition = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImagePosition = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.imageCollection2 = new DevExpress.Utils.ImageCollection(this.components);
            this.colDepth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryEditDepth = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colFromToe = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryEditFromToe = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colPercent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryEditPercent = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colDrx = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryDrxLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colBooster = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryLookUpPrimer = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryEditCount = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colDelay = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryEditDelay = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colOffset = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryEditOffset = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colIkonID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBoosterID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDrxID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemImageEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.btnVary = new DevExpress.XtraEditors.SimpleButton();
            this.btnStrata = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddDeck = new DevExpress.XtraEditors.SimpleButton();
            this.btnDeleteDeck = new DevExpress.XtraEditors.SimpleButton();
            this.btnTopPrime = new DevExpress.XtraEditors.SimpleButton();
            this.btnMidPrime = new DevExpress.XtraEditors.SimpleButton();
            this.btnBotPrime = new DevExpress.XtraEditors.SimpleButton();
            this.btnCustomDepth = new DevExpress.XtraEditors.SimpleButton();
            this.btnDeleteInit = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddInit = new DevExpress.XtraEditors.SimpleButton();
            this.loadingChart1 = new global::Galmevo.CommonDesign.Controls.LoadingChart(this.components);
            this.btnCopyClipboard = new DevExpress.XtraEditors.SimpleButton();
            this.btnTables = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelFirstIntercept = new DevExpress.XtraEditors.LabelControl();
            this.cbxFirstIntercept = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnAddDeckBefore = new DevExpress.XtraEditors.SimpleButton();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            this.btnLoad = new DevExpress.XtraEditors.SimpleButton();
            this.openFileLoading = new System.Windows.Forms.OpenFileDialog();
            this.saveFileLoading = new System.Windows.Forms.SaveFileDialog();
            this.btnSetDiam = new DevExpress.XtraEditors.SimpleButton();
            this.btnApply = new DevExpress.XtraEditors.SimpleButton();
            this.cbxCordTrace = new DevExpress.XtraEditors.ComboBoxEdit();
            this.rgpGoldDet = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.btnProfile = new DevExpress.XtraEditors.SimpleButton();
            this.btnLimits = new DevExpress.XtraEditors.SimpleButton();
            this.btnClearLimits = new DevExpress.XtraEditors.SimpleButton();
            this.btnPercentPrime = new DevExpress.XtraEditors.SimpleButton();
            this.btnFromToe = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridExpl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridExplView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryCheckVary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryExplLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditTol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditWeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemEditItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemEditLF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDensityBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryStdCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditPF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryImagesStrata)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmptyEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridIS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridISView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryInitiatorLookUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImagePosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditFromToe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryDrxLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryLookUpPrimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit2)).BeginInit();
            this.loadingChart1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbxFirstIntercept.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxCordTrace.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgpGoldDet.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn22,
            this.gridColumn23,
            this.gridColumn24});
            this.gridView1.GridControl = this.gridExpl;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            // 
            // gridColumn22
            // 
            resources.ApplyResources(this.gridColumn22, "gridColumn22");
            this.gridColumn22.FieldName = "ExplosiveName";
            this.gridColumn22.Name = "gridColumn22";
            // 
            // gridColumn23
            // 
            resources.ApplyResources(this.gridColumn23, "gridColumn23");
            this.gridColumn23.FieldName = "ConditionStr";
            this.gridColumn23.Name = "gridColumn23";
            // 
            // gridColumn24
            // 
            resources.ApplyResources(this.gridColumn24, "gridColumn24");
            this.gridColumn24.FieldName = "ProfileValue";
            this.gridColumn24.Name = "gridColumn24";
            // 
            // gridExpl
            // 
            resources.ApplyResources(this.gridExpl, "gridExpl");
            gridLevelNode1.LevelTemplate = this.gridView1;
            gridLevelNode1.RelationName = "AlternateRuleLoadings";
            this.gridExpl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridExpl.MainView = this.gridExplView;
            this.gridExpl.Name = "gridExpl";
            this.gridExpl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryCheckVary,
            this.repositoryImagesStrata,
            this.repositoryStdCheckEdit,
            this.repositoryExplLookup,
            this.repositoryEditLength,
            this.repositoryEditTol,
            this.repositoryEditWeight,
            this.repositoryItemEditItems,
            this.repositoryItemEditLF,
            this.repositoryItemImageEdit1,
            this.repositoryItemImageComboBox1,
            this.repositoryItemCheckEdit1,
            this.EmptyEditor,
            this.repositoryEditPF,
            this.repositoryItemDensityBtn,
            this.repositoryItemDensity});
            this.gridExpl.ShowOnlyPredefinedDetails = true;
            this.gridExpl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridExplView,
            this.gridView1});
            this.gridExpl.Enter += new System.EventHandler(this.gridExpl_Enter);
            // 
            // gridExplView
            // 
            this.gridExplView.ActiveFilterEnabled = false;
            this.gridExplView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4,
            this.gridColumn12,
            this.gridColumn5,
            this.gridColumn6,
            this.gridColumn7,
            this.gridColumn8,
            this.gridColumn9,
            this.gridColumn25,
            this.gridColumn10,
            this.gridColumn11,
            this.gridColumn19,
            this.gridColumn21,
            this.gridColumn20});
            this.gridExplView.DetailHeight = 180;
            this.gridExplView.GridControl = this.gridExpl;
            this.gridExplView.Name = "gridExplView";
            this.gridExplView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
            this.gridExplView.OptionsCustomization.AllowColumnMoving = false;
            this.gridExplView.OptionsCustomization.AllowFilter = false;
            this.gridExplView.OptionsCustomization.AllowGroup = false;
            this.gridExplView.OptionsCustomization.AllowSort = false;
            this.gridExplView.OptionsMenu.EnableColumnMenu = false;
            this.gridExplView.OptionsMenu.EnableFooterMenu = false;
            this.gridExplView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridExplView.OptionsView.ColumnAutoWidth = false;
            this.gridExplView.OptionsView.ShowGroupPanel = false;
            this.gridExplView.OptionsView.ShowIndicator = false;
            this.gridExplView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridExplView_CustomDrawCell);
            this.gridExplView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridExplView_CustomRowCellEdit);
            this.gridExplView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridExplView_FocusedRowChanged);
            this.gridExplView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridExplView_CellValueChanged);
            // 
            // gridColumn1
            // 
            this.gridColumn1.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumn1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.DisplayFormat.FormatString = "#";
            this.gridColumn1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn1.FieldName = "DisplayIndex";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.OptionsColumn.AllowIncrementalSearch = false;
            this.gridColumn1.OptionsColumn.AllowMove = false;
            this.gridColumn1.OptionsColumn.FixedWidth = true;
            this.gridColumn1.OptionsColumn.ReadOnly = true;
            // 
            // gridColumn2
            // 
            resources.ApplyResources(this.gridColumn2, "gridColumn2");
            this.gridColumn2.ColumnEdit = this.repositoryCheckVary;
            this.gridColumn2.FieldName = "Variable";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.OptionsColumn.AllowEdit = false;
            this.gridColumn2.OptionsColumn.AllowIncrementalSearch = false;
            this.gridColumn2.OptionsColumn.FixedWidth = true;
            this.gridColumn2.OptionsColumn.ReadOnly = true;
            // 
            // repositoryCheckVary
            // 
            resources.ApplyResources(this.repositoryCheckVary, "repositoryCheckVary");
            this.repositoryCheckVary.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.repositoryCheckVary.ImageOptions.ImageChecked = ((System.Drawing.Image)(resources.GetObject("repositoryCheckVary.ImageOptions.ImageChecked")));
            this.repositoryCheckVary.Name = "repositoryCheckVary";
            // 
            // gridColumn3
            // 
            resources.ApplyResources(this.gridColumn3, "gridColumn3");
            this.gridColumn3.ColumnEdit = this.repositoryItemImageComboBox1;
            this.gridColumn3.FieldName = "DisplayStrata";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.OptionsColumn.AllowEdit = false;
            this.gridColumn3.OptionsColumn.AllowIncrementalSearch = false;
            this.gridColumn3.OptionsColumn.FixedWidth = true;
            this.gridColumn3.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemImageComboBox1
            // 
            resources.ApplyResources(this.repositoryItemImageComboBox1, "repositoryItemImageComboBox1");
            this.repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBox1.Buttons"))))});
            this.repositoryItemImageComboBox1.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items"), resources.GetObject("repositoryItemImageComboBox1.Items1"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items3"), resources.GetObject("repositoryItemImageComboBox1.Items4"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items5")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items6"), resources.GetObject("repositoryItemImageComboBox1.Items7"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items8")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items9"), resources.GetObject("repositoryItemImageComboBox1.Items10"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items11")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items12"), resources.GetObject("repositoryItemImageComboBox1.Items13"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items14")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items15"), resources.GetObject("repositoryItemImageComboBox1.Items16"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items17")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items18"), resources.GetObject("repositoryItemImageComboBox1.Items19"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items20")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items21"), resources.GetObject("repositoryItemImageComboBox1.Items22"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items23")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items24"), resources.GetObject("repositoryItemImageComboBox1.Items25"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items26")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items27"), resources.GetObject("repositoryItemImageComboBox1.Items28"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items29")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items30"), resources.GetObject("repositoryItemImageComboBox1.Items31"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items32")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items33"), resources.GetObject("repositoryItemImageComboBox1.Items34"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items35")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImageComboBox1.Items36"), resources.GetObject("repositoryItemImageComboBox1.Items37"), ((int)(resources.GetObject("repositoryItemImageComboBox1.Items38"))))});
            this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
            this.repositoryItemImageComboBox1.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            this.repositoryItemImageComboBox1.SmallImages = this.imageCollection1;
            // 
            // imageCollection1
            // 
            resources.ApplyResources(this.imageCollection1, "imageCollection1");
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "Clear.bmp");
            this.imageCollection1.Images.SetKeyName(1, "StrataA.bmp");
            this.imageCollection1.Images.SetKeyName(2, "StrataB.bmp");
            this.imageCollection1.Images.SetKeyName(3, "StrataC.bmp");
            this.imageCollection1.Images.SetKeyName(4, "StrataD.bmp");
            this.imageCollection1.Images.SetKeyName(5, "StrataE.bmp");
            this.imageCollection1.Images.SetKeyName(6, "StrataF.bmp");
            this.imageCollection1.Images.SetKeyName(7, "StrataG.bmp");
            this.imageCollection1.Images.SetKeyName(8, "StrataH.bmp");
            this.imageCollection1.Images.SetKeyName(9, "StrataI.bmp");
            this.imageCollection1.Images.SetKeyName(10, "StrataJ.bmp");
            this.imageCollection1.Images.SetKeyName(11, "StrataK.bmp");
            this.imageCollection1.Images.SetKeyName(12, "StrataL.bmp");
            // 
            // gridColumn4
            // 
            resources.ApplyResources(this.gridColumn4, "gridColumn4");
            this.gridColumn4.ColumnEdit = this.repositoryExplLookup;
            this.gridColumn4.FieldName = "ExplosiveGRID";
            this.gridColumn4.Name = "gridColumn4";
            // 
            // repositoryExplLookup
            // 
            this.repositoryExplLookup.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.repositoryExplLookup, "repositoryExplLookup");
            this.repositoryExplLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryExplLookup.Buttons"))))});
            this.repositoryExplLookup.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("repositoryExplLookup.Columns"), resources.GetString("repositoryExplLookup.Columns1"))});
            this.repositoryExplLookup.DisplayMember = "Name";
            this.repositoryExplLookup.DropDownRows = 6;
            this.repositoryExplLookup.Name = "repositoryExplLookup";
            this.repositoryExplLookup.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.AutoComplete;
            this.repositoryExplLookup.ShowFooter = false;
            this.repositoryExplLookup.ShowHeader = false;
            this.repositoryExplLookup.ValueMember = "XRID";
            this.repositoryExplLookup.CustomDrawCell += new DevExpress.XtraEditors.Popup.LookUpCustomDrawCellEventHandler(this.repositoryExplLookup_CustomDrawCell);
            this.repositoryExplLookup.EditValueChanged += new System.EventHandler(this.repositoryItemLookUpEdit1_EditValueChanged);
            // 
            // gridColumn12
            // 
            this.gridColumn12.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.gridColumn12.AppearanceCell.Options.UseBackColor = true;
            resources.ApplyResources(this.gridColumn12, "gridColumn12");
            this.gridColumn12.DisplayFormat.FormatString = "#0.0";
            this.gridColumn12.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn12.FieldName = "UngassedLength";
            this.gridColumn12.Name = "gridColumn12";
            this.gridColumn12.OptionsColumn.AllowEdit = false;
            this.gridColumn12.OptionsColumn.AllowFocus = false;
            // 
            // gridColumn5
            // 
            resources.ApplyResources(this.gridColumn5, "gridColumn5");
            this.gridColumn5.ColumnEdit = this.repositoryEditLength;
            this.gridColumn5.DisplayFormat.FormatString = "#0.0";
            this.gridColumn5.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn5.FieldName = "DisplayLength";
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.Tag = "DECK_LENGTH";
            // 
            // repositoryEditLength
            // 
            resources.ApplyResources(this.repositoryEditLength, "repositoryEditLength");
            this.repositoryEditLength.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryEditLength.DisplayFormat.FormatString = "#0.0";
            this.repositoryEditLength.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditLength.EditFormat.FormatString = "#0.0";
            this.repositoryEditLength.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditLength.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.repositoryEditLength.Mask.EditMask = resources.GetString("repositoryEditLength.Mask.EditMask");
            this.repositoryEditLength.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.repositoryEditLength.Name = "repositoryEditLength";
            this.repositoryEditLength.Tag = "DECK_LENGTH";
            // 
            // gridColumn6
            // 
            resources.ApplyResources(this.gridColumn6, "gridColumn6");
            this.gridColumn6.ColumnEdit = this.repositoryEditTol;
            this.gridColumn6.DisplayFormat.FormatString = "0.0";
            this.gridColumn6.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn6.FieldName = "DisplayTolerance";
            this.gridColumn6.Name = "gridColumn6";
            this.gridColumn6.Tag = "DECK_TOLERANCE";
            // 
            // repositoryEditTol
            // 
            resources.ApplyResources(this.repositoryEditTol, "repositoryEditTol");
            this.repositoryEditTol.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryEditTol.DisplayFormat.FormatString = "0.0";
            this.repositoryEditTol.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditTol.EditFormat.FormatString = "0.0";
            this.repositoryEditTol.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditTol.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.repositoryEditTol.Mask.EditMask = resources.GetString("repositoryEditTol.Mask.EditMask");
            this.repositoryEditTol.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.repositoryEditTol.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.repositoryEditTol.Name = "repositoryEditTol";
            this.repositoryEditTol.Tag = "DECK_TOLERANCE";
            // 
            // gridColumn7
            // 
            resources.ApplyResources(this.gridColumn7, "gridColumn7");
            this.gridColumn7.ColumnEdit = this.repositoryEditWeight;
            this.gridColumn7.DisplayFormat.FormatString = "#0.0";
            this.gridColumn7.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn7.FieldName = "DisplayWeight";
            this.gridColumn7.Name = "gridColumn7";
            this.gridColumn7.Tag = "DECK_WEIGHT";
            // 
            // repositoryEditWeight
            // 
            resources.ApplyResources(this.repositoryEditWeight, "repositoryEditWeight");
            this.repositoryEditWeight.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryEditWeight.DisplayFormat.FormatString = "#0.0";
            this.repositoryEditWeight.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditWeight.EditFormat.FormatString = "#0.0";
            this.repositoryEditWeight.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditWeight.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.repositoryEditWeight.Mask.EditMask = resources.GetString("repositoryEditWeight.Mask.EditMask");
            this.repositoryEditWeight.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.repositoryEditWeight.Name = "repositoryEditWeight";
            this.repositoryEditWeight.Tag = "DECK_WEIGHT";
            // 
            // gridColumn8
            // 
            resources.ApplyResources(this.gridColumn8, "gridColumn8");
            this.gridColumn8.ColumnEdit = this.repositoryItemEditItems;
            this.gridColumn8.DisplayFormat.FormatString = "F1";
            this.gridColumn8.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn8.FieldName = "NItems";
            this.gridColumn8.Name = "gridColumn8";
            this.gridColumn8.Tag = "PACK_COUNT";
            // 
            // repositoryItemEditItems
            // 
            resources.ApplyResources(this.repositoryItemEditItems, "repositoryItemEditItems");
            this.repositoryItemEditItems.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemEditItems.DisplayFormat.FormatString = "F1";
            this.repositoryItemEditItems.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemEditItems.EditFormat.FormatString = "F1";
            this.repositoryItemEditItems.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemEditItems.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.repositoryItemEditItems.Name = "repositoryItemEditItems";
            this.repositoryItemEditItems.Tag = "PACK_COUNT";
            // 
            // gridColumn9
            // 
            resources.ApplyResources(this.gridColumn9, "gridColumn9");
            this.gridColumn9.ColumnEdit = this.repositoryItemEditLF;
            this.gridColumn9.DisplayFormat.FormatString = "0.00";
            this.gridColumn9.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn9.FieldName = "LoadingFactor";
            this.gridColumn9.Name = "gridColumn9";
            this.gridColumn9.Tag = "LOADING_FACTOR";
            // 
            // repositoryItemEditLF
            // 
            resources.ApplyResources(this.repositoryItemEditLF, "repositoryItemEditLF");
            this.repositoryItemEditLF.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemEditLF.DisplayFormat.FormatString = "0.00";
            this.repositoryItemEditLF.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemEditLF.EditFormat.FormatString = "0.00";
            this.repositoryItemEditLF.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemEditLF.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.repositoryItemEditLF.Mask.EditMask = resources.GetString("repositoryItemEditLF.Mask.EditMask");
            this.repositoryItemEditLF.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.repositoryItemEditLF.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.repositoryItemEditLF.Name = "repositoryItemEditLF";
            this.repositoryItemEditLF.Tag = "LOADING_FACTOR";
            // 
            // gridColumn25
            // 
            resources.ApplyResources(this.gridColumn25, "gridColumn25");
            this.gridColumn25.ColumnEdit = this.repositoryItemDensityBtn;
            this.gridColumn25.FieldName = "Density";
            this.gridColumn25.Name = "gridColumn25";
            this.gridColumn25.OptionsColumn.ReadOnly = true;
            this.gridColumn25.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gridColumn25.Tag = "DENSITY";
            // 
            // repositoryItemDensityBtn
            // 
            resources.ApplyResources(this.repositoryItemDensityBtn, "repositoryItemDensityBtn");
            this.repositoryItemDensityBtn.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDensityBtn.Buttons"))), resources.GetString("repositoryItemDensityBtn.Buttons1"), ((int)(resources.GetObject("repositoryItemDensityBtn.Buttons2"))), ((bool)(resources.GetObject("repositoryItemDensityBtn.Buttons3"))), ((bool)(resources.GetObject("repositoryItemDensityBtn.Buttons4"))), ((bool)(resources.GetObject("repositoryItemDensityBtn.Buttons5"))), editorButtonImageOptions5, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, resources.GetString("repositoryItemDensityBtn.Buttons6"), resources.GetObject("repositoryItemDensityBtn.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemDensityBtn.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("repositoryItemDensityBtn.Buttons9"))))});
            this.repositoryItemDensityBtn.Name = "repositoryItemDensityBtn";
            this.repositoryItemDensityBtn.ReadOnly = true;
            this.repositoryItemDensityBtn.Tag = "DENSITY";
            this.repositoryItemDensityBtn.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemDensityBtn_ButtonClick);
            // 
            // gridColumn10
            // 
            resources.ApplyResources(this.gridColumn10, "gridColumn10");
            this.gridColumn10.ColumnEdit = this.repositoryStdCheckEdit;
            this.gridColumn10.FieldName = "IsPillow";
            this.gridColumn10.Name = "gridColumn10";
            // 
            // repositoryStdCheckEdit
            // 
            resources.ApplyResources(this.repositoryStdCheckEdit, "repositoryStdCheckEdit");
            this.repositoryStdCheckEdit.Name = "repositoryStdCheckEdit";
            this.repositoryStdCheckEdit.CheckedChanged += new System.EventHandler(this.repositoryStdCheckEdit_CheckedChanged);
            // 
            // gridColumn11
            // 
            resources.ApplyResources(this.gridColumn11, "gridColumn11");
            this.gridColumn11.ColumnEdit = this.repositoryStdCheckEdit;
            this.gridColumn11.FieldName = "Decoupled";
            this.gridColumn11.Name = "gridColumn11";
            // 
            // gridColumn19
            // 
            resources.ApplyResources(this.gridColumn19, "gridColumn19");
            this.gridColumn19.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gridColumn19.FieldName = "Upline";
            this.gridColumn19.Name = "gridColumn19";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.CheckedChanged += new System.EventHandler(this.repositoryStdCheckEdit_CheckedChanged);
            // 
            // gridColumn21
            // 
            resources.ApplyResources(this.gridColumn21, "gridColumn21");
            this.gridColumn21.ColumnEdit = this.repositoryEditPF;
            this.gridColumn21.DisplayFormat.FormatString = "F2";
            this.gridColumn21.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn21.FieldName = "TargetPF";
            this.gridColumn21.Name = "gridColumn21";
            // 
            // repositoryEditPF
            // 
            resources.ApplyResources(this.repositoryEditPF, "repositoryEditPF");
            this.repositoryEditPF.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryEditPF.DisplayFormat.FormatString = "F2";
            this.repositoryEditPF.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditPF.EditFormat.FormatString = "F2";
            this.repositoryEditPF.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditPF.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.repositoryEditPF.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryEditPF.Name = "repositoryEditPF";
            this.repositoryEditPF.Tag = "";
            // 
            // gridColumn20
            // 
            resources.ApplyResources(this.gridColumn20, "gridColumn20");
            this.gridColumn20.FieldName = "Comment";
            this.gridColumn20.Name = "gridColumn20";
            this.gridColumn20.OptionsColumn.AllowEdit = false;
            // 
            // repositoryImagesStrata
            // 
            resources.ApplyResources(this.repositoryImagesStrata, "repositoryImagesStrata");
            this.repositoryImagesStrata.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryImagesStrata.Buttons"))))});
            this.repositoryImagesStrata.LargeImages = this.imageCollection1;
            this.repositoryImagesStrata.Name = "repositoryImagesStrata";
            this.repositoryImagesStrata.ReadOnly = true;
            this.repositoryImagesStrata.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            this.repositoryImagesStrata.SmallImages = this.imageCollection1;
            // 
            // repositoryItemImageEdit1
            // 
            resources.ApplyResources(this.repositoryItemImageEdit1, "repositoryItemImageEdit1");
            this.repositoryItemImageEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageEdit1.Buttons"))))});
            this.repositoryItemImageEdit1.Name = "repositoryItemImageEdit1";
            // 
            // EmptyEditor
            // 
            this.EmptyEditor.Name = "EmptyEditor";
            this.EmptyEditor.ReadOnly = true;
            // 
            // repositoryItemDensity
            // 
            resources.ApplyResources(this.repositoryItemDensity, "repositoryItemDensity");
            this.repositoryItemDensity.Name = "repositoryItemDensity";
            this.repositoryItemDensity.ReadOnly = true;
            this.repositoryItemDensity.Tag = "DENSITY";
            // 
            // gridIS
            // 
            resources.ApplyResources(this.gridIS, "gridIS");
            this.gridIS.MainView = this.gridISView;
            this.gridIS.Name = "gridIS";
            this.gridIS.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryInitiatorLookUp,
            this.repositoryEditDepth,
            this.repositoryLookUpPrimer,
            this.repositoryEditCount,
            this.repositoryEditDelay,
            this.repositoryEditOffset,
            this.repositoryEditPercent,
            this.repositoryDrxLookup,
            this.repositoryItemCheckEdit2,
            this.repositoryItemImageEdit2,
            this.repositoryEditFromToe,
            this.repositoryItemImagePosition});
            this.gridIS.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridISView});
            this.gridIS.Enter += new System.EventHandler(this.gridIS_Enter);
            // 
            // gridISView
            // 
            this.gridISView.ActiveFilterEnabled = false;
            this.gridISView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colIdx,
            this.colInitiator,
            this.colPosition,
            this.colDepth,
            this.colFromToe,
            this.colPercent,
            this.colDrx,
            this.colBooster,
            this.colNumber,
            this.colDelay,
            this.colOffset,
            this.colIkonID,
            this.colBoosterID,
            this.colDrxID});
            this.gridISView.GridControl = this.gridIS;
            this.gridISView.Name = "gridISView";
            this.gridISView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
            this.gridISView.OptionsCustomization.AllowColumnMoving = false;
            this.gridISView.OptionsCustomization.AllowFilter = false;
            this.gridISView.OptionsCustomization.AllowGroup = false;
            this.gridISView.OptionsCustomization.AllowSort = false;
            this.gridISView.OptionsMenu.EnableColumnMenu = false;
            this.gridISView.OptionsMenu.EnableFooterMenu = false;
            this.gridISView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridISView.OptionsView.ColumnAutoWidth = false;
            this.gridISView.OptionsView.ShowGroupPanel = false;
            this.gridISView.OptionsView.ShowIndicator = false;
            this.gridISView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridISView_CustomDrawCell);
            this.gridISView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridISView_ShowingEditor);
            this.gridISView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridISView_CellValueChanged);
            // 
            // colIdx
            // 
            resources.ApplyResources(this.colIdx, "colIdx");
            this.colIdx.DisplayFormat.FormatString = "##";
            this.colIdx.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colIdx.FieldName = "DisplayIndex";
            this.colIdx.Name = "colIdx";
            this.colIdx.OptionsColumn.AllowEdit = false;
            this.colIdx.OptionsColumn.AllowIncrementalSearch = false;
            this.colIdx.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colIdx.OptionsFilter.AllowAutoFilter = false;
            this.colIdx.OptionsFilter.AllowFilter = false;
            this.colIdx.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // colInitiator
            // 
            resources.ApplyResources(this.colInitiator, "colInitiator");
            this.colInitiator.ColumnEdit = this.repositoryInitiatorLookUp;
            this.colInitiator.FieldName = "DisplayInitiator";
            this.colInitiator.Name = "colInitiator";
            // 
            // repositoryInitiatorLookUp
            // 
            resources.ApplyResources(this.repositoryInitiatorLookUp, "repositoryInitiatorLookUp");
            this.repositoryInitiatorLookUp.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryInitiatorLookUp.Buttons"))))});
            this.repositoryInitiatorLookUp.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("repositoryInitiatorLookUp.Columns"), resources.GetString("repositoryInitiatorLookUp.Columns1"))});
            this.repositoryInitiatorLookUp.DisplayMember = "Name";
            this.repositoryInitiatorLookUp.Name = "repositoryInitiatorLookUp";
            this.repositoryInitiatorLookUp.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.AutoComplete;
            this.repositoryInitiatorLookUp.ShowFooter = false;
            this.repositoryInitiatorLookUp.ShowHeader = false;
            this.repositoryInitiatorLookUp.ValueMember = "XRID";
            this.repositoryInitiatorLookUp.CustomDrawCell += new DevExpress.XtraEditors.Popup.LookUpCustomDrawCellEventHandler(this.repositoryInitiatorLookUp_CustomDrawCell);
            // 
            // colPosition
            // 
            resources.ApplyResources(this.colPosition, "colPosition");
            this.colPosition.ColumnEdit = this.repositoryItemImagePosition;
            this.colPosition.FieldName = "DisplayPosition";
            this.colPosition.Name = "colPosition";
            this.colPosition.OptionsColumn.AllowEdit = false;
            this.colPosition.OptionsColumn.AllowIncrementalSearch = false;
            this.colPosition.OptionsColumn.FixedWidth = true;
            this.colPosition.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemImagePosition
            // 
            resources.ApplyResources(this.repositoryItemImagePosition, "repositoryItemImagePosition");
            this.repositoryItemImagePosition.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImagePosition.Buttons"))))});
            this.repositoryItemImagePosition.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImagePosition.Items"), resources.GetObject("repositoryItemImagePosition.Items1"), ((int)(resources.GetObject("repositoryItemImagePosition.Items2")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImagePosition.Items3"), resources.GetObject("repositoryItemImagePosition.Items4"), ((int)(resources.GetObject("repositoryItemImagePosition.Items5")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImagePosition.Items6"), resources.GetObject("repositoryItemImagePosition.Items7"), ((int)(resources.GetObject("repositoryItemImagePosition.Items8")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImagePosition.Items9"), resources.GetObject("repositoryItemImagePosition.Items10"), ((int)(resources.GetObject("repositoryItemImagePosition.Items11")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImagePosition.Items12"), resources.GetObject("repositoryItemImagePosition.Items13"), ((int)(resources.GetObject("repositoryItemImagePosition.Items14")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImagePosition.Items15"), resources.GetObject("repositoryItemImagePosition.Items16"), ((int)(resources.GetObject("repositoryItemImagePosition.Items17")))),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem(resources.GetString("repositoryItemImagePosition.Items18"), resources.GetObject("repositoryItemImagePosition.Items19"), ((int)(resources.GetObject("repositoryItemImagePosition.Items20"))))});
            this.repositoryItemImagePosition.LargeImages = this.imageCollection2;
            this.repositoryItemImagePosition.Name = "repositoryItemImagePosition";
            this.repositoryItemImagePosition.ReadOnly = true;
            this.repositoryItemImagePosition.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.Never;
            this.repositoryItemImagePosition.SmallImages = this.imageCollection2;
            // 
            // imageCollection2
            // 
            this.imageCollection2.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection2.ImageStream")));
            this.imageCollection2.Images.SetKeyName(0, "OR3471_Icons_Location_Top.png");
            this.imageCollection2.Images.SetKeyName(1, "OR3471_Icons_Location_Middle.png");
            this.imageCollection2.Images.SetKeyName(2, "OR3471_Icons_Location_Bottom.png");
            this.imageCollection2.Images.SetKeyName(3, "OR3471_Icons_Location_Specified_Depth.png");
            this.imageCollection2.Images.SetKeyName(4, "OR3471_Icons_Location_Specified_Depth.png");
            this.imageCollection2.Images.SetKeyName(5, "OR3471_Icons_Location_Percent.png");
            this.imageCollection2.Images.SetKeyName(6, "OR3471_Icons_Location_FromToe.png");
            // 
            // colDepth
            // 
            resources.ApplyResources(this.colDepth, "colDepth");
            this.colDepth.ColumnEdit = this.repositoryEditDepth;
            this.colDepth.DisplayFormat.FormatString = "#0.0";
            this.colDepth.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colDepth.FieldName = "DisplayDepthX";
            this.colDepth.Name = "colDepth";
            this.colDepth.Tag = "HOLE_LENGTH";
            // 
            // repositoryEditDepth
            // 
            resources.ApplyResources(this.repositoryEditDepth, "repositoryEditDepth");
            this.repositoryEditDepth.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryEditDepth.DisplayFormat.FormatString = "#0.0";
            this.repositoryEditDepth.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditDepth.EditFormat.FormatString = "#0.0";
            this.repositoryEditDepth.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditDepth.Mask.EditMask = resources.GetString("repositoryEditDepth.Mask.EditMask");
            this.repositoryEditDepth.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.repositoryEditDepth.Name = "repositoryEditDepth";
            this.repositoryEditDepth.Tag = "HOLE_LENGTH";
            // 
            // colFromToe
            // 
            resources.ApplyResources(this.colFromToe, "colFromToe");
            this.colFromToe.ColumnEdit = this.repositoryEditFromToe;
            this.colFromToe.FieldName = "DisplayDistanceFromToe";
            this.colFromToe.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.colFromToe.Name = "colFromToe";
            // 
            // repositoryEditFromToe
            // 
            resources.ApplyResources(this.repositoryEditFromToe, "repositoryEditFromToe");
            this.repositoryEditFromToe.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryEditFromToe.Buttons"))))});
            this.repositoryEditFromToe.DisplayFormat.FormatString = "#0.0";
            this.repositoryEditFromToe.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditFromToe.EditFormat.FormatString = "#0.0";
            this.repositoryEditFromToe.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditFromToe.Mask.EditMask = resources.GetString("repositoryEditFromToe.Mask.EditMask");
            this.repositoryEditFromToe.MaxLength = 1000;
            this.repositoryEditFromToe.Name = "repositoryEditFromToe";
            this.repositoryEditFromToe.Tag = "HOLE_LENGTH";
            // 
            // colPercent
            // 
            resources.ApplyResources(this.colPercent, "colPercent");
            this.colPercent.ColumnEdit = this.repositoryEditPercent;
            this.colPercent.DisplayFormat.FormatString = "#0.0";
            this.colPercent.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPercent.FieldName = "DisplayPercent";
            this.colPercent.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.colPercent.Name = "colPercent";
            this.colPercent.Tag = "";
            // 
            // repositoryEditPercent
            // 
            resources.ApplyResources(this.repositoryEditPercent, "repositoryEditPercent");
            this.repositoryEditPercent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryEditPercent.DisplayFormat.FormatString = "#0";
            this.repositoryEditPercent.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditPercent.EditFormat.FormatString = "#0";
            this.repositoryEditPercent.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditPercent.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.repositoryEditPercent.Mask.EditMask = resources.GetString("repositoryEditPercent.Mask.EditMask");
            this.repositoryEditPercent.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryEditPercent.Name = "repositoryEditPercent";
            // 
            // colDrx
            // 
            resources.ApplyResources(this.colDrx, "colDrx");
            this.colDrx.ColumnEdit = this.repositoryDrxLookup;
            this.colDrx.FieldName = "DisplayDrx";
            this.colDrx.Name = "colDrx";
            // 
            // repositoryDrxLookup
            // 
            resources.ApplyResources(this.repositoryDrxLookup, "repositoryDrxLookup");
            this.repositoryDrxLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryDrxLookup.Buttons"))))});
            this.repositoryDrxLookup.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("repositoryDrxLookup.Columns"), resources.GetString("repositoryDrxLookup.Columns1"))});
            this.repositoryDrxLookup.DisplayMember = "Name";
            this.repositoryDrxLookup.Name = "repositoryDrxLookup";
            this.repositoryDrxLookup.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.AutoComplete;
            this.repositoryDrxLookup.ShowFooter = false;
            this.repositoryDrxLookup.ShowHeader = false;
            this.repositoryDrxLookup.ValueMember = "XRID";
            this.repositoryDrxLookup.CustomDrawCell += new DevExpress.XtraEditors.Popup.LookUpCustomDrawCellEventHandler(this.repositoryDrxLookup_CustomDrawCell);
            // 
            // colBooster
            // 
            resources.ApplyResources(this.colBooster, "colBooster");
            this.colBooster.ColumnEdit = this.repositoryLookUpPrimer;
            this.colBooster.FieldName = "DisplayPrimer";
            this.colBooster.Name = "colBooster";
            // 
            // repositoryLookUpPrimer
            // 
            resources.ApplyResources(this.repositoryLookUpPrimer, "repositoryLookUpPrimer");
            this.repositoryLookUpPrimer.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryLookUpPrimer.Buttons"))))});
            this.repositoryLookUpPrimer.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("repositoryLookUpPrimer.Columns"), resources.GetString("repositoryLookUpPrimer.Columns1"))});
            this.repositoryLookUpPrimer.DisplayMember = "Name";
            this.repositoryLookUpPrimer.DropDownRows = 5;
            this.repositoryLookUpPrimer.HideSelection = false;
            this.repositoryLookUpPrimer.HotTrackItems = false;
            this.repositoryLookUpPrimer.Name = "repositoryLookUpPrimer";
            this.repositoryLookUpPrimer.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.AutoComplete;
            this.repositoryLookUpPrimer.ShowFooter = false;
            this.repositoryLookUpPrimer.ShowHeader = false;
            this.repositoryLookUpPrimer.ValueMember = "XRID";
            this.repositoryLookUpPrimer.CustomDrawCell += new DevExpress.XtraEditors.Popup.LookUpCustomDrawCellEventHandler(this.repositoryLookUpPrimer_CustomDrawCell);
            // 
            // colNumber
            // 
            resources.ApplyResources(this.colNumber, "colNumber");
            this.colNumber.ColumnEdit = this.repositoryEditCount;
            this.colNumber.DisplayFormat.FormatString = "#";
            this.colNumber.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colNumber.FieldName = "PrimerCount";
            this.colNumber.Name = "colNumber";
            this.colNumber.Tag = "COUNT";
            // 
            // repositoryEditCount
            // 
            resources.ApplyResources(this.repositoryEditCount, "repositoryEditCount");
            this.repositoryEditCount.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryEditCount.DisplayFormat.FormatString = "#";
            this.repositoryEditCount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditCount.EditFormat.FormatString = "#";
            this.repositoryEditCount.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditCount.Mask.EditMask = resources.GetString("repositoryEditCount.Mask.EditMask");
            this.repositoryEditCount.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.repositoryEditCount.Name = "repositoryEditCount";
            this.repositoryEditCount.Tag = "COUNT";
            // 
            // colDelay
            // 
            resources.ApplyResources(this.colDelay, "colDelay");
            this.colDelay.ColumnEdit = this.repositoryEditDelay;
            this.colDelay.FieldName = "ProgramTime";
            this.colDelay.Name = "colDelay";
            this.colDelay.Tag = "EBSDELAY_TIME";
            // 
            // repositoryEditDelay
            // 
            resources.ApplyResources(this.repositoryEditDelay, "repositoryEditDelay");
            this.repositoryEditDelay.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryEditDelay.Increment = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.repositoryEditDelay.Name = "repositoryEditDelay";
            this.repositoryEditDelay.Tag = "EBSDELAY_TIME";
            this.repositoryEditDelay.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.repositoryEditDelay_CustomDisplayText);
            // 
            // colOffset
            // 
            resources.ApplyResources(this.colOffset, "colOffset");
            this.colOffset.ColumnEdit = this.repositoryEditOffset;
            this.colOffset.DisplayFormat.FormatString = "N1";
            this.colOffset.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colOffset.FieldName = "DesignOffset";
            this.colOffset.Name = "colOffset";
            this.colOffset.Tag = "EBSDELAY_TIME";
            // 
            // repositoryEditOffset
            // 
            resources.ApplyResources(this.repositoryEditOffset, "repositoryEditOffset");
            this.repositoryEditOffset.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryEditOffset.DisplayFormat.FormatString = "#0";
            this.repositoryEditOffset.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditOffset.EditFormat.FormatString = "#0";
            this.repositoryEditOffset.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryEditOffset.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.repositoryEditOffset.Mask.EditMask = resources.GetString("repositoryEditOffset.Mask.EditMask");
            this.repositoryEditOffset.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.repositoryEditOffset.Name = "repositoryEditOffset";
            this.repositoryEditOffset.Tag = "DELAY_TIME";
            // 
            // colIkonID
            // 
            resources.ApplyResources(this.colIkonID, "colIkonID");
            this.colIkonID.DisplayFormat.FormatString = "X8";
            this.colIkonID.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colIkonID.FieldName = "IkonID";
            this.colIkonID.Name = "colIkonID";
            this.colIkonID.OptionsColumn.AllowEdit = false;
            // 
            // colBoosterID
            // 
            resources.ApplyResources(this.colBoosterID, "colBoosterID");
            this.colBoosterID.FieldName = "BoosterID";
            this.colBoosterID.Name = "colBoosterID";
            // 
            // colDrxID
            // 
            resources.ApplyResources(this.colDrxID, "colDrxID");
            this.colDrxID.FieldName = "DrxID";
            this.colDrxID.Name = "colDrxID";
            this.colDrxID.OptionsColumn.AllowEdit = false;
            // 
            // repositoryItemCheckEdit2
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            this.repositoryItemCheckEdit2.CheckedChanged += new System.EventHandler(this.repositoryItemCheckEdit2_CheckedChanged);
            // 
            // repositoryItemImageEdit2
            // 
            resources.ApplyResources(this.repositoryItemImageEdit2, "repositoryItemImageEdit2");
            this.repositoryItemImageEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageEdit2.Buttons"))))});
            this.repositoryItemImageEdit2.Name = "repositoryItemImageEdit2";
            // 
            // btnVary
            // 
            resources.ApplyResources(this.btnVary, "btnVary");
            this.btnVary.ImageOptions.Image = global::Galmevo.CommonDesign.Properties.Resources.OR3471_Icons_Variable_Length;
            this.btnVary.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopLeft;
            this.btnVary.Name = "btnVary";
            this.btnVary.Click += new System.EventHandler(this.btnVary_Click);
            // 
            // btnStrata
            // 
            resources.ApplyResources(this.btnStrata, "btnStrata");
            this.btnStrata.ImageOptions.Image = global::Galmevo.CommonDesign.Properties.Resources.OR3471_Icons_Horizontal_Elevation;
            this.btnStrata.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopLeft;
            this.btnStrata.Name = "btnStrata";
            this.btnStrata.Click += new System.EventHandler(this.btnStrata_Click);
            // 
            // btnAddDeck
            // 
            resources.ApplyResources(this.btnAddDeck, "btnAddDeck");
            this.btnAddDeck.Name = "btnAddDeck";
            this.btnAddDeck.Click += new System.EventHandler(this.btnAddDeck_Click);
            // 
            // btnDeleteDeck
            // 
            resources.ApplyResources(this.btnDeleteDeck, "btnDeleteDeck");
            this.btnDeleteDeck.Name = "btnDeleteDeck";
            this.btnDeleteDeck.Click += new System.EventHandler(this.btnDeleteDeck_Click);
            // 
            // btnTopPrime
            // 
            resources.ApplyResources(this.btnTopPrime, "btnTopPrime");
            this.btnTopPrime.ImageOptions.Image = global::Galmevo.CommonDesign.Properties.Resources.OR3471_Icons_Location_Top;
            this.btnTopPrime.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopLeft;
            this.btnTopPrime.Name = "btnTopPrime";
            this.btnTopPrime.Click += new System.EventHandler(this.btnTopPrime_Click);
            // 
            // btnMidPrime
            // 
            resources.ApplyResources(this.btnMidPrime, "btnMidPrime");
            this.btnMidPrime.ImageOptions.Image = global::Galmevo.CommonDesign.Properties.Resources.OR3471_Icons_Location_Middle;
            this.btnMidPrime.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopLeft;
            this.btnMidPrime.Name = "btnMidPrime";
            this.btnMidPrime.Click += new System.EventHandler(this.btnMidPrime_Click);
            // 
            // btnBotPrime
            // 
            resources.ApplyResources(this.btnBotPrime, "btnBotPrime");
            this.btnBotPrime.ImageOptions.Image = global::Galmevo.CommonDesign.Properties.Resources.OR3471_Icons_Location_Bottom;
            this.btnBotPrime.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopLeft;
            this.btnBotPrime.Name = "btnBotPrime";
            this.btnBotPrime.Click += new System.EventHandler(this.btnBotPrime_Click);
            // 
            // btnCustomDepth
            // 
            resources.ApplyResources(this.btnCustomDepth, "btnCustomDepth");
            this.btnCustomDepth.ImageOptions.Image = global::Galmevo.CommonDesign.Properties.Resources.OR3471_Icons_Location_Specified_Depth;
            this.btnCustomDepth.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopLeft;
            this.btnCustomDepth.Name = "btnCustomDepth";
            this.btnCustomDepth.Click += new System.EventHandler(this.btnCustomDepth_Click);
            // 
            // btnDeleteInit
            // 
            resources.ApplyResources(this.btnDeleteInit, "btnDeleteInit");
            this.btnDeleteInit.Name = "btnDeleteInit";
            this.btnDeleteInit.Click += new System.EventHandler(this.btnDeleteInit_Click);
            // 
            // btnAddInit
            // 
            resources.ApplyResources(this.btnAddInit, "btnAddInit");
            this.btnAddInit.Name = "btnAddInit";
            this.btnAddInit.Click += new System.EventHandler(this.btnAddInit_Click);
            // 
            // loadingChart1
            // 
            resources.ApplyResources(this.loadingChart1, "loadingChart1");
            this.loadingChart1.BackColor = System.Drawing.Color.White;
            this.loadingChart1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.loadingChart1.Controls.Add(this.btnCopyClipboard);
            this.loadingChart1.DepthFromCollar = true;
            this.loadingChart1.DepthPosition = global::Galmevo.CommonDesign.Controls.LoadDiaShowPosition.ShowOnLeft;
            this.loadingChart1.DrawUpholesInverted = false;
            this.loadingChart1.ExplDataPosition = global::Galmevo.CommonDesign.Controls.LoadDiaShowPosition.ShowOnRight;
            this.loadingChart1.HoleID = null;
            this.loadingChart1.ISDataPosition = global::Galmevo.CommonDesign.Controls.LoadDiaShowPosition.DontShow;
            this.loadingChart1.Loading = null;
            this.loadingChart1.Name = "loadingChart1";
            this.loadingChart1.Printing = false;
            this.loadingChart1.Reporting = false;
            this.loadingChart1.ShowDetNumber = false;
            this.loadingChart1.ShowDiameter = true;
            this.loadingChart1.ShowExpl = true;
            this.loadingChart1.ShowHoleID = true;
            this.loadingChart1.ShowInitiatorDepth = true;
            this.loadingChart1.ShowIS = true;
            this.loadingChart1.ShowWater = true;
            this.loadingChart1.UngassedCollarPosition = global::Galmevo.CommonDesign.Controls.LoadDiaShowPosition.ShowOnLeft;
            this.loadingChart1.WaterAmt = 0;
            // 
            // btnCopyClipboard
            // 
            resources.ApplyResources(this.btnCopyClipboard, "btnCopyClipboard");
            this.btnCopyClipboard.ImageOptions.Image = global::Galmevo.CommonDesign.Properties.Resources.OR2746_icons_Copy;
            this.btnCopyClipboard.Name = "btnCopyClipboard";
            this.btnCopyClipboard.Click += new System.EventHandler(this.btnCopyClipboard_Click);
            // 
            // btnTables
            // 
            resources.ApplyResources(this.btnTables, "btnTables");
            this.btnTables.Name = "btnTables";
            this.btnTables.Click += new System.EventHandler(this.btnTables_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // labelFirstIntercept
            // 
            resources.ApplyResources(this.labelFirstIntercept, "labelFirstIntercept");
            this.labelFirstIntercept.Appearance.Options.UseTextOptions = true;
            this.labelFirstIntercept.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelFirstIntercept.Name = "labelFirstIntercept";
            // 
            // cbxFirstIntercept
            // 
            resources.ApplyResources(this.cbxFirstIntercept, "cbxFirstIntercept");
            this.cbxFirstIntercept.Name = "cbxFirstIntercept";
            this.cbxFirstIntercept.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxFirstIntercept.Properties.Buttons"))))});
            this.cbxFirstIntercept.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbxFirstIntercept.SelectedIndexChanged += new System.EventHandler(this.cbxFirstIntercept_SelectedIndexChanged);
            // 
            // btnAddDeckBefore
            // 
            resources.ApplyResources(this.btnAddDeckBefore, "btnAddDeckBefore");
            this.btnAddDeckBefore.Name = "btnAddDeckBefore";
            this.btnAddDeckBefore.Click += new System.EventHandler(this.btnAddDeckBefore_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            resources.ApplyResources(this.btnLoad, "btnLoad");
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // openFileLoading
            // 
            this.openFileLoading.DefaultExt = "load";
            this.openFileLoading.FileName = "openFileDialog";
            resources.ApplyResources(this.openFileLoading, "openFileLoading");
            // 
            // saveFileLoading
            // 
            this.saveFileLoading.DefaultExt = "load";
            resources.ApplyResources(this.saveFileLoading, "saveFileLoading");
            // 
            // btnSetDiam
            // 
            resources.ApplyResources(this.btnSetDiam, "btnSetDiam");
            this.btnSetDiam.Name = "btnSetDiam";
            this.btnSetDiam.Click += new System.EventHandler(this.btnSetDiam_Click);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // cbxCordTrace
            // 
            resources.ApplyResources(this.cbxCordTrace, "cbxCordTrace");
            this.cbxCordTrace.Name = "cbxCordTrace";
            this.cbxCordTrace.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxCordTrace.Properties.Buttons"))))});
            this.cbxCordTrace.SelectedIndexChanged += new System.EventHandler(this.cbxCordTrace_SelectedIndexChanged);
            // 
            // rgpGoldDet
            // 
            resources.ApplyResources(this.rgpGoldDet, "rgpGoldDet");
            this.rgpGoldDet.Name = "rgpGoldDet";
            this.rgpGoldDet.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpGoldDet.Properties.Items"), resources.GetString("rgpGoldDet.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpGoldDet.Properties.Items2"), resources.GetString("rgpGoldDet.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpGoldDet.Properties.Items4"), resources.GetString("rgpGoldDet.Properties.Items5"))});
            this.rgpGoldDet.SelectedIndexChanged += new System.EventHandler(this.rgpGoldDet_SelectedIndexChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Appearance.Options.UseTextOptions = true;
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl2.Name = "labelControl2";
            // 
            // btnProfile
            // 
            resources.ApplyResources(this.btnProfile, "btnProfile");
            this.btnProfile.Name = "btnProfile";
            this.btnProfile.Click += new System.EventHandler(this.btnProfile_Click);
            // 
            // btnLimits
            // 
            resources.ApplyResources(this.btnLimits, "btnLimits");
            this.btnLimits.Name = "btnLimits";
            this.btnLimits.Click += new System.EventHandler(this.btnLimits_Click);
            // 
            // btnClearLimits
            // 
            resources.ApplyResources(this.btnClearLimits, "btnClearLimits");
            this.btnClearLimits.Name = "btnClearLimits";
            this.btnClearLimits.Click += new System.EventHandler(this.btnClearLimits_Click);
            // 
            // btnPercentPrime
            // 
            resources.ApplyResources(this.btnPercentPrime, "btnPercentPrime");
            this.btnPercentPrime.ImageOptions.Image = global::Galmevo.CommonDesign.Properties.Resources.OR3471_Icons_Location_Percent;
            this.btnPercentPrime.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopLeft;
            this.btnPercentPrime.Name = "btnPercentPrime";
            this.btnPercentPrime.Click += new System.EventHandler(this.btnPercentPrime_Click);
            // 
            // btnFromToe
            // 
            resources.ApplyResources(this.btnFromToe, "btnFromToe");
            this.btnFromToe.ImageOptions.Image = global::Galmevo.CommonDesign.Properties.Resources.OR3471_Icons_Location_FromToe;
            this.btnFromToe.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopLeft;
            this.btnFromToe.Name = "btnFromToe";
            this.btnFromToe.Click += new System.EventHandler(this.btnFromToe_Click);
            // 
            // frmEditLoadingDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnFromToe);
            this.Controls.Add(this.btnPercentPrime);
            this.Controls.Add(this.btnClearLimits);
            this.Controls.Add(this.btnLimits);
            this.Controls.Add(this.btnProfile);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.rgpGoldDet);
            this.Controls.Add(this.cbxCordTrace);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnSetDiam);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnAddDeckBefore);
            this.Controls.Add(this.cbxFirstIntercept);
            this.Controls.Add(this.labelFirstIntercept);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnTables);
            this.Controls.Add(this.loadingChart1);
            this.Controls.Add(this.btnDeleteInit);
            this.Controls.Add(this.btnAddInit);
            this.Controls.Add(this.btnCustomDepth);
            this.Controls.Add(this.btnBotPrime);
            this.Controls.Add(this.btnMidPrime);
            this.Controls.Add(this.btnTopPrime);
            this.Controls.Add(this.btnDeleteDeck);
            this.Controls.Add(this.btnAddDeck);
            this.Controls.Add(this.btnStrata);
            this.Controls.Add(this.btnVary);
            this.Controls.Add(this.gridIS);
            this.Controls.Add(this.gridExpl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditLoadingDlg";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEditLoadingDlg_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmEditLoadingDlg_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.frmEditLoadingDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridExpl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridExplView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryCheckVary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryExplLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditTol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditWeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemEditItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemEditLF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDensityBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryStdCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditPF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryImagesStrata)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EmptyEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDensity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridIS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridISView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryInitiatorLookUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImagePosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditFromToe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryDrxLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryLookUpPrimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEditOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit2)).EndInit();
            this.loadingChart1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbxFirstIntercept.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxCordTrace.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgpGoldDet.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
