/*
 * Edits loading-rule settings (main and alternate backfill, merge flags, dry buffer distance and
 * deck tolerance) against one of two stores. If SetDataContainer has not supplied an
 * OldHoleLoadingRules object, the page reads and writes user preference values. Otherwise it reads
 * and writes the active blast's BaseDesignData, and does nothing when no blast is active. On Load
 * the page sets up units and editors, then SetControlValues fills both backfill combos from one
 * pick list and selects the stored IDs. AcceptChanges writes the controls back through
 * GetControlValues into the same store.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.XtraEditors;

using Calnoza.Utils.IO;
using Calnoza.WinForms;

using QuateLio;
using Galmevo.RMLibrary;
using Galmevo.WinForms;


#endregion


namespace Galmevo.CommonDesign.Forms
{
	/// <summary>
	/// Page in Program options for process prefs
	/// </summary>
	public class ucLoadingRulesPrefs : DevExpress.XtraEditors.XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
	{
		//Attributes -------------------------------------------------
		#region Private attributes

		private PickList _BackfillPickList = null;
		/// <summary>
		/// Set by SetDataContainer; only whether it is null is used, and that choice selects
		/// preferences (null) or the active blast (non-null).
		/// </summary>
		private OldHoleLoadingRules _Settings = null;
		/// <summary>
		/// Created only in the preference branch of SetControlValues, because the blast branch uses
		/// the blast's own pick lists.
		/// </summary>
		private RMSelectorMgr _RMSelectorMgr = null;
		private RMPickListMgr _PickListMgr = null;

		#endregion


		#region Implementation

		#region Construction

		/// <summary>
		/// Constructor
		/// </summary>
		public ucLoadingRulesPrefs()
		{
            // Must run first: every visibility line below dereferences controls that
            // InitializeComponent creates.
            InitializeComponent();

            // Hiding controls when the advanced feature is off does not stop their values being
            // loaded and saved by SetControlValues and GetControlValues.
            labelControl2.Visible = SPFeatures.AdvLoadingRules;
            cbxCoalBackfill.Visible = SPFeatures.AdvLoadingRules;
            btnClearAlt.Visible = SPFeatures.AdvLoadingRules;

            chkCoalBackfill.Visible = SPFeatures.AdvLoadingRules;
            chkMergeDry.Visible = SPFeatures.AdvLoadingRules;

            labelControl4.Visible = SPFeatures.AdvLoadingRules;
            labelControl5.Visible = SPFeatures.AdvLoadingRules;
            labelControl6.Visible = SPFeatures.AdvLoadingRules;
            editTolerance.Visible = SPFeatures.AdvLoadingRules;
            editWaterBuffer.Visible = SPFeatures.AdvLoadingRules;

            labUnits1.Visible = SPFeatures.AdvLoadingRules;
            labUnits2.Visible = SPFeatures.AdvLoadingRules;

		}

		/// <summary>
		/// Relies on SetDataContainer having run before Load, since _Settings decides which store
		/// is read.
		/// </summary>
		private void SetControlValues()
		{
			if (_Settings == null)
			{
				// storage
				this._RMSelectorMgr = new RMSelectorMgr();
				// The pick list manager is built on the selector manager just created.
				this._PickListMgr = new RMPickListMgr(this._RMSelectorMgr);

				// get blasthole picklist
				this._BackfillPickList = this._PickListMgr.GetPickList(RMPickListMgr.GetBackFill, false, false);

				// get current backfill options
				cbxBackfill.Properties.Items.Clear();
				// Each combo is cleared first so its items are not duplicated, then filled from
				// the same backfill pick list.
				this._BackfillPickList.FillList(cbxBackfill.Properties.Items);

				// current stored backfill
				string currFill = PreferenceMgr.UserData.asString(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_BACKFILL_RID, "");
				// The stored backfill ID, defaulting to "" when absent, is looked up in the
				// combo's items, and the returned index becomes the selection.
				cbxBackfill.SelectedIndex = PickListItem.SearchPickList(cbxBackfill.Properties.Items, currFill);

				// get current backfill options
				cbxCoalBackfill.Properties.Items.Clear();
				this._BackfillPickList.FillList(cbxCoalBackfill.Properties.Items);

				// current stored backfill
				currFill = PreferenceMgr.UserData.asString(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_ALTBACKFILL_RID, "");
				cbxCoalBackfill.SelectedIndex = PickListItem.SearchPickList(cbxCoalBackfill.Properties.Items, currFill);

				chkCoalBackfill.Checked = PreferenceMgr.UserData.asBool(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_USEALTBACKFILL, false);
				chkMergeDry.Checked = PreferenceMgr.UserData.asBool(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_MERGELOADING, false);
				// Merge-like-decks defaults to true, whereas the other two flags default to false.
				chkMergeLikeDecks.Checked = PreferenceMgr.UserData.asBool(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_MERGELIKEDECKS, true);

				editWaterBuffer.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_DRYBUFFER, 2.0));
				// Tolerance lives under the RMResourceMgr node with an RMSelectorMgr key, unlike
				// the other values; its default is 0.1, and the dry buffer default is 2.0.
				editTolerance.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble(RMResourceMgr.PREF_NODENAME + "/" + RMSelectorMgr.PREF_DECKTOLERANCE, 0.1));

				// update page labels
				this.labelHeading.Text += " ( " + Properties.StrResources.stStartingValuesPrefs + " )";
			}
			else
			{
				// check for active blast
				if (BlastContext.Context != null)
				{
					// use blasting picklist for this blast
					this._BackfillPickList = BlastContext.Context.PickLists.GetPickList(RMPickListMgr.GetBackFill, false, false);

					// get current backfill options
					cbxBackfill.Properties.Items.Clear();
					this._BackfillPickList.FillList(cbxBackfill.Properties.Items);

					// current stored backfill
					string currFill = BlastContext.Context.BaseDesignData.BackfillRID;
					cbxBackfill.SelectedIndex = PickListItem.SearchPickList(cbxBackfill.Properties.Items, currFill);

					// get current backfill options
					cbxCoalBackfill.Properties.Items.Clear();
					this._BackfillPickList.FillList(cbxCoalBackfill.Properties.Items);

					// current stored backfill
					currFill = BlastContext.Context.BaseDesignData.AltBackfillRID;
					cbxCoalBackfill.SelectedIndex = PickListItem.SearchPickList(cbxCoalBackfill.Properties.Items, currFill);

					chkCoalBackfill.Checked = BlastContext.Context.BaseDesignData.UseAltBackfill;
					chkMergeDry.Checked = BlastContext.Context.BaseDesignData.MergeDryLoading;
					chkMergeLikeDecks.Checked = BlastContext.Context.BaseDesignData.MergeLikeDecks;

					editWaterBuffer.Value = Convert.ToDecimal(BlastContext.Context.BaseDesignData.DryBufferDistance);
					editTolerance.Value = Convert.ToDecimal(BlastContext.Context.BaseDesignData.NewDeckTolerance);
				}
			}

			// Runs in both branches so the alternate-backfill checkbox matches the selection just
			// loaded.
			UpdateControlState();
		}

		private void UpdateControlState()
		{
			// An index of -1 means no alternate backfill is selected, so the option to use one is
			// disabled.
			chkCoalBackfill.Enabled = cbxCoalBackfill.SelectedIndex > -1;
		}

		/// <summary>
		/// Wired in InitializeComponent; keeps the checkbox state in step when the user picks or
		/// changes the alternate backfill.
		/// </summary>
		private void cbxCoalBackfill_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateControlState();
		}


		/// <summary>
		/// Mirrors SetControlValues: the same null test on _Settings picks preferences or the
		/// active blast, and each value goes back to the key or property it was read from.
		/// </summary>
		private void GetControlValues()
		{
			if (_Settings == null)
			{
				string currFill = "";
				// When nothing is selected, an empty ID is stored, so the backfill setting is
				// cleared rather than left at its old value.
				if (cbxBackfill.SelectedIndex != -1)
					currFill = (cbxBackfill.SelectedItem as PickListItem).XRID;

				PreferenceMgr.UserData.SetValue(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_BACKFILL_RID, currFill);

				currFill = "";
				if (cbxCoalBackfill.SelectedIndex != -1)
					currFill = (cbxCoalBackfill.SelectedItem as PickListItem).XRID;

				PreferenceMgr.UserData.SetValue(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_ALTBACKFILL_RID, currFill);

				// SpinEdit values are decimal, so they are converted to double for storage.
				PreferenceMgr.UserData.SetValue(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_DRYBUFFER, Convert.ToDouble(editWaterBuffer.Value));
				PreferenceMgr.UserData.SetValue(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_USEALTBACKFILL, chkCoalBackfill.Checked);
				PreferenceMgr.UserData.SetValue(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_MERGELOADING, chkMergeDry.Checked);
				PreferenceMgr.UserData.SetValue(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_MERGELIKEDECKS, chkMergeLikeDecks.Checked);

				// Written to the same RMResourceMgr node and RMSelectorMgr key that
				// SetControlValues and CopyFromProgramSettings read from.
				PreferenceMgr.UserData.SetValue(RMResourceMgr.PREF_NODENAME + "/" + RMSelectorMgr.PREF_DECKTOLERANCE, Convert.ToDouble(editTolerance.Value));
			}
			else
			{
				// Without an active blast nothing is written, yet AcceptChanges still reports
				// success.
				if (BlastContext.Context != null)
				{
					string currFill = "";
					if (cbxBackfill.SelectedIndex != -1)
						currFill = (cbxBackfill.SelectedItem as PickListItem).XRID;

					BlastContext.Context.BaseDesignData.BackfillRID = currFill;

					currFill = "";
					if (cbxCoalBackfill.SelectedIndex != -1)
						currFill = (cbxCoalBackfill.SelectedItem as PickListItem).XRID;

					BlastContext.Context.BaseDesignData.AltBackfillRID = currFill;

					BlastContext.Context.BaseDesignData.DryBufferDistance = Convert.ToDouble(editWaterBuffer.Value);
					BlastContext.Context.BaseDesignData.NewDeckTolerance = Convert.ToDouble(editTolerance.Value);
					BlastContext.Context.BaseDesignData.UseAltBackfill = chkCoalBackfill.Checked;
					BlastContext.Context.BaseDesignData.MergeDryLoading = chkMergeDry.Checked;

					BlastContext.Context.BaseDesignData.MergeLikeDecks = chkMergeLikeDecks.Checked;
				}
			}
		}

		/// <summary>
		/// Wired to Load in InitializeComponent, so loading happens after SetDataContainer has had
		/// a chance to run.
		/// </summary>
		private void ucLoadingRulesPrefs_Load(object sender, EventArgs e)
		{
			// Both unit labels show the small metre unit string that UnitsMgr supplies.
			labUnits1.Text = "(" + UnitsMgr.UnitStr(UnitType.MetreSmall) + ")" ;
			labUnits2.Text = "(" + UnitsMgr.UnitStr(UnitType.MetreSmall) + ")";

			// setup editors
            UIEditControlsMgr.SetUIEditor(editWaterBuffer);
            // The editors are set up before SetControlValues assigns their values.
            UIEditControlsMgr.SetUIEditor(editTolerance);

			SetControlValues();
		}

		#endregion


		#region IModuleAppSettingsPage Members

		// return caption for page
		public string GetSettingsCaption()
		{
			// Caption for this page in the settings dialog.
			return Properties.StrResources.stLoadingRules;
		}

		// accept the changes
		public bool AcceptChanges(ref bool restartRequired)
		{
			// Always returns true, and restartRequired is never changed.
			GetControlValues();

			return true;
		}

		// Update page based on settings
		public void SetDataContainer(object dataContainer)
		{
			// The "as" cast yields null for null or for any other type, which puts the page in
			// preference mode.
			this._Settings = dataContainer as OldHoleLoadingRules;
		}

		// Page can be used for blast options as well
		public bool ProgramOnly()
		{
			// Returning false lets this page appear among blast options as well as program
			// options.
			return false;
		}

		// Copy current values from program settings.  Used when determing
		// what settings to copy to a blast
		public void CopyFromProgramSettings()
		{
			// current stored backfill
			string currFill = PreferenceMgr.UserData.asString(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_BACKFILL_RID, "");
			// Reselects within the items already in the combos; the combos are not cleared or
			// refilled here, so this relies on SetControlValues having filled them.
			cbxBackfill.SelectedIndex = PickListItem.SearchPickList(cbxBackfill.Properties.Items, currFill);

			// current stored backfill
			currFill = PreferenceMgr.UserData.asString(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_ALTBACKFILL_RID, "");
			cbxCoalBackfill.SelectedIndex = PickListItem.SearchPickList(cbxCoalBackfill.Properties.Items, currFill);

			chkCoalBackfill.Checked = PreferenceMgr.UserData.asBool(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_USEALTBACKFILL, false);
			chkMergeDry.Checked = PreferenceMgr.UserData.asBool(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_MERGELOADING, false);
			chkMergeLikeDecks.Checked = PreferenceMgr.UserData.asBool(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_MERGELIKEDECKS, true);

			editWaterBuffer.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble(OldHoleLoadingRules.PREF_NODENAME + "/" + OldHoleLoadingRules.PREF_DRYBUFFER, 2.0));
			editTolerance.Value = Convert.ToDecimal(PreferenceMgr.UserData.asDouble(RMResourceMgr.PREF_NODENAME + "/" + RMSelectorMgr.PREF_DECKTOLERANCE, 0.1));

		}

		#endregion


		#region IucTranslationCheck

		private void btnClearFill_Click(object sender, EventArgs e)
		{
			// Clears only the displayed text; GetControlValues decides what to save from
			// SelectedIndex.
			cbxBackfill.Text = "";
		}

		private void btnClearAlt_Click(object sender, EventArgs e)
		{
			// Same as btnClearFill_Click, but for the alternate backfill combo.
			cbxCoalBackfill.Text = "";
		}

		/// <summary>
		/// Number of views available to translate
		/// </summary>
		/// <returns></returns>
		public int GetNumTranslationViews()
		{
			// A single view, so ShowTranslationView has nothing to switch between.
			return 1;
		}

		/// <summary>
		/// Display specified view
		/// </summary>
		/// <param name="view">View to display</param>
		public void ShowTranslationView(int view)
		{
		}

		#endregion

		#endregion


		#region Free resources

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the container only when disposing managed resources and only if one was
			// created.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#endregion

		/// <summary>
		/// Designer-generated layout: positions and captions come from resources, both spin editors
		/// have a maximum of 100, and the editors are tagged HOLE_LENGTH and DECK_LENGTH.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucLoadingRulesPrefs));
			this.chkMergeDry = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.editWaterBuffer = new DevExpress.XtraEditors.SpinEdit();
			this.chkCoalBackfill = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.cbxCoalBackfill = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.editTolerance = new DevExpress.XtraEditors.SpinEdit();
			this.cbxBackfill = new DevExpress.XtraEditors.ComboBoxEdit();
			this.btnClearFill = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.btnClearAlt = new DevExpress.XtraEditors.SimpleButton();
			this.labelHeading = new DevExpress.XtraEditors.LabelControl();
			this.labUnits2 = new DevExpress.XtraEditors.LabelControl();
			this.labUnits1 = new DevExpress.XtraEditors.LabelControl();
			this.chkMergeLikeDecks = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.chkMergeDry.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editWaterBuffer.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCoalBackfill.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxCoalBackfill.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editTolerance.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxBackfill.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkMergeLikeDecks.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// chkMergeDry
			// 
			resources.ApplyResources(this.chkMergeDry, "chkMergeDry");
			this.chkMergeDry.Name = "chkMergeDry";
			this.chkMergeDry.Properties.Caption = resources.GetString("chkMergeDry.Properties.Caption");
			// 
			// labelControl4
			// 
			this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// editWaterBuffer
			// 
			resources.ApplyResources(this.editWaterBuffer, "editWaterBuffer");
			this.editWaterBuffer.Name = "editWaterBuffer";
			this.editWaterBuffer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editWaterBuffer.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.editWaterBuffer.Tag = "HOLE_LENGTH";
			// 
			// chkCoalBackfill
			// 
			resources.ApplyResources(this.chkCoalBackfill, "chkCoalBackfill");
			this.chkCoalBackfill.Name = "chkCoalBackfill";
			this.chkCoalBackfill.Properties.Appearance.Options.UseTextOptions = true;
			this.chkCoalBackfill.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.chkCoalBackfill.Properties.AutoHeight = ((bool)(resources.GetObject("chkCoalBackfill.Properties.AutoHeight")));
			this.chkCoalBackfill.Properties.Caption = resources.GetString("chkCoalBackfill.Properties.Caption");
			// 
			// labelControl5
			// 
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// cbxCoalBackfill
			// 
			resources.ApplyResources(this.cbxCoalBackfill, "cbxCoalBackfill");
			this.cbxCoalBackfill.Name = "cbxCoalBackfill";
			this.cbxCoalBackfill.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxCoalBackfill.Properties.Buttons"))))});
			this.cbxCoalBackfill.SelectedIndexChanged += new System.EventHandler(this.cbxCoalBackfill_SelectedIndexChanged);
			// 
			// labelControl6
			// 
			this.labelControl6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			// 
			// labelControl2
			// 
			this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// editTolerance
			// 
			resources.ApplyResources(this.editTolerance, "editTolerance");
			this.editTolerance.Name = "editTolerance";
			this.editTolerance.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.editTolerance.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.editTolerance.Tag = "DECK_LENGTH";
			// 
			// cbxBackfill
			// 
			resources.ApplyResources(this.cbxBackfill, "cbxBackfill");
			this.cbxBackfill.Name = "cbxBackfill";
			this.cbxBackfill.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxBackfill.Properties.Buttons"))))});
			// 
			// btnClearFill
			// 
			resources.ApplyResources(this.btnClearFill, "btnClearFill");
			this.btnClearFill.Name = "btnClearFill";
			this.btnClearFill.Click += new System.EventHandler(this.btnClearFill_Click);
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// btnClearAlt
			// 
			resources.ApplyResources(this.btnClearAlt, "btnClearAlt");
			this.btnClearAlt.Name = "btnClearAlt";
			this.btnClearAlt.Click += new System.EventHandler(this.btnClearAlt_Click);
			// 
			// labelHeading
			// 
			this.labelHeading.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelHeading.Appearance.Font")));
			resources.ApplyResources(this.labelHeading, "labelHeading");
			this.labelHeading.Name = "labelHeading";
			// 
			// labUnits2
			// 
			resources.ApplyResources(this.labUnits2, "labUnits2");
			this.labUnits2.Name = "labUnits2";
			// 
			// labUnits1
			// 
			resources.ApplyResources(this.labUnits1, "labUnits1");
			this.labUnits1.Name = "labUnits1";
			// 
			// chkMergeLikeDecks
			// 
			resources.ApplyResources(this.chkMergeLikeDecks, "chkMergeLikeDecks");
			this.chkMergeLikeDecks.Name = "chkMergeLikeDecks";
			this.chkMergeLikeDecks.Properties.Caption = resources.GetString("chkMergeLikeDecks.Properties.Caption");
			// 
			// ucLoadingRulesPrefs
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkCoalBackfill);
			this.Controls.Add(this.chkMergeLikeDecks);
			this.Controls.Add(this.labUnits1);
			this.Controls.Add(this.labUnits2);
			this.Controls.Add(this.labelHeading);
			this.Controls.Add(this.btnClearAlt);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.chkMergeDry);
			this.Controls.Add(this.btnClearFill);
			this.Controls.Add(this.labelControl4);
			this.Controls.Add(this.cbxBackfill);
			this.Controls.Add(this.editTolerance);
			this.Controls.Add(this.editWaterBuffer);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.labelControl6);
			this.Controls.Add(this.labelControl5);
			this.Controls.Add(this.cbxCoalBackfill);
			this.Name = "ucLoadingRulesPrefs";
			this.Load += new System.EventHandler(this.ucLoadingRulesPrefs_Load);
			((System.ComponentModel.ISupportInitialize)(this.chkMergeDry.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editWaterBuffer.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCoalBackfill.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxCoalBackfill.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editTolerance.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbxBackfill.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkMergeLikeDecks.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Checked for null in Dispose.
		/// </summary>
		private IContainer components;
		private CheckEdit chkMergeDry;
		private LabelControl labelControl4;
		private SpinEdit editWaterBuffer;
		private CheckEdit chkCoalBackfill;
		private LabelControl labelControl5;
		private ComboBoxEdit cbxCoalBackfill;
		private LabelControl labelControl6;
		private LabelControl labelControl2;
		private SpinEdit editTolerance;
		private ComboBoxEdit cbxBackfill;
		private SimpleButton btnClearFill;
		private LabelControl labelControl1;
		private SimpleButton btnClearAlt;
		private LabelControl labelHeading;
		private LabelControl labUnits2;
		private LabelControl labUnits1;
		private CheckEdit chkMergeLikeDecks;
	}
}
