/*
 * Dialog that asks whether to export the selected holes or all of them, and in which format, then
 * passes the choice to SPExportSyronoSurpac. The static Execute creates, shows and disposes the
 * form. Load restores the dialog's saved layout through the preferences manager, FormClosing saves
 * it, and Shown reports the view to analytics.
 */
using System;
using System.Windows.Forms;

using Galmevo.SPUground.Classes;
using SHOTPlus.Services;

#pragma warning disable IDE1006

namespace Galmevo.SPUground.Exports
{
	/// <summary>
	/// Dialog choosing which holes to export to Surpac and in which format.
	/// </summary>
	public class frmExportSurpacDlg : DevExpress.XtraEditors.XtraForm, Calnoza.WinForms.IFormTranslationCheck
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.RadioGroup rgpItems;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.RadioGroup radioFormat;

		private Calnoza.WinForms.UserInterfacePrefsMgr _UIPrefs;

		public static bool Execute(IWin32Window parent, SPUGBlast blast)
		{
			using (frmExportSurpacDlg frm = new frmExportSurpacDlg() )
			{
                if (frm.ShowDialog(parent) == DialogResult.OK)
                {
                    // The format group holds one item, so index 0 is its only export choice;
                    // rgpItems index 1 means all holes, and any other index means only selected
                    // holes.
                    if (frm.radioFormat.SelectedIndex == 0)
                    {
                        SPExportSyronoSurpac.Execute(parent, blast, (frm.rgpItems.SelectedIndex == 1));
                    }
                    // True is returned on OK even if the save dialog opened by the export is then
                    // cancelled.
                    return true;
                }
                return false;
			}
		}

		public frmExportSurpacDlg()
		{
			InitializeComponent();
			_UIPrefs = new Calnoza.WinForms.UserInterfacePrefsMgr(this);
		}

		public int GetNumTranslationViews() { return 1; }
		/// <summary>
		/// The view number is ignored, matching the single view reported by GetNumTranslationViews.
		/// </summary>
		public void ShowTranslationView(int view) { this.Show(); }

		private void frmAllOrSelectedDlg_Load(object sender, EventArgs e)
		{
			_UIPrefs.RememberForm(Calnoza.WinForms.UIPrefsFormResize.Dialogs);
		}

        private void frmExportSurpacDlg_Shown(object sender, EventArgs e)
        {
            AnalyticsService.Instance.TrackFormView(this);
        }

        private void frmAllOrSelectedDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			_UIPrefs.Save();
		}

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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExportSurpacDlg));
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.rgpItems = new DevExpress.XtraEditors.RadioGroup();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.radioFormat = new DevExpress.XtraEditors.RadioGroup();
			((System.ComponentModel.ISupportInitialize)(this.rgpItems.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radioFormat.Properties)).BeginInit();
			this.SuspendLayout();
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
			// rgpItems
			// 
			resources.ApplyResources(this.rgpItems, "rgpItems");
			this.rgpItems.Name = "rgpItems";
			this.rgpItems.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("rgpItems.Properties.Appearance.BackColor")));
			this.rgpItems.Properties.Appearance.Options.UseBackColor = true;
			this.rgpItems.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpItems.Properties.Items"), resources.GetString("rgpItems.Properties.Items1")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpItems.Properties.Items2"), resources.GetString("rgpItems.Properties.Items3"))});
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this.radioFormat);
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Name = "groupControl1";
			// 
			// radioFormat
			// 
			resources.ApplyResources(this.radioFormat, "radioFormat");
			this.radioFormat.Name = "radioFormat";
			this.radioFormat.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioFormat.Properties.Appearance.BackColor")));
			this.radioFormat.Properties.Appearance.Options.UseBackColor = true;
			this.radioFormat.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioFormat.Properties.Items"), resources.GetString("radioFormat.Properties.Items1"))});
			// 
			// frmExportSurpacDlg
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.groupControl1);
			this.Controls.Add(this.rgpItems);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmExportSurpacDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAllOrSelectedDlg_FormClosing);
			this.Load += new System.EventHandler(this.frmAllOrSelectedDlg_Load);
			this.Shown += new System.EventHandler(this.frmExportSurpacDlg_Shown);
			((System.ComponentModel.ISupportInitialize)(this.rgpItems.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.radioFormat.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
