namespace Galmevo.SPUground.Forms
{
	partial class frmEditHoleDlg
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditHoleDlg));
			Galmevo.EVLibrary.T3DVector t3DVector1 = new Galmevo.EVLibrary.T3DVector();
			Galmevo.EVLibrary.T3DVector t3DVector2 = new Galmevo.EVLibrary.T3DVector();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.labelUnitStr1 = new DevExpress.XtraEditors.LabelControl();
			this.editDiameter = new Galmevo.WinForms.ucGroupSpinEdit();
			this.labelControl26 = new DevExpress.XtraEditors.LabelControl();
			this.labTemplateName = new DevExpress.XtraEditors.LabelControl();
			this.loadingChart = new Galmevo.CommonDesign.Controls.LoadingChart(this.components);
			this.labelControl34 = new DevExpress.XtraEditors.LabelControl();
			this.btnEditLoading = new DevExpress.XtraEditors.SimpleButton();
			this.editUnchargedCollar = new Galmevo.WinForms.ucGroupSpinEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.cbxHoleType = new Galmevo.WinForms.ucGroupComboEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.checkIsWet = new Galmevo.WinForms.ucCheckEdit();
			this.editHoleID = new DevExpress.XtraEditors.TextEdit();
			this.ucCoordsEdit1 = new Galmevo.EVLibrary.Forms.ucCoordsEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
			this.TSHoleDetails = new DevExpress.XtraTab.XtraTabPage();
			this.btnClearDepthToWater = new DevExpress.XtraEditors.SimpleButton();
			this.labelUnitStr4 = new DevExpress.XtraEditors.LabelControl();
			this.editDepthToWater = new Galmevo.WinForms.ucGroupSpinEdit();
			this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.ucCoordsEdit2 = new Galmevo.EVLibrary.Forms.ucCoordsEdit();
			this.btnClearUnchargedCollar = new DevExpress.XtraEditors.SimpleButton();
			this.labelUnitStr2 = new DevExpress.XtraEditors.LabelControl();
			this.TSDrilling = new DevExpress.XtraTab.XtraTabPage();
			this.labelCannotEditDipDump = new DevExpress.XtraEditors.LabelControl();
			this.checkSpecifyDipAndDump = new DevExpress.XtraEditors.CheckEdit();
			this.checkSpecifyAngleBearing = new DevExpress.XtraEditors.CheckEdit();
			this.editHoleDump = new Galmevo.WinForms.ucGroupSpinEdit();
			this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
			this.editHoleDip = new Galmevo.WinForms.ucGroupSpinEdit();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.editHoleBearing = new Galmevo.WinForms.ucGroupSpinEdit();
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
			this.editHoleAngle = new Galmevo.WinForms.ucGroupSpinEdit();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.labelUnitStr3 = new DevExpress.XtraEditors.LabelControl();
			this.editHoleLength = new Galmevo.WinForms.ucGroupSpinEdit();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.loadingChart.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.editHoleID.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
			this.xtraTabControl1.SuspendLayout();
			this.TSHoleDetails.SuspendLayout();
			this.TSDrilling.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkSpecifyDipAndDump.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkSpecifyAngleBearing.Properties)).BeginInit();
			this.SuspendLayout();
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
			// labelUnitStr1
			// 
			resources.ApplyResources(this.labelUnitStr1, "labelUnitStr1");
			this.labelUnitStr1.Name = "labelUnitStr1";
			// 
			// editDiameter
			// 
			this.editDiameter.AngleValue = 0D;
			this.editDiameter.DirectValue = 0D;
			this.editDiameter.DrillAngleValue = 0D;
			resources.ApplyResources(this.editDiameter, "editDiameter");
			this.editDiameter.Mixed = false;
			this.editDiameter.Name = "editDiameter";
			this.editDiameter.Nullable = false;
			this.editDiameter.ReadOnly = false;
			this.editDiameter.Tag = "DIAMETER";
			this.editDiameter.Value = 0D;
			// 
			// labelControl26
			// 
			this.labelControl26.Appearance.Options.UseTextOptions = true;
			this.labelControl26.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			resources.ApplyResources(this.labelControl26, "labelControl26");
			this.labelControl26.Name = "labelControl26";
			// 
			// labTemplateName
			// 
			resources.ApplyResources(this.labTemplateName, "labTemplateName");
			this.labTemplateName.Name = "labTemplateName";
			// 
			// loadingChart
			// 
			resources.ApplyResources(this.loadingChart, "loadingChart");
			this.loadingChart.Controls.Add(this.labelControl34);
			this.loadingChart.DepthFromCollar = true;
			this.loadingChart.DepthPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Right;
			this.loadingChart.DrawUpholesInverted = false;
			this.loadingChart.ExplDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Center;
			this.loadingChart.HoleID = null;
			this.loadingChart.ISDataPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Left;
			this.loadingChart.Loading = null;
			this.loadingChart.Name = "loadingChart";
			this.loadingChart.Printing = false;
			this.loadingChart.Reporting = false;
			this.loadingChart.ShowDetNumber = false;
			this.loadingChart.ShowDiameter = true;
			this.loadingChart.ShowExpl = true;
			this.loadingChart.ShowHoleID = true;
			this.loadingChart.ShowInitiatorDepth = true;
			this.loadingChart.ShowIS = true;
			this.loadingChart.ShowWater = true;
			this.loadingChart.UngassedCollarPosition = Galmevo.CommonDesign.Controls.LoadDiaShowPosition.Right;
			this.loadingChart.WaterAmt = 0D;
			// 
			// labelControl34
			// 
			resources.ApplyResources(this.labelControl34, "labelControl34");
			this.labelControl34.Name = "labelControl34";
			// 
			// btnEditLoading
			// 
			resources.ApplyResources(this.btnEditLoading, "btnEditLoading");
			this.btnEditLoading.Name = "btnEditLoading";
			this.btnEditLoading.Click += new System.EventHandler(this.btnEditLoading_Click);
			// 
			// editUnchargedCollar
			// 
			this.editUnchargedCollar.AngleValue = 0D;
			this.editUnchargedCollar.DirectValue = 0D;
			this.editUnchargedCollar.DrillAngleValue = 0D;
			resources.ApplyResources(this.editUnchargedCollar, "editUnchargedCollar");
			this.editUnchargedCollar.Mixed = false;
			this.editUnchargedCollar.Name = "editUnchargedCollar";
			this.editUnchargedCollar.Nullable = true;
			this.editUnchargedCollar.ReadOnly = false;
			this.editUnchargedCollar.Tag = "HOLE_LENGTH";
			this.editUnchargedCollar.Value = 0D;
			// 
			// labelControl5
			// 
			this.labelControl5.Appearance.Options.UseTextOptions = true;
			this.labelControl5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// cbxHoleType
			// 
			resources.ApplyResources(this.cbxHoleType, "cbxHoleType");
			this.cbxHoleType.Mixed = false;
			this.cbxHoleType.Name = "cbxHoleType";
			this.cbxHoleType.ValueChanged += new System.EventHandler(this.cbxHoleType_ValueChanged);
			// 
			// labelControl4
			// 
			this.labelControl4.Appearance.Options.UseTextOptions = true;
			this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// labelControl3
			// 
			this.labelControl3.Appearance.Options.UseTextOptions = true;
			this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// checkIsWet
			// 
			resources.ApplyResources(this.checkIsWet, "checkIsWet");
			this.checkIsWet.Mixed = false;
			this.checkIsWet.Name = "checkIsWet";
			this.checkIsWet.Value = false;
			// 
			// editHoleID
			// 
			resources.ApplyResources(this.editHoleID, "editHoleID");
			this.editHoleID.Name = "editHoleID";
			// 
			// ucCoordsEdit1
			// 
			resources.ApplyResources(this.ucCoordsEdit1, "ucCoordsEdit1");
			t3DVector1.RealX = 0D;
			t3DVector1.RealY = 0D;
			t3DVector1.RealZ = 0D;
			t3DVector1.X = 0D;
			t3DVector1.Y = 0D;
			t3DVector1.Z = 0D;
			this.ucCoordsEdit1.Coords = t3DVector1;
			this.ucCoordsEdit1.Name = "ucCoordsEdit1";
			this.ucCoordsEdit1.X = 0D;
			this.ucCoordsEdit1.Y = 0D;
			this.ucCoordsEdit1.Z = 0D;
			// 
			// labelControl2
			// 
			this.labelControl2.Appearance.Options.UseTextOptions = true;
			this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.Options.UseTextOptions = true;
			this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// xtraTabControl1
			// 
			resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
			this.xtraTabControl1.Name = "xtraTabControl1";
			this.xtraTabControl1.SelectedTabPage = this.TSHoleDetails;
			this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this.TSHoleDetails,
			this.TSDrilling});
			// 
			// TSHoleDetails
			// 
			this.TSHoleDetails.Controls.Add(this.btnClearDepthToWater);
			this.TSHoleDetails.Controls.Add(this.labelUnitStr4);
			this.TSHoleDetails.Controls.Add(this.editDepthToWater);
			this.TSHoleDetails.Controls.Add(this.labelControl13);
			this.TSHoleDetails.Controls.Add(this.labelControl6);
			this.TSHoleDetails.Controls.Add(this.ucCoordsEdit2);
			this.TSHoleDetails.Controls.Add(this.btnClearUnchargedCollar);
			this.TSHoleDetails.Controls.Add(this.labelUnitStr2);
			this.TSHoleDetails.Controls.Add(this.labelControl1);
			this.TSHoleDetails.Controls.Add(this.labelControl2);
			this.TSHoleDetails.Controls.Add(this.ucCoordsEdit1);
			this.TSHoleDetails.Controls.Add(this.editHoleID);
			this.TSHoleDetails.Controls.Add(this.editUnchargedCollar);
			this.TSHoleDetails.Controls.Add(this.labelControl5);
			this.TSHoleDetails.Controls.Add(this.checkIsWet);
			this.TSHoleDetails.Controls.Add(this.cbxHoleType);
			this.TSHoleDetails.Controls.Add(this.labelControl3);
			this.TSHoleDetails.Controls.Add(this.labelControl4);
			this.TSHoleDetails.Name = "TSHoleDetails";
			resources.ApplyResources(this.TSHoleDetails, "TSHoleDetails");
			// 
			// btnClearDepthToWater
			// 
			resources.ApplyResources(this.btnClearDepthToWater, "btnClearDepthToWater");
			this.btnClearDepthToWater.Name = "btnClearDepthToWater";
			this.btnClearDepthToWater.Click += new System.EventHandler(this.btnClearDepthToWater_Click);
			// 
			// labelUnitStr4
			// 
			resources.ApplyResources(this.labelUnitStr4, "labelUnitStr4");
			this.labelUnitStr4.Name = "labelUnitStr4";
			// 
			// editDepthToWater
			// 
			this.editDepthToWater.AngleValue = 0D;
			this.editDepthToWater.DirectValue = 0D;
			this.editDepthToWater.DrillAngleValue = 0D;
			resources.ApplyResources(this.editDepthToWater, "editDepthToWater");
			this.editDepthToWater.Mixed = false;
			this.editDepthToWater.Name = "editDepthToWater";
			this.editDepthToWater.Nullable = true;
			this.editDepthToWater.ReadOnly = false;
			this.editDepthToWater.Tag = "HOLE_LENGTH";
			this.editDepthToWater.Value = 0D;
			this.editDepthToWater.ValueChanged += new System.EventHandler(this.editDepthToWater_ValueChanged);
			this.editDepthToWater.Load += new System.EventHandler(this.editDepthToWater_Load);
			// 
			// labelControl13
			// 
			this.labelControl13.Appearance.Options.UseTextOptions = true;
			this.labelControl13.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl13, "labelControl13");
			this.labelControl13.Name = "labelControl13";
			// 
			// labelControl6
			// 
			this.labelControl6.Appearance.Options.UseTextOptions = true;
			this.labelControl6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			// 
			// ucCoordsEdit2
			// 
			resources.ApplyResources(this.ucCoordsEdit2, "ucCoordsEdit2");
			t3DVector2.RealX = 0D;
			t3DVector2.RealY = 0D;
			t3DVector2.RealZ = 0D;
			t3DVector2.X = 0D;
			t3DVector2.Y = 0D;
			t3DVector2.Z = 0D;
			this.ucCoordsEdit2.Coords = t3DVector2;
			this.ucCoordsEdit2.Name = "ucCoordsEdit2";
			this.ucCoordsEdit2.X = 0D;
			this.ucCoordsEdit2.Y = 0D;
			this.ucCoordsEdit2.Z = 0D;
			// 
			// btnClearUnchargedCollar
			// 
			resources.ApplyResources(this.btnClearUnchargedCollar, "btnClearUnchargedCollar");
			this.btnClearUnchargedCollar.Name = "btnClearUnchargedCollar";
			this.btnClearUnchargedCollar.Click += new System.EventHandler(this.btnClearUnchargedCollar_Click);
			// 
			// labelUnitStr2
			// 
			resources.ApplyResources(this.labelUnitStr2, "labelUnitStr2");
			this.labelUnitStr2.Name = "labelUnitStr2";
			// 
			// TSDrilling
			// 
			this.TSDrilling.Controls.Add(this.labelCannotEditDipDump);
			this.TSDrilling.Controls.Add(this.checkSpecifyDipAndDump);
			this.TSDrilling.Controls.Add(this.checkSpecifyAngleBearing);
			this.TSDrilling.Controls.Add(this.editHoleDump);
			this.TSDrilling.Controls.Add(this.labelControl11);
			this.TSDrilling.Controls.Add(this.editHoleDip);
			this.TSDrilling.Controls.Add(this.labelControl10);
			this.TSDrilling.Controls.Add(this.editHoleBearing);
			this.TSDrilling.Controls.Add(this.labelControl9);
			this.TSDrilling.Controls.Add(this.editHoleAngle);
			this.TSDrilling.Controls.Add(this.labelControl8);
			this.TSDrilling.Controls.Add(this.labelUnitStr1);
			this.TSDrilling.Controls.Add(this.labelUnitStr3);
			this.TSDrilling.Controls.Add(this.editDiameter);
			this.TSDrilling.Controls.Add(this.editHoleLength);
			this.TSDrilling.Controls.Add(this.labelControl26);
			this.TSDrilling.Controls.Add(this.labelControl7);
			this.TSDrilling.Name = "TSDrilling";
			resources.ApplyResources(this.TSDrilling, "TSDrilling");
			// 
			// labelCannotEditDipDump
			// 
			this.labelCannotEditDipDump.Appearance.ForeColor = System.Drawing.Color.Maroon;
			this.labelCannotEditDipDump.Appearance.Options.UseForeColor = true;
			this.labelCannotEditDipDump.Appearance.Options.UseTextOptions = true;
			this.labelCannotEditDipDump.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelCannotEditDipDump.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			resources.ApplyResources(this.labelCannotEditDipDump, "labelCannotEditDipDump");
			this.labelCannotEditDipDump.Name = "labelCannotEditDipDump";
			// 
			// checkSpecifyDipAndDump
			// 
			resources.ApplyResources(this.checkSpecifyDipAndDump, "checkSpecifyDipAndDump");
			this.checkSpecifyDipAndDump.Name = "checkSpecifyDipAndDump";
			this.checkSpecifyDipAndDump.Properties.Caption = resources.GetString("checkSpecifyDipAndDump.Properties.Caption");
			this.checkSpecifyDipAndDump.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
			this.checkSpecifyDipAndDump.Properties.RadioGroupIndex = 2;
			this.checkSpecifyDipAndDump.TabStop = false;
			this.checkSpecifyDipAndDump.CheckedChanged += new System.EventHandler(this.checkSpecifyDipAndDump_CheckedChanged);
			// 
			// checkSpecifyAngleBearing
			// 
			resources.ApplyResources(this.checkSpecifyAngleBearing, "checkSpecifyAngleBearing");
			this.checkSpecifyAngleBearing.Name = "checkSpecifyAngleBearing";
			this.checkSpecifyAngleBearing.Properties.Caption = resources.GetString("checkSpecifyAngleBearing.Properties.Caption");
			this.checkSpecifyAngleBearing.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
			this.checkSpecifyAngleBearing.Properties.RadioGroupIndex = 2;
			this.checkSpecifyAngleBearing.CheckedChanged += new System.EventHandler(this.checkSpecifyAngleBearing_CheckedChanged);
			// 
			// editHoleDump
			// 
			this.editHoleDump.AngleValue = 0D;
			this.editHoleDump.DirectValue = 0D;
			this.editHoleDump.DrillAngleValue = 0D;
			resources.ApplyResources(this.editHoleDump, "editHoleDump");
			this.editHoleDump.Mixed = false;
			this.editHoleDump.Name = "editHoleDump";
			this.editHoleDump.Nullable = true;
			this.editHoleDump.ReadOnly = false;
			this.editHoleDump.Tag = "HOLE_LENGTH";
			this.editHoleDump.Value = 0D;
			// 
			// labelControl11
			// 
			this.labelControl11.Appearance.Options.UseTextOptions = true;
			this.labelControl11.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl11, "labelControl11");
			this.labelControl11.Name = "labelControl11";
			// 
			// editHoleDip
			// 
			this.editHoleDip.AngleValue = 0D;
			this.editHoleDip.DirectValue = 0D;
			this.editHoleDip.DrillAngleValue = 0D;
			resources.ApplyResources(this.editHoleDip, "editHoleDip");
			this.editHoleDip.Mixed = false;
			this.editHoleDip.Name = "editHoleDip";
			this.editHoleDip.Nullable = true;
			this.editHoleDip.ReadOnly = false;
			this.editHoleDip.Tag = "HOLE_LENGTH";
			this.editHoleDip.Value = 0D;
			// 
			// labelControl10
			// 
			this.labelControl10.Appearance.Options.UseTextOptions = true;
			this.labelControl10.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl10, "labelControl10");
			this.labelControl10.Name = "labelControl10";
			// 
			// editHoleBearing
			// 
			this.editHoleBearing.AngleValue = 0D;
			this.editHoleBearing.DirectValue = 0D;
			this.editHoleBearing.DrillAngleValue = 0D;
			resources.ApplyResources(this.editHoleBearing, "editHoleBearing");
			this.editHoleBearing.Mixed = false;
			this.editHoleBearing.Name = "editHoleBearing";
			this.editHoleBearing.Nullable = true;
			this.editHoleBearing.ReadOnly = false;
			this.editHoleBearing.Tag = "BEARING";
			this.editHoleBearing.Value = 0D;
			// 
			// labelControl9
			// 
			this.labelControl9.Appearance.Options.UseTextOptions = true;
			this.labelControl9.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl9, "labelControl9");
			this.labelControl9.Name = "labelControl9";
			// 
			// editHoleAngle
			// 
			this.editHoleAngle.AngleValue = 0D;
			this.editHoleAngle.DirectValue = 0D;
			this.editHoleAngle.DrillAngleValue = 0D;
			resources.ApplyResources(this.editHoleAngle, "editHoleAngle");
			this.editHoleAngle.Mixed = false;
			this.editHoleAngle.Name = "editHoleAngle";
			this.editHoleAngle.Nullable = true;
			this.editHoleAngle.ReadOnly = false;
			this.editHoleAngle.Tag = "TUN_HOLE_ANGLE_NEG";
			this.editHoleAngle.Value = 0D;
			// 
			// labelControl8
			// 
			this.labelControl8.Appearance.Options.UseTextOptions = true;
			this.labelControl8.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl8, "labelControl8");
			this.labelControl8.Name = "labelControl8";
			// 
			// labelUnitStr3
			// 
			resources.ApplyResources(this.labelUnitStr3, "labelUnitStr3");
			this.labelUnitStr3.Name = "labelUnitStr3";
			// 
			// editHoleLength
			// 
			this.editHoleLength.AngleValue = 0D;
			this.editHoleLength.DirectValue = 0D;
			this.editHoleLength.DrillAngleValue = 0D;
			resources.ApplyResources(this.editHoleLength, "editHoleLength");
			this.editHoleLength.Mixed = false;
			this.editHoleLength.Name = "editHoleLength";
			this.editHoleLength.Nullable = true;
			this.editHoleLength.ReadOnly = false;
			this.editHoleLength.Tag = "HOLE_LENGTH";
			this.editHoleLength.Value = 0D;
			// 
			// labelControl7
			// 
			this.labelControl7.Appearance.Options.UseTextOptions = true;
			this.labelControl7.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl7, "labelControl7");
			this.labelControl7.Name = "labelControl7";
			// 
			// frmEditHoleDlg
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.xtraTabControl1);
			this.Controls.Add(this.btnEditLoading);
			this.Controls.Add(this.loadingChart);
			this.Controls.Add(this.labTemplateName);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.IconOptions.ShowIcon = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEditHoleDlg";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEditHoleDlg_FormClosing);
			this.Load += new System.EventHandler(this.frmEditHoleDlg_Load);
			this.loadingChart.ResumeLayout(false);
			this.loadingChart.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.editHoleID.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
			this.xtraTabControl1.ResumeLayout(false);
			this.TSHoleDetails.ResumeLayout(false);
			this.TSHoleDetails.PerformLayout();
			this.TSDrilling.ResumeLayout(false);
			this.TSDrilling.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkSpecifyDipAndDump.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkSpecifyAngleBearing.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.LabelControl labTemplateName;
		private Galmevo.CommonDesign.Controls.LoadingChart loadingChart;
		private DevExpress.XtraEditors.SimpleButton btnEditLoading;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private Galmevo.EVLibrary.Forms.ucCoordsEdit ucCoordsEdit1;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.TextEdit editHoleID;
		private DevExpress.XtraEditors.LabelControl labelUnitStr1;
		private Galmevo.WinForms.ucGroupSpinEdit editDiameter;
		private DevExpress.XtraEditors.LabelControl labelControl26;
		private DevExpress.XtraEditors.LabelControl labelControl34;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private Galmevo.WinForms.ucCheckEdit checkIsWet;
		private Galmevo.WinForms.ucGroupComboEdit cbxHoleType;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private Galmevo.WinForms.ucGroupSpinEdit editUnchargedCollar;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
		private DevExpress.XtraTab.XtraTabPage TSHoleDetails;
		private DevExpress.XtraEditors.SimpleButton btnClearUnchargedCollar;
		private DevExpress.XtraEditors.LabelControl labelUnitStr2;
		private DevExpress.XtraTab.XtraTabPage TSDrilling;
		private DevExpress.XtraEditors.LabelControl labelUnitStr3;
		private Galmevo.WinForms.ucGroupSpinEdit editHoleLength;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private Galmevo.EVLibrary.Forms.ucCoordsEdit ucCoordsEdit2;
		private Galmevo.WinForms.ucGroupSpinEdit editHoleDump;
		private DevExpress.XtraEditors.LabelControl labelControl11;
		private Galmevo.WinForms.ucGroupSpinEdit editHoleDip;
		private DevExpress.XtraEditors.LabelControl labelControl10;
		private Galmevo.WinForms.ucGroupSpinEdit editHoleBearing;
		private DevExpress.XtraEditors.LabelControl labelControl9;
		private Galmevo.WinForms.ucGroupSpinEdit editHoleAngle;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.CheckEdit checkSpecifyDipAndDump;
		private DevExpress.XtraEditors.CheckEdit checkSpecifyAngleBearing;
		private DevExpress.XtraEditors.LabelControl labelCannotEditDipDump;
		private DevExpress.XtraEditors.SimpleButton btnClearDepthToWater;
		private DevExpress.XtraEditors.LabelControl labelUnitStr4;
		private Galmevo.WinForms.ucGroupSpinEdit editDepthToWater;
		private DevExpress.XtraEditors.LabelControl labelControl13;
	}
}
