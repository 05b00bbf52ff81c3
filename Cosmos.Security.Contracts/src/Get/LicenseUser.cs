using System;

namespace Cosmos.Security.Contracts.Get
{
    /// <summary>
    /// A user holding a seat on a licence.
    /// </summary>
    public class LicenseUser
    {
        public Guid Id { get; set; }
        public string Username { get; set; }
        public DateTime DateAssigned { get; set; }
    }
}
