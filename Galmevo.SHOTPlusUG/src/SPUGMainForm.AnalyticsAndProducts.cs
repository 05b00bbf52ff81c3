/*
 * Gathers typed user-preference values into analytics property sets, and refreshes or substitutes
 * the project's products from cached country data or a chosen site. The builder classes join path
 * segments with "/", read the value from PreferenceMgr.UserData, and add it under a "UserData/"
 * key, skipping paths that do not exist. DownloadBISProducts finds product substitutions,
 * optionally asks the user which product source to load, then runs the substitution dialog and
 * applies the accepted result to the project. RefreshProducts checks that the service is reachable
 * and logs in, then reloads products from the country cache or the site's product list. After the
 * load step it updates the project's resources and marks the project dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Calnoza.Utils.IO;
using Calnoza.WinForms;
using Cosmos.Authentication;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.RMLibrary.Classes;
using Galmevo.RMLibrary.Forms;
using Galmevo.SPCosmos.Services;
using Galmevo.SPUground;
using Galmevo.SPUground.CountryResources;
using Galmevo.SPUground.Cosmos;
using Galmevo.SPUground.Cosmos.XApi;
using Galmevo.SHOTPlusUG.Properties;
using SHOTPlus.Services;

#pragma warning disable IDE0290 // Use primary constructor   
#pragma warning disable IDE1006 // Naming Styles

namespace Galmevo.SHOTPlusUG
{
    /// <summary>
    ///   Main SHOTPlusUG form class.</summary>
    public partial class SPUGMainForm : XtraForm, ISynchronizeInvoke, INotifyObserver
    {
        /// <summary>
        /// Closes the generic base over System.Enum, so the inherited AddEnum accepts any enum
        /// type; the other methods add plain bool, double and integer preferences.
        /// </summary>
        private class SettingsAnalyticsDataBuilder : SettingsAnalyticsDataBuilderBase<System.Enum>
        {
            public SettingsAnalyticsDataBuilder()  { }

            public void AddUserDataBool(params string[] path)
            {
                // For example, ("View", "Grid") gives the key "View/Grid", which is stored as
                // "UserData/View/Grid". With no segments or a single empty one, the key is empty
                // and nothing is added.
                var key = string.Join("/", path);
                if (string.IsNullOrEmpty(key))
                    return;

                // Absent preferences are skipped rather than added as default values, so only
                // paths that exist appear in the analytics data.
                if (PreferenceMgr.UserData.DoesPathExist(key) == false)
                    return;

                // bool.ToString yields "True" or "False".
                var value = PreferenceMgr.UserData.asBool(key).ToString();
                Properties.Add($"UserData/{key}", value);
            }


            public void AddUserDataDouble(params string[] path)
            {
                var key = string.Join("/", path);
                if (string.IsNullOrEmpty(key))
                    return;

                if (PreferenceMgr.UserData.DoesPathExist(key) == false)
                    return;

                // The double is formatted with the current culture, so the decimal separator
                // follows the machine's settings.
                var value = PreferenceMgr.UserData.asDouble(key).ToString();
                Properties.Add($"UserData/{key}", value);
            }


            public void AddUserDataInteger(params string[] path)
            {
                var key = string.Join("/", path);
                if (string.IsNullOrEmpty(key))
                    return;

                if (PreferenceMgr.UserData.DoesPathExist(key) == false)
                    return;

                var value = PreferenceMgr.UserData.asInteger(key).ToString();
                Properties.Add($"UserData/{key}", value);
            }
        }


        /// <summary>
        /// TClass exists only so that AddEnum's constraint "struct, TClass" can be instantiated
        /// with System.Enum, which limits TEnum to enum types.
        /// </summary>
        private abstract class SettingsAnalyticsDataBuilderBase<TClass> : AnalyticsDataBuilder
            where TClass : class
        {
            protected SettingsAnalyticsDataBuilderBase() {}


            public void AddEnum<TEnum>(params string[] path)
                where TEnum : struct, TClass
            {
                var key = string.Join("/", path);
                if (string.IsNullOrEmpty(key))
                    return;

                if (PreferenceMgr.UserData.DoesPathExist(key) == false)
                    return;

                var type = typeof(TEnum);
                // The stored value is the enum type's simple name, a dot, then the preference
                // value read as that enum type.
                var value = $"{type.Name}." + PreferenceMgr.UserData.asEnum(key, type);
                Properties.Add($"UserData/{key}", value);
            }
        }

        /// <summary>
        ///   Check if a BIS download is required.</summary>
        /// <param name="silent">
        ///   Surpress advisory messages.</param> 
        /// <param name="showQuestion">
        ///   "BlastIQ update available - Do you want to download or re-download new products?"</param>
        public async void DownloadBISProducts(bool silent = false, bool showQuestion = true)
        {
            // Returns to the caller at the first await because the method is async void, so
            // callers cannot wait for it to finish.
            AppUtils.LogInfo("Checking for product sustitutions");
            var subs = _Project.CheckForBMSProductSubstitution();
            // A null or empty substitution list means nothing to do; the "no action required" box
            // appears only when silent is false.
            if (subs == null || subs.Count <= 0)
            {
                AppUtils.LogInfo("No product substitutions found");

                if (silent == false)
                    XtraMessageBox.Show(strResources.stBlastIQNoProductSubstitutionRequired,
                                        strResources.stNoActionRequired,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Question);
                return;
            }

            AppUtils.LogInfo($"{subs.Count} product substitutions found");
            subs.DebugDump();

            // nResult defaults to 1 but is read only inside the showQuestion block. When
            // showQuestion is false, the method goes straight to the substitution dialog without
            // loading any product source.
            int nResult = 1;
            var error = false;
            var txtError = "";

            if (showQuestion)
            {
                // The three buttons return 1 (use the cached country product list), 2 (pick a
                // site) or 3 (cancel). Any other return value ends the method silently in the
                // final else branch.
                nResult = MessageBoxEnh.Show(strResources.stUpdateProducts,
                                             strResources.stBlastIQInvalidProducts,
                                             null,
                                             MessageBoxIcon.Question,
                                             new MessageBoxEnhButton(string.Format(strResources.stCountryListProducts, CountrySupport.CountryCode), 1, strResources.stUseCachedCountryData, defaultButton: true),
                                             new MessageBoxEnhButton($"{strResources.stSelectBlastIQSite}", 2, strResources.stSelectBlastIQSiteTip),
                                             new MessageBoxEnhButton($"{strResources.stCancel}", 3, strResources.stCancelTip, cancelButton: true)
                                            );

                if (nResult == 3)
                {
                    XtraMessageBox.Show(this, strResources.stUpdateProducts2, strResources.stBlastIQInvalidProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (nResult == 1)
                {
                    // Choosing the country list switches the project to country resources before
                    // loading, whether the load then comes from the cache or a site pick.
                    _Project.Resources.UseCountryResources = true;

                    if (CountrySupport.CachedDataExists())
                    {
                        var errorMessage = new List<string>();
                        var count        = 0;
                        string downloadID = null;

                        // Fills count with the number of products loaded and errorMessage with
                        // problems found, both passed by reference or as a list.
                        CosmosProductMgr.LoadCountryProductsFromCache(CountrySupport.CountryCode, _Project.Resources, errorMessage, ref count, ref downloadID);

                        // With errors, the full problem list is shown first, then a summary with
                        // the loaded count, the error count and the country name.
                        if (errorMessage.Count > 0)
                        {
                            frmListMappingProblems.Execute(this, errorMessage);
                            XtraMessageBox.Show(this, string.Format(strResources.stCosmosProductImported3, count, errorMessage.Count, CountrySupport.CountryCodeToName(CountrySupport.CountryCode)), strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            XtraMessageBox.Show(this, string.Format(strResources.stCosmosProductImported4, count, errorMessage.Count, CountrySupport.CountryCodeToName(CountrySupport.CountryCode)), strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    else
                    {
                        // With no cache, a site can only be picked when the service is reachable.
                        // Both an unreachable service and a cancelled pick set an error message
                        // that stops the method below.
                        if (await CosmosAuthenticator.Instance.CosmosReachable())
                        {
                            if (frmPickCountrySite.Execute(this, _Project) == false)
                            {
                                error   = true;
                                txtError = strResources.stUpdateProducts5;
                            }
                        }
                        else
                        {
                            error   = true;
                            txtError = strResources.stUpdateProducts6;
                        }
                    }
                }
                else if (nResult == 2)
                {
                    if (frmPickCountrySite.Execute(this, _Project) == false)
                    {
                        error    = true;
                        txtError = strResources.stUpdateProducts8;
                    }
                }
                else
                {
                    return;
                }
            }

            // Any error text ends the method here, before the substitution dialog, so no
            // substitution is applied after a failed or cancelled load.
            if (txtError != "")
            {
                if (error)
                {
                    XtraMessageBox.Show(this, txtError, strResources.stBlastIQInvalidProducts, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    XtraMessageBox.Show(this, txtError, strResources.stBlastIQInvalidProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                return;
            }

            // Only an accepted dialog applies the substitutions. The undo history is then cleared,
            // so earlier edits can no longer be undone, and the project is marked dirty and its
            // views redrawn.
            if (frmEditProductSubstitutionsDlg.Execute(this, _Project, subs))
            {
                _Project.ApplyProductSubstitutions(subs);
                _Project.UndoManager.Clear();
                _Project.IsDirty = true;
                _Project.RefreshViews();

                // Unresolved substitutions get the same message as a rejected dialog.
                if (subs.HasUnResolved())
                    XtraMessageBox.Show(this, strResources.stUpdateProducts4, strResources.stBlastIQInvalidProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                else
                    XtraMessageBox.Show(this, strResources.stUpdateProducts7, strResources.stBlastIQInvalidProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                XtraMessageBox.Show(this, strResources.stUpdateProducts4, strResources.stBlastIQInvalidProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }


        /// <summary>
        ///   Refresh products.</summary>
        public async void RefreshProducts()
        {
            // Without a project there is nothing to refresh.
            if (_Project == null)
                return;

            // Reachability is checked before login, so no login prompt appears when the service
            // cannot be reached.
            if (await CosmosAuthenticator.Instance.CosmosReachable() == false)
            {
                XtraMessageBox.Show(this, strResources.stBlastIQNotAvail, strResources.stBlastIQUpdateProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            //-----------------------
            //  Verify Authentication/Session 
            CheckLicenceNotRevoked();

            LoginResult res;
            try
            {
                // Interactive login owned by this form; only a successful login renews the licence
                // activation silently.
                res = await CosmosAuthenticator.Instance.AuthenticateWithUserLogin(this, true);

                if (res.Status == LoginResultStatus.Success)
                    CosmosLicenceMgr.SilentRenewActivation();
            }
            catch (Exception ex)
            {
                // This uses _Project.BlastHeader.CosmosSettings with a null check, like the
                // site path below.
                CosmosHandleException.HandleException(ex, true, "RefreshProucts", this, null, _Project.BlastHeader.CosmosSettings?.SiteName, null, _Project.BlastHeader.CosmosSettings?.PlanName);
                // After the exception is handled, the user is told the login failed and nothing is
                // refreshed.
                XtraMessageBox.Show(this, strResources.stUnableToLogin, strResources.stBlastIQUpdateProducts, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }


            // Failure shows the login's own error text. Any status other than Failure or Success
            // returns without a message.
            switch (res.Status)
            {
                case LoginResultStatus.Failure:
                    XtraMessageBox.Show(this, res.Error, strResources.stBlastIQUpdateProducts, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                case LoginResultStatus.Success:
                    break;
                default:
                    return;
            }

            try
            {
                // The wait cursor is reset before each message box, so dialogs do not show a busy
                // cursor; the finally block resets it on every exit from the try.
                Cursor.Current     = Cursors.WaitCursor;
                var errorMessage   = new List<string>();
                var count          = 0;

                if (_Project.Resources.UseCountryResources)
                {
                    // Country products are saved to the cache first and then loaded from it. If
                    // saving fails, nothing is loaded, but the resource update below still runs.
                    if (await CountrySupport.TrySaveCountryResources(this))
                    {
                        string downloadID = null;
                        CosmosProductMgr.LoadCountryProductsFromCache(CountrySupport.CountryCode, _Project.Resources, errorMessage, ref count, ref downloadID);

                        Cursor.Current = Cursors.Default;
                     
                        if (errorMessage.Count > 0)
                        {
                            var sb = new StringBuilder();
                            // At most 20 error lines are shown. For example, with 35 errors the
                            // box lists the first 20, while the summary below still reports 35.
                            for (var i = 0; i < Math.Min(errorMessage.Count, 20); i++)
                            {
                                sb.AppendLine(errorMessage[i]);
                            }

                            XtraMessageBox.Show(this, sb.ToString(), strResources.stCosmosProductValidation, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        
                        // The summary's format string depends on whether any errors occurred; both
                        // receive the loaded count, the error count and the country name.
                        if (errorMessage.Count == 0)
                        {
                            XtraMessageBox.Show(this, string.Format(strResources.stCosmosProductImported4, count, errorMessage.Count, CountrySupport.CountryName), strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);   
                        }
                        else
                        {
                            XtraMessageBox.Show(this, string.Format(strResources.stCosmosProductImported3, count, errorMessage.Count, CountrySupport.CountryName), strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);   
                        }
                    }
                }
                else if (_Project.SiteCosmosId != null)
                {
                    var siteName   = _Project.BlastHeader.CosmosSettings?.SiteName;
                    var products   = await ProductService.GetProducts(_Project.SiteCosmosId);

                    // A missing or empty product list stops the method before the project is
                    // updated or marked dirty.
                    if (products == null || products.Products.Count == 0)
                    {
                        XtraMessageBox.Show(this, strResources.stNoProductsFound, strResources.stBlastIQUpdateProducts, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    // Merges the fetched products into the site's product data, filling
                    // errorMessage and count the same way as the country path.
                    CosmosProductMgr.RefreshProducts(_Project.SiteCosmosId.Value, siteName, CountrySupport.CountryCode, products, errorMessage, ref count);
                    Cursor.Current = Cursors.Default;
                 
                    if (errorMessage.Count > 0)
                    {
                        var sb = new StringBuilder();
                        for (var i = 0; i < Math.Min(errorMessage.Count, 20); i++)
                        {
                            sb.AppendLine(errorMessage[i]);
                        }

                        XtraMessageBox.Show(this, sb.ToString(), strResources.stCosmosProductValidation, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    
                    if (errorMessage.Count == 0)
                    {
                        XtraMessageBox.Show(this, string.Format(strResources.stCosmosProductImported2, count, errorMessage.Count, siteName), strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        XtraMessageBox.Show(this, string.Format(strResources.stCosmosProductImported, count, errorMessage.Count, siteName), strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }

                // Runs after either load path, so the project's resources and dependent data are
                // rebuilt and the project is marked dirty even when the load reported errors.
                _Project.Resources.UpdateResources();
                _Project.UpdateAfterLoadingResources();
                _Project.IsDirty = true;
            }
            catch (Exception ex)
            {
                // Any exception during loading is passed to the shared handler, and the refresh
                // stops without updating the project.
                CosmosHandleException.HandleException(ex, true, "Refresh products", this);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
