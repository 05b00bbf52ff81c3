using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calnoza.WinForms;
using Cosmos.Authentication;
using DevExpress.XtraEditors;
using Galmevo.SPCosmos.Client;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Cosmos
{
    /// <summary>
    /// Logs a failed call to the cloud service with what it was about and tells the user why it
    /// failed: the service could not be reached, did not answer in time, or answered with an error.
    /// </summary>
    public static class CosmosHandleException
    {
        public static void HandleException(this Exception ex, bool showExceptionMessage = true, string exceptionSource = null, IWin32Window parent = null,
                                           Guid? siteID = null, string siteName = null, Guid? planID = null, string planName = null, bool closeParent = false)
        {
            // Task continuations hand the failure on wrapped
            if (ex is AggregateException aggregate && aggregate.InnerExceptions.Count == 1)
                ex = aggregate.InnerException;
            AppUtils.LogError($"{exceptionSource}: site {siteName} {siteID} plan {planName} {planID}", ex);

            string message;
            if (ex is TaskCanceledException || ex is TimeoutException)
                message = strResources.stTheBlastIQServerDidNotRespondToYourRequestInATimelyFashion;
            else if ((ex is ApiException api && api.ErrorCode == 0) || ex is HttpRequestException || ex is WebException)
                message = string.Format(strResources.stCosmosUnreachable, GetEnvironmentNameForMessageOrTitle());
            else
                message = string.Format(strResources.stCosmosApiUnhandledException, exceptionSource, ex.Message);

            // Continuations call from a worker thread: the message and the close go to the parent's thread
            Control owner = parent as Control;
            Action tell = () =>
            {
                if (showExceptionMessage)
                    XtraMessageBox.Show(owner, message, strResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (closeParent)
                    (owner as Form)?.Close();
            };
            if (owner != null && owner.InvokeRequired)
                owner.Invoke(tell);
            else
                tell();
        }

        /// <summary>The service's name with the environment the program talks to, for titles and messages.</summary>
        public static string GetEnvironmentNameForMessageOrTitle()
        {
            switch (CosmosConfiguration.Environment)
            {
                case CosmosEnvironment.Production:
                    return strResources.stCosmosEnvironmentProduction;
                case CosmosEnvironment.Test:
                    return strResources.stCosmosEnvironmentTest;
                default:
                    return strResources.stCosmosEnvironmentDevelopment;
            }
        }
    }
}
