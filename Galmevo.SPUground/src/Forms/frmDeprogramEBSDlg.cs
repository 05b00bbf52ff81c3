/*
 * Shows a modal dialog with a four-item radio group and hands the chosen item's index back to the
 * caller. Execute creates the form, shows it and reads the selection before the using block
 * disposes it. Load registers the form with the preferences manager, Shown reports the view to the
 * analytics service, and FormClosing saves the preferences.
 */
using System;
using System.Windows.Forms;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using DevExpress.XtraEditors.Controls;

namespace Galmevo.SPUground.Forms
{
    public partial class frmDeprogramEBSDlg : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
    {
        private UserInterfacePrefsMgr _UIPrefs;

        /// <summary>
        /// Returns true only when the dialog closes with OK, through the OK button or Enter because
        /// it is the AcceptButton. result is set in both branches, so the caller receives the radio
        /// index even after Cancel and must check the return value.
        /// </summary>
        public static bool Execute(System.Windows.Forms.IWin32Window parent, out int result)
        {
            using (frmDeprogramEBSDlg theDlg = new frmDeprogramEBSDlg())
            {
                if (theDlg.ShowDialog(parent) == DialogResult.OK)
                {
                    result = theDlg.rgpItems.SelectedIndex;
                    return true;
                }
                else
                {
                    result = theDlg.rgpItems.SelectedIndex;
                    return false;
                }
            }
        }

        public frmDeprogramEBSDlg()
        {
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
        }

        /// Translation Check and Form Settings Code Start...
        public int GetNumTranslationViews()
        {
            return 1;
        }

        /// <summary>
        /// The view number is ignored, and the form is shown modelessly rather than through
        /// Execute.
        /// </summary>
        public void ShowTranslationView(int view)
        {
            Show();
        }

        private void frmAllOrSelectedDlg_Load(object sender, EventArgs e)
        {
            _UIPrefs.RememberForm(UIPrefsFormResize.Both);
        }

        private void frmDeprogramEBSDlg_Shown(object sender, EventArgs e)
        {
            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
        }

        private void frmAllOrSelectedDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            _UIPrefs.Save();
        }        
    }
}
