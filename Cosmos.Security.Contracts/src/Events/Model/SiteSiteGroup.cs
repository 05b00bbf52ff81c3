/*
 * Site group reference by Id alone, used for the entries of SiteSaved's SiteGroups list.
 */
using System;

namespace Cosmos.Security.Contracts.Events.Model
{
    public class SiteSiteGroup
    {
        public Guid Id { get; set; }
    }
}
