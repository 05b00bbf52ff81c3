/*
 * Hands out successive delay times and edits the EBS deck-delay settings held in
 * BlastContext.Context.SPDesignData. Sync loads the controls from stored user data and the design
 * data while _SetUp is raised, so change events fired during loading are not written back;
 * afterwards ControlsChanged pushes edits into the design data through UpdateValuesFromControls.
 * _Time is the running value: GetNextTime returns it and then steps it by the increment chosen in
 * rgpStep, in the direction chosen in rgpStepMethod. PopulateIncrements rebuilds the step choices
 * and keeps the time field's spin increment matched to the chosen step.
 */
#region Using directives

using Calnoza.WinForms;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Forms;
using Galmevo.SPUground.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

#endregion Using directives

namespace Galmevo.SPUground.Forms
{
	/// <summary>
	/// EBS Tool Bar.
	/// </summary>
	public class ucEBSToolBar : DevExpress.XtraEditors.XtraUserControl, INotifyObserver, IucTranslationCheck
	{
		/// <summary>
		/// Private members
		/// </summary>
		private double _Time;
		/// <summary>
		/// Raised only for the length of Sync so that ControlsChanged skips
		/// UpdateValuesFromControls while the controls are being loaded.
		/// </summary>
		private bool _SetUp;

		/// <summary>
		/// Designer members
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.SpinEdit editInitInc;
		private DevExpress.XtraEditors.ComboBoxEdit cbxInitMethod;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.SpinEdit editDeckInc;
		private DevExpress.XtraEditors.ComboBoxEdit cbxDeckMethod;
		private DevExpress.XtraEditors.SpinEdit editNextTime;
		private DevExpress.XtraEditors.LabelControl lblNextTime;
		private System.Windows.Forms.Label labelUseOffsets;
		private DevExpress.XtraEditors.SimpleButton btnPrefs;
		/// <summary>
		/// StepTime reads its index: 1 adds the increment, 2 subtracts it, and any other index
		/// leaves the time unchanged.
		/// </summary>
		public DevExpress.XtraEditors.RadioGroup rgpStepMethod;
		private DevExpress.XtraEditors.CheckButton btnToggleDisplayHoleView;
		private DevExpress.XtraEditors.RadioGroup rgpStep;
		private DevExpress.XtraEditors.CheckEdit checkSelectHoleTrack;

		/// <summary>
		/// Constructor
		/// </summary>
		public ucEBSToolBar()
		{
			InitializeComponent();
		}

		/// <summary>
		/// HoleView holds this member to know whether we're actually displaying the boreholes
		/// </summary>
		public bool DisplayHoleView
		{
			get
			{
				return btnToggleDisplayHoleView.Checked;
			}
			set
			{
				btnToggleDisplayHoleView.Checked = value;
			}
		}

		/// <summary>
		/// True when we're using the EBS editor to aid EBlocks. False when we're using the EBS Tool.
		/// </summary>
		public bool UseDecks { get; set; } = false;

		/// <summary>
		/// Public access to Time.
		/// </summary>
		public double Time
		{
			get
			{
				return _Time;
			}
		}

		/// <summary>
		/// Sync controls with the stored defaults.
		/// </summary>
		public void Sync()
		{
			// Set member up
			_SetUp = true;
			// Next step method
			rgpStepMethod.SelectedIndex = AppUtils.UserData.asInteger("EBS/StepMethod", 1) > -1 ? AppUtils.UserData.asInteger("EBS/StepMethod", 1) : 1;
			// Set up the increment list
			PopulateIncrements();
			// Set up the current time.
			editNextTime.Value = Convert.ToDecimal(_Time);
			// Set up from BlastingData
			cbxDeckMethod.SelectedIndex = 0;
			// Combo index order is 0 Equal, 1 Relative, 2 TimeBased; UpdateValuesFromControls maps
			// indexes back with the same order, so both places must change together.
			if (BlastContext.Context.SPDesignData.EBSInterDeckMethod == DelayFiringMethod.Relative)
			{
				cbxDeckMethod.SelectedIndex = 1;
			}
			else if (BlastContext.Context.SPDesignData.EBSInterDeckMethod == DelayFiringMethod.TimeBased)
			{
				cbxDeckMethod.SelectedIndex = 2;
			}
			editDeckInc.Value = Convert.ToDecimal(BlastContext.Context.SPDesignData.EBSInterDeckDelay);
			// Intra deck method.
			cbxInitMethod.SelectedIndex = 0;
			if (BlastContext.Context.SPDesignData.EBSIntraDeckMethod == DelayFiringMethod.Relative)
			{
				cbxInitMethod.SelectedIndex = 1;
			}
			else if (BlastContext.Context.SPDesignData.EBSIntraDeckMethod == DelayFiringMethod.TimeBased)
			{
				cbxInitMethod.SelectedIndex = 2;
			}
			editInitInc.Value = Convert.ToDecimal(BlastContext.Context.SPDesignData.EBSIntraDeckDelay);
			// Use offsets?
			cbxDeckMethod.Visible = !BlastContext.Context.SPDesignData.EBSUseOffsets && !UseDecks;
			// The method and delay editors show only when offsets are off and decks are not in
			// use; labelUseOffsets shows only when offsets are on outside deck mode.
			cbxInitMethod.Visible = !BlastContext.Context.SPDesignData.EBSUseOffsets && !UseDecks;
			editDeckInc.Visible = !BlastContext.Context.SPDesignData.EBSUseOffsets && !UseDecks;
			editInitInc.Visible = !BlastContext.Context.SPDesignData.EBSUseOffsets && !UseDecks;
			labelControl2.Visible = !BlastContext.Context.SPDesignData.EBSUseOffsets && !UseDecks;
			labelControl3.Visible = !BlastContext.Context.SPDesignData.EBSUseOffsets && !UseDecks;
			labelUseOffsets.Visible = BlastContext.Context.SPDesignData.EBSUseOffsets && !UseDecks;
			// Select holes?
			checkSelectHoleTrack.Visible = !UseDecks;
			// The CheckedChanged handler stores this value straight into the design data and does
			// not consult _SetUp, so loading it writes the same value back.
			checkSelectHoleTrack.Checked = BlastContext.Context.SPDesignData.EBSToolSelectHoleTrack;

			// Apply UIClass
			ApplyUIClasses();

			// Unset member
			_SetUp = false;
		}

		/// <summary>
		/// Apply the UI editors, keeping the time field increment.
		/// </summary>
		private void ApplyUIClasses()
		{
			// The increment is kept across SetUIEditors so the step taken from rgpStep stays on
			// the time field after the editors are reapplied.
			decimal increment = editNextTime.Properties.Increment;
			Galmevo.WinForms.UIEditControlsMgr.SetUIEditors(this);
			editNextTime.Properties.Increment = increment;
		}

		/// <summary>
		/// Save Defaults
		/// </summary>
		public void SaveDefaults()
		{
			// Step method
			if (rgpStepMethod.SelectedIndex > -1)
			{
				// Nothing is saved when no step method is selected, so the stored default stays as
				// it was.
				AppUtils.UserData.SetInteger("EBS/StepMethod", rgpStepMethod.SelectedIndex);
			}
		}

		/// <summary>
		/// Return the next time.
		/// </summary>
		public double GetNextTime()
		{
			// Get current
			double current = _Time;
			// Add current step
			StepTime();
			// Return previous time
			return current;
		}

		/// <summary>
		/// Step delay time
		/// </summary>
		private void StepTime()
		{
			// Get selected increment
			double increment = GetSelectedIncrement();
			// Add or deduct?
			switch (rgpStepMethod.SelectedIndex)
			{
				// With _Time 100 and increment 25 this gives 125, while GetNextTime still returns
				// 100.
				case 1:
					_Time += increment;
					break;
				case 2:
					_Time -= increment;
					// Clamped at zero: with _Time 10 and increment 25 the result is 0, not -15.
					_Time = Math.Max(0, _Time);
					break;
			}
			// Set next time
			editNextTime.Value = Convert.ToDecimal(_Time);
		}

		/// <summary>
		/// Set the time
		/// </summary>
		public void SetTime(double time)
		{
			// Without sub-millisecond timing the value is rounded to a whole number, e.g. 12.6
			// becomes 13.
			_Time = BlastContext.Context.SPDesignData.AllowSubMSTiming ? time : Math.Round(time);
			// Set next time
			editNextTime.Value = Convert.ToDecimal(_Time);
		}

		/// <summary>
		/// Standard update loop, sets the BlastData values from the controls
		/// </summary>
		private void UpdateValuesFromControls()
		{
			// No action for offsets
			if (BlastContext.Context.SPDesignData.EBSUseOffsets)
			{
				// With offsets on, nothing is written, including the hole-track flag.
				return;
			}
			// Deck method
			if (cbxDeckMethod.SelectedIndex == 0)
			{
				BlastContext.Context.SPDesignData.EBSInterDeckMethod = DelayFiringMethod.Equal;
			}
			else if (cbxDeckMethod.SelectedIndex == 1)
			{
				BlastContext.Context.SPDesignData.EBSInterDeckMethod = DelayFiringMethod.Relative;
			}
			else if (cbxDeckMethod.SelectedIndex == 2)
			{
				BlastContext.Context.SPDesignData.EBSInterDeckMethod = DelayFiringMethod.TimeBased;
			}
			BlastContext.Context.SPDesignData.EBSInterDeckDelay = Convert.ToDouble(editDeckInc.Value);
			// Intra deck method
			if (cbxInitMethod.SelectedIndex == 0)
			{
				BlastContext.Context.SPDesignData.EBSIntraDeckMethod = DelayFiringMethod.Equal;
			}
			else if (cbxInitMethod.SelectedIndex == 1)
			{
				BlastContext.Context.SPDesignData.EBSIntraDeckMethod = DelayFiringMethod.Relative;
			}
			else if (cbxInitMethod.SelectedIndex == 2)
			{
				BlastContext.Context.SPDesignData.EBSIntraDeckMethod = DelayFiringMethod.TimeBased;
			}
			BlastContext.Context.SPDesignData.EBSIntraDeckDelay = Convert.ToDouble(editInitInc.Value);

			// Select holes?
			BlastContext.Context.SPDesignData.EBSToolSelectHoleTrack = checkSelectHoleTrack.Checked;
		}

		/// <summary>
		/// Populate the dropdpwn increment list
		/// </summary>
		private void PopulateIncrements()
		{
			// Three standard increments always appear; sub-millisecond timing adds three more and
			// splits them over two columns.
			List<double> list = new List<double>{	BlastContext.Context.SPDesignData.EBSDelayInc1,
													BlastContext.Context.SPDesignData.EBSDelayInc2,
													BlastContext.Context.SPDesignData.EBSDelayInc3 };
			string valueType;
			if (BlastContext.Context.SPDesignData.AllowSubMSTiming)
			{
				valueType = "EBSDELAY_TIME_SUBMILLISECOND";
				rgpStep.Properties.Columns = 2;
				list.Add(BlastContext.Context.SPDesignData.EBSSubMSDelayInc1);
				list.Add(BlastContext.Context.SPDesignData.EBSSubMSDelayInc2);
				list.Add(BlastContext.Context.SPDesignData.EBSSubMSDelayInc3);
			}
			else
			{
				valueType = "EBSDELAY_TIME";
				rgpStep.Properties.Columns = 1;
			}
			// Create sorted
			list.Sort();
			// Add to increments list
			this.rgpStep.Properties.Items.Clear();
			// Each item keeps the raw double as its value and shows it with the number format for
			// the value type followed by " ms".
			string format = Galmevo.WinForms.UIEditControlsMgr.UINumberFormat(valueType);
			foreach (double value in list)
			{
				this.rgpStep.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(value, string.Format("{0:" + format + "} ms", value)));
			}
			// The tags name the value type that SetUIEditor applies, so the time and delay fields
			// follow the sub-millisecond setting.
			editNextTime.Tag = editDeckInc.Tag = editInitInc.Tag = valueType;
			Galmevo.WinForms.UIEditControlsMgr.SetUIEditor(this);

			// And attempt to position the slider on the previous selected value
			double previousValue = GetSelectedIncrement();
			// Picks the largest listed increment not above the previous one. With the list 5, 10,
			// 25: previous 10 gives index 1, 17 gives the first larger item at 2 and then steps
			// back to 1, and 30 finds nothing and takes the last index 2.
			int itemIndex = list.FindIndex(i => i >= previousValue);
			if (itemIndex == -1)
			{
				itemIndex = Math.Max(0, (list.Count - 1));
			}
			else if (list[itemIndex] != previousValue)
			{
				itemIndex = Math.Max(0, (itemIndex - 1));
			}
			rgpStep.SelectedIndex = itemIndex;
			SetTimeFieldIncrement();
		}

		/// <summary>
		/// Return the selected increment value from the slider.
		/// </summary>
		private double GetSelectedIncrement()
		{
			// With nothing selected the increment is 0, so stepping leaves the time unchanged.
			if (this.rgpStep.EditValue != null)
			{
				return (double)rgpStep.EditValue;
			}
			return 0;
		}

		/// <summary>
		/// Set the key increment on the time field
		/// </summary>
		private void SetTimeFieldIncrement()
		{
			// Get increment
			double increment = GetSelectedIncrement();
			// Set next steps
			this.editNextTime.Properties.Increment  = Convert.ToDecimal(increment);
		}

		/// <summary>
		/// Resyncs the controls when the EBS preferences change.
		/// </summary>
		public void Notification(NotificationMessage anObject)
		{
			// A hidden toolbar ignores preference changes and keeps its old values until Sync is
			// called again.
			if (this.Visible)
			{
				if (anObject is NotifyEBSPrefsChanged)
				{
					// Prefs changed, need to update
					Sync();
				}
			}
		}

		/// <summary>
		/// Generic events, call the both the update loop
		/// </summary>
		private void chkSubMSTiming_CheckedChanged(object sender, EventArgs e)
		{
			// Control values are written first, then SetTime rounds _Time for the current
			// sub-millisecond setting before the increments are rebuilt.
			ControlsChanged(this, EventArgs.Empty);
			// Need to repopulate increments
			SetTime(_Time);
			PopulateIncrements();
		}

		private void ControlsChanged(object sender, EventArgs e)
		{
			// Receives value and selection changes from the deck and intra-deck editors.
			if (!_SetUp)
			{
				UpdateValuesFromControls();
			}
		}

		private void editNextTime_EditValueChanged(object sender, EventArgs e)
		{
			// Keeps _Time matched to typed values and to values written by StepTime, SetTime and
			// Sync.
			_Time = Convert.ToDouble(editNextTime.Value);
		}

		public int GetNumTranslationViews()
		{
			// One translation view is reported; ShowTranslationView takes no action for it.
			return 1;
		}

		public void ShowTranslationView(int view)
		{
		}

		private void rgpStep_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Makes the spin buttons on the time field move by the newly chosen step.
			SetTimeFieldIncrement();
		}

		private void btnPrefs_Click(object sender, EventArgs e)
		{
			// Opens the EBS preferences; a resulting NotifyEBSPrefsChanged makes Notification
			// resync this toolbar while it is visible.
			AppSettingsMgr.EditData("EBS");
		}

		private void btnToggleDisplayHoleView_CheckedChanged(object sender, EventArgs e)
		{
			// Post a notification
			NotificationMgr.PostNotification(new NotifyEBSToolState(btnToggleDisplayHoleView.Checked));
		}

		private void checkSelectHoleTrack_CheckedChanged(object sender, EventArgs e)
		{
			// Written directly, bypassing both _SetUp and the offsets check in
			// UpdateValuesFromControls.
			BlastContext.Context.SPDesignData.EBSToolSelectHoleTrack = checkSelectHoleTrack.Checked;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container only on an explicit dispose, then the base control.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// The deck and intra-deck spin edits are capped at 30000 and take whole numbers; the
		/// rgpStep items built here are replaced whenever PopulateIncrements runs.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucEBSToolBar));
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.editInitInc = new DevExpress.XtraEditors.SpinEdit();
			this.cbxInitMethod = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.editDeckInc = new DevExpress.XtraEditors.SpinEdit();
			this.rgpStepMethod = new DevExpress.XtraEditors.RadioGroup();
			this.cbxDeckMethod = new DevExpress.XtraEditors.ComboBoxEdit();
			this.editNextTime = new DevExpress.XtraEditors.SpinEdit();
			this.lblNextTime = new DevExpress.XtraEditors.LabelControl();
			this.labelUseOffsets = new System.Windows.Forms.Label();
			this.btnPrefs = new DevExpress.XtraEditors.SimpleButton();
			this.btnToggleDisplayHoleView = new DevExpress.XtraEditors.CheckButton();
			this.rgpStep = new DevExpress.XtraEditors.RadioGroup();
			this.checkSelectHoleTrack = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.editInitInc.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxInitMethod.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editDeckInc.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgpStepMethod.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxDeckMethod.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editNextTime.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rgpStep.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkSelectHoleTrack.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// labelControl3
			// 
			this.labelControl3.Appearance.Options.UseTextOptions = true;
			this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// editInitInc
			// 
			resources.ApplyResources(this.editInitInc, "editInitInc");
			this.editInitInc.Name = "editInitInc";
			this.editInitInc.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editInitInc.Properties.IsFloatValue = false;
			this.editInitInc.Properties.Mask.EditMask = resources.GetString("editInitInc.Properties.Mask.EditMask");
			this.editInitInc.Properties.MaxValue = new decimal(new int[] {
			30000,
			0,
			0,
			0});
			this.editInitInc.Tag = "EBSDELAY_TIME";
			this.editInitInc.EditValueChanged += new System.EventHandler(this.ControlsChanged);
			// 
			// cbxInitMethod
			// 
			resources.ApplyResources(this.cbxInitMethod, "cbxInitMethod");
			this.cbxInitMethod.Name = "cbxInitMethod";
			this.cbxInitMethod.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxInitMethod.Properties.Buttons"))))});
			this.cbxInitMethod.Properties.Items.AddRange(new object[] {
			resources.GetString("cbxInitMethod.Properties.Items"),
			resources.GetString("cbxInitMethod.Properties.Items1"),
			resources.GetString("cbxInitMethod.Properties.Items2")});
			this.cbxInitMethod.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbxInitMethod.SelectedIndexChanged += new System.EventHandler(this.ControlsChanged);
			// 
			// labelControl2
			// 
			this.labelControl2.Appearance.Options.UseTextOptions = true;
			this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// editDeckInc
			// 
			resources.ApplyResources(this.editDeckInc, "editDeckInc");
			this.editDeckInc.Name = "editDeckInc";
			this.editDeckInc.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editDeckInc.Properties.Increment = new decimal(new int[] {
			5,
			0,
			0,
			0});
			this.editDeckInc.Properties.IsFloatValue = false;
			this.editDeckInc.Properties.Mask.EditMask = resources.GetString("editDeckInc.Properties.Mask.EditMask");
			this.editDeckInc.Properties.MaxValue = new decimal(new int[] {
			30000,
			0,
			0,
			0});
			this.editDeckInc.Tag = "EBSDELAY_TIME";
			this.editDeckInc.EditValueChanged += new System.EventHandler(this.ControlsChanged);
			// 
			// rgpStepMethod
			// 
			resources.ApplyResources(this.rgpStepMethod, "rgpStepMethod");
			this.rgpStepMethod.Name = "rgpStepMethod";
			this.rgpStepMethod.Properties.Columns = 1;
			this.rgpStepMethod.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpStepMethod.Properties.Items"), resources.GetString("rgpStepMethod.Properties.Items1")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpStepMethod.Properties.Items2"), resources.GetString("rgpStepMethod.Properties.Items3")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpStepMethod.Properties.Items4"), resources.GetString("rgpStepMethod.Properties.Items5"))});
			// 
			// cbxDeckMethod
			// 
			resources.ApplyResources(this.cbxDeckMethod, "cbxDeckMethod");
			this.cbxDeckMethod.Name = "cbxDeckMethod";
			this.cbxDeckMethod.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxDeckMethod.Properties.Buttons"))))});
			this.cbxDeckMethod.Properties.Items.AddRange(new object[] {
			resources.GetString("cbxDeckMethod.Properties.Items"),
			resources.GetString("cbxDeckMethod.Properties.Items1"),
			resources.GetString("cbxDeckMethod.Properties.Items2")});
			this.cbxDeckMethod.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbxDeckMethod.SelectedIndexChanged += new System.EventHandler(this.ControlsChanged);
			// 
			// editNextTime
			// 
			resources.ApplyResources(this.editNextTime, "editNextTime");
			this.editNextTime.Name = "editNextTime";
			this.editNextTime.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("editNextTime.Properties.Appearance.Font")));
			this.editNextTime.Properties.Appearance.Options.UseFont = true;
			this.editNextTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editNextTime.Tag = "EBSDELAY_TIME";
			this.editNextTime.EditValueChanged += new System.EventHandler(this.editNextTime_EditValueChanged);
			// 
			// lblNextTime
			// 
			this.lblNextTime.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lblNextTime.Appearance.Font")));
			this.lblNextTime.Appearance.Options.UseFont = true;
			this.lblNextTime.Appearance.Options.UseTextOptions = true;
			this.lblNextTime.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			resources.ApplyResources(this.lblNextTime, "lblNextTime");
			this.lblNextTime.Name = "lblNextTime";
			// 
			// labelUseOffsets
			// 
			resources.ApplyResources(this.labelUseOffsets, "labelUseOffsets");
			this.labelUseOffsets.Name = "labelUseOffsets";
			// 
			// btnPrefs
			// 
			this.btnPrefs.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("btnPrefs.Appearance.Font")));
			this.btnPrefs.Appearance.Options.UseFont = true;
			resources.ApplyResources(this.btnPrefs, "btnPrefs");
			this.btnPrefs.Name = "btnPrefs";
			this.btnPrefs.Click += new System.EventHandler(this.btnPrefs_Click);
			// 
			// btnToggleDisplayHoleView
			// 
			resources.ApplyResources(this.btnToggleDisplayHoleView, "btnToggleDisplayHoleView");
			this.btnToggleDisplayHoleView.Name = "btnToggleDisplayHoleView";
			this.btnToggleDisplayHoleView.CheckedChanged += new System.EventHandler(this.btnToggleDisplayHoleView_CheckedChanged);
			// 
			// rgpStep
			// 
			resources.ApplyResources(this.rgpStep, "rgpStep");
			this.rgpStep.Name = "rgpStep";
			this.rgpStep.Properties.Columns = 2;
			this.rgpStep.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpStep.Properties.Items"), resources.GetString("rgpStep.Properties.Items1")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpStep.Properties.Items2"), resources.GetString("rgpStep.Properties.Items3")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpStep.Properties.Items4"), resources.GetString("rgpStep.Properties.Items5")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpStep.Properties.Items6"), resources.GetString("rgpStep.Properties.Items7")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpStep.Properties.Items8"), resources.GetString("rgpStep.Properties.Items9")),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgpStep.Properties.Items10"), resources.GetString("rgpStep.Properties.Items11"))});
			this.rgpStep.SelectedIndexChanged += new System.EventHandler(this.rgpStep_SelectedIndexChanged);
			// 
			// checkSelectHoleTrack
			// 
			resources.ApplyResources(this.checkSelectHoleTrack, "checkSelectHoleTrack");
			this.checkSelectHoleTrack.Name = "checkSelectHoleTrack";
			this.checkSelectHoleTrack.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
			this.checkSelectHoleTrack.CheckedChanged += new System.EventHandler(this.checkSelectHoleTrack_CheckedChanged);
			// 
			// ucEBSToolBar
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.checkSelectHoleTrack);
			this.Controls.Add(this.btnToggleDisplayHoleView);
			this.Controls.Add(this.btnPrefs);
			this.Controls.Add(this.labelUseOffsets);
			this.Controls.Add(this.labelControl3);
			this.Controls.Add(this.editInitInc);
			this.Controls.Add(this.cbxInitMethod);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.editDeckInc);
			this.Controls.Add(this.rgpStepMethod);
			this.Controls.Add(this.rgpStep);
			this.Controls.Add(this.cbxDeckMethod);
			this.Controls.Add(this.editNextTime);
			this.Controls.Add(this.lblNextTime);
			this.Name = "ucEBSToolBar";
			((System.ComponentModel.ISupportInitialize)(this.editInitInc.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxInitMethod.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editDeckInc.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgpStepMethod.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxDeckMethod.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editNextTime.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rgpStep.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkSelectHoleTrack.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
