/*
 * Site restoration event that reuses the SiteSaved fields without change.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class SiteUndeleted : SiteSaved
    {
    }
}
