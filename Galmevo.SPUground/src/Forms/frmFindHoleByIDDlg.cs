/*
 * Lets the user search a blast's holes by ID, with wildcards optional. Show stores the blast and
 * an optional callback, then fills the criteria from the given settings or from the first selected
 * hole that has an ID. Find Next and Find All pass the criteria to the blast, report the outcome
 * to the callback, and only Find All closes the dialog. Once translation-check mode is on, closing
 * and showing skip their usual side effects.
 */
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using System;
using System.Linq;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;

namespace Galmevo.SPUground.Forms
{
    public partial class frmFindHoleByIDDlg : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
    {
        SPUGBlast blast;
        /// <summary>
        /// Gets the criteria text, the wildcard flag, a count, and from Find Next the first item of
        /// the returned pair; Find All passes null there.
        /// </summary>
        Action<string, bool, int, int?> postFindAction;
        bool _TransCheck;

        public frmFindHoleByIDDlg()
        {
            this.InitializeComponent();
            _TransCheck = false;
        }

        public void Show(IWin32Window owner, SPUGBlast blast, Action<string, bool, int, int?> postFindAction = null, Tuple<string, bool> settings = null)
        {
            // Called from another thread, this re-runs itself on the UI thread.
            if (InvokeRequired)
                Invoke(new Action<IWin32Window, SPUGBlast, Action<string, bool, int, int?>, Tuple<string, bool>>(Show), new object[] { owner, blast, postFindAction, settings });
            else
            {
                // A null blast throws before any dialog state or controls change.
                this.blast = blast ?? throw new ArgumentNullException(nameof(blast));
                this.postFindAction = postFindAction;

                txtCriteria.Text = settings?.Item1?.Trim();
                // With no saved criteria, the first selected hole with a non-blank HoleID is used;
                // if there is none, the box stays empty.
                if (string.IsNullOrEmpty(txtCriteria.Text))
                    txtCriteria.Text = blast.Selected().OfType<SPUGHole>().Where(x => !string.IsNullOrWhiteSpace(x.HoleID)).Select(x => x.HoleID).FirstOrDefault();
                // Without settings, wildcards start unchecked.
                chkAllowWildcards.Checked = settings?.Item2 ?? false;

                Show(owner);
            }
        }

        #region Form Events

        private void frmFindHoleDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set by GetNumTranslationViews, this skips refocusing the owner.
            if (_TransCheck)
            {
                return;
            }

            Owner?.Focus();
        }

        private void frmFindHoleDlg_Shown(object sender, EventArgs e)
        {
            if (_TransCheck)
            {
                return;
            }
            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
        }

        private void txtCriteria_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // Both find buttons stay disabled while the pending text is empty.
            btnFindNext.Enabled = btnFindAll.Enabled = !string.IsNullOrEmpty((string)e.NewValue);
        }

        #endregion

        #region Button Events

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnFindAll_Click(object sender, EventArgs e)
        {
            string id = txtCriteria.Text;

            int cnt = blast.FindAllMatchingHolesByID(id, chkAllowWildcards.Checked, false);
            postFindAction?.Invoke(id, chkAllowWildcards.Checked, cnt, null);

            Close();
        }

        private void btnFindNext_Click(object sender, EventArgs e)
        {
            string id = txtCriteria.Text;

            // The dialog stays open, so repeated clicks can step through matches.
            Tuple<int, int> results = blast.FindNextMatchingHoleByID(id, chkAllowWildcards.Checked, false);
            postFindAction?.Invoke(id, chkAllowWildcards.Checked, results.Item2, results.Item1);
        }

        #endregion

        #region IFormTranslationCheck Implementation

        /// <summary>
        /// Number of translation views
        /// </summary>
        public int GetNumTranslationViews()
        {
            // Nothing resets this flag, so the instance stays in translation-check mode.
            _TransCheck = true;
            return 1;
        }

        /// <summary>
        /// Show the specific translation view
        /// </summary>
        /// <param name="view"></param>
        public void ShowTranslationView(int view)
        {
            Show();
        }

        #endregion
    }
}
