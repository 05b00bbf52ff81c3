namespace Galmevo.SPUground.Forms
{
	partial class frmBlastOutcomesDlg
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBlastOutcomesDlg));
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
			this.TSHeader = new DevExpress.XtraTab.XtraTabPage();
			this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
			this.textDescriptor2 = new DevExpress.XtraEditors.TextEdit();
			this.labelControl50 = new DevExpress.XtraEditors.LabelControl();
			this.textDescriptor1 = new DevExpress.XtraEditors.TextEdit();
			this.labelControl49 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.dateEditFinishLoading = new DevExpress.XtraEditors.DateEdit();
			this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
			this.dateEditStartLoading = new DevExpress.XtraEditors.DateEdit();
			this.textEditOrderNo = new DevExpress.XtraEditors.TextEdit();
			this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.textEditShotFirer = new DevExpress.XtraEditors.TextEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.dateEditBlastDate = new DevExpress.XtraEditors.DateEdit();
			this.editEngineer = new DevExpress.XtraEditors.TextEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.textEditRockType = new DevExpress.XtraEditors.TextEdit();
			this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
			this.TSBlastDesign = new DevExpress.XtraTab.XtraTabPage();
			this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
			this.labelDrillMetresUnitsAct = new DevExpress.XtraEditors.LabelControl();
			this.spinEditDrillMetresAct = new DevExpress.XtraEditors.SpinEdit();
			this.labelDrillMetresUnits = new DevExpress.XtraEditors.LabelControl();
			this.spinEditDrillMetres = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl56 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl53 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl52 = new DevExpress.XtraEditors.LabelControl();
			this.labelUnitsMICAct = new DevExpress.XtraEditors.LabelControl();
			this.spinEditMICAct = new DevExpress.XtraEditors.SpinEdit();
			this.labelBlastVolumeUnitsAct = new DevExpress.XtraEditors.LabelControl();
			this.spinEditBlastholesAct = new DevExpress.XtraEditors.SpinEdit();
			this.spinEditBlastVolumeAct = new DevExpress.XtraEditors.SpinEdit();
			this.labelPowderFactorUnitsAct = new DevExpress.XtraEditors.LabelControl();
			this.spinEditPowderFactorAct = new DevExpress.XtraEditors.SpinEdit();
			this.spinEditStemmingAct = new DevExpress.XtraEditors.SpinEdit();
			this.labelStemmingUnitsAct = new DevExpress.XtraEditors.LabelControl();
			this.labelControl35 = new DevExpress.XtraEditors.LabelControl();
			this.labelUnitsMIC = new DevExpress.XtraEditors.LabelControl();
			this.spinEditMIC = new DevExpress.XtraEditors.SpinEdit();
			this.labelMIC = new DevExpress.XtraEditors.LabelControl();
			this.labelBlastVolumeUnits = new DevExpress.XtraEditors.LabelControl();
			this.spinEditBlastholes = new DevExpress.XtraEditors.SpinEdit();
			this.spinEditBlastVolume = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl43 = new DevExpress.XtraEditors.LabelControl();
			this.labelPowderFactorUnits = new DevExpress.XtraEditors.LabelControl();
			this.spinEditPowderFactor = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl25 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl40 = new DevExpress.XtraEditors.LabelControl();
			this.spinEditStemming = new DevExpress.XtraEditors.SpinEdit();
			this.labelStemmingUnits = new DevExpress.XtraEditors.LabelControl();
			this.TSProducts = new DevExpress.XtraTab.XtraTabPage();
			this.gridControlResources = new DevExpress.XtraGrid.GridControl();
			this.gridViewResources = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemSpinEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemSpinEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.panelControl6 = new DevExpress.XtraEditors.PanelControl();
			this.btnAddProduct = new DevExpress.XtraEditors.SimpleButton();
			this.btnPopulate = new DevExpress.XtraEditors.SimpleButton();
			this.btnDeleteResource = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
			this.xtraTabControl1.SuspendLayout();
			this.TSHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
			this.panelControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textDescriptor2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textDescriptor1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEditFinishLoading.Properties.CalendarTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEditFinishLoading.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEditStartLoading.Properties.CalendarTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEditStartLoading.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditOrderNo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditShotFirer.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEditBlastDate.Properties.CalendarTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEditBlastDate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editEngineer.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditRockType.Properties)).BeginInit();
			this.TSBlastDesign.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
			this.panelControl4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEditDrillMetresAct.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditDrillMetres.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditMICAct.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditBlastholesAct.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditBlastVolumeAct.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditPowderFactorAct.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditStemmingAct.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditMIC.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditBlastholes.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditBlastVolume.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditPowderFactor.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditStemming.Properties)).BeginInit();
			this.TSProducts.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlResources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewResources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl6)).BeginInit();
			this.panelControl6.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelControl1
			// 
			this.panelControl1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelControl1.Appearance.BackColor")));
			this.panelControl1.Appearance.Options.UseBackColor = true;
			this.panelControl1.Controls.Add(this.btnCancel);
			this.panelControl1.Controls.Add(this.btnOK);
			resources.ApplyResources(this.panelControl1, "panelControl1");
			this.panelControl1.Name = "panelControl1";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			// 
			// xtraTabControl1
			// 
			resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
			this.xtraTabControl1.Name = "xtraTabControl1";
			this.xtraTabControl1.SelectedTabPage = this.TSHeader;
			this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.TSHeader,
            this.TSBlastDesign,
            this.TSProducts});
			// 
			// TSHeader
			// 
			this.TSHeader.Controls.Add(this.panelControl3);
			this.TSHeader.Name = "TSHeader";
			resources.ApplyResources(this.TSHeader, "TSHeader");
			// 
			// panelControl3
			// 
			this.panelControl3.Controls.Add(this.textDescriptor2);
			this.panelControl3.Controls.Add(this.labelControl50);
			this.panelControl3.Controls.Add(this.textDescriptor1);
			this.panelControl3.Controls.Add(this.labelControl49);
			this.panelControl3.Controls.Add(this.labelControl1);
			this.panelControl3.Controls.Add(this.dateEditFinishLoading);
			this.panelControl3.Controls.Add(this.labelControl21);
			this.panelControl3.Controls.Add(this.dateEditStartLoading);
			this.panelControl3.Controls.Add(this.textEditOrderNo);
			this.panelControl3.Controls.Add(this.labelControl20);
			this.panelControl3.Controls.Add(this.labelControl2);
			this.panelControl3.Controls.Add(this.textEditShotFirer);
			this.panelControl3.Controls.Add(this.labelControl4);
			this.panelControl3.Controls.Add(this.dateEditBlastDate);
			this.panelControl3.Controls.Add(this.editEngineer);
			this.panelControl3.Controls.Add(this.labelControl5);
			this.panelControl3.Controls.Add(this.textEditRockType);
			this.panelControl3.Controls.Add(this.labelControl19);
			resources.ApplyResources(this.panelControl3, "panelControl3");
			this.panelControl3.Name = "panelControl3";
			// 
			// textDescriptor2
			// 
			resources.ApplyResources(this.textDescriptor2, "textDescriptor2");
			this.textDescriptor2.Name = "textDescriptor2";
			// 
			// labelControl50
			// 
			resources.ApplyResources(this.labelControl50, "labelControl50");
			this.labelControl50.Name = "labelControl50";
			// 
			// textDescriptor1
			// 
			resources.ApplyResources(this.textDescriptor1, "textDescriptor1");
			this.textDescriptor1.Name = "textDescriptor1";
			// 
			// labelControl49
			// 
			resources.ApplyResources(this.labelControl49, "labelControl49");
			this.labelControl49.Name = "labelControl49";
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// dateEditFinishLoading
			// 
			resources.ApplyResources(this.dateEditFinishLoading, "dateEditFinishLoading");
			this.dateEditFinishLoading.Name = "dateEditFinishLoading";
			this.dateEditFinishLoading.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditFinishLoading.Properties.Buttons"))))});
			this.dateEditFinishLoading.Properties.CalendarTimeEditing = DevExpress.Utils.DefaultBoolean.True;
			this.dateEditFinishLoading.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.dateEditFinishLoading.Properties.Mask.EditMask = resources.GetString("dateEditFinishLoading.Properties.Mask.EditMask");
			this.dateEditFinishLoading.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("dateEditFinishLoading.Properties.Mask.UseMaskAsDisplayFormat")));
			// 
			// labelControl21
			// 
			resources.ApplyResources(this.labelControl21, "labelControl21");
			this.labelControl21.Name = "labelControl21";
			// 
			// dateEditStartLoading
			// 
			resources.ApplyResources(this.dateEditStartLoading, "dateEditStartLoading");
			this.dateEditStartLoading.Name = "dateEditStartLoading";
			this.dateEditStartLoading.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditStartLoading.Properties.Buttons"))))});
			this.dateEditStartLoading.Properties.CalendarTimeEditing = DevExpress.Utils.DefaultBoolean.True;
			this.dateEditStartLoading.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.dateEditStartLoading.Properties.Mask.EditMask = resources.GetString("dateEditStartLoading.Properties.Mask.EditMask");
			this.dateEditStartLoading.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("dateEditStartLoading.Properties.Mask.UseMaskAsDisplayFormat")));
			// 
			// textEditOrderNo
			// 
			resources.ApplyResources(this.textEditOrderNo, "textEditOrderNo");
			this.textEditOrderNo.Name = "textEditOrderNo";
			// 
			// labelControl20
			// 
			resources.ApplyResources(this.labelControl20, "labelControl20");
			this.labelControl20.Name = "labelControl20";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// textEditShotFirer
			// 
			resources.ApplyResources(this.textEditShotFirer, "textEditShotFirer");
			this.textEditShotFirer.Name = "textEditShotFirer";
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// dateEditBlastDate
			// 
			resources.ApplyResources(this.dateEditBlastDate, "dateEditBlastDate");
			this.dateEditBlastDate.Name = "dateEditBlastDate";
			this.dateEditBlastDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditBlastDate.Properties.Buttons"))))});
			this.dateEditBlastDate.Properties.CalendarTimeEditing = DevExpress.Utils.DefaultBoolean.True;
			this.dateEditBlastDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.dateEditBlastDate.Properties.Mask.EditMask = resources.GetString("dateEditBlastDate.Properties.Mask.EditMask");
			this.dateEditBlastDate.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("dateEditBlastDate.Properties.Mask.UseMaskAsDisplayFormat")));
			// 
			// editEngineer
			// 
			resources.ApplyResources(this.editEngineer, "editEngineer");
			this.editEngineer.Name = "editEngineer";
			// 
			// labelControl5
			// 
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// textEditRockType
			// 
			resources.ApplyResources(this.textEditRockType, "textEditRockType");
			this.textEditRockType.Name = "textEditRockType";
			// 
			// labelControl19
			// 
			resources.ApplyResources(this.labelControl19, "labelControl19");
			this.labelControl19.Name = "labelControl19";
			// 
			// TSBlastDesign
			// 
			this.TSBlastDesign.Controls.Add(this.panelControl4);
			this.TSBlastDesign.Name = "TSBlastDesign";
			resources.ApplyResources(this.TSBlastDesign, "TSBlastDesign");
			// 
			// panelControl4
			// 
			this.panelControl4.Controls.Add(this.labelDrillMetresUnitsAct);
			this.panelControl4.Controls.Add(this.spinEditDrillMetresAct);
			this.panelControl4.Controls.Add(this.labelDrillMetresUnits);
			this.panelControl4.Controls.Add(this.spinEditDrillMetres);
			this.panelControl4.Controls.Add(this.labelControl56);
			this.panelControl4.Controls.Add(this.labelControl53);
			this.panelControl4.Controls.Add(this.labelControl52);
			this.panelControl4.Controls.Add(this.labelUnitsMICAct);
			this.panelControl4.Controls.Add(this.spinEditMICAct);
			this.panelControl4.Controls.Add(this.labelBlastVolumeUnitsAct);
			this.panelControl4.Controls.Add(this.spinEditBlastholesAct);
			this.panelControl4.Controls.Add(this.spinEditBlastVolumeAct);
			this.panelControl4.Controls.Add(this.labelPowderFactorUnitsAct);
			this.panelControl4.Controls.Add(this.spinEditPowderFactorAct);
			this.panelControl4.Controls.Add(this.spinEditStemmingAct);
			this.panelControl4.Controls.Add(this.labelStemmingUnitsAct);
			this.panelControl4.Controls.Add(this.labelControl35);
			this.panelControl4.Controls.Add(this.labelUnitsMIC);
			this.panelControl4.Controls.Add(this.spinEditMIC);
			this.panelControl4.Controls.Add(this.labelMIC);
			this.panelControl4.Controls.Add(this.labelBlastVolumeUnits);
			this.panelControl4.Controls.Add(this.spinEditBlastholes);
			this.panelControl4.Controls.Add(this.spinEditBlastVolume);
			this.panelControl4.Controls.Add(this.labelControl43);
			this.panelControl4.Controls.Add(this.labelPowderFactorUnits);
			this.panelControl4.Controls.Add(this.spinEditPowderFactor);
			this.panelControl4.Controls.Add(this.labelControl25);
			this.panelControl4.Controls.Add(this.labelControl40);
			this.panelControl4.Controls.Add(this.spinEditStemming);
			this.panelControl4.Controls.Add(this.labelStemmingUnits);
			resources.ApplyResources(this.panelControl4, "panelControl4");
			this.panelControl4.Name = "panelControl4";
			// 
			// labelDrillMetresUnitsAct
			// 
			resources.ApplyResources(this.labelDrillMetresUnitsAct, "labelDrillMetresUnitsAct");
			this.labelDrillMetresUnitsAct.Name = "labelDrillMetresUnitsAct";
			// 
			// spinEditDrillMetresAct
			// 
			resources.ApplyResources(this.spinEditDrillMetresAct, "spinEditDrillMetresAct");
			this.spinEditDrillMetresAct.Name = "spinEditDrillMetresAct";
			this.spinEditDrillMetresAct.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditDrillMetresAct.Properties.DisplayFormat.FormatString = "0.0";
			this.spinEditDrillMetresAct.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spinEditDrillMetresAct.Properties.EditFormat.FormatString = "0.0";
			this.spinEditDrillMetresAct.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spinEditDrillMetresAct.Properties.MaxValue = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
			// 
			// labelDrillMetresUnits
			// 
			resources.ApplyResources(this.labelDrillMetresUnits, "labelDrillMetresUnits");
			this.labelDrillMetresUnits.Name = "labelDrillMetresUnits";
			// 
			// spinEditDrillMetres
			// 
			resources.ApplyResources(this.spinEditDrillMetres, "spinEditDrillMetres");
			this.spinEditDrillMetres.Name = "spinEditDrillMetres";
			this.spinEditDrillMetres.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditDrillMetres.Properties.DisplayFormat.FormatString = "0.0";
			this.spinEditDrillMetres.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spinEditDrillMetres.Properties.EditFormat.FormatString = "0.0";
			this.spinEditDrillMetres.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spinEditDrillMetres.Properties.MaxValue = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
			// 
			// labelControl56
			// 
			resources.ApplyResources(this.labelControl56, "labelControl56");
			this.labelControl56.Name = "labelControl56";
			// 
			// labelControl53
			// 
			this.labelControl53.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl53.Appearance.Font")));
			this.labelControl53.Appearance.Options.UseFont = true;
			resources.ApplyResources(this.labelControl53, "labelControl53");
			this.labelControl53.Name = "labelControl53";
			// 
			// labelControl52
			// 
			this.labelControl52.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl52.Appearance.Font")));
			this.labelControl52.Appearance.Options.UseFont = true;
			resources.ApplyResources(this.labelControl52, "labelControl52");
			this.labelControl52.Name = "labelControl52";
			// 
			// labelUnitsMICAct
			// 
			resources.ApplyResources(this.labelUnitsMICAct, "labelUnitsMICAct");
			this.labelUnitsMICAct.Name = "labelUnitsMICAct";
			// 
			// spinEditMICAct
			// 
			resources.ApplyResources(this.spinEditMICAct, "spinEditMICAct");
			this.spinEditMICAct.Name = "spinEditMICAct";
			this.spinEditMICAct.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditMICAct.Tag = "DECK_WEIGHT";
			// 
			// labelBlastVolumeUnitsAct
			// 
			resources.ApplyResources(this.labelBlastVolumeUnitsAct, "labelBlastVolumeUnitsAct");
			this.labelBlastVolumeUnitsAct.Name = "labelBlastVolumeUnitsAct";
			// 
			// spinEditBlastholesAct
			// 
			resources.ApplyResources(this.spinEditBlastholesAct, "spinEditBlastholesAct");
			this.spinEditBlastholesAct.Name = "spinEditBlastholesAct";
			this.spinEditBlastholesAct.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditBlastholesAct.Tag = "COUNT";
			// 
			// spinEditBlastVolumeAct
			// 
			resources.ApplyResources(this.spinEditBlastVolumeAct, "spinEditBlastVolumeAct");
			this.spinEditBlastVolumeAct.Name = "spinEditBlastVolumeAct";
			this.spinEditBlastVolumeAct.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditBlastVolumeAct.Properties.DisplayFormat.FormatString = "0.0";
			this.spinEditBlastVolumeAct.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spinEditBlastVolumeAct.Properties.EditFormat.FormatString = "0.0";
			this.spinEditBlastVolumeAct.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spinEditBlastVolumeAct.Properties.MaxValue = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
			// 
			// labelPowderFactorUnitsAct
			// 
			resources.ApplyResources(this.labelPowderFactorUnitsAct, "labelPowderFactorUnitsAct");
			this.labelPowderFactorUnitsAct.Name = "labelPowderFactorUnitsAct";
			// 
			// spinEditPowderFactorAct
			// 
			resources.ApplyResources(this.spinEditPowderFactorAct, "spinEditPowderFactorAct");
			this.spinEditPowderFactorAct.Name = "spinEditPowderFactorAct";
			this.spinEditPowderFactorAct.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditPowderFactorAct.Tag = "POWDER_FACTOR";
			// 
			// spinEditStemmingAct
			// 
			resources.ApplyResources(this.spinEditStemmingAct, "spinEditStemmingAct");
			this.spinEditStemmingAct.Name = "spinEditStemmingAct";
			this.spinEditStemmingAct.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditStemmingAct.Tag = "DECK_LENGTH";
			// 
			// labelStemmingUnitsAct
			// 
			resources.ApplyResources(this.labelStemmingUnitsAct, "labelStemmingUnitsAct");
			this.labelStemmingUnitsAct.Name = "labelStemmingUnitsAct";
			// 
			// labelControl35
			// 
			resources.ApplyResources(this.labelControl35, "labelControl35");
			this.labelControl35.Name = "labelControl35";
			// 
			// labelUnitsMIC
			// 
			resources.ApplyResources(this.labelUnitsMIC, "labelUnitsMIC");
			this.labelUnitsMIC.Name = "labelUnitsMIC";
			// 
			// spinEditMIC
			// 
			resources.ApplyResources(this.spinEditMIC, "spinEditMIC");
			this.spinEditMIC.Name = "spinEditMIC";
			this.spinEditMIC.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditMIC.Tag = "DECK_WEIGHT";
			// 
			// labelMIC
			// 
			resources.ApplyResources(this.labelMIC, "labelMIC");
			this.labelMIC.Name = "labelMIC";
			// 
			// labelBlastVolumeUnits
			// 
			resources.ApplyResources(this.labelBlastVolumeUnits, "labelBlastVolumeUnits");
			this.labelBlastVolumeUnits.Name = "labelBlastVolumeUnits";
			// 
			// spinEditBlastholes
			// 
			resources.ApplyResources(this.spinEditBlastholes, "spinEditBlastholes");
			this.spinEditBlastholes.Name = "spinEditBlastholes";
			this.spinEditBlastholes.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditBlastholes.Tag = "COUNT";
			// 
			// spinEditBlastVolume
			// 
			resources.ApplyResources(this.spinEditBlastVolume, "spinEditBlastVolume");
			this.spinEditBlastVolume.Name = "spinEditBlastVolume";
			this.spinEditBlastVolume.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditBlastVolume.Properties.DisplayFormat.FormatString = "0.0";
			this.spinEditBlastVolume.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spinEditBlastVolume.Properties.EditFormat.FormatString = "0.0";
			this.spinEditBlastVolume.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spinEditBlastVolume.Properties.MaxValue = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
			// 
			// labelControl43
			// 
			resources.ApplyResources(this.labelControl43, "labelControl43");
			this.labelControl43.Name = "labelControl43";
			// 
			// labelPowderFactorUnits
			// 
			resources.ApplyResources(this.labelPowderFactorUnits, "labelPowderFactorUnits");
			this.labelPowderFactorUnits.Name = "labelPowderFactorUnits";
			// 
			// spinEditPowderFactor
			// 
			resources.ApplyResources(this.spinEditPowderFactor, "spinEditPowderFactor");
			this.spinEditPowderFactor.Name = "spinEditPowderFactor";
			this.spinEditPowderFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditPowderFactor.Tag = "POWDER_FACTOR";
			// 
			// labelControl25
			// 
			resources.ApplyResources(this.labelControl25, "labelControl25");
			this.labelControl25.Name = "labelControl25";
			// 
			// labelControl40
			// 
			resources.ApplyResources(this.labelControl40, "labelControl40");
			this.labelControl40.Name = "labelControl40";
			// 
			// spinEditStemming
			// 
			resources.ApplyResources(this.spinEditStemming, "spinEditStemming");
			this.spinEditStemming.Name = "spinEditStemming";
			this.spinEditStemming.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditStemming.Tag = "DECK_LENGTH";
			// 
			// labelStemmingUnits
			// 
			resources.ApplyResources(this.labelStemmingUnits, "labelStemmingUnits");
			this.labelStemmingUnits.Name = "labelStemmingUnits";
			// 
			// TSProducts
			// 
			this.TSProducts.Controls.Add(this.gridControlResources);
			this.TSProducts.Controls.Add(this.panelControl6);
			this.TSProducts.Name = "TSProducts";
			resources.ApplyResources(this.TSProducts, "TSProducts");
			// 
			// gridControlResources
			// 
			resources.ApplyResources(this.gridControlResources, "gridControlResources");
			this.gridControlResources.MainView = this.gridViewResources;
			this.gridControlResources.Name = "gridControlResources";
			this.gridControlResources.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit4,
            this.repositoryItemSpinEdit5});
			this.gridControlResources.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewResources});
			this.gridControlResources.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.gridControlResources_MouseDoubleClick);
			// 
			// gridViewResources
			// 
			this.gridViewResources.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn3,
            this.gridColumn2});
			this.gridViewResources.GridControl = this.gridControlResources;
			this.gridViewResources.Name = "gridViewResources";
			this.gridViewResources.OptionsView.ShowGroupExpandCollapseButtons = false;
			this.gridViewResources.OptionsView.ShowGroupPanel = false;
			this.gridViewResources.DoubleClick += new System.EventHandler(this.gridViewResources_DoubleClick);
			// 
			// gridColumn1
			// 
			resources.ApplyResources(this.gridColumn1, "gridColumn1");
			this.gridColumn1.FieldName = "ResourceString";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.OptionsColumn.AllowEdit = false;
			// 
			// gridColumn3
			// 
			resources.ApplyResources(this.gridColumn3, "gridColumn3");
			this.gridColumn3.ColumnEdit = this.repositoryItemSpinEdit5;
			this.gridColumn3.DisplayFormat.FormatString = "f1";
			this.gridColumn3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn3.FieldName = "DesignQuantity";
			this.gridColumn3.Name = "gridColumn3";
			// 
			// repositoryItemSpinEdit5
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit5, "repositoryItemSpinEdit5");
			this.repositoryItemSpinEdit5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit5.Buttons"))))});
			this.repositoryItemSpinEdit5.DisplayFormat.FormatString = "f1";
			this.repositoryItemSpinEdit5.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.repositoryItemSpinEdit5.EditFormat.FormatString = "f1";
			this.repositoryItemSpinEdit5.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.repositoryItemSpinEdit5.Name = "repositoryItemSpinEdit5";
			// 
			// gridColumn2
			// 
			resources.ApplyResources(this.gridColumn2, "gridColumn2");
			this.gridColumn2.ColumnEdit = this.repositoryItemSpinEdit4;
			this.gridColumn2.FieldName = "Quantity";
			this.gridColumn2.Name = "gridColumn2";
			this.gridColumn2.Tag = "MEASURE";
			// 
			// repositoryItemSpinEdit4
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit4, "repositoryItemSpinEdit4");
			this.repositoryItemSpinEdit4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit4.Buttons"))))});
			this.repositoryItemSpinEdit4.DisplayFormat.FormatString = "f1";
			this.repositoryItemSpinEdit4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.repositoryItemSpinEdit4.EditFormat.FormatString = "f1";
			this.repositoryItemSpinEdit4.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.repositoryItemSpinEdit4.Name = "repositoryItemSpinEdit4";
			// 
			// panelControl6
			// 
			this.panelControl6.Controls.Add(this.btnAddProduct);
			this.panelControl6.Controls.Add(this.btnPopulate);
			this.panelControl6.Controls.Add(this.btnDeleteResource);
			resources.ApplyResources(this.panelControl6, "panelControl6");
			this.panelControl6.Name = "panelControl6";
			// 
			// btnAddProduct
			// 
			resources.ApplyResources(this.btnAddProduct, "btnAddProduct");
			this.btnAddProduct.Name = "btnAddProduct";
			this.btnAddProduct.Click += new System.EventHandler(this.btnAddProduct_Click);
			// 
			// btnPopulate
			// 
			resources.ApplyResources(this.btnPopulate, "btnPopulate");
			this.btnPopulate.Name = "btnPopulate";
			this.btnPopulate.Click += new System.EventHandler(this.btnPopulate_Click);
			// 
			// btnDeleteResource
			// 
			resources.ApplyResources(this.btnDeleteResource, "btnDeleteResource");
			this.btnDeleteResource.Name = "btnDeleteResource";
			this.btnDeleteResource.Click += new System.EventHandler(this.btnDeleteResource_Click);
			// 
			// frmBlastOutcomesDlg
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.xtraTabControl1);
			this.Controls.Add(this.panelControl1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBlastOutcomesDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmBlastOutcomesDlg_FormClosing);
			this.Load += new System.EventHandler(this.frmBlastOutcomesDlg_Load);
			this.Shown += new System.EventHandler(this.frmBlastOutcomesDlg_Shown);
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
			this.xtraTabControl1.ResumeLayout(false);
			this.TSHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
			this.panelControl3.ResumeLayout(false);
			this.panelControl3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textDescriptor2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textDescriptor1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEditFinishLoading.Properties.CalendarTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEditFinishLoading.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEditStartLoading.Properties.CalendarTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEditStartLoading.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditOrderNo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditShotFirer.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEditBlastDate.Properties.CalendarTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEditBlastDate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editEngineer.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditRockType.Properties)).EndInit();
			this.TSBlastDesign.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
			this.panelControl4.ResumeLayout(false);
			this.panelControl4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEditDrillMetresAct.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditDrillMetres.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditMICAct.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditBlastholesAct.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditBlastVolumeAct.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditPowderFactorAct.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditStemmingAct.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditMIC.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditBlastholes.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditBlastVolume.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditPowderFactor.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditStemming.Properties)).EndInit();
			this.TSProducts.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControlResources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewResources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl6)).EndInit();
			this.panelControl6.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
		private DevExpress.XtraTab.XtraTabPage TSHeader;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.TextEdit textEditRockType;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.TextEdit textEditShotFirer;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.TextEdit textEditOrderNo;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraTab.XtraTabPage TSBlastDesign;
		private DevExpress.XtraEditors.LabelControl labelStemmingUnits;
		private DevExpress.XtraEditors.SpinEdit spinEditStemming;
		private DevExpress.XtraEditors.LabelControl labelControl40;
		private DevExpress.XtraEditors.SpinEdit spinEditBlastholes;
		private DevExpress.XtraEditors.LabelControl labelControl35;
		private DevExpress.XtraEditors.DateEdit dateEditBlastDate;
		private DevExpress.XtraTab.XtraTabPage TSProducts;
		private DevExpress.XtraEditors.SimpleButton btnDeleteResource;
		private DevExpress.XtraGrid.GridControl gridControlResources;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewResources;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
		private DevExpress.XtraEditors.SimpleButton btnPopulate;
		private DevExpress.XtraEditors.TextEdit editEngineer;
		private DevExpress.XtraEditors.LabelControl labelControl19;
		private DevExpress.XtraEditors.DateEdit dateEditFinishLoading;
		private DevExpress.XtraEditors.LabelControl labelControl21;
		private DevExpress.XtraEditors.DateEdit dateEditStartLoading;
		private DevExpress.XtraEditors.LabelControl labelControl20;
		private DevExpress.XtraEditors.LabelControl labelBlastVolumeUnits;
		private DevExpress.XtraEditors.SpinEdit spinEditBlastVolume;
		private DevExpress.XtraEditors.LabelControl labelControl43;
		private DevExpress.XtraEditors.LabelControl labelPowderFactorUnits;
		private DevExpress.XtraEditors.SpinEdit spinEditPowderFactor;
		private DevExpress.XtraEditors.LabelControl labelControl25;
		private DevExpress.XtraEditors.LabelControl labelUnitsMIC;
		private DevExpress.XtraEditors.SpinEdit spinEditMIC;
		private DevExpress.XtraEditors.LabelControl labelMIC;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit4;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit5;
		private DevExpress.XtraEditors.PanelControl panelControl3;
		private DevExpress.XtraEditors.PanelControl panelControl4;
		private DevExpress.XtraEditors.LabelControl labelControl53;
		private DevExpress.XtraEditors.LabelControl labelControl52;
		private DevExpress.XtraEditors.LabelControl labelUnitsMICAct;
		private DevExpress.XtraEditors.SpinEdit spinEditMICAct;
		private DevExpress.XtraEditors.LabelControl labelBlastVolumeUnitsAct;
		private DevExpress.XtraEditors.SpinEdit spinEditBlastholesAct;
		private DevExpress.XtraEditors.SpinEdit spinEditBlastVolumeAct;
		private DevExpress.XtraEditors.LabelControl labelPowderFactorUnitsAct;
		private DevExpress.XtraEditors.SpinEdit spinEditPowderFactorAct;
		private DevExpress.XtraEditors.SpinEdit spinEditStemmingAct;
		private DevExpress.XtraEditors.LabelControl labelStemmingUnitsAct;
		private DevExpress.XtraEditors.LabelControl labelDrillMetresUnitsAct;
		private DevExpress.XtraEditors.SpinEdit spinEditDrillMetresAct;
		private DevExpress.XtraEditors.LabelControl labelDrillMetresUnits;
		private DevExpress.XtraEditors.SpinEdit spinEditDrillMetres;
		private DevExpress.XtraEditors.LabelControl labelControl56;
		private DevExpress.XtraEditors.PanelControl panelControl6;
		private DevExpress.XtraEditors.TextEdit textDescriptor2;
		private DevExpress.XtraEditors.LabelControl labelControl50;
		private DevExpress.XtraEditors.TextEdit textDescriptor1;
		private DevExpress.XtraEditors.LabelControl labelControl49;
		private DevExpress.XtraEditors.SimpleButton btnAddProduct;
	}
}
