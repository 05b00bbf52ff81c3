/*
 * Edits one on/off choice, whether compressible products are weighed with variable density,
 * against either a DefaultValues' VariableDensitySettings or, when no design is given, the
 * program-wide static ProgramEnableVariableDensity.
 */
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign.Classes;
using Galmevo.CommonDesign.Properties;

namespace Galmevo.CommonDesign.Forms
{
    /// <summary>
    /// The variable density page: whether compressible products are weighed with their density
    /// varying down the column. It edits a design's default values (DataContainer) or, with no
    /// design, the user's starting value for new ones.
    /// </summary>
    public class ucVariableDensityPrefs : XtraUserControl, IModuleAppSettingsPage, IucTranslationCheck
    {
        private readonly LabelControl labelHeading = new LabelControl { Name = "labelHeading", Text = StrResources.stVariableDensity };
        private readonly CheckEdit checkEnable = new CheckEdit { Name = "checkEnable", Text = "Weigh compressible products with their density down the column" };
        /// <summary>
        /// Null when the page edits the starting value for new designs.
        /// </summary>
        private VariableDensitySettings _Settings;

        public ucVariableDensityPrefs()
        {
            var panel = PrefsPageLayout.Begin(this, labelHeading);
            PrefsPageLayout.Add(panel, checkEnable, 420);
        }

        public string GetSettingsCaption() => StrResources.stVariableDensity;

        public bool ProgramOnly() => false;

        public void SetDataContainer(object dataContainer)
        {
            _Settings = (dataContainer as DefaultValues)?.VariableDensitySettings;
            if (_Settings == null)
                labelHeading.Text += " ( " + StrResources.stStartingValuesPrefs + " )";
            // With no design the box shows the program-wide value.
            checkEnable.Checked = _Settings?.EnableVariableDensity ?? VariableDensitySettings.ProgramEnableVariableDensity;
        }

        public bool AcceptChanges(ref bool restartRequired)
        {
            // Without a design the choice goes into the static program value rather than into any
            // design.
            if (_Settings == null)
                VariableDensitySettings.ProgramEnableVariableDensity = checkEnable.Checked;
            else
                _Settings.EnableVariableDensity = checkEnable.Checked;
            return true;
        }

        public void CopyFromProgramSettings()
        {
            // Reads the program-wide value, whatever the page is editing.
            checkEnable.Checked = VariableDensitySettings.ProgramEnableVariableDensity;
        }

        public int GetNumTranslationViews() => 1;

        public void ShowTranslationView(int view)
        {
        }
    }
}
