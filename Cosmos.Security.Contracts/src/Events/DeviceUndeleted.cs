/*
 * Device restoration event that reuses the DeviceSaved field set unchanged.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class DeviceUndeleted:DeviceSaved
    {
    }
}
