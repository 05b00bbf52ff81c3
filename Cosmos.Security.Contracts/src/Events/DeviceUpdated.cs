/*
 * Device update event with no members beyond those DeviceSaved supplies.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class DeviceUpdated:DeviceSaved
    {
    }
}
