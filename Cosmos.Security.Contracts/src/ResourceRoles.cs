/*
 * String forms of the ResourceRole member names, leaving out unknown.
 */
namespace Cosmos.Security.Contracts
{
    public static class ResourceRoles
    {
        public const string read = "read";
        public const string write = "write";
        public const string admin = "admin";
    }
}
