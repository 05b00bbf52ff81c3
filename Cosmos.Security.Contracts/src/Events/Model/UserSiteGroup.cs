/*
 * Pairs a site group Id with a ResourceRole and carries no group name.
 */
using System;

namespace Cosmos.Security.Contracts.Events.Model
{
    public class UserSiteGroup
    {
        public Guid Id { get; set; }
        public ResourceRole Role { get; set; }
    }
}
