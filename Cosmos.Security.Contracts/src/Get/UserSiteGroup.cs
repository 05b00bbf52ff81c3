/*
 * Site group Id and name with a ResourceRole, unlike the nameless Events.Model counterpart.
 */
using System;
namespace Cosmos.Security.Contracts.Get
{
    public class UserSiteGroup
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public ResourceRole Role { get; set; }
    }
}
