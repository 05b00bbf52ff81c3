using System;
using System.Windows.Forms;
using Calnoza.WinForms;
using Galmevo.SPUground.Cosmos;
using QuateLio;
using Verify = Galmevo.SPUground.Cosmos.CosmosLicenceResult.CosmosLicenceVerifyResult;

namespace Galmevo.SHOTPlusUG
{
    static class Program
    {
        /// <summary>
        /// The program's start: the licence of this installation is verified before the main window opens; without a
        /// valid one the request dialog is offered, and the program ends when no licence comes of it.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CosmosLicenceMgr.CreateLicenceMgr(CosmosLicenceMgr.SPU_LICENCE_NAME, CosmosLicenceMgr.SPU_APPLICATION_CODES,
                                              CosmosLicenceMgr.WARNING_DAYS, SPFeatures.GetAaronToDanLookup());
            CosmosLicenceResult result = CosmosLicenceMgr.VerifyLicence();
            AppUtils.LogInfo(result.Message);
            if (result.VerificationResult != Verify.Licensed && result.VerificationResult != Verify.WarnExpiry
                && !CosmosLicenceMgr.RequestLicence())
                return;

            Application.Run(new SPUGMainForm());
        }
    }
}
