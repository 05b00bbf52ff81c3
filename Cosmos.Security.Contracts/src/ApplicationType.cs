/*
 * Enumerates application kinds as integers 0 to 2, with unknown at -1.
 */
namespace Cosmos.Security.Contracts
{
    public enum ApplicationType
    {
        unknown = -1,
        cloud = 00,
        desktop = 01,
        device = 02
    }
}
