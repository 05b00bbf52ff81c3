// Stand-ins for the site contracts of the maker's reference-data and site-configuration services.
using System;
using System.Collections.Generic;

namespace Cosmos.ExternalApi.Contracts.Get
{
    public class SiteList
    {
        public List<SiteListItem> Sites { get; set; } = new List<SiteListItem>();
    }

    public class SiteListItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class Site
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string CountryCode { get; set; }
    }
}

namespace Cosmos.SiteConfig.Contracts.Get
{
    /// <summary>A site's configuration for hot ground; the parts only fetch it.</summary>
    public class HotGroundSiteConfig
    {
    }

    /// <summary>A site's spatial transform; the parts only fetch it.</summary>
    public class SpatialSiteConfig
    {
    }
}
