/*
 * Runs a modal dialog that signs the user in to Cosmos and requests a renewed desktop licence for
 * the current machine. Execute stores the licence and retry flag, then shows the form. The Shown
 * handler logs in, and DoRenew then starts the background worker. DoWork posts the request, checks
 * the returned licence and saves it. UpdateProgress brings each step back to the UI thread. It
 * closes with OK on success, or shows retry controls or closes with Cancel on failure. FormClosing
 * then reports the outcome from _Success.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Calnoza.WinForms;
using Cosmos.Authentication;
using DevExpress.XtraEditors;
using Galmevo.SPCosmos.Api;
using Galmevo.SPUground.Properties;

#endregion

namespace Galmevo.SPUground.Cosmos.XApi {
	public partial class frmRenewLicence : XtraForm, IFormTranslationCheck {
		/// <summary>
		/// Source of the licence, site and site-name values sent in the renewal request.
		/// </summary>
		private CosmosLicence _Licence;
		/// <summary>
		/// Set only after a renewed licence has been saved; FormClosing reads it to choose between
		/// the success and failure message.
		/// </summary>
		private bool          _Success;
		private string        _Error;
		/// <summary>
		/// Decides whether step 4 shows retry controls or closes the dialog.
		/// </summary>
		private bool          _Retry;

		/// <summary>
		/// Returns true only when the dialog closes with OK, which happens only through step 3
		/// after the licence is saved.
		/// </summary>
		public static bool Execute(IWin32Window parent, CosmosLicence licence, bool reTry) {
			using (var form = new frmRenewLicence()) {
				form._Licence = licence;
				form._Retry   = reTry;
				return form.ShowDialog(parent) == DialogResult.OK;
			}
		}

		public frmRenewLicence() {
			InitializeComponent();
		}

		/// <summary>
		/// BackgroundWorker throws if RunWorkerAsync is called while it is busy, so a repeated
		/// trigger is ignored.
		/// </summary>
		private void DoRenew() {
			if (!backgroundWorker.IsBusy)
				backgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Logs out any existing login first, so the user always gets a fresh interactive sign-in.
		/// Any exception is shown to the user and counts as a failed login.
		/// </summary>
		private async System.Threading.Tasks.Task<bool> Login() {
			try {
				CosmosConfiguration.Environment = CosmosEnvironment.Production;
				if (CosmosAuthenticator.Instance.ActiveLogin != null)
					await CosmosAuthenticator.Instance.Logout();
				LoginResult result = await CosmosAuthenticator.Instance.AuthenticateWithUserLogin(this);
				return (result.Status == LoginResultStatus.Success);
			} catch (Exception ex) {
				XtraMessageBox.Show(Properties.strResources.stCosmosLoginFailed + Environment.NewLine + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// The request uses the access token from ActiveLogin, so it relies on Login having
		/// succeeded first. Both callers of DoRenew check that.
		/// </summary>
		private async void backgroundWorkerHistory_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
			Guid   licenseId    = _Licence.LicenseDetails.LicenseId;
			string siteName     = _Licence.LicenseDetails.SiteName;
			Guid   siteId       = _Licence.LicenseDetails.SiteId;
			string computerId   = CosmosLicence.GetDeviceID();
			string computerName = Environment.MachineName;
			string username     = Environment.UserName;
			try {
				UpdateProgress(2);
				var api = new DesktopLicensingApi(CosmosConfiguration.DesktopLicensingApiUri().AbsoluteUri);
				api.Configuration.AccessToken = CosmosAuthenticator.Instance.ActiveLogin.AccessToken;
				var licenseResponse = await api.RequestDesktopInstallationWithHttpInfoAsync(siteId,
					new global::Cosmos.Security.Contracts.Post.DesktopInstallationLicenseRequest() {
						ComputerHash = computerId,
						ComputerName = computerName,
						LocalUsername = username,
						LicenseId = licenseId
					});
				// Any status other than 200 becomes a failure, with the code formatted into
				// _Error.
				if (licenseResponse.StatusCode != 200) {
					_Error = string.Format(Properties.strResources.stRenewBadStatus, licenseResponse.StatusCode);
					UpdateProgress(4);
					return;
				} else {
					var licence = new CosmosLicence(licenseResponse.Data);
					// The licence is saved only if it is valid for the manager's app codes and its
					// signature checks out.
					if (licence.LicenceValid(out int numLicences, CosmosLicenceMgr.Instance.AppCodes) && licence.SignatureValid()) {
						CosmosLicenceMgr.SaveLicence(licence);
						_Success = true;
						UpdateProgress(3);
						return;
					} else {
						UpdateProgress(4);
						return;
					}
				}
			} catch (Galmevo.SPCosmos.Client.ApiException cex) {
				// A 402 from the licensing API is reported as a denied renewal.
				if (cex.ErrorCode == 402) {
					_Error = Properties.strResources.stRenewDenied;
					UpdateProgress(4);
				}
			} catch (Exception ex) {
				AppUtils.LogException(ex, false);
				// Logs the exception and reports only its type name in _Error.
				_Error = string.Format(Properties.strResources.stRenewException, ex.GetType());
				UpdateProgress(4);
			}
		}

		/// <summary>
		/// Called from the worker thread as well as the UI thread, so it re-invokes itself on the
		/// UI thread before touching controls.
		/// </summary>
		private void UpdateProgress(int step) {
			if (InvokeRequired) {
				Invoke(new Action<int>(UpdateProgress), step);
				return;
			}
			switch (step) {
				case 1:
					labProgress.Text = Properties.strResources.stRequestSignin;
					break;
				case 2:
					labProgress.Text = Properties.strResources.stRequestingRenewal;
					break;
				case 3:
					waitPic.Enabled = false;
					DialogResult    = DialogResult.OK;
					Close();
					break;
				case 4:
					// With retry enabled, hides the wait animation and shows the warning icon,
					// Retry and Close instead of closing.
					if (_Retry) {
						waitPic.Enabled  = false;
						waitPic.Visible  = false;
						panelIcon.Visible = true;
						labProgress.Text = _Error;
						labProgress.Text = Properties.strResources.stLicRequestError;
						btnRetry.Visible = true;
						btnCancel.Visible = false;
						btnClose.Visible  = true;
					} else {
						DialogResult = DialogResult.Cancel;
						Close();
					}
					break;
			}
		}

		/// <summary>
		/// A failed or cancelled sign-in closes the dialog with Cancel before any request is made.
		/// </summary>
		private async void frmImportHoleHistories_Shown(object sender, EventArgs e) {
			var result = await Login();
			if (!result) {
				DialogResult = DialogResult.Cancel;
				Close();
				return;
			}
			DoRenew();
		}

#region IFormTranslationCheck Members

		public int GetNumTranslationViews() {
			return 1;
		}

		void IFormTranslationCheck.Hide() {
			Hide();
		}

		void IFormTranslationCheck.Close() {
			Close();
		}

		System.Drawing.Point IFormTranslationCheck.Location {
			get { return Location; }
			set { Location = value; }
		}

		public void ShowTranslationView(int view) {
			Show();
		}
#endregion
		/// <summary>
		/// Runs on every close, including Cancel. It hides the form before showing the outcome
		/// message.
		/// </summary>
		private void frmRenewLicence_FormClosing(object sender, FormClosingEventArgs e) {
			Hide();
			if (_Success)
				XtraMessageBox.Show(this, Galmevo.SPUground.Properties.strResources.stLicensingSuccess, Galmevo.SPUground.Properties.strResources.stBlastIQAppLicensing,
				                    MessageBoxButtons.OK, MessageBoxIcon.Question);
			else {
				XtraMessageBox.Show(this, Galmevo.SPUground.Properties.strResources.stBlastIQAppFailure, Galmevo.SPUground.Properties.strResources.stBlastIQAppLicensing,
				                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Wired to btnClose's Click.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e) {
			if (backgroundWorker.IsBusy)
				backgroundWorker.CancelAsync();
			DialogResult    = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Restores the wait animation and signs in again. A failed sign-in goes straight to step 4
		/// with the sign-in error.
		/// </summary>
		private async void btnRetry_Click(object sender, EventArgs e) {
			UpdateProgress(1);
			waitPic.Enabled  = true;
			waitPic.Visible  = true;
			panelIcon.Visible = false;
			var result = await Login();
			if (!result) {
				_Error = Properties.strResources.stErrorSignin;
				UpdateProgress(4);
				return;
			}
			DoRenew();
		}

		private void panelIcon_Paint(object sender, PaintEventArgs e) {
			// Draws the warning icon at 32×32 in the panel's top-left corner.
			e.Graphics.DrawIcon(Properties.Resources.BlastIQ_Warning, new System.Drawing.Rectangle(0, 0, 32, 32));
		}
	}
}
