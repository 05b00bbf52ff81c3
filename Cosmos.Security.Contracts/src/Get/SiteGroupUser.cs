using System;

namespace Cosmos.Security.Contracts.Get
{
    /// <summary>
    /// A member of a site group, with the member's role there.
    /// </summary>
    public class SiteGroupUser
    {
        public Guid Id { get; set; }
        public string Username { get; set; }
        public ResourceRole Role { get; set; }
    }
}
