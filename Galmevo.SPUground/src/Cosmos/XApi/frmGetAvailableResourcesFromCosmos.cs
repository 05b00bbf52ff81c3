/*
 * Lets the user pick a Cosmos site in a modal dialog, downloads that site's products and reference
 * data, refreshes products from them and stores the chosen site on a blast. Execute, or
 * ExecuteAsync after a login, shows the form. On load, a background worker fetches the site list
 * while the UI thread waits on a splash form, and the result fills the lookup. Pressing Select
 * runs a second worker that downloads and refreshes, writing success, an update count and problems
 * into fields the UI thread reads once the splash closes. On success the blast header is updated,
 * the dialog closes with OK and Execute reports the outcome in message boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Calnoza;
using Calnoza.Utils;
using Cosmos.Authentication;
using Cosmos.Products.Contracts.Get;
using Galmevo.SPUground.Classes;
using RmLib = Galmevo.RMLibrary;
using SHOTPlus.Services;
using Calnoza.WinForms;
using QuateLio;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Forms;
using Galmevo.CommonDesign;

namespace Galmevo.SPUground.Cosmos.XApi
{
    public partial class frmGetAvailableResourcesFromCosmos : XtraForm, IFormTranslationCheck
    {
        /// <summary>
        /// Decides what Execute checks and reports after the dialog closes; DownloadData fetches
        /// the same data whichever option is chosen.
        /// </summary>
        public enum DownloadOptions
        {
            /// <summary>
            /// Product names are expected in Results; an empty list makes Execute fail with an
            /// error.
            /// </summary>
            Resources,
            /// <summary>
            /// Execute returns true with null results and shows no product summary.
            /// </summary>
            HotSiteConfig,
            Both
        }

        /// <summary>
        /// Filled by CosmosProductMgr.RefreshProducts, cleared before each refresh, and listed to
        /// the user by Execute when not empty.
        /// </summary>
        private List<string> _Problems = new List<string>();
        /// <summary>
        /// Execute overwrites this before showing the dialog.
        /// </summary>
        private DownloadOptions _DownloadOptions = DownloadOptions.Both;

        public frmGetAvailableResourcesFromCosmos()
        {
            InitializeComponent();
            // The title includes the current Cosmos environment name.
            Text = string.Format(Properties.strResources.stSelectABlastIQSiteOnline,
                CosmosHandleException.GetEnvironmentNameForMessageOrTitle());
        }

        /// <summary>
        /// The results list, in case the dialog executes successfully
        /// </summary>
        public List<string> Results { get; private set; }

        /// <summary>
        /// Set on the UI thread before a worker starts and read by that worker's continuation;
        /// during loading it also carries the saved site ID into SetSites for preselection.
        /// </summary>
        private Guid? _SelectedSiteID;
        private string _SelectedSiteName;
        /// <summary>
        /// Passed by ref to RefreshProducts and shown in the summary message.
        /// </summary>
        private int _NumUpdated;
        private SiteProductsArray _Products;
        private global::Cosmos.ExternalApi.Contracts.Get.Site _Site;
        private global::Cosmos.SiteConfig.Contracts.Get.HotGroundSiteConfig _HotGroundSiteConfig;
        private global::Cosmos.SiteConfig.Contracts.Get.SpatialSiteConfig _SpatialTransform;

        private const string ExceptionSource = "Cosmos available resource configurator";

        /// <summary>
        /// Set only by the products continuation once download and refresh finish without an
        /// exception; DownloadAvailableResources checks it after the splash closes.
        /// </summary>
        private bool _Success;

        private SPUGBlast Blast { get; set; }

        public int GetNumTranslationViews()
        {
            return 1;
        }

        /// <summary>
        /// Shows the form modelessly whatever view is asked for, as GetNumTranslationViews reports
        /// only one.
        /// </summary>
        public void ShowTranslationView(int view)
        {
            this.Show();
        }

        /// <summary>
        /// These explicit interface members forward to the form's own Location, Hide and Close.
        /// </summary>
        System.Drawing.Point IFormTranslationCheck.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        void IFormTranslationCheck.Hide()
        {
            Hide();
        }

        void IFormTranslationCheck.Close()
        {
            Close();
        }

        /// <summary>
        /// Execute the dialog box and download the resources available at the selected site
        /// </summary>
        /// <param name="parent">The parent form or window (optional)</param>
        /// <param name="blast">The Blast object to write the settings to</param>
        /// <param name="downloadOptions">Option options to download</param>
        /// <param name="results">The names of the downloaded products</param>
        /// <returns>true if the dialog was executed with an OK on return, false otherwise</returns>
        public static bool Execute(IWin32Window parent, SPUGBlast blast, DownloadOptions downloadOptions, out List<string> results)
        {
            // The form is disposed only after its results have been read below.
            using (frmGetAvailableResourcesFromCosmos dlg = new frmGetAvailableResourcesFromCosmos())
            {
                dlg.Blast = blast;
                dlg._DownloadOptions = downloadOptions;
                DialogResult retDlg = dlg.ShowDialog(parent);

                // Cancel, or closing the form without a successful download, ends here with null
                // results.
                if (retDlg != DialogResult.OK)
                {
                    results = null;
                    return false;
                }

                switch (dlg._DownloadOptions)
                {
                    case DownloadOptions.Resources:
                    case DownloadOptions.Both:
                        // Results stays null when the site returned no products, so this catches
                        // that case as well as an empty list, even though the dialog returned OK.
                        if (dlg.Results == null || !dlg.Results.Any())
                        {
                            results = null;
                            string stBlastIQConfigUnavailable = string.Format(Properties.strResources.stTheSelectedSiteDoesNotHaveAnyResourcesConfigured,CosmosHandleException.GetEnvironmentNameForMessageOrTitle());

                            XtraMessageBox.Show(
                                parent as Form,
                                stBlastIQConfigUnavailable, Properties.strResources.stError, MessageBoxButtons.OK,
                                MessageBoxIcon.Error);

                            return false;
                        }
                        else
                        {
                            results = dlg.Results;
                            // With problems, the problem list is shown first and then a summary
                            // with both counts; for example, 12 updated and 2 problems shows the
                            // list, then a summary with 12 and 2.
                            if (dlg._Problems.Count > 0)
                            {
                                frmListMappingProblems.Execute(dlg, dlg._Problems);
                                XtraMessageBox.Show(dlg, string.Format(Properties.strResources.stCosmosProductImported, dlg._NumUpdated, dlg._Problems.Count, dlg._SelectedSiteName), Properties.strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                XtraMessageBox.Show(dlg, string.Format(Properties.strResources.stCosmosProductImported2, dlg._NumUpdated, dlg._Problems.Count, dlg._SelectedSiteName), Properties.strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        break;
                    case DownloadOptions.HotSiteConfig:
                    default:
                        results = null;
                        break;
                }
                return true;
            }
        }

        /// <summary>
        /// Execute the dialogue asynchronously
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="blast"></param>
        /// <param name="downloadOptions"></param>
        /// <param name="checkConnected"></param>
        /// <returns>A Tuple containing a bool and resource list</returns>
        public static async Task<Tuple<bool, List<string>>> ExecuteAsync(IWin32Window parent, SPUGBlast blast, DownloadOptions downloadOptions, bool checkConnected = true)
        {
            LoginResult lrRet;
            try
            {
                // The login status decides everything below; parent and checkConnected are passed
                // to the authenticator.
                lrRet = await CosmosAuthenticator.Instance.AuthenticateWithUserLogin(parent, checkConnected: checkConnected);
                if (lrRet.Status == LoginResultStatus.Success)
                {
                    // Activation is renewed only after a successful login.
                    CosmosLicenceMgr.SilentRenewActivation();
                }
            }
            catch (Exception e)
            {
                // Any exception is reported through the Cosmos handler and then rethrown, so
                // callers still see it.
                CosmosHandleException.HandleException(e, exceptionSource: ExceptionSource, parent: parent);
                throw;
            }

            if (lrRet.Status == LoginResultStatus.Success)
            {
                bool ret = Execute(parent, blast, downloadOptions, out var results);
                return new Tuple<bool, List<string>>(ret, results);
            }

            // A cancelled login returns false quietly; any other failure shows the login error
            // first.
            if (lrRet.Status != LoginResultStatus.Cancelled)
            {
                XtraMessageBox.Show(lrRet.Error, Properties.strResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return new Tuple<bool, List<string>>(false, null);
        }

        /// <summary>
        /// Runs on the UI thread and blocks on the splash form while backgroundWorkerProducts
        /// downloads; results are applied only if _Success was set.
        /// </summary>
        private void DownloadAvailableResources(Guid siteID, string siteName)
        {
            // Clearing these first keeps a failed download from leaving data from an earlier site
            // behind.
            _Site = null;
            _Products = null;
            _HotGroundSiteConfig = null;
            _Success = false;

            splashScreenManager.ShowWaitForm();
            splashScreenManager.SetWaitFormDescription(Properties.strResources.stImporting);
            splashScreenManager.Invalidate();

            // The worker reads these fields, so they must be set before RunWorkerAsync.
            _SelectedSiteID = siteID;
            _SelectedSiteName = siteName;
            backgroundWorkerProducts.RunWorkerAsync();

            //wait for the form to close - the thread has to do the processing
            splashScreenManager.WaitForSplashFormClose();


            // The continuation closes the wait form only after setting _Success and the counts, so
            // they are final here.
            if (_Success)
            {
                // Creates the settings object on first use, so a blast without Cosmos settings can
                // still take the site.
                if (Blast.BlastHeader.CosmosSettings == null)
                {
                    Blast.BlastHeader.CosmosSettings = new BlastCosmosSettings();
                }
                Blast.BlastHeader.CosmosSettings.SiteID = siteID;
                Blast.BlastHeader.CosmosSettings.SiteName = siteName;
                Blast.BlastHeader.CosmosSettings.Environment = CosmosConfiguration.Environment.ToString();

                if (_DownloadOptions == DownloadOptions.Both || _DownloadOptions == DownloadOptions.Resources)
                {
                    if (_Products?.Products != null && _Products.Products.Any())
                    {
                        // For example, products named "A" and "B" give Results ["A", "B"]; with no
                        // products Results stays null, which Execute treats as failure.
                        Results = _Products.Products.Select(x => x.Name).ToList();
                    }
                }

                NotificationMgr.PostNotification(new NotifyPreferencesUpdated());

                // Setting OK before closing is what makes ShowDialog in Execute return OK; without
                // _Success the dialog stays open for another try.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Fires when the site drop down changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbSite_EditValueChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
        }

        /// <summary>
        /// returns the Site ID selected
        /// </summary>
        /// <returns></returns>
        private Guid? GetSiteID()
        {
            // Marshals to the UI thread when called from another thread, so the lookup is read
            // only on the thread that owns it.
            if (InvokeRequired)
            {
                return (Guid?)Invoke(new Func<Guid?>(GetSiteID));
            }

            Guid? siteid = null;
            if (cmbSite.EditValue != null)
            {
                // The lookup's value member is Id, so a non-null EditValue is the site's Guid.
                siteid = (Guid)cmbSite.EditValue;
            }

            return siteid;
        }

        private string GetSiteName()
        {
            if (InvokeRequired)
            {
                return (string)Invoke(new Func<string>(GetSiteName));
            }

            // The lookup displays the Name member, so this is the shown site name.
            return cmbSite.Text;
        }

        /// <summary>
        /// Fires on form load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmGetAvailableResourcesFromCosmos_Load(object sender, EventArgs e)
        {
            InitializeForm();
        }

        /// <summary>
        /// Intialises the form
        /// </summary>
        private void InitializeForm()
        {
            // Without a blast the site list is never fetched.
            if (this.Blast != null)
            {
                // A saved site ID, if any, is passed on so the lookup can preselect it.
                var selectedSiteID = Blast.BlastHeader?.CosmosSettings?.SiteID;
                PopulateSites(selectedSiteID);
            }
        }

        private void frmGetAvailableResourcesFromCosmos_Shown(object sender, EventArgs e)
        {
            AnalyticsService.Instance.TrackFormView(this);
        }

        /// <summary>
        /// Fires when the select button is clicked to start the import
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            Guid? siteid = GetSiteID();

            // Nothing happens when no site is chosen.
            if (siteid != null)
            {
                DownloadAvailableResources((Guid)siteid, GetSiteName());
            }
        }

        /// <summary>
        /// Is the select button enabled/disabled
        /// </summary>
        private void UpdateEnabled()
        {
            // Select is enabled only when a blast was supplied and a site is chosen; this runs
            // after each lookup change and after the site list loads.
            bool bFilesOk = (Blast != null);
            bool siteSelected = GetSiteID() != null;
            this.btnSelect.Enabled = bFilesOk && siteSelected;
        }

        private void backgroundWorkerProducts_DoWork(object sender, DoWorkEventArgs e)
        {
            // DownloadData is started here and finished in a continuation, so DoWork returns
            // before the download ends and only the splash form holds the UI thread.
            this._Products = null;
            this._Site = null;
            this._HotGroundSiteConfig = null;
            this._Success = false;

            DownloadData().ContinueWith((t) =>
            {
                // Download errors are shown to the user; errors raised while refreshing products
                // go to the handler with the message suppressed.
                var showException = true;
                Exception exception = t.Exception;

                if (exception == null)
                {
                    showException = false;
                    try
                    {
                        if (this._Products != null)
                        {
                            // Problems and count are reset per refresh, so a second attempt on the
                            // same dialog reports only its own figures.
                            _Problems.Clear();
                            this._NumUpdated = 0;
                            // Uses _Site's country code, so this depends on the site fetch having
                            // returned a site; any exception here is caught below.
                            CosmosProductMgr.RefreshProducts(_SelectedSiteID.Value, _SelectedSiteName, _Site.CountryCode, _Products, _Problems, ref _NumUpdated);
                        }

                        // Success is set even when no products were returned; Execute then reports
                        // the empty result as an error.
                        _Success = true;
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                }

                // Closing the wait form releases DownloadAvailableResources on the UI thread, so
                // it must come after _Success and the counts are written.
                this.splashScreenManager.CloseWaitForm();

                if (exception != null)
                {
                    CosmosHandleException.HandleException(exception, showExceptionMessage: showException, exceptionSource: ExceptionSource, parent: this, siteID: this._SelectedSiteID, siteName: this._SelectedSiteName);
                }
            });
        }

        /// <summary>
        /// The calls run one after another; if any throws, fields fetched before it stay set but
        /// _Success stays false, so nothing is applied.
        /// </summary>
        private async Task DownloadData()
        {
            this._Products = await Galmevo.SPCosmos.Services.ProductService.GetProducts(this._SelectedSiteID);

            // A new client is built per call, carrying the active login's access token.
            var refDataApi = new Galmevo.SPCosmos.Api.ReferenceDataApi(CosmosConfiguration.ExternalApiUri().AbsoluteUri);
            refDataApi.Configuration.AccessToken = CosmosAuthenticator.Instance.ActiveLogin.AccessToken;

            this._Site = await refDataApi.GetSiteAsync(_SelectedSiteID.Value);
            this._HotGroundSiteConfig = await refDataApi.GetHotGroundConfigAsync(_SelectedSiteID.Value);
            this._SpatialTransform = await refDataApi.GetSpatialConfigAsync(_SelectedSiteID.Value);
        }


        /// <summary>
        /// Blocks the UI thread on the splash form until backgroundWorkerSites' continuation closes
        /// it.
        /// </summary>
        private void PopulateSites(Guid? selectedSiteID = null)
        {
            splashScreenManager.ShowWaitForm();
            splashScreenManager.SetWaitFormDescription(Properties.strResources.stRetrievingSiteData);
            splashScreenManager.Invalidate();
            this._SelectedSiteID = selectedSiteID;
            backgroundWorkerSites.RunWorkerAsync();
            //wait for the form to close - the thread has to do the processing
            splashScreenManager.WaitForSplashFormClose();
        }

        private void backgroundWorkerSites_DoWork(object sender, DoWorkEventArgs e)
        {
            var refDataApi = new Galmevo.SPCosmos.Api.ReferenceDataApi(CosmosConfiguration.ExternalApiUri().AbsoluteUri);
            refDataApi.Configuration.AccessToken = CosmosAuthenticator.Instance.ActiveLogin.AccessToken;

            // As with the products worker, DoWork returns at once and the continuation does the
            // rest.
            refDataApi.GetSiteListAsync().ContinueWith((t) =>
            {
                // The wait form is closed before SetSites, freeing the UI thread waiting in
                // PopulateSites so it can run the Invoke inside SetSites.
                splashScreenManager.CloseWaitForm();
                if (t.Exception == null)
                {
                    SetSites(t.Result, this._SelectedSiteID);
                }
                else
                {
                    // On failure the lookup is left without sites.
                    CosmosHandleException.HandleException(t.Exception, true, ExceptionSource, this, this._SelectedSiteID, null, null, null, true);
                }
            });
        }

        private void SetSites(global::Cosmos.ExternalApi.Contracts.Get.SiteList sites, Guid? selectedSiteID = null)
        {
            // Called from the continuation's thread, so it re-enters itself on the UI thread
            // through Invoke.
            if (InvokeRequired)
            {
                Invoke(new Action<global::Cosmos.ExternalApi.Contracts.Get.SiteList, Guid?>(SetSites), new object[] { sites, selectedSiteID });
            }
            else
            {
                cmbSite.Properties.DataSource = sites.Sites;
                // A saved ID is selected only if it is in the list; with no saved ID and exactly
                // one site, that site is chosen. For example, three sites and a saved ID not among
                // them leave nothing selected.
                if (sites?.Sites?.Count > 0)
                {
                    if (selectedSiteID != null)
                    {
                        if (sites.Sites.Any(x => x.Id == selectedSiteID))
                            cmbSite.EditValue = selectedSiteID.Value;
                    }
                    else if (sites.Sites.Count == 1)
                        cmbSite.EditValue = sites.Sites.First().Id;
                }
                // Runs whether or not a value was set, so Select reflects the loaded list.
                UpdateEnabled();
            }
        }
    }
}
