/*
 * Lets a user sign in to the Cosmos service, choose one of the desktop licences their account can
 * use, and request and install that licence for this machine. Execute shows the form modally;
 * sign-in fetches and filters the licence list into _LicenceList and the grid, and the request
 * button posts a request for the focused row, checks the returned licence and its signature, saves
 * it and closes with OK. Every failure path sets _Error before selecting the error page, because
 * Tabs_SelectedPageChanged copies _Error into the message label only when that page becomes
 * selected.
 */
using System;
using System.Collections.Generic;



using System.Drawing;




using System.Threading.Tasks;

using System.Windows.Forms;





using Cosmos.Authentication;

using Cosmos.Security.Contracts;

using Cosmos.Security.Contracts.Get;

using Cosmos.XApi;

using Galmevo.SPCosmos.Api;

using Galmevo.SPCosmos.Client;




namespace Galmevo.SPUground.Cosmos.XApi

{
    public partial class frmRequestLicence : DevExpress.XtraEditors.XtraForm, Calnoza.WinForms.IFormTranslationCheck

    {

        // Input

        Guid _SiteId;

        Guid _PlanId;

               

        // Instance data

        string _Error;

        /// <summary>
        /// Created in the constructor; Load restores the form's size and position through it and
        /// FormClosing saves them.
        /// </summary>
        Calnoza.WinForms.UserInterfacePrefsMgr _UIPrefs;

        /// <summary>
        /// Filled by GetLicenceList and reset to null at its start; grid rows are built from its
        /// Licenses in the same order, which lets the request handler map a grid row back to an
        /// index into this list.
        /// </summary>
        AvailableDesktopLicenseList _LicenceList;



        /// <summary>
        /// Returns true only when the dialog closes with OK, which happens only after a licence has
        /// passed validation and been saved; the using block disposes the form either way.
        /// </summary>
        public static bool Execute(IWin32Window parent, Guid siteId = default, Guid planId = default)

        {

            using (var frm = new frmRequestLicence())

            {

                frm._SiteId = siteId;

                frm._PlanId = planId;

                if (frm.ShowDialog(parent) == DialogResult.OK)

                    return true;

                return false;

            }

        }



        /// <summary>
        /// Together with _AppName this names the folder under common application data, giving a
        /// path such as CommonApplicationData\Galmevo\Protection\.
        /// </summary>
        private string _CompanyName = "Galmevo";

        private string _AppName = "Protection";



        public frmRequestLicence()

        {

            InitializeComponent();



            _UIPrefs = new Calnoza.WinForms.UserInterfacePrefsMgr(this);

        }



        private void frmAddEditPlanNote_Load(object sender, EventArgs e)

        {

            _UIPrefs.RememberForm(Calnoza.WinForms.UIPrefsFormResize.Yes);



            // The same device ID is sent as the computer hash when a licence is requested.
            labId.Text = CosmosLicence.GetDeviceID();

            Tabs.SelectedTabPageIndex = 0;

        }



        private void frmAddEditPlanNote_FormClosing(object sender, FormClosingEventArgs e)

        {

            _UIPrefs.Save();

        }



        /// <summary>
        /// Only one view exists, so ShowTranslationView ignores its index and simply shows the
        /// form.
        /// </summary>
        public int GetNumTranslationViews()

        {

            return 1;

        }



        public void ShowTranslationView(int view)

        {

            Show();

        }



        private void btnOptions_Click(object sender, EventArgs e)

        {

            Calnoza.WinForms.AppSettingsMgr.EditSettings("Configuration edit", true, "WebServiceConnector");

        }



        private void panelIcon_Paint(object sender, PaintEventArgs e)

        {

            // Draws the warning icon at 32 by 32 pixels in the top-left corner of the error page's
            // icon panel.
            e.Graphics.DrawIcon(Properties.Resources.BlastIQ_Warning, new Rectangle(0, 0, 32, 32));

        }



        /// <summary>
        /// Returns to the start page so the user can sign in again.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)

        {

            Tabs.SelectedTabPage = TabPageStart;

            Refresh();

        }



        private delegate void AddLicencesDelegate(List<DesktopLicenseListItem> licences);



        private class LicenceData

        {

            public string AppName { get; set; }

            public string Expiry { get; set; }

            public string SiteName { get; set; }

            public string AddOns { get; set; }

        }



        /// <summary>
        /// Can be called from the ContinueWith continuation, which may run off the UI thread, so it
        /// re-invokes itself on the UI thread and returns. Each licence becomes a flat row with the
        /// expiry in short-date format and add-ons joined by GetAddonsList, keeping the list's
        /// order.
        /// </summary>
        private void AddLicences(List<DesktopLicenseListItem> licences)

        {

            if (gridLicences.InvokeRequired)

            {

                Invoke(new AddLicencesDelegate(AddLicences), licences);

                return;

            }



            List<LicenceData> data = new List<LicenceData>();

            foreach (var l in licences)

            {

                data.Add(new LicenceData() { AppName = l.ApplicationName, Expiry = l.ExpiryDate.ToString("d"), SiteName = l.SiteName, AddOns = GetAddonsList(l.Addons) });

            }



            gridLicences.DataSource = data;

            gridLicences.Refresh();

        }



        /// <summary>
        /// Any existing login is logged out first so the user always authenticates afresh.
        /// </summary>
        private async void btnSignIn_Click(object sender, EventArgs e)

        {

            _Error = "";

            splashScreenManager.ShowWaitForm();

            splashScreenManager.Invalidate();

            try

            {

                // The environment is set before authenticating because the licensing API URI used
                // afterwards is read from CosmosConfiguration.
                CosmosConfiguration.Environment = CosmosEnvironment.Release;

                if (CosmosAuthenticator.Instance.ActiveLogin != null)

                    await CosmosAuthenticator.Instance.Logout();



                var result = await CosmosAuthenticator.Instance.AuthenticateWithUserLogin(this);

                // Success moves to the request page and carries on; Cancelled returns to the start
                // page; any other status shows result.Error on the error page.
                switch (result.Status)

                {

                    case LoginResultStatus.Success:

                        Tabs.SelectedTabPage = TabPageRequest;

                        break;

                    case LoginResultStatus.Cancelled:

                        Tabs.SelectedTabPage = TabPageStart;

                        if (splashScreenManager.IsSplashFormVisible) splashScreenManager.CloseWaitForm();

                        return;

                    default:

                        _Error = result.Error;

                        Tabs.SelectedTabPage = TabPageError;

                        if (splashScreenManager.IsSplashFormVisible) splashScreenManager.CloseWaitForm();

                        return;

                }

                Refresh();



                // Only the continuation's task is awaited, so if GetLicenceList throws,
                // _LicenceList stays null from its reset and the flow reaches the no-licences
                // message below instead of the catch block.
                await GetLicenceList().ContinueWith(t =>

                    {

                        if (_LicenceList != null)

                        {

                            if (Calnoza.WinForms.AppUtils.AppTestConfiguration == Calnoza.WinForms.AppUtils.TestConfiguration.None)

                            {

                                // Writes the filtered list to licence_list.json only when no test
                                // configuration is active; SaveJson does not create the folder and
                                // discards any write error.
                                SaveJson("licence_list.json", ApiHelperClasses.ToJson(_LicenceList));

                            }



                            if (_LicenceList.Licenses.Count > 0)

                            {

                                AddLicences(_LicenceList.Licenses);

                            }

                        }

                    });



                if (splashScreenManager.IsSplashFormVisible) splashScreenManager.CloseWaitForm();



                // A null list, a null Licenses collection or zero entries all count as no
                // licences, and the message names the signed-in user.
                if ((_LicenceList?.Licenses?.Count ?? 0) == 0)

                {

                    _Error = string.Format(Properties.strResources.stLicRequestNone, CosmosAuthenticator.Instance.ActiveLogin.Username);

                    Tabs.SelectedTabPage = TabPageError;

                    this.Refresh();

                }



                // Focuses the first row so the request button has a valid row to act on.
                LicencesView.FocusedRowHandle = LicencesView.GetRowHandle(0);

                btnRequestLicence.Enabled = true;

            }



            catch (Exception ex)

            {

                // Any exception during sign-in or listing ends on the error page with the generic
                // list error text.
                if (splashScreenManager.IsSplashFormVisible) splashScreenManager.CloseWaitForm();

                ex.HandleException(true, "Shotplus", this);

                _Error = Properties.strResources.stErrprLicList;

                Tabs.SelectedTabPage = TabPageError;

                Refresh();

            }

            finally

            {

                // Waits for the wait form to finish closing, whichever path was taken.
                splashScreenManager.WaitForSplashFormClose();

            }

        }



        /// <summary>
        /// Builds a client with the active login's access token, fetches the available licences,
        /// then keeps only those whose ApplicationCode appears in
        /// CosmosLicenceMgr.Instance.AppCodes. The loop runs backwards so RemoveAt never shifts an
        /// unvisited item: with three entries where the first and last are unwanted, index 2 is
        /// removed, then index 0, leaving the middle one at index 0.
        /// </summary>
        private async Task GetLicenceList()

        {

            Calnoza.WinForms.AppUtils.LogInfo("GetLicenceList: " + CosmosConfiguration.DesktopLicensingApiUri().AbsoluteUri);



            _LicenceList = null;

            var api = new DesktopLicensingApi(CosmosConfiguration.DesktopLicensingApiUri().AbsoluteUri);

            api.Configuration.AccessToken = CosmosAuthenticator.Instance.ActiveLogin.AccessToken;

            _LicenceList = await api.AvailableDesktopLicensesAsync();



            // Remove licences that are not relevant to this App

            for (var i = _LicenceList.Licenses.Count - 1; i >= 0; --i)

            {

                bool ok = (Array.IndexOf(CosmosLicenceMgr.Instance.AppCodes, _LicenceList.Licenses[i].ApplicationCode) != -1);

                if (!ok)

                    _LicenceList.Licenses.RemoveAt(i);

            }

        }



        /// <summary>
        /// The label is refreshed only here, so _Error has to be set before the error page is
        /// selected.
        /// </summary>
        private void Tabs_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)

        {

            if (Tabs.SelectedTabPage == TabPageError)

                labMessage.Text = _Error;

        }



        private async void btnRequestLicence_Click(object sender, EventArgs e)

        {

            // int.MinValue is the grid's invalid row handle, meaning no row is focused.
            if (LicencesView.FocusedRowHandle == int.MinValue)

                return;

            // Disabled while the request runs to prevent a second request; the outer finally
            // enables it again after every outcome.
            btnRequestLicence.Enabled = false;

            try

            {

                // GetDataSourceRowIndex converts the view's row handle into a data source index,
                // which matches the index into _LicenceList.Licenses because AddLicences kept the
                // list's order.
                int inx = LicencesView.GetDataSourceRowIndex(LicencesView.FocusedRowHandle);

                Guid licenceId = _LicenceList.Licenses[inx].LicenseId;

                string SiteName = _LicenceList.Licenses[inx].SiteName;

                Guid siteId = _LicenceList.Licenses[inx].SiteId;

                string device = CosmosLicence.GetDeviceID();

                string computer = System.Environment.MachineName;

                string user = System.Environment.UserName;

                splashScreenManager.ShowWaitForm();

                splashScreenManager.Invalidate();

                try

                {

                    var api = new DesktopLicensingApi(CosmosConfiguration.DesktopLicensingApiUri().AbsoluteUri);

                    api.Configuration.AccessToken = CosmosAuthenticator.Instance.ActiveLogin.AccessToken;
                    // The HTTP-info variant returns the response wrapper; its Data holds the
                    // issued licence.
                    ApiResponse<DesktopInstallationLicense> licence =

                        await api.RequestDesktopInstallationWithHttpInfoAsync(siteId, new global::Cosmos.Security.Contracts.Post.DesktopInstallationLicenseRequest() { ComputerHash = device, ComputerName = computer, LocalUsername = user, LicenseId = licenceId });



                    // Install licence

                    if (splashScreenManager.IsSplashFormVisible) splashScreenManager.CloseWaitForm();

                    CosmosLicence cosmosLicence = new CosmosLicence(licence.Data);

                    // The licence must first be valid for this application's codes and then carry
                    // a valid signature; only when both checks pass is it saved.
                    if (!cosmosLicence.LicenceValid(out int daysRemaining, CosmosLicenceMgr.Instance.AppCodes))

                    {

                        _Error = Properties.strResources.stInvldLicenseIssued;

                        Tabs.SelectedTabPage = TabPageError;

                        Refresh();

                    }

                    else

                    {

                        if (!cosmosLicence.SignatureValid())

                        {

                            _Error = Properties.strResources.stInvldBadSig;

                            Tabs.SelectedTabPage = TabPageError;

                            Refresh();

                        }

                        else

                        {

                            // Save Licence

                            CosmosLicenceMgr.SaveLicence(cosmosLicence);



                            // Notify user

                            string msg = (_LicenceList.Licenses[inx].Addons.Count == 0) ? Properties.strResources.stLicSuccess2 : Properties.strResources.stLicSuccess;

                            // The message text depends on whether the licence has add-ons and is
                            // formatted with the user name, site name, application name and add-on
                            // list, in that order.
                            DevExpress.XtraEditors.XtraMessageBox.Show(this,

                                        string.Format(msg, CosmosAuthenticator.Instance.ActiveLogin.Username, SiteName, _LicenceList.Licenses[inx].ApplicationName, GetAddonsList(_LicenceList.Licenses[inx].Addons)),

                                        Properties.strResources.stBlastIQAppLicensing, MessageBoxButtons.OK, MessageBoxIcon.Question);

                            // Setting OK here is what makes Execute return true.
                            DialogResult = DialogResult.OK;

                            Close();

                        }

                    }

                }

                catch (ApiException x)

                {

                    if (splashScreenManager.IsSplashFormVisible) splashScreenManager.CloseWaitForm();

                    // 402 shows the denied message and any other non-200 code shows the status
                    // message with that code; an ApiException carrying 200 leaves the page
                    // unchanged.
                    if (x.ErrorCode == 402)

                    {

                        _Error = Properties.strResources.stLicRequestDenied;

                        Tabs.SelectedTabPage = TabPageError;

                        Refresh();

                    }

                    else if (x.ErrorCode != 200)

                    {

                        _Error = string.Format(Properties.strResources.stLicRequestBadStatus, x.ErrorCode);

                        Tabs.SelectedTabPage = TabPageError;

                        Refresh();

                    }

                }

                catch (Exception x)

                {

                    if (splashScreenManager.IsSplashFormVisible) splashScreenManager.CloseWaitForm();

                    x.HandleException(true, "Shotplus", this);

                    // The message includes the exception's type name.
                    _Error = string.Format(Properties.strResources.stLicRequestExcpt, x.GetType());

                    Tabs.SelectedTabPage = TabPageError;

                    Refresh();

                }

                finally

                {

                    splashScreenManager.WaitForSplashFormClose();

                }

            }

            finally

            {

                btnRequestLicence.Enabled = true;

            }

        }



        /// <summary>
        /// Maps each add-on code through the lookup, keeps the raw code when it has no entry, and
        /// joins the results with commas. For codes A and B where only A maps to X, the result is
        /// "X, B"; an empty list gives "".
        /// </summary>
        private string GetAddonsList(List<string> addons)

        {

            string list = "";

            var lookup = QuateLio.SPFeatures.GetAaronToDanLookup();



            foreach (var l in addons)

            {

                string s = l;

                if (lookup.ContainsKey(l))

                    s = lookup[l];

                if (list == "")

                    list = s;

                else

                    list += ", " + s;

              }



            return list;

        }



        /// <summary>
        /// Builds the path with a trailing backslash and creates the folder only when CreateOk is
        /// true and it does not exist yet.
        /// </summary>
        private string GetCommonAppData(bool CreateOk)

        {

            // Get folder

            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + _CompanyName + "\\" + _AppName + "\\";

            if (!System.IO.Directory.Exists(path) && (CreateOk))

            {

                if (System.IO.Directory.CreateDirectory(path) == null)

                    throw new Exception("Can't create AppData folder");

            }



            return path;

        }



        /// <summary>
        /// Passes false for CreateOk, so when the folder is missing the write throws and the empty
        /// catch discards the error.
        /// </summary>
        private void SaveJson(string filename, string json)

        {

            try

            {

                string path = System.IO.Path.Combine(GetCommonAppData(false), filename);

                System.IO.File.WriteAllText(path, json);

            }

            catch

            {

            }

        }

    }

}
