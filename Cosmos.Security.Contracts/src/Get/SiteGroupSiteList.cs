/*
 * Wraps a site group's sites in a list that starts empty, not null.
 */
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class SiteGroupSiteList
    {
        public List<SiteGroupSite> Sites { get; set; } = new List<SiteGroupSite>();
    }

    
}
