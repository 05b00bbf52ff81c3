/*
 * Runs a modal dialog in which the user chooses where a blast's Cosmos products come from: one
 * site, or the country-level resources of a chosen country. Execute seeds the form from the blast
 * and the program-wide country code. Load then starts an async chain that logs in, fills the
 * country list and fills the site list for that country. The combo handlers keep _SelectedSiteID,
 * _SelectedCountryCode and _UseCountry in step, and _Updating guards them while the lists are
 * rebuilt. On an OK close, FormClosing holds the form open while FormCloseActions loads products
 * into the blast, then closes it again with OK so Execute can refresh the blast.
 */
using QuateLio;
using Calnoza.Utils;
using Calnoza.WinForms;
using Cosmos.Authentication;
using Cosmos.ExternalApi.Contracts.Get;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;
using Galmevo.CommonDesign;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Forms;
using Galmevo.SPCosmos.Api;
using Galmevo.SPCosmos.Services;
using Galmevo.SPUground.CountryResources;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Properties;
using System.Threading.Tasks;
using System.Linq;

namespace Galmevo.SPUground.Cosmos.XApi
{
    public partial class frmPickCountrySite : XtraForm, IFormTranslationCheck
    {
        /// <summary>
        /// Passed to CosmosHandleException as the source label for errors raised in this dialog.
        /// </summary>
        private const string ExceptionSource = "Cosmos country/site picker";
        private string _SelectedCountryCode;
        private bool _UseCountry;
        private SiteList _Sites;
        private Site _Site;

        private Classes.SPUGBlast _Blast { get; set; }
        private Guid? _SelectedSiteID { get; set; }
        private string _SelectedSiteName { get; set; }
        /// <summary>
        /// Starts true so that both SelectedIndexChanged handlers ignore the index changes made
        /// while PopulateSites fills the lists; PopulateSites clears it as its last step, and
        /// cbxCountries_SelectedIndexChanged sets it again around FillSites.
        /// </summary>
        private bool _Updating = true;
        /// <summary>
        /// True until the first OK close has been intercepted; FormClosing clears it so that the
        /// second Close() it issues is let through.
        /// </summary>
        private bool AsyncFormCloseHack = true;


        public frmPickCountrySite ()
        {
            InitializeComponent();
            // The Cosmos environment name fills the placeholder in the title format.
            Text = string.Format(strResources.stSelectABlastIQCountrySiteOnline,
                CosmosHandleException.GetEnvironmentNameForMessageOrTitle());
        }

        #region IFormTranslationCheck implementation
        
        /// <summary>
        /// Reports a single view for translation checking; ShowTranslationView shows the form
        /// non-modally whatever view number it is given.
        /// </summary>
        public int GetNumTranslationViews ()
        {
            return 1;
        }

        public void ShowTranslationView (int view)
        {
            Show();
        }

        #endregion

        /// <summary>
        /// Returns true only when the dialog closes with OK, after the blast has been refreshed
        /// from the loaded resources; on Cancel the form has not written to the blast, because only
        /// FormCloseActions does that.
        /// </summary>
        public static bool Execute (IWin32Window parent, Galmevo.SPUground.Classes.SPUGBlast blast)
        {
            using (var frm = new frmPickCountrySite())
            {
                frm._Blast = blast;
                frm._SelectedSiteID = blast.BlastHeader.CosmosSettings?.SiteID;
                // Without saved site settings the blast's own country flag decides the mode; with
                // a saved site the dialog opens in site mode.
                frm._UseCountry = blast.BlastHeader.CosmosSettings?.SiteID == null ? blast.Resources.UseCountryResources : false;
                // The country combo is preselected from the program-wide country code, not from
                // anything stored in the blast.
                frm._SelectedCountryCode = CountrySupport.CountryCode;

                if (frm.ShowDialog(parent) == DialogResult.OK)
                {
                    blast.UpdateAfterLoadingResources();
                    return (true);
                }
                return (false);
            }
        }

        private void InitializeForm ()
        {
            if (_Blast != null)
            {
                // PopulateSites is async void, so Load returns at its first await and the form
                // appears while the login and site loading are still running.
                PopulateSites();
            }
        }

        private void frmGetAvailableResourcesFromCosmos_Load (object sender, EventArgs e)
        {
            InitializeForm();
        }

        private void frmGetAvailableResourcesFromCosmos_Shown (object sender, EventArgs e)
        {
            SHOTPlus.Services.AnalyticsService.Instance.TrackFormView(this);
        }

        private async void PopulateSites ()
        {
            splashScreenManager.ShowWaitForm();
            splashScreenManager.SetWaitFormDescription(strResources.stRetrievingSiteData);
            splashScreenManager.Invalidate();

            LoginResult loginResult;
            try
            {
                loginResult = await CosmosAuthenticator.Instance.AuthenticateWithUserLogin(this, true);

                if (loginResult.Status == LoginResultStatus.LOGIN_SUCCESS_USING_CACHE)
                {
                    // refresh expiry date
                    CosmosLicenceMgr.SilentRenewActivation();
                }
            }
            catch (Exception ex)
            {
                CosmosHandleException.HandleException(ex, true, ExceptionSource, this);
                // The exception has been handled and shown, so the wait form is closed and the
                // dialog cancelled.
                splashScreenManager.CloseWaitForm();
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            // A login that neither succeeds nor is served from cache is treated as a failure.
            // Close() does not stop this method, so the lists are still filled afterwards.
            if (loginResult.Status != LoginResultStatus.Success &&
                loginResult.Status != LoginResultStatus.LOGIN_SUCCESS_USING_CACHE)
            {
                if (loginResult.Status != LoginResultStatus.LOGIN_FAILED_USER_CANCELLED)
                    XtraMessageBox.Show(loginResult.Error, strResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
                Close();
            }

            foreach (Country c in Country.List)
            {
                cbxCountries.Properties.Items.Add(new ListItemHelper<string>(c.Name, c.ThreeLetterCode));
            }

            if (!string.IsNullOrEmpty(_SelectedCountryCode))
            {
                // Setting SelectedIndex here raises cbxCountries_SelectedIndexChanged, which
                // returns at once because _Updating is still true.
                cbxCountries.SelectedIndex = ListItemHelperBase<string, string>.FindInList(cbxCountries.Properties.Items,
                    _SelectedCountryCode);
            }

            await FillSites();
            splashScreenManager.CloseWaitForm();
            // UpdateEnabled runs before _Updating is cleared, so in country mode its reset of
            // cbxSites to entry 0 does not reach cbxSites_SelectedIndexChanged.
            UpdateEnabled();
            _Updating = false;
        }

        /// <summary>
        /// Rebuilds the site combo for _SelectedCountryCode and returns the number of sites, not
        /// counting the leading country entry; for example, 3 sites give 4 combo items and a result
        /// of 3. Without an active login it returns 0 and leaves the combo as it was.
        /// </summary>
        private async Task<int> FillSites ()
        {
            ReferenceDataApi _RefDataApi =
                new ReferenceDataApi(CosmosConfiguration.ExternalApiUri().AbsoluteUri);

            if (CosmosAuthenticator.Instance.ActiveLogin == null)
                return 0;

            _RefDataApi.Configuration.AccessToken = CosmosAuthenticator.Instance.ActiveLogin.AccessToken;

            // Populate the sites
            var sites = await _RefDataApi.GetSiteListAsync(null, _SelectedCountryCode);
            _Sites = sites;
            _Sites.Sites.Sort(new DynamicComparer<SiteListItem>("Name ASC"));

            cbxSites.Properties.Items.Clear();
            // Entry 0 stands for country mode and carries a null payload; btnSelect_Click and
            // cbxSites_SelectedIndexChanged both treat index 0 as choosing the country instead of
            // a site.
            cbxSites.Properties.Items.Add(new ListItemHelper<Guid?>(strResources.stUseCountryAbove, null));
            _Sites.Sites.ForEach(t => cbxSites.Properties.Items.Add(new ListItemHelper<Guid?>(t.Name, t.Id)));

            if (_SelectedSiteID != null)
            {
                var idx = ListItemHelperBase<string, Guid?>.FindInList(cbxSites.Properties.Items, (Guid)_SelectedSiteID);
                // The remembered site may not be in this list, for example after another country
                // was picked, so selection falls back to entry 0 and the stale ID is dropped.
                if (idx == -1)
                {
                    // We may have changed the list of sites in this organisation, so default to the the first site 
                    idx = 0;
                    _SelectedSiteID = null;
                }

                cbxSites.SelectedIndex = idx;
            }
            else
            {
                // Select the first site if none specified
                cbxSites.SelectedIndex = 0;
            }

            return _Sites.Sites.Count;
        }

        /// <summary>
        /// Country mode enables the country combo and forces the site combo to entry 0. Site mode
        /// locks the country combo and enables btnUseCountry as the way back. The site combo stays
        /// enabled in both modes.
        /// </summary>
        private void UpdateEnabled ()
        {
            if (_UseCountry)
            {
                cbxCountries.Enabled = true;
                cbxSites.SelectedIndex = 0;
                cbxSites.Enabled = true;
                btnUseCountry.Enabled = false;
            }
            else
            {
                cbxCountries.Enabled = false;
                cbxSites.Enabled = true;
                btnUseCountry.Enabled = true;
            }
        }

        /// <summary>
        /// The button's DialogResult closes the form only after this click handler has run, so this
        /// turns the final combo state into the fields that FormClosing validates and
        /// FormCloseActions uses.
        /// </summary>
        private void btnSelect_Click (object sender, EventArgs e)
        {
            _SelectedCountryCode =
                (cbxCountries.SelectedItem as ListItemHelper<string>)?.Payload;

            if (cbxSites.SelectedIndex == 0)
            {
                _UseCountry = true;
            }
            else
            {
                _UseCountry = false;
                _SelectedSiteID = (cbxSites.SelectedItem as ListItemHelper<Guid?>).Payload;
                _SelectedSiteName = (cbxSites.SelectedItem as ListItemHelper<Guid?>).Data;
            }
        }

        /// <summary>
        /// A new country refills the site list. _Updating is set so that the refill's index changes
        /// do not run cbxSites_SelectedIndexChanged, and any exception from FillSites is swallowed.
        /// A remembered site ID is kept, so it is reselected if the new list contains it.
        /// </summary>
        private async void cbxCountries_SelectedIndexChanged (object sender, EventArgs e)
        {
            if (_Updating)
                return;

            _SelectedCountryCode =
                (cbxCountries.SelectedItem as ListItemHelper<string>).Payload;

            try
            {
                _Updating = true;
                await FillSites();
            }
            catch (Exception)
            {
                // Too bad
            }
            finally
            {
                _Updating = false;
            }

            UpdateEnabled();
        }

        /// <summary>
        /// Index 0 gives a null site ID and country mode; any other index stores that site's ID and
        /// name and switches to site mode.
        /// </summary>
        private void cbxSites_SelectedIndexChanged (object sender, EventArgs e)
        {
            if (_Updating)
                return;

            _SelectedSiteID = (cbxSites.SelectedItem as ListItemHelper<Guid?>).Payload;
            _SelectedSiteName = null;

            if (_SelectedSiteID != null)
            {
                _SelectedSiteName = (cbxSites.SelectedItem as ListItemHelper<Guid?>).Data;
            }

            _UseCountry = cbxSites.SelectedIndex == 0;

            UpdateEnabled();
        }

        /// <summary>
        /// Applies the choice to the blast and reports the outcome. In site mode it fetches the
        /// site, stores its ID and name in the blast's CosmosSettings (creating them if absent),
        /// downloads the site's products and refreshes them through CosmosProductMgr. In country
        /// mode it makes the selected country the program-wide country, saves its resources and
        /// loads its cached products into the blast. In both modes any mapping problems are listed,
        /// and a message gives the number updated. Returns false once an exception has been handled
        /// and shown.
        /// </summary>
        private async Task<bool> FormCloseActions ()
        {
            ReferenceDataApi _RefDataApi =
                new ReferenceDataApi(CosmosConfiguration.ExternalApiUri().AbsoluteUri);
            _RefDataApi.Configuration.AccessToken = CosmosAuthenticator.Instance.ActiveLogin.AccessToken;

            // Get the products
            splashScreenManager.ShowWaitForm();
            splashScreenManager.SetWaitFormDescription(strResources.stRetrievingData);
            splashScreenManager.Invalidate();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var numUpdated = 0;

                List<string> problems = new List<string>();
                // The mode flag is written to the blast before either branch runs, so it stays set
                // even if a later call throws.
                _Blast.Resources.UseCountryResources = _UseCountry;
                if (_UseCountry == false)
                {
                    _Site = await _RefDataApi.GetSiteAsync((Guid)_SelectedSiteID);
                    _SelectedSiteName = _Site.Name;

                    // Only update if using a site. Country data doesn't have site data.
                    if (_Blast != null)
                    {
                        if (_Blast.BlastHeader.CosmosSettings == null)
                            _Blast.BlastHeader.CosmosSettings = new BlastCosmosSettings();

                        _Blast.BlastHeader.CosmosSettings.SiteID = (Guid) _SelectedSiteID;
                        _Blast.BlastHeader.CosmosSettings.SiteName = _SelectedSiteName;
                    }

                    // Now get the products
                    var products = await ProductService.GetProducts(_SelectedSiteID);

                    if (products != null)
                    {
                        CosmosProductMgr.RefreshProducts(_Site.Id, _Site.Name, CountrySupport.CountryCode, products, problems, ref numUpdated);
                        splashScreenManager.CloseWaitForm();
                        if (problems.Count > 0)
                        {
                            frmListMappingProblems.Execute(this, problems);
                            
                            XtraMessageBox.Show(this, string.Format(strResources.stCosmosProductImported, numUpdated, problems.Count, _SelectedSiteName),
                                strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            
                        }
                        else
                        {
                            XtraMessageBox.Show(this, string.Format(strResources.stCosmosProductImported2, numUpdated, problems.Count, _SelectedSiteName),
                                strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
                else
                {
                    // LoadCountryProductsFromCache below reads CountrySupport.CountryCode, so the
                    // new code must be set before it runs.
                    CountrySupport.CountryCode = _SelectedCountryCode;

                    await CountrySupport.TrySaveCountryResources(this);

                    splashScreenManager.CloseWaitForm();
                    var msg = "";
                    CosmosProductMgr.LoadCountryProductsFromCache(CountrySupport.CountryCode, _Blast.Resources, problems, ref numUpdated, ref msg);
                    if (problems.Count > 0)
                    {
                        frmListMappingProblems.Execute(this, problems);
                        XtraMessageBox.Show(this, string.Format(strResources.stCosmosProductImported3, numUpdated, problems.Count, CountrySupport.CountryCodeToName(CountrySupport.CountryCode)),
                            strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        XtraMessageBox.Show(this, string.Format(strResources.stCosmosProductImported4, numUpdated, problems.Count, CountrySupport.CountryCodeToName(CountrySupport.CountryCode)),
                            strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                }
            }
            catch (Exception ex)
            {
                CosmosHandleException.HandleException(ex, true, ExceptionSource, this);
                return false;
            }
            finally
            {
                // Either branch may already have closed the wait form; this closes it on the paths
                // that left it open, such as an exception or a null product list.
                if (splashScreenManager.IsSplashFormVisible)
                    splashScreenManager.CloseWaitForm();
            }

            return true;
        }

        /// <summary>
        /// Disables the combos and the Select button while FormCloseActions runs, so the choice
        /// cannot change during the load; Cancel stays enabled.
        /// </summary>
        private void LockUserUI ()
        {
            cbxCountries.Enabled = false;
            cbxSites.Enabled = false;
            btnSelect.Enabled = false;
        }

        /// <summary>
        /// In this async void handler only code that runs before the first await can affect e, so
        /// e.Cancel is set before FormCloseActions is awaited. An OK close passes through here
        /// twice: the first pass cancels the close, loads the data and calls Close() again, and the
        /// second pass finds AsyncFormCloseHack false and lets the form close.
        /// </summary>
        private async void frmPickCountrySite_FormClosing (object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // Keeps the dialog open when the chosen mode lacks its key: site mode without a
                // site ID, or country mode without a country code.
                if ((!_UseCountry && _SelectedSiteID == null) ||
                    (_UseCountry && String.IsNullOrEmpty(_SelectedCountryCode)))
                {
                    e.Cancel = true;
                    return;
                }

                // Cancel the exit from here so we can do what we need to before exit
                if (AsyncFormCloseHack)
                {
                    e.Cancel = true;
                    try
                    {
                        // Lock down the UI so no one can click on it.
                        LockUserUI();
                        await FormCloseActions();
                    }
                    finally
                    {
                        // Allow the form to be closed for real 
                        AsyncFormCloseHack = false;
                        // Cancelling a modal form's close resets its DialogResult to None, so OK
                        // is set again here for Execute to see. Because this runs in finally, the
                        // form also closes with OK when FormCloseActions has failed.
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }
        }

        /// <summary>
        /// Selecting entry 0 raises cbxSites_SelectedIndexChanged when the index actually changes,
        /// and that handler switches to country mode; the country combo is also enabled directly.
        /// </summary>
        private void btnUseCountry_Click(object sender, EventArgs e)
        {
            cbxSites.SelectedIndex = 0;
            cbxCountries.Enabled = true;
        }
    }
}
