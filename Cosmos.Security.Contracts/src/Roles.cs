/*
 * String constants for role names, each equal to its own identifier. They cover every Role enum
 * member except unknown, plus tadpole_sync and provision_tadpole, which have no Role value, so
 * those two strings cannot be converted to a Role by name.
 */
namespace Cosmos.Security.Contracts
{
    public static class Roles
    {
        public const string operations = "operations";
        public const string support = "support";
        public const string read_all_sites = "read_all_sites";
        public const string tadpole_sync = "tadpole_sync";
        public const string cosmos_service = "cosmos_service";
        public const string symbiote_sync = "symbiote_sync";
        public const string provision_tadpole = "provision_tadpole";
        public const string provision_symbiote = "provision_symbiote";
        public const string fragtrack_admin = "fragtrack_admin";
        public const string phoenix_beta = "phoenix_beta";
        public const string license_admin = "license_admin";
    }
}
