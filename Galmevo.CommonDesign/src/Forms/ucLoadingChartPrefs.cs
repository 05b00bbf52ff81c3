/*
 * Provides a settings page for loading chart display options, and it edits one of two stores.
 * SetDataContainer chooses the store: given a DefaultValues object, the page edits that object's
 * LoadingChartPrefs; given anything else, it reads and writes per-user values through
 * AppUtils.UserData under keys built as PREF_NODENAME + "/" + option name, falling back to the
 * DEF_ constants. SetControlValues fills the controls from the chosen store, and AcceptChanges
 * writes them back through GetControlValues. Three options are three-way positions, each shown as
 * a check box plus a two-item radio group. Static properties read the same user keys so other code
 * can get the program-level values without creating the page.
 */
namespace Galmevo.CommonDesign.Forms
{
    using Calnoza.WinForms;
    using Classes;
    using Controls;
    using Galmevo.CommonDesign.Classes;
    using Galmevo.CommonDesign.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;


    /// <summary>
    /// We can get a few values from the DMLibrary definitions but they are globals.
    /// This is where you want to set them.
    /// </summary>
    public class ucLoadingChartPrefs : DevExpress.XtraEditors.XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
    {
        /// <summary>
        /// A null value means the page edits the per-user program settings; otherwise it edits this
        /// object in place. Only SetDataContainer assigns it, and both SetControlValues and
        /// GetControlValues branch on it, so it decides where AcceptChanges writes.
        /// </summary>
        private LoadingChartPrefs _Settings = null;

        private IContainer components = null;
        private DevExpress.XtraEditors.CheckEdit checkDiameter;
        private DevExpress.XtraEditors.CheckEdit checkExplosives;
        private DevExpress.XtraEditors.CheckEdit checkHoleId;
        private DevExpress.XtraEditors.CheckEdit checkInitiatingSystem;
        private DevExpress.XtraEditors.CheckEdit checkInitiatorDepth;
        private DevExpress.XtraEditors.CheckEdit checkWater;
        private DevExpress.XtraEditors.RadioGroup rgInitiatingSystem;
        private DevExpress.XtraEditors.RadioGroup rgExplosives;
        private DevExpress.XtraEditors.LabelControl labelHeading;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SpinEdit spinFontSize;
        private DevExpress.XtraEditors.CheckEdit checkDrawUpholesInverted;
        private DevExpress.XtraEditors.CheckEdit checkDepthsFromCollar;
        private DevExpress.XtraEditors.CheckEdit checkShowDetNumber;
        private DevExpress.XtraEditors.RadioGroup rgUngassedCollar;
        private DevExpress.XtraEditors.CheckEdit checkUngassedCollar;

        public ucLoadingChartPrefs()
        {
            InitializeComponent();
        }

        #region IModulePage

        /// <summary>
        /// The ungassed-collar controls are first enabled from the variable density flag in the
        /// blast context's default values. UpdateEnableState then runs last, so each radio group's
        /// final enabled state matches its check box, and that includes rgUngassedCollar.
        /// </summary>
        private void ucLoadingChartPrefs_Load(object sender, EventArgs e)
        {

            checkWater.Enabled = true;
            checkUngassedCollar.Enabled = BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity;
            rgUngassedCollar.Enabled = BlastContext.Context.SPDefaultValues.VariableDensitySettings.EnableVariableDensity;
            UpdateEnableState();
        }


        /// <summary>
        /// Fills every control from whichever store _Settings selects. Each setting goes through a
        /// lookup that supplies the matching DEF_ constant when the user key is absent, and the
        /// three position settings go through SetThreeState.
        /// </summary>
        private void SetControlValues()
        {
            if (_Settings == null)
            {
                // copy from Program.config
                checkDiameter.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowDiameter,
                    LoadingChartPrefs.DEF_ShowDiameter);
                checkHoleId.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowHoleID,
                    LoadingChartPrefs.DEF_ShowHoleId);
                checkInitiatorDepth.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowInitiatorDepth,
                    LoadingChartPrefs.DEF_ShowInitiatorDepth);
                checkWater.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowWater,
                    LoadingChartPrefs.DEF_ShowWater);

                // asEnum takes the key, the enum type and a default, and returns an object that is
                // cast back to LoadDiaShowPosition.
                LoadDiaShowPosition pos_is = (LoadDiaShowPosition)AppUtils.UserData.asEnum(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_InitSysPosition,
                           typeof(LoadDiaShowPosition), LoadingChartPrefs.DEF_InitSys);
                SetThreeState(pos_is, checkInitiatingSystem, rgInitiatingSystem);

                LoadDiaShowPosition pos_expl = (LoadDiaShowPosition)AppUtils.UserData.asEnum(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ExplPosition,
                    typeof(LoadDiaShowPosition), LoadingChartPrefs.DEF_Explos);
                SetThreeState(pos_expl, checkExplosives, rgExplosives);

                LoadDiaShowPosition pos_ug = (LoadDiaShowPosition)AppUtils.UserData.asEnum(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_UngassedCollarPosition,
                           typeof(LoadDiaShowPosition), LoadingChartPrefs.DEF_UngassedCollar);
                SetThreeState(pos_ug, checkUngassedCollar, rgUngassedCollar);

                // The value is read as a double and put in EditValue. The spin edit's range is 6
                // to 36, with IsFloatValue false.
                spinFontSize.EditValue = AppUtils.UserData.asDouble(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_FONTSIZE, 
                    LoadingChartPrefs.DEF_FONTSIZE);

                //Populate the new option
                checkDrawUpholesInverted.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_DrawUpholesInverted,
                    LoadingChartPrefs.DEF_DrawUpholesInverted);

                // Depths From Collar option
                checkDepthsFromCollar.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_DepthsFromCollar,
                    LoadingChartPrefs.DEF_DepthsFromCollar);

                checkShowDetNumber.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowDetNumber,
                    LoadingChartPrefs.DEF_ShowDetNumber);

                // In program-settings mode only, the heading gets a suffix that marks the values
                // as starting values rather than settings of a data container.
                labelHeading.Text += " ( " + StrResources.stStartingValuesPrefs + " )";

            }
            else
            {
                // copy from Design.config
                checkDiameter.Checked = _Settings.ShowDiameter;
                checkHoleId.Checked = _Settings.ShowHoleId;
                checkInitiatorDepth.Checked = _Settings.ShowInitiatorDepth;
                checkWater.Checked = _Settings.ShowWater;

                SetThreeState(_Settings.InitSys, checkInitiatingSystem, rgInitiatingSystem);
                SetThreeState(_Settings.Explos, checkExplosives, rgExplosives);
                SetThreeState(_Settings.UngassedCollarPosition, checkUngassedCollar, rgUngassedCollar);

                spinFontSize.EditValue = _Settings.FontSize;

                //Populate the new option
                checkDrawUpholesInverted.Checked = _Settings.DrawUpholesInverted;

                checkDepthsFromCollar.Checked = _Settings.DepthsFromCollar;

                checkShowDetNumber.Checked = _Settings.ShowDetNumber;
            }
        }

        /// <summary>
        /// Splits one position value across two controls. The check box is ticked for any value
        /// whose underlying number is nonzero. The radio group gets index 0 only for ShowOnLeft and
        /// index 1 for any other value. For example, ShowOnRight gives a ticked box and index 1,
        /// and a zero value gives an unticked box, still with index 1.
        /// </summary>
        private void SetThreeState(LoadDiaShowPosition val, DevExpress.XtraEditors.CheckEdit checkEdit,
            DevExpress.XtraEditors.RadioGroup radioGroup)
        {
            // The enum is cast to uint, so the check depends on the numeric value, not on
            // comparing against a named member.
            checkEdit.Checked = ((uint)val != 0);
            if (val == LoadDiaShowPosition.ShowOnLeft)
				radioGroup.SelectedIndex = 0;
			else
				radioGroup.SelectedIndex = 1;
		}

		/// <summary>
		/// Mirror of SetControlValues: each control is written to the same key or property that
		/// SetControlValues reads it from, so a save followed by a reload shows the same state.
		/// </summary>
		private void GetControlValues()
        {
            if (_Settings == null)
            {
                // copy to Program.config
                Calnoza.WinForms.AppUtils.UserData.SetValue(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowDiameter,
                   checkDiameter.Checked);
                Calnoza.WinForms.AppUtils.UserData.SetValue(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowHoleID,
                    checkHoleId.Checked);
                Calnoza.WinForms.AppUtils.UserData.SetValue(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowInitiatorDepth,
                    checkInitiatorDepth.Checked);
                Calnoza.WinForms.AppUtils.UserData.SetValue(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowWater,
                    checkWater.Checked);

                // SetValue receives the enum value built by GetThreeState, and SetControlValues
                // later reads it back with asEnum.
                Calnoza.WinForms.AppUtils.UserData.SetValue(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_InitSysPosition,
                    GetThreeState(checkInitiatingSystem, rgInitiatingSystem));
                Calnoza.WinForms.AppUtils.UserData.SetValue(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ExplPosition,
                    GetThreeState(checkExplosives, rgExplosives));
                Calnoza.WinForms.AppUtils.UserData.SetValue(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_UngassedCollarPosition,
                    GetThreeState(checkUngassedCollar, rgUngassedCollar));

                // spinFontSize.Value is a decimal, so it is cast to float before storing. The
                // static FontSize property reads the value back as a double and casts it to float.
                Calnoza.WinForms.AppUtils.UserData.SetValue(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_FONTSIZE,
                    (float)spinFontSize.Value);

                Calnoza.WinForms.AppUtils.UserData.SetValue(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_DrawUpholesInverted,
                    checkDrawUpholesInverted.Checked);

                Calnoza.WinForms.AppUtils.UserData.SetValue(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_DepthsFromCollar,
                    checkDepthsFromCollar.Checked);

                Calnoza.WinForms.AppUtils.UserData.SetValue(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowDetNumber,
                    checkShowDetNumber.Checked);
            }
            else
            {
                // copy to Design.config
                _Settings.ShowDiameter = checkDiameter.Checked;
                _Settings.ShowHoleId = checkHoleId.Checked;
                _Settings.ShowInitiatorDepth = checkInitiatorDepth.Checked;
                _Settings.ShowWater = checkWater.Checked;

                _Settings.InitSys = GetThreeState(checkInitiatingSystem, rgInitiatingSystem);
                _Settings.Explos = GetThreeState(checkExplosives, rgExplosives);
                _Settings.UngassedCollarPosition = GetThreeState(checkUngassedCollar, rgUngassedCollar);

                _Settings.FontSize = (float)spinFontSize.Value;

                _Settings.DrawUpholesInverted = checkDrawUpholesInverted.Checked;

                _Settings.DepthsFromCollar = checkDepthsFromCollar.Checked;

                _Settings.ShowDetNumber = checkShowDetNumber.Checked;
            }
        }

        /// <summary>
        /// Inverse of SetThreeState. An unticked box returns DontShow whatever the radio selection.
        /// A ticked box returns ShowOnLeft for index 0 and ShowOnRight for any other index,
        /// including -1 when nothing is selected. For example, a ticked box with index 0 gives
        /// ShowOnLeft, and SetThreeState turns that back into a ticked box with index 0.
        /// </summary>
        private LoadDiaShowPosition GetThreeState(DevExpress.XtraEditors.CheckEdit checkEdit, DevExpress.XtraEditors.RadioGroup radioGroup)
        {
            if (!checkEdit.Checked)
                return LoadDiaShowPosition.DontShow;
            else if (radioGroup.SelectedIndex == 0)
				return LoadDiaShowPosition.ShowOnLeft;
			else
				return LoadDiaShowPosition.ShowOnRight;
		}



		/// <summary>
		/// Each radio group can be edited only while its own check box is ticked. It runs at load
		/// time and from the three CheckedChanged handlers, so the rule holds after every toggle.
		/// </summary>
		private void UpdateEnableState()
        {
            rgExplosives.Enabled = checkExplosives.Checked;
            rgInitiatingSystem.Enabled = checkInitiatingSystem.Checked;
            rgUngassedCollar.Enabled = checkUngassedCollar.Checked;
        }

        #endregion

        #region IAppSettings interface

        /// <summary>
        /// Writes the controls to the store chosen by the last SetDataContainer call. It always
        /// returns true and never changes restartRequired.
        /// </summary>
        public bool AcceptChanges(ref bool restartRequired)
        {
            // copy to Design.config
            GetControlValues();

            return true;
        }

        /// <summary>
        /// Loads the per-user program values into the controls whatever mode the page is in, using
        /// the same keys and defaults as the program branch of SetControlValues, but without
        /// changing the heading. _Settings is left untouched until AcceptChanges writes the
        /// controls into it.
        /// </summary>
        public void CopyFromProgramSettings()
        {
            // copy from Program.config
            checkDiameter.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowDiameter,
                LoadingChartPrefs.DEF_ShowDiameter);
            checkHoleId.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowHoleID,
                LoadingChartPrefs.DEF_ShowHoleId);
            checkInitiatorDepth.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowInitiatorDepth,
                LoadingChartPrefs.DEF_ShowInitiatorDepth);
            checkWater.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowWater,
                LoadingChartPrefs.DEF_ShowWater);

            LoadDiaShowPosition pos_is = (LoadDiaShowPosition)AppUtils.UserData.asEnum(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_InitSysPosition,
                       typeof(LoadDiaShowPosition), LoadingChartPrefs.DEF_InitSys);
            SetThreeState(pos_is, checkInitiatingSystem, rgInitiatingSystem);

            LoadDiaShowPosition pos_expl = (LoadDiaShowPosition)AppUtils.UserData.asEnum(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ExplPosition,
                    typeof(LoadDiaShowPosition), LoadingChartPrefs.DEF_Explos);
            SetThreeState(pos_expl, checkExplosives, rgExplosives);

            LoadDiaShowPosition pos_ug = (LoadDiaShowPosition)AppUtils.UserData.asEnum(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_UngassedCollarPosition,
                      typeof(LoadDiaShowPosition), LoadingChartPrefs.DEF_UngassedCollar);
            SetThreeState(pos_ug, checkUngassedCollar, rgUngassedCollar);

            spinFontSize.EditValue = AppUtils.UserData.asDouble(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_FONTSIZE,
                LoadingChartPrefs.DEF_FONTSIZE);

            //Populate the new option
            checkDrawUpholesInverted.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_DrawUpholesInverted,
                LoadingChartPrefs.DEF_DrawUpholesInverted);

            // Depths From Collar option
            checkDepthsFromCollar.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_DepthsFromCollar,
                LoadingChartPrefs.DEF_DepthsFromCollar);

            checkShowDetNumber.Checked = AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" + LoadingChartPrefs.PREF_ShowDetNumber,
                LoadingChartPrefs.DEF_ShowDetNumber);

        }

        public string GetSettingsCaption()
        {
            return StrResources.stLoadingChartOptions;
        }

        /// <summary>
        /// Returns false, so the page can also edit a data container passed to SetDataContainer.
        /// </summary>
        public bool ProgramOnly()
        {
            return false;
        }

        /// <summary>
        /// Any object that is not a DefaultValues, null included, selects program-settings mode.
        /// The controls are refilled straight away from the newly chosen store.
        /// </summary>
        public void SetDataContainer(object dataContainer)
        {
            _Settings = (dataContainer is DefaultValues) ? (dataContainer as DefaultValues).LoadingChartPrefs : null;
            SetControlValues();
        }

        #endregion

        #region IucTranslationCheck interface

        /// <summary>
        /// Reports a single translation view, and ShowTranslationView below ignores the index it is
        /// given.
        /// </summary>
        public int GetNumTranslationViews()
        {
            return 1;
        }

        public void ShowTranslationView(int view)
        {
        }

        /// <summary>
        /// InitializeComponent attaches this handler and the two below to the check boxes for
        /// initiating system, explosives and ungassed collar. The other check boxes have no handler
        /// because they have no dependent control.
        /// </summary>
        private void checkInitiatingSystem_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnableState();
        }

        private void checkExplosives_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnableState();
        }

        private void checkUngassedCollar_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnableState();
        }

        #endregion // IucTranslationCheck interface

        #region Static access to prefs

        /// <summary>
        /// Each static property reads the per-user store again on every access, falling back to the
        /// same DEF_ constant. They never see unsaved control edits or the LoadingChartPrefs of a
        /// data container.
        /// </summary>
        public static bool ShowDiameter
        {
            get
            {
                return AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" +
                    LoadingChartPrefs.PREF_ShowDiameter,
                    LoadingChartPrefs.DEF_ShowDiameter);
            }
        }

        public static bool ShowHoleId
        {
            get
            {
                return AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" +
                    LoadingChartPrefs.PREF_ShowHoleID,
                    LoadingChartPrefs.DEF_ShowHoleId);
            }
        }

        public static bool ShowInitiatorDepth
        {
            get
            {
                return AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" +
                    LoadingChartPrefs.PREF_ShowInitiatorDepth,
                    LoadingChartPrefs.DEF_ShowInitiatorDepth);
            }
        }

        public static bool ShowWater
        {
            get
            {
                return AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" +
                    LoadingChartPrefs.PREF_ShowWater,
                    LoadingChartPrefs.DEF_ShowWater);
            }
        }

        /// <summary>
        /// Uses the same key and default as the initiating-system branch in SetControlValues, so it
        /// returns what that page last saved in program-settings mode.
        /// </summary>
        public static LoadDiaShowPosition ISDataPosition
        {
            get
            {
                return (LoadDiaShowPosition)AppUtils.UserData.asEnum(LoadingChartPrefs.PREF_NODENAME + "/" +
                    LoadingChartPrefs.PREF_InitSysPosition,
                    typeof(LoadDiaShowPosition), LoadingChartPrefs.DEF_InitSys);
            }
        }

        public static LoadDiaShowPosition ExplDataPosition
        {
            get
            {
                return (LoadDiaShowPosition)AppUtils.UserData.asEnum(LoadingChartPrefs.PREF_NODENAME + "/" +
                    LoadingChartPrefs.PREF_ExplPosition,
                    typeof(LoadDiaShowPosition), LoadingChartPrefs.DEF_Explos);
            }
        }

        public static LoadDiaShowPosition UngassedCollarPosition
        {
            get
            {
                return (LoadDiaShowPosition)AppUtils.UserData.asEnum(LoadingChartPrefs.PREF_NODENAME + "/" +
                    LoadingChartPrefs.PREF_UngassedCollarPosition,
                    typeof(LoadDiaShowPosition), LoadingChartPrefs.DEF_UngassedCollar);
            }
        }




        /// <summary>
        /// The value is stored as a float by GetControlValues, read back here as a double, and
        /// narrowed to float again.
        /// </summary>
        public static float FontSize
        {
            get
            {
                return (float)AppUtils.UserData.asDouble(LoadingChartPrefs.PREF_NODENAME + "/" +
                    LoadingChartPrefs.PREF_FONTSIZE,
                    LoadingChartPrefs.DEF_FONTSIZE);
            }
        }

        public static bool DrawUpholesInverted
        {
            get
            {
                return AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" +
                    LoadingChartPrefs.PREF_DrawUpholesInverted,
                    LoadingChartPrefs.DEF_DrawUpholesInverted);
            }
        }

        public static bool DepthsFromCollar
        {
            get
            {
                return AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" +
                    LoadingChartPrefs.PREF_DepthsFromCollar,
                    LoadingChartPrefs.DEF_DepthsFromCollar);
            }
        }

        public static bool ShowDetNumber
        {
            get
            {
                return AppUtils.UserData.asBool(LoadingChartPrefs.PREF_NODENAME + "/" +
                    LoadingChartPrefs.PREF_ShowDetNumber,
                    LoadingChartPrefs.DEF_ShowDetNumber);
            }
        }



        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer component container when present, then lets the base class dispose
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The editors' Properties are wrapped in BeginInit/EndInit, and layout is suspended while
        /// captions, radio items and the font size range are applied from resources. The
        /// CheckedChanged handlers and the Load handler are attached here, so the enable logic
        /// depends on this method having run.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucLoadingChartPrefs));
            this.checkDiameter = new DevExpress.XtraEditors.CheckEdit();
            this.checkExplosives = new DevExpress.XtraEditors.CheckEdit();
            this.checkHoleId = new DevExpress.XtraEditors.CheckEdit();
            this.checkInitiatingSystem = new DevExpress.XtraEditors.CheckEdit();
            this.checkInitiatorDepth = new DevExpress.XtraEditors.CheckEdit();
            this.checkWater = new DevExpress.XtraEditors.CheckEdit();
            this.rgInitiatingSystem = new DevExpress.XtraEditors.RadioGroup();
            this.rgExplosives = new DevExpress.XtraEditors.RadioGroup();
            this.labelHeading = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.spinFontSize = new DevExpress.XtraEditors.SpinEdit();
            this.checkDrawUpholesInverted = new DevExpress.XtraEditors.CheckEdit();
            this.checkDepthsFromCollar = new DevExpress.XtraEditors.CheckEdit();
            this.checkShowDetNumber = new DevExpress.XtraEditors.CheckEdit();
            this.rgUngassedCollar = new DevExpress.XtraEditors.RadioGroup();
            this.checkUngassedCollar = new DevExpress.XtraEditors.CheckEdit();
            ((ISupportInitialize)(this.checkDiameter.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkExplosives.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkHoleId.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkInitiatingSystem.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkInitiatorDepth.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkWater.Properties)).BeginInit();
            ((ISupportInitialize)(this.rgInitiatingSystem.Properties)).BeginInit();
            ((ISupportInitialize)(this.rgExplosives.Properties)).BeginInit();
            ((ISupportInitialize)(this.spinFontSize.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkDrawUpholesInverted.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkDepthsFromCollar.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkShowDetNumber.Properties)).BeginInit();
            ((ISupportInitialize)(this.rgUngassedCollar.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkUngassedCollar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkDiameter
            // 
            resources.ApplyResources(this.checkDiameter, "checkDiameter");
            this.checkDiameter.Name = "checkDiameter";
            this.checkDiameter.Properties.Caption = resources.GetString("checkDiameter.Properties.Caption");
            // 
            // checkExplosives
            // 
            resources.ApplyResources(this.checkExplosives, "checkExplosives");
            this.checkExplosives.Name = "checkExplosives";
            this.checkExplosives.Properties.Caption = resources.GetString("checkExplosives.Properties.Caption");
            this.checkExplosives.CheckedChanged += new EventHandler(this.checkExplosives_CheckedChanged);
            // 
            // checkHoleId
            // 
            resources.ApplyResources(this.checkHoleId, "checkHoleId");
            this.checkHoleId.Name = "checkHoleId";
            this.checkHoleId.Properties.Caption = resources.GetString("checkHoleId.Properties.Caption");
            // 
            // checkInitiatingSystem
            // 
            resources.ApplyResources(this.checkInitiatingSystem, "checkInitiatingSystem");
            this.checkInitiatingSystem.Name = "checkInitiatingSystem";
            this.checkInitiatingSystem.Properties.Caption = resources.GetString("checkInitiatingSystem.Properties.Caption");
            this.checkInitiatingSystem.CheckedChanged += new EventHandler(this.checkInitiatingSystem_CheckedChanged);
            // 
            // checkInitiatorDepth
            // 
            resources.ApplyResources(this.checkInitiatorDepth, "checkInitiatorDepth");
            this.checkInitiatorDepth.Name = "checkInitiatorDepth";
            this.checkInitiatorDepth.Properties.Caption = resources.GetString("checkInitiatorDepth.Properties.Caption");
            // 
            // checkWater
            // 
            resources.ApplyResources(this.checkWater, "checkWater");
            this.checkWater.Name = "checkWater";
            this.checkWater.Properties.Caption = resources.GetString("checkWater.Properties.Caption");
            // 
            // rgInitiatingSystem
            // 
            resources.ApplyResources(this.rgInitiatingSystem, "rgInitiatingSystem");
            this.rgInitiatingSystem.Name = "rgInitiatingSystem";
            this.rgInitiatingSystem.Properties.Appearance.BackColor = Color.Transparent;
            this.rgInitiatingSystem.Properties.Appearance.Options.UseBackColor = true;
            this.rgInitiatingSystem.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgInitiatingSystem.Properties.Columns = 2;
            this.rgInitiatingSystem.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgInitiatingSystem.Properties.Items"), resources.GetString("rgInitiatingSystem.Properties.Items1")),
                new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgInitiatingSystem.Properties.Items2"), resources.GetString("rgInitiatingSystem.Properties.Items3"))});
            // 
            // rgExplosives
            // 
            resources.ApplyResources(this.rgExplosives, "rgExplosives");
            this.rgExplosives.Name = "rgExplosives";
            this.rgExplosives.Properties.Appearance.BackColor = Color.Transparent;
            this.rgExplosives.Properties.Appearance.Options.UseBackColor = true;
            this.rgExplosives.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgExplosives.Properties.Columns = 2;
            this.rgExplosives.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgExplosives.Properties.Items"), resources.GetString("rgExplosives.Properties.Items1")),
                new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgExplosives.Properties.Items2"), resources.GetString("rgExplosives.Properties.Items3"))});
            // 
            // labelHeading
            // 
            this.labelHeading.Appearance.Font = ((Font)(resources.GetObject("labelHeading.Appearance.Font")));
            this.labelHeading.Appearance.Options.UseFont = true;
            this.labelHeading.AutoEllipsis = true;
            resources.ApplyResources(this.labelHeading, "labelHeading");
            this.labelHeading.Name = "labelHeading";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // spinFontSize
            // 
            resources.ApplyResources(this.spinFontSize, "spinFontSize");
            this.spinFontSize.Name = "spinFontSize";
            this.spinFontSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinFontSize.Properties.Buttons"))))});
            this.spinFontSize.Properties.IsFloatValue = false;
            this.spinFontSize.Properties.Mask.EditMask = resources.GetString("spinFontSize.Properties.Mask.EditMask");
            this.spinFontSize.Properties.MaxValue = new decimal(new int[] { 36, 0, 0, 0 });
            this.spinFontSize.Properties.MinValue = new decimal(new int[] { 6, 0, 0, 0 });
            // 
            // checkDrawUpholesInverted
            // 
            resources.ApplyResources(this.checkDrawUpholesInverted, "checkDrawUpholesInverted");
            this.checkDrawUpholesInverted.Name = "checkDrawUpholesInverted";
            this.checkDrawUpholesInverted.Properties.Caption = resources.GetString("checkDrawUpholesInverted.Properties.Caption");
            // 
            // checkDepthsFromCollar
            // 
            resources.ApplyResources(this.checkDepthsFromCollar, "checkDepthsFromCollar");
            this.checkDepthsFromCollar.Name = "checkDepthsFromCollar";
            this.checkDepthsFromCollar.Properties.Caption = resources.GetString("checkDepthsFromCollar.Properties.Caption");
            // 
            // checkShowDetNumber
            // 
            resources.ApplyResources(this.checkShowDetNumber, "checkShowDetNumber");
            this.checkShowDetNumber.Name = "checkShowDetNumber";
            this.checkShowDetNumber.Properties.Caption = resources.GetString("checkShowDetNumber.Properties.Caption");
            // 
            // rgUngassedCollar
            // 
            resources.ApplyResources(this.rgUngassedCollar, "rgUngassedCollar");
            this.rgUngassedCollar.Name = "rgUngassedCollar";
            this.rgUngassedCollar.Properties.Appearance.BackColor = Color.Transparent;
            this.rgUngassedCollar.Properties.Appearance.Options.UseBackColor = true;
            this.rgUngassedCollar.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgUngassedCollar.Properties.Columns = 2;
            this.rgUngassedCollar.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroup1.Properties.Items"), resources.GetString("radioGroup1.Properties.Items1")),
                new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroup1.Properties.Items2"), resources.GetString("radioGroup1.Properties.Items3"))});
            // 
            // checkUngassedCollar
            // 
            resources.ApplyResources(this.checkUngassedCollar, "checkUngassedCollar");
            this.checkUngassedCollar.Name = "checkUngassedCollar";
            this.checkUngassedCollar.Properties.Appearance.Options.UseTextOptions = true;
            this.checkUngassedCollar.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkUngassedCollar.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
            this.checkUngassedCollar.CheckedChanged += new EventHandler(this.checkUngassedCollar_CheckedChanged);
            // 
            // ucLoadingChartPrefs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.rgUngassedCollar);
            this.Controls.Add(this.checkUngassedCollar);
            this.Controls.Add(this.checkShowDetNumber);
            this.Controls.Add(this.checkDepthsFromCollar);
            this.Controls.Add(this.checkDrawUpholesInverted);
            this.Controls.Add(this.spinFontSize);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.labelHeading);
            this.Controls.Add(this.rgExplosives);
            this.Controls.Add(this.rgInitiatingSystem);
            this.Controls.Add(this.checkWater);
            this.Controls.Add(this.checkInitiatorDepth);
            this.Controls.Add(this.checkInitiatingSystem);
            this.Controls.Add(this.checkHoleId);
            this.Controls.Add(this.checkExplosives);
            this.Controls.Add(this.checkDiameter);
            this.Name = "ucLoadingChartPrefs";
            this.Load += new EventHandler(this.ucLoadingChartPrefs_Load);
            ((ISupportInitialize)(this.checkDiameter.Properties)).EndInit();
            ((ISupportInitialize)(this.checkExplosives.Properties)).EndInit();
            ((ISupportInitialize)(this.checkHoleId.Properties)).EndInit();
            ((ISupportInitialize)(this.checkInitiatingSystem.Properties)).EndInit();
            ((ISupportInitialize)(this.checkInitiatorDepth.Properties)).EndInit();
            ((ISupportInitialize)(this.checkWater.Properties)).EndInit();
            ((ISupportInitialize)(this.rgInitiatingSystem.Properties)).EndInit();
            ((ISupportInitialize)(this.rgExplosives.Properties)).EndInit();
            ((ISupportInitialize)(this.spinFontSize.Properties)).EndInit();
            ((ISupportInitialize)(this.checkDrawUpholesInverted.Properties)).EndInit();
            ((ISupportInitialize)(this.checkDepthsFromCollar.Properties)).EndInit();
            ((ISupportInitialize)(this.checkShowDetNumber.Properties)).EndInit();
            ((ISupportInitialize)(this.rgUngassedCollar.Properties)).EndInit();
            ((ISupportInitialize)(this.checkUngassedCollar.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
