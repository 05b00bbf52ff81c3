/*
 * Per-site list of expiring licenses; unlike ExpiringLicenseListItem, each item drops the site Id,
 * name and type but keeps a country code.
 */
using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class SiteExpiringLicenseList
    {
        /// <summary>
        /// Initialized to an empty list rather than null.
        /// </summary>
        public List<SiteExpiringLicenseListItem> Licenses { get; set; } = new List<SiteExpiringLicenseListItem>();
    }

    public class SiteExpiringLicenseListItem
    {
        public Guid Id { get; set; }
        public string ApplicationName { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public int Seats { get; set; }
        public CommercialStatus CommercialStatus { get; set; }
        public DateTime ExpiryDate { get; set; }
        public string CountryCode { get; set; }

    }
}
