/*
 * List response of licenses showing total seats against consumed seats, with commercial status,
 * expiry date and a deletion flag for each item.
 */
using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class LicenseList
    {
        public List<LicenseListItem> Licenses { get; set; } = new List<LicenseListItem>();
    }

    public class LicenseListItem
    {
        public Guid Id { get; set; }
        public string ApplicationName { get; set; }
        public ApplicationType ApplicationType { get; set; }
        /// <summary>
        /// Addons has no initializer, so unlike Licenses it stays null until assigned.
        /// </summary>
        public List<string> Addons { get; set; }
        public int Seats { get; set; }
        public int ConsumedSeats { get; set; }
        /// <summary>
        /// The Obsolete attribute only makes the compiler warn on use; the property still exists
        /// and can still be set.
        /// </summary>
        [Obsolete]
        public int Assigned { get; set; }
        public CommercialStatus CommercialStatus { get; set; }
        public DateTime ExpiryDate { get; set; }
        public bool IsDeleted { get; set; }
    }
}
