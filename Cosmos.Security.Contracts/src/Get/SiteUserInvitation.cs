/*
 * Read model of a site invitation, listing each assigned license by Id and application name in a
 * list that starts empty; DateAccepted is nullable.
 */
using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class SiteUserInvitation
    {
        public Guid Id { get; set; }
        public string Username { get; set; }
        public ResourceRole Role { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime? DateAccepted { get; set; }
        public DateTime DateCreated { get; set; }
        public string CreatedByUsername { get; set; }
        public List<UserLicense> AssignedLicenses { get; set; } = new List<UserLicense>();
    }
}
