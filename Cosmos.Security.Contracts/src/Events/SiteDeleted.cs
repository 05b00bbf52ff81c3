/*
 * Site deletion event that carries the SiteSaved fields unchanged.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class SiteDeleted : SiteSaved
    {
    }
}
