using System;
using Calnoza.WinForms;
using SHOTPlus.Services;

namespace Galmevo.SPUground.Forms
{
    public partial class HoleLabelWorkboxForm : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
    {
        /// <summary>The user interface preferences manager.</summary>
        private UserInterfacePrefsMgr _UIPrefs;

        /// <summary>True if inside translation check.</summary>
        private bool _TransCheck;

        /// <summary>
        /// Stored by name as a remembered preference; renaming it breaks the saved value.
        /// </summary>
        private int _StepSize = 1;

        public HoleLabelWorkboxForm()
        {
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        /// <summary>Gets or sets the Hole Label Tool.</summary>
        /// <value>The hole label Tool.</value>
        public Tools.SPHoleLabellingTool Tool { get; set; }

        /// <summary>Gets or sets the label of the hole.</summary>
        /// <value>The hole label.</value>
        public string HoleID
        {
            get
            {
                return (string)textEditID.EditValue;
            }

            set
            {
                textEditID.EditValue = value;
            }
        }

        /// <summary>Increments the value.</summary>
        public void IncrementValue()
        {
            // Only ever steps upward; editStep is limited to 1 to 10 in the designer.
            HoleID = CommonDesign.BaseHole.ChangeHoleIDHole(HoleID, Convert.ToInt32(editStep.Value));
        }

        /// <summary>The inputs load.</summary>
        private void HoleLabelWorkboxForm_Load(object sender, EventArgs e)
        {
            _UIPrefs.RememberForm(UIPrefsFormResize.SizeOnly);
            _UIPrefs.RememberProperty(this, "_StepSize");

            // Runs after RememberProperty so the restored step is shown in the editor.
            editStep.Value = Convert.ToDecimal(_StepSize);
        }

        /// <summary>The inputs form shown.</summary>
        private void HoleLabelWorkboxForm_Shown(object sender, EventArgs e)
        {
            // GetNumTranslationViews sets the flag, so a form opened only for a translation check
            // skips analytics and sizing.
            if (_TransCheck)
            {
                return;
            }

            AnalyticsService.Instance.TrackFormView(this);

            // Set size of spinedit
            spinHoleID.Height = textEditID.Height;
        }

        /// <summary>The inputs form closing.</summary>
        private void HoleLabelWorkboxForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // ignore if we are in a translation check
            if (_TransCheck)
            {
                // During a translation check the close goes ahead, without saving preferences or
                // hiding.
                return;
            }

            // Copy the editor value into the field before Save so the remembered "_StepSize"
            // preference is the step the user last chose.
            _StepSize = Convert.ToInt32(editStep.Value);
            _UIPrefs.Save();

            // Cancelling the close and hiding keeps this form instance alive, so the tool can show
            // it again with its state intact.
            e.Cancel = true;
            Hide();
            // Hiding would otherwise leave no active window, so focus returns to the owner; this
            // assumes Owner is set.
            Owner.Focus();
        }

        /// <summary>The close button click.</summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (Tool != null)
            {
                Tool.Manager.CloseTool(Tool);
            }
        }

        /// <summary>The spin edit hole number spin.</summary>
        private void spinHoleID_Spin(object sender, DevExpress.XtraEditors.Controls.SpinEventArgs e)
        {
            string strHoleID = (string)textEditID.EditValue;
            int intStep = Convert.ToInt32(editStep.Value);

            if (!e.IsSpinUp)
            {
                // A spin down applies the same step size negated, e.g. step 5 becomes -5.
                intStep = -intStep;
            }

            textEditID.EditValue = CommonDesign.BaseHole.ChangeHoleIDHole(strHoleID, intStep);
        }

        #region IFormTranslationCheck Members

        /// <summary>Get the number of views this form has.</summary>
        /// <returns>The number of views that the given control has.</returns>
        public int GetNumTranslationViews()
        {
            _TransCheck = true;
            return 1;
        }

        /// <summary>Show the view.</summary>
        /// <param name="view">The view.</param>
        public void ShowTranslationView(int view)
        {
            Show();
        }

        #endregion
    }
}
