/*
 * User update event with no fields beyond those UserSaved supplies.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class UserUpdated : UserSaved
    {
    }
}
