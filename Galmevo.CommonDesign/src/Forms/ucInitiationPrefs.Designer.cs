using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign.Properties;

namespace Galmevo.CommonDesign.Forms
{
	public class ucInitiationPrefs : DevExpress.XtraEditors.XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
	{
		private DesignData _Settings = null;

		private IContainer components = null;

		private DevExpress.XtraEditors.LabelControl labelHeading;
		private DevExpress.XtraEditors.CheckEdit chkAutoTieFlip;
		private DevExpress.XtraEditors.CheckEdit chkConnectMultiple;
		private DevExpress.XtraEditors.CheckEdit chkColorTies;
		private DevExpress.XtraEditors.CheckEdit checkDisplayNominalTimesOnly;
		private DevExpress.XtraEditors.CheckEdit checkFirstInholeTimeOnly;
        private CheckEdit chkAutoConnect;
        private CheckEdit checkDisplayInholeTimesAtCollar;

		public ucInitiationPrefs() { InitializeComponent(); }

		private void ucInitiationPrefs_Load(object sender, EventArgs e)
		{
			if (_Settings == null)
				labelHeading.Text += " " + StrResources.stForNewBlasts;
            
			chkAutoConnect.Visible = true;
			UpdateEnableState();
		}

		private void SetControlValues()
		{
			if (_Settings == null)
			{
				chkAutoTieFlip.Checked = PreferenceMgr.UserData.asBool("DefaultValues/AutoFlipTies", true);
				chkConnectMultiple.Checked = PreferenceMgr.UserData.asBool("DefaultValues/AllowMultiTieConnect", true);
				chkAutoConnect.Checked = PreferenceMgr.UserData.asBool("DefaultValues/AutoTieConnect", true);
				chkColorTies.Checked = PreferenceMgr.UserData.asBool("DefaultValues/UseColorTies", true);
				checkDisplayNominalTimesOnly.Checked = PreferenceMgr.UserData.asBool("SPDesignData/UseNomTimesOnly", false);
				checkFirstInholeTimeOnly.Checked = PreferenceMgr.UserData.asBool("SPDesignData/ShowFirstTimeOnly", false);
				checkDisplayInholeTimesAtCollar.Checked =
					PreferenceMgr.UserData.asBool("SPDesignData/ShowInholeTimesAtCollar", false);

			}
			else
			{
				chkAutoTieFlip.Checked = BlastContext.Context.SPDefaultValues.AutoFlipTies;
				chkConnectMultiple.Checked = BlastContext.Context.SPDefaultValues.AllowMultiTieConnect;
				chkAutoConnect.Checked = BlastContext.Context.SPDefaultValues.AutoTieConnect;
				chkColorTies.Checked = BlastContext.Context.SPDefaultValues.UseColorTies;
				checkDisplayNominalTimesOnly.Checked = BlastContext.Context.SPDesignData.UseNomTimesOnly;
				checkFirstInholeTimeOnly.Checked = BlastContext.Context.SPDesignData.ShowFirstTimeOnly;
				checkDisplayInholeTimesAtCollar.Checked = BlastContext.Context.SPDesignData.ShowInholeTimesAtCollar;
			}
			
			UpdateEnableState();
		}

		private void GetControlValues()
		{
			if (_Settings == null)
			{
				PreferenceMgr.UserData.SetValue("DefaultValues/AutoFlipTies", chkAutoTieFlip.Checked);
				PreferenceMgr.UserData.SetValue("DefaultValues/AllowMultiTieConnect", chkConnectMultiple.Checked);
				PreferenceMgr.UserData.SetValue("DefaultValues/AutoTieConnect", chkAutoConnect.Checked);
				PreferenceMgr.UserData.SetValue("DefaultValues/UseColorTies", chkColorTies.Checked);
				PreferenceMgr.UserData.SetValue("SPDesignData/UseNomTimesOnly", checkDisplayNominalTimesOnly.Checked);
				PreferenceMgr.UserData.SetValue("SPDesignData/ShowFirstTimeOnly", checkFirstInholeTimeOnly.Checked);
				PreferenceMgr.UserData.SetValue("SPDesignData/ShowInholeTimesAtCollar", checkDisplayInholeTimesAtCollar.Checked);
			}
			else
			{
				BlastContext.Context.SPDefaultValues.AutoFlipTies = chkAutoTieFlip.Checked;
				BlastContext.Context.SPDefaultValues.AllowMultiTieConnect = chkConnectMultiple.Checked;
				BlastContext.Context.SPDefaultValues.AutoTieConnect = chkAutoConnect.Checked;
				BlastContext.Context.SPDefaultValues.UseColorTies = chkColorTies.Checked;
				BlastContext.Context.SPDesignData.UseNomTimesOnly = checkDisplayNominalTimesOnly.Checked;
				BlastContext.Context.SPDesignData.ShowFirstTimeOnly = checkFirstInholeTimeOnly.Checked;
				BlastContext.Context.SPDesignData.ShowInholeTimesAtCollar = checkDisplayInholeTimesAtCollar.Checked;
			}
		}

		public string GetSettingsCaption()
		{
			return StrResources.stInitiation;
		}

		public bool AcceptChanges(ref bool restartRequired)
		{
			GetControlValues();
			return true;
		}

		public void SetDataContainer(object dataContainer)
		{
			_Settings = dataContainer as DesignData;
			SetControlValues();
		}

		public bool ProgramOnly()
		{
			return false;
		}

		public void CopyFromProgramSettings()
		{
			chkAutoTieFlip.Checked = PreferenceMgr.UserData.asBool("DefaultValues/AutoFlipTies", true);
			chkConnectMultiple.Checked = PreferenceMgr.UserData.asBool("DefaultValues/AllowMultiTieConnect", true);
			chkAutoConnect.Checked = PreferenceMgr.UserData.asBool("DefaultValues/AutoTieConnect", true);
			chkColorTies.Checked = PreferenceMgr.UserData.asBool("DefaultValues/UseColorTies", true);
			checkDisplayNominalTimesOnly.Checked = PreferenceMgr.UserData.asBool("SPDesignData/UseNomTimesOnly", false);
			checkFirstInholeTimeOnly.Checked = PreferenceMgr.UserData.asBool("SPDesignData/ShowFirstTimeOnly", false);
			checkDisplayInholeTimesAtCollar.Checked =
				PreferenceMgr.UserData.asBool("SPDesignData/ShowInholeTimesAtCollar", false);
			UpdateEnableState();
		}

		#region IucTranslationCheck Members

		public int GetNumTranslationViews()
		{
			return 1;
		}

		public void ShowTranslationView(int view)
		{
		}

		#endregion

		private void chkNomOnly_Click(object sender, EventArgs e)
		{
		}

		private void UpdateEnableState()
		{
		}

		#region Visual Studio Designed

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucInitiationPrefs));
			this.labelHeading = new DevExpress.XtraEditors.LabelControl();
			this.chkAutoTieFlip = new DevExpress.XtraEditors.CheckEdit();
			this.chkConnectMultiple = new DevExpress.XtraEditors.CheckEdit();
			this.chkColorTies = new DevExpress.XtraEditors.CheckEdit();
			this.checkDisplayNominalTimesOnly = new DevExpress.XtraEditors.CheckEdit();
			this.checkFirstInholeTimeOnly = new DevExpress.XtraEditors.CheckEdit();
			this.chkAutoConnect = new DevExpress.XtraEditors.CheckEdit();
			this.checkDisplayInholeTimesAtCollar = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.chkAutoTieFlip.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkConnectMultiple.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkColorTies.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkDisplayNominalTimesOnly.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkFirstInholeTimeOnly.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAutoConnect.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkDisplayInholeTimesAtCollar.Properties)).BeginInit();
			this.SuspendLayout();
			// labelHeading
			this.labelHeading.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelHeading.Appearance.Font")));
			this.labelHeading.Appearance.Options.UseFont = true;
			resources.ApplyResources(this.labelHeading, "labelHeading");
			this.labelHeading.Name = "labelHeading";
			// chkAutoTieFlip
			resources.ApplyResources(this.chkAutoTieFlip, "chkAutoTieFlip");
			this.chkAutoTieFlip.Name = "chkAutoTieFlip";
			this.chkAutoTieFlip.Properties.Appearance.Options.UseTextOptions = true;
			this.chkAutoTieFlip.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.chkAutoTieFlip.Properties.Caption = resources.GetString("chkAutoTieFlip.Properties.Caption");
			this.chkAutoTieFlip.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkAutoTieFlip.Properties.GlyphAlignment")));
			// chkConnectMultiple
			resources.ApplyResources(this.chkConnectMultiple, "chkConnectMultiple");
			this.chkConnectMultiple.Name = "chkConnectMultiple";
			this.chkConnectMultiple.Properties.Appearance.Options.UseTextOptions = true;
			this.chkConnectMultiple.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.chkConnectMultiple.Properties.Caption = resources.GetString("chkConnectMultiple.Properties.Caption");
			this.chkConnectMultiple.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkConnectMultiple.Properties.GlyphAlignment")));
			// chkColorTies
			resources.ApplyResources(this.chkColorTies, "chkColorTies");
			this.chkColorTies.Name = "chkColorTies";
			this.chkColorTies.Properties.Appearance.Options.UseTextOptions = true;
			this.chkColorTies.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.chkColorTies.Properties.Caption = resources.GetString("chkColorTies.Properties.Caption");
			this.chkColorTies.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkColorTies.Properties.GlyphAlignment")));
			// checkDisplayNominalTimesOnly
			resources.ApplyResources(this.checkDisplayNominalTimesOnly, "checkDisplayNominalTimesOnly");
			this.checkDisplayNominalTimesOnly.Name = "checkDisplayNominalTimesOnly";
			this.checkDisplayNominalTimesOnly.Properties.Appearance.Options.UseTextOptions = true;
			this.checkDisplayNominalTimesOnly.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.checkDisplayNominalTimesOnly.Properties.Caption = resources.GetString("checkDisplayNominalTimesOnly.Properties.Caption");
			this.checkDisplayNominalTimesOnly.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkDisplayNominalTimesOnly.Properties.GlyphAlignment")));
			this.checkDisplayNominalTimesOnly.Click += new System.EventHandler(this.chkNomOnly_Click);
			// checkFirstInholeTimeOnly
			resources.ApplyResources(this.checkFirstInholeTimeOnly, "checkFirstInholeTimeOnly");
			this.checkFirstInholeTimeOnly.Name = "checkFirstInholeTimeOnly";
			this.checkFirstInholeTimeOnly.Properties.Appearance.Options.UseTextOptions = true;
			this.checkFirstInholeTimeOnly.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.checkFirstInholeTimeOnly.Properties.Caption = resources.GetString("checkFirstInholeTimeOnly.Properties.Caption");
			this.checkFirstInholeTimeOnly.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkFirstInholeTimeOnly.Properties.GlyphAlignment")));
			this.checkFirstInholeTimeOnly.CheckedChanged += new System.EventHandler(this.chkNomOnly_Click);
			// chkAutoConnect
			resources.ApplyResources(this.chkAutoConnect, "chkAutoConnect");
			this.chkAutoConnect.Name = "chkAutoConnect";
			this.chkAutoConnect.Properties.Appearance.Options.UseTextOptions = true;
			this.chkAutoConnect.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.chkAutoConnect.Properties.Caption = resources.GetString("chkAutoConnect.Properties.Caption");
			this.chkAutoConnect.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("chkAutoConnect.Properties.GlyphAlignment")));
			// checkDisplayInholeTimesAtCollar
			resources.ApplyResources(this.checkDisplayInholeTimesAtCollar, "checkDisplayInholeTimesAtCollar");
			this.checkDisplayInholeTimesAtCollar.Name = "checkDisplayInholeTimesAtCollar";
			this.checkDisplayInholeTimesAtCollar.Properties.Appearance.Options.UseTextOptions = true;
			this.checkDisplayInholeTimesAtCollar.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.checkDisplayInholeTimesAtCollar.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
			this.checkDisplayInholeTimesAtCollar.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("checkEdit1.Properties.GlyphAlignment")));
			// ucInitiationPrefs
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.checkDisplayInholeTimesAtCollar);
			this.Controls.Add(this.chkAutoConnect);
			this.Controls.Add(this.checkFirstInholeTimeOnly);
			this.Controls.Add(this.checkDisplayNominalTimesOnly);
			this.Controls.Add(this.chkColorTies);
			this.Controls.Add(this.chkConnectMultiple);
			this.Controls.Add(this.chkAutoTieFlip);
			this.Controls.Add(this.labelHeading);
			this.Name = "ucInitiationPrefs";
			this.Load += new System.EventHandler(this.ucInitiationPrefs_Load);
			((System.ComponentModel.ISupportInitialize)(this.chkAutoTieFlip.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkConnectMultiple.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkColorTies.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkDisplayNominalTimesOnly.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkFirstInholeTimeOnly.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAutoConnect.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkDisplayInholeTimesAtCollar.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#endregion

	}
}
