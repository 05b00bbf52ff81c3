/*
 * Provides a settings page with four radio groups for underground angle conventions: hole angle, Z
 * direction, dump direction and dip direction. Each selected index maps straight to an enum value,
 * except hole angle, which is shifted by one. SetDataContainer picks the target: a null container,
 * or one that is not an SPUGUserSettings, makes the page read and write the static User_ program
 * defaults. Otherwise it works on the UserSettings of the blast held in BlastContext.Context.
 * SetDataContainer fills the controls, AcceptChanges writes them back, and the Load handler adds a
 * new-blasts suffix to the heading in program-default mode.
 */
using System;
using Calnoza.WinForms;
using System.Windows.Forms;
using Galmevo.SPUground.Classes;

using Calnoza;

using Galmevo.SPUground.Entities;

namespace Galmevo.SPUground.Forms
{
	/// <summary>
	/// Summary description for ucUgroundAngleSettings.
	/// </summary>
	public class ucUgroundAngleSettings : DevExpress.XtraEditors.XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
	{
		/// <summary>
		/// Serves only as a mode switch: null means the static program defaults are edited,
		/// otherwise the current blast's settings are. Its members are not read here; blast values
		/// come from BlastContext instead.
		/// </summary>
		private SPUGUserSettings _Settings;

		#region User Interface Definition

		private DevExpress.XtraEditors.LabelControl labelHeading;
		/// <summary>
		/// Holds four items, and each item's index is one less than the matching
		/// HoleAngleConventionType value; see SelectedHoleAngleConventionType.
		/// </summary>
		private DevExpress.XtraEditors.RadioGroup radioHoleAngleConvention;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		/// <summary>
		/// Holds two items, and the selected index is cast directly to ZDirectionConventionType, so
		/// the item order must match the enum order.
		/// </summary>
		private DevExpress.XtraEditors.RadioGroup radioZDirectionConvention;
		/// <summary>
		/// Holds three items, and the index is cast directly to DipDirectionConventionType, so the
		/// item order must follow the enum.
		/// </summary>
		private DevExpress.XtraEditors.RadioGroup radioGroupDipAngle;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		/// <summary>
		/// Holds two items, and the index is cast directly to DumpDirectionConventionType, so the
		/// item order must follow the enum.
		/// </summary>
		private DevExpress.XtraEditors.RadioGroup radioGroupDumpAngle;
		private System.ComponentModel.IContainer components;

		#endregion

		public ucUgroundAngleSettings()
		{
			InitializeComponent();
		}

		#region Events and Event handlers
		private void ucUgroundSettings_Load(object sender, System.EventArgs e)
		{
			Galmevo.WinForms.UIEditControlsMgr.SetUIEditors((UserControl)this);

			// _Settings is checked at load, so SetDataContainer has to run before the control
			// loads for the heading to match the mode being edited.
			if (_Settings == null)
			{
				labelHeading.Text += " " + Galmevo.SPUground.Properties.strResources.stForNewBlasts;
			}
			UpdateEnableState();
		}
		#endregion

		#region Private & Helper methods

		/// <summary>
		/// Writes the selections back to the chosen target. In blast mode it pushes both the hole
		/// angle and the Z direction conventions to UnitsMgr; in default mode it pushes only the Z
		/// direction.
		/// </summary>
		private void GetControlValues()
		{
			if (_Settings == null)
			{
				SPUGUserSettings.User_HoleAngleConvention = this.SelectedHoleAngleConventionType;
				SPUGUserSettings.User_ZDirectionConvention = (SPUGUserSettings.ZDirectionConventionType)radioZDirectionConvention.SelectedIndex;
				// UnitsMgr takes a flag here: true when PositiveUp is selected, false for the
				// other choice.
				QuateLio.UnitsMgr.SetZDirection(SPUGUserSettings.User_ZDirectionConvention == SPUGUserSettings.ZDirectionConventionType.PositiveUp);

				SPUGUserSettings.User_DumpDirectionConvention = (DipDumpConverter.DumpDirectionConventionType)this.radioGroupDumpAngle.SelectedIndex;
				SPUGUserSettings.User_DipDirectionConvention = (DipDumpConverter.DipDirectionConventionType)this.radioGroupDipAngle.SelectedIndex;
			}
			else
			{
				// Blast mode expects the current context to be an SPUGBlast; otherwise the as cast
				// yields null and the next line throws.
				SPUGBlast userContext = Galmevo.CommonDesign.BlastContext.Context as SPUGBlast;

				userContext.UserSettings.HoleAngleConvention = this.SelectedHoleAngleConventionType;
				userContext.UserSettings.ZDirectionConvention = (SPUGUserSettings.ZDirectionConventionType)radioZDirectionConvention.SelectedIndex;
				QuateLio.UnitsMgr.SetHoleAngleConvention(userContext.UserSettings.HoleAngleConvention);
				QuateLio.UnitsMgr.SetZDirection(userContext.UserSettings.ZDirectionConvention == SPUGUserSettings.ZDirectionConventionType.PositiveUp);

				userContext.UserSettings.DumpDirectionConvention = (DipDumpConverter.DumpDirectionConventionType)this.radioGroupDumpAngle.SelectedIndex;
				userContext.UserSettings.DipDirectionConvention = (DipDumpConverter.DipDirectionConventionType)this.radioGroupDipAngle.SelectedIndex;
			}
		}

		/// <summary>
		/// Loads the controls from either the program defaults or the current blast's settings, in
		/// the reverse direction of GetControlValues.
		/// </summary>
		private void SetControlValues()
		{
			if (_Settings == null)
			{
				this.SelectedHoleAngleConventionType = SPUGUserSettings.User_HoleAngleConvention;
				this.radioZDirectionConvention.SelectedIndex = (int)SPUGUserSettings.User_ZDirectionConvention;
				this.radioGroupDumpAngle.SelectedIndex = (int)SPUGUserSettings.User_DumpDirectionConvention;
				this.radioGroupDipAngle.SelectedIndex = (int)SPUGUserSettings.User_DipDirectionConvention;
			}
			else
			{
				SPUGBlast userContext = Galmevo.CommonDesign.BlastContext.Context as SPUGBlast;

				this.SelectedHoleAngleConventionType = userContext.UserSettings.HoleAngleConvention;
				this.radioZDirectionConvention.SelectedIndex = (int)userContext.UserSettings.ZDirectionConvention;
				this.radioGroupDumpAngle.SelectedIndex = (int)userContext.UserSettings.DumpDirectionConvention;
				this.radioGroupDipAngle.SelectedIndex = (int)userContext.UserSettings.DipDirectionConvention;
			}
		}

		/// <summary>
		/// Maps between the zero-based radio index and the enum with an offset of one. Index 0
		/// reads as value 1 and index 3 as value 4, and setting value 2 selects index 1.
		/// </summary>
		private QuateLio.HoleAngleConventionType SelectedHoleAngleConventionType
		{
			get { return (QuateLio.HoleAngleConventionType)radioHoleAngleConvention.SelectedIndex + 1; }
			set { radioHoleAngleConvention.SelectedIndex = (int)value - 1; }
		}

		#endregion

		/// <summary>
		/// Must return the number of tab views with translation strings present
		/// </summary>
		public int GetNumTranslationViews()
		{
			// Reports one view, since the page is a single panel.
			return 1;
		}
		/// <summary>
		/// Must show a tab view of index view - translation check will call this
		/// </summary>
		public void ShowTranslationView(int view)
		{
		}

		#region IModuleAppSettings Members

		/// <summary>
		/// Reports success in every case and leaves restartRequired untouched; the saving is done
		/// by GetControlValues.
		/// </summary>
		public bool AcceptChanges(ref bool restartRequired)
		{
			GetControlValues();

			return true;
		}

		public string GetSettingsCaption()
		{
			return Galmevo.SPUground.Properties.strResources.stUndergroundAngleSettings;
		}

		public void SetDataContainer(object dataContainer)
		{
			// A null container, or one that is not an SPUGUserSettings, leaves _Settings null and
			// puts the page in program-default mode.
			_Settings = dataContainer as SPUGUserSettings;

			SetControlValues();
		}

		/// <summary>
		/// Loads the controls from the static program defaults whatever _Settings holds, and saves
		/// nothing.
		/// </summary>
		public void CopyFromProgramSettings()
		{
			this.SelectedHoleAngleConventionType = SPUGUserSettings.User_HoleAngleConvention;
			this.radioZDirectionConvention.SelectedIndex = (int)SPUGUserSettings.User_ZDirectionConvention;
			this.radioGroupDumpAngle.SelectedIndex = (int)SPUGUserSettings.User_DumpDirectionConvention;
			this.radioGroupDipAngle.SelectedIndex = (int)SPUGUserSettings.User_DipDirectionConvention;
		}

		public bool ProgramOnly()
		{
			return false;
		}

		/// <summary>
		/// Returns a fresh page only for the underground angle option name; any other name gives
		/// null.
		/// </summary>
		public IModuleAppSettingsPage CreateSettingsPage(string name)
		{
			if (name == SPUGUserSettings.OPTION_PAGE_UGANGLESETTINGS)
				return new ucUgroundAngleSettings();

			return null;
		}

		public Calnoza.WinForms.ModuleAppSettingsItem[] GetSettingPageNames()
		{
			// Advertises a single page whose DataContainer is this control instance.
			Calnoza.WinForms.ModuleAppSettingsItem[] pages = new Calnoza.WinForms.ModuleAppSettingsItem[1];
			pages[0] = new Calnoza.WinForms.ModuleAppSettingsItem();
			pages[0].PageName = SPUGUserSettings.OPTION_PAGE_UGANGLESETTINGS;
			pages[0].DataContainer = this;

			return pages;
		}
			
		#endregion

		private void radioGroupDumpAngle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateEnableState();
		}

		private void radioGroupDipAngle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateEnableState();
		}

		private void UpdateEnableState()
		{
		}

		#region Generated Code from Windows Form Designer

		/// <summary> Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer's components container is released only on explicit disposal, not on
			// the finalizer path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucUgroundAngleSettings));
			this.labelHeading = new DevExpress.XtraEditors.LabelControl();
			this.radioHoleAngleConvention = new DevExpress.XtraEditors.RadioGroup();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.radioZDirectionConvention = new DevExpress.XtraEditors.RadioGroup();
			this.radioGroupDipAngle = new DevExpress.XtraEditors.RadioGroup();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.radioGroupDumpAngle = new DevExpress.XtraEditors.RadioGroup();
			((System.ComponentModel.ISupportInitialize)(this.radioHoleAngleConvention.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radioZDirectionConvention.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupDipAngle.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupDumpAngle.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// labelHeading
			// 
			this.labelHeading.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelHeading.Appearance.Font")));
			this.labelHeading.Appearance.Options.UseFont = true;
			resources.ApplyResources(this.labelHeading, "labelHeading");
			this.labelHeading.Name = "labelHeading";
			// 
			// radioHoleAngleConvention
			// 
			resources.ApplyResources(this.radioHoleAngleConvention, "radioHoleAngleConvention");
			this.radioHoleAngleConvention.Name = "radioHoleAngleConvention";
			this.radioHoleAngleConvention.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.radioHoleAngleConvention.Properties.Appearance.Options.UseBackColor = true;
			this.radioHoleAngleConvention.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
																				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioHoleAngleConvention.Properties.Items"), resources.GetString("radioHoleAngleConvention.Properties.Items1")),
																				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioHoleAngleConvention.Properties.Items2"), resources.GetString("radioHoleAngleConvention.Properties.Items3")),
																				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioHoleAngleConvention.Properties.Items4"), resources.GetString("radioHoleAngleConvention.Properties.Items5")),
																				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioHoleAngleConvention.Properties.Items6"), resources.GetString("radioHoleAngleConvention.Properties.Items7"))});
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// radioZDirectionConvention
			// 
			resources.ApplyResources(this.radioZDirectionConvention, "radioZDirectionConvention");
			this.radioZDirectionConvention.Name = "radioZDirectionConvention";
			this.radioZDirectionConvention.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.radioZDirectionConvention.Properties.Appearance.Options.UseBackColor = true;
			this.radioZDirectionConvention.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
																				  new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioZDirectionConvention.Properties.Items"), resources.GetString("radioZDirectionConvention.Properties.Items1")),
																				  new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioZDirectionConvention.Properties.Items2"), resources.GetString("radioZDirectionConvention.Properties.Items3"))});
			// 
			// radioGroupDipAngle
			// 
			resources.ApplyResources(this.radioGroupDipAngle, "radioGroupDipAngle");
			this.radioGroupDipAngle.Name = "radioGroupDipAngle";
			this.radioGroupDipAngle.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.radioGroupDipAngle.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupDipAngle.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
																			  new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupDipAngle.Properties.Items"), resources.GetString("radioGroupDipAngle.Properties.Items1")),
																			  new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupDipAngle.Properties.Items2"), resources.GetString("radioGroupDipAngle.Properties.Items3")),
																			  new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupDipAngle.Properties.Items4"), resources.GetString("radioGroupDipAngle.Properties.Items5"))});
			this.radioGroupDipAngle.SelectedIndexChanged += new System.EventHandler(this.radioGroupDipAngle_SelectedIndexChanged);
			// 
			// labelControl5
			// 
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// labelControl6
			// 
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			// 
			// radioGroupDumpAngle
			// 
			resources.ApplyResources(this.radioGroupDumpAngle, "radioGroupDumpAngle");
			this.radioGroupDumpAngle.Name = "radioGroupDumpAngle";
			this.radioGroupDumpAngle.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.radioGroupDumpAngle.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupDumpAngle.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
																			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupDumpAngle.Properties.Items"), resources.GetString("radioGroupDumpAngle.Properties.Items1")),
																			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupDumpAngle.Properties.Items2"), resources.GetString("radioGroupDumpAngle.Properties.Items3"))});
			this.radioGroupDumpAngle.SelectedIndexChanged += new System.EventHandler(this.radioGroupDumpAngle_SelectedIndexChanged);
			// 
			// ucUgroundAngleSettings
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.radioGroupDipAngle);
			this.Controls.Add(this.labelControl5);
			this.Controls.Add(this.labelControl6);
			this.Controls.Add(this.radioGroupDumpAngle);
			this.Controls.Add(this.radioZDirectionConvention);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.radioHoleAngleConvention);
			this.Controls.Add(this.labelHeading);
			this.Name = "ucUgroundAngleSettings";
			this.Load += new System.EventHandler(this.ucUgroundSettings_Load);
			((System.ComponentModel.ISupportInitialize)(this.radioHoleAngleConvention.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radioZDirectionConvention.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupDipAngle.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupDumpAngle.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
