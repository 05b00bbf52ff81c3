/*
 * Site creation event that adds nothing to the inherited SiteSaved payload.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class SiteCreated : SiteSaved
    {
    }
}
