/*
 * Holds one desktop licence's fields as plain settable properties. The renewal dialog reads
 * LicenseId, SiteName and SiteId from it, through CosmosLicence.LicenseDetails, to build its
 * request.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace Galmevo.SPUground.Cosmos {
	public class CosmosLicenceDetails {
		public Guid DesktopInstallationId { get; set; }
		public Guid LicenseId { get; set; }
		public Guid SiteId { get; set; }
		public string SiteName { get; set; }
		public string ApplicationCode { get; set; }
		public List<string> Addons { get; set; }
		public string ComputerHash { get; set; }
		public string ComputerName { get; set; }
		public string LocalUsername { get; set; }
		public string IssuedTo { get; set; }
		public string SigningThumbprint { get; set; }
		public DateTime GeneratedDate { get; set; }
		public DateTime ExpiryDate { get; set; }
		public DateTime SiteLicenseExpiryDate { get; set; }
	}
}
