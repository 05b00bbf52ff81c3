/*
 * Lets the user shift, set or clear the program time of the selected holes of a blast on the
 * active horizon, either at once with Apply or on OK. Execute attaches the blast before the form
 * is shown modally. Load restores the remembered time and option and sets the spin editor's format
 * and step from the design data. FormClosing applies the change on OK unless Apply already did,
 * then saves the preferences. _Applied links these steps: Apply sets it, and any edit of the time
 * or option clears it.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.CommonDesign;
using Calnoza.WinForms;
using Galmevo.WinForms;

namespace Galmevo.SPUground.Forms
{
    public partial class frmEBSAddSubTimeDlg : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
    {
        private UserInterfacePrefsMgr _UIPrefs;
        private BaseEntityOwner _Blast = null;
        /// <summary>
        /// Set only by ShowTranslationView; it makes Load and Shown skip preferences, editors and
        /// analytics.
        /// </summary>
        private bool _TransCheck = false;
        /// <summary>
        /// True while the current time and option have already been applied by Apply. It keeps OK
        /// from repeating the change, so Apply with add 5 followed by OK adds 5, not 10.
        /// </summary>
        private bool _Applied = false;

        /// <summary>
        /// _Blast must be set before ShowDialog because Apply and OK both change its selection. The
        /// return value reports only OK, so Cancel after Apply returns false even though the holes
        /// were already changed.
        /// </summary>
        public static bool Execute(System.Windows.Forms.IWin32Window parent, BaseEntityOwner blast)
        {
            using (frmEBSAddSubTimeDlg theDlg = new frmEBSAddSubTimeDlg())
            {
                theDlg._Blast = blast;
                return (theDlg.ShowDialog(parent) == DialogResult.OK);
            }
        }

        public frmEBSAddSubTimeDlg()
        {
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
            // Any edit made after Apply clears the flag, so OK applies the new values too: add 5
            // with Apply, then change to 3 and press OK, gives 8 in total.
            editTime.EditValueChanged += (s, e) => _Applied = false;
            rbgOption.EditValueChanged += (s, e) => _Applied = false;
        }

        private void frmEBSAddSubTimeDlg_Load(object sender, EventArgs e)
        {
            if (_TransCheck)
            {
                return;
            }

            // The spin value and radio index are restored here, but they are written back only
            // when FormClosing calls Save after OK.
            _UIPrefs.RememberForm(UserInterfacePrefsMgr.FIXED_SIZE);
            _UIPrefs.RememberProperty(editTime, "Value");
            _UIPrefs.RememberProperty(rbgOption, "SelectedIndex");

            UIEditControlsMgr.SetUIEditors(this);
            // This runs after SetUIEditors so that its tag, chosen from the sub-millisecond
            // setting, replaces the designer tag before the time editor is applied again.
            ConfigureTimeField(true);
        }

        private void frmEBSAddSubTimeDlg_Shown(object sender, EventArgs e)
        {
            if (_TransCheck)
            {
                return;
            }

            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
        }

        private void frmEBSAddSubTimeDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // UpdateTimes needs the context's active horizon, so with no context neither the times
            // nor the preferences are saved.
            if (BlastContext.Context == null)
            {
                return;
            }

            // Settings persist only on OK, so a cancelled session leaves the last accepted time
            // and option in place. OK applies the time unless Apply already applied these values.
            if (DialogResult == DialogResult.OK)
            {
                if (!_Applied)
                    UpdateTimes();
                _UIPrefs.Save();
            }
        }

        /// <summary>
        /// Only selected entities that are BaseHole change; others are skipped. Each option first
        /// sets the active horizon to manual. Then 0 adds the spin value, 1 adds its negative (25
        /// becomes -25), 2 sets the time to the value, and 3 sets it to ISResource.EBS_UNDEF_TIME.
        /// Any other index leaves the holes untouched.
        /// </summary>
        private void UpdateTimes()
        {
            foreach (var entity in _Blast.Selected())
            {
                if (entity is BaseHole)
                {
                    if (rbgOption.SelectedIndex == 0)
                    {
                        (entity as BaseHole).SetHorizonToManual(BlastContext.Context.ActiveHorizon);
                        (entity as BaseHole).AddHorizonProgramTime(Convert.ToDouble(editTime.Value), BlastContext.Context.ActiveHorizon);
                    }
                    else if (rbgOption.SelectedIndex == 1)
                    {
                        (entity as BaseHole).SetHorizonToManual(BlastContext.Context.ActiveHorizon);
                        (entity as BaseHole).AddHorizonProgramTime(-Convert.ToDouble(editTime.Value), BlastContext.Context.ActiveHorizon);
                    }
                    else if (rbgOption.SelectedIndex == 2)
                    {
                        (entity as BaseHole).SetHorizonToManual(BlastContext.Context.ActiveHorizon);
                        (entity as BaseHole).SetHorizonProgramTime(Convert.ToDouble(editTime.Value), BlastContext.Context.ActiveHorizon, false);
                    }
                    else if (rbgOption.SelectedIndex == 3)
                    {
                        (entity as BaseHole).SetHorizonToManual(BlastContext.Context.ActiveHorizon);
                        (entity as BaseHole).SetHorizonProgramTime(ISResource.EBS_UNDEF_TIME, BlastContext.Context.ActiveHorizon, false);
                    }

                }
            }
        }

        /// Configure what the time field is (sub MS time or integer ms time)
        /// Dependent on the detnonator type selected (SPDesignData.AllowSubMSTiming)
        /// Only calls SetUIEditor() if applyUIClass == true
        private void ConfigureTimeField(bool applyUIClass = true)
        {
            string classType;
            double increment;
            if (BlastContext.Context.SPDesignData.AllowSubMSTiming == true)
            {
                classType = "EBSDELAY_TIME_SUBMILLISECOND";
                increment = BlastContext.Context.SPDesignData.EBSSubMSDelayInc1;
            }
            else
            {
                classType = "EBSDELAY_TIME";
                increment = BlastContext.Context.SPDesignData.EBSDelayInc1;

                // Decimal rounding sends midpoints to the even number: 12.6 becomes 13 but 12.5
                // becomes 12, so a restored fractional value fits the whole-millisecond editor.
                editTime.Value = Math.Round(editTime.Value, 0);  //rounds to 0 decimal places
            }

            // SetUIEditor chooses the editor class from Tag, so Tag must be set before that call.
            editTime.Tag = classType;
            if (applyUIClass == true)
                UIEditControlsMgr.SetUIEditor(editTime);

            // The step from the design data is a double and is converted to the editor's decimal
            // Increment. It is set last, after any editor setup.
            editTime.Properties.Increment = Convert.ToDecimal(increment);
        }

        /// <summary>
        /// Applies the change at once and refreshes the blast views while the dialog stays open.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            UpdateTimes();
            _Applied = true;
            _Blast.RefreshViews();
        }

        #region Translation Check and Form Settings Code Start...
        public int GetNumTranslationViews()
        {
            return 1;
        }
        /// <summary>
        /// No blast is attached here; the flag keeps Load and Shown from touching preferences,
        /// editors or analytics.
        /// </summary>
        public void ShowTranslationView(int view)
        {
            _TransCheck = true;
            Show();
        }
        #endregion
    }
}
