/*
 * Site Id and name with a ResourceRole; the Events.Model UserSite leaves out the name.
 */
using System;
namespace Cosmos.Security.Contracts.Get
{
    public class UserSite
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public ResourceRole Role { get; set; }
    }
}
