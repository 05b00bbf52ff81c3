/*
 * Tests licence verification and the request and renewal paths, against a licence manager set up
 * under its own name. Each test starts and ends with no licence file: the constructor creates the
 * manager and deletes the file, and Dispose deletes it again. Licences are built in memory from
 * JSON details and a given signature, then either saved for VerifyLicence or checked directly with
 * LicenceValid. Dialog tests run on an STA thread and drive the dialog through its private
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Cosmos.Authentication;
using DevExpress.XtraTab;
using Galmevo.SPUground.Cosmos;
using Galmevo.SPUground.Cosmos.XApi;
using Galmevo.SPUground.Properties;
using Newtonsoft.Json;
using Tests.WinForms;
using Xunit;
using Verify = Galmevo.SPUground.Cosmos.CosmosLicenceResult.CosmosLicenceVerifyResult;

namespace Tests.SPUground
{
    /// <summary>
    /// The licence check: a licence file is verified by its signature and by this machine,
    /// application and date; without one the request dialog opens and the refusing servers end it.
    /// The tests share the licence manager and its file (under a name of their own), so they run
    /// one at a time.
    /// </summary>
    [Collection("CosmosLicenceMgr")]
    public class CosmosLicensingTests : IDisposable
    {
        public CosmosLicensingTests()
        {
            CosmosLicenceMgr.CreateLicenceMgr("SPUgroundTests", CosmosLicenceMgr.SPU_APPLICATION_CODES, CosmosLicenceMgr.WARNING_DAYS, new Dictionary<string, string>());
            CosmosLicenceMgr.DeleteLicenceFile(out _);
        }

        public void Dispose()
        {
            CosmosLicenceMgr.DeleteLicenceFile(out _);
        }

        /// <summary>
        /// Serializes the details to JSON as the licence text and attaches the signature exactly as
        /// given.
        /// </summary>
        private static CosmosLicence Licence(string computer, string application, DateTime expiry, string signature)
        {
            var details = new CosmosLicenceDetails { ComputerHash = computer, ApplicationCode = application, ExpiryDate = expiry, SiteName = "Test mine", Addons = new List<string>() };
            return new CosmosLicence { License = JsonConvert.SerializeObject(details), Signature = signature };
        }

        /// <summary>
        /// Reads a private instance field by name; if the field is renamed, GetField returns null
        /// and the call throws.
        /// </summary>
        private static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        [Fact]
        public void WithNoLicenceFileVerificationSaysSo()
        {
            // The constructor deleted the file, so verification finds nothing to check.
            CosmosLicenceResult result = CosmosLicenceMgr.VerifyLicence();

            Assert.Equal(Verify.NoLicence, result.VerificationResult);
            Assert.Equal(strResources.stLicError1, result.Message);
        }

        [Fact]
        public void ALicenceFileIsRefusedUnlessItsSignatureChecksOut()
        {
            // Edited by hand: what stands as the signature is none
            CosmosLicenceMgr.SaveLicence(Licence(CosmosLicence.GetDeviceID(), CosmosLicenceMgr.SPU_PRO, DateTime.UtcNow.AddYears(1), "edited by hand!"));
            CosmosLicenceResult tampered = CosmosLicenceMgr.VerifyLicence();
            Assert.Equal(Verify.InvalidLicence, tampered.VerificationResult);
            // Both refusals share InvalidLicence, so each is told apart only by its message.
            Assert.Equal(strResources.stLicError2, tampered.Message);

            // A signature this program cannot check: it carries no certificate here
            CosmosLicenceMgr.SaveLicence(Licence(CosmosLicence.GetDeviceID(), CosmosLicenceMgr.SPU_PRO, DateTime.UtcNow.AddYears(1), Convert.ToBase64String(new byte[256])));
            CosmosLicenceResult uncheckable = CosmosLicenceMgr.VerifyLicence();
            Assert.Equal(Verify.InvalidLicence, uncheckable.VerificationResult);
            Assert.Equal(strResources.stLicError3, uncheckable.Message);
        }

        [Fact]
        public void ALicenceOfAnotherMachineApplicationOrTimeIsNotValid()
        {
            string thisMachine = CosmosLicence.GetDeviceID();

            // Each licence differs from a valid one in a single field, so the out code names the
            // failed check: 1 for the machine, 2 for the application, 3 for an expiry a day past.
            Assert.False(Licence("another machine", CosmosLicenceMgr.SPU_STD, DateTime.UtcNow.AddYears(1), null).LicenceValid(out int foreign, CosmosLicenceMgr.Instance.AppCodes));
            Assert.Equal(1, foreign);
            Assert.False(Licence(thisMachine, "another_application", DateTime.UtcNow.AddYears(1), null).LicenceValid(out int otherApplication, CosmosLicenceMgr.Instance.AppCodes));
            Assert.Equal(2, otherApplication);
            Assert.False(Licence(thisMachine, CosmosLicenceMgr.SPU_STD, DateTime.UtcNow.AddDays(-1), null).LicenceValid(out int expired, CosmosLicenceMgr.Instance.AppCodes));
            Assert.Equal(3, expired);
        }

        [Fact]
        public void TheRequestDialogReportsTheSignInServerUnreachable()
        {
            // Preset to the opposite of the expected results, so a handler or call that never runs
            // fails the asserts.
            string page = null, message = null;
            bool requested = true;
            WinFormsTestUtil.RunSta(() =>
            {
                // The handler is registered before RequestLicence opens the dialog, so it can
                // press sign-in, read the tab and message the failure leaves, and close the
                // dialog.
                WinFormsTestUtil.Answer<frmRequestLicence>(dialog =>
                {
                    Field<DevExpress.XtraEditors.SimpleButton>(dialog, "btnSignIn").PerformClick();
                    page = Field<XtraTabControl>(dialog, "Tabs").SelectedTabPage.Name;
                    message = Field<Control>(dialog, "labMessage").Text;
                    dialog.Close();
                });
                requested = CosmosLicenceMgr.RequestLicence();
            });

            Assert.Equal("TabPageError", page);
            Assert.Equal(CosmosAuthenticator.NotReachable, message);
            Assert.False(requested);
            // A failed request leaves no licence file behind.
            Assert.Equal(Verify.NoLicence, CosmosLicenceMgr.VerifyLicence().VerificationResult);
        }

        [Fact]
        public void TheServersRefuseToRenewOrKeepALicence()
        {
            // A saved licence for this machine that expires in three days, for the renewal to act
            // on.
            CosmosLicenceMgr.SaveLicence(Licence(CosmosLicence.GetDeviceID(), CosmosLicenceMgr.SPU_STD, DateTime.UtcNow.AddDays(3), "c2lnbmVk"));

            bool renewed = true, terminate = false;
            // With the servers refusing, renewal fails and asks the caller to end the program; a
            // check with the server fails as well.
            WinFormsTestUtil.RunSta(() => renewed = CosmosLicenceMgr.RenewLicence(null, true, out terminate));

            Assert.False(renewed);
            Assert.True(terminate);
            Assert.False(CosmosLicenceMgr.Instance.VerifyLicenceWithServer());
        }
    }
}
