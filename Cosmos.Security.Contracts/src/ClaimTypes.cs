/*
 * String constants naming claim types, each constant's value equal to its own lowercase
 * identifier.
 */
namespace Cosmos.Security.Contracts
{
    public static class ClaimTypes
    {
        public const string role = "role";
        public const string application = "application";
        public const string site_group = "site_group";
        public const string site = "site";
    }
}
