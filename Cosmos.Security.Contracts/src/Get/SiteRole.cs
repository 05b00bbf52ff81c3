/*
 * Wraps a single ResourceRole value in an object of its own.
 */
namespace Cosmos.Security.Contracts.Get
{
    public class SiteRole
    {
        public ResourceRole Role { get; set; }
    }
}
