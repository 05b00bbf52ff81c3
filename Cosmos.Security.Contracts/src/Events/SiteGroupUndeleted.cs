/*
 * Site group restoration event with no members beyond SiteGroupSaved.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class SiteGroupUndeleted:SiteGroupSaved
    {
    }
}
