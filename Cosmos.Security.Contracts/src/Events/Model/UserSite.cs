/*
 * Pairs a site Id with a ResourceRole and carries no site name.
 */
using System;

namespace Cosmos.Security.Contracts.Events.Model
{
    public class UserSite
    {
        public Guid Id { get; set; }
        public ResourceRole Role { get; set; }
    }
}
