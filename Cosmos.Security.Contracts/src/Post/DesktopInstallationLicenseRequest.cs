using System;

namespace Cosmos.Security.Contracts.Post
{
    /// <summary>
    /// Body of a request for a licence for this installation: the device, computer and local user it
    /// is for, and the licence chosen.
    /// </summary>
    public class DesktopInstallationLicenseRequest
    {
        public string ComputerHash { get; set; }
        public string ComputerName { get; set; }
        public string LocalUsername { get; set; }
        public Guid LicenseId { get; set; }
    }

    /// <summary>
    /// Body of a renewal of an installation's activation: the request's fields, the application's
    /// version and the thumbprint of the certificate it checks signatures with.
    /// </summary>
    public class DesktopInstallationLicenseActivation : DesktopInstallationLicenseRequest
    {
        public string ApplicationVersion { get; set; }
        public string SigningThumbprint { get; set; }
    }
}
