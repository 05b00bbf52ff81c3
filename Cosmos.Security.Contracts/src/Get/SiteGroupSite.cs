/*
 * Site entry within a site group, giving its Id, name and deletion flag.
 */
namespace Cosmos.Security.Contracts.Get
{
    public class SiteGroupSite
    {
        public System.Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsDeleted { get; set; }
    }
}
