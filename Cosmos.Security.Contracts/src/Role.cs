/*
 * Enumerates role names as integers 0 to 8, with unknown at -1; their order differs from the
 * constant order in Roles.
 */
namespace Cosmos.Security.Contracts
{
    public enum Role
    {
        unknown = -1,
        operations = 0,
        support = 1,
        read_all_sites = 2,
        cosmos_service = 3,
        symbiote_sync = 4,
        provision_symbiote = 5,
        fragtrack_admin = 6,
        phoenix_beta = 7,
        license_admin = 8
    }
}
