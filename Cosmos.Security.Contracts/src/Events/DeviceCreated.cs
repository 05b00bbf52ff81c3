/*
 * Device creation event that adds nothing to the DeviceSaved fields it inherits.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class DeviceCreated:DeviceSaved
    {
    }
}
