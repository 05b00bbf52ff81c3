/*
 * Device deletion event carrying the inherited DeviceSaved fields and adding no members.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class DeviceDeleted:DeviceSaved
    {
    }
}
