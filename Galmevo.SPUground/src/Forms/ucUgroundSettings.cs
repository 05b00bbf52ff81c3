/*
 * Provides a settings page for underground ring timing and the uncharged collar radius. It holds a
 * spin editor for the ring offset delay, a two-item combo for the offset mode, and a distance spin
 * editor with its unit label. A null _Settings after SetDataContainer means the static User_
 * program defaults are edited; otherwise the page edits the UserSettings of the SPUGBlast in
 * BlastContext.Context. SetControlValues fills the controls and converts the stored radius to the
 * display distance unit. AcceptChanges runs GetControlValues, which converts the radius back and
 * reapplies the current angle conventions to UnitsMgr.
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
	/// Summary description for ucUgroundSettings.
	/// </summary>
	public class ucUgroundSettings : DevExpress.XtraEditors.XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
	{
		/// <summary>
		/// Only tested against null, to choose between the program defaults and the current blast.
		/// </summary>
		private SPUGUserSettings _Settings;

		#region User Interface Definition

		private DevExpress.XtraEditors.LabelControl labelHeading;
		/// <summary>
		/// The designer makes this a whole-number editor capped at 3. Its value is stored as a
		/// double with no unit conversion.
		/// </summary>
		private DevExpress.XtraEditors.SpinEdit spinDefaultRingOffset;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		/// <summary>
		/// Index 0 means OffsetFromStart; any other index, including -1 for no selection, is saved
		/// as OffsetFromLast.
		/// </summary>
		private DevExpress.XtraEditors.ComboBoxEdit cbOffsetType;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		/// <summary>
		/// Shows the radius in the current display distance unit, which labelUnitStr1 names.
		/// </summary>
		private DevExpress.XtraEditors.SpinEdit spinUnchargedCollarRadius;
		private DevExpress.XtraEditors.LabelControl labelUnitStr1;
		private System.ComponentModel.IContainer components;

		#endregion

		public ucUgroundSettings()
		{
			InitializeComponent();
		}

		#region Events and Event handlers
		private void ucUgroundSettings_Load(object sender, System.EventArgs e)
		{
			Galmevo.WinForms.UIEditControlsMgr.SetUIEditors((UserControl)this);

			if (_Settings == null)
			{
				labelHeading.Text += " " + Galmevo.SPUground.Properties.strResources.stForNewBlasts;
			}
			// The unit label is read from UnitsMgr only at load, so it shows the unit in force
			// when the page opens.
			labelUnitStr1.Text = QuateLio.UnitsMgr.UnitStr(QuateLio.UnitType.Distance);
		}
		#endregion

		#region Private & Helper methods

		private void GetControlValues()
		{
			if (_Settings == null)
			{
				SPUGUserSettings.User_RingOffsetDelay = System.Convert.ToDouble(spinDefaultRingOffset.Value);
				if (this.cbOffsetType.SelectedIndex == 0)
					SPUGUserSettings.User_RingOffsetMode = RingTimingMode.OffsetFromStart;
				else
					SPUGUserSettings.User_RingOffsetMode = RingTimingMode.OffsetFromLast;

				// This page does not edit the Z direction; it reapplies the stored default
				// convention to UnitsMgr.
				QuateLio.UnitsMgr.SetZDirection(SPUGUserSettings.User_ZDirectionConvention == SPUGUserSettings.ZDirectionConventionType.PositiveUp);

				// Converts the displayed distance back into stored units, the inverse of the
				// Convert call in SetControlValues. Both calls use the Distance unit type and must
				// stay paired.
				SPUGUserSettings.User_UnchargedCollarRadius = QuateLio.UnitsMgr.ConvertExternal((double)spinUnchargedCollarRadius.Value, QuateLio.UnitType.Distance);
			}
			else
			{
				// Expects the current context to be an SPUGBlast; otherwise the cast yields null
				// and the next line throws.
				SPUGBlast userContext = Galmevo.CommonDesign.BlastContext.Context as SPUGBlast;

				userContext.UserSettings.RingOffsetDelay = System.Convert.ToDouble(spinDefaultRingOffset.Value);
				if (this.cbOffsetType.SelectedIndex == 0)
					userContext.UserSettings.RingOffsetMode = RingTimingMode.OffsetFromStart;
				else
					userContext.UserSettings.RingOffsetMode = RingTimingMode.OffsetFromLast;

				// Reapplies the blast's hole angle and Z direction conventions to UnitsMgr, though
				// this page edits neither.
				QuateLio.UnitsMgr.SetHoleAngleConvention(userContext.UserSettings.HoleAngleConvention);
				QuateLio.UnitsMgr.SetZDirection(userContext.UserSettings.ZDirectionConvention == SPUGUserSettings.ZDirectionConventionType.PositiveUp);

				userContext.UserSettings.UnchargedCollarRadius = QuateLio.UnitsMgr.ConvertExternal((double)spinUnchargedCollarRadius.Value, QuateLio.UnitType.Distance);
			}
		}

		private void SetControlValues()
		{
			if (_Settings == null)
			{
				this.spinDefaultRingOffset.EditValue = SPUGUserSettings.User_RingOffsetDelay;
				if (SPUGUserSettings.User_RingOffsetMode == RingTimingMode.OffsetFromStart)
					this.cbOffsetType.SelectedIndex = 0;
				else
					this.cbOffsetType.SelectedIndex = 1;

				// The cast from double to decimal throws OverflowException if the converted value
				// is NaN, infinite or outside decimal's range.
				this.spinUnchargedCollarRadius.Value = (decimal)QuateLio.UnitsMgr.Convert(SPUGUserSettings.User_UnchargedCollarRadius, QuateLio.UnitType.Distance);
			}
			else
			{
				SPUGBlast userContext = Galmevo.CommonDesign.BlastContext.Context as SPUGBlast;

				this.spinDefaultRingOffset.EditValue = userContext.UserSettings.RingOffsetDelay;
				if (userContext.UserSettings.RingOffsetMode == RingTimingMode.OffsetFromStart)
					this.cbOffsetType.SelectedIndex = 0;
				else
					this.cbOffsetType.SelectedIndex = 1;

				this.spinUnchargedCollarRadius.Value = (decimal) QuateLio.UnitsMgr.Convert(userContext.UserSettings.UnchargedCollarRadius, QuateLio.UnitType.Distance);
			}
		}
		#endregion

		/// <summary>
		/// Must return the number of tab views with translation strings present
		/// </summary>
		public int GetNumTranslationViews()
		{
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
		/// Returns true in every case and never sets restartRequired.
		/// </summary>
		public bool AcceptChanges(ref bool restartRequired)
		{
			GetControlValues();

			return true;
		}

		public string GetSettingsCaption()
		{
			return Galmevo.SPUground.Properties.strResources.stUndergroundSettings;
		}

		public void SetDataContainer(object dataContainer)
		{
			// Anything other than an SPUGUserSettings instance leaves _Settings null, which
			// selects program-default mode.
			_Settings = dataContainer as SPUGUserSettings;

			
			SetControlValues();
		}

		/// <summary>
		/// Copies only the ring offset delay and mode from the program defaults; the collar radius
		/// control keeps its current value.
		/// </summary>
		public void CopyFromProgramSettings()
		{
			this.spinDefaultRingOffset.EditValue = SPUGUserSettings.User_RingOffsetDelay;
			if (SPUGUserSettings.User_RingOffsetMode == RingTimingMode.OffsetFromStart)
				this.cbOffsetType.SelectedIndex = 0;
			else
				this.cbOffsetType.SelectedIndex = 1;
		}

		public bool ProgramOnly()
		{
			return false;
		}

		/// <summary>
		/// Builds a fresh page only for the underground settings option name; any other name gives
		/// null.
		/// </summary>
		public IModuleAppSettingsPage CreateSettingsPage(string name)
		{
			if (name == SPUGUserSettings.OPTION_PAGE_UGSETTINGS)
				return new ucUgroundSettings();

			return null;
		}

		public Calnoza.WinForms.ModuleAppSettingsItem[] GetSettingPageNames()
		{
			// Returns a single entry whose DataContainer is this control.
			Calnoza.WinForms.ModuleAppSettingsItem[] pages = new Calnoza.WinForms.ModuleAppSettingsItem[1];
			pages[0] = new Calnoza.WinForms.ModuleAppSettingsItem();
			pages[0].PageName = SPUGUserSettings.OPTION_PAGE_UGSETTINGS;
			pages[0].DataContainer = this;

			return pages;
		}

		#endregion

		#region Generated Code from Windows Form Designer

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only when disposing explicitly, not from a
			// finalizer.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucUgroundSettings));
			this.labelHeading = new DevExpress.XtraEditors.LabelControl();
			this.spinDefaultRingOffset = new DevExpress.XtraEditors.SpinEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.cbOffsetType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.spinUnchargedCollarRadius = new DevExpress.XtraEditors.SpinEdit();
			this.labelUnitStr1 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.spinDefaultRingOffset.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOffsetType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinUnchargedCollarRadius.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// labelHeading
			// 
			this.labelHeading.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelHeading.Appearance.Font")));
			this.labelHeading.Appearance.Options.UseFont = true;
			resources.ApplyResources(this.labelHeading, "labelHeading");
			this.labelHeading.Name = "labelHeading";
			// 
			// spinDefaultRingOffset
			// 
			resources.ApplyResources(this.spinDefaultRingOffset, "spinDefaultRingOffset");
			this.spinDefaultRingOffset.Name = "spinDefaultRingOffset";
			this.spinDefaultRingOffset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinDefaultRingOffset.Properties.Buttons"))))});
			this.spinDefaultRingOffset.Properties.IsFloatValue = false;
			this.spinDefaultRingOffset.Properties.Mask.EditMask = resources.GetString("spinDefaultRingOffset.Properties.Mask.EditMask");
			this.spinDefaultRingOffset.Properties.MaxValue = new System.Decimal(new int[] {
																  3,
																  0,
																  0,
																  0});
			this.spinDefaultRingOffset.Tag = "DELAY_TIME";
			// 
			// labelControl3
			// 
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// cbOffsetType
			// 
			resources.ApplyResources(this.cbOffsetType, "cbOffsetType");
			this.cbOffsetType.Name = "cbOffsetType";
			this.cbOffsetType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																  new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbOffsetType.Properties.Buttons"))))});
			this.cbOffsetType.Properties.Items.AddRange(new object[] {
														   resources.GetString("cbOffsetType.Properties.Items"),
														   resources.GetString("cbOffsetType.Properties.Items1")});
			this.cbOffsetType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// spinUnchargedCollarRadius
			// 
			resources.ApplyResources(this.spinUnchargedCollarRadius, "spinUnchargedCollarRadius");
			this.spinUnchargedCollarRadius.Name = "spinUnchargedCollarRadius";
			this.spinUnchargedCollarRadius.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinUnchargedCollarRadius.Properties.Buttons"))))});
			this.spinUnchargedCollarRadius.Tag = "DECK_LENGTH";
			// 
			// labelUnitStr1
			// 
			resources.ApplyResources(this.labelUnitStr1, "labelUnitStr1");
			this.labelUnitStr1.Name = "labelUnitStr1";
			// 
			// ucUgroundSettings
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelUnitStr1);
			this.Controls.Add(this.spinUnchargedCollarRadius);
			this.Controls.Add(this.labelControl4);
			this.Controls.Add(this.cbOffsetType);
			this.Controls.Add(this.spinDefaultRingOffset);
			this.Controls.Add(this.labelControl3);
			this.Controls.Add(this.labelHeading);
			this.Name = "ucUgroundSettings";
			this.Load += new System.EventHandler(this.ucUgroundSettings_Load);
			((System.ComponentModel.ISupportInitialize)(this.spinDefaultRingOffset.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOffsetType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinUnchargedCollarRadius.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
