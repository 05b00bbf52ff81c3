/*
 * Renews a desktop licence in a modal dialog. Execute sets the licence and retry flag, then shows
 * the form. On Shown the user signs in, and a background worker sends an activation request for
 * the licence's site and saves the returned licence if it validates. Worker results reach the UI
 * through UpdateProgress steps: step 3 closes with OK, and step 4 either shows retry controls or
 * closes with Cancel. _Success, _Error and _Retry are written by the worker and read on the UI
 * thread. Any close other than Cancel shows an expiry summary of the currently saved licence.
 */
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.SPCosmos.Api;
using Galmevo.SPCosmos.Client;
using Galmevo.SPUground.Properties;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using QuateLio;


namespace Galmevo.SPUground.Cosmos
{
    public partial class frmRenewLicence : XtraForm, Calnoza.WinForms.IFormTranslationCheck
    {
        /// <summary>
        /// Licence whose ids are sent in the activation request; it must be set before the form is
        /// shown.
        /// </summary>
        CosmosLicence _Licence;
        /// <summary>
        /// True once a renewed licence is saved or a licence is chosen through btnSelectLicence.
        /// </summary>
        bool _Success;
        string _Error;
        /// <summary>
        /// When true, step 4 keeps the dialog open with retry controls instead of closing it.
        /// </summary>
        bool _Retry;

        /// <summary>
        /// Returns true only when the dialog closes with OK; success reports _Success after the
        /// dialog has closed.
        /// </summary>
        public static bool Execute(IWin32Window parent, CosmosLicence licence, bool reTry, out bool success)
        {
            using (frmRenewLicence frm = new frmRenewLicence())
            {
                // Set before ShowDialog because the Shown handler immediately signs in and starts
                // the renewal, which reads _Licence.
                frm._Licence = licence;
                frm._Retry = reTry;
                bool result = frm.ShowDialog(parent) == DialogResult.OK;
                success = frm._Success;

                return result;

            }
        }

        public frmRenewLicence()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The IsBusy guard drops a second request while a run is still in progress.
        /// </summary>
        void DoRenew()
        {
            if (!backgroundWorker.IsBusy)
                backgroundWorker.RunWorkerAsync();
        }

        async System.Threading.Tasks.Task<bool> Login()
        {
            try
            {
                // Selects the Production environment before sign-in; the licensing API address
                // used in the worker comes from the same configuration.
                global::Cosmos.Authentication.CosmosConfiguration.Environment = global::Cosmos.Authentication.CosmosEnvironment.Production;
                var authResult = await global::Cosmos.Authentication.CosmosAuthenticator.Instance.AuthenticateWithUserLogin(this, true);
                // Any status other than Success counts as a failed login, with no message shown
                // here.
                return authResult.Status == global::Cosmos.Authentication.LoginResultStatus.Success;

            }
            catch (Exception ex)
            {
                // Exceptions are shown to the user and treated as a failed login, so callers
                // either close the dialog or go to step 4.
                XtraMessageBox.Show(strResources.stCosmosLoginFailed + Environment.NewLine + ex.Message);
                return false;
            }
        }

        async private void backgroundWorkerHistory_DoWork(object sender, DoWorkEventArgs e)
        {
            // Licence ids and machine details are read first; they form the body of the activation
            // request.
            Guid licenceID = _Licence.LicenseDetails.LicenseId;
            string siteName = _Licence.LicenseDetails.SiteName;
            Guid siteid = _Licence.LicenseDetails.SiteId;
            string computerHash = CosmosLicence.GetDeviceID();
            string computerName = Environment.MachineName;
            string localUser = Environment.UserName;

            bool success;

            try
            {
                // Called from the worker thread; UpdateProgress marshals to the UI thread itself.
                UpdateProgress(2);

                var apiInstance = new DesktopLicensingApi(global::Cosmos.Authentication.CosmosConfiguration.DesktopLicensingApiUri().AbsoluteUri);
                // The access token comes from the active login, so this only works after Login
                // succeeded; both callers of DoRenew check that first.
                apiInstance.Configuration.AccessToken = global::Cosmos.Authentication.CosmosAuthenticator.Instance.ActiveLogin.AccessToken;

                var response = await apiInstance.ActivateDesktopInstallationWithHttpInfoAsync(siteid, 
                    new global::Cosmos.Security.Contracts.Post.DesktopInstallationLicenseActivation() { ComputerHash = computerHash, ComputerName = computerName, LocalUsername = localUser, LicenseId = licenceID, ApplicationVersion = CosmosLicence.GetVersion(), SigningThumbprint = CosmosLicence.GetThumbprint() },
                    CancellationToken.None);

                // On 200 the response data becomes a new licence, which is saved only if it passes
                // both the app-code validity check and the signature check; otherwise step 4 runs.
                if (response.StatusCode == 200)
                {
                    CosmosLicence licence = new CosmosLicence(response.Data);

                    int result;
                    if (licence.LicenceValid(out result, CosmosLicenceMgr.Instance.AppCodes) && licence.SignatureValid())
                    {
                        CosmosLicenceMgr.SaveLicence(licence);
                        _Success = true;
                        UpdateProgress(3);
                    }
                    else
                        UpdateProgress(4);
                }
                else
                {
                    // On a 402 status the local licence file is deleted and _Retry is forced on,
                    // so step 4 offers a retry instead of closing.
                    if (response.StatusCode == 402)
                    {
                        _Success = false;
                        CosmosLicenceMgr.DeleteLicenceFile(out success);

                        _Retry = true;
                        UpdateProgress(4);
                    }
                    else
                    {
                        // Any other status puts the code into the error text, e.g. 500 gives the
                        // bad-status message formatted with 500.
                        _Error = string.Format(Properties.strResources.stRenewBadStatus, response.StatusCode);
                        UpdateProgress(4);
                    }
                }
            }
            catch (ApiException apiEx)
            {
                // A 402 raised as an ApiException also deletes the licence file and sets the
                // denied message, but it leaves _Retry as it was.
                if (apiEx.ErrorCode == 402)
                {
                    CosmosLicenceMgr.DeleteLicenceFile(out success);
                    _Error = Properties.strResources.stRenewDenied;
                    UpdateProgress(4);
                }
            }
            catch (Exception ex)
            {
                // Other exceptions are logged, and the error text names only the exception type.
                Calnoza.WinForms.AppUtils.LogException(ex, false);
                _Error = string.Format(Properties.strResources.stRenewException, ex.GetType());
                UpdateProgress(4);
            }
        }

        /// <summary>
        /// Steps: 1 sign-in text, 2 renewal text, 3 success closing with OK, 4 failure; other
        /// values do nothing.
        /// </summary>
        private void UpdateProgress(int step)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has handled the step.
                this.Invoke(new Action<int>(UpdateProgress), step);
                return;
            }

            switch (step)
            {
                default:
                    break;

                case 1:
                    labProgress.Text = Properties.strResources.stRequestSignin;
                    break;

                case 2:
                    labProgress.Text = Properties.strResources.stRequestingRenewal;
                    break;

                case 3:
                    waitPic.Enabled = false;
                    DialogResult = DialogResult.OK;
                    Close();
                    break;

                case 4:
                    // Swaps the spinner for the warning icon and shows Retry and Close; btnClose
                    // carries DialogResult.Cancel, so closing through it skips the expiry summary.
                    if (_Retry)
                    {
                        waitPic.Enabled = false;
                        waitPic.Visible = false;
                        panelIcon.Visible = true;
                        labProgress.Text = _Error;
                        labProgress.Text = Properties.strResources.stLicRequestError;
                        btnRetry.Visible = true;
                        btnCancel.Visible = false;
                        btnClose.Visible = true;
                    }
                    else
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                    }
                    break;
            }
        }

        /// <summary>
        /// Sign-in runs first; if it fails the form closes with Cancel and no renewal request is
        /// sent.
        /// </summary>
        async private void frmRenewLicence_Shown(object sender, EventArgs e)
        {
            bool loginSuccess = await Login();

            if (!loginSuccess)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return;
            }

            DoRenew();
        }

        #region IFormTranslationCheck Members

        /// <summary>
        /// Reports a single view; ShowTranslationView ignores its index and shows the form
        /// modelessly.
        /// </summary>
        public int GetNumTranslationViews()
        {
            return 1;
        }

        public void ShowTranslationView(int view)
        {
            this.Show();

        }
        #endregion

        /// <summary>
        /// Cancel closes show nothing; otherwise the saved licence, not the worker result, supplies
        /// the dates, and no licence means no message.
        /// </summary>
        private void frmRenewLicence_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
                return;

            CosmosLicence licence = CosmosLicenceMgr.GetCurrentLicence();
            if (licence == null)
                return;

            // Day counts compare UTC dates only, ignoring time of day: a site expiry ten calendar
            // days after today gives 10.
            int nDaysSiteLicence = (licence.LicenseDetails.SiteLicenseExpiryDate.Date - DateTime.UtcNow.Date).Days;
            int nDaysActivation = (licence.LicenseDetails.ExpiryDate.Date - DateTime.UtcNow.Date).Days ;
            string siteLicenceExpiry = string.Format(Properties.strResources.stBlastIqLicenceExpiry, licence.LicenseDetails.SiteLicenseExpiryDate.Date.ToString("d"), nDaysSiteLicence); 
            string activationExpiry = string.Format(Properties.strResources.stBlastIqActivationExpiry, licence.LicenseDetails.ExpiryDate.Date.ToString("d"), nDaysActivation);
            
            
            if (_Success)
            {
                // On success, a remaining site licence of 30 days or fewer adds the will-expire
                // line; 31 or more shows the plain summary.
                if (nDaysSiteLicence > 30)
                    XtraMessageBox.Show(this, string.Join(Environment.NewLine, Properties.strResources.stLicensingSuccess, siteLicenceExpiry, activationExpiry), Properties.strResources.stBlastIQAppLicensing, MessageBoxButtons.OK, MessageBoxIcon.Question);
                else
                    XtraMessageBox.Show(this, string.Join(Environment.NewLine, Properties.strResources.stLicensingSuccess, string.Format(Properties.strResources.stBlastIqLicenceWillExpire, nDaysSiteLicence), siteLicenceExpiry, activationExpiry), Properties.strResources.stBlastIQAppLicensing, MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
            else
            {
                // On failure the same 30-day threshold decides whether the will-expire line is
                // added, and the message uses a warning icon.
                if (nDaysSiteLicence <= 30)
                    XtraMessageBox.Show(this, string.Join(Environment.NewLine, Properties.strResources.stBlastIQAppFailure, string.Format(Properties.strResources.stBlastIqLicenceWillExpire, nDaysSiteLicence), siteLicenceExpiry, activationExpiry), Properties.strResources.stBlastIQAppLicensing, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    XtraMessageBox.Show(this, string.Join(Environment.NewLine, Properties.strResources.stBlastIQAppFailure, siteLicenceExpiry, activationExpiry), Properties.strResources.stBlastIQAppLicensing, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Stops the worker if it is still running, then closes with Cancel so no summary is
            // shown.
            if (backgroundWorker.IsBusy)
                backgroundWorker.CancelAsync();

            DialogResult = DialogResult.Cancel;
            Close();
        }

        async private void btnRetry_Click(object sender, EventArgs e)
        {
            // Restores the waiting look before signing in again; this button is visible only when
            // _Retry is set, so a failed sign-in returns to the retry controls.
            UpdateProgress(1);
            waitPic.Enabled = true;
            waitPic.Visible = true;
            panelIcon.Visible = false;
            bool loginSuccess = await Login();

            if (!loginSuccess)
            {
                _Error = Properties.strResources.stErrorSignin;
                UpdateProgress(4);
                return;
            }

            DoRenew();
        }

        private void panelIcon_Paint(object sender, PaintEventArgs e)
        {
            // Draws the warning icon 32 by 32 pixels at the panel's top-left corner.
            e.Graphics.DrawIcon(Properties.Resources.BlastIQ_Warning, new System.Drawing.Rectangle(0, 0, 32, 32));
        }

        private void btnSelectLicence_Click(object sender, EventArgs e)
        {
            // If RequestLicence returns true, the dialog closes as a success with OK; if it
            // returns false, the dialog stays open.
            if (CosmosLicenceMgr.RequestLicence())
            {
                _Success = true;
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
