/*
 * Site group deletion event that reuses the SiteGroupSaved payload as is.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class SiteGroupDeleted:SiteGroupSaved
    {
    }
}
