/*
 * License reference by Id with its application name, used inside SiteUserInvitation.
 */
using System;

namespace Cosmos.Security.Contracts.Get
{
    public class UserLicense
    {
        public Guid LicenseId { get; set; }
        public string ApplicationName { get; set; }
    }
}
