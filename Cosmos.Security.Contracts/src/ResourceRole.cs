/*
 * Enumerates resource roles as read 0, write 1 and admin 2, with unknown at -1.
 */
namespace Cosmos.Security.Contracts
{
    public enum ResourceRole
    {
        unknown = -1,
        read = 00,
        write = 01,
        admin = 02
    }
}
