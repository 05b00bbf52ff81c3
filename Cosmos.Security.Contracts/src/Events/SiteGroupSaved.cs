/*
 * Shared payload of the site group events, holding identity, name, timestamps and a deletion flag;
 * unlike DeviceSaved, this base is not abstract.
 */
using System;

namespace Cosmos.Security.Contracts.Events
{
    public class SiteGroupSaved
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
        public bool IsDeleted { get; set; }
    }
}
