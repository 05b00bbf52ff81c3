/*
 * Read model of a service user on a site, with its purpose, creator, ResourceRole, deletion flag
 * and a nullable LastLogin; it names its modification time LastModified, not DateModified as the
 * other types do.
 */
using System;

namespace Cosmos.Security.Contracts.Get
{
    public class SiteServiceUser
    {
        public string Username { get; set; }
        public string Purpose { get; set; }
        public string CreatedBy { get; set; }
        public ResourceRole Role { get; set; }
        public DateTime? LastLogin { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime LastModified { get; set; }
        public bool IsDeleted { get; set; }
    }
}
