/*
 * Enumerates measurement systems as metric 0 and imperial 1, with unknown at -1.
 */
namespace Cosmos.Security.Contracts
{
    public enum SystemOfMeasurement
    {
        unknown = -1,
        metric = 0,
        imperial = 1
    }
}
