using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    /// <summary>
    /// A member of a site, with the member's role and licences there.
    /// </summary>
    public class SiteUser
    {
        public Guid Id { get; set; }
        public string Username { get; set; }
        public ResourceRole Role { get; set; }
        public List<UserLicense> AssignedLicenses { get; set; } = new List<UserLicense>();
    }
}
