/*
 * Enumerates device kinds as integers 0 and 1, with unknown at -1.
 */
namespace Cosmos.Security.Contracts
{
    public enum DeviceType
    {
        unknown = -1,
        tadpole = 0,
        sunflower = 1
    }
}
