/*
 * Site group creation event that adds nothing to the SiteGroupSaved fields.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class SiteGroupCreated:SiteGroupSaved
    {
    }
}
