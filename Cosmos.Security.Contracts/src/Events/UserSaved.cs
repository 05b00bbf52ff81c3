using Cosmos.Security.Contracts.Events.Model;
using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Events
{
    /// <summary>
    /// Base payload for user events; the event type says what happened and the body is the whole
    /// user, with its sites and site groups by id and role.
    /// </summary>
    public class UserSaved
    {
        public Guid Id { get; set; }
        public string Username { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public AccountType AccountType { get; set; }
        public List<UserSite> Sites { get; set; } = new List<UserSite>();
        public List<UserSiteGroup> SiteGroups { get; set; } = new List<UserSiteGroup>();
        public bool IsDeleted { get; set; }
        public DateTime DateModified { get; set; }
        public DateTime DateCreated { get; set; }
    }
}
