/*
 * List response of site groups, each item carrying the ResourceRole held on that group and a
 * deletion flag; the list starts empty.
 */
using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class SiteGroupList
    {
        public List<SiteGroupListItem> SiteGroups { get; set; } = new List<SiteGroupListItem>();
    }

    public class SiteGroupListItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsDeleted { get; set; }
        public ResourceRole Role { get; set; }
    }
}
