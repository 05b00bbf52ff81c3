namespace Galmevo.SPUground.Forms
{
    partial class frmScalePrintingNewDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScalePrintingNewDlg));
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnPreview = new DevExpress.XtraEditors.SimpleButton();
            this.radioScale = new DevExpress.XtraEditors.RadioGroup();
            this.spinCustomScale = new DevExpress.XtraEditors.SpinEdit();
            this.checkBlackAndWhite = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.spinTextSize = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.comboPaperSize = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.rgpLandscape = new DevExpress.XtraEditors.RadioGroup();
            this.chkShowLogos = new DevExpress.XtraEditors.CheckEdit();
            this.rgbTitles = new DevExpress.XtraEditors.RadioGroup();
            this.checkAllPaperSizes = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.btnPrintPDF = new DevExpress.XtraEditors.SimpleButton();
            this.btnPrintLogos = new DevExpress.XtraEditors.SimpleButton();
            this.btnPrintTitles = new DevExpress.XtraEditors.SimpleButton();
            this.labelNoPrintersInstalled = new DevExpress.XtraEditors.LabelControl();
            this.btnPageSettings = new DevExpress.XtraEditors.SimpleButton();
            this.btnPrinterSettings = new DevExpress.XtraEditors.SimpleButton();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            ((System.ComponentModel.ISupportInitialize)(this.radioScale.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinCustomScale.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBlackAndWhite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinTextSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPaperSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rgpLandscape.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowLogos.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgbTitles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAllPaperSizes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnPreview
            // 
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // radioScale
            // 
            resources.ApplyResources(this.radioScale, "radioScale");
            this.radioScale.Name = "radioScale";
            this.radioScale.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioScale.Properties.Appearance.Options.UseBackColor = true;
            this.radioScale.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioScale.Properties.Items"), resources.GetString("radioScale.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioScale.Properties.Items2"), resources.GetString("radioScale.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioScale.Properties.Items4"), resources.GetString("radioScale.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioScale.Properties.Items6"), resources.GetString("radioScale.Properties.Items7")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioScale.Properties.Items8"), resources.GetString("radioScale.Properties.Items9")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioScale.Properties.Items10"), resources.GetString("radioScale.Properties.Items11")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetString("radioScale.Properties.Items12"))), resources.GetString("radioScale.Properties.Items13"))});
            this.radioScale.SelectedIndexChanged += new System.EventHandler(this.radioScale_SelectedIndexChanged);
            // 
            // spinCustomScale
            // 
            resources.ApplyResources(this.spinCustomScale, "spinCustomScale");
            this.spinCustomScale.Name = "spinCustomScale";
            this.spinCustomScale.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinCustomScale.Properties.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinCustomScale.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.spinCustomScale.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // checkBlackAndWhite
            // 
            resources.ApplyResources(this.checkBlackAndWhite, "checkBlackAndWhite");
            this.checkBlackAndWhite.Name = "checkBlackAndWhite";
            this.checkBlackAndWhite.Properties.Caption = resources.GetString("checkBlackAndWhite.Properties.Caption");
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // spinTextSize
            // 
            resources.ApplyResources(this.spinTextSize, "spinTextSize");
            this.spinTextSize.Name = "spinTextSize";
            this.spinTextSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinTextSize.Properties.IsFloatValue = false;
            this.spinTextSize.Properties.Mask.EditMask = resources.GetString("spinTextSize.Properties.Mask.EditMask");
            this.spinTextSize.Properties.MaxValue = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.spinTextSize.Properties.MinValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spinTextSize.EditValueChanged += new System.EventHandler(this.spinTextSize_EditValueChanged);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // comboPaperSize
            // 
            resources.ApplyResources(this.comboPaperSize, "comboPaperSize");
            this.comboPaperSize.Name = "comboPaperSize";
            this.comboPaperSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboPaperSize.Properties.Buttons"))))});
            this.comboPaperSize.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboPaperSize.SelectedIndexChanged += new System.EventHandler(this.comboPaperSize_SelectedIndexChanged);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.rgpLandscape);
            this.groupControl1.Controls.Add(this.chkShowLogos);
            this.groupControl1.Controls.Add(this.rgbTitles);
            this.groupControl1.Controls.Add(this.checkBlackAndWhite);
            this.groupControl1.Controls.Add(this.labelControl1);
            this.groupControl1.Controls.Add(this.spinTextSize);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // rgpLandscape
            // 
            resources.ApplyResources(this.rgpLandscape, "rgpLandscape");
            this.rgpLandscape.Name = "rgpLandscape";
            this.rgpLandscape.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgpLandscape.Properties.Appearance.Options.UseBackColor = true;
            this.rgpLandscape.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpLandscape.Properties.Items"), resources.GetString("rgpLandscape.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpLandscape.Properties.Items2"), resources.GetString("rgpLandscape.Properties.Items3"))});
            this.rgpLandscape.SelectedIndexChanged += new System.EventHandler(this.rgpLandscape_SelectedIndexChanged);
            // 
            // chkShowLogos
            // 
            resources.ApplyResources(this.chkShowLogos, "chkShowLogos");
            this.chkShowLogos.Name = "chkShowLogos";
            this.chkShowLogos.Properties.Caption = resources.GetString("chkShowLogos.Properties.Caption");
            this.chkShowLogos.CheckedChanged += new System.EventHandler(this.chkShowLogos_CheckedChanged);
            // 
            // rgbTitles
            // 
            resources.ApplyResources(this.rgbTitles, "rgbTitles");
            this.rgbTitles.Name = "rgbTitles";
            this.rgbTitles.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgbTitles.Properties.Appearance.Options.UseBackColor = true;
            this.rgbTitles.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgbTitles.Properties.Items"), resources.GetString("rgbTitles.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgbTitles.Properties.Items2"), resources.GetString("rgbTitles.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgbTitles.Properties.Items4"), resources.GetString("rgbTitles.Properties.Items5"))});
            this.rgbTitles.SelectedIndexChanged += new System.EventHandler(this.rgbTitles_SelectedIndexChanged);
            // 
            // checkAllPaperSizes
            // 
            resources.ApplyResources(this.checkAllPaperSizes, "checkAllPaperSizes");
            this.checkAllPaperSizes.Name = "checkAllPaperSizes";
            this.checkAllPaperSizes.Properties.Caption = resources.GetString("checkAllPaperSizes.Properties.Caption");
            this.checkAllPaperSizes.CheckedChanged += new System.EventHandler(this.checkAllPaperSizes_CheckedChanged);
            // 
            // groupControl2
            // 
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.Controls.Add(this.spinCustomScale);
            this.groupControl2.Controls.Add(this.radioScale);
            this.groupControl2.Name = "groupControl2";
            // 
            // btnPrintPDF
            // 
            resources.ApplyResources(this.btnPrintPDF, "btnPrintPDF");
            this.btnPrintPDF.Name = "btnPrintPDF";
            this.btnPrintPDF.Click += new System.EventHandler(this.btnPrintPDF_Click);
            // 
            // btnPrintLogos
            // 
            resources.ApplyResources(this.btnPrintLogos, "btnPrintLogos");
            this.btnPrintLogos.Name = "btnPrintLogos";
            this.btnPrintLogos.Click += new System.EventHandler(this.btnPrintLogos_Click);
            // 
            // btnPrintTitles
            // 
            resources.ApplyResources(this.btnPrintTitles, "btnPrintTitles");
            this.btnPrintTitles.Name = "btnPrintTitles";
            this.btnPrintTitles.Click += new System.EventHandler(this.btnPrintSettings_Click);
            // 
            // labelNoPrintersInstalled
            // 
            resources.ApplyResources(this.labelNoPrintersInstalled, "labelNoPrintersInstalled");
            this.labelNoPrintersInstalled.Appearance.ForeColor = System.Drawing.Color.Maroon;
            this.labelNoPrintersInstalled.Appearance.Options.UseForeColor = true;
            this.labelNoPrintersInstalled.Appearance.Options.UseTextOptions = true;
            this.labelNoPrintersInstalled.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelNoPrintersInstalled.Name = "labelNoPrintersInstalled";
            // 
            // btnPageSettings
            // 
            resources.ApplyResources(this.btnPageSettings, "btnPageSettings");
            this.btnPageSettings.Name = "btnPageSettings";
            this.btnPageSettings.Click += new System.EventHandler(this.btnPageSettings_Click);
            // 
            // btnPrinterSettings
            // 
            resources.ApplyResources(this.btnPrinterSettings, "btnPrinterSettings");
            this.btnPrinterSettings.Name = "btnPrinterSettings";
            this.btnPrinterSettings.Click += new System.EventHandler(this.btnPrinterSettings_Click);
            // 
            // printDialog
            // 
            this.printDialog.UseEXDialog = true;
            // 
            // frmScalePrintingNewDlg
            // 
            this.AcceptButton = this.btnPreview;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnPrinterSettings);
            this.Controls.Add(this.btnPageSettings);
            this.Controls.Add(this.checkAllPaperSizes);
            this.Controls.Add(this.labelNoPrintersInstalled);
            this.Controls.Add(this.btnPrintTitles);
            this.Controls.Add(this.comboPaperSize);
            this.Controls.Add(this.btnPrintLogos);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.btnPrintPDF);
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmScalePrintingNewDlg";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmScalePrintingDlg_FormClosing);
            this.Load += new System.EventHandler(this.frmScalePrintingDlg_Load);
            this.Shown += new System.EventHandler(this.frmScalePrintingDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.radioScale.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinCustomScale.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBlackAndWhite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinTextSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPaperSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rgpLandscape.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowLogos.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgbTitles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAllPaperSizes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnPreview;
        private DevExpress.XtraEditors.RadioGroup radioScale;
        private DevExpress.XtraEditors.SpinEdit spinCustomScale;
        private DevExpress.XtraEditors.CheckEdit checkBlackAndWhite;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinTextSize;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.ComboBoxEdit comboPaperSize;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.SimpleButton btnPrintPDF;
        private DevExpress.XtraEditors.SimpleButton btnPrintLogos;
        private DevExpress.XtraEditors.SimpleButton btnPrintTitles;
        private DevExpress.XtraEditors.CheckEdit checkAllPaperSizes;
        private DevExpress.XtraEditors.LabelControl labelNoPrintersInstalled;
        private DevExpress.XtraEditors.CheckEdit chkShowLogos;
        private DevExpress.XtraEditors.RadioGroup rgpLandscape;
        private DevExpress.XtraEditors.RadioGroup rgbTitles;
        private DevExpress.XtraEditors.SimpleButton btnPageSettings;
        private DevExpress.XtraEditors.SimpleButton btnPrinterSettings;
        private System.Windows.Forms.PrintDialog printDialog;
    }
}
