/*
 * Reads, checks and renews the runtime licence held as a JSON file under the user's app data
 * folder. CreateLicenceMgr has to run first: it stores the one shared instance holding the licence
 * name, accepted application codes, warning days and addon lookup. GetCurrentLicence returns null
 * without that instance, but the save, verify and delete paths read Instance fields directly.
 * VerifyLicence loads the file, checks it through CosmosLicence, and publishes the variant and
 * addon features into QuateLio.SPFeatures. The renewal paths (interactive form, silent API
 * activation, expiry prompt) all write back to the same file that GetCurrentLicence reads.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Calnoza.WinForms;
using Cosmos.Authentication;
using DeviceId;
using Newtonsoft.Json;
using Galmevo.SPCosmos.Api;
using Galmevo.SPUground.Cosmos.XApi;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Galmevo.SPUground.Cosmos
{
    // Run Time Licencing
    public class CosmosLicenceMgr
    {
        public static string SPU_STD = "spu_standard";
        public static string SPU_PRM = "spu_premier";
        public static string SPU_PRO = "spu_professional";
        /// <summary>
        /// Static initializers run in textual order, so the three code fields above already hold
        /// their strings when this array is built.
        /// </summary>
        public static string[] SPU_APPLICATION_CODES = new[] { SPU_PRM, SPU_STD, SPU_PRO };
        public static string SPU_LICENCE_NAME = "SPUground";
        public static int WARNING_DAYS = 7;

        // silently renew the activation when it has 15 days or less left
        public static int SILENT_RENEW_DAYS = 15;

        /// <summary>
        /// Part of every licence file name; with licence name "SPUground" the file is
        /// "Cosmos-Prod-SPUground.lic".
        /// </summary>
        public static string LICENCE_ENVIRONMENT = "Prod";

        // Instance
        protected static CosmosLicenceMgr _Instance = null;
        private string[] _AppCodes;
        private string _LicenceName;
        private int _WarningDays;
        /// <summary>
        /// Maps addon codes found in a licence to the feature names that VerifyLicence joins into
        /// QuateLio.SPFeatures.CosmosFeatures; codes missing from this map are ignored.
        /// </summary>
        private Dictionary<string, string> _LookupExtensions;
        /// <summary>
        /// Only read in this class, by CheckForRenewLicence to skip its warning prompt; it can be
        /// set only through the public HasWarnedLicenceExpiry property.
        /// </summary>
        private bool _HasWarnedLicenceExpiry;


        /// <summary>
        /// Logs the configuration and replaces the shared instance. A null appcodes or
        /// lookupExtensions throws at its foreach before any instance is built.
        /// </summary>
        public static CosmosLicenceMgr CreateLicenceMgr(string licenceName, string[] appcodes, int warningDays, Dictionary<string, string> lookupExtensions)
        {
            // Save applicaton codes
            string licenceApps = "";
            foreach (string appCode in appcodes)
            {
                // Each code gets a trailing space, so codes "a" and "b" log as "a b ".
                licenceApps += appCode + " ";
            }
            AppUtils.LogInfo($"CosmosLicence.CreateLicenceMgr licence={licenceName} appcodes={licenceApps} warning days={warningDays}");
            foreach (KeyValuePair<string, string> pair in lookupExtensions)
            {
                AppUtils.LogInfo("      Addon " + pair.Key + " => " + pair.Value);
            }

            // Build LicenceMgr
            _Instance = new CosmosLicenceMgr(licenceName, appcodes, warningDays, lookupExtensions);

            return _Instance;
        }


        public static CosmosLicenceMgr Instance
        {
            get { return _Instance; }
        }

        public static string LicenceSiteName
        {
            get
            {
                return GetCurrentLicence()?.LicenseDetails?.SiteName;
            }
        }

        /// <summary>
        /// Returns null when no manager exists, when the file is absent, or when reading or
        /// deserializing throws. Errors from the migration move are outside the try and reach the
        /// caller.
        /// </summary>
        public static CosmosLicence GetCurrentLicence()
        {
            if (_Instance == null)
            {
                return null;
            }

            // older versions of this app were writing licence files to ProgramData. keep a reference so they can be migrated into user app data
            string oldFilename = Path.Combine(CalnozaWinUtils.AppDataFolder("Protection", false), "Cosmos-" + LICENCE_ENVIRONMENT + "-" + Instance._LicenceName + ".lic");                

            string filename = Path.Combine(CalnozaWinUtils.UserAppDataFolder("Protection", false), "Cosmos-" + LICENCE_ENVIRONMENT + "-" + Instance._LicenceName + ".lic");

            // If file not exists in Protection_Cosmos, look in ProgramData
            if (!File.Exists(filename) && File.Exists(oldFilename))
            {
                string dir = CalnozaWinUtils.UserAppDataFolder("Protection", false);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                File.Move(oldFilename, filename);
                AppUtils.LogInfo("CosmosLicence.GetCurrentLicence moved " + oldFilename + " to " + filename);
            }

            // The file contents are logged in full before they are deserialized.
            if (File.Exists(filename))
            {
                try
                {
                    AppUtils.LogInfo("CosmosLicence.GetCurrentLicence finds licence file " + filename);
                    string losf = File.ReadAllText(filename);
                    AppUtils.LogInfo(losf);
                    return JsonConvert.DeserializeObject<CosmosLicence>(losf);
                }
                catch (Exception ex)
                {
                    AppUtils.LogException(ex);
                    return null;
                }
            }

            AppUtils.LogInfo("CosmosLicence.GetCurrentLicence does not find licence file " + filename);
            return null;
        }

        /// <summary>
        /// Overwrites the file that GetCurrentLicence reads, so the next verification or renewal
        /// check sees this licence.
        /// </summary>
        public static void SaveLicence(CosmosLicence licence)
        {
            // Get or create folder
            string folder = CalnozaWinUtils.UserAppDataFolder("Protection", false);
            string filename = Path.Combine(folder, "Cosmos-" + LICENCE_ENVIRONMENT + "-" + Instance._LicenceName + ".lic");

            AppUtils.LogInfo("CosmosLicence.SaveLicence saves licence file " + filename);
            string s = JsonConvert.SerializeObject(licence);
            AppUtils.LogInfo(s);

            // Build folder
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            // Save file
            File.WriteAllText(filename, s);

            AppUtils.LogInfo("CosmosLicence.SaveLicence Saved licence");
        }

        /// <summary>
        /// Checks run in this order: file present, signature, then machine, application and expiry
        /// through the status from LicenceValid. The first failure returns its result and message.
        /// </summary>
        public static CosmosLicenceResult VerifyLicence()
        {
            AppUtils.LogInfo("CosmosLicenceMgr.VerifyLicence");
            CosmosLicence licence = GetCurrentLicence();
            if (licence == null)
            {
                AppUtils.LogInfo($"Result: Licence file not found");
                return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.NoLicence, Properties.strResources.stLicError1);
            }

            // Validate digital signature
            try
            {
                if (!licence.SignatureValid())
                {
                    AppUtils.LogInfo($"Result: Invalid signature");
                    return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.InvalidLicence, Properties.strResources.stLicError2);
                }
            }
            catch (InvalidOperationException ex)
            {
                AppUtils.LogException(ex,true);
                return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.InvalidLicence, Properties.strResources.stLicError3);
            }

            // Validate licence for this machine
            var result = licence.LicenceValid(out int status, Instance._AppCodes);
            if (!result)
            {
                // Statuses 1 to 3 map to specific errors; a false result with any other status
                // falls through and the licence is treated as usable below.
                switch (status)
                {
                    case 1:
                        AppUtils.LogInfo($"Result: Licence invalid machine ids dont match");
                        return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.InvalidLicence, Properties.strResources.stLicError4);
                    case 2:
                        AppUtils.LogInfo($"Result: Licence invalid app id dont match");
                        return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.InvalidLicence, Properties.strResources.stLicError5);
                    case 3:
                        AppUtils.LogInfo($"Result: Licence has expired");
                        return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.ExpiredLicence, Properties.strResources.stLicError6);
                    default:
                        break;
                }
            }

            // Track variant change to trigger refresh of menus
            QuateLio.SPFeatures.SPVariant tempVariant = QuateLio.SPFeatures.Variant;

            // Features
            if (licence.LicenseDetails.ApplicationCode == SPU_PRO)
            {
                QuateLio.SPFeatures.Variant = QuateLio.SPFeatures.SPVariant.SpatchPlusProfessional;
            }
            else if (licence.LicenseDetails.ApplicationCode == SPU_PRM)
            {
                QuateLio.SPFeatures.Variant = QuateLio.SPFeatures.SPVariant.SpatchPlusPremier;
            }
            else
            {
                QuateLio.SPFeatures.Variant = QuateLio.SPFeatures.SPVariant.SpatchPlusStandard;
            }

            if (tempVariant != QuateLio.SPFeatures.Variant)
            {
                NotificationMgr.PostNotification(new NotificationLicenceChanged());
            }

            // Extensions
            string extensions = "";
            // Mapped names are joined with a trailing separator, so addons mapped to "x" and "y"
            // give "x|y|"; with no matching addons the feature string becomes "".
            foreach (string ext in licence.LicenseDetails.Addons)
            {
                if (Instance._LookupExtensions.ContainsKey(ext))
                {
                    extensions += Instance._LookupExtensions[ext] + "|";
                }
            }
            QuateLio.SPFeatures.CosmosFeatures = extensions;

            // Expiry
            int diff = licence.LicenseDetails.ExpiryDate.Date.Subtract(System.DateTime.UtcNow.Date).Days;
            if (diff <= Instance._WarningDays)
            {
                AppUtils.LogInfo($"Result: Licence will expire soon variant={QuateLio.SPFeatures.Variant} extensions {QuateLio.SPFeatures.CosmosFeatures}");
                return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.WarnExpiry, string.Format(Properties.strResources.stLicExpirySoon, diff));
            }
            else
            {
                AppUtils.LogInfo($"Result: Success variant={QuateLio.SPFeatures.Variant} extensions {QuateLio.SPFeatures.CosmosFeatures}");
                return new CosmosLicenceResult(CosmosLicenceResult.CosmosLicenceVerifyResult.Licensed, string.Format(Properties.strResources.stLicExpiry, licence.LicenseDetails.ExpiryDate));
            }
        }

        /// <summary>
        /// True only when the request form reports success and the new file then verifies as
        /// Licensed or WarnExpiry.
        /// </summary>
        public static bool RequestLicence()
        {
            AppUtils.LogInfo("CosmosLicenceMgr.RequestLicence");
            if (!frmRequestLicence.Execute(AppUtils.MainForm))
            {
                AppUtils.LogInfo("CosmosLicenceMgr.RequestLicence failed");
                return false;
            }

            // Verify new licence
            CosmosLicenceResult result = CosmosLicenceMgr.VerifyLicence();
            AppUtils.LogInfo($"CosmosLicenceMgr.RequestLicence verify {result.VerificationResult}");
            return (result.VerificationResult == CosmosLicenceResult.CosmosLicenceVerifyResult.Licensed || result.VerificationResult == CosmosLicenceResult.CosmosLicenceVerifyResult.WarnExpiry);
        }

        /// <summary>
        /// Returns false with terminate false when there is no licence to renew. After the form,
        /// the file is reread; a missing file or an unrenewed licence gives false with terminate
        /// true. Otherwise terminate is true only if the application code changed, for example
        /// premier to professional.
        /// </summary>
        public static bool RenewLicence(IWin32Window parent, bool withRetry, out bool terminate)
        {
            AppUtils.LogInfo("CosmosLicenceMgr.RenewLicence");
            CosmosLicence existingLic = GetCurrentLicence();
            if (existingLic == null)
            {
                terminate = false;
                return false;
            }
            string previousVariant = existingLic.LicenseDetails.ApplicationCode;


            // The form reports renewal through renewed; the result is judged from the reread file
            // plus that flag, not from the form's return value.
            frmRenewLicence.Execute(parent ?? AppUtils.MainForm, existingLic, withRetry, out bool renewed);

            // Verify new licence
            existingLic = GetCurrentLicence();
            if (existingLic == null || !renewed)
            {
                terminate = true;
                return false;
            }

            terminate = previousVariant != existingLic.LicenseDetails.ApplicationCode;
            return true;
        }

        /// <summary>
        /// Renew the Cosmos activation when it has 15 days or less to go
        /// </summary>
        public static async void SilentRenewActivation()
        {
            AppUtils.LogInfo("Attempt to silently renew cosmos activation");
            if (CosmosAuthenticator.Instance.ActiveLogin == null) return;

            //Only allow QA or Prod activations to be renewed. QA will have the build configuration DebugQA or ReleaseQA
            //Dev and Test builds will have the configurations Debug or Release, also don't renew activations if the cosmos environment 
            //is set to dev or test, Use Test2 or Test3 to check this silent renewal.

            if ((AppUtils.AppTestConfiguration == AppUtils.TestConfiguration.None) && (CosmosConfiguration.Environment != CosmosEnvironment.Prod)) return;
            if ((AppUtils.AppTestConfiguration == AppUtils.TestConfiguration.Test) && (CosmosConfiguration.Environment != CosmosEnvironment.Qa)) return;
            if ((AppUtils.AppTestConfiguration == AppUtils.TestConfiguration.Test2) && (CosmosConfiguration.Environment != CosmosEnvironment.Qa)) return;

            CosmosLicence existingLic = GetCurrentLicence();
            if (existingLic == null) return;

            int diff = existingLic.LicenseDetails.ExpiryDate.Date.Subtract(DateTime.UtcNow.Date).Days;

            AppUtils.LogInfo($"Cosmos activation has {diff} days left");

            //If we have less than enough days left we will renew the activation
            if (diff > SILENT_RENEW_DAYS) return;

            //Create a new activation request
            Guid licenseId = existingLic.LicenseDetails.LicenseId;
            String siteName = existingLic.LicenseDetails.SiteName;

            Guid siteId = existingLic.LicenseDetails.SiteId;

            // The request identifies this machine, Windows user and current licence, so the
            // returned licence is bound to the same installation.
            string computerHash = CosmosLicence.GetDeviceID();
            string computerName = Environment.MachineName;
            string userName = Environment.UserName;


            try
            {
                var desktopLicensingApi = new DesktopLicensingApi(CosmosConfiguration.DesktopLicensingApiUri().AbsoluteUri);
                desktopLicensingApi.Configuration.AccessToken = CosmosAuthenticator.Instance.ActiveLogin.AccessToken;
                var result =
                    await desktopLicensingApi.ActivateDesktopInstallationWithHttpInfoAsync(
                        siteId,
                        new global::Cosmos.Security.Contracts.Post.DesktopInstallationLicenseActivation
                        {
                            ComputerHash = computerHash,
                            ComputerName = computerName,
                            LocalUsername = userName,
                            LicenseId = licenseId,
                            ApplicationVersion = CosmosLicence.GetVersion(),
                            SigningThumbprint = CosmosLicence.GetThumbprint(),
                        }
                    );
               
                AppUtils.LogInfo($"Silent renew activation request result {result.StatusCode}");

                // Non-200 responses are only logged, and the existing licence file is left as it
                // is.
                if (result.StatusCode == 200)
                {
                    CosmosLicence licence = new CosmosLicence(result.Data);

                    // Short-circuiting means the signature is checked only after LicenceValid
                    // passes; the file is overwritten only when both pass, so a rejected response
                    // never replaces the current licence.
                    if (licence.LicenceValid(out int status, CosmosLicenceMgr.Instance.AppCodes) && licence.SignatureValid())
                    {
                        CosmosLicenceMgr.SaveLicence(licence);
                        AppUtils.LogInfo($"Silent renew activation successful");
                    }
                    else
                    {
                        AppUtils.LogInfo($"Silent renew activation validation failed result {status}");
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtils.LogException(ex);
            }
        }

        /// <summary>
        /// Check if the license will expire within the next 'days' days. If it will, launch the renew licence prompt
        /// </summary>
        /// <param name="parent">The parent form of the renew licence prompt, if null or the form is not loaded, set the parent to AppUtils.MainForm</param>
        /// <param name="days">The number of days to warn the user before their license expires</param>
        public static void CheckForRenewLicence(IWin32Window parent, int days)
        {
            AppUtils.LogInfo("CosmosLicenceMgr.CheckForRenewLicence");
            CosmosLicence existingLic = GetCurrentLicence();
            if (existingLic == null) return;
            int diff = existingLic.LicenseDetails.ExpiryDate.Date.Subtract(DateTime.UtcNow.Date).Days;
            if (diff <= days)
            {
                if (diff > 0)
                {
                    if (!_Instance.HasWarnedLicenceExpiry) 
                    {
                        var result = MessageBoxEnh.Show(parent,
                            String.Format(Properties.strResources.stAppLicWillExpire, diff),
                            Properties.strResources.stLicenseExpiry,
                            true, null, MessageBoxIcon.Information,
                            new MessageBoxEnhButton(Properties.strResources.stRenew, 1, "", true, false));

                        // A result of -1 leaves without renewing; any other result opens the renew
                        // form.
                        if (result == -1) return;

                        // The terminate output is discarded here, because the licence is still
                        // valid and the application keeps running.
                        RenewLicence(parent, true, out _);
                    }
                }
                else
                {
                    XtraMessageBox.Show(parent, Properties.strResources.stActivationExpired, Properties.strResources.stLicenseExpiry, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    // Short-circuiting means terminate is tested only after a successful renewal,
                    // where it signals a changed variant.
                    if (!RenewLicence(parent, true, out bool terminate) || terminate)
                    {
                        //Renewal failed or the licence variant changed, close the application
                        System.Windows.Forms.Application.Exit();
                    }
                }
            }
        }

        public string[] AppCodes
        {
            get { return _AppCodes; }
        }

        public bool HasWarnedLicenceExpiry { get => _HasWarnedLicenceExpiry; set => _HasWarnedLicenceExpiry = value; }


        /// <summary>
        /// Constructor
        /// </summary>
        public CosmosLicenceMgr(string licenceName, string[] appCodes, int warningDays, Dictionary<string, string> lookupExtensions)
        {
            _LicenceName = licenceName;
            _AppCodes = appCodes;
            _WarningDays = warningDays;
            _LookupExtensions = lookupExtensions;
        }

        /// <summary>
        /// Verify the licence with the server to check if the application has been deactivated
        /// </summary>
        /// <returns></returns>
        public bool VerifyLicenceWithServer()
        {
            CosmosLicence existingLic = GetCurrentLicence();
            if (existingLic == null)
            {
                return true;
            }
            AppUtils.LogInfo("CosmosLicenceMgr.VerifyLicenceWithServer");
            try
            {
                //Make a call to the DesktopLicensingApi to verify if the application installation is still active.
                var desktopLicensingApi = new DesktopLicensingApi(CosmosConfiguration.DesktopLicensingApiUri().AbsoluteUri);
                   var result  = desktopLicensingApi.CheckDesktopInstallationIsValidWithHttpInfo(existingLic.LicenseDetails.DesktopInstallationId);
                return (result.StatusCode == 200); // Status code 200 is a valid installation
            }
            catch (Galmevo.SPCosmos.Client.ApiException ex)
            {
                //if we get a 402 then the application installation is no longer active and must be reactivated.
                if (ex.ErrorCode == 402) return false;
                //In the event of an unknown error we will allow the application to continue.
                return true;
            }
            catch
            {
                //In the event of an unknown error we will allow the application to continue.
                return true;
            }
        }

        /// <summary>
        /// Removes only the user app data file, not an old ProgramData copy. terminate is true only
        /// when a file was actually deleted.
        /// </summary>
        public static void DeleteLicenceFile(out bool terminate)
        {
            terminate = false;
            string filename = Path.Combine(CalnozaWinUtils.UserAppDataFolder("Protection", false), "Cosmos-" + LICENCE_ENVIRONMENT + "-" + Instance._LicenceName + ".lic");
            if (File.Exists(filename))
            {
                System.IO.File.Delete(filename);
                terminate = true;
            }
        }
    }

    /// <summary>
    /// Pairs a verification outcome with the localized message that VerifyLicence chose for it.
    /// </summary>
    public class CosmosLicenceResult
    {
        /// <summary>
        /// RequestLicence counts WarnExpiry and Licensed as usable outcomes; the other three mean
        /// no usable licence.
        /// </summary>
        public enum CosmosLicenceVerifyResult
        {
            NoLicence,
            InvalidLicence,
            ExpiredLicence,
            WarnExpiry,
            Licensed
        };

        public CosmosLicenceResult(CosmosLicenceVerifyResult result, string message)
        {
            VerificationResult = result;
            Message = message;
        }

        public CosmosLicenceVerifyResult VerificationResult { get; set; }
        public string Message { get; set; }
    }
}
