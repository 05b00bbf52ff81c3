/*
 * Site group update event that inherits every field from SiteGroupSaved.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class SiteGroupUpdated:SiteGroupSaved
    {
    }
}
