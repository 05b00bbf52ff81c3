/*
 * Shared payload of the site events, carrying a site's descriptive, location and grouping data.
 * SiteGroups references groups by Id only, while PlantSiteGroupId is a separate optional Guid.
 */
using Cosmos.Security.Contracts.Events.Model;
using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Events
{
    public class SiteSaved
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public SiteType Type { get; set; }
        public string Customer { get; set; }
        public string TimeZone { get; set; }
        public string CountryCode { get; set; }
        /// <summary>
        /// Latitude and Longitude are nullable decimals, so absent coordinates are null rather than
        /// 0.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public SystemOfMeasurement SystemOfMeasurement { get; set; }
        public string IntegrationContactName { get; set; }
        public string IntegrationContactEmail { get; set; }
        public Guid? PlantSiteGroupId { get; set; }
        /// <summary>
        /// Initialized to an empty list, so a new instance never has a null list unless one is
        /// assigned.
        /// </summary>
        public List<SiteSiteGroup> SiteGroups { get; set; } = new List<SiteSiteGroup>();
        public bool IsDeleted { get; set; }
        public DateTime DateModified { get; set; }
        public DateTime DateCreated { get; set; }
    }
}
