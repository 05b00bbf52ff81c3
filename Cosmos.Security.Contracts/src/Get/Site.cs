/*
 * Read model of one site with the SiteSaved fields plus PlantSiteGroupName and C4CShipTo; its
 * SiteGroups entries are Get.SiteSiteGroup items, which carry names as well as Ids.
 */
using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class Site
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public SiteType Type { get; set; }
        public string Customer { get; set; }
        public string TimeZone { get; set; }
        public string CountryCode { get; set; }
        /// <summary>
        /// Nullable, so a site with no coordinates holds null here rather than 0.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public SystemOfMeasurement SystemOfMeasurement { get; set; }
        public string IntegrationContactName { get; set; }
        public string IntegrationContactEmail { get; set; }
        public Guid? PlantSiteGroupId { get; set; }
        public string PlantSiteGroupName { get; set; }
        public string C4CShipTo { get; set; }
        /// <summary>
        /// Starts as an empty list, so a newly built Site has no null collection.
        /// </summary>
        public List<SiteSiteGroup> SiteGroups { get; set; } = new List<SiteSiteGroup>();
        public bool IsDeleted { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
    }
}
