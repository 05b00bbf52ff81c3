/*
 * Site update event adding no members to those SiteSaved defines.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class SiteUpdated : SiteSaved
    {
    }
}
