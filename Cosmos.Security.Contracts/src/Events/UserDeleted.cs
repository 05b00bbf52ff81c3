/*
 * User deletion event that reuses the inherited UserSaved payload.
 */
namespace Cosmos.Security.Contracts.Events
{
    public class UserDeleted : UserSaved
    {
    }
}
