namespace Galmevo.SPUground.Forms
{
	partial class frmEditTieDlg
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditTieDlg));
			this.btnApply = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.editDelay = new Galmevo.WinForms.ucGroupSpinEdit();
			this.rgpBend = new DevExpress.XtraEditors.RadioGroup();
			this.btnBendMixed = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.cbxSelector = new Galmevo.WinForms.ucGroupComboEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.btnMore = new DevExpress.XtraEditors.SimpleButton();
			this.labelUnProgrammed = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.rgpBend.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// btnApply
			// 
			resources.ApplyResources(this.btnApply, "btnApply");
			this.btnApply.Name = "btnApply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.Options.UseTextOptions = true;
			this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// editDelay
			// 
			this.editDelay.AngleValue = 0D;
			this.editDelay.DirectValue = 0D;
			this.editDelay.DrillAngleValue = 0D;
			resources.ApplyResources(this.editDelay, "editDelay");
			this.editDelay.Mixed = false;
			this.editDelay.Name = "editDelay";
			this.editDelay.ReadOnly = false;
			this.editDelay.Tag = "EBSDELAY_TIME";
			this.editDelay.Value = 0D;
			this.editDelay.ValueChanged += new System.EventHandler(this.editDelay_ValueChanged);
			// 
			// rgpBend
			// 
			resources.ApplyResources(this.rgpBend, "rgpBend");
			this.rgpBend.Name = "rgpBend";
			this.rgpBend.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpBend.Properties.Items"), resources.GetString("rgpBend.Properties.Items1")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpBend.Properties.Items2"), resources.GetString("rgpBend.Properties.Items3")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpBend.Properties.Items4"), resources.GetString("rgpBend.Properties.Items5"))});
			// 
			// btnBendMixed
			// 
			resources.ApplyResources(this.btnBendMixed, "btnBendMixed");
			this.btnBendMixed.Name = "btnBendMixed";
			this.btnBendMixed.Click += new System.EventHandler(this.btnBendMixed_Click);
			// 
			// labelControl2
			// 
			this.labelControl2.Appearance.Options.UseTextOptions = true;
			this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// cbxSelector
			// 
			resources.ApplyResources(this.cbxSelector, "cbxSelector");
			this.cbxSelector.Mixed = false;
			this.cbxSelector.Name = "cbxSelector";
			this.cbxSelector.ValueChanged += new System.EventHandler(this.cbxSelector_ValueChanged);
			// 
			// labelControl3
			// 
			this.labelControl3.Appearance.Options.UseTextOptions = true;
			this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// btnMore
			// 
			resources.ApplyResources(this.btnMore, "btnMore");
			this.btnMore.Name = "btnMore";
			this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
			// 
			// labelUnProgrammed
			// 
			this.labelUnProgrammed.Appearance.Options.UseTextOptions = true;
			this.labelUnProgrammed.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelUnProgrammed, "labelUnProgrammed");
			this.labelUnProgrammed.Name = "labelUnProgrammed";
			// 
			// frmEditTieDlg
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.labelUnProgrammed);
			this.Controls.Add(this.btnMore);
			this.Controls.Add(this.labelControl3);
			this.Controls.Add(this.cbxSelector);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.btnBendMixed);
			this.Controls.Add(this.rgpBend);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.editDelay);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEditTieDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEditTieDlg_FormClosing);
			this.Load += new System.EventHandler(this.frmEditTieDlg_Load);
			this.Shown += new System.EventHandler(this.frmEditTieDlg_Shown);
			((System.ComponentModel.ISupportInitialize)(this.rgpBend.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		private DevExpress.XtraEditors.SimpleButton btnApply;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private Galmevo.WinForms.ucGroupSpinEdit editDelay;
		private DevExpress.XtraEditors.RadioGroup rgpBend;
		private DevExpress.XtraEditors.SimpleButton btnBendMixed;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private Galmevo.WinForms.ucGroupComboEdit cbxSelector;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.SimpleButton btnMore;
		private DevExpress.XtraEditors.LabelControl labelUnProgrammed;
	}
}
