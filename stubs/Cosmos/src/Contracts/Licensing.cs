// Stand-ins for the desktop licensing contracts of the maker's licence server: the licences a user
// may activate, and the signed licence the server issues (the stand-in server issues none).
using System;
using System.Collections.Generic;

namespace Cosmos.XApi
{
    public class AvailableDesktopLicenseList
    {
        public List<DesktopLicenseListItem> Licenses { get; set; } = new List<DesktopLicenseListItem>();
    }

    public class DesktopLicenseListItem
    {
        public Guid LicenseId { get; set; }
        public Guid SiteId { get; set; }
        public string SiteName { get; set; }
        public string ApplicationCode { get; set; }
        public string ApplicationName { get; set; }
        public List<string> Addons { get; set; } = new List<string>();
        public DateTime ExpiryDate { get; set; }
    }

    /// <summary>A licence the server issued for one installation.</summary>
    public class DesktopInstallationLicense
    {
        /// <summary>The licence's fields (JSON) as the server signed them.</summary>
        public string License { get; set; }

        /// <summary>The server's signature of License (base64).</summary>
        public string Signature { get; set; }
    }
}
