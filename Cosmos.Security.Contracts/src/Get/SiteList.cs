/*
 * List response of sites, where each item gives the site's type, a deletion flag and the
 * ResourceRole held on it; the list starts empty.
 */
using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class SiteList
    {
        public List<SiteListItem> Sites { get; set; } = new List<SiteListItem>();
    }

    public class SiteListItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public SiteType Type { get; set; }
        public bool IsDeleted { get; set; }
        public ResourceRole Role { get; set; }
    }
   
}
