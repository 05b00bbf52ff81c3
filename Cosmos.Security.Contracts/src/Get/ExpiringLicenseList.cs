/*
 * List response of licenses with their expiry dates, where each item also carries its site's Id,
 * name, type and country code alongside its application's name and type.
 */
using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class ExpiringLicenseList
    {
        /// <summary>
        /// Initialized to an empty list, so a new response holds no null collection.
        /// </summary>
        public List<ExpiringLicenseListItem> Licenses { get; set; } = new List<ExpiringLicenseListItem>();
    }

    public class ExpiringLicenseListItem
    {
        public Guid Id { get; set; }
        public Guid SiteId { get; set; }
        public string SiteName { get; set; }
        public SiteType SiteType { get; set; }
        public string SiteCountryCode { get; set; }
        public string ApplicationName { get; set; }
        public ApplicationType ApplicationType { get; set; }
        /// <summary>
        /// Seats is a plain int count; this item type carries no consumed-seat figure.
        /// </summary>
        public int Seats { get; set; }
        public CommercialStatus CommercialStatus { get; set; }
        public DateTime ExpiryDate { get; set; }
    }
}
