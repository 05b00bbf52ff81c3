/*
 * Read model of one domain, holding an IdpConfig with separate enable flags for the identity
 * provider and for MFA, a system-managed flag and a job-in-progress marker, plus timestamps.
 */
using System;

namespace Cosmos.Security.Contracts.Get
{
    public class Domain
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public IdpConfig IdpConfig { get; set; }
        public bool IdpEnabled { get; set; }
        public bool MfaEnabled { get; set; }
        public bool SystemManaged { get; set; }
        public bool JobInProgress { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
    }
}
