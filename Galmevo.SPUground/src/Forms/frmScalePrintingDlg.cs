using Calnoza.WinForms;
using Galmevo.SPUground.Properties;
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using QuateLio;

namespace Galmevo.SPUground.Forms
{
    public partial class frmScalePrintingDlg : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
    {
        Galmevo.EVLibrary.BaseScalePrintManager _PrintManager;
        bool _NoPrinters = false;
        bool _FixedScale = false;
        private readonly UserInterfacePrefsMgr _UIPrefs;

        /// <summary>
        /// Object that handles the actual printing.
        /// </summary>
        public Galmevo.EVLibrary.BaseScalePrintManager PrintManager => _PrintManager;

        /// <summary>
        /// Executes the Dialog and return the print manager
        /// </summary>
        public static bool Execute(IWin32Window parent, Galmevo.EVLibrary.BaseScalePrintManager printManager, bool fixedScale = false)
        {
            // The print manager is shared with the caller, so settings made in the dialog stay on
            // it after it closes. Returns true only when the dialog ends with OK.
            using (frmScalePrintingDlg dlg = new frmScalePrintingDlg())
            {
                dlg._PrintManager = printManager;
                dlg._FixedScale = fixedScale;
                if (dlg.ShowDialog(parent) == System.Windows.Forms.DialogResult.OK)
                {
                    return true;
                }
                return false;
            }
        }

        public frmScalePrintingDlg()
        {
            InitializeComponent();

            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        private void frmScalePrintingDlg_Load(object sender, EventArgs e)
        {
            _UIPrefs.RememberForm(UIPrefsFormResize.FormSizeAndLocation);
            _UIPrefs.RememberProperty(radioTitleOptions, "SelectedIndex");
            // With a fixed scale the saved scale index is not restored, so index 0 set below is
            // not overwritten by a remembered custom or preset choice.
            if (!_FixedScale)
            {
                _UIPrefs.RememberProperty(radioScale, "SelectedIndex");
            }
            _UIPrefs.RememberProperty(checkBlackAndWhite, "Checked");
            _UIPrefs.RememberProperty(spinTextSize, "EditValue");
            _UIPrefs.RememberProperty(spinCustomScale, "EditValue");
            _UIPrefs.RememberProperty(checkAllPaperSizes, "Checked");

            if (_FixedScale)
            {
                this.radioScale.SelectedIndex = 0;
                this.radioScale.Enabled = false;
            }

            // Runs after the preferences are restored so checkAllPaperSizes already holds its
            // saved state when the paper list is filtered.
            GetPaperSizes();

            // Must follow GetPaperSizes, which sets _NoPrinters and the paper selection that the
            // button states depend on.
            UpdateEnableState();
        }

        private void frmScalePrintingDlg_Shown(object sender, EventArgs e)
        {
            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
        }

        /// <summary>
        /// Rebuilds the paper list from the default printer. Custom kinds are listed only when all
        /// sizes are requested, and they are labelled by paper name because their kind name would
        /// not tell them apart.
        /// </summary>
        private void GetPaperSizes()
        {
            PrinterSettings settings = new PrinterSettings();
            var selectedSetting = (PaperSize)null;

            this.comboPaperSize.Properties.Items.Clear();
            try
            {
                var defaultPaperSize = settings.DefaultPageSettings.PaperSize;
                foreach (PaperSize paperSize in settings.PaperSizes)
                {
                    if (checkAllPaperSizes.Checked || paperSize.Kind != PaperKind.Custom)
                    {
                        this.comboPaperSize.Properties.Items.Add(
                            new ListItemHelper<PaperSize>(
                                paperSize.Kind == PaperKind.Custom ? paperSize.PaperName.ToString() : paperSize.Kind.ToString(), paperSize));
                        
                        // Compares kind by name plus size and paper name, so two entries that
                        // differ only in size or name do not both match; the last matching entry
                        // wins.
                        if (paperSize.Kind.ToString() == defaultPaperSize.Kind.ToString() &&
                            paperSize.Height == defaultPaperSize.Height &&
                            paperSize.Width == defaultPaperSize.Width &&
                            paperSize.PaperName == defaultPaperSize.PaperName)
                        {
                            selectedSetting = paperSize;
                        }
                    }
                }
                // If no listed size matches the printer default (for example it is Custom and the
                // all-sizes box is unchecked), selectedSetting stays null and the combo is left
                // with whatever FindInList returns for null.
                this.comboPaperSize.SelectedIndex = ListItemHelper<PaperSize>.FindInList(this.comboPaperSize.Properties.Items, selectedSetting);
            }
            catch (System.Drawing.Printing.InvalidPrinterException)
            {
                // Thrown while reading the paper sizes when no printer is installed; the flag
                // shows the warning label and keeps Preview and PDF disabled in UpdateEnableState.
                _NoPrinters = true;
            }
        }

        private void frmScalePrintingDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_PrintManager != null)
            {
                // Black-and-white is reset on every close, so it only applies to the preview or
                // export made while the dialog is open; the checkbox state itself is kept through
                // the saved preferences.
                _PrintManager.BlackAndWhite = false;
            }
			_UIPrefs.Save();
        }

        /// <summary>
        /// Replaces the preset items 1 to 5 with 1:5 up to 1:100; item 0 and the custom item 6 are
        /// left as they are.
        /// </summary>
        private void SetSmallScales()
        {
            this.radioScale.Properties.Items[1].Description = "1:5";
            this.radioScale.Properties.Items[1].Value = 5;
            this.radioScale.Properties.Items[2].Description = "1:10";
            this.radioScale.Properties.Items[2].Value = 10;
            this.radioScale.Properties.Items[3].Description = "1:20";
            this.radioScale.Properties.Items[3].Value = 20;
            this.radioScale.Properties.Items[4].Description = "1:50";
            this.radioScale.Properties.Items[4].Value = 50;
            this.radioScale.Properties.Items[5].Description = "1:100";
            this.radioScale.Properties.Items[5].Value = 100;

            // The value is set before the limits are narrowed to 1..1000; 10 lies inside both
            // these limits and the designer's 10..100000.
            this.spinCustomScale.Value = 10;
            this.spinCustomScale.Properties.MinValue = 1;
            this.spinCustomScale.Properties.MaxValue = 1000;
        }

        /// <summary>
        /// Returns the currently selected paper size.
        /// </summary>
        private PaperSize GetPaperSize()
        {
            if (this.comboPaperSize.SelectedItem != null)
            {
                return ((ListItemHelper <PaperSize>)comboPaperSize.SelectedItem).Payload;
            }
            return null;
        }

        /// <summary>
        /// Prints preview
        /// </summary>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            // The radio index is cast straight to TitleOptions, so the three title items must stay
            // in the enum's order.
            _PrintManager.TitleDisplayOptions = (EVLibrary.BaseScalePrintManager.TitleOptions) this.radioTitleOptions.SelectedIndex;
            _PrintManager.BlackAndWhite = this.checkBlackAndWhite.Checked;
            _PrintManager.TextSize = (int)this.spinTextSize.Value;
            _PrintManager.PaperSize = GetPaperSize();

            // Index 6 is the last radio item, the custom scale; its value comes from the spin edit
            // instead of the item's EditValue. Adding or reordering items must keep this index in
            // step here, in btnPrintPDF_Click and in UpdateEnableState.
            if (this.radioScale.SelectedIndex == 6)
            {
                _PrintManager.SetPrintScale(Convert.ToDouble(this.spinCustomScale.Value));
            }
            else
            {
                _PrintManager.SetPrintScale(Convert.ToDouble(this.radioScale.EditValue));
            }
            
            _PrintManager.ShowPreview(this);
        }

        /// <summary>
        /// Updates the visibility and enabled state of the dialog's controls.
        /// </summary>
        private void UpdateEnableState()
        {
            this.labelNoPrintersInstalled.Visible = _NoPrinters;

            this.spinCustomScale.Enabled = this.radioScale.SelectedIndex == 6;

            // Preview and PDF both need a selected paper size, because GetPaperSize returns null
            // without one, and an installed printer.
            this.btnPreview.Enabled = this.comboPaperSize.SelectedItem != null && !_NoPrinters;
            this.btnPrintPDF.Enabled = this.comboPaperSize.SelectedItem != null && !_NoPrinters;
        }

        private void radioScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEnableState();
        }

        #region IFormTranslationCheck Members

        public int GetNumTranslationViews()
        {
            return 1;
        }

        public void ShowTranslationView(int view)
        {
            this.Show();
        }

        #endregion

        private void spinTextSize_EditValueChanged(object sender, EventArgs e)
        {

        }

        private void btnPrintPDF_Click(object sender, EventArgs e)
        {
            _PrintManager.TitleDisplayOptions = (EVLibrary.BaseScalePrintManager.TitleOptions)this.radioTitleOptions.SelectedIndex;
            _PrintManager.BlackAndWhite = this.checkBlackAndWhite.Checked;
            _PrintManager.TextSize = Convert.ToInt32(this.spinTextSize.Value);
            _PrintManager.PaperSize = GetPaperSize();

            if (this.radioScale.SelectedIndex == 6)
            {
                _PrintManager.SetPrintScale(Convert.ToDouble(this.spinCustomScale.Value));
            }
            else
            {
                _PrintManager.SetPrintScale(Convert.ToDouble(this.radioScale.EditValue));
            }

            // The scale and layout are pushed to the print manager before the save dialog opens,
            // so they are already applied even when the user cancels.
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = "pdf";
                dlg.Filter = Utilities.BuildFilter(strResources.stPdfFiles, "*.pdf");
                // Uses the manager's export path to seed the file name and folder of the save
                // dialog.
                dlg.FileName = System.IO.Path.GetFileName(_PrintManager.ExportFilename);
                dlg.InitialDirectory = System.IO.Path.GetDirectoryName(_PrintManager.ExportFilename);

                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    _PrintManager.ExportDocument(dlg.FileName);
                }
            }
        }

        private void btnPrintLogos_Click(object sender, EventArgs e)
        {
            AppSettingsMgr.EditSettings(strResources.stEditPrintLogos, false, Classes.PrintOptions.OPTION_PAGE_PRINT);
        }

        private void btnPrintSettings_Click(object sender, EventArgs e)
        {
            AppSettingsMgr.EditSettings(strResources.stEditPrintTitles, false, Classes.PrintOptions.OPTION_PAGE_PRINTPLAN);
        }

        private void checkAllPaperSizes_CheckedChanged(object sender, EventArgs e)
        {
            GetPaperSizes();
            UpdateEnableState();
        }

        private void comboPaperSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEnableState();
        }
    }
}
